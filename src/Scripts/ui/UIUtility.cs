/*
 * Static helpers that turn game data into UI presentation: sprite names, colours and display
 * strings for items, attributes, announcements and icons. The largest path is SetHeadSpriteName.
 * The int and uint overloads look an item up in ConfigMgr, and the enum overloads turn an
 * evaluation or star value into a frame number. All of them end in the string-head overload, which
 * sets the head sprite and lazily creates or toggles child objects for the fragment mark and the
 * quality frame. That frame takes its sprite name from starIconNames, either directly or through
 * starIconNameIndex, and getDimensions and getBorder size it. The other methods are independent
 * lookups from an enum or number to a sprite name, text id or formatted string, each with its own
 * fallback for unmatched input.
 */
using System;
using UnityEngine;

public class UIUtility
{
    /// <summary>
    /// Maps a non-card star count of 1 to 5 (used as showFrameStar - 1) to a position in
    /// starIconNames. For example, 3 stars gives index 3, "Main_Quality_003", and 5 stars gives
    /// index 11, "Main_Quality_005", so each star count lands on the first name of its group.
    /// </summary>
    private static int[] starIconNameIndex = { 0, 1, 3, 6, 11 };
    /// <summary>
    /// Seventeen frame sprite names in five groups of 1, 2, 3, 5 and 6 entries. Card frames index
    /// this array directly with showFrameStar - 1, and other item types reach it only through
    /// starIconNameIndex.
    /// </summary>
    private static string[] starIconNames = { "Main_Quality_001", "Main_Quality_002", "Main_Quality_0022", "Main_Quality_003", "Main_Quality_0032",
	"Main_Quality_0033", "Main_Quality_004", "Main_Quality_0042", "Main_Quality_0043", "Main_Quality_0044", "Main_Quality_0045", "Main_Quality_005",
	"Main_Quality_0052", "Main_Quality_0053", "Main_Quality_0054", "Main_Quality_0055", "Main_Quality_0056"};
    private static int[] evoLevel = { 1, 2, 4, 7, 11 };

    /// <summary>
    /// Values from 100000 upward are shown in units of ten thousand with a "W" suffix, using
    /// integer division, so the remainder is dropped. For example, 123456 becomes "12W", while
    /// 99999 stays "99999".
    /// </summary>
    public static string GetNumDesc(uint num) {
        if (num >= 100000) {
            return num / 10000 + "W";
        } else {
            return num.ToString();
        }
    }
    /// <summary>
    /// Rounds the ratio to four decimals before scaling, so at most two decimals survive in the
    /// percentage. For example, 0.1234 becomes "12.34%" and 0.5 becomes "50%". The result is cast
    /// back to float before it is turned into text.
    /// </summary>
    public static string GetPercentDesc(float floatNum) {
        string numDesc = (float)(System.Math.Round(floatNum, 4) * 100) + "%";
        return numDesc;
    }

    /// <summary>
    /// Forwards to the uint overload with isNormal left at true. A negative id wraps to a large
    /// uint and is cast back to the same int for the config lookup.
    /// </summary>
    public static void SetHeadSpriteName(tk2dBaseSprite baseSprite, int id) {
        SetHeadSpriteName(baseSprite, (uint)id);
    }

    /// <summary>
    /// Resolves an item id to its head sprite, item type and frame through ConfigMgr, then draws it
    /// with the string-head overload. An id missing from the config returns at once and leaves the
    /// sprite as it was. Only item types 7 and 8 show the fragment mark. Every other type ends up
    /// passing false, because in those branches the type is never 7. The item's frame value is
    /// passed on as showFrameStar.
    /// </summary>
    public static void SetHeadSpriteName(tk2dBaseSprite baseSprite, uint id, bool isNormal = true) {
        if (!ConfigMgr.Instance.ItemItem.configs.ContainsKey((int)id)) {
            return;
        }
        ItemItemConfig itemData = ConfigMgr.Instance.ItemItem.configs[(int)id];
        if (itemData.type == 8)
        {
            SetHeadSpriteName(baseSprite, itemData.head, (EItemPrimaryType)itemData.type, isNormal, itemData.frame, true);
        } else if (itemData.type == 7)
        {
            SetHeadSpriteName(baseSprite, itemData.head, (EItemPrimaryType)itemData.type, isNormal, itemData.frame, true);
        } else if (itemData.type == 1)
        {
            SetHeadSpriteName(baseSprite, itemData.head, (EItemPrimaryType)itemData.type, isNormal, itemData.frame, itemData.type == 7);
        } else {
            SetHeadSpriteName(baseSprite, itemData.head, (EItemPrimaryType)itemData.type, isNormal, itemData.frame, itemData.type == 7);
        }
    }

