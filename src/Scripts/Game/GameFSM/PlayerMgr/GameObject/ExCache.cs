/// <summary>
/// Caches buff-driven attribute bonuses: Set fills each field by asking BuffAddAttriManager.msInst
/// for one buff attribute type, so the values are a snapshot from the time of the call and stay as
/// they are until Set runs again. Before the first Set every field holds 0. Both hit fields read
/// HitAndMagichit_grad, and both opponent hit fields read LowerMonsterHit, so each pair always
/// matches. mnMp is the AllHeroMpFull value cast to int, which drops the fraction, e.g. 2.7 becomes
/// 2.
/// </summary>
public class ExCache
{
    public float mfPHurtEx;
	public float mfMHurtEx;
    public float mfPHitEx;
    public float mfMHitEx;
    public float mfPDEx;
    public float mfMDEx;
    public float mfCritEx;

    public float mfPHurtExOppo;
    public float mfMHurtExOppo;
    public float mfPHitExOppo;
    public float mfMHitExOppo;

    public float mfAddTime;
    public float mfDecreOppoCastleHp;

    public int mnMp;

    public void Set()
    {
        mfPHurtEx = BuffAddAttriManager.msInst.GetBuffAddAttriValue(EBuffAttriType.Strength);
        mfMHurtEx = BuffAddAttriManager.msInst.GetBuffAddAttriValue(EBuffAttriType.Magic);
        mfPHitEx = BuffAddAttriManager.msInst.GetBuffAddAttriValue(EBuffAttriType.HitAndMagichit_grad);
        mfMHitEx = BuffAddAttriManager.msInst.GetBuffAddAttriValue(EBuffAttriType.HitAndMagichit_grad);
        mfPDEx = BuffAddAttriManager.msInst.GetBuffAddAttriValue(EBuffAttriType.Defbasicgrad);
        mfMDEx = BuffAddAttriManager.msInst.GetBuffAddAttriValue(EBuffAttriType.Magdefbasicgrad);
        mfCritEx = BuffAddAttriManager.msInst.GetBuffAddAttriValue(EBuffAttriType.Critgrad);
        mfPHurtExOppo = BuffAddAttriManager.msInst.GetBuffAddAttriValue(EBuffAttriType.LowerMonsterStrength);
        mfMHurtExOppo = BuffAddAttriManager.msInst.GetBuffAddAttriValue(EBuffAttriType.LowerMonsterMagic);
        mfPHitExOppo = BuffAddAttriManager.msInst.GetBuffAddAttriValue(EBuffAttriType.LowerMonsterHit);
        mfMHitExOppo = BuffAddAttriManager.msInst.GetBuffAddAttriValue(EBuffAttriType.LowerMonsterHit);
        mfAddTime = BuffAddAttriManager.msInst.GetBuffAddAttriValue(EBuffAttriType.AddTime);
        mfDecreOppoCastleHp = BuffAddAttriManager.msInst.GetBuffAddAttriValue(EBuffAttriType.RestoreBaseHP);
        mnMp = (int)BuffAddAttriManager.msInst.GetBuffAddAttriValue(EBuffAttriType.AllHeroMpFull);
    }
}
