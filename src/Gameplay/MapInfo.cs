/*
 * Drives the Spine animation of a map block from outside calls. SetMapProg turns a progress value
 * into a phase from 0 to 3 and plays that phase's looping clip. MapBeHitAnim plays a one-shot hit
 * clip and starts a timer. Tick runs every 0.1 s after a one-second delay and counts that timer
 * down, then restores the phase clip. Reaching phase 3 plays "dead", sets mbDead and cancels Tick.
 * After that, other animation calls are ignored until ResetBlockAnim clears the flag.
 */
using System;

using UnityEngine;

using Random = UnityEngine.Random;

using Object = UnityEngine.Object;



public class MapInfo : MonoBehaviour
{
    public Transform mBlock;

    public int mMapType;



    /// <summary>
    /// The first SkeletonAnimation under mBlock, inactive children included; every animation method
    /// does nothing while it is null.
    /// </summary>
    private SkeletonAnimation mAnim;

    /// <summary>
    /// Phase 0 means full progress and phase 3 means none. The hit and progress clips are chosen
    /// from it.
    /// </summary>
    private int mnPhase;

    /// <summary>
    /// Seconds left for the hit clip before Tick restores the phase clip.
    /// </summary>
    private float mfBehitPersist;

    private bool mbDead;

    void Start()
    {
        if (mBlock != null)
        {
            SkeletonAnimation[] anims = mBlock.GetComponentsInChildren<SkeletonAnimation>(true);
            if (anims != null && anims.Length > 0)
            {
                mAnim = anims[0];
            }

            // Tick is scheduled only when a block is assigned, so without a block the hit timer is
            // never counted down.
            InvokeRepeating("Tick", 1, 0.1f);
        }
    }

    /// <summary>
    /// Example: prog 0.5 gives phase 1, prog 0.2 gives phase 2, and prog 0 or less gives phase 3,
    /// which triggers the dead clip.
    /// </summary>
    public void SetMapProg(float prog)
    {
        if(prog >= 1)
        {
            mnPhase = 0;
        }
        else if(prog >= 0.5f)
        {
            mnPhase = 1;
        }
        else if (prog > 0)
        {
            mnPhase = 2;
        }
        else
        {
            mnPhase = 3;
        }

        MapProgAnim();
    }

    public void MapProgFall()
    {
        if (mMapType == 0)
        {
            if (mAnim != null && !mbDead)
            {
                mAnim.loop = false;
                mAnim.timeScale = 0.8f;
                mAnim.AnimationName = "luoxia";
            }
        }
    }

    private void MapProgAnim()
    {
        if (mAnim != null && !mbDead)
        {
            mAnim.loop = true;
            mAnim.timeScale = 0.8f;
            // Type 0 has a separate attack clip for each phase; other types play "idle" until
            // phase 3.
            if(mMapType == 0)
            {
                if(mnPhase == 0)
                {
                    mAnim.AnimationName = "attack1";
                }
                else if(mnPhase == 1)
                {
                    mAnim.AnimationName = "attack2";
                }
                else if (mnPhase == 2)
                {
                    mAnim.AnimationName = "attack3";
                }
                else if(mnPhase == 3)
                {
                    // Stopping Tick keeps an expiring hit timer from calling MapProgAnim again
                    // after death.
                    CancelInvoke();
                    mAnim.loop = false;
                    mbDead = true;
                    mAnim.AnimationName = "dead";
                }
            }
            else
            {
                if(mnPhase == 3)
                {
                    CancelInvoke();
                    mAnim.loop = false;
                    mbDead = true;
                    mAnim.AnimationName = "dead";
                }
                else
                {
                    mAnim.AnimationName = "idle";
                }
            }
        }
    }

    public void MapBeHitAnim()
    {
        if(mAnim != null && !mbDead)
        {
            mAnim.loop = false;
            // Only type 0 has hit clips and sets the timer. For other types, the loop flag is
            // cleared and the current clip keeps playing.
            if (mMapType == 0)
            {
                if (mnPhase == 0)
                {
                    mAnim.AnimationName = "hit1";
                }
                else if (mnPhase == 1)
                {
                    mAnim.AnimationName = "hit2";
                }
                else if (mnPhase == 2)
                {
                    mAnim.AnimationName = "hit3";
                }
                else if (mnPhase == 3)
                {
                    //dead
                }

                // At 0.1 s per Tick, this timer runs out after about four ticks. MapProgAnim then
                // puts the looping phase clip back.
                mfBehitPersist = 0.4f;
            }
        }
    }

    /// <summary>
    /// Clears the dead flag and the clip name. Tick is not rescheduled here.
    /// </summary>
    public void ResetBlockAnim()
    {
        if (mAnim != null)
        {
            mbDead = false;
            mAnim.AnimationName = string.Empty;
        }
    }

    private void Tick()
    {
        if(mfBehitPersist > 0)
        {
            mfBehitPersist -= 0.1f;
            if (mfBehitPersist <= 0 && !mbDead)
            {
                MapProgAnim();
            }
        }
    }

    void OnDestroy()
    {
        mAnim = null;
        mBlock = null;
    }
}
