public class EpCache
{
    public float mfIpEp;        //初始怒气值属性影响系数
    public float mfFpEp;        //怒气回复速度
    public float mfStEp;        //HP成长系数
    public float mfHpEp;        //HP属性影响系数
    public float mfCritEp;      //暴击属性影响系数
    public float mfDodgeEp;     //格挡影响系数
    public float mfDBDodgeEp;   //伤害免免属性百分比影响系数
    public float mfCureBEp;     //治疗加持影响系数
    public float mfPDEp;        //物理防御影响系数
    public float mfMDEp;        //魔法防御影响系数
    public float mfPHurtEp;     //物理攻击影响系数
    public float mfMHurtEp;     //魔法攻击影响系数
}
