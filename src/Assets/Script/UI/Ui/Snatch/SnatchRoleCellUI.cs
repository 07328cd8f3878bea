/*
 * Shows one rival row in the snatch list and starts the battle flow for it. SetData stores the row
 * index and the Rivals record, fills the labels, picks one of four wealth tiers, greys the button
 * when pluder is 1, and passes the rival's team to a nested container. OnStartBattle is the button
 * handler. It does nothing when pluder is 1, offers to buy stamina when the player has less than
 * 12, and otherwise passes the row index to SnatchUI.SetBattleIndex.
 */
using Ore.Getpery;
using UnityEngine;

public class SnatchRoleCellUI : BaseItem
{
    public tk2dSprite wealthTypeSprite;
    public tk2dSprite wealthSpriteType;
    public tk2dUILabel nameLabel;
    public tk2dUILabel levelLabel;
    public tk2dUILabel powerLabel;
    public tk2dSprite snatchButtonSprite;
    public ItemContainer itemContainer;

    [HideInInspector]
    public SnatchUI snatchUI;

    private int index;
    private Rivals rivals;

    private void OnStartBattle()
    {
        if (!snatchUI)
        {
            Debug.LogError("snatchUI value null");
            return;
        }

        // This is the same pluder flag that greys the button in SetData, so pressing a grey row
        // does nothing.
        if (rivals.pluder == 1)
        {
            return;
        }

        // Below 12 stamina, the buy-or-use alert opens instead of team setup.
        if (RoleManager.msInst.RoleInfo.stamina < 12)
        {
            ShowBuyAlert();
            return;
        }

        snatchUI.SetBattleIndex(index);
    }

    private void ShowBuyAlert()
    {
        AlertUi alertUi = UiTransmit.msInst.GetAlertUi();
        alertUi.ShowLessUseOrBuyUi(ELessItemType.LIT_Stamina);
    }

    public override void SetData(object _data, int _index)
    {
        index = _index;
        rivals = (Rivals)_data;
        if (null == rivals)
        {
            Debug.LogError("index : " + index + "  value null");
            return;
        }

        nameLabel.text = rivals.name;
        levelLabel.text = "Lv" + rivals.level;
        powerLabel.text = rivals.force.ToString();

        OreOreConfig tempOreOreConfig = ConfigMgr.Instance.OreOre.configs[rivals.quality];
        // This is the expected takings over 8 hours (28800 seconds). For example, output 0.5,
        // force 100 and based 10 give (50 + 10) * 28800 = 1,728,000, and the tiers below sit at
        // 25%, 50% and 75% of that.
        float avgMoney = (tempOreOreConfig.output * rivals.force + tempOreOreConfig.based) * 8 * 60 * 60;
        OreMoneyType wealthType = OreMoneyType.VeryLittle;
        // When the rival's u_id has an OreNpc config entry, its fixed limit replaces avgMoney as
        // the reference. With limit 1000, money 800 is VeryMuch, 600 is Much, 300 is Little and
        // 200 stays VeryLittle.
        if (ConfigMgr.Instance.OreNpc.configs.ContainsKey(rivals.u_id))
        {
            int limit = ConfigMgr.Instance.OreNpc.configs[rivals.u_id].limit;
            if (rivals.money >= limit * 0.75f)
            {
                wealthType = OreMoneyType.VeryMuch;
            }
            else if (rivals.money >= limit * 0.5f)
            {
                wealthType = OreMoneyType.Much;
            }
            else if (rivals.money >= limit * 0.25f)
            {
                wealthType = OreMoneyType.Little;
            }
        }
        else
        {
            if (rivals.money >= avgMoney * 0.75f)
            {
                wealthType = OreMoneyType.VeryMuch;
            }
            else if (rivals.money >= avgMoney * 0.5f)
            {
                wealthType = OreMoneyType.Much;
            }
            else if (rivals.money >= avgMoney * 0.25f)
            {
                wealthType = OreMoneyType.Little;
            }
        }

        Utility.SetSpriteGray(snatchButtonSprite, rivals.pluder == 1);
        wealthTypeSprite.SetSprite(UIUtility.GetOreMoneySpriteName(wealthType));
        wealthSpriteType.SetSprite(UIUtility.GetOreMoneyTypeSpriteName(wealthType));

        itemContainer.SetData(rivals.team);
    }

}
