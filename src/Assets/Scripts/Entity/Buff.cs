/*
 * Runs one timed effect on an actor and reverts it at the end. The constructor copies a config row
 * into a private BuffDB and uses its effecttype to pick a BuffEffect subclass. Enter binds caster
 * and castee, copies the caster's stats into CPCache, works out how many interval ticks are due
 * and attaches a visual effect. Update then runs each frame: it advances the clock, forwards ticks
 * to the BuffEffect, and ends the buff through the castee's ExitBuff or through Exit. Exit calls
 * Restore so the castee loses what the ticks added, and Dispose releases everything last.
 */
using UnityEngine;

/// <summary>
/// Caster values copied once in Buff.Enter, so later changes to the caster's stats do not change
/// ticks already running. mnSkillId is set separately by Buff.Init.
/// </summary>
public class CPCache
{
    public int mnSkillId;
    public float mfIpCur;
    public float mfMHurt;
};

public class Buff
{
    /// <summary>
    /// The caster is held only between Enter and Exit or Abort; BE_Transform and the hurt effects
    /// read it through GetCaster.
    /// </summary>
    private Actor mCaster;
    private CPCache mCPCache;
	private Actor mCastee;
    private BuffState mBuffState;
    private BuffDB mBuffDB;
    private BuffEffect mBuffEffect;
	private Effect mEffect;

    /// <summary>
    /// Countdown for the visual effect's opening phase when iscomp &gt; 0; Update switches to the
    /// looping "pers" clip when it runs out.
    /// </summary>
    private float mfTime;
    /// <summary>
    /// Seconds since Enter, summed from the elapsed values passed to Update.
    /// </summary>
    private float mfElapsed;
    /// <summary>
    /// Number of interval ticks expected over the whole persist time; it stays 0 for buffs with
    /// zero interval.
    /// </summary>
    private int mnShould;
    /// <summary>
    /// Interval ticks already fired; Update compares it with mnShould and with the elapsed interval
    /// count.
    /// </summary>
    private int mnCount;

    public Buff( int buffid )
    {
        // If the id is not in the config, BuffDB keeps defaults, effecttype is 0, the factory logs
        // and returns null, and every tick and restore is skipped.
        mBuffDB = new BuffDB( buffid );
        mCPCache = new CPCache();
        mBuffState = BuffState.BS_Idle;
        mBuffEffect = BuffEffect.GetBuffEffectPtr( this, mBuffDB.effecttype, mBuffDB.param );
    }

    ~Buff()
    {
    }

    public BuffDB GetBuffDB()
    {
        return mBuffDB;
    }

    public BuffState GetBuffState()
    {
        return mBuffState;
    }

    /// <summary>
    /// The same integer that picks the BuffEffect subclass in GetBuffEffectPtr, cast to the flag
    /// enum.
    /// </summary>
    public _BEFlag GetBuffEffectFlag()
    {
        return (_BEFlag)(mBuffDB.effecttype);
    }

    // Client SpellField used
    public void Init( int sid )
    {
        // Only records the skill id; GetSkillid returns it so a buff can be found by skill id and
        // buff id together.
        mCPCache.mnSkillId = sid;
    }

    public int GetSkillid()
    {
        return mCPCache.mnSkillId;
    }

    public int GetBuffid()
    {
        return mBuffDB.id;
    }

    public int GetBuffDisplay()
    {
        return mBuffDB.buffdisplay;
    }

    public Actor GetCaster()
    {
        return mCaster;
    }

