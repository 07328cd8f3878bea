/*
 * Computes a fighter's stand position for one side. Init stores that side's cards. GetStandPos
 * finds the actor's index by server id to choose its row, and uses its location (1 to 3) for the
 * distance from the centre, mirrored by side.
 */
using System.Collections.Generic;
using UnityEngine;

// 对战一方的站位区: 队员按出场顺序分行站, 前排(近战)靠近场地中线, 己方在左, 对方在右
public class Area
{
	private float mfGap;	// 前排离场地中线的距离
	private List<BagCardItem> mCards = new List<BagCardItem>();

	public Area(float gap)
	{
		mfGap = gap;
	}

	public void Init(List<BagCardItem> cards)
	{
		mCards.Clear();
		mCards.AddRange(cards);
	}

	public Vector3 GetStandPos(Actor actor)
	{
		Property prop = actor.GetProperty();
		// An actor that is not found gives -1, which is clamped to 0, so it shares the first
		// card's row.
		int i = Mathf.Max(0, mCards.FindIndex(c => c.gid == prop.mnSrvId));
		int loc = actor.IsAirForce() ? 2 : Mathf.Clamp(prop.mnLocation, 1, 3);
		// Rows step by two modulo mnMaxRow. With 5 rows, indices 0, 1, 2, 3 get rows 1, 3, 0, 2.
		float z = ((i * 2 + 1) % Scene.mnMaxRow + 0.5f) * Scene.GridEdge;
		// Location 1 stands mfGap from the centre, and each further location adds 2 grids. Self
		// heroes go to the left.
		float x = Scene.SceneCenter().x + (mfGap + (loc - 1) * 2 * Scene.GridEdge) * (actor.IsSelfHero() ? -1f : 1f);
		return new Vector3(x, actor.IsAirForce() ? Scene.HeightAir(z) : Scene.HeightGround(z), z);
	}

	public void Dispose()
	{
		mCards.Clear();
	}
}
