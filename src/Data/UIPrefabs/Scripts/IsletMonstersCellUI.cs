/*
 * Item cell showing one islet boss: a null item hides the info and the dead marker and shows the
 * default head; otherwise the dead marker, HP and MP bars and monster head come from the
 * IsletMonstersInfo.
 */
using UnityEngine;

public class IsletMonstersCellUI : BaseItem 
{
	public tk2dBaseSprite sprite;
	public GameObject monstersDeadObj;
	public GameObject monstersInfoObj;
	public tk2dUIProgressBar hpProgressBar;
	public tk2dUIProgressBar mpProgressBar;
	
	public override void SetData(object data)
	{
		IsletMonstersInfo info = (IsletMonstersInfo)data;
		if (info != null)
		{
			monstersInfoObj.SetActive(true);
			monstersDeadObj.SetActive(info.GetDead());
			
			hpProgressBar.Value = info.GetProgressHP();
			mpProgressBar.Value = info.GetProgressMP();

			UIUtility.SetHeadSpriteName(sprite, info.MonsterConfig.head, EItemPrimaryType.Card, true);
		}
		else
		{
			monstersDeadObj.SetActive(false);
			monstersInfoObj.SetActive(false);
			
			UIUtility.SetHeadSpriteName(sprite, UIUtility.GetDefaultHead(), EItemPrimaryType.Card, true);
		}
	}
}
