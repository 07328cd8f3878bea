public class RnCache
{
    public float mfHpRn;        //HP成长系数
    public float mfCritRn;      //暴击属性成长系数
    public float mfDodgeRn;     //格挡属性成长系数
    public float mfDBDodgeRn;   //伤害免免属性百分比
    public float mfCureBRn;     //治疗加持属性百分比
    public float mfPHitRn;      //攻击命中成长系数
    public float mfMHitRn;      //魔法命中成长系数
    public float mfDBHitRn;     //技能伤害加深 
    public float mfPFixRn;      //攻防修正系数
    public float mfMFixRn;      //攻防修正系数	
	public float mfPDRn;   	    //物防成长系数
	public float mfMDRn;   	    //魔防成长系数
	public float mfPHurtRn;	    //攻击成长系数
	public float mfMHurtRn;     //魔法成长系数
}
