/*
 * Shows one card cell in a dwarf card-flip grid. SetData takes a DwarfCardInfo and the cell's
 * index, then uses the card's state and type to toggle the opened and used overlays, the star
 * display and the icon sprite. Clicking a closed card passes the index to the owning DwarfCardUI
 * and plays a flip sound; clicking a used card plays a warning sound. Pressing an opened or used
 * card shows an item tip whose icon, name and text come from config tables chosen by card type.
 * DwarfObjectState turns an object on by matching floor type, and DwarfCardInfo is the plain data
 * each cell holds.
 */
using UnityEngine;
using System.Collections;

//-------------------------------------
// 矮人族_卡片格子
//-------------------------------------
public class DwarfCardCellUI : BaseItem
{
    public tk2dSprite cardsSprite;          // 卡片图片
    public GameObject openedObj;            // 打开对象
    public GameObject useCardObj;           // 使用物品对象
    public SpawnStar spawnStar;             // 星级对象
    public DwarfCardUI dwarfCardUI;         // 矮人卡片ui

    /// <summary>
    /// Set in SetData and handed back through dwarfCardUI.UpdateOpenCard so the owner knows which
    /// cell was clicked.
    /// </summary>
    private int index;                      // 索引
    private BagItem bagItem;                // 背包对象
    private DwarfCardInfo dwarfCardInfo;    // 矮人卡片信息
    /// <summary>
    /// Audio keys passed to Audio.msInst.PlayAudioEffect in OnItemClick.
    /// </summary>
    public string openCard = "sound_fanpai";// 翻开卡片声音
    public string warningSound = "sound_tongyong_6"; // 警告声音

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="data"></param>
    public override void SetData(object data, int _index)
    {
        // The index is stored before the null check, so the cell keeps its slot even when it gets
        // no data.
        index = _index;
        // A direct cast: null passes through to the check below, while an object of another type
        // would throw InvalidCastException.
        dwarfCardInfo = (DwarfCardInfo)data;
        if(dwarfCardInfo == null)
        {
            return;
        }

        if(!spawnStar)
        {
            Debug.LogError("spawnStar value null");
            return;
        }

        // A closed card returns before any overlay or sprite is touched, so whatever the cell
        // showed before stays visible.
        if(dwarfCardInfo.cardState == EDwarfCardState.CloseCard)
        {
            return;
        }

        // With UseCard both overlays turn on. With ShowCard only openedObj is on. With OpenCard
        // both are turned off.
        bool _isShowStar = dwarfCardInfo.cardState == EDwarfCardState.UseCard;

        if (openedObj)
        {
            openedObj.SetActive(_isShowStar || dwarfCardInfo.cardState == EDwarfCardState.ShowCard);
        }

        if(useCardObj)
        {
            useCardObj.SetActive(_isShowStar);
        }

        // Exp, E and Key cards each hide the stars, set a prop icon from config, and return before
        // the box and star logic.
        if (dwarfCardInfo.type == EDwarfType.Exp)
        {
            SetSpawnStar(false);
            string Name = ConfigMgr.Instance.ItemItem.configs[6000017].head;
            UIUtility.SetHeadSpriteName(cardsSprite, Name, EItemPrimaryType.Prop);
            return;
        }

        if (dwarfCardInfo.type == EDwarfType.E)
        {
            SetSpawnStar(false);
            string Name = ConfigMgr.Instance.DwarfBuffs.configs[dwarfCardInfo.id].head;
            UIUtility.SetHeadSpriteName(cardsSprite, Name, EItemPrimaryType.Prop);
            return;
        }

        if (dwarfCardInfo.type == EDwarfType.Key)
        {
            SetSpawnStar(false);
            string Name = ConfigMgr.Instance.ItemItem.configs[6000016].head;
            UIUtility.SetHeadSpriteName(cardsSprite, Name, EItemPrimaryType.Prop);
            return;
        }

        int _cardId;
        // If no Box entry exists, _cardId falls back to 0, so the star branch is taken only for a
        // card whose id is 0.
        if (ConfigMgr.Instance.DwarfBox.configs.ContainsKey((int)EDwarfBoxType.Box))
        {
            _cardId = ConfigMgr.Instance.DwarfBox.configs[(int)EDwarfBoxType.Box].item;
        }
        else
        {
            _cardId = 0;
        }

        // A card matching the box item always gets three stars. OpenCard shows them at once,
        // UseCard shows them after the coroutine's delay, and other states leave the star object's
        // active state unchanged.
        if (dwarfCardInfo.id == _cardId)
        {
            spawnStar.SetStar(3);
            if(dwarfCardInfo.cardState == EDwarfCardState.OpenCard)
            {
                SetSpawnStar(true);
            }
            else if(dwarfCardInfo.cardState == EDwarfCardState.UseCard)
            {
                StartCoroutine(YieldShowStar());
            }
        }
        else
        {
            SetSpawnStar(false);
        }

        ItemItemConfig dwarfItemConfig = ConfigMgr.Instance.ItemItem.configs[dwarfCardInfo.id];
        // Player icons and frames are flagged so the sprite helper can treat them as character
        // icons.
        bool _isCharacterIcon = dwarfItemConfig.type == (int)EItemType.PlayerIcon
                            || dwarfItemConfig.type == (int)EItemType.PlayerFrame;
        UIUtility.SetHeadSpriteName(cardsSprite, dwarfItemConfig.head, EItemPrimaryType.Card, true, -1, _isCharacterIcon);
    }

