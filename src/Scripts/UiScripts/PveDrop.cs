/*
 * Turns monster deaths in a PVE battle into gem drops. On GE_ActorDie it finds the dead monster's
 * server id in the battle data waves and sums its item nums. If the sum is positive, it spawns a
 * gem prefab near the monster, maps that position into UI-camera space, and sends the gem toward
 * the parent of the gem counter. GE_PickDrop adds the picked quantity to the UI's drop count. The
 * constructor subscribes to both events and Dispose unsubscribes.
 */
using UnityEngine;

using PVE.CLT;

public class PveDrop
{
    PveUi mPveUi;
    GameEventCallBack mActorDie;
    GameEventCallBack mPickDrop;

    public PveDrop(PveUi pveui)
    {
        mPveUi = pveui;
        // The delegates are kept so Dispose can remove the same instances it added.
        mActorDie = OnActorDie;
        mPickDrop = OnPickDrop;

        Events.msInst.AddEventListener(enumGameEvent.GE_ActorDie, mActorDie);
        Events.msInst.AddEventListener(enumGameEvent.GE_PickDrop, mPickDrop);
    }
    
    public void Dispose()
    {
        Events.msInst.RemoveEventListener(enumGameEvent.GE_ActorDie, mActorDie);
        Events.msInst.RemoveEventListener(enumGameEvent.GE_PickDrop, mPickDrop);
        mPveUi = null;
        mActorDie = null;
        mPickDrop = null;
    }

    void OnActorDie(object param)
    {
		Actor actor = (Actor)param;
		if (actor != null
            && actor.IsMonster()
            && !actor.IsBattleOver())
        {
            int ngems = CheckDrop(actor);
            if (ngems > 0)
            {
                Vector3 tounit = actor.GetPosition();
                // Air units get the gem 120 units below them, ground units 20 above, before the
                // camera conversion.
                if( actor.IsAirForce() )
                    tounit.y -= 120f;
                else
                    tounit.y += 20f;

                GameObject gem = ResPool.msInst.LoadUIByDefault("Character/baoxiang1/zhuanshi", 
                    tounit, 
                    Quaternion.identity);
                DropGem dgem = gem.GetComponent<DropGem>();
                Camera uicam = tk2dUIManager.Instance.GetUICameraForControl(mPveUi.gameObject);
                // World to screen through the main camera, then screen to world through the UI
                // camera, puts the gem in UI space at the monster's on-screen spot.
                tounit = Camera.main.WorldToScreenPoint(tounit);
                tounit = uicam.ScreenToWorldPoint(tounit);

                dgem.SetTrace(tounit, ((PveUi)mPveUi).mGems.transform.parent.position);
                dgem.SetQuantity(ngems);
            }
        }
    }

    int CheckDrop(Actor actor)
    {
        Property property = actor.GetProperty();
		int ngem = 0;
        ResponseData resp = PveManager.msInst.GetBattleData();
        Wave wave = null;
        Monster monster = null;
        Item[] items = null;

        for (int i = 0; i < resp.waves.Length; i++)
        {
            wave = resp.waves[i];
            if (wave != null)
            {
                for (int j = 0; j < wave.monsters.Length; j++)
                {
                    monster = wave.monsters[j];
                    if (monster != null)
                    {
                        // The first matching gid returns its item total, even 0; with no match at
                        // all the result is 0. Example: items with num 2 and 3 give 5.
                        if ((int)property.mnSrvId == monster.gid)
                        {
                            items = monster.items;
                            if (items != null)
                            {
                                for (int k = 0; k < items.Length; k++)
                                {
                                    ngem += items[k].num;
                                }
                            }
                            return ngem;
                        }
                    }
                }
            }
        }
        return ngem;
    }

    void OnPickDrop(object param)
    {
		// The quantity raised by DropGem with GE_PickDrop is unboxed here; 0 or less changes
		// nothing.
		int ngem = (int)param;
		if (ngem > 0)
		{
            mPveUi.mDropNum.gems += ngem;
			mPveUi.PveDrops();
		}
    }
}
