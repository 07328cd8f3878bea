/*
 * Equipment enchant panel built on StrengthItemExpUI. SetEnchantEquip loads an equip's experience,
 * info, star level and material list. Committing collects every material whose chosen count is
 * below its maximum and sends the enchant request through CardManager. While enabled, bag-use and
 * enchant-win events refresh the price and stars. The static extension class holds tutorial hooks
 * around the enchant button and the first material cell.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnchantListUI : StrengthItemExpUI
{
	private BagEquipItem bagEquipItem;
	public tk2dUIItem equipManaBtn;

	public void SetEnchantEquip(int _heroID , int _equitPos ,BagEquipItem _bagEquipItem)
	{
		heroID = _heroID;
		// The equip position is stored plus one, so position 0 is sent as 1.
		itemPos = _equitPos + 1;
		bagEquipItem = _bagEquipItem;
		strengthItemExp.Init(_bagEquipItem.Exp, _bagEquipItem.strengthenConfig.exp);
		SetItemInfo(bagEquipItem);
		SetStar(bagEquipItem.level);
		UpdateStrengthExt(0);
		
		InitStrengthMaterialList();
	}
	
	void OnContentScroll(tk2dUIScrollableArea scrollView)
	{
		// The tutorial resumes only when the grid is at its start (Value 0) and pauses at any
		// other scroll position.
		if (scrollView.Value == 0f)
		{
			TutorialManager.msInst.ContinueTutorial();
		}
		else
		{
			TutorialManager.msInst.PauseTutorial();
		}
	}
	
	void OnEnable()
	{
		Events.msInst.AddEventListener(enumGameEvent.GE_BAG_USE, OnUseItem, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_Ehat_Win, OnStrengthItemWin, this);
	}

	void OnDisable()
	{
		itemContainer.gridView.OnScroll -= OnContentScroll;
		
		this.ClearTutorialData();
		
		
		// If the enchant button step is still pending on close, a paused tutorial is resumed. The
		// EquipGreen condition for carddetail is then marked not met before the tutorial data is
		// updated.
		if (TutorialManager.msInst.HaveTriggeredTutorial() && TutorialManager.msInst.ContainTutorialStep("Hero_EquipMana_Btn"))
		{
			if (TutorialManager.msInst.IsPause) TutorialManager.msInst.ContinueTutorial();
			
			TutorialManager.msInst.SetNotMeetCondition(TutorialCondition.EquipGreen, "carddetail", false);
			
			this.UpdateTutorialData();
		}
		
		Events.msInst.RemoveEventListener(this);
	}

	void OnStrengthItemWin(object msg)
	{
		UpdateStrength();
		SetStar((int)msg);
		
		UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, Utility.getMsgContentFromId(100137));		
	}
	
	void OnUseItem(object msg)
	{
		UpdatePrice();
	}

    private List<EhatNP.Materials> ehatMaterialsList = new List<EhatNP.Materials>();

	public override bool OnAddStrengthMaterial(StrengthMaterial _strengthMaterial, int _index)
	{
		this.OnEquipManaItemClick();
		
		return base.OnAddStrengthMaterial(_strengthMaterial, _index);
	}
	
	public override void OnCommitStrengthInfo()
	{
		this.OnEquipManaClick();
		
		// Money is checked first; if the price exceeds the money held, the buy-money alert shows
		// and nothing is sent.
		if (priceValue > BagManager.msInst.GetMoneyNum())
		{
			UiTransmit.msInst.GetAlertUi().ShowUseItemAlertUi(EUseItemType.Money);
		}
		else
		{
			ehatMaterialsList.Clear();
			
			for (int i = 0; i < strengthMaterialLibrary.GetStrengthMaterialListCount(); ++i)
			{
				StrengthMaterial _strengthMaterial = strengthMaterialLibrary.GetStrengthMaterial(i);
				
				// 当前拥有数量小于可用的最大数量
				if (_strengthMaterial.GetItemNum() < _strengthMaterial.GetMaxItemNum())
				{
					EhatNP.Materials _materials = new EhatNP.Materials();
					
					_materials.id = _strengthMaterial.GetItemID();
					_materials.num = _strengthMaterial.GetMaxItemNum() - _strengthMaterial.GetItemNum();
					
					ehatMaterialsList.Add(_materials);
				}
			}
			
			// An empty list shows message 100139 instead of sending a request.
			if (ehatMaterialsList.Count == 0)
			{
				UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, Utility.getMsgContentFromId(100139));
			}
			else
			{
                CardManager.msInst.OnHeroEhat(heroID, itemPos, ehatMaterialsList.ToArray(), bagEquipItem);
			}
		}
	}
	
	// 根据配置表得到材料的经验值
	protected override int GetStrengthExp(StrengthMaterial _strengthMaterial)
	{
		// Linear search of the enchant material bag list by item id; an id that is not found gives
		// 0 experience.
		for (int i = 0; i < GetStrengthMaterialLibrary().Count; ++i)
		{
			if (GetStrengthMaterialLibrary()[i].id == _strengthMaterial.GetItemID())
			{
				return GetStrengthMaterialLibrary()[i].ItemConfig.mana;
			}
		}
		
		return 0;
	}
	
	protected override List<BagItem> GetStrengthMaterialLibrary()
	{
		return BagManager.msInst.EhatMaterialLibrary.BagItems;
	}
	
	void OnClose()
	{
		gameObject.SetActive(false);
	}
}

public static partial class EnchantListUITutorialEx
{
	private static string tmp = "equipenchant1";
	private static string tmp1 = "equipenchant2";
	
	public static void ClearTutorialData(this EnchantListUI ui)
	{

	}
	
	public static void OnEquipManaItemClick(this EnchantListUI ui)
	{
	}
	
	/// <summary>
	/// When either material step is present, the step looked up and marked finished is
	/// Hero_EquipMana_Material.
	/// </summary>
	public static void OnEquipManaClick(this EnchantListUI ui)
	{
		if (TutorialManager.msInst.HaveTriggeredTutorial())
		{
			if (TutorialManager.msInst.ContainTutorialStep("Hero_EquipMana_Material") || 
				TutorialManager.msInst.ContainTutorialStep("Hero_EquipMana_Material2"))
			{
				TutorialStep _step = TutorialManager.msInst.QueryByKeyStep("Hero_EquipMana_Material");
				
				TutorialManager.msInst.SetFinishStep(_step.mStepConfig.id, true, false, true);
			}
		}
	}

	/// <summary>
	/// Tests three tutorial steps in turn. For each one that is current, it drops the listener kept
	/// under the first key and forwards the click with the target that step expects: the enchant
	/// button or the first material cell.
	/// </summary>
	private static void OnUIItemClick(this EnchantListUI ui, object msg)
	{
		tk2dUIItem _uiItem = msg as tk2dUIItem;

		if (TutorialManager.msInst.isCurTutorialStep("Hero_EquipMana_Btn"))
		{
			Events.msInst.RemoveEventListener(tmp);
			
			ui.OnUIItemClick(_uiItem, ui.equipManaBtn, "Hero_EquipMana_Btn");
		}
		
		if (TutorialManager.msInst.isCurTutorialStep("Hero_EquipMana_Material2"))
		{
			Events.msInst.RemoveEventListener(tmp);
			
			ui.OnUIItemClickOne(_uiItem, 0, "Hero_EquipMana_Material2");
		}

		if (TutorialManager.msInst.isCurTutorialStep("Hero_EquipMana_Material"))
		{
			Events.msInst.RemoveEventListener(tmp);
			
			ui.OnUIItemClickOne(_uiItem, 0, "Hero_EquipMana_Material");
		}
	}

	private static void OnUIItemClickOne(this EnchantListUI ui, tk2dUIItem uiItem, int index, string endString)
	{
		// The target is the grid cell at position (0, index); a missing cell is logged and the
		// click is not forwarded.
		StrengthItemExpInfoUI itemInfoUi = ui.itemContainer.gridView.GridCellAtPosition(0, index) as StrengthItemExpInfoUI;
		
		if (itemInfoUi == null)
		{
			Utility.LogError("StrengthItemExpInfoUI has no item");
		}
		else {
			tk2dUIItem _item = itemInfoUi.uiItem;

			ui.OnUIItemClick(uiItem, _item, endString);
		}

	}
}