    /// <summary>
    /// Evaluation values map to frame numbers in reverse order: the frame is 6 minus the enum's
    /// underlying value. For example, an underlying value of 1 gives frame 5 and a value of 5 gives
    /// frame 1.
    /// </summary>
    public static void SetHeadSpriteName(tk2dBaseSprite baseSprite, string head, EItemPrimaryType type, bool isNormal, EItemEvaluationType evaType, bool isShowFragment) {
        SetHeadSpriteName(baseSprite, head, type, isNormal, 6 - (int)evaType,isShowFragment);
    }

    /// <summary>
    /// Star types are passed through as their underlying int, so the enum's numeric value is the
    /// frame number.
    /// </summary>
    public static void SetHeadSpriteName(tk2dBaseSprite baseSprite, string head, EItemPrimaryType type, bool isNormal, EItemStarType starType, bool isShowFragment) {
        SetHeadSpriteName(baseSprite, head, type, isNormal, (int)starType, isShowFragment);
    }

    /// <summary>
    /// Sets up an item head in three parts: the fragment mark, the head sprite itself and the
    /// quality frame. The two decorations are child objects found by name and created the first
    /// time they are needed, so repeated calls on the same sprite reuse them rather than stacking
    /// duplicates. A showFrameStar of -1 means no frame, and an existing frame is hidden. Any
    /// "blackObj" child is hidden on every call.
    /// </summary>
    public static void SetHeadSpriteName(tk2dBaseSprite baseSprite, string head, EItemPrimaryType type, bool isNormal = true, int showFrameStar = -1, bool isShowFragment = false) {
        GameObject blackObj = Utility.FindSub(baseSprite.gameObject, "blackObj");
        if (blackObj != null) {
            blackObj.SetActive(false);
        }

        // The mark is built on first use with the parent's layer and unit scale. At z -0.2 it sits
        // further along the z axis than the quality frame at -0.1. Later calls only switch it on
        // or off.
        GameObject effectSign = Utility.FindSub(baseSprite.gameObject, "fragmentSignObj");
        if (isShowFragment) {
            if (effectSign == null) {
                effectSign = new GameObject();
                effectSign.name = "fragmentSignObj";
                effectSign.layer = baseSprite.gameObject.layer;
                effectSign.transform.parent = baseSprite.transform;
                effectSign.transform.localPosition = new Vector3(0, 0, -0.2f);
                effectSign.transform.localScale = Vector3.one;
                tk2dSprite signSprite = effectSign.AddComponent<tk2dSprite>();
                signSprite.SetSprite(ShareUi.Instance.commonCollectionData, "Main_154");
            }
            effectSign.SetActive(true);
        } else if (effectSign != null) {
            effectSign.SetActive(false);
        }

        // The head sprite comes from the icon collection. isNormal is forwarded inverted as the
        // last argument of Utility.SetSpriteName, and the same inverted flag is applied to the
        // frame below.
        baseSprite.SetSprite(IconSpriteManager.msInst.SpriteCollectionData, head);
        Utility.SetSpriteName(baseSprite, head, "", !isNormal);

        GameObject qualityObj = Utility.FindSub(baseSprite.gameObject, "qualityObj");
        if (showFrameStar != -1) {

            // The frame is a sliced sprite anchored at its middle, so the dimensions and borders
            // set below stretch it around the head. It starts on the first quality name and is
            // renamed on every call.
            if (qualityObj == null) {
                qualityObj = new GameObject();
                qualityObj.name = "qualityObj";
                qualityObj.layer = baseSprite.gameObject.layer;
                qualityObj.transform.parent = baseSprite.transform;
                qualityObj.transform.localPosition = new Vector3(0, 0, -0.1f);
                qualityObj.transform.localScale = Vector3.one;
                tk2dSlicedSprite tmpSprite = qualityObj.AddComponent<tk2dSlicedSprite>();
                tmpSprite.SetSprite(ShareUi.Instance.commonCollectionData, starIconNames[0]);
                tmpSprite.anchor = tk2dBaseSprite.Anchor.MiddleCenter;
            }
            qualityObj.SetActive(true);
            tk2dSlicedSprite qualitySprite = qualityObj.GetComponent<tk2dSlicedSprite>();
            Vector4 border;
            // For cards, showFrameStar is a position in starIconNames from 1 to 17. For example,
            // 15 gives index 14: a 112 by 110 frame named "Main_Quality_0054". A value of 0 still
            // selects the first name, but getDimensions and getBorder receive -1, which gives a
            // 110 by 110 frame with a zero border.
            if (type == EItemPrimaryType.Card) {
                qualitySprite.dimensions = getDimensions(showFrameStar - 1);
                border = getBorder(showFrameStar - 1);
                qualitySprite.SetBorder(border.x, border.y, border.z, border.w);
                Utility.SetSpriteName(qualitySprite, starIconNames[showFrameStar > 0 ? showFrameStar - 1 : 0], "", !isNormal);
            } else {
                qualitySprite.dimensions = getDimensions(starIconNameIndex[showFrameStar > 0 ? showFrameStar - 1 : 0]);
                border = getBorder(starIconNameIndex[showFrameStar > 0 ? showFrameStar - 1 : 0]);
                qualitySprite.SetBorder(border.x, border.y, border.z, border.w);
                Utility.SetSpriteName(qualitySprite, starIconNames[starIconNameIndex[showFrameStar > 0 ? showFrameStar - 1 : 0]], "", !isNormal);
            }
        } else if (qualityObj != null) {
            qualityObj.SetActive(false);
        }
    }

