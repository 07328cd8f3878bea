/// <summary>
/// Shared battle enums: camps, stackable state bits, actions, professions, mode bits, AI phases,
/// animations, attribute and buff types, skill kinds and processes, and battle types. Several are
/// tied to config-table numbers by their comments, so renumbering them would break lookups by those
/// numbers.
/// </summary>
public enum ActorCamp
{
	AC_SelfH,
	AC_OppositeH,
	AC_Monster,
}

// 状态位，可叠加
public enum ActorState
{
	/// <summary>
	/// Each value is a separate bit, so states combine with OR: dead and frozen together make 1 | 8
	/// = 9.
	/// </summary>
	AS_Dead = 1,
	AS_Revival = 2,
	AS_Dizzy = 4,
	AS_Frozen = 8,
	AS_Invisible = 16,
	AS_Blinding = 32,
	AS_Transform = 64,
	AS_FbdAtk = 128,
	AS_FbdBeAtk = 256,
	AS_FbdMov = 512,
}

public enum ActorAction
{
	AA_Move,
	AA_AtkC,
	AA_AtkE,
	AA_BeAtk,
	AA_BeAtkAnim,
	AA_Catch,
}

// 与配置表 prof 一致
public enum ActorProf
{
	AP_ZhanShi = 1,
	/// <summary>
	/// Numbering continues from 1 without explicit values, so AP_FaShi is 2 and AP_SheShou is 5.
	/// </summary>
	AP_FaShi,
	AP_ChiKe,
	AP_FuZhu,
	AP_SheShou,
}

// 战斗模式位: 1 只在战法范围内出手, 2 追击并在无目标时回到站位
public enum ActorBMBit
{
	BMB_Normal = 1,
	BMB_Accele = 2,
}

public enum AHeadDir
{
	None,
	Left,
	Right,
}

public enum AIPhase
{
	None,
	Delay,
	Enter,
	Born,
	Idle,
	Ahead,
	Adjust,
	Back,
	BRule,
	FBack,
	ManualP,
	Trans,
	Fire,
	Behit,
	Repel,
	Shock,
	Throw,
	BeCatch,
	Float1,
	Float2,
}

// 配置表 atkanim/chananim 的取值，0 为无动作
public enum AnimType
{
	An_Unknown,
	An_Idle,
	An_Move,
	An_Attack1,
	An_Attack2,
	An_Attack3,
	An_Skill1,
	An_Skill1_1,
	An_Skill1_2,
	An_Skill2,
	An_Skill2_1,
	An_Skill2_2,
	An_Skill3,
	An_BeHit1,
	An_BeHit2,
	An_BeHit3,
	An_Dead,
	An_Cheer,
	An_Dizzy,
	An_Fall,
	An_Fly,
	An_Standup,
	An_Jump,
	An_Chong,
	An_Empty,
}

// 装备附加属性类型，与描述表 200001 起的顺序一致
public enum AttriType
{
	HP = 1,
	/// <summary>
	/// Implicit numbering continues from HP = 1, so Intelligence_Grad is 22.
	/// </summary>
	Strength,
	Magic,
	Defense,
	MagicDefense,
	Dodge,
	AttackBreak,
	MagicBreak,
	DebuffDodge,
	CritDefense,
	BeCured,
	Hit,
	Crit,
	MagicHit,
	DebuffHit,
	Cure,
	Stamina,
	Force,
	Intelligence,
	Stamina_Grad,
	Force_Grad,
	Intelligence_Grad,
}

public enum BuffState
{
	BS_Idle,
	BS_Busy,
	BS_End,
}

public enum enumSkillType
{
	ST_Proactive = 1,
	ST_Passive,
	ST_Item,
}

// 技能表 process: 攻击阶段的类型
public enum enumSkillProcess
{
	SP_Immediate = 1,
	SP_ThrowOut,
	SP_Trace,
	SP_Radiation,
	SP_AMove,
	SP_Avatar,
	SP_Chain,
	SP_FlashTo,
	SP_FlyToTrace,
	SP_ThunderPos,
	SP_ArrowsPos,
	SP_ThunderB,
	SP_Cycles,
	SP_Cylinders,
	SP_FlashOut,
}

public enum enumPveCond
{
	HPLeft = 2,
}

// 岛屿/矮人购买的加成，与描述表 300103 起的顺序一致
public enum EBuffAttriType
{
	Strength = 1,
	Magic,
	HitAndMagichit_grad,
	Defbasicgrad,
	Magdefbasicgrad,
	Critgrad,
	LowerMonsterStrength,
	LowerMonsterMagic,
	LowerMonsterHit,
	AddTime,
	RestoreBaseHP,
	AllHeroMpFull,
	/// <summary>
	/// AddMoney stands apart at 100, so the implicit numbering above runs only from 1 to 12.
	/// </summary>
	AddMoney = 100,
}

// 与 TeamType 取值一致
public enum EBattleType
{
	None = 0,
	Pve = 1,
	Trial_Diamond = 7,
	Trial_Exp = 8,
	Islet = 9,
	Thief = 12,
	Pve_Tutorial = 999,
}