    IEnumerator YieldShowStar()
    {
        // WaitForSeconds follows Time.timeScale, so the 0.2 second delay stretches or stops when
        // the game is slowed or paused.
        yield return new WaitForSeconds(0.2f);
        SetSpawnStar(true);
    }
    //----------------事件监听---------------
    /// <summary>
    /// Item鼠标按下
    /// </summary>
    void OnItemDown()
    {
        // Tips appear only for opened or used cards. Presses on closed or ShowCard cards do
        // nothing.
        if (dwarfCardInfo.cardState == EDwarfCardState.OpenCard || dwarfCardInfo.cardState == EDwarfCardState.UseCard)
        {
            // Empty defaults mean that when a config key is missing, the tip still opens with
            // blank text and no icon.
            string _head = string.Empty;
            string _name = string.Empty;
            string _desc = string.Empty;

            bool _isCharacterIcon = false;

            if (dwarfCardInfo.type == EDwarfType.Exp)
            {
                _head = ConfigMgr.Instance.ItemItem.configs[6000017].head;
                _name = Utility.getDescFromDef(200247);
                _desc = Utility.getDescFromDef(200248);
            }
            else if (dwarfCardInfo.type == EDwarfType.E)
            {
                if (ConfigMgr.Instance.DwarfBuffs.configs.ContainsKey(dwarfCardInfo.id))
                {
                    _head = ConfigMgr.Instance.DwarfBuffs.configs[dwarfCardInfo.id].head;
                    _name = ConfigMgr.Instance.DwarfBuffs.configs[dwarfCardInfo.id].name;
                    _desc = ConfigMgr.Instance.DwarfBuffs.configs[dwarfCardInfo.id].desc;
                }
            }
            else if (dwarfCardInfo.type == EDwarfType.Key)
            {
                int _dwarfItemID = 6000016;

                if (ConfigMgr.Instance.ItemItem.configs.ContainsKey(_dwarfItemID))
                {
                    ItemItemConfig currentItemConfig = ConfigMgr.Instance.ItemItem.configs[_dwarfItemID];

                    // Chest and Card items show desc, and other items show usedesc. The branch
                    // below applies the same rule to the card's own id.
                    bool _use = currentItemConfig.type == (int)EItemType.Chest
                             || currentItemConfig.type == (int)EItemType.Card;

                    _head = currentItemConfig.head;
                    _name = currentItemConfig.name;
                    _desc = _use ? currentItemConfig.desc : currentItemConfig.usedesc;
                    _isCharacterIcon = currentItemConfig.type == (int)EItemType.PlayerIcon
                            || currentItemConfig.type == (int)EItemType.PlayerFrame;
                }
            }
            else
            {
                if (ConfigMgr.Instance.ItemItem.configs.ContainsKey(dwarfCardInfo.id))
                {
                    ItemItemConfig currentItemConfig = ConfigMgr.Instance.ItemItem.configs[dwarfCardInfo.id];

                    bool _use = currentItemConfig.type == (int)EItemType.Chest
                             || currentItemConfig.type == (int)EItemType.Card;

                    _head = currentItemConfig.head;
                    _name = currentItemConfig.name;
                    _desc = _use ? currentItemConfig.desc : currentItemConfig.usedesc;
                    _isCharacterIcon = currentItemConfig.type == (int)EItemType.PlayerIcon
                            || currentItemConfig.type == (int)EItemType.PlayerFrame;
                }
            }
            
            // The tip is anchored at the cell's position and offset 10 units upward.
            // ETipsShowAlign.Auto is passed as the alignment.
            UiTransmit.msInst.ShowItemTips(transform.position,
                                        new Vector3(0, 10, 0),
                                        ETipsShowAlign.Auto,
                                        null,
                                        true,
                                        false,
                                        _name,
                                        _desc,
                                        _head,
                                        _isCharacterIcon);
        }
    }
    
