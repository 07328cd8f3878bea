/*
 * Holds one combat actor's stat sheet. Most stats are split into a table base, a skill part (Ps),
 * a rune part (Rn) and an equipment part (Ep), plus a derived current value. A subclass fills the
 * base parts and skill ids, then calls Init, which can rebuild the Ps, Ep and Rn parts from
 * passive-skill buffs, equipped items and runes through per-source caches before recomputing every
 * derived value. Later changes to a single part take effect through Statistics with the matching
 * flag, and each such call ends by clamping defenses, speed and cooldown. The static mExCache is
 * shared by all instances and shifts values in PvE and PvP.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class Property
{
#region 属性
	// 元信息
	protected BagCardItem mBagCardItem = null;
	/// <summary>
	/// Camp drives several branches: monsters skip hero-table lookups and use simpler formulas, and
	/// the self and opposing hero camps decide where equipment and runes are looked up.
	/// </summary>
	public ActorCamp mAC;
	public uint mnSrvId = 0;
	/// <summary>
	/// Also used as the hero-table key in Statistics and as the item id when EpData and RnData look
	/// up the bag card.
	/// </summary>
	public int mnResId = 0;
	public string msResPath = null;
	public int mnStar = 0;
	public int mnPhase = 0;
	public int mnLevel = 0;
	public ActorProf mActorProf;
	public int mnLocation = 0;
	public int mnType = 0;
	public float mfScale = 1.0f;

	// 智力初始值
	public float mfIpBase = 0;
	// 智力的装备加成（基础属性由【英雄等级】决定，但有些道具可影响属性）
	public float mfIpEp = 0;
	// 当前角色智力值
	public float mfIpCur = 0;

	// 力量初始值
	public float mfFpBase = 0;
	// 力量的装备加成（基础属性由【英雄等级】决定，但有些道具可影响属性）
	public float mfFpEp = 0;
	// 当前角色力量数值
	public float mfFpCur = 0;

	// 体力初始值
	public float mfStBase = 0;
	// 体力的装备加成（基础属性由【英雄等级】决定，但有些道具可影响属性）
	public float mfStEp = 0;
	// 当前角色体力数值
	public float mfStCur = 0;

	// 血量基础值，可理解为：[人物等级]带来的[体力属性]，[英雄阶段]对[体力]的影响系数
	public float mfHpBase = 0;
	// 血量万分比技能调整值（指【底板技能】带来的文字描述效果，通过转化不改变底板技能本身）
	public float mfHpPs = 0;
	// 血量符文提升
	public float mfHpRn = 0;
	// 血量装备调整值，由装备带来的体力属性产生
	public float mfHpEp = 0;
	// 当前角色的血量
	public float mfHpCur = 0;
	// 当前角色的血量上限
	public float mfHpMax = 0;

	// =====MP 0~1000=====
	// 】角色魔法值初始值
	public float mfIMp = 0;
	// 】角色魔法值获得，由战斗中【技能命中数】决定
	public float mfMpCurBase = 0;
	// 】角色魔法值获得，万份比技能调整值（调整「mfMpCurBase」）
	public float mfMpEs = 0;
	// 】角色魔法值自动恢复，由战斗时间决定（负向：由受到的攻击决定）
	public float mfMpRstByTime = 0;
	/// <summary>
	/// HProperty.Init fills this from a table value truncated to a whole number.
	/// </summary>
	public float mfMpRstByAtk = 0;
	/// <summary>
	/// Stored as a fraction, because HProperty.Init divides the table percentage by 100.
	/// </summary>
	public float mfMpRstByHurt = 0;
	// 】当前角色的魔法值
	public float mfMpCur = 0;
	// 】最大魔法值
	public float mfMpMax = 1000.0f;
	// 最大魔法值的技能调整值
	public float mfMpPs = 0;
	// 魔法值初始值的技能调整值
	public float mfIMpPs = 0;

	// 暴击缺省值，初始值已经包含了【英雄阶段】和【英雄等级】的影响（普通攻击暴击概率）
	public float mfCritBase = 0;
	// 暴击万分比技能调整值（指【底板技能】带来的文字描述效果，通过转化不改变底板技能本身）
	public float mfCritPs = 0;
	// 暴击符文提升
	public float mfCritRn = 0;
	// 暴击[装备/道具]修正值
	public float mfCritEp = 0;
	// 当前角色暴击率
	public float mfCrit = 0;

	// 暴击伤害缺省值，初始值……（指暴击的伤害增加百分比）
	public float mfCritDBase = 0;
	// 暴击伤害「万分比」技能调整值（指【底板技能】带来的文字描述效果，通过转化不改变底板技能本身）
	public float mfCritDPs = 0;
	// 当前角色暴击伤害
	public float mfCritD = 0;

	// 闪避缺省值，初始值……
	public float mfDodgeBase = 0;
	// 闪避万分比技能调整值（指【底板技能】带来的文字描述效果，通过转化不改变底板技能本身）
	public float mfDodgePs = 0;
	// 闪避[符文/卡牌]提升
	public float mfDodgeRn = 0;
	// 闪避[装备/道具]修正值
	public float mfDodgeEp = 0;
	// 当前角色闪避概率
	public float mfDodge = 0;

	// 受Debuff闪避初始值，可理解为：[人物等级]带来的[智力属性]、[人物阶段]的影响
	public float mfDBDodgeBase = 0;
	// 受Debuff闪避万分比技能调整值（指【底板技能】带来的文字描述效果，通过转化不改变底板技能本身）
	public float mfDBDodgePs = 0;
	// 受Debuff闪避[符文/卡牌]提升
	public float mfDBDodgeRn = 0;
	// 受Debuff闪避[装备/道具]修正值
	public float mfDBDodgeEp = 0;
	// 当前角色受Debuff闪避概率
	public float mfDBDodge = 0;

	// 治疗缺省值，初始值已经包含了【英雄阶段】和【英雄等级】的影响
	public float mfCureBase = 0;
	// 治疗万分比技能调整值（指【底板技能】带来的文字描述效果，通过转化不改变底板技能本身）
	public float mfCurePs = 0;
	// 当前角色治疗效果
	public float mfCure = 0;

	// 被治疗缺省值，初始值……
	public float mfCureBBase = 0;
	// 被治疗万分比技能调整值（指【底板技能】带来的文字描述效果，通过转化不改变底板技能本身）
	public float mfCureBPs = 0;
	// 被治疗[符文/卡牌]提升
	public float mfCureBRn = 0;
	// 被治疗[装备/道具]修正值
	public float mfCureBEp = 0;
	// 当前角色被治疗效果
	public float mfCureB = 0;

	// 물리 보정치 缺省值，初始值……
	public float mfPHitBase = 0;
	// 물리 보정치 万分比技能调整值（指【底板技能】带来的文字描述效果，通过转化不改变底板技能本身）
	public float mfPHitPs = 0;
	// 物理命中[符文/卡牌]提升
	public float mfPHitRn = 0;
	// 当前角色물리 보정치
	public float mfPHit = 0;

	// 마법 보정치 缺省值，初始值……
	public float mfMHitBase = 0;
	// 마법 보정치 万分比技能调整值（指【底板技能】带来的文字描述效果，通过转化不改变底板技能本身）
	public float mfMHitPs = 0;
	// 魔法命中[符文/卡牌]提升
	public float mfMHitRn = 0;
	// 当前角色마법 보정치
	public float mfMHit = 0;

	// 受Debuff命中缺省值，初始值已经包含了【英雄阶段】和【英雄等级】的影响
	public float mfDBHitBase = 0;
	// 受Debuff命中万分比技能调整值（指【底板技能】带来的文字描述效果，通过转化不改变底板技能本身）
	public float mfDBHitPs = 0;
	// 受Debuff命中[符文/卡牌]提升
	public float mfDBHitRn = 0;
	// 当前角色受受Debuff命中
	public float mfDBHit = 0;

	// 物理攻击力修正系数缺省值（当角色受到射击攻击的时候，攻击力将得到提升）
	public float mfPFixBase = 0;
	// 物理攻击力修正系数符文提升（当角色受到射击攻击的时候，攻击力将得到提升）
	public float mfPFixRn = 0;
	// 当前角色物理攻击力修正系数
	public float mfPFix = 0;

	// 魔法攻击力修正系数缺省值（当角色受到射击攻击的时候，攻击力将得到提升）
	public float mfMFixBase = 0;
	// 魔法攻击力修正系数符文提升（当角色受到射击攻击的时候，攻击力将得到提升）
	public float mfMFixRn = 0;
	// 当前角色魔法攻击力修正系数
	public float mfMFix = 0;

	// 物理防御缺省值，初始值已经包含了【英雄阶段】的影响
	public float mfPDBase = 0;
	// 物理防御万分比技能调整值（指【底板技能】带来的文字描述效果，通过转化不改变底板技能本身）
	public float mfPDPs = 0;
	// 物理防御符文提升
	public float mfPDRn = 0;
	// 物理防御[装备/道具]修正值
	public float mfPDEp = 0;
	// 当前角色物理防御
	public float mfPD = 0;

	// 魔法防御缺省值，初始值已经包含了【英雄阶段】的影响
	public float mfMDBase = 0;
	// 魔法防御万分比技能调整值（指【底板技能】带来的文字描述效果，通过转化不改变底板技能本身）
	public float mfMDPs = 0;
	// 魔法防御符文提升
	public float mfMDRn = 0;
	// 魔法防御[装备/道具]修正值
	public float mfMDEp = 0;
	// 当前角色魔法防御
	public float mfMD = 0;

	// 물리 공격력缺省值，初始值已经包含了【英雄等级】、【英雄阶段】的影响
	public float mfPHurtBase = 0;
	// 物理攻击力万分比技能调整值（指【底板技能】带来的文字描述效果，通过转化不改变底板技能本身）
	public float mfPHurtPs = 0;
	// 物理攻击力符文提升
	public float mfPHurtRn = 0;
	// 物理攻击力[装备/道具]修正值
	public float mfPHurtEp = 0;
	// 当前角色물리 공격력
	public float mfPHurt = 0;

	// 마법 공격력缺省值，初始值已经包含了【英雄等级】、【英雄阶段】的影响
	public float mfMHurtBase = 0;
	// 魔法攻击力万分比技能调整值（指【底板技能】带来的文字描述效果，通过转化不改变底板技能本身）
	public float mfMHurtPs = 0;
	// 魔法攻击力符文提升
	public float mfMHurtRn = 0;
	// 魔法攻击力[装备/道具]修正值
	public float mfMHurtEp = 0;
	// 当前角色마법 공격력
	public float mfMHurt = 0;

	// 视野范围
	public int mnView = 0;
	// 碰撞半径
	public float mfRadius = 0;
	// 移动速度缺省值
	public float mfSpeedBase = 0;
	// 移动速度万分比技能调整值（指【底板技能】带来的文字描述效果，通过转化不改变底板技能本身）
	public float mfSpeedPs = 0;
	// 当前移动速度
	public float mfSpeed = 0;
	// 最大移动速度
	public float mfSpeedMax = 0;

	// 战意技能ID
	public int mnES = 0;
	// 战意专注度缺省值（战意技能解锁条件所需的专注度）
	public float mfFocus = 0;
	// 战法技能ID
	public int mnCS = 0;
	// 战法技能的攻击范围
	public int mnCSScope;
	// 战法技能的攻击角度
	public float mfCSAngle;
	// 【战法返点1&&返点2】的ID列表
	public int[] mnCPSs = null;
	// 【战法返点1&&返点2】的规定时间占比率
	public float[] mfCPSRates = null;
	// 【常驻技能1~8】ID列表
	public int[] mnPSs = null;
	// 【常驻技能1~8】的触发器表ID
	public SkillStriggerConfig[] mPSCfgs = null;
	// 天赋技能的SkillConfig.ID
	public int[] mnGSs = null;
	// 复活技能1&&2的SkillConfig.ID
	public int[] mnRevival = null;

	// 战法技能CD时间缺省值，初始值已经包含了【战法技能等级】的影响
	public float mfCsCDBase = 0;
	// 战法技能CD时间万分比技能调整值（指【底板技能】带来的文字描述效果，通过转化不改变底板技能本身）
	public float mfCsCDPs = 0;
	// 当前战法技能冷却时间
	public float mfCsCD = 0;
	// 当前战法技能冷却时间计时…………
	public float mfCSCdElapsed = 0.0f;

	// 英雄的【属性倾向值】，为空则说明无倾向
	public int[] mAva = null;
#endregion

#region 缓存
	/// <summary>
	/// Passive skills give one cache per buff, while equipment and runes give at most one cache
	/// each; all are rebuilt on every Init with all set and summed into the matching fields.
	/// </summary>
	List<PsCache> mPsCaches = new List<PsCache>();
	List<EpCache> mEpCaches = new List<EpCache>();
	List<RnCache> mRnCaches = new List<RnCache>();
#endregion

	/// <summary>
	/// Static, so one set of extra values applies to every Property at once; when it is null, both
	/// the PvE/PvP stat shifts in PsData and the full-mana start in Statistics are off.
	/// </summary>
	public static ExCache mExCache = null;

	/// <summary>
	/// Copies every identity, stat and skill field, allocating fresh skill arrays; ori must have
	/// its skill arrays filled, because they are read by index.
	/// </summary>
	public Property(Property ori)
	{
		Clone(ori, 1.0f, true);
	}
	/// <summary>
	/// Records only the identity and growth inputs; every stat stays at its default until Init
	/// runs.
	/// </summary>
	public Property(ActorCamp ac, uint srvid, int resid, int star, int phase, int level)
	{
		mAC = ac;
		mnSrvId = srvid;
		mnResId = resid;
		mnLevel = level;
		mnStar = star;
		mnPhase = phase;
		mfCSCdElapsed = 0.0f;
	}
	
	/// <summary>
	/// With all set, the three data passes add their caches onto the current Ps, Ep and Rn fields
	/// rather than replacing them, so those fields should hold only values meant to be kept. In
	/// either case every derived stat is rebuilt afterwards.
	/// </summary>
	public virtual void Init(bool all)
	{
		if (all) {
			PsData();
			EpData();
			RnData();
		}
		Statistics(_BEFlag.ES_AllUpt);
	}

	/// <summary>
	/// With all false, this instance keeps its own identity fields and skill loadout and takes only
	/// camp, growth inputs and stats from ori; a null ori leaves everything unchanged. Skill arrays
	/// are copied element by element into new arrays, so editing one instance's arrays does not
	/// reach the other, but the trigger config objects are shared references.
	/// </summary>
	public void Clone(Property ori, float coef, bool all)
	{
		if (ori != null) {
			if (all) {
				mnSrvId = ori.mnSrvId;
				mnResId = ori.mnResId;
				msResPath = ori.msResPath;
				mnLocation = ori.mnLocation;
			}
			mAC = ori.mAC;
			mnStar = ori.mnStar;
			mnPhase = ori.mnPhase;
			mnLevel = ori.mnLevel;
			mActorProf = ori.mActorProf;
			mnType = ori.mnType;
			mfScale = ori.mfScale;
			mfIpBase = ori.mfIpBase;
			mfIpEp = ori.mfIpEp;
			mfIpCur = ori.mfIpCur;
			mfFpBase = ori.mfFpBase;
			mfFpEp = ori.mfFpEp;
			mfFpCur = ori.mfFpCur;
			mfStBase = ori.mfStBase;
			mfStEp = ori.mfStEp;
			mfStCur = ori.mfStCur;
			mfHpBase = ori.mfHpBase;
			mfHpPs = ori.mfHpPs;
			mfHpRn = ori.mfHpRn;
			mfHpEp = ori.mfHpEp;
			mfHpCur = ori.mfHpCur;
			mfHpMax = ori.mfHpMax;
			mfIMp = ori.mfIMp;
			mfMpCurBase = ori.mfMpCurBase;
			mfMpEs = ori.mfMpEs;
			mfMpRstByTime = ori.mfMpRstByTime;
			mfMpRstByAtk = ori.mfMpRstByAtk;
			mfMpRstByHurt = ori.mfMpRstByHurt;
			mfMpCur = ori.mfMpCur;
			mfMpMax = ori.mfMpMax;
			mfCritBase = ori.mfCritBase;
			mfCritPs = ori.mfCritPs;
			mfCritRn = ori.mfCritRn;
			mfCritEp = ori.mfCritEp;
			mfCrit = ori.mfCrit;
			mfCritDBase = ori.mfCritDBase;
			mfCritDPs = ori.mfCritDPs;
			mfCritD = ori.mfCritD;
			mfDodgeBase = ori.mfDodgeBase;
			mfDodgePs = ori.mfDodgePs;
			mfDodgeRn = ori.mfDodgeRn;
			mfDodgeEp = ori.mfDodgeEp;
			mfDodge = ori.mfDodge;
			mfDBDodgeBase = ori.mfDBDodgeBase;
			mfDBDodgePs = ori.mfDBDodgePs;
			mfDBDodgeRn = ori.mfDBDodgeRn;
			mfDBDodgeEp = ori.mfDBDodgeEp;
			mfDBDodge = ori.mfDBDodge;
			mfCureBase = ori.mfCureBase;
			mfCurePs = ori.mfCurePs;
			mfCure = ori.mfCure;
			mfCureBBase = ori.mfCureBBase;
			mfCureBPs = ori.mfCureBPs;
			mfCureBRn = ori.mfCureBRn;
			mfCureBEp = ori.mfCureBEp;
			mfCureB = ori.mfCureB;
			mfPHitBase = ori.mfPHitBase;
			mfPHitPs = ori.mfPHitPs;
			mfPHitRn = ori.mfPHitRn;
			mfPHit = ori.mfPHit;
			mfMHitBase = ori.mfMHitBase;
			mfMHitPs = ori.mfMHitPs;
			mfMHitRn = ori.mfMHitRn;
			mfMHit = ori.mfMHit;
			mfDBHitBase = ori.mfDBHitBase;
			mfDBHitPs = ori.mfDBHitPs;
			mfDBHitRn = ori.mfDBHitRn;
			mfDBHit = ori.mfDBHit;
			mfPFixBase = ori.mfPFixBase;
			mfPFixRn = ori.mfPFixRn;
			mfPFix = ori.mfPFix;
			mfMFixBase = ori.mfMFixBase;
			mfMFixRn = ori.mfMFixRn;
			mfMFix = ori.mfMFix;
			mfPDBase = ori.mfPDBase;
			mfPDPs = ori.mfPDPs;
			mfPDRn = ori.mfPDRn;
			mfPDEp = ori.mfPDEp;
			mfPD = ori.mfPD;
			mfMDBase = ori.mfMDBase;
			mfMDPs = ori.mfMDPs;
			mfMDRn = ori.mfMDRn;
			mfMDEp = ori.mfMDEp;
			mfMD = ori.mfMD;
			mfPHurtBase = ori.mfPHurtBase;
			mfPHurtPs = ori.mfPHurtPs;
			mfPHurtRn = ori.mfPHurtRn;
			mfPHurtEp = ori.mfPHurtEp;
			mfPHurt = ori.mfPHurt;
			mfMHurtBase = ori.mfMHurtBase;
			mfMHurtPs = ori.mfMHurtPs;
			mfMHurtRn = ori.mfMHurtRn;
			mfMHurtEp = ori.mfMHurtEp;
			mfMHurt = ori.mfMHurt;
			mnView = ori.mnView;
			mfRadius = ori.mfRadius;
			mfSpeedBase = ori.mfSpeedBase;
			mfSpeedPs = ori.mfSpeedPs;
			mfSpeed = ori.mfSpeed;
			mfSpeedMax = ori.mfSpeedMax;
			if (all) {
				mnES = ori.mnES;
				mfFocus = ori.mfFocus;
				mnCS = ori.mnCS;
				mnCSScope = ori.mnCSScope;
				mfCSAngle = ori.mfCSAngle;
				int i = 0;
				mnCPSs = new int[2];
				for (i = 0; i < 2; i++) {
					mnCPSs[i] = ori.mnCPSs[i];
				}
				mfCPSRates = new float[2];
				for (i = 0; i < 2; i++) {
					mfCPSRates[i] = ori.mfCPSRates[i];
				}
				mnPSs = new int[8];
				for (i = 0; i < 8; i++) {
					mnPSs[i] = ori.mnPSs[i];
				}
				mPSCfgs = new SkillStriggerConfig[8];
				for (i = 0; i < 8; i++) {
					mPSCfgs[i] = ori.mPSCfgs[i];
				}
				mnGSs = new int[8];
				for (i = 0; i < 8; i++) {
					mnGSs[i] = ori.mnGSs[i];
				}
				mnRevival = new int[2];
				for (i = 0; i < 2; i++) {
					mnRevival[i] = ori.mnRevival[i];
				}
				mfCsCDBase = ori.mfCsCDBase;
				mfCsCDPs = ori.mfCsCDPs;
				mfCsCD = ori.mfCsCD;
				mfCSCdElapsed = ori.mfCSCdElapsed;
			}
		}
	}

	/// <summary>
	/// Recomputes derived stats: ES_AllUpt rebuilds all of them, and every other flag rebuilds one
	/// stat. For non-monsters, the hero row and star coefficient are fetched first because the HP
	/// and attack formulas convert equipment primary stats with them; monsters never touch the hero
	/// table.
	/// </summary>
	public void Statistics(_BEFlag flag)
	{
		HeroHeroConfig hero = null;
		float coef = 0.0f;
		if (mAC != ActorCamp.AC_Monster) {
			hero = ConfigMgr.Instance.HeroHero.configs[mnResId];
			coef = ConfigMgr.Instance.HeroStar.configs[mnStar].coef;
		}
		if (flag == _BEFlag.ES_AllUpt) {
			mfIpCur = mfIpBase + mfIpEp;
			mfFpCur = mfFpBase + mfFpEp;
			mfStCur = mfStBase + mfStEp;
			if (mAC != ActorCamp.AC_Monster) {
				// Ps and Rn act as multipliers scaled by one fifth. For example, base 1000, Ps
				// 0.5, Rn 0.25, equipment stamina 10 with coefficients 2, 1.5 and 1, and flat
				// equipment HP 50 give 1000 × 1.1 × 1.05 + 30 + 50 = 1235.
				mfHpCur =	mfHpBase * (1.0f + mfHpPs / 5.0f) * (1.0f + mfHpRn / 5.0f)
					  +	mfStEp * hero.staminacoef * hero.staminagrow * coef
					  +	mfHpEp;
			} else {
				// Monsters have no rune or equipment terms, only the skill multiplier.
				mfHpCur = mfHpBase * (1.0f + mfHpPs / 5.0f);
			}
			// A full rebuild sets HP to full.
			mfHpMax = mfHpCur;
			// Chance-type and hit-type stats are plain sums of their parts, with no one-fifth
			// scaling.
			mfCrit = mfCritBase + mfCritPs + mfCritRn + mfCritEp;
			mfCritD = mfCritDBase + mfCritDPs;
			mfDodge = mfDodgeBase + mfDodgePs + mfDodgeRn + mfDodgeEp;
			mfDBDodge = mfDBDodgeBase + mfDBDodgePs + mfDBDodgeRn + mfDBDodgeEp;
			mfCure = mfCureBase + mfCurePs;
			mfCureB = mfCureBBase + mfCureBPs + mfCureBRn + mfCureBEp;
			mfPHit = mfPHitBase + mfPHitPs +  mfPHitRn;
			mfMHit = mfMHitBase + mfMHitPs + mfMHitRn;
			mfDBHit = mfDBHitBase + mfDBHitPs + mfDBHitRn;
			mfPFix = mfPFixBase + mfPFixRn;
			mfMFix = mfMFixBase + mfMFixRn;
			mfPD = mfPDBase + mfPDPs + mfPDRn + mfPDEp;
			mfMD = mfMDBase + mfMDPs + mfMDRn + mfMDEp;
			if (mAC != ActorCamp.AC_Monster) {
				mfPHurt = mfPHurtBase * (1.0f + mfPHurtPs / 5.0f) * (1.0f + mfPHurtRn / 5.0f) 
						+ mfFpEp * hero.forcecoef * hero.forcegrow * coef
						+ mfPHurtEp;
	
				mfMHurt = mfMHurtBase * (1.0f + mfMHurtPs / 5.0f) * (1.0f + mfMHurtRn / 5.0f)
						+ mfIpEp * hero.intelligencecoef * hero.intelligencegrow * coef
						+ mfMHurtEp;
			} else {
				mfPHurt = mfPHurtBase * (1.0f + mfPHurtPs / 5.0f);
				mfMHurt = mfMHurtBase * (1.0f + mfMHurtPs / 5.0f);
			}
			mfSpeed = mfSpeedBase + mfSpeedPs;
			// After a full rebuild, max speed sits 1000 above the current speed; the single-speed
			// flag does not update it.
			mfSpeedMax = mfSpeed + 1000;
			// The MP cap starts at 1000, and only skill adjustments move it.
			mfMpMax = 1000.0f + mfMpPs;
			mfCsCD = mfCsCDBase + mfCsCDPs;
			
			// pve & pvp
			if (mExCache != null && mExCache.mnMp > 0) {
				mfMpCur = 1000.0f;
			}
			else {
				mfMpCur = mfMpCurBase + mfIMp + mfIMpPs; 
			}
		}
		else if (flag == _BEFlag.ES_IncreHpPs) {
			float fUpper = 0.0f;
			if (mAC != ActorCamp.AC_Monster) {
				fUpper =	mfHpBase * (1.0f + mfHpPs / 5.0f) * (1.0f + mfHpRn / 5.0f)
						+	mfStEp * hero.staminacoef * hero.staminagrow * coef
						+	mfHpEp;
			} else {
				fUpper = mfHpBase * (1.0f + mfHpPs / 5.0f);
			}
			// When the cap rises, HP rises by the same amount, so damage already taken is kept;
			// when the cap falls, HP is cut to the new cap. For example, max 1000 and HP 600 with
			// a new upper of 1200 give 1200 and 800, and with a new upper of 500 they give 500 and
			// 500.
			if (mfHpMax < fUpper) {
				float fOffset = fUpper - mfHpMax;
				mfHpMax += fOffset;
				mfHpCur += fOffset;
			} else {
				mfHpMax = fUpper;
				mfHpCur = Mathf.Min(mfHpCur, mfHpMax);
			}
		}
		else if (flag == _BEFlag.ES_PHurtChg) {
			// Each attack flag recomputes only its own stat, with the same formula as the full
			// rebuild.
			if (mAC != ActorCamp.AC_Monster) {
				mfPHurt =   mfPHurtBase * (1.0f + mfPHurtPs / 5.0f) * (1.0f + mfPHurtRn / 5.0f)
						+ 	mfFpEp * hero.forcecoef * hero.forcegrow * coef
						+	mfPHurtEp;
			} else {
				mfPHurt = mfPHurtBase * (1.0f + mfPHurtPs / 5.0f);
			}
		}
		else if (flag == _BEFlag.ES_MHurtChg) {
			if (mAC != ActorCamp.AC_Monster) {
				mfMHurt = mfMHurtBase * (1.0f + mfMHurtPs / 5.0f) * (1.0f + mfMHurtRn / 5.0f)
						+ mfIpEp * hero.intelligencecoef * hero.intelligencegrow * coef
						+ mfMHurtEp;
			} else {
				mfMHurt = mfMHurtBase * (1.0f + mfMHurtPs / 5.0f);
			}
		}
		else if (flag == _BEFlag.ES_PHitChg) {
			// The hit, defense, dodge, cure and crit flags each redo only their plain sum.
			mfPHit = mfPHitBase + mfPHitPs + mfPHitRn;
		}
		else if (flag == _BEFlag.ES_MHitChg) {
			mfMHit = mfMHitBase + mfMHitPs + mfMHitRn;
		}
		else if (flag == _BEFlag.ES_DBHitChg) {
			mfDBHit = mfDBHitBase + mfDBHitPs + mfDBHitRn;
		}
		else if (flag == _BEFlag.ES_PDChg) {
			mfPD = mfPDBase + mfPDPs + mfPDRn + mfPDEp;
		}
		else if (flag == _BEFlag.ES_MDChg) {
			mfMD = mfMDBase + mfMDPs + mfMDRn + mfMDEp;
		}
		else if (flag == _BEFlag.ES_DodgeChg) {
			mfDodge = mfDodgeBase + mfDodgePs + mfDodgeRn + mfDodgeEp;
		}
		else if (flag == _BEFlag.ES_DBDodgeChg) {
			mfDBDodge = mfDBDodgeBase + mfDBDodgePs + mfDBDodgeRn + mfDBDodgeEp;
		}
		else if (flag == _BEFlag.ES_CureBChg) {
			mfCureB = mfCureBBase + mfCureBPs + mfCureBRn + mfCureBEp;
		}
		else if (flag == _BEFlag.ES_CritChg) {
			mfCrit = mfCritBase + mfCritPs + mfCritRn + mfCritEp;
		}
		else if (flag == _BEFlag.ES_SpeedChg) {
			mfSpeed = mfSpeedBase + mfSpeedPs;
		}
		else if (flag == _BEFlag.ES_MpChg) {
			mfMpMax = 1000.0f + mfMpPs;
			// Lowering the cap cuts current mana to fit; raising the cap leaves mana unchanged.
			mfMpCur = Mathf.Min(mfMpCur, mfMpMax);
		}
		else if (flag == _BEFlag.ES_IMpChg) {
			// Current mana is the lower bound, so this can only raise mana up to the recomputed
			// initial value, and never above the cap. At 300 mana, a value of 500 gives 500, while
			// a value of 200 keeps 300.
			mfMpCur = Mathf.Clamp(mfMpCurBase + mfIMp + mfIMpPs, mfMpCur, mfMpMax);
		}
		else if (flag == _BEFlag.ES_CsCDChg) {
			mfCsCD = mfCsCDBase + mfCsCDPs;
		}
		else {
			// Unknown flags change nothing, but Clamp still follows.
			Utility.LogError("Unknown _BEFlag: " + flag);
		}
		// Runs after every branch, so the bounds hold whichever stat changed.
		Clamp();
	}

	private void Clamp()
	{
		// Defenses are fractions kept between 0 and 0.95, and the cooldown never drops below 0.5.
		mfMD = Mathf.Clamp(mfMD, 0, 0.95f);
		mfPD = Mathf.Clamp(mfPD, 0, 0.95f);
		mfSpeed = Mathf.Clamp(mfSpeed, 0, 100000);
		mfCsCD = Mathf.Clamp(mfCsCD, 0.5f, 100000.0f);
	}

	/// <summary>
	/// Each Additive overload adds a cache onto the live fields, so several caches accumulate. This
	/// skill cache also feeds the initial-mana and mana-cap fields.
	/// </summary>
	private void Additive(PsCache cache) {
		mfHpPs += cache.mfHpPs;
		mfCritPs += cache.mfCritPs;
		mfCritDPs += cache.mfCritDPs;
		mfDodgePs += cache.mfDodgePs;
		mfDBDodgePs += cache.mfDBDodgePs;
		mfCurePs += cache.mfCurePs;
		mfCureBPs += cache.mfCureBPs;
		mfPHitPs += cache.mfPHitPs;
		mfMHitPs += cache.mfMHitPs;
		mfDBHitPs += cache.mfDBHitPs;
		mfPDPs += cache.mfPDPs;
		mfMDPs += cache.mfMDPs;
		mfPHurtPs += cache.mfPHurtPs;
		mfMHurtPs += cache.mfMHurtPs;
		mfSpeedPs += cache.mfSpeedPs;
		mfCsCDPs += cache.mfCsCDPs;
		mfIMp += cache.mfIMp;
		mfMpPs += cache.mfMpPs;
		mfIMpPs += cache.mfIMpPs;
	}

	private void Additive(EpCache cache) {
		mfIpEp += cache.mfIpEp;
		mfFpEp += cache.mfFpEp;
		mfStEp += cache.mfStEp;
		mfHpEp += cache.mfHpEp;
		mfCritEp += cache.mfCritEp;
		mfDodgeEp += cache.mfDodgeEp;
		mfDBDodgeEp += cache.mfDBDodgeEp;
		mfCureBEp += cache.mfCureBEp;
		mfPDEp += cache.mfPDEp;
		mfMDEp += cache.mfMDEp;
		mfPHurtEp += cache.mfPHurtEp;
		mfMHurtEp += cache.mfMHurtEp;
	}

	private void Additive(RnCache cache) {
		mfHpRn += cache.mfHpRn;
		mfCritRn += cache.mfCritRn;
		mfDodgeRn += cache.mfDodgeRn;
		mfDBDodgeRn += cache.mfDBDodgeRn;
		mfCureBRn += cache.mfCureBRn;
		mfPHitRn += cache.mfPHitRn;
		mfMHitRn += cache.mfMHitRn;
		mfDBHitRn += cache.mfDBHitRn;
		mfPFixRn += cache.mfPFixRn;
		mfMFixRn += cache.mfMFixRn;
		mfPDRn += cache.mfPDRn;
		mfMDRn += cache.mfMDRn;
		mfPHurtRn += cache.mfPHurtRn;
		mfMHurtRn += cache.mfMHurtRn;
	}

	/// <summary>
	/// Only passive skills of category 5 contribute. Each positive buff id on such a skill builds a
	/// buff effect whose DoTick writes into a fresh PsCache, with this sheet as the target. Ids
	/// missing from the skill table are skipped.
	/// </summary>
	private void PsData()
	{
		mPsCaches.Clear();
		for (int i = 0; i < mnPSs.Length; ++i) {
			if (mnPSs[i] > 0) {
				SkillSkillConfig cfg = null;
				if (ConfigMgr.Instance.SkillSkill.configs.ContainsKey(mnPSs[i])) {
					cfg = ConfigMgr.Instance.SkillSkill.configs[mnPSs[i]];
				}
				if (cfg != null && cfg.catag == 5) {
					for (int j = 0; j < cfg.buff.Length; j++) {
						if (cfg.buff[j] > 0) {
							PsCache cache = new PsCache();
							BuffDB buffdb = new BuffDB(cfg.buff[j]);
							BuffEffect buffeff = BuffEffect.GetBuffEffectPtr(null, buffdb.effecttype, buffdb.param);
							buffeff.DoTick(this, cache);
							buffeff = null;
							buffdb = null;
							mPsCaches.Add(cache);
						}
					}
				}
			}
		}
		for (int i = 0; i < mPsCaches.Count; ++i) {
			Additive(mPsCaches[i]);
		}

		// pve&pvp
		if (mExCache != null) {
			enumGameState gameType = State.msInst.GetGameState();
			if (gameType == enumGameState.GS_PVE || gameType == enumGameState.GS_PVP) {
				if (mAC == ActorCamp.AC_SelfH) {
					mfPHurtPs += mExCache.mfPHurtEx;
					mfMHurtPs += mExCache.mfMHurtEx;
					mfPHitPs += mExCache.mfPHitEx;
					mfMHitPs += mExCache.mfMHitEx;
					mfPDPs += mExCache.mfPDEx;
					mfMDPs += mExCache.mfMDEx;
					mfCritPs += mExCache.mfCritEx;
				} else {
					mfPHurtPs -= mExCache.mfPHurtExOppo;
					mfMHurtPs -= mExCache.mfMHurtExOppo;
					mfPHitPs -= mExCache.mfPHitExOppo;
					mfMHitPs -= mExCache.mfMHitExOppo;
				}
			}
		}
	}

	/// <summary>
	/// Builds one equipment cache for the card item. The pinned item is used first; otherwise the
	/// own hero camp looks the item up in the bag and the opposing hero camp in the PvP data, both
	/// by resource id. Other camps, and ids of zero or less, get no cache. Only slots in the
	/// equipped state count, and each bonus on each equipped item is routed to its field by
	/// attribute type.
	/// </summary>
	private void EpData()
	{
		mEpCaches.Clear();
		BagCardItem item = null;
		if (mBagCardItem !=null) {
			item = mBagCardItem;
		}
		else if (mAC == ActorCamp.AC_SelfH) {
			if (mnResId > 0) {
				item = BagManager.msInst.GetItemById((uint)mnResId) as BagCardItem;
			}
		}
		else if (mAC == ActorCamp.AC_OppositeH) {
			if (mnResId > 0) {
				item = PvpManager.msInst.GetItemById((uint)mnResId) as BagCardItem;
			}
		}
		else {
			// do nothing.
		}
		if (item != null) {
			EpCache cache = new EpCache();
			for (int i = 0; i < item.SlotEquipLib.mSlotEquipList.Count; i++) {
				if (item.SlotEquipLib.mSlotEquipList[i].slotState == EEquipSlotState.Equiped) {
					BagEquipItem equip = item.SlotEquipLib.mSlotEquipList[i].equipItem;
					for (int j = 0; j < equip.AddAttriAllList.Count; j++) {
						CardAddAttriItem mod = equip.AddAttriAllList[j];
						if (mod.type == AttriType.Intelligence) {
							cache.mfIpEp += mod.value;
					   	}
					   	else if (mod.type == AttriType.Force) {
							cache.mfFpEp += mod.value;
					   	}
					   	else if (mod.type == AttriType.Stamina) {
							cache.mfStEp += mod.value;
					   	}
					   	else if (mod.type == AttriType.HP) {
							cache.mfHpEp += mod.value;
					   	}
					   	else if (mod.type == AttriType.Crit) {
							cache.mfCritEp += mod.value;
					   	}
					   	else if (mod.type == AttriType.Dodge) {
							cache.mfDodgeEp += mod.value;
					   	}
					   	else if (mod.type == AttriType.DebuffDodge) {
							cache.mfDBDodgeEp += mod.value;
					   	}
					   	else if (mod.type == AttriType.BeCured) {
							cache.mfCureBEp += mod.value;
					   	}
					   	else if (mod.type == AttriType.Defense) {
							cache.mfPDEp += mod.value;
					   	}
					   	else if (mod.type == AttriType.MagicDefense) {
							cache.mfMDEp += mod.value;
					   	}
					   	else if (mod.type == AttriType.Strength) {
							// Strength feeds flat physical attack and Magic feeds flat magic
							// attack, not the primary force or intelligence stats.
							cache.mfPHurtEp += mod.value;
					   	}
					   	else if (mod.type == AttriType.Magic) {
							cache.mfMHurtEp += mod.value;
					   	}
						else {
							// Unknown types are logged, and their values are dropped.
							Utility.LogError("EquipData, unsuitable type: " + mod.type);
					   	}
					}
				}
			}
			mEpCaches.Add(cache);
		}
		
		for (int i = 0; i < mEpCaches.Count; ++i) {
			Additive(mEpCaches[i]);
		}
	}

	/// <summary>
	/// Finds the card item the same way as EpData and sums every slotted rune's values into one
	/// cache; slots whose rune item is null add nothing.
	/// </summary>
	private void RnData()
	{
		mRnCaches.Clear();
		BagCardItem item = null;
		if (mBagCardItem != null) {
			item = mBagCardItem;
		}
		else if (mAC == ActorCamp.AC_SelfH) {
			if (mnResId > 0) {
				item = BagManager.msInst.GetItemById((uint)mnResId) as BagCardItem;
			}
		}
		else if (mAC == ActorCamp.AC_OppositeH) {
			if (mnResId > 0) {
				item = PvpManager.msInst.GetItemById((uint)mnResId) as BagCardItem;
			}
		}
		else {
			// do nothing.
		}
		if (item != null) {
			RnCache cache = new RnCache();
			for (int i = 0; i < item.SlotRuneLibrary.GetItemCount(); i++) {
				BagRuneItem runeItem = item.SlotRuneLibrary.GetItemAtIndex(i).bagRuneItem;
				if (runeItem != null) {
					#region 符文字段赋值
					cache.mfHpRn += runeItem.hpValue;
					cache.mfCritRn += runeItem.critgradValue;
					cache.mfDodgeRn += runeItem.dodgegradValue;
					cache.mfDBDodgeRn += runeItem.debuffdodgegradValue;
					cache.mfCureBRn += runeItem.becuredgradValue;
					cache.mfPHitRn += runeItem.hitgradValue;
					cache.mfMHitRn += runeItem.magichitgradValue;
					cache.mfDBHitRn += runeItem.debuffhitgradValue;
					cache.mfPFixRn += runeItem.atta_deValue;
					cache.mfMFixRn += runeItem.magic_deValue;
					cache.mfPDRn += runeItem.defbasicgradValue;
					cache.mfMDRn += runeItem.magdefbasicgradValue;
					cache.mfPHurtRn += runeItem.physicValue;
					cache.mfMHurtRn += runeItem.magicValue;
					#endregion
				}
			}
			mRnCaches.Add(cache);
		}
		for (int i = 0; i < mRnCaches.Count; ++i) {
			Additive(mRnCaches[i]);
		}
	}

	/// <summary>
	/// After this, the cache lists and skill arrays are null, so this instance must not be
	/// re-initialised with all set or used as the source of a Clone with all set.
	/// </summary>
	public void Dispose() {
		mBagCardItem = null;
		mPsCaches.Clear();
		mEpCaches.Clear();
		mRnCaches.Clear();
		mPsCaches = null;
		mEpCaches = null;
		mRnCaches = null;
		mnCPSs = null;
		mfCPSRates = null;
		mnPSs = null;
		mnGSs = null;
		mnRevival = null;
		mAva = null;
		mPSCfgs = null;
	}
}