    /// <summary>
    /// Indices below 14, including negative ones, give a 110 by 110 frame. Indices 14 to 16, the
    /// last three names in starIconNames, give 112 by 110.
    /// </summary>
    static Vector2 getDimensions(int index) {
        Vector2 vec = Vector2.zero;

        if (index < 14) {
            vec = new Vector2(110f, 110f);
        } else {
            vec = new Vector2(112f, 110f);
        }

        return vec;
    }

    /// <summary>
    /// Indices 0 to 15 all return a 0.48 border on every side. Anything else gets a zero border,
    /// including index 16, the last entry of starIconNames, and the -1 a card with frame 0
    /// produces.
    /// </summary>
    static Vector4 getBorder(int index) {
        Vector4 vec = Vector4.zero;;

        switch (index) {
            case 0:
                vec = new Vector4(0.48f, 0.48f, 0.48f, 0.48f);
                break;
            case 1:
                vec = new Vector4(0.48f, 0.48f, 0.48f, 0.48f);
                break;
            case 2:
                vec = new Vector4(0.48f, 0.48f, 0.48f, 0.48f);
                break;
            case 3:
                vec = new Vector4(0.48f, 0.48f, 0.48f, 0.48f);
                break;
            case 4:
                vec = new Vector4(0.48f, 0.48f, 0.48f, 0.48f);
                break;
            case 5:
                vec = new Vector4(0.48f, 0.48f, 0.48f, 0.48f);
                break;
            case 6:
                vec = new Vector4(0.48f, 0.48f, 0.48f, 0.48f);
                break;
            case 7:
                vec = new Vector4(0.48f, 0.48f, 0.48f, 0.48f);
                break;
            case 8:
                vec = new Vector4(0.48f, 0.48f, 0.48f, 0.48f);
                break;
            case 9:
                vec = new Vector4(0.48f, 0.48f, 0.48f, 0.48f);
                break;
            case 10:
                vec = new Vector4(0.48f, 0.48f, 0.48f, 0.48f);
                break;
            case 11:
                vec = new Vector4(0.48f, 0.48f, 0.48f, 0.48f);
                break;
            case 12:
                vec = new Vector4(0.48f, 0.48f, 0.48f, 0.48f);
                break;
            case 13:
                vec = new Vector4(0.48f, 0.48f, 0.48f, 0.48f);
                break;
            case 14:
                vec = new Vector4(0.48f, 0.48f, 0.48f, 0.48f);
                break;
            case 15:
                vec = new Vector4(0.48f, 0.48f, 0.48f, 0.48f);
                break;

            default:
                vec = new Vector4(0, 0, 0, 0);
                break;
        }

        return vec;


    }

    private static string getIconFromEvo(int evo) {
        return starIconNames[evo];
    }

    private static string getIconNameFromQuality(int quality) {
        return starIconNames[starIconNameIndex[quality]];
    }

    /// <summary>
    /// Returns the frame sprite for an evaluation grade. Any value other than C, B, A or S falls
    /// back to the C sprite "img_059".
    /// </summary>
    public static string GetEvalutionBorderSpriteName(EItemEvaluationType evalution) {
        string spriteName = "img_059";
        switch (evalution) {
            case EItemEvaluationType.C:
                spriteName = "img_059";
                break;
            case EItemEvaluationType.B:
                spriteName = "img_060";
                break;
            case EItemEvaluationType.A:
                spriteName = "img_061";
                break;
            case EItemEvaluationType.S:
                spriteName = "img_062";
                break;
            default:
                break;
        }
        return spriteName;
    }

