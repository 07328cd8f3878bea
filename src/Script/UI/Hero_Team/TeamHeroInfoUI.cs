/*
 * Shows one slot of a hero team, which can be empty, locked or holding a card. SetData turns a
 * null entry into a greyed empty slot and a locked entry into a lock icon. Otherwise it looks up
 * the card in the bag, fills in its star, level and head icon, and fills the HP/MP bars only when
 * isShowInfo is set. RemoveHero hands the stored heroID to bagTeamUI.
 */
using UnityEngine;

public class TeamHeroInfoUI : BaseItem
{
	public GameObject 	heroInfoObj;
	public GameObject   useHeroObj;
	public GameObject   unlockObj;
	public tk2dSprite 	bgSprite;
	public tk2dSprite 	heroIcon;
	public tk2dUILabel 	levelLabel;
	public tk2dUIProgressBar	hpProgressBar;
	public tk2dUIProgressBar	mpProgressBar;
	public SpawnStar	star;
	public BagTeamUI    bagTeamUI;
	/// <summary>
	/// Set by SetData and read by RemoveHero: 0 for an empty slot, -1 for a locked one, otherwise
	/// the card's id.
	/// </summary>
	private int heroID;
	public override void SetData (object data)
	{
		TeamInfo info = (TeamInfo)data;

		Utility.SetSpriteGray (bgSprite, null == info);
		unlockObj.SetActive(false);

		if(null == info)
		{
			heroID = 0;
			heroInfoObj.SetActive(false);
			useHeroObj.SetActive(false);
			return;
		}
		if(false == info.isUnlock)
		{
			heroID = -1;
			unlockObj.SetActive(true);
			useHeroObj.SetActive(false);
			return;
		}

		BagCardItem item = (BagCardItem)BagManager.msInst.GetItemById((uint)info.id);
		heroInfoObj.SetActive(info.isShowInfo);
		useHeroObj.SetActive(true);
		if(info.isShowInfo)
		{
			hpProgressBar.Value = info.HP;
			mpProgressBar.Value = info.MP;
		}
		
		heroID = (int)item.id;

		star.SetStar(item.star);
        levelLabel.text = item.level.ToString();
		UIUtility.SetHeadSpriteName(heroIcon, item.Head, EItemPrimaryType.Card, true, UIUtility.GetFrameFromEvo(item.evo), false);
	}
	
	void RemoveHero()
	{
		
		// A locked slot (-1), or a missing bagTeamUI, shows an alert instead of removing anything.
		if(!bagTeamUI || heroID == -1) 
		{
			UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100087);
			return;
		}
		bagTeamUI.RemoveHero(heroID);
	}
}
