/*
 * Fills a hero's base stats and skill loadout from the hero, star, stage-coefficient, stage and
 * skill tables. The lookups are keyed by the resource id, star and phase set in the constructors.
 * It then hands over to Property.Init, which layers skill, equipment and rune adjustments on top
 * and recomputes the current values. The third constructor pins the bag card item that Property
 * later reads equipment and runes from, instead of looking one up by camp. The copy constructor
 * copies values that were already computed, while the other two need Init to be called.
 */
using UnityEngine;

public class HProperty : Property {

	public HProperty(Property ori)
		:base(ori)
	{}
	
	public HProperty(ActorCamp ac, uint srvid, int resid, int star, int phase, int level)
		:base(ac, srvid, resid, star, phase, level)
	{}
	
	public HProperty(BagCardItem item, ActorCamp ac, uint srvid, int resid, int star, int phase, int level)
		:base(ac, srvid, resid, star, phase, level)
	{
		mBagCardItem = item;
	}

	public override void Init(bool all)
	{
		//basic
		if (ConfigMgr.Instance.HeroHero.configs.ContainsKey(mnResId)) {
			HeroHeroConfig heroCfg = ConfigMgr.Instance.HeroHero.configs[mnResId];
			msResPath = heroCfg.model;
			mActorProf = (ActorProf)heroCfg.prof;
			mnLocation = heroCfg.location;
			
			// Phase and star scale different things: the phase coefficient multiplies only the
			// initial value of each primary stat, while the star coefficient multiplies only its
			// conversion into HP and attack below. Unlike the hero lookup, these two lookups are
			// not checked first, so rows for mnPhase and mnStar must exist.
			float phasecoef = ConfigMgr.Instance.HeroStagecoef.configs[mnPhase].coef;
			float starcoef = ConfigMgr.Instance.HeroStar.configs[mnStar].coef;
			//英雄属性
			mfIpBase = heroCfg.intelligenceinit * phasecoef + heroCfg.intelligencegrad * mnLevel;
			mfFpBase = heroCfg.forceinit * phasecoef + heroCfg.forcegrad * mnLevel;
			mfStBase = heroCfg.staminainit * phasecoef + heroCfg.staminagrad * mnLevel;
			// => hp
			mfHpBase = mfStBase * heroCfg.staminacoef * heroCfg.staminagrow * starcoef + heroCfg.hpbase;
			// => mp
			mfMpCurBase = (int)heroCfg.mpbase;
			// The int casts drop any fractional part of these table values.
			mfMpRstByTime = (int)heroCfg.mprestore_time;
			mfMpRstByAtk = (int)heroCfg.mprestore_attack;
			// The table value is a percentage, so 50 becomes 0.5.
			mfMpRstByHurt = heroCfg.mprestore_behit / 100.0f;
			// => ohters
			mfCritBase = heroCfg.crit;
			mfCritDBase = heroCfg.critdef;
			mfDodgeBase = heroCfg.dodge;
			mfDBDodgeBase = heroCfg.debuffdodge;
			mfCureBase = heroCfg.cure;
			mfCureBBase = heroCfg.becured;
			mfPHitBase = heroCfg.hit;
			mfMHitBase = heroCfg.magichit;
			mfDBHitBase = heroCfg.debuffhit;
			mfPFixBase = heroCfg.atta_de;
			mfMFixBase = heroCfg.magic_de;
			mfPDBase = heroCfg.defbasic;
			mfMDBase = heroCfg.magdefbasic;
			// Both attack values follow the HP pattern, built from force and intelligence
			// respectively.
			mfPHurtBase = mfFpBase * heroCfg.forcecoef * heroCfg.forcegrow * starcoef + heroCfg.phyatk;
			mfMHurtBase = mfIpBase * heroCfg.intelligencecoef * heroCfg.intelligencegrow * starcoef + heroCfg.magicatk;
			mnView = heroCfg.view;
			mfRadius = heroCfg.radius;
			mfSpeedBase = heroCfg.speed;
			
			HeroStageConfig stageCfg = null;
			// Linear scan for the row matching both the hero id and the current phase; the first
			// match wins, and if none matches the skill ids and arrays below are left as they
			// were.
			foreach (HeroStageConfig cfg in ConfigMgr.Instance.HeroStage.configs.Values) {
				if (cfg.id == mnResId && cfg.stage == mnPhase) {
					stageCfg = cfg;
					break;
				}
			}
			if (stageCfg != null) {
				mnES = stageCfg.askill;
				mnCS = stageCfg.cskill;
				if (SkillMgr.msInst != null) {
					mfMpEs = SkillMgr.msInst.GetSkillMP(mnES);
					mfFocus = SkillMgr.msInst.GetSkillFocus(mnES);
					mnCSScope = SkillMgr.msInst.GetSkillScope(mnCS);
					mfCSAngle = SkillMgr.msInst.GetSkillAngle(mnCS);
				}
				
				// 判断是否开启CPS
				mnCPSs = new int[2];
				mfCPSRates = new float[2];
				HeroStageCpskillConfig cpsCfg = null;
				for (int i = 0; i < 2; i++) {
					cpsCfg = stageCfg.cpskill[i];
					if (mnPhase >= cpsCfg.stage) {
						mnCPSs[i] = cpsCfg.id;
						if (SkillMgr.msInst != null) {
							mfCPSRates[i] = SkillMgr.msInst.GetCPSRate(mnCPSs[i]);
						}
					}
					else {
						mnCPSs[i] = 0;
					}
				}
				
				// 判断是否开启PS
				mnPSs = new int[8];
				mnGSs = new int[8];
				mPSCfgs = new SkillStriggerConfig[8];
				SkillSkillConfig psSkillCfg = null;
				HeroStagePskillConfig pskillCfg = null;
				for (int i = 0; i < 8; i++) {
					mnGSs[i] = 0;
					pskillCfg = stageCfg.pskill[i];
					if (mnPhase >= pskillCfg.stage) {
						mnPSs[i] = pskillCfg.id;
						mPSCfgs[i] = null;
						if (ConfigMgr.Instance.SkillSkill.configs.ContainsKey(mnPSs[i])) {
							psSkillCfg = ConfigMgr.Instance.SkillSkill.configs[mnPSs[i]];
							if (psSkillCfg.catag == 3 && psSkillCfg.stid > 0) {
								mPSCfgs[i] = ConfigMgr.Instance.SkillStrigger.configs[psSkillCfg.stid];
							}
							else if (psSkillCfg.catag == 4) {
								mnGSs[i] = mnPSs[i];
							}
						}
					}
					else {
						mnPSs[i] = 0;
						mPSCfgs[i] = null;
					}
				}
				
				// 判断是否开启RS
				mnRevival = new int[2];
				for (int i = 0; i < 2; i++) {
					mnRevival[i] = 0;
				}
			}
			
			// cs
			if (SkillMgr.msInst != null) {
				// Runs even without a matching stage row, using whatever mnCS and mnES hold at
				// that point.
				mfCsCDBase = SkillMgr.msInst.GetSkillCd(mnCS);
				mfMpEs = SkillMgr.msInst.GetSkillMP(mnES);
			}
			
			// affinity
			mAva = null;
			// mAva stays null unless at least one of the two table values is positive; when it is
			// allocated, both values are copied.
			if (heroCfg.ava[0] > 0 || heroCfg.ava[1] > 0) {
				mAva = new int[2];
				mAva[0] = heroCfg.ava[0];
				mAva[1] = heroCfg.ava[1];
			}
		}
		else {
			Utility.LogError("Not-existed card id: " + mnResId);
		}
		// Runs last so that Statistics works from the base values written above; it also runs when
		// the hero id was not found.
		base.Init(all);
	}
}
