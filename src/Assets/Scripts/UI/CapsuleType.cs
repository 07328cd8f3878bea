// 扭蛋 id: 1,2 元宝, 3,4 金币
public enum CapsuleType
{
	Capsule1 = 1,
	Capsule2 = 2,
	Capsule3 = 3,
	Capsule4 = 4,
	One_Ingot = Capsule1,
	Ten_Ingot = Capsule2,
	One_Money = Capsule3,
}

// 购买方式 (storage.buy type)
public enum BuyType
{
	Ingot = 1,
}
