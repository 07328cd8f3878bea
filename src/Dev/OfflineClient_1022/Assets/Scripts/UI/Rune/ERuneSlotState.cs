// 符文槽状态
public enum ERuneSlotState
{
	/// <summary>
	/// This is the first member, so it is the enum's default value, 0.
	/// </summary>
	NotOpenRune,
	NoRune,
	CanEquipRune,
	EquipedRune,
}
