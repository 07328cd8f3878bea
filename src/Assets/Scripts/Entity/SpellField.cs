/*
 * Places a timed area on the map that polls every 0.1 s for actors in range. It gives each
 * newcomer the skill's buffs and takes them back from actors that leave. When the lifetime ends it
 * removes the buffs from everyone still inside and destroys its own GameObject. Init copies the
 * caster's stats and the skill record, so later changes to either do not affect the field.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpellField : MonoBehaviour
{
    private Transform mTrans;

    private Actor mpAttacker;
    private Property mpProp;
    private SkillDB mpSkillDB;
    private float mfPersist;
    private int mnCount;
    private ActorCamp mAtkCamp;
    private ActorCamp mActorCamp;
    private List<Actor> mTargets;

    private Effect mpEffectUp;
    private Effect mpEffectDown;

    /// <summary>
    /// Creates the host GameObject at pos and initialises the component at once, so that Init runs
    /// before the first Tick.
    /// </summary>
    public static SpellField Spawn( Actor caster, SkillDB skilldb, Vector3 pos )
    {
        GameObject obj = new GameObject("spellfield_" + skilldb.id);
        obj.transform.position = pos;

        SpellField sf = obj.AddComponent<SpellField>();
        sf.Init( caster, skilldb, obj.transform );

        return sf;
    }

    public void Init( Actor caster, SkillDB skilldb, Transform trans )
    {
        mpAttacker = caster;
        mTrans = trans;

        if( mpAttacker.IsMonster() )
        {
            // A snapshot of the caster's stats, so buffs use the values at cast time. Monsters and
            // other actors get their own Property subtype.
            mpProp = new MProperty( mpAttacker.GetProperty() );
        }
        else
        {
            mpProp = new HProperty( mpAttacker.GetProperty() );
        }

        mpSkillDB = new SkillDB( skilldb );

        // oparam[0] is the lifetime in seconds, and Tick counts elapsed time in 0.1 s steps.
        mfPersist = mpSkillDB.oparam[0];
        mnCount = 0;

        if (mpSkillDB.flyeffect > 0)
        {
            Vector3 p = mTrans.position;
            // The two visuals sit 1.2 × the search radius behind and in front of the centre on the
            // z axis.
            p.z -= mpSkillDB.tparam[0] * 1.2f;
            mpEffectUp = Effect.Load( mpSkillDB.flyeffect, p, Quaternion.identity );
        }

        if (mpSkillDB.flyeffect2 > 0)
        {
            Vector3 p = mTrans.position;
            p.z += mpSkillDB.tparam[0] * 1.2f;
            mpEffectDown = Effect.Load( mpSkillDB.flyeffect2, p, Quaternion.identity );
        }

        mAtkCamp = caster.GetActorCamp();
        mActorCamp = ActorMgr.msInst.ToActorCamp( caster, mpSkillDB.tarcamp );
        mTargets = new List<Actor>();

        // The first Tick comes 0.1 s after Init, then one every 0.1 s.
        InvokeRepeating( "Tick", 0.1f, 0.1f );
    }

    void Tick()
    {
        ++mnCount;
        int i = 0;

        // With a lifetime of 3 s, the 30th tick ends the field.
        if (mnCount * 0.1f >= mfPersist)
        {
            CancelInvoke();

            for( i = 0; i < mTargets.Count; ++i )
            {
                if (null != mTargets[i])
                {
                    ExitSpellField( mTargets[i] );
                }
            }

            Destroy( gameObject );
        }
        else
        {
            Actor pTmp = null;
            List<Actor> actors = ActorMgr.msInst.Search(
                                    mAtkCamp, mTrans.position,
                                    mActorCamp,
                                    mpSkillDB.tararm, 100,
                                    mpSkillDB.tparam[0],
                                    AHeadDir.None );

            // Drops targets that are no longer in range; decrementing i keeps the next element
            // from being skipped after RemoveAt.
            for( i = 0; i < mTargets.Count; ++i )
            {
                if (actors.Contains( mTargets[i] ) == false)
                {
                    pTmp = mTargets[i];
                    mTargets.RemoveAt( i );
                    --i;

                    ExitSpellField( pTmp );
                }
            }

            // Adds newcomers, so each actor gets the buffs only once per stay in range.
            for( i = 0; i < actors.Count; ++i )
            {
                if (mTargets.Contains( actors[i] ) == false)
                {
                    pTmp = actors[i];
                    mTargets.Add( pTmp );

                    EnterSpellField( pTmp );
                }
            }
        }
    }

    void EnterSpellField( Actor target )
    {
        if (target != null)
        {
            for (int i = 0; i < mpSkillDB.buff.Length; ++i)
            {
                if (mpSkillDB.buff[i] > 0)
                {
                    Buff buff = BuffMgr.msInst.GetBuffPtr( mpSkillDB.buff[i] );
                    BuffDB db = buff.GetBuffDB();
                    // Overrides the buff's own timing: a 1000 s lifetime with no interval means a
                    // single tick, with removal left to the field.
                    db.persist = 1000f;
                    db.interval = 0f;

                    // Tags the buff with the skill id, which ExitSpellField later uses together
                    // with the buff id to find it.
                    buff.Init( mpSkillDB.id );

                    target.AddBuff( mpAttacker, mpProp, buff );
                }
            }
        }
    }

    void ExitSpellField( Actor target )
    {
        if (target != null)
        {
            for (int i = 0; i < mpSkillDB.buff.Length; ++i)
            {
                if (mpSkillDB.buff[i] > 0)
                {
                    target.ExitBuff( mpSkillDB.id, mpSkillDB.buff[i] );
                }
            }
        }
    }

    /// <summary>
    /// Also runs when the object is destroyed from elsewhere. It stops polling, unloads both
    /// visuals at once and releases the target list.
    /// </summary>
    void OnDestroy()
    {
		CancelInvoke ();
        if (mpEffectUp != null)
        {
            Effect.UnLoad( mpEffectUp, 0f, true );
        }

        if (mpEffectDown != null)
        {
            Effect.UnLoad( mpEffectDown, 0f, true );
        }

        mpAttacker = null;
        mpProp = null;
        mpSkillDB = null;
        mTargets.Clear();
        mTargets = null;
    }
}