    /// <summary>
    /// Uses the same four sprites as the evaluation border, so stars one and two match grade C,
    /// three matches B, four matches A and five matches S. Unlisted values keep "img_059".
    /// </summary>
    public static string GetStarBorderSpriteName(EItemStarType starType) {
        string spriteName = "img_059";
        switch (starType) {
            case EItemStarType.one:
            case EItemStarType.two:
                spriteName = "img_059";
                break;
            case EItemStarType.three:
                spriteName = "img_060";
                break;
            case EItemStarType.four:
                spriteName = "img_061";
                break;
            case EItemStarType.five:
                spriteName = "img_062";
                break;
            default:
                break;
        }
        return spriteName;
    }
    /// <summary>
    /// Returns null for any profession not listed, so callers must handle a missing sprite name.
    /// </summary>
    public static string GetWeaponSpriteName(EItemProfType prof) {
        string spriteName = null;
        switch (prof) {
            case EItemProfType.zhanshi:
                spriteName = "img_042";
                break;
            case EItemProfType.fashi:
                spriteName = "img_044";
                break;
            case EItemProfType.cike:
                spriteName = "img_046";
                break;
            case EItemProfType.fuzhu:
                spriteName = "img_045";
                break;
            case EItemProfType.gongjian:
                spriteName = "img_043";
                break;
            default:
                break;
        }
        return spriteName;
    }
    /// <summary>
    /// The sprite numbers fall as the grade rises, from C "img_050" to S "img_047". Unlisted grades
    /// return null.
    /// </summary>
    public static string GetLevelSpriteName(EItemEvaluationType evaluation) {
        string spriteName = null;
        switch (evaluation) {
            case EItemEvaluationType.C:
                spriteName = "img_050";
                break;
            case EItemEvaluationType.B:
                spriteName = "img_049";
                break;
            case EItemEvaluationType.A:
                spriteName = "img_048";
                break;
            case EItemEvaluationType.S:
                spriteName = "img_047";
                break;
            default:
                break;
        }
        return spriteName;
    }


    /// <summary>
    /// Prices share the currency icon table, so an unknown price id gives an empty sprite name.
    /// </summary>
    public static string GetPriceSpriteName(int priceId) {
        return getIconNameFromId(priceId);
    }

    /// <summary>
    /// Stars one and two share "img_161". Any unlisted star type also keeps that default rather
    /// than returning null.
    /// </summary>
    public static string GetLevelSpriteName(EItemStarType starType) {

        string levelSpriteName = "img_161";
        switch (starType) {
            case EItemStarType.one:
            case EItemStarType.two:
                levelSpriteName = "img_161";
                break;
            case EItemStarType.three:
                levelSpriteName = "img_162";
                break;
            case EItemStarType.four:
                levelSpriteName = "img_163";
                break;
            case EItemStarType.five:
                levelSpriteName = "img_164";
                break;
            default:
                break;
        }
        return levelSpriteName;
    }

    public static string GetHeroEvoName(int _evo) {
        return "Main_Quality_001";
    }

    /// <summary>
    /// The final else covers gongjian and also any value not listed, so every input gets a name.
    /// </summary>
    public static string GetHeroProfTypeName(EItemProfType _profType) {
        if (_profType == EItemProfType.zhanshi) {
            return "word_zhan2";
        } else if (_profType == EItemProfType.cike) {
            return "word_ci2";
        } else if (_profType == EItemProfType.fashi) {
            return "word_fa2";
        } else if (_profType == EItemProfType.fuzhu) {
            return "word_pu2";
        } else {
            return "word_gong2";
        }
    }

    public static string GetEquipStateDesc(BagEquipItem item) {
        string stateDesc = string.Empty;
        return stateDesc;
    }

    /// <summary>
    /// Grade colours come from Utility.GetTextColor. Any value other than the four grades is white.
    /// </summary>
    public static Color GetEvaluationColor(EItemEvaluationType evaluation) {
        Color evaluationColor = Color.white;
        switch (evaluation) {
            case EItemEvaluationType.C:
                evaluationColor = Utility.GetTextColor(TextType.EvaluationC);
                break;
            case EItemEvaluationType.B:
                evaluationColor = Utility.GetTextColor(TextType.EvaluationB);
                break;
            case EItemEvaluationType.A:
                evaluationColor = Utility.GetTextColor(TextType.EvaluationA);
                break;
            case EItemEvaluationType.S:
                evaluationColor = Utility.GetTextColor(TextType.EvaluationS);
                break;
            default:
                evaluationColor = Color.white;
                break;
        }
        return evaluationColor;
    }
    /// <summary>
    /// Returns null for grades outside C to S, unlike GetBackBgSpriteName, which has a fallback
    /// sprite.
    /// </summary>
    public static string GetNameBgSpriteName(EItemEvaluationType evaluation) {
        string bgSpriteName = null;
        switch (evaluation) {
            case EItemEvaluationType.C:
                bgSpriteName = "img_211";
                break;
            case EItemEvaluationType.B:
                bgSpriteName = "img_212";
                break;
            case EItemEvaluationType.A:
                bgSpriteName = "img_213";
                break;
            case EItemEvaluationType.S:
                bgSpriteName = "img_214";
                break;
            default:
                break;
        }
        return bgSpriteName;
    }
    /// <summary>
    /// Grades outside C to S get the fallback background "img_204" instead of null.
    /// </summary>
    public static string GetBackBgSpriteName(EItemEvaluationType evaluation) {
        string bgSpriteName = null;
        switch (evaluation) {
            case EItemEvaluationType.C:
                bgSpriteName = "img_051";
                break;
            case EItemEvaluationType.B:
                bgSpriteName = "img_052";
                break;
            case EItemEvaluationType.A:
                bgSpriteName = "img_053";
                break;
            case EItemEvaluationType.S:
                bgSpriteName = "img_054";
                break;
            default:
                bgSpriteName = "img_204";
                break;
        }
        return bgSpriteName;
    }

