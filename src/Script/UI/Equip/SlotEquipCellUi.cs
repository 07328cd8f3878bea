/*
 * A single equipment slot cell: SetData reads the slot's state and shows exactly one status
 * marker, plus the icon, gray overlay and stars. Clicking the cell opens the card equip panel for
 * this slot. A GE_Equip_Slot event whose current index matches this cell plays a 1.5-second
 * effect.
 */
using UnityEngine;

//装备栏的chell类
public class SlotEquipCellUi : BaseItem
{
	public tk2dBaseSprite iconObj;
	public GameObject canEquipObj;
	public GameObject noEquipObj;
	public GameObject notEquipObj;
	public GameObject equipedObj;
	public GameObject canComposeObj;
	public tk2dUIItem backObj;
	public SpawnStar spawnStarObj;
	public GameObject cardEquipEffObj;
	public CardEquipItemUi cardEquipItemUi;
	public GameObject grayObj;

	SlotEquipItem mItem;
	EEquipSlotState state = EEquipSlotState.NoEquip;

	void Start() 
	{
		backObj.OnClick += backObjClick;

		cardEquipEffObj.SetActive(false);
	}

	void OnEnable()
	{
		Events.msInst.AddEventListener(enumGameEvent.GE_Equip_Slot, EquipSlotRes, this);

		// When HeroListUI.isReset is set, an equip panel left open by an earlier click is hidden
		// when the cell is enabled again.
		if(HeroListUI.isReset) ((cardEquipItemUi as MonoBehaviour).gameObject as GameObject).SetActive(false);
	}

	void OnDisable()
	{
		// Removing listeners and cancelling the pending hide stops a disabled cell from reacting,
		// and the effect is switched off directly so it is not left showing.
		Events.msInst.RemoveEventListener(this);
		CancelInvoke("HideEquipObj");
		cardEquipEffObj.SetActive(false);
	}

	private void EquipSlotRes(object obj) {
		if (CardManager.msInst.mIndex == mIndex)
		{
			cardEquipEffObj.SetActive(true);
			Invoke("HideEquipObj", 1.5f);		
		}
	}
	private void HideEquipObj()
	{
		cardEquipEffObj.SetActive (false);
	}

	void backObjClick()
	{
		((cardEquipItemUi as MonoBehaviour).gameObject as GameObject).SetActive(true);
		cardEquipItemUi.SetData(mItem, mIndex, false);
	}
	
	public override void SetData(object obj, int index)
	{
		SlotEquipItem item = obj as SlotEquipItem;
		mItem = item;
		mIndex = index;
		
		if (item != null)
		{
			// slotState queries the bag and the configs on every read, so it is read once and kept
			// here.
			state = mItem.slotState;
			
			if (state == EEquipSlotState.Equiped)
			{
				equipedObj.SetActive(true);
				canEquipObj.SetActive(false);
				noEquipObj.SetActive(false);
				notEquipObj.SetActive(false);
				canComposeObj.SetActive (false);
				UIUtility.SetHeadSpriteName(iconObj, (uint)item.equipid, true);
				spawnStarObj.SetStar(item.equipItem.manaLv);

				grayObj.SetActive(false);
			} 
			else
			{
				grayObj.SetActive(true);

				// Slots that are not equipped take their icon from the item config's head entry
				// for equipid and are shown grayed out.
				string find = ConfigMgr.Instance.ItemItem.configs[item.equipid].head;
                UIUtility.SetHeadSpriteName(iconObj, find, EItemPrimaryType.Equip, false, 0, false);
				equipedObj.SetActive(false);
				canEquipObj.SetActive(false);
				noEquipObj.SetActive(false);
				notEquipObj.SetActive(false);
				canComposeObj.SetActive (false);
				if(state == EEquipSlotState.CanEquip)
				{
					canEquipObj.SetActive(true);
				}
				else if (state == EEquipSlotState.CanCompose)
				{
					canComposeObj.SetActive(true);
				}
				else if (state == EEquipSlotState.NotEquip)
				{
					notEquipObj.SetActive(true);
				}
				else
				{
					noEquipObj.SetActive(true);
				}
			}
		}
	}
}
