/*
 * Fills a scrollable card-attribute panel from a bag card item and lays out its sections by
 * measured text height. SetData queries the actor info through BagManager and writes the three
 * base stats and three growth values into their labels. It then builds a multi-line list of eleven
 * combat attributes via AddList, sizes both backgrounds and moves the attribute and aptitude
 * sections down by the measured heights of the intro and attribute text. Start wires the two help
 * buttons to show their help objects, and both OnEnable and SetData put the scroll area back at
 * the top.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CardAttriUi : MonoBehaviour
{
    public tk2dUILabel introObj;

    public tk2dUILabel attriObj;

    public GameObject attriPanel;

    public tk2dUIItem attriHelpBtn;

    public GameObject aptitudeObj;
    
    public tk2dUIItem aptitudeHelpBtn;

    public tk2dUILabel staminaObj;

    public tk2dUILabel forceObj;

    public tk2dUILabel intelligenceObj;

    public tk2dUILabel staminaGrowObj;

    public tk2dUILabel forceGrowObj;

    public tk2dUILabel intelligenceGrowObj;

    public tk2dUIScrollableArea scrollArea;

    public GameObject attriHelpObj;

    public GameObject attri1HelpObj;

    //属性底板
    public tk2dSlicedSprite bgObj1;
    //属性主板--其高度由属性的数量决定
    public tk2dSlicedSprite bgObj2;

    /// <summary>
    /// Handlers are subscribed in Start, which runs once per component, so enabling the panel again
    /// does not add duplicate click handlers.
    /// </summary>
    void Start()
    {
        attriHelpBtn.OnClick += new System.Action(attriHelpBtnClick);
        aptitudeHelpBtn.OnClick += new System.Action(aptitudeHelpBtnClick);
    }
    void OnEnable()
    {
        scrollArea.Value = 0;
    }
    void attriHelpBtnClick()
    {
        attriHelpObj.SetActive(true);
    }
    void aptitudeHelpBtnClick()
    {
        attri1HelpObj.SetActive(true);
    }
    /// <summary>
    /// Wraps one attribute type and value in a new CardAddAttriItem and appends it; the order of
    /// calls in SetData sets the display order of the lines.
    /// </summary>
    void AddList(List<CardAddAttriItem> list,AttriType type,float value)
    {
        CardAddAttriItem item = new CardAddAttriItem();
        item.type = type;
        item.value = value;
        list.Add(item);
    }
    public void SetData(BagCardItem item)
    {
        scrollArea.Value = 0;
        // Base stats and combat attributes come from the queried actor info, while the growth
        // values below are read straight from the card item.
        QActorInfo queryActorInfo = BagManager.msInst.QueryActorInfo(item);
        //单角色 修正
        staminaObj.text = UIUtility.GetStringFromValue(AttriType.Stamina, queryActorInfo.mfSt);
        forceObj.text = UIUtility.GetStringFromValue(AttriType.Force, queryActorInfo.mfFp);
        intelligenceObj.text = UIUtility.GetStringFromValue(AttriType.Intelligence_Grad, queryActorInfo.mfIp);
        //成长系数暂时不需矫正
        staminaGrowObj.text = UIUtility.GetStringFromValue(AttriType.Stamina_Grad,(float) item.staminaGrowValue);
        forceGrowObj.text = UIUtility.GetStringFromValue(AttriType.Force_Grad, (float)item.forceGrowValue);
        intelligenceGrowObj.text = UIUtility.GetStringFromValue(AttriType.Intelligence_Grad, (float)item.intelligenceGrowValue);
        introObj.text = item.ItemConfig.usedesc;
        // Only the height y of this size is used: it drives the intro background and the section
        // offsets at the end of this method.
        Vector2 intro = introObj.getTextSize(introObj.text);
        List<CardAddAttriItem> list = new List<CardAddAttriItem>();
        AddList(list,AttriType.HP,queryActorInfo.mfHp);
        AddList(list,AttriType.Strength,queryActorInfo.mfPHurt);
        AddList(list,AttriType.Magic,queryActorInfo.mfMHurt);
        AddList(list,AttriType.Defense,queryActorInfo.mfPD);
        AddList(list,AttriType.MagicDefense,queryActorInfo.mfMD);

        AddList(list,AttriType.Crit,queryActorInfo.mfCrit);
        AddList(list,AttriType.Dodge,queryActorInfo.mfDodge);
        AddList(list,AttriType.DebuffDodge,queryActorInfo.mfDBDodge);
        AddList(list,AttriType.BeCured,queryActorInfo.mfBCure);
        AddList(list,AttriType.Hit,queryActorInfo.mfPHit);
        AddList(list,AttriType.MagicHit,queryActorInfo.mfMHit);
        
        string strContent = string.Empty;
        // Each entry becomes a marked-up "name: value" line; a newline follows every entry but the
        // last, so with the eleven entries above the text has eleven lines and ten newlines and no
        // trailing empty line.
        for (int i = 0; i < list.Count; i++)
		{
            switch (list[i].type)
			{
                case AttriType.HP:
                case AttriType.Strength:
                case AttriType.Magic:
                    strContent += "[D83D1E]" + UIUtility.GetStringFromAttriType(list[i].type) + ":[-] " + UIUtility.GetStringFromValue(list[i].type, list[i].value) + string.Empty;
                    if (i != list.Count - 1)
                    {
                        strContent = strContent + "\n";
                    }
                    break;
               case AttriType.Defense:
				case AttriType.MagicDefense:
                case AttriType.Dodge:
                case AttriType.DebuffDodge:
                case AttriType.BeCured:
                case AttriType.Hit:
                case AttriType.Crit:
                case AttriType.MagicHit:
                    strContent += "[D83D1E]" + UIUtility.GetStringFromAttriType(list[i].type) + ":[-] " + UIUtility.GetStringFromValue(list[i].type, list[i].value) + string.Empty;
                    if (i != list.Count - 1)
                    {
                        strContent = strContent + "\n";
                    }
                    break;
                // Types not listed in the cases add nothing to the text.
                default:
                    break;
			}
		}
        attriObj.text = strContent;
        Vector2 attri = attriObj.getTextSize(attriObj.text);
        // Sections are stacked top-down from the intro height. With intro height 200 and attribute
        // height 300, the intro background becomes 270 tall, the attribute panel sits at y -300,
        // the aptitude section at -300-100-300 = -700, the scroll content length becomes 700+370 =
        // 1070, and the attribute background becomes 370 tall.
        bgObj1.dimensions = new Vector2(bgObj1.dimensions.x,intro.y + 70);
        attriPanel.transform.localPosition = new Vector3(attriPanel.transform.localPosition.x, -intro.y - 100, attriPanel.transform.localPosition.z);
        // Must run after the attribute panel is moved, since the aptitude y is computed from the
        // panel's new y.
        aptitudeObj.transform.localPosition = new Vector3(aptitudeObj.transform.localPosition.x, attriPanel.transform.localPosition.y - 100 - attri.y, aptitudeObj.transform.localPosition.z);
        // Content length is derived from the aptitude y, so it has to follow the line above.
        scrollArea.ContentLength = -aptitudeObj.transform.localPosition.y + 370;
        bgObj2.dimensions = new Vector2(bgObj2.dimensions.x,attri.y + 70);
    }
}
