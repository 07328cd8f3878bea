/// <summary>
/// Battle enumerations with no behaviour of their own: result kinds such as hurt, heal and miss,
/// effect flags, cast-fix and throw-out modes, idle and busy states, and trajectory kinds.
/// </summary>
public enum TNUType
{
	hurt,
	heal,
	miss,
	rmp1,
	rmp2,
}

public enum TPSkill
{
	Hp,
	Bb,
}

/// <summary>
/// Values run from 0 to 31 in declaration order, so they are sequential indices rather than
/// separate bits.
/// </summary>
public enum _BEFlag
{
	ES_AllUpt,
	ES_IncreHpPs,
	ES_PHurtChg,
	ES_MHurtChg,
	ES_DoPHurt,
	ES_DoMHurt,
	ES_DoExHurt,
	ES_PHitChg,
	ES_MHitChg,
	ES_DBHitChg,
	ES_PDChg,
	ES_MDChg,
	ES_DodgeChg,
	ES_DBDodgeChg,
	ES_CureBChg,
	ES_CritChg,
	ES_SpeedChg,
	ES_CsCDChg,
	ES_Blinding,
	ES_Dizzy,
	ES_Frozen,
	ES_Lost,
	ES_Chaos,
	ES_Invisible,
	ES_SeeAll,
	ES_NoHurt,
	ES_PSuck,
	ES_MSuck,
	ES_MpChg,
	ES_IMpChg,
	ES_Heal,
	ES_Transform,
}

public enum enumCastFixType
{
	CFT_Actor,
	CFT_Point,
	CFT_Dir,
	CFT_SpurtBack,
	CFT_SpurtLateral,
	CFT_SpurtSkillPoint,
}

public enum enumP2PPathState
{
	P2P_Idle,
	P2P_Busy,
}

/// <summary>
/// Numbering starts at 1, so SAS_ThrowOut is 2 and a zero value matches neither member.
/// </summary>
public enum enumSkillAttackStage
{
	SAS_Immediate = 1,
	SAS_ThrowOut,
}

public enum enumSkillState
{
	ST_Idle,
	ST_Busy,
}

public enum enumThrowOutFixType
{
	TOFT_FixPoint,
	TOFT_FixActor,
}

public enum enumThrowOutTraceType
{
	TOTT_P2PLine,
	TOTT_P2PCurve,
}