    /// <summary>
    /// Must run before Update. It sets up timing and visuals and sets the state to busy last, so
    /// Exit has something to undo.
    /// </summary>
    public void Enter( Actor caster, Property proper, Actor castee )
    {
        mCaster = caster;
        mCPCache.mfIpCur = proper.mfIpCur;
        mCPCache.mfMHurt = proper.mfMHurt; // 按施法者法术攻击力加成的效果(param[1])要用
        mCastee = castee;

        // A trigger-conditioned buff is given a persist of 1,000,000 s and no interval. It ticks
        // once and in practice ends only through CheckCond. This changes only this Buff's own
        // BuffDB copy.
        if (mBuffDB.condition > 0 && mBuffDB.mStrigger != null)
        {
            mBuffDB.persist = 1000000f;
            mBuffDB.interval = 0f;
        }

        mfElapsed = 0f;
        mnShould = 0;

        // Truncating division. Persist 5 with interval 1 gives 5 ticks; persist 5.5 with interval
        // 2 gives 2.
        if (!Utility.FloatEqual(mBuffDB.interval, 0f))
        {
            mnShould = (int)(mBuffDB.persist / mBuffDB.interval);
        }

        mnCount = 0;

        if ( mBuffDB.effect > 0 )
        {
            Transform anchor = null;

            // Transform buffs hang on the castee's root transform; all others use the configured
            // anchor slot on the castee.
            if ( GetBuffEffectFlag() == _BEFlag.ES_Transform )
            {
                anchor = castee.GetTrans();
            }
            else
            {
                anchor = mCastee.GetAnchor(mBuffDB.anchor);
            }

            mEffect = Effect.Load( mBuffDB.effect, anchor.position, mBuffDB.dir > 0 ? mCastee.GetDirectionRot() : Quaternion.identity );
            // Parents the effect to the anchor so it moves with the castee.
            Utility.AttachNode(anchor, mEffect.transform, anchor.name, true);

            // Composite effects start the begtime countdown that Update uses to switch to the
            // looping clip.
            if (mBuffDB.iscomp > 0)
            {
				mfTime = mBuffDB.begtime;
			}
		}

        mBuffState = BuffState.BS_Busy;

        if (mBuffEffect != null)
        {
            // Clears the effect's running total so a re-entered buff does not restore amounts from
            // an earlier use.
            mBuffEffect.Reset();
        }
    }

    /// <summary>
    /// Guarded by the state, so a second call in the same frame (from ExitBuff and then CheckCond,
    /// for example) does nothing and the restore happens once.
    /// </summary>
    public void Exit()
    {
        if (BuffState.BS_Idle != mBuffState)
        {
            mBuffState = BuffState.BS_Idle;

            if (mEffect != null)
            {
                float tm = 0;

                // With iscomp of 3 or more, the "end" clip plays and unloading waits for its
                // length. Otherwise the effect is unloaded at once.
                if (mBuffDB.iscomp >= 3)
                {
                    tm = mEffect.GetAnimationLength( "end" );
                    mEffect.Play( "end", false );
                }

                Effect.UnLoad( mEffect, tm, true );
                mEffect = null;
            }
            
            // Runs before mCastee is cleared, because Restore needs the castee to take back the
            // accumulated change.
            DoRestore();

            mCaster = null;
            mCastee = null;
        }
    }

    /// <summary>
    /// Unlike Exit, it acts in any state and skips Restore, so any stat changes the ticks made stay
    /// on the castee.
    /// </summary>
    public void Abort()
    {
        mBuffState = BuffState.BS_Idle;

        if (mEffect != null)
        {
            Effect.UnLoad( mEffect, 0f, true );
            mEffect = null;
        }

        mCaster = null;
        mCastee = null;
    }

	public void Update( float elapsed )
	{
		// Composite-effect clock. When begtime runs out and iscomp > 1, it starts the "pers" loop
		// and resets the timer to 1000 s so the switch does not repeat each frame.
		if (mBuffDB.iscomp > 0 && mfTime > 0f)
		{
			mfTime -= elapsed;

			if(mfTime < 0f && mBuffDB.iscomp > 1 && mEffect != null)
			{
				mfTime = 1000f;

				mEffect.Play( "pers", true );
			}
		}
		
        // Zero-interval buffs tick once, on the first Update while mfElapsed is still 0, and then
        // only wait out persist.
        if (Utility.FloatEqual( mBuffDB.interval, 0f ))
        {
            if (Utility.FloatEqual( mfElapsed, 0f ))
            {
                DoTick();
            }

            mfElapsed += elapsed;

            if (mfElapsed >= mBuffDB.persist)
            {
                // Removal goes through the castee when there is one, so the castee can drop the
                // buff from its own records; with no castee, Exit is called directly.
                if (null != mCastee)
                {
                    mCastee.ExitBuff( this );
                }
                else
                {
                    Exit();
                }
            }
        }
        else
        {
            // Interval buffs. With interval 1, persist 3 and mnShould 3: at 1.0 s i is 1, so tick
            // 1; at 2.0 s, tick 2; at 3.05 s elapsed exceeds persist, the count of 2 is below 3,
            // so a final tick fires and the buff exits. Each call fires at most one tick.
            mfElapsed += elapsed;

            if (mfElapsed > mBuffDB.persist)
            {
                if (mnCount < mnShould)
                {
                    DoTick();
                    ++mnCount;
                }

                if (null != mCastee)
                {
                    mCastee.ExitBuff( this );
                }
                else
                {
                    Exit();
                }
            }
            else
            {
                int i = (int)(mfElapsed / mBuffDB.interval);

                if (i > mnCount)
                {
                    DoTick();
                    ++mnCount;
                }
            }
        }

        // CheckCond returns true only for the HP trigger. The condition-100 case starts its own
        // exit and returns false.
        if(CheckCond()) Exit();
    }

