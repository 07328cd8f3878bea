// 装备槽状态
public enum EEquipSlotState
{
	NoEquip,
	/// <summary>
	/// Only NotEquip makes CardEquipItemUi show the level tip.
	/// </summary>
	NotEquip,
	CanEquip,
	CanCompose,
	Equiped,
}
