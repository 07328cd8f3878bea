// 物品一级类型 (物品表 type); CardFuse 之后为客户端细分的碎片类型
public enum EItemPrimaryType
{
	None = 0,
	Card = 1,
	Equip = 2,
	Prop = 3,
	SkillBook = 4,
	Reel = 5,
	Rune = 6,
	Fragment = 7,
	Fuse = 8,
	/// <summary>
	/// These continue from Fuse, so CardFuse, EquipFuse and SkillBookFuse are 9, 10 and 11.
	/// </summary>
	CardFuse,
	EquipFuse,
	SkillBookFuse,
}

// 物品表 type, 按另一种叫法
public enum EItemType
{
	/// <summary>
	/// Values alias EItemPrimaryType, so casting between the two enums keeps the meaning. Note that
	/// Chest is 3 and Fragment is 8 (Fuse), not 7.
	/// </summary>
	Card = EItemPrimaryType.Card,
	Equipment = EItemPrimaryType.Equip,
	Chest = EItemPrimaryType.Prop,
	Fragment = EItemPrimaryType.Fuse,
	/// <summary>
	/// 12 and 13 lie above SkillBookFuse (11), so they don't collide with primary type values.
	/// </summary>
	PlayerIcon = 12,
	PlayerFrame = 13,
}

public enum EItem
{
	card = EItemPrimaryType.Card,
	equip = EItemPrimaryType.Equip,
	skillbook = EItemPrimaryType.SkillBook,
	fragment = EItemPrimaryType.Fuse,
}

// 特殊物品 id
public enum EItemSpecialId
{
	Money = 6000001,
	Ingot = 6000002,
	Gem = 6000003,
	ArenaPoint = 6000004,
	IngotSum = 6000005,
	TreasureToken = 6000006,
	StopBattle = 6000007,
	RenameCard = 6000009,
	RefreshToken = 5000003,
	ExploreToken = 5000037,
	Vitality_ImmoS = 5000011,
	Vitality_ImmoM = 5000012,
	Vitality_ImmoL = 5000013,
	Stamina_ImmoS = 5000021,
	Stamina_ImmoM = 5000022,
	Stamina_ImmoL = 5000023,
	Exp = 8000001,
}

// 评价: 显示星级 = 6 - 评价
public enum EItemEvaluationType
{
	None = 0,
	/// <summary>
	/// By the star rule, S (1) shows 5 stars and C (4) shows 2.
	/// </summary>
	S = 1,
	A = 2,
	B = 3,
	C = 4,
}

public enum EItemStarType
{
	one = 1,
	/// <summary>
	/// Implicit values run 2 to 5 after one = 1, so a star count casts directly.
	/// </summary>
	two,
	three,
	four,
	five,
}

// 职业 (卡牌表 prof)
public enum EItemProfType
{
	zhanshi = 1,
	fashi,
	cike,
	fuzhu,
	gongjian,
}

// 道具使用类型 (物品表 usetype)
public enum EPropUseType
{
	Vitality = 1,
	/// <summary>
	/// Values continue from 1: Stamina 2, Item 3, Box 4, EquipBox 5, RuneBox 6.
	/// </summary>
	Stamina,
	Item,
	Box,
	EquipBox,
	RuneBox,
}

// 符文附加属性 (符文 adds.attr)
public enum ERuneAttriType
{
	Hpgrad = 1,
	Phyatkgrad,
	Magicatkgrad,
	Defbasicgrad,
	Magdefbasicgrad,
	Hitgrad,
	Magichitgrad,
	Dodgegrad,
	Debuffhitgrad,
	Debuffdodgegrad,
	Critgrad,
	Becuredgrad,
	Atta_de,
	Magic_de,
}