    /// <summary>
    /// Shows the evolution level as a bonus one below it. For example, evo 3 gives "+2", and evo 1
    /// or below gives an empty string.
    /// </summary>
    public static string GetAddNameFromEvo(int evo) {
        if (evo >= 2) {
            return "+" + (evo - 1);
        }
        return string.Empty;
    }

    public static int GetFrameFromEvo(int evo) {
        return evo;
    }

    public static string GetDefaultHead() {
        return "head_default";
    }

    /// <summary>
    /// The ranges match the groups in starIconNames: evo n pairs with starIconNames[n - 1]. For
    /// example, evo 7 to 11 covers "Main_Quality_004" through "Main_Quality_0045". Values below 1
    /// or above 17 fall back to the first detail frame.
    /// </summary>
    public static string GetLargerFrameFromEvo(int evo) {
        if (evo == 1) {
            return "carddetail_01";
        } else if (evo >= 2 && evo <= 3) {
            return "carddetail_02";
        } else if (evo >= 4 && evo <= 6) {
            return "carddetail_03";
        } else if (evo >= 7 && evo <= 11) {
            return "carddetail_04";
        } else if (evo >= 12 && evo <= 17) {
            return "carddetail_05";
        } else {
            return "carddetail_01";
        }
    }

    /// <summary>
    /// Each attribute maps to a fixed text id fetched through Utility.getDescFromDef. Base stats
    /// use 200001 to 200019 and the three growth stats use 200188 to 200190. Unlisted types return
    /// an empty string.
    /// </summary>
    public static string GetStringFromAttriType(AttriType type) {
        switch (type) {
            case AttriType.HP:
            return Utility.getDescFromDef(200001);
            case AttriType.Strength:
            return Utility.getDescFromDef(200002);
            case AttriType.Magic:
            return Utility.getDescFromDef(200003);
            case AttriType.Defense:
            return Utility.getDescFromDef(200004);
            case AttriType.MagicDefense:
            return Utility.getDescFromDef(200005);
            case AttriType.Dodge:
            return Utility.getDescFromDef(200006);
            case AttriType.AttackBreak:
            return Utility.getDescFromDef(200007);
            case AttriType.MagicBreak:
            return Utility.getDescFromDef(200008);
            case AttriType.DebuffDodge:
            return Utility.getDescFromDef(200009);
            case AttriType.CritDefense:
            return Utility.getDescFromDef(200010);
            case AttriType.BeCured:
            return Utility.getDescFromDef(200011);
            case AttriType.Hit:
            return Utility.getDescFromDef(200012);
            case AttriType.Crit:
            return Utility.getDescFromDef(200013);
            case AttriType.MagicHit:
            return Utility.getDescFromDef(200014);
            case AttriType.DebuffHit:
            return Utility.getDescFromDef(200015);
            case AttriType.Cure:
            return Utility.getDescFromDef(200016);
            case AttriType.Stamina:
            return Utility.getDescFromDef(200017);
            case AttriType.Force:
            return Utility.getDescFromDef(200018);
            case AttriType.Intelligence:
            return Utility.getDescFromDef(200019);
            case AttriType.Stamina_Grad:
            return Utility.getDescFromDef(200188);
            case AttriType.Force_Grad:
            return Utility.getDescFromDef(200189);
            case AttriType.Intelligence_Grad:
            return Utility.getDescFromDef(200190);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Formats a value by what kind of attribute it is. Flat combat values round up, so 12.1 shows
    /// as "13". Ratio values are multiplied by 100 and rounded to two decimals with a percent sign,
    /// so 0.25 shows as "25%". Base stats are truncated toward zero, so 9.9 shows as "9". Growth
    /// values round to two decimals, so 1.234 shows as "1.23".
    /// </summary>
    public static string GetStringFromValue(AttriType type, float f) {
        switch (type) {
            case AttriType.HP:
            case AttriType.Strength:
            case AttriType.Magic:
            case AttriType.AttackBreak:
            case AttriType.MagicBreak:
                return (Mathf.CeilToInt(f)).ToString();
            case AttriType.Defense:
            case AttriType.MagicDefense:
            case AttriType.Dodge:
            case AttriType.DebuffDodge:
            case AttriType.CritDefense:
            case AttriType.BeCured:
            case AttriType.Hit:
            case AttriType.Crit:
            case AttriType.MagicHit:
            case AttriType.DebuffHit:
            case AttriType.Cure:
                return System.Math.Round(f * 100, 2) + "%";
            case AttriType.Stamina:
            case AttriType.Force:
            case AttriType.Intelligence:
                return ((int)f).ToString();
            case AttriType.Stamina_Grad:
            case AttriType.Force_Grad:
            case AttriType.Intelligence_Grad:
                return System.Math.Round(f, 2) + "";
            default:
                return string.Empty;
        }

    }    

    /// <summary>
    /// Rune attributes use their own text ids, 200205 to 200218, fetched through
    /// Utility.getDescFromDef. Unmatched types give an empty string.
    /// </summary>
    public static string GetStringFromRuneAttriType(ERuneAttriType type) {
        switch (type) {
            case ERuneAttriType.Hpgrad:
                return Utility.getDescFromDef(200205);
            case ERuneAttriType.Phyatkgrad:
                return Utility.getDescFromDef(200206);
            case ERuneAttriType.Magicatkgrad:
                return Utility.getDescFromDef(200207);
            case ERuneAttriType.Defbasicgrad:
                return Utility.getDescFromDef(200208);
            case ERuneAttriType.Magdefbasicgrad:
                return Utility.getDescFromDef(200209);
            case ERuneAttriType.Hitgrad:
                return Utility.getDescFromDef(200210);
            case ERuneAttriType.Magichitgrad:
                return Utility.getDescFromDef(200211);
            case ERuneAttriType.Dodgegrad:
                return Utility.getDescFromDef(200212);
            case ERuneAttriType.Debuffhitgrad:
                return Utility.getDescFromDef(200213);
            case ERuneAttriType.Debuffdodgegrad:
                return Utility.getDescFromDef(200214);
            case ERuneAttriType.Critgrad:
                return Utility.getDescFromDef(200215);
            case ERuneAttriType.Becuredgrad:
                return Utility.getDescFromDef(200216);
            case ERuneAttriType.Atta_de:
                return Utility.getDescFromDef(200217);
            case ERuneAttriType.Magic_de:
                return Utility.getDescFromDef(200218);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Growth runes show as percentages with two decimals, for example 0.035 as "3.5%". The two
    /// reduction types print the raw float unchanged.
    /// </summary>
    public static string GetStringFromRuneAttriValue(ERuneAttriType type, float f) {
        switch (type) {
            case ERuneAttriType.Hpgrad:
            case ERuneAttriType.Phyatkgrad:
            case ERuneAttriType.Magicatkgrad:
            case ERuneAttriType.Defbasicgrad:
            case ERuneAttriType.Magdefbasicgrad:
            case ERuneAttriType.Hitgrad:
            case ERuneAttriType.Magichitgrad:
            case ERuneAttriType.Dodgegrad:
            case ERuneAttriType.Debuffhitgrad:
            case ERuneAttriType.Debuffdodgegrad:
            case ERuneAttriType.Critgrad:
            case ERuneAttriType.Becuredgrad:
                return System.Math.Round(f * 100, 2) + "%";
            case ERuneAttriType.Atta_de:
            case ERuneAttriType.Magic_de:
                return f + "";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Each buff type picks a format string id from 300103 to 300111 and fills its single argument
    /// with the unmodified value. Any other type returns an empty string.
    /// </summary>
    public static string GetStringFromDwarfBuffAttri(EBuffAttriType _type, float _value) {
        switch (_type) {
            case EBuffAttriType.Strength:
            return Utility.GetFormatString(300103, new object[] { _value });
            case EBuffAttriType.Magic:
            return Utility.GetFormatString(300104, new object[] { _value });
            case EBuffAttriType.HitAndMagichit_grad:
            return Utility.GetFormatString(300105, new object[] { _value });
            case EBuffAttriType.Defbasicgrad:
            return Utility.GetFormatString(300106, new object[] { _value });
            case EBuffAttriType.Magdefbasicgrad:
            return Utility.GetFormatString(300107, new object[] { _value });
            case EBuffAttriType.Critgrad:
            return Utility.GetFormatString(300108, new object[] { _value });
            case EBuffAttriType.LowerMonsterStrength:
            return Utility.GetFormatString(300109, new object[] { _value });
            case EBuffAttriType.LowerMonsterMagic:
            return Utility.GetFormatString(300110, new object[] { _value });
            case EBuffAttriType.LowerMonsterHit:
            return Utility.GetFormatString(300111, new object[] { _value });
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Builds a coloured announcement line. When the item id is not in the config, item_name stays
    /// empty and item_forme stays 4, so equipment messages for unknown items take the frame-4 text
    /// and purple colour. _atype is cast straight to EAnnounceType, and unmatched values return an
    /// empty string.
    /// </summary>
    public static string GetAnnounceMsg(int _atype, int _item, int _num, string _name, string _rival, int _win, string _old_name) {
        int just_msg_id = 0;
        int item_forme = 4;
        string item_name = string.Empty;
        if (ConfigMgr.Instance.ItemItem.configs.ContainsKey(_item)) {
            item_name = ConfigMgr.Instance.ItemItem.configs[_item].name;
            item_forme = ConfigMgr.Instance.ItemItem.configs[_item].frame;
        }
        switch ((EAnnounceType)_atype) {
            case EAnnounceType.Augury:
            return Utility.GetFormatString(300133, new object[] { GetAnnounceColor(_name, EAnnounceColor.Yellow), GetAnnounceColor(item_name, EAnnounceColor.Purple) });
            case EAnnounceType.Card:
            return Utility.GetFormatString(300131, new object[] { GetAnnounceColor(_name, EAnnounceColor.Yellow), GetAnnounceColor(item_name, EAnnounceColor.Blue) });
            case EAnnounceType.Equip:
                // Frame 1 uses text 300150 in blue, frame 4 uses 300149 in purple, and every other
                // frame uses 300134 in blue.
                if (item_forme == 1) {
                return Utility.GetFormatString(300150, new object[] { GetAnnounceColor(_name, EAnnounceColor.Yellow), GetAnnounceColor(item_name, EAnnounceColor.Blue) });
                } else {
                    just_msg_id = (item_forme == 4 ? 300149 : 300134);
                    EAnnounceColor color = (item_forme == 4 ? EAnnounceColor.Purple : EAnnounceColor.Blue);
                return Utility.GetFormatString(just_msg_id, new object[] { GetAnnounceColor(_name, EAnnounceColor.Yellow), GetAnnounceColor(item_name, color) });
            }
            case EAnnounceType.Ore:
            // Ore messages colour the player, the rival and the count all yellow. _num is
            // converted to text first.
            return Utility.GetFormatString(300135, new object[] { GetAnnounceColor(_name, EAnnounceColor.Yellow), GetAnnounceColor(_rival, EAnnounceColor.Yellow), GetAnnounceColor(_num + "", EAnnounceColor.Yellow) });
            case EAnnounceType.Thief:
            // Theft messages leave the item name uncoloured and pass the whole formatted string
            // through Utility.changeEnterString.
            return Utility.changeEnterString(Utility.GetFormatString(300132, new object[] { GetAnnounceColor(_name, EAnnounceColor.Yellow), GetAnnounceColor(_num + "", EAnnounceColor.Yellow), item_name }));
            case EAnnounceType.ComposeEquip:
                // Composed equipment follows the same frame-4 rule as plain equipment, using
                // 300148 in purple, and 300136 in blue for every other frame.
                just_msg_id = (item_forme == 4 ? 300148 : 300136);
                EAnnounceColor item_color = (item_forme == 4 ? EAnnounceColor.Purple : EAnnounceColor.Blue);
            return Utility.GetFormatString(just_msg_id, new object[] { GetAnnounceColor(_name, EAnnounceColor.Yellow), GetAnnounceColor(item_name, item_color) });
            case EAnnounceType.ArenaWin:
            // Orange has no case in GetAnnounceColor, so the win count gets that method's default
            // colour.
            return Utility.GetFormatString(300142, new object[] { GetAnnounceColor(_name, EAnnounceColor.Yellow), GetAnnounceColor("" + _win, EAnnounceColor.Orange) });
            case EAnnounceType.ModifyName:
            // The old name fills the first slot and the new name the second, both yellow.
            return Utility.GetFormatString(300143, new object[] { GetAnnounceColor(_old_name, EAnnounceColor.Yellow), GetAnnounceColor(_name, EAnnounceColor.Yellow) });
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Wraps text in a fixed RGBA colour through Utility.setTextColor. Any colour without its own
    /// case, including Orange, gets the default (223, 126, 47).
    /// </summary>
    private static string GetAnnounceColor(string _value, EAnnounceColor _color = EAnnounceColor.Yellow) {
        switch (_color) {
            case EAnnounceColor.Blue:
                return Utility.setTextColor(_value, new Color32(47, 68, 223, 255));
            case EAnnounceColor.Yellow:
                return Utility.setTextColor(_value, new Color32(222, 223, 47, 255));
            case EAnnounceColor.Purple:
                return Utility.setTextColor(_value, new Color32(217, 47, 223, 255));
            case EAnnounceColor.Green:
                return Utility.setTextColor(_value, new Color32(47, 223, 51, 255));
            default:
                return Utility.setTextColor(_value, new Color32(223, 126, 47, 255));
        }
    }

    /// <summary>
    /// Maps a fixed set of currency or item ids to icon sprites. Any other id returns an empty
    /// string, which GetPriceSpriteName passes on unchanged.
    /// </summary>
    public static string getIconNameFromId(int id) {
        if (id == 6000002) {
            return "Main_icon_003";
        } else if (id == 6000001) {
            return "Main_icon_002";
        } else if (id == 5000003) {
            return "Main_icon_006";
        } else if (id == 6000003) {
            return "Main_429";
        } else if (id == 6000007) {
            return "Main_icon_008";
        } else if (id == 6000006) {
            return "Main_icon_009";
        } else if (id == 6000008) {
            return "Main_icon_010";
        }
        return string.Empty;
    }

    /// <summary>
    /// Returns the display scale for an id's icon. Only x and y change: 0.6 for 6000002 and 3 for
    /// 6000003. Every other id, including ones that do have an icon name, keeps a unit scale, and z
    /// is always 1.
    /// </summary>
    public static Vector3 getIconVector3FromId(int id) {
        Vector3 icon_vec = Vector3.one;
        if (id == 6000002) {
            icon_vec.x = 0.6f;
            icon_vec.y = 0.6f;
        } else if (id == 6000001) {
            icon_vec.x = 1f;
            icon_vec.y = 1f;
        } else if (id == 5000003) {
            icon_vec.x = 1f;
            icon_vec.y = 1f;
        } else if (id == 6000003) {
            icon_vec.x = 3f;
            icon_vec.y = 3f;
        }
        return icon_vec;
    }

    /// <summary>
    /// Each listed amount has its own word sprite. Any other value falls back to "word_sswj".
    /// </summary>
    public static string GetOreMoneySpriteName(OreMoneyType _oreMoneyType) {
        if (_oreMoneyType == OreMoneyType.Little) {
            return "word_bdbs";
        } else if (_oreMoneyType == OreMoneyType.Much) {
            return "word_djrs";
        } else if (_oreMoneyType == OreMoneyType.VeryMuch) {
            return "word_jbmc";
        }
        return "word_sswj";
    }

    /// <summary>
    /// Mirrors GetOreMoneySpriteName with icon sprites instead of words. The fallback is
    /// "Main_267".
    /// </summary>
    public static string GetOreMoneyTypeSpriteName(OreMoneyType _oreMoneyType) {
        if (_oreMoneyType == OreMoneyType.Little) {
            return "Main_268";
        } else if (_oreMoneyType == OreMoneyType.Much) {
            return "Main_269";
        } else if (_oreMoneyType == OreMoneyType.VeryMuch) {
            return "Main_270";
        }
        return "Main_267";
    }

    /// <summary>
    /// None, Box, Card and E each have a head sprite. Every other dwarf type shares "head_shuzhi".
    /// </summary>
    public static string GetDwarfCardTypeName(EDwarfType _type) {
        if (_type == EDwarfType.None) {
            return "head_hudie";
        } else if (_type == EDwarfType.Box) {
            return "head_shanhua";
        } else if (_type == EDwarfType.Card) {
            return "head_shuijingfazhang";
        } else if (_type == EDwarfType.E) {
            return "head_shuijingjian";
        }
        return "head_shuzhi";
    }

    /// <summary>
    /// Indices 1 and 2 have their own sprites. Every other index, including 0 and negatives, gets
    /// "word_kunnan".
    /// </summary>
    public static string GetIsletDifficultName(int _index) {
        if (_index == 1) {
            return "word_jiandan";
        } else if (_index == 2) {
            return "word_pt";
        }
        return "word_kunnan";
    }
    
    /// <summary>
    /// Only three reward types have an icon. Others return an empty string.
    /// </summary>
    public static string GetIsletTypeName(EIsletRewardType _type) {
        switch (_type) {
            case EIsletRewardType.Money:
            return "Main_icon_002";
            case EIsletRewardType.BuffPoint:
            return "Main_icon_001";
            case EIsletRewardType.DemonCoin:
            return "Main_icon_005";
            default:
            return string.Empty;
        }
    }

    /// <summary>
    /// Only the world map has its own track. Every other music type plays "sound_tgkc".
    /// </summary>
    public static string GetMusicName(EMusicType _musicType) {
        if (_musicType == EMusicType.WorldMap) {
            return "music_zhucheng";
        }
        return "sound_tgkc";
    }
}