    void OnItemClick()
    {
        if (null == dwarfCardInfo)
        {
            Debug.LogError("dwarfCardInfo value null");
            return;
        }

        //关闭的卡牌点击后打开，（使用类卡牌点击没有反应）
        if (dwarfCardInfo.cardState == EDwarfCardState.CloseCard)
        {
            // The cell does not change its own state here. The owner handles the open through
            // UpdateOpenCard and presumably calls SetData again.
            dwarfCardUI.UpdateOpenCard(index);
            Audio.msInst.PlayAudioEffect(openCard);
        }
        else if(dwarfCardInfo.cardState == EDwarfCardState.UseCard)
        {
            Audio.msInst.PlayAudioEffect(warningSound);
        }
    }
    //-------------------------------------


    #region 功能函数
    /// <summary>
    /// 关闭星星
    /// </summary>
    public void CloseStar()
    {
        // Public entry so other code can hide the stars without going through SetData.
        SetSpawnStar(false);
    }

    /// <summary>
    /// 设置SpawnStar是否激活
    /// </summary>
    /// <param name="_isActive"></param>
    void SetSpawnStar(bool _isActive)
    {
        // A missing spawnStar is logged and skipped, so the star calls above fail quietly instead
        // of throwing.
        if(!spawnStar)
        {
            Debug.LogError("spawnStar value null");
            return;
        }

        spawnStar.gameObject.SetActive(_isActive);
    }
    #endregion
}

/// <summary>
/// Serializable so that stateObj and state pairs can be set in the Unity inspector.
/// </summary>
[System.Serializable]
public class DwarfObjectState
{
    public GameObject stateObj;
    public EDwarfFloorType state;

    /// <summary>
    /// Activates stateObj only when _state equals this entry's floor type. Calling it on every
    /// entry with the same value leaves only the matching objects on.
    /// </summary>
    public void SetActive(EDwarfFloorType _state)
    {
        stateObj.SetActive(state == _state);
    }
}

/// <summary>
/// Per-card data read by DwarfCardCellUI: id picks config rows, type picks the display branch, and
/// cardState drives the overlays, stars and click behaviour.
/// </summary>
public class DwarfCardInfo
{
    public int id;
    public EDwarfType type;
    public EDwarfCardState cardState;
}
