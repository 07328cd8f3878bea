/*
 * Shows a rune or equipment item in an info panel: icon, name, level text, description, attribute
 * bonus lines and a star count. SetShowItem calls Init first, so the description position and
 * background height captured on first use become the baseline. When the bonus text needs more
 * lines than normalShowNumber, it then grows the background and pushes the description down.
 * ShowItem is called last as a hook for subclasses.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BaseItemInfoUI : MonoBehaviour
{
    public tk2dBaseSprite iconObj;
    public tk2dUILabel nameObj;
    public tk2dUILabel numObj;
    public tk2dUILabel descObj;
    public tk2dUILabel usedescObj;
    public tk2dSlicedSprite useDescBackObj;
    public SpawnStar spawnStar;

    /// <summary>
    /// Baseline height of useDescBackObj; zero means it has not been captured yet.
    /// </summary>
    private float originalDimensionsY;

    public int normalShowNumber = 3;
    private Color additionalAttriColor = new Color(1, 0, 1, 1);
    private Color strengthAttriColor = Color.green;
    private Vector3 originalPoint;

    /// <summary>
    /// Captures the baselines lazily; a value of zero counts as unset and is read again on the next
    /// call.
    /// </summary>
    private void Init()
    {
        if (originalPoint == Vector3.zero)
        {
            originalPoint = descObj.transform.localPosition;
        }
        if (originalDimensionsY == 0)
        {
            originalDimensionsY = useDescBackObj.dimensions.y;
        }
    }

    public void SetShowItem(BagRuneItem _bagRuneItem)
    {
        Init();
        if (iconObj)
        {
            UIUtility.SetHeadSpriteName(iconObj, _bagRuneItem.id, true);
        }
        if (nameObj)
        {
            nameObj.text = _bagRuneItem.Name;
        }
        if (numObj)
        {
            numObj.color = new Color32((byte)83, (byte)61, (byte)48, (byte)255);
            // Below max level, the level/max text appears only for mounted runes (Mounted == 1);
            // at max level the text is always MAX.
            if (_bagRuneItem.StrengthenConfig.maxlevel > _bagRuneItem.RuneLevel)
            {
                if (_bagRuneItem.Mounted == 1)
                {
                    numObj.text = Utility.GetFormatString(300084, _bagRuneItem.RuneLevel + "/" + _bagRuneItem.StrengthenConfig.maxlevel);
                }
                else
                {
                    numObj.text = string.Empty;
                }
            }
            else
            {
                numObj.text = Utility.GetFormatString(300084, "MAX");
            }
        }
        if (descObj)
        {
            if (_bagRuneItem.PrimaryType == EItemPrimaryType.Equip || _bagRuneItem.PrimaryType == EItemPrimaryType.Rune)
            {
                descObj.text = _bagRuneItem.ItemConfig.desc;
            }
            else
            {
                descObj.text = string.Empty;
            }
        }
        if (usedescObj)
        {
            List<CardRuneAddAttriItem> _cardRuneAddAttriItemList = _bagRuneItem.AddAttriList;
            List<CardRuneAddAttriItem> _cardRuneAddAttriItemList1 = _bagRuneItem.AddAttriList1;
            string name = string.Empty;
            for (int idx = 0; idx < _cardRuneAddAttriItemList.Count; ++idx)
            {
                // Growth above zero is appended after the base value in strengthAttriColor, so a
                // line reads like "type +base +growth".
                string _additional = _cardRuneAddAttriItemList[idx].GrowValue <= 0 ? string.Empty : Utility.setTextColor(" +" +
                    UIUtility.GetStringFromRuneAttriValue(_cardRuneAddAttriItemList[idx].type, _cardRuneAddAttriItemList[idx].GrowValue), strengthAttriColor);
                name += UIUtility.GetStringFromRuneAttriType(_cardRuneAddAttriItemList[idx].type) + " +" +
                    UIUtility.GetStringFromRuneAttriValue(_cardRuneAddAttriItemList[idx].type, _cardRuneAddAttriItemList[idx].OriginalValue) + _additional;
                if (idx != _cardRuneAddAttriItemList.Count)
                {
                    name += "\n";
                }
            }
            for (int idx = 0; idx < _cardRuneAddAttriItemList1.Count; ++idx)
            {
                // Secondary attributes whose Value is zero or less are skipped; the rest are drawn
                // entirely in additionalAttriColor.
                if (_cardRuneAddAttriItemList1[idx].Value > 0)
                {
                    name += Utility.setTextColor(UIUtility.GetStringFromRuneAttriType(_cardRuneAddAttriItemList1[idx].type) + " +" +
                        UIUtility.GetStringFromRuneAttriValue(_cardRuneAddAttriItemList1[idx].type, _cardRuneAddAttriItemList1[idx].Value), additionalAttriColor);
                    if (idx != _cardRuneAddAttriItemList1.Count - 1)
                    {
                        name += "\n";
                    }
                }
            }
            this.usedescObj.text = name;
            Vector2 _textSize = usedescObj.getTextSize(name);
            // The line count is text height divided by font size: height 100 at font size 20 gives
            // 5 lines, and with normalShowNumber 3 the background grows by (5-3)*20 = 40 and the
            // description moves down 40.
            float _lineNumber = (_textSize.y != 0 && usedescObj.fontSize != 0) ? _textSize.y / usedescObj.fontSize : 0;
            if (_lineNumber > normalShowNumber)
            {
                float _increase = (_lineNumber - normalShowNumber) * usedescObj.fontSize;
                useDescBackObj.dimensions = new Vector2(useDescBackObj.dimensions.x, originalDimensionsY + _increase);
                descObj.transform.localPosition = originalPoint + Vector3.down * _increase;
            }
            else
            {
                // Both values are reset because the same panel may have been stretched by an
                // earlier, longer item.
                useDescBackObj.dimensions = new Vector2(useDescBackObj.dimensions.x, originalDimensionsY);
                descObj.transform.localPosition = originalPoint;
            }
        }
        if (spawnStar)
        {
            spawnStar.SetStar(_bagRuneItem.RuneLevel);
        }
        // Runs after every field has been filled, so an override sees the finished layout.
        ShowItem(_bagRuneItem);
    }
    protected virtual void ShowItem(BagItem _bagItem)
    { }
}
