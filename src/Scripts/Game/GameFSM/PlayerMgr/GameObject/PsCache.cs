public class PsCache
{
	public float mfHpPs;            //HP属性修正比例
    public float mfCritPs;          //暴击属性修正比例
    public float mfCritDPs;         //暴击伤害百分比属性修正比例
	public float mfDodgePs;		    //格挡属性修正比例
    public float mfDBDodgePs;       //伤害免免属性修正百分比
	public float mfCurePs;		    //治疗属性修正比例
    public float mfCureBPs;		    //治疗加持属性修正比例
    public float mfPHitPs;          //物理命中属性修正比例
    public float mfMHitPs;          //魔法命中属性修正比例
    public float mfDBHitPs;         //伤害加深属性修正比例
	public float mfPDPs;		    //物理防御属性修正比例
	public float mfMDPs;		    //魔法防御属性修正比例
	public float mfPHurtPs;		    //物理伤害属性修正比例
	public float mfMHurtPs;		    //魔法伤害属性修正比例
	public float mfSpeedPs;			//移动速度属性修正比例
	public float mfCsCDPs;			//技能冷却时间属性修正比例
    public float mfIMp;
    public float mfMpPs;            //最大魔法值修正
    public float mfIMpPs;           //初始魔法值修正
}
