// 物品表 type 的配置叫法
public enum ItemTypeConfig
{
    /// <summary>
    /// Equals 1, so casts to and from EItemPrimaryType.Card line up.
    /// </summary>
    Base_Card = EItemPrimaryType.Card,
}

public enum EquipTypeConfig
{
    EquipmentSystem = EItemPrimaryType.Equip,
}