    /// <summary>
    /// Condition 100 ends the buff as soon as the caster is gone or dead. Other positive conditions
    /// with a trigger of cata 1 compare the castee's HP progress with param[0] in thousandths: 500
    /// means the buff ends once HP progress is above 0.5.
    /// </summary>
    private bool CheckCond()
    {
        if (mBuffDB.condition == 100)
        {
            // summoner must exist during buff valid
            if (mCaster == null || mCaster.IsDead() == true)
            {
                if (null != mCastee)
                {
                    mCastee.ExitBuff( this );
                }
                else
                {
                    Exit();
                }
            }
        }
        else if (mBuffDB.condition > 0 && mBuffDB.mStrigger != null)
        {
            // only hp condition support now
            if (mBuffDB.mStrigger.cata == 1 && mCastee.GetHpProg() > (float)mBuffDB.mStrigger.param[0] / 1000f)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Passes the cast-time caster values and the castee to the effect; it does nothing when the
    /// factory returned null.
    /// </summary>
    private void DoTick()
	{
		if (mBuffEffect != null)
		{
            mBuffEffect.DoTick( mCPCache, mCastee );
		}
	}

	private void DoRestore()
	{
		if (mBuffEffect != null)
		{
            mBuffEffect.Restore( mCPCache, mCastee );
		}
    }
	
	/// <summary>
	/// Drops all references and unloads the visual at once without Restore, so it belongs after
	/// Exit.
	/// </summary>
	public void Dispose()
	{
        mCaster = null;
        mCPCache = null;
		mCastee = null;
		
		if (mBuffDB != null)
		{
			mBuffDB.Dispose();
			mBuffDB = null;
		}

		if (mBuffEffect != null)
		{
			mBuffEffect.Dispose();
			mBuffEffect = null;
		}

        if (mEffect != null)
        {
            Effect.UnLoad( mEffect, 0f, true );
            mEffect = null;
        }
    }
}

/// <summary>
/// Per-Buff copy of a buff config row. Because it is a copy, Enter and SpellField can overwrite
/// persist and interval without touching the shared config.
/// </summary>
public class BuffDB
{
    public int id;
    public float persist;
    public float interval;
    public int condition;
    public SkillStriggerConfig mStrigger;
    public int effect;
    public int iscomp;
    public float begtime;
    public int anchor;
    public int dir;
    public int bufftype;
    public float buffrate;
    public int buffdisplay;
    public int effecttype;
    public float[] param;
    public bool crit;
    public int hurt;
	
	public BuffDB( int buffid )
	{
        if (ConfigMgr.Instance.SkillBuff.configs.ContainsKey( buffid ))
        {
            SkillBuffConfig config = ConfigMgr.Instance.SkillBuff.configs[buffid];
			id = config.id;
			persist = config.persist;
            interval = config.interval;
            condition = config.condition;
            // The trigger is looked up only for positive conditions that exist in the trigger
            // table; otherwise mStrigger stays null and CheckCond ignores the condition.
            if (condition > 0 && ConfigMgr.Instance.SkillStrigger.configs.ContainsKey( condition ))
            {
                mStrigger = ConfigMgr.Instance.SkillStrigger.configs[condition];
            }
			effect = config.effect;
            iscomp = config.iscomp;
            begtime = config.begtime;
			anchor = config.anchor;
			dir = config.dir;
			bufftype = config.bufftype;
			// Config stores these in thousandths, so 250 becomes 0.25. Only the first two param
			// entries are read.
			buffrate = config.buffrate / 1000f;
            buffdisplay = config.buffdisplay;
            effecttype = config.effecttype;
			param = new float[2];
			param[0] = config.param[0] / 1000f;
            param[1] = config.param[1] / 1000f;
            // Hurt starts at 0 and is filled by Set; the three hurt effects pass it to Actor.Hurt
            // on each tick.
            crit = false;
            hurt = 0;
        }
        else
        {
            Utility.LogError("Not-existed buff id: " + buffid);
        }
    }

    public void Dispose()
    {
        mStrigger = null;
        param = null;
    }

	public void Set( bool _crit, int _hurt )
	{
		crit = _crit;
		hurt = _hurt;
	}
}


/// <summary>
/// Base of the effect types. mParam keeps a copy of the two scaled params. mUpd is the running
/// total that the live DoTick has added to the castee, so Restore can subtract exactly that. The
/// (Property, PsCache) overload only adds to a cache and does not touch mUpd.
/// </summary>
public abstract class BuffEffect
{
    public Buff mBuff;
	protected float[] mParam;
	protected float mUpd;
	
	public BuffEffect( Buff buff, float[] param )
	{
        mBuff = buff;
		// Copies the values, so BuffDB.Dispose nulling its param array does not affect the effect.
		mParam = new float[2];
		mParam[0] = param[0];
		mParam[1] = param[1];
		mUpd = 0f;
	}

	public void Reset()
	{
		mUpd = 0f;
	}

    public virtual void DoTick( Property proper, PsCache cache ) {}
    public virtual void DoTick( CPCache cache, Actor castee ) {}
	public virtual void Restore( CPCache cache, Actor castee ) {}

	/// <summary>
	/// Maps effecttype 1 to 31 to a subclass. Any other value logs an error and returns null, which
	/// Buff checks before every call.
	/// </summary>
	public static BuffEffect GetBuffEffectPtr( Buff buff, int buffeffecttype, float[] param )
	{
		switch (buffeffecttype)
		{
            case 1:     return new BE_IncreHpPs( buff, param );
            case 2:     return new BE_PHurtChg( buff, param );
            case 3:     return new BE_MHurtChg( buff, param );
            case 4:     return new BE_DoPHurt( buff, param );
            case 5:     return new BE_DoMHurt( buff, param );
            case 6:     return new BE_DoExHurt( buff, param );
            case 7:     return new BE_PHitChg( buff, param );
            case 8:     return new BE_MHitChg( buff, param );
            case 9:     return new BE_DBHitChg( buff, param );
            case 10:    return new BE_PDChg( buff, param );
            case 11:    return new BE_MDChg( buff, param );
            case 12:    return new BE_DodgeChg( buff, param );
            case 13:    return new BE_DBDodgeChg( buff, param );
            case 14:    return new BE_CureBChg( buff, param );
            case 15:    return new BE_CritChg( buff, param );
            case 16:    return new BE_SpeedChg( buff, param );
            case 17:    return new BE_CsCDChg( buff, param );
            case 18:    return new BE_Blinding( buff, param );
            case 19:    return new BE_Dizzy( buff, param );
            case 20:    return new BE_Frozen( buff, param ); 
            case 21:    return new BE_Lost( buff, param ); 
            case 22:    return new BE_Chaos( buff, param ); 
            case 23:    return new BE_Invisible( buff, param ); 
            case 24:    return new BE_SeeAll( buff, param ); 
            case 25:    return new BE_NoHurt( buff, param ); 
            case 26:    return new BE_PSuck( buff, param ); 
            case 27:    return new BE_MSuck( buff, param ); 
            case 28:    return new BE_MpChg( buff, param ); 
            case 29:    return new BE_IMpChg( buff, param ); 
            case 30:    return new BE_Heal( buff, param ); 
            case 31:    return new BE_Transform( buff, param ); 
            default:    Utility.LogError("Unknown buffeffecttype: " + buffeffecttype); return null;
		}
	}

	public void Dispose()
	{
        mBuff = null;
		mParam = null;
	}
}

/// <summary>
/// Per tick it adds param[1] × caster magic attack + param[0]. With params 0.5 and 0.2 and MHurt
/// 100, each tick adds 0.2×100 + 0.5 = 20.5. After three ticks mUpd is 61.5, which Restore
/// subtracts. The other stat-change classes below follow this pattern on their own field and flag.
/// </summary>
public class BE_IncreHpPs : BuffEffect
{
	public BE_IncreHpPs( Buff buff, float[] param ) : base( buff, param ) {}
	
    public override void DoTick( Property proper, PsCache cache )
	{
		cache.mfHpPs += mParam[1]*proper.mfMHurt + mParam[0];
	}
	
    public override void DoTick(CPCache cache, Actor castee)
	{
		float add = mParam[1]*cache.mfMHurt + mParam[0];
		mUpd += add;
		Property proper = castee.GetProperty();
		proper.mfHpPs += add;
		// The castee's Property is notified with this effect's flag after every change.
		proper.Statistics( _BEFlag.ES_IncreHpPs );
	}
	
    public override void Restore( CPCache cache, Actor castee )
	{
		Property proper = castee.GetProperty();
		proper.mfHpPs -= mUpd;
		proper.Statistics( _BEFlag.ES_IncreHpPs );
	}
}

public class BE_PHurtChg : BuffEffect
{
	public BE_PHurtChg( Buff buff, float[] param ) : base( buff, param ) {}
	
    public override void DoTick( Property proper, PsCache cache )
	{
		cache.mfPHurtPs += mParam[1]*proper.mfMHurt + mParam[0];
	}
	
    public override void DoTick(CPCache cache, Actor castee)
	{
		float add = mParam[1]*cache.mfMHurt + mParam[0];
		mUpd += add;
		Property proper = castee.GetProperty();
		proper.mfPHurtPs += add;
		proper.Statistics( _BEFlag.ES_PHurtChg );
	}
	
    public override void Restore( CPCache cache, Actor castee )
	{
		Property proper = castee.GetProperty();
		proper.mfPHurtPs -= mUpd;
		proper.Statistics( _BEFlag.ES_PHurtChg );
	}
}

public class BE_MHurtChg : BuffEffect
{
	public BE_MHurtChg( Buff buff, float[] param ) : base( buff, param ) {}
	
    public override void DoTick( Property proper, PsCache cache )
	{
		cache.mfMHurtPs += mParam[1]*proper.mfMHurt + mParam[0];
	}
	
    public override void DoTick(CPCache cache, Actor castee)
	{
		float add = mParam[1]*cache.mfMHurt + mParam[0];
		mUpd += add;
		Property proper = castee.GetProperty();
		proper.mfMHurtPs += add;
		proper.Statistics( _BEFlag.ES_MHurtChg );
	}
	
	public override void Restore( CPCache cache, Actor castee )
	{
		Property proper = castee.GetProperty();
		proper.mfMHurtPs -= mUpd;
		proper.Statistics( _BEFlag.ES_MHurtChg );
	}
}

/// <summary>
/// Ignores its params and deals the hurt amount stored in BuffDB by Set. It skips dead castees and
/// has no Restore, because damage is not reverted. The next two classes work the same way.
/// </summary>
public class BE_DoPHurt : BuffEffect
{
	public BE_DoPHurt( Buff buff, float[] param ) : base( buff, param ) {}

    public override void DoTick(CPCache cache, Actor castee)
    {
        if (castee.IsDead() == false)
		{
            castee.Hurt( mBuff.GetCaster(), false, mBuff.GetBuffDB().hurt );
		}
	}
}

public class BE_DoMHurt : BuffEffect
{
	public BE_DoMHurt( Buff buff, float[] param ) : base( buff, param ) {}

    public override void DoTick(CPCache cache, Actor castee)
    {
        if (castee.IsDead() == false)
		{
            castee.Hurt( mBuff.GetCaster(), false, mBuff.GetBuffDB().hurt );
		}
	}
}

public class BE_DoExHurt : BuffEffect
{
	public BE_DoExHurt( Buff buff, float[] param ) : base( buff, param ) {}
	
    public override void DoTick(CPCache cache, Actor castee)
    {
        if (castee.IsDead() == false)
		{
            castee.Hurt( mBuff.GetCaster(), false, mBuff.GetBuffDB().hurt );
		}
	}
}

public class BE_PHitChg : BuffEffect
{
	public BE_PHitChg( Buff buff, float[] param ) : base( buff, param ) {}

    public override void DoTick( Property proper, PsCache cache )
	{
		cache.mfPHitPs += mParam[1]*proper.mfMHurt + mParam[0];
	}
	
    public override void DoTick(CPCache cache, Actor castee)
	{
		float add = mParam[1]*cache.mfMHurt + mParam[0];
		mUpd += add;
		Property proper = castee.GetProperty();
		proper.mfPHitPs += add;
		proper.Statistics( _BEFlag.ES_PHitChg );
	}
	
    public override void Restore( CPCache cache, Actor castee )
	{
		Property proper = castee.GetProperty();
		proper.mfPHitPs -= mUpd;
		proper.Statistics( _BEFlag.ES_PHitChg );
	}
}

public class BE_MHitChg : BuffEffect
{
	public BE_MHitChg( Buff buff, float[] param ) : base( buff, param ) {}
	
    public override void DoTick( Property proper, PsCache cache )
	{
		cache.mfMHitPs += mParam[1]*proper.mfMHurt + mParam[0];
	}
	
    public override void DoTick(CPCache cache, Actor castee)
	{
		float add = mParam[1]*cache.mfMHurt + mParam[0];
		mUpd += add;
		Property proper = castee.GetProperty();
		proper.mfMHitPs += add;
		proper.Statistics( _BEFlag.ES_MHitChg );
	}
	
    public override void Restore( CPCache cache, Actor castee )
	{
		Property proper = castee.GetProperty();
		proper.mfMHitPs -= mUpd;
		proper.Statistics( _BEFlag.ES_MHitChg );
	}
}

public class BE_DBHitChg : BuffEffect
{
	public BE_DBHitChg( Buff buff, float[] param ) : base( buff, param ) {}

    public override void DoTick( Property proper, PsCache cache )
	{
		cache.mfDBHitPs += mParam[1]*proper.mfMHurt + mParam[0];
	}
	
    public override void DoTick(CPCache cache, Actor castee)
	{
		float add = mParam[1]*cache.mfMHurt + mParam[0];
		mUpd += add;
		Property proper = castee.GetProperty();
		proper.mfDBHitPs += add;
		proper.Statistics( _BEFlag.ES_DBHitChg );
	}
	
    public override void Restore( CPCache cache, Actor castee )
	{
		Property proper = castee.GetProperty();
		proper.mfDBHitPs -= mUpd;
		proper.Statistics( _BEFlag.ES_DBHitChg );
	}
}

public class BE_PDChg : BuffEffect
{
	public BE_PDChg( Buff buff, float[] param ) : base( buff, param ) {}

    public override void DoTick( Property proper, PsCache cache )
	{
		cache.mfPDPs += mParam[1]*proper.mfMHurt + mParam[0];
	}
	
    public override void DoTick(CPCache cache, Actor castee)
	{
		float add = mParam[1]*cache.mfMHurt + mParam[0];
		mUpd += add;
		Property proper = castee.GetProperty();
		proper.mfPDPs += add;
		proper.Statistics( _BEFlag.ES_PDChg );
	}
	
    public override void Restore( CPCache cache, Actor castee )
	{
		Property proper = castee.GetProperty();
		proper.mfPDPs -= mUpd;
		proper.Statistics( _BEFlag.ES_PDChg );
	}
}

public class BE_MDChg : BuffEffect
{
	public BE_MDChg( Buff buff, float[] param ) : base( buff, param ) {}

    public override void DoTick( Property proper, PsCache cache )
	{
		cache.mfMDPs += mParam[1]*proper.mfMHurt + mParam[0];
	}
	
    public override void DoTick(CPCache cache, Actor castee)
	{
		float add = mParam[1]*cache.mfMHurt + mParam[0];
		mUpd += add;
		Property proper = castee.GetProperty();
		proper.mfMDPs += add;
		proper.Statistics( _BEFlag.ES_MDChg );
	}
	
    public override void Restore( CPCache cache, Actor castee )
	{
		Property proper = castee.GetProperty();
		proper.mfMDPs -= mUpd;
		proper.Statistics( _BEFlag.ES_MDChg );
	}
}

public class BE_DodgeChg : BuffEffect
{
	public BE_DodgeChg( Buff buff, float[] param ) : base( buff, param ) {}
	
    public override void DoTick( Property proper, PsCache cache )
	{
		cache.mfDodgePs += mParam[1]*proper.mfMHurt + mParam[0];
	}
	
    public override void DoTick(CPCache cache, Actor castee)
	{
		float add = mParam[1]*cache.mfMHurt + mParam[0];
		mUpd += add;
		Property proper = castee.GetProperty();
		proper.mfDodgePs += add;
		proper.Statistics( _BEFlag.ES_DodgeChg );
	}
	
    public override void Restore( CPCache cache, Actor castee )
	{
		Property proper = castee.GetProperty();
		proper.mfDodgePs -= mUpd;
		proper.Statistics( _BEFlag.ES_DodgeChg );
	}
}

public class BE_DBDodgeChg : BuffEffect
{
	public BE_DBDodgeChg( Buff buff, float[] param ) : base( buff, param ) {}
	
    public override void DoTick( Property proper, PsCache cache )
	{
		cache.mfDBDodgePs += mParam[1]*proper.mfMHurt + mParam[0];
	}
	
    public override void DoTick(CPCache cache, Actor castee)
	{
		float add = mParam[1]*cache.mfMHurt + mParam[0];
		mUpd += add;
		Property proper = castee.GetProperty();
		proper.mfDBDodgePs += add;
		proper.Statistics( _BEFlag.ES_DBDodgeChg );
	}
	
    public override void Restore( CPCache cache, Actor castee )
	{
		Property proper = castee.GetProperty();
		proper.mfDBDodgePs -= mUpd;
		proper.Statistics( _BEFlag.ES_DBDodgeChg );
	}
}

public class BE_CureBChg : BuffEffect
{
	public BE_CureBChg( Buff buff, float[] param ) : base( buff, param ) {}
	
    public override void DoTick( Property proper, PsCache cache )
	{
		cache.mfCureBPs += mParam[1]*proper.mfMHurt + mParam[0];
	}
	
    public override void DoTick(CPCache cache, Actor castee)
	{
		float add = mParam[1]*cache.mfMHurt + mParam[0];
		mUpd += add;
		Property proper = castee.GetProperty();
		proper.mfCureBPs += add;
		proper.Statistics( _BEFlag.ES_CureBChg );
	}
	
    public override void Restore( CPCache cache, Actor castee )
	{
		Property proper = castee.GetProperty();
		proper.mfCureBPs -= mUpd;
		proper.Statistics( _BEFlag.ES_CureBChg );
	}
}

public class BE_CritChg : BuffEffect
{
	public BE_CritChg( Buff buff, float[] param ) : base( buff, param ) {}
	
    public override void DoTick( Property proper, PsCache cache )
	{
		cache.mfCritPs += mParam[1]*proper.mfMHurt + mParam[0];
	}
	
    public override void DoTick(CPCache cache, Actor castee)
	{
		float add = mParam[1]*cache.mfMHurt + mParam[0];
		mUpd += add;
		Property proper = castee.GetProperty();
		proper.mfCritPs += add;
		proper.Statistics( _BEFlag.ES_CritChg );
	}
	
    public override void Restore( CPCache cache, Actor castee )
	{
		Property proper = castee.GetProperty();
		proper.mfCritPs -= mUpd;
		proper.Statistics( _BEFlag.ES_CritChg );
	}
}

/// <summary>
/// param[0] × 1000 undoes the thousandths scaling, so the raw config value is used and caster stats
/// play no part. A slow is capped at the current speed: add -5 with mfSpeed 3 becomes -3. The
/// PsCache overload adds without this cap.
/// </summary>
public class BE_SpeedChg : BuffEffect
{
	public BE_SpeedChg( Buff buff, float[] param ) : base( buff, param ) {}
	
    public override void DoTick( Property proper, PsCache cache )
	{
		cache.mfSpeedPs += mParam[0]*1000f;
	}
	
    public override void DoTick(CPCache cache, Actor castee)
	{
		Property proper = castee.GetProperty();
		float add = mParam[0]*1000f;
		if (add < 0f)
        {
			add = -Mathf.Min(proper.mfSpeed, Mathf.Abs(add));
		}
		mUpd += add;
		proper.mfSpeedPs += add;
		proper.Statistics( _BEFlag.ES_SpeedChg );
	}
	
    public override void Restore( CPCache cache, Actor castee )
	{
		Property proper = castee.GetProperty();
		proper.mfSpeedPs -= mUpd;
		proper.Statistics( _BEFlag.ES_SpeedChg );
	}
}

/// <summary>
/// Uses only param[0], with no scaling by caster stats.
/// </summary>
public class BE_CsCDChg : BuffEffect
{
	public BE_CsCDChg( Buff buff, float[] param ) : base( buff, param ) {}
	
    public override void DoTick( Property proper, PsCache cache )
	{
		cache.mfCsCDPs += mParam[0];
	}
	
    public override void DoTick(CPCache cache, Actor castee)
	{
		float add = mParam[0];
		mUpd += add;
		Property proper = castee.GetProperty();
		proper.mfCsCDPs += add;
		proper.Statistics( _BEFlag.ES_CsCDChg );
	}
	
    public override void Restore( CPCache cache, Actor castee )
	{
		Property proper = castee.GetProperty();
		proper.mfCsCDPs -= mUpd;
		proper.Statistics( _BEFlag.ES_CsCDChg );
	}
}

/// <summary>
/// This class and the next nine define no overrides, so DoTick and Restore do nothing for these
/// effect types.
/// </summary>
public class BE_Blinding : BuffEffect
{
	public BE_Blinding( Buff buff, float[] param ) : base( buff, param ) {}
}

public class BE_Dizzy : BuffEffect
{
	public BE_Dizzy( Buff buff, float[] param ) : base( buff, param ) {}
}

public class BE_Frozen : BuffEffect
{
	public BE_Frozen( Buff buff, float[] param ) : base( buff, param ) {}
}

public class BE_Lost : BuffEffect
{
	public BE_Lost( Buff buff, float[] param ) : base( buff, param ) {}
}

public class BE_Chaos : BuffEffect
{
	public BE_Chaos( Buff buff, float[] param ) : base( buff, param ) {}
}

public class BE_Invisible : BuffEffect
{
	public BE_Invisible( Buff buff, float[] param ) : base( buff, param ) {}
}

public class BE_SeeAll : BuffEffect
{
	public BE_SeeAll( Buff buff, float[] param ) : base( buff, param ) {}
}

public class BE_NoHurt : BuffEffect
{
	public BE_NoHurt( Buff buff, float[] param ) : base( buff, param ) {}
}

public class BE_PSuck : BuffEffect
{
	public BE_PSuck( Buff buff, float[] param ) : base( buff, param ) {}
}

public class BE_MSuck : BuffEffect
{
	public BE_MSuck( Buff buff, float[] param ) : base( buff, param ) {}
}

public class BE_MpChg : BuffEffect
{
	public BE_MpChg( Buff buff, float[] param ) : base( buff, param ) {}
	
    public override void DoTick( Property proper, PsCache cache )
	{
		cache.mfMpPs += mParam[1]*proper.mfMHurt + mParam[0];
	}
	
    public override void DoTick( CPCache cache, Actor castee )
	{
		float add = mParam[1]*cache.mfMHurt + mParam[0];
		mUpd += add;
		Property proper = castee.GetProperty();
		proper.mfMpPs += add;
		proper.Statistics( _BEFlag.ES_MpChg );
	}
	
    public override void Restore( CPCache cache, Actor castee )
	{
		Property proper = castee.GetProperty();
		proper.mfMpPs -= mUpd;
		proper.Statistics( _BEFlag.ES_MpChg );
	}
}

public class BE_IMpChg : BuffEffect
{
	public BE_IMpChg( Buff buff, float[] param ) : base( buff, param ) {}
	
    public override void DoTick( Property proper, PsCache cache )
	{
		cache.mfIMpPs += mParam[1]*proper.mfMHurt + mParam[0];
	}
	
    public override void DoTick( CPCache cache, Actor castee )
	{
		float add = mParam[1]*cache.mfMHurt + mParam[0];
		mUpd += add;
		Property proper = castee.GetProperty();
		proper.mfIMpPs += add;
		proper.Statistics( _BEFlag.ES_IMpChg );
	}
	
    public override void Restore( CPCache cache, Actor castee )
	{
		Property proper = castee.GetProperty();
		proper.mfIMpPs -= mUpd;
		proper.Statistics( _BEFlag.ES_IMpChg );
	}
}

/// <summary>
/// The heal amount is applied straight to HP through Actor.Heal, not recorded in mUpd, and never
/// restored. A negative amount is capped at current HP (-50 with 30 HP becomes -30), the result is
/// truncated to int (12.7 heals 12), and 0 is skipped.
/// </summary>
public class BE_Heal : BuffEffect
{
	public BE_Heal( Buff buff, float[] param ) : base( buff, param ) {}
	
    public override void DoTick( Property proper, PsCache cache )
	{
		cache.mfHpPs += mParam[1]*proper.mfMHurt + mParam[0];
	}
	
    public override void DoTick( CPCache cache, Actor castee )
	{
		float add = mParam[1]*cache.mfMHurt + mParam[0];
		if (add < 0f)
        {
			add = -Mathf.Min(castee.GetHp(), Mathf.Abs(add));
		}

		if (add != 0f)
		{
            castee.Heal( false, (int)add );
	    }
    }
}

public class BE_Transform : BuffEffect
{
	public BE_Transform( Buff buff, float[] param ) : base( buff, param ) {}
	
    public override void DoTick( Property proper, PsCache cache ) {}
	
    /// <summary>
    /// Turns the castee into the caster's form and stores the caster's id in mnTransId. Restore is
    /// empty.
    /// </summary>
    public override void DoTick( CPCache cache, Actor castee )
	{
		Actor caster = mBuff.GetCaster();
		int ObjId = (int)(mParam[0]);

		// The explicit cast throws when the caster is not an MActor, and the HActor cast yields
		// null for any other castee type.
		MActor mactor = (MActor)caster;
		(castee as HActor).Transform( mactor, 1f );
		castee.mnTransId = mactor.GetID();
	}
	
    public override void Restore( CPCache cache, Actor castee )
	{
	}
}
