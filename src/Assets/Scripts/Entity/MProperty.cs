/*
 * Fills a monster's base stats from the monster config row for mnResId, then runs the shared
 * Property initialisation. Primary stats grow linearly with level, and attack and HP are derived
 * from them. Skill-derived values (scope, angle, focus, cooldowns, rates, MP cost) are filled only
 * when SkillMgr exists. Passive skill slots are sorted by their skill category into trigger
 * configs and a second slot list.
 */
using UnityEngine;

public class MProperty : Property
{
	/// <summary>
	/// Copy constructor; SpellField uses it to freeze a monster caster's stats at cast time.
	/// </summary>
	public MProperty( Property ori ) : base( ori ) {}

    public MProperty(ActorCamp ac, uint srvid, int resid, int star, int phase, int level)
        : base(ac, srvid, resid, star, phase, level)
    {
    }

	/// <summary>
	/// When the id is missing, an error is logged and base.Init still runs on default values.
	/// </summary>
	public override void Init( bool all )
    {
        if (ConfigMgr.Instance.MonsterMonster.configs.ContainsKey( mnResId ))
        {
            MonsterMonsterConfig configs = ConfigMgr.Instance.MonsterMonster.configs[mnResId];
            
            // init:
            msResPath = configs.model;

            mActorProf = (ActorProf)configs.prof;
            mnLocation = configs.location;
            mnType = configs.type;
            mfScale = configs.scale;

			// Stat = init + grad × level; intelligenceinit 10, grad 2 and level 5 give 20.
			mfIpBase = configs.intelligenceinit + configs.intelligencegrad*mnLevel;
			mfFpBase = configs.forceinit + configs.forcegrad*mnLevel;
			mfStBase = configs.staminainit + configs.staminagrad*mnLevel;
			// HP comes from stamina × coefficient × growth plus a flat base. Physical and magic
			// attack below are derived from force and intelligence in the same way.
			mfHpBase = mfStBase*configs.staminacoef*configs.staminagrow + configs.hpbase;

            mfMpCurBase = (int)configs.mpbase;
			mfMpRstByTime = (int)configs.mprestore_time;
			mfMpRstByAtk = (int)configs.mprestore_attack;
			// The on-hit value is converted from percent to a fraction (50 becomes 0.5), while the
			// other MP values are truncated to whole numbers.
			mfMpRstByHurt = configs.mprestore_behit / 100f;

			mfCritBase = configs.crit;
			mfCritDBase = configs.critdef;
			mfDodgeBase = configs.dodge;
			mfDBDodgeBase = configs.debuffdodge;
			mfCureBase = configs.cure;
			mfCureBBase = configs.becured;
			mfPHitBase = configs.hit;
			mfMHitBase = configs.magichit;
			mfDBHitBase = configs.debuffhit;
			mfPFixBase = configs.atta_de;
			mfMFixBase = configs.magic_de;
			mfPDBase = configs.defbasic;
			mfMDBase = configs.magdefbasic;

			mfPHurtBase = mfFpBase*configs.forcecoef*configs.forcegrow + configs.phyatk;
			mfMHurtBase = mfIpBase*configs.intelligencecoef*configs.intelligencegrow + configs.magicatk;

			mnView = configs.view;
			mfRadius = configs.radius;
			mfSpeedBase = configs.speed;

            mnES = configs.askill;
            mnCS = configs.cskill;

            if (SkillMgr.msInst != null)
            {
                mnCSScope = SkillMgr.msInst.GetSkillScope( mnCS );
                mfCSAngle = SkillMgr.msInst.GetSkillAngle( mnCS );

                if (mnES > 0)
                {
				    mfFocus = SkillMgr.msInst.GetSkillFocus( mnES );
                }
            }

            mnCPSs = new int[2];
            mfCPSRates = new float[2];

            // Two slots; a rate is looked up only for positive skill ids, and other slots keep
            // rate 0.
            for (int i = 0; i < 2; i++)
            {
                mnCPSs[i] = configs.cpskill[i];

                if (SkillMgr.msInst != null && mnCPSs[i] > 0)
                {
                    mfCPSRates[i] = SkillMgr.msInst.GetCPSRate( mnCPSs[i] );
                }
            }

            mnPSs = new int[8];
            mnGSs = new int[8];
            mPSCfgs = new SkillStriggerConfig[8];

            SkillSkillConfig sscfg = null;

            // Eight passive slots. Category 3 with a trigger id stores that trigger config, which
            // throws if the id is missing from the trigger table. Category 4 is also copied into
            // mnGSs. Other entries are only kept in mnPSs.
            for (int i = 0; i < 8; i++)
            {
                mnGSs[i] = 0;
                mnPSs[i] = configs.pskill[i];
                mPSCfgs[i] = null;
                if (mnPSs[i] > 0 && ConfigMgr.Instance.SkillSkill.configs.ContainsKey(mnPSs[i]))
                {
                    sscfg = ConfigMgr.Instance.SkillSkill.configs[mnPSs[i]];
                    if (sscfg.catag == 3 && sscfg.stid > 0)
                    {
                        mPSCfgs[i] = ConfigMgr.Instance.SkillStrigger.configs[sscfg.stid];
                    }
                    else if (sscfg.catag == 4)
                    {
                        mnGSs[i] = mnPSs[i];
                    }
                }
            }

            mnRevival = new int[2];
            for (int i = 0; i < 2; i++)
            {
                mnRevival[i] = 0;
            }


            if ( SkillMgr.msInst != null )
            {
                mfCsCDBase = SkillMgr.msInst.GetSkillCd( mnCS );
                if (mnES > 0)
                {
                    mfMpEs = SkillMgr.msInst.GetSkillMP( mnES );
                }
            }
        }
        else
        {
            Utility.LogError("Not-existed monster id: " + mnResId);
        }

        // Runs last so the shared initialisation sees the values set above.
        base.Init( all );
    }
}
