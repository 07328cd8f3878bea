/*
 * Tooltip that fills itself from a BagItem, a ThiefThiefConfig or explicit strings. It then
 * resizes its backgrounds to the description height and places itself beside the touch point
 * according to screen quadrant. Awake stores topObj's starting local position so each resize is
 * measured from that position and does not add up over repeated calls. Every fill path plays
 * itemClickSound.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemTipsUi : BaseTipsUi
{
	public tk2dBaseSprite iconObj;
	public tk2dUILabel nameObj;
	public tk2dUILabel numObj;
	public tk2dUILabel usedescObj;
	public tk2dSlicedSprite useDescBackObj;
	public GameObject topObj;
	/// <summary>
	/// Magenta is used for rune secondary attributes, and green for the grow part of rune primary
	/// attributes.
	/// </summary>
	private Color additionalAttriColor = new Color(1f,0f,1f,1f);
	private Color strengthAttriColor = Color.green;
	private Vector3 vOrign = Vector3.zero;
	public string itemClickSound = "sound_ckwp";


	void Awake(){
		if (topObj != null) {
			vOrign = topObj.transform.localPosition;
		}
	}
	public override void ShowData(Vector3 vCenterPos, Vector3 vOffset,ETipsShowAlign showAlign, object obj, bool _showIcon = true, bool _showNumber = true, string _itemName = "", string _itemDesc = "", string _head = "", bool _showFragment = false)
	{
		base.ShowData (vCenterPos, vOffset, showAlign, obj, _showIcon, _showNumber, _itemName, _itemDesc, _head, _showFragment);

		// The string path is taken only when both name and description are non-empty; otherwise
		// obj decides the path.
		if (_itemName == string.Empty || _itemDesc == string.Empty)
		{
			BagItem item = obj as BagItem;
			if (item != null) {
				SetData (obj as BagItem, _showIcon, _showNumber);
			} else {
				// Any obj that is not a BagItem is cast to ThiefThiefConfig.
				ThiefThiefConfig config = obj as ThiefThiefConfig;
				SetThiefData (config);
			}
		}
		else{
			this.SetData (_head, _itemName, _itemDesc, _showFragment);
		}

		// Right half: the tooltip is shifted left by its width. Upper half: it drops below when
		// height + offset.y + y exceeds 320. Example: center (100, 250), dimensions (200, 120),
		// offset (10, 5): 120 + 5 + 250 = 375 > 320, so vPos is (-90, 125).
		Vector3 vPos = Vector3.zero;
		if (vCenterPos.x >= 0 && vCenterPos.y >= 0)
		{
			//第一象限
			if(backObj.dimensions.y + vOffset.y + vCenterPos.y > 320f)
			{
				vPos = vCenterPos + new Vector3(-backObj.dimensions.x + vOffset.x, -backObj.dimensions.y - vOffset.y, vOffset.z);
			}
			else
			{
				vPos = vCenterPos + new Vector3(-backObj.dimensions.x + vOffset.x, vOffset.y, vOffset.z);
			}
		}
		else if (vCenterPos.x >= 0 && vCenterPos.y < 0)
		{
			vPos = vCenterPos + new Vector3(-backObj.dimensions.x + vOffset.x, vOffset.y, vOffset.z);
		}
		else if (vCenterPos.x < 0 && vCenterPos.y >= 0)
		{
			if(backObj.dimensions.y + vOffset.y + vCenterPos.y > 320f)
			{
				vPos = vCenterPos + new Vector3(-vOffset.x, -backObj.dimensions.y - vOffset.y, vOffset.z);
			}
			else
			{
				vPos = vCenterPos + new Vector3(-vOffset.x, vOffset.y, vOffset.z);
			}
		}
		else if (vCenterPos.x < 0 && vCenterPos.y < 0)
		{
			vPos = vCenterPos + new Vector3(-vOffset.x, vOffset.y, vOffset.z);
		}

		// Only x and y are applied; the tooltip keeps its own z.
		transform.position = new Vector3 (vPos.x, vPos.y, transform.position.z);
	}

	public void SetThiefData(ThiefThiefConfig config){
		if (iconObj != null) {
			iconObj.gameObject.SetActive (true);
			// The icon frame comes from the thief's star value through UIUtility.GetFrameFromEvo.
			UIUtility.SetHeadSpriteName (iconObj, config.head, EItemPrimaryType.Card, true, UIUtility.GetFrameFromEvo (config.star), false);
		}
		if (nameObj != null) {
			nameObj.text = config.name;
		}
		if (numObj != null) {
			numObj.gameObject.SetActive (false);
		}
		if (usedescObj != null) {
			usedescObj.text = config.tips;
		
			Vector2 textSize = usedescObj.getTextSize (usedescObj.text);
			// Example: a text height of 40 gives a description back of 66, a top offset of -26
			// from vOrign and a background of 156.
			useDescBackObj.dimensions = new Vector2 (useDescBackObj.dimensions.x, 110f + textSize.y - 84);
			topObj.transform.localPosition = new Vector3 (vOrign.x, vOrign.y + textSize.y-66, vOrign.z);
			backObj.dimensions = new Vector2(backObj.dimensions.x,116f+textSize.y);
		}
		Audio.msInst.PlayAudioEffect(itemClickSound);
	}
	
	public void SetData(BagItem item, bool _showIcon = true, bool _showNumber = true)
	{
		if (iconObj != null)
		{
			iconObj.gameObject.SetActive(_showIcon);
			UIUtility.SetHeadSpriteName(iconObj, item.id, true);
		}
		if (nameObj != null)
		{
			nameObj.text = item.Name;
		}
		if (numObj != null)
		{
			// For non-fuse items, a nonzero gid shows a count of 1; otherwise the count comes from
			// the bag's entry for the id, or 0 if the bag has none.
			if (item.DetailType != EItemPrimaryType.Fuse)
			{
				int num = 0;
				if (item.gid != 0)
				{
					num = 1;
				}
				else
				{
					BagItem bagItem = BagManager.msInst.GetItemById(item.id);
					if (bagItem != null)
					{
						num = bagItem.num;
					}
				}
				numObj.gameObject.SetActive(_showNumber);
				numObj.text = "(" + Utility.GetFormatString(300019, num) + ")";
			}
			else
			{
				// Fuse items listed in ItemFuse show held count over target, for example "(3/10)",
				// with the held number wrapped in color markup when it is below target.
				if (ConfigMgr.Instance.ItemFuse.configs.ContainsKey((int)item.id))
				{
					if (ConfigMgr.Instance.ItemFuse.configs[(int)item.id].item != item.LinkId)
					{
						Utility.LogError("ItemFuse id LinkId Error id = " + item.id + " LinkId = " + item.LinkId);
					}
					int targeNum = ConfigMgr.Instance.ItemFuse.configs[(int)item.id].num;
					BagItem bagItem = BagManager.msInst.GetItemById(item.id);

					numObj.gameObject.SetActive(_showNumber);
					if (bagItem.num >= targeNum)
					{
						numObj.text = "(" + bagItem.num + "/" + targeNum + ")";
					}
					else
					{
						numObj.text = "([D95E51]" + bagItem.num + "[-]/" + targeNum + ")";
					}
				}
				else if (ConfigMgr.Instance.HeroHero.configs.ContainsKey((int)item.LinkId))
				{
					BagItem bagItem = BagManager.msInst.GetItemById(item.id);
					BagItem bg = BagManager.msInst.GetItemById(item.LinkId);
					if (bg != null && bg.num > 0)
					{
						numObj.text = "(" + Utility.GetFormatString(300019, bagItem.num) + ")";
					}
					else
					{
						HeroHeroConfig hhc = ConfigMgr.Instance.HeroHero.configs[(int)item.LinkId];
						int targeNum = ConfigMgr.Instance.HeroStar.configs[hhc.star].fra_fuse;
						numObj.gameObject.SetActive(_showNumber);
						if (bagItem.num >= targeNum)
						{
							numObj.text = "(" + bagItem.num + "/" + targeNum + ")";
						}
						else
						{
							numObj.text = "([D95E51]" + bagItem.num + "[-]/" + targeNum + ")";
						}
					}
				}
				else
				{
					Utility.LogError("ItemFuse error id = " + item.id + " LinkId = " + item.LinkId);
				}
			}


		}
		if (usedescObj != null)
		{
			if (item.PrimaryType == EItemPrimaryType.Equip)
			{
				// When the item is not a BagEquipItem, a fresh one with Exp 0 is built so the
				// attribute lists can still be read.
				BagEquipItem beitem = item as BagEquipItem;
				if (beitem == null)
				{
					beitem = new BagEquipItem(item.id, 1, 1);
					beitem.Exp = 0;
				}
				
				List<CardAddAttriItem> attriList = beitem.AddAttriList;
				List<CardAddAttriItem> secondaryPropAttriList = beitem.AddAttriList1;
				List<CardAddAttriItem> resultList = new List<CardAddAttriItem>();
				// Secondary attributes come first, then primary, one per line.
				resultList.AddRange(secondaryPropAttriList);
				resultList.AddRange(attriList);
				
				string strAttributeInfo = string.Empty;
				
				for (int i = 0; i < resultList.Count; ++i)
				{
					strAttributeInfo += UIUtility.GetStringFromAttriType(resultList[i].type) + " +" + UIUtility.GetStringFromValue(resultList[i].type, resultList[i].value);
					if (i != resultList.Count - 1)
					{
						strAttributeInfo += "\n";
					}
				}
				usedescObj.text = strAttributeInfo;
			}
			else if (item.PrimaryType == EItemPrimaryType.Rune)
			{
				BagRuneItem runeItem = item as BagRuneItem;
				if (runeItem == null)
				{
					runeItem = new BagRuneItem(item.id, 1, 1);
					runeItem.Exp = 0;
				}
				List<CardRuneAddAttriItem> attriList = runeItem.AddAttriList;
				List<CardRuneAddAttriItem> secondaryPropAttribute = runeItem.AddAttriList1;
				string strAttributeInfo = string.Empty;
				for (int i = 0; i < attriList.Count; ++i)
				{
					// The grow part is appended only when GrowValue is above zero.
					string strGrowValue = attriList[i].GrowValue <= 0.0f ? string.Empty : Utility.setTextColor("  +" + UIUtility.GetStringFromRuneAttriValue(attriList[i].type, attriList[i].GrowValue), strengthAttriColor);
					strAttributeInfo += UIUtility.GetStringFromRuneAttriType(attriList[i].type) + " +" + UIUtility.GetStringFromRuneAttriValue(attriList[i].type, attriList[i].OriginalValue) + strGrowValue;
					if (i != attriList.Count)
					{
						strAttributeInfo += "\n";
					}
				}
				
				for (int i = 0; i < secondaryPropAttribute.Count; ++i)
				{
					// Secondary rune attributes with a value of zero or less are left out.
					if (secondaryPropAttribute[i].Value <= 0.0f)
						continue;
					
					strAttributeInfo += Utility.setTextColor((UIUtility.GetStringFromRuneAttriType(secondaryPropAttribute[i].type) + " +" + UIUtility.GetStringFromRuneAttriValue(secondaryPropAttribute[i].type, secondaryPropAttribute[i].Value)),additionalAttriColor);
					if (i != secondaryPropAttribute.Count - 1)
					{
						strAttributeInfo += "\n";
					}
				}
				
				usedescObj.text = strAttributeInfo;
			}
			else
			{
				// Items that are neither equipment nor runes show their configured usedesc text.
				usedescObj.text = item.ItemConfig.usedesc;
			}

			// Uses the same resize arithmetic as SetThiefData.
			Vector2 textSize = usedescObj.getTextSize(usedescObj.text);
			useDescBackObj.dimensions = new Vector2(useDescBackObj.dimensions.x, 110f + textSize.y -84);
			topObj.transform.localPosition = new Vector3 (vOrign.x, vOrign.y + textSize.y-66, vOrign.z);
			backObj.dimensions = new Vector2(backObj.dimensions.x,116f+textSize.y);
		}
		Audio.msInst.PlayAudioEffect(itemClickSound);
	}

	/// <summary>
	/// Explicit-string path: the icon is drawn as a card head with the fragment flag, the count is
	/// hidden, and topObj is offset by -60 where the other paths use -66.
	/// </summary>
	public void SetData(string _head, string _itemName, string _itemDesc, bool _showFragment)
	{
		if (null != nameObj)
		{
			nameObj.text = _itemName;
		}

		if (null != usedescObj)
		{
			usedescObj.text = _itemDesc;
		}

		if (null != iconObj)
		{
			iconObj.gameObject.SetActive(true);
			UIUtility.SetHeadSpriteName(iconObj, _head, EItemPrimaryType.Card, true, -1, _showFragment);
		}
		if (null != numObj.gameObject)
		{
			numObj.gameObject.SetActive(false);
		}




		Vector2 textSize = usedescObj.getTextSize(usedescObj.text);
		useDescBackObj.dimensions = new Vector2(useDescBackObj.dimensions.x, 110f + textSize.y -84);
		topObj.transform.localPosition = new Vector3(vOrign.x, vOrign.y + textSize.y-60, vOrign.z);
		backObj.dimensions = new Vector2(backObj.dimensions.x,116f+textSize.y);
		Audio.msInst.PlayAudioEffect(itemClickSound);
	}
}
