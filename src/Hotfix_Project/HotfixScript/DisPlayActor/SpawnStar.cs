/*
 * Draws a rating as a row or column of tk2dSprite icons under this object. Ratings from five
 * upward turn leading icons into Moons, and from ten upward into Crowns. SetStar calls Init, which
 * lazily builds the tier table and collects the child sprites. Each shown icon then gets a centred
 * offset from GetStarPoint and a sprite looked up through GetEvoType and GetEvoInfo.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Record pairing an icon tier with the tk2d sprite name and scale that draw it.
/// </summary>
public struct    EvoInfo
{
	private EvoType	evoType;
	private string 	spriteName;
	private Vector3 	spriteScale;

	public EvoInfo(EvoType _evoType, string _spriteName, Vector3 _spriteScale)
	{
		evoType 	= _evoType;
		spriteName 	= _spriteName;
		spriteScale = _spriteScale;
	}
	public EvoType GetEvoType ()
	{
		return evoType;
	}
	public string GetSpriteName ()
	{
		return spriteName;
	}
	public Vector3 GetSpriteScale ()
	{
		return spriteScale;
	}
}

///////////////////////////////////////////////////////////////////////////////////////
//ExclusiveArtTool/////////////////////////////////////////////////////////////////////

public class SpawnStar : MonoBehaviour {
	public	enum	Axes
	{
		XAxis,
		YAxis
	}
	
	private const int maxStarCount = 5;
	public	Axes 	axes;
	public	float	cellWidth 	= 20f;
	public	float	cellHeight	= 20f;
	public	bool 	useEvoInfoScale = true;
	
	private	 List<EvoInfo>	evoInfoList 	= new List<EvoInfo>();
	private  List<tk2dSprite> evoSpriteList = new List<tk2dSprite>();
	
	public void SetStar (int _star)
	{
		Init();
		for (int i = 0; i < evoSpriteList.Count; i++)
		{
			if (i < _star)
			{
				// Layout is centred on at most five icons, so a rating of 12 still lays out as
				// five.
				int p_iMax = _star >= maxStarCount ? maxStarCount : _star;
				evoSpriteList[i].transform.localPosition = GetStarPoint(axes, p_iMax, i);
				EvoInfo p_evoInfo = GetEvoInfo(GetEvoType(_star, i));
				evoSpriteList[i].SetSprite(p_evoInfo.GetSpriteName());
				if (useEvoInfoScale == true)
				{
					evoSpriteList[i].scale 	  = p_evoInfo.GetSpriteScale();
				}
				evoSpriteList[i].gameObject.SetActive(true);
			}
			else
			{
				evoSpriteList[i].gameObject.SetActive(false);
			}
		}
	}
	/// <summary>
	/// A non-empty evoInfoList returns early, so the child sprites are only gathered on the first
	/// call.
	/// </summary>
	private void Init ()
	{
		if (evoInfoList == null)
		{
			Debug.LogError("evoInfoList value null");
			return;
		}
		if (evoInfoList.Count != 0)
		{
			return;
		}
		evoInfoList.Add(new EvoInfo(EvoType.Crown, 	"Main_022", 		new Vector3(0.5F, 0.5F, 1F)));
		evoInfoList.Add(new EvoInfo(EvoType.Moon, 	"Main_023",		new Vector3(0.5F, 0.5F, 1F)));
		evoInfoList.Add(new EvoInfo(EvoType.Star,	"Main_006", 		new Vector3(0.6F, 0.6F, 1F)));
		
		if (evoSpriteList == null)
		{
			Debug.LogError("evoSpriteList value null");
			return;
		}
		if (evoSpriteList.Count != 0)
		{
			return;
		}
		foreach(Transform trsChild in this.transform)
		{
			evoSpriteList.Add(trsChild.GetComponent<tk2dSprite>());
		}
		if (evoSpriteList.Count == 0)
		{
			Debug.LogError("this child value null");
			return;
		}
		// Clones the first child until there are five sprites; with five or more children nothing
		// is cloned.
		for (int i = 5 - evoSpriteList.Count, j = 0; j < i; j++)
		{
			Transform trs = Instantiate(evoSpriteList[0].transform) as Transform;
			trs.parent = this.transform;
			evoSpriteList.Add(trs.GetComponent<tk2dSprite>());
		}
	}
	
	private EvoType GetEvoType (int _star, int _index)
	{
		// With 12 the remainder is 2, so indices 0 and 1 are Crown and 2–4 Moon. With 7 there are
		// two Moons, then Stars. Exactly 5 or 10 upgrades none.
		if (_star >= maxStarCount + maxStarCount)
		{
			int p_iMod = _star % (maxStarCount + maxStarCount);
			EvoType p_result = p_iMod >= _index + 1 ? EvoType.Crown : EvoType.Moon;
			return p_result;
		}
		else if (_star >= maxStarCount)
		{ 
			int p_iMod = _star % maxStarCount;
			EvoType p_result = p_iMod >= _index + 1 ? EvoType.Moon : EvoType.Star;
			return p_result;
		}
		else 
		{ 
			return EvoType.Star;
		}
	}
	private EvoInfo GetEvoInfo (EvoType _evoType)
	{
		// On an empty table or unknown tier this logs and returns a default EvoInfo with a null
		// sprite name and zero scale.
		if (evoInfoList == null || evoInfoList.Count ==0)
		{
			Debug.LogError("evoInfoList value null");
			return new EvoInfo();
		}
		for (int i = 0; i < evoInfoList.Count; i++)
		{
			if (evoInfoList[i].GetEvoType() == _evoType)
			{
				return evoInfoList[i];			}
		}
		Debug.LogError(_evoType+"  Not Exist evoInfoList");
		return new EvoInfo() ;
	}

	private Vector3 GetStarPoint (Axes 	_axes, int	_iMax, int	_index)
	{
		Vector3	p_result = new Vector3();
		float	p_instance 	= 0f;
		switch(_axes)
		{
		case Axes.XAxis:
			// With three icons the factor is -1, 0, 1, so at cellWidth 20 they sit at x -20, 0,
			// 20; YAxis runs top down.
			p_instance = (_iMax - 1)*-1F/2F + _index;
			p_result.x = cellWidth * p_instance;
			break;
		case Axes.YAxis:
			p_instance = (_iMax - 1)*1F/2F - _index;
			p_result.y = cellHeight * p_instance;
			break;
		}
		
		return p_result;
	}
}
