/*
 * Shared static helpers for the game client. They search and reparent scene hierarchies, parse
 * numbers leniently, and fill "xxx" placeholders in text looked up from ConfigMgr message tables.
 * They also build bracket color markup, swap tk2d sprite materials to gray UI out, and convert
 * between second-count timestamps, dates and display strings. Most methods are static and
 * stateless; the shared state is the msInst instance set in Awake, the textColor table and the
 * entity-id counter. The logging helpers write to both Unity's console and FileLog.msInst, so that
 * instance must exist before any parse failure or lookup miss is reported. Time helpers compare
 * against RoleManager.msInst's clock, and several date conversions add an eight-hour offset to the
 * 1970 epoch.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System;
using System.Security.Cryptography;
using System.Runtime.InteropServices;

/// <summary>
/// Must sit on a GameObject so that Awake runs and publishes the instance; the static helpers below
/// do not depend on it.
/// </summary>
public class Utility : MonoBehaviour
{
    /// <summary>
    /// Null until some Utility component's Awake runs; if several exist, the last one to wake wins.
    /// </summary>
    public static Utility msInst = null;

    /// <summary>
    /// Indexed by the integer value of a TextType in GetTextColor and setTextColor, so the order of
    /// entries is what maps each value to its color; an index at or past the array length throws.
    /// </summary>
    public static Color[] textColor = {
        Color.white,// Normal
        new Color((float)120 / 255, (float)120 / 255, (float)120 / 255, 1), // Gray
        Color.red, // Red
		Color.white, // White
        new Color((float)255/255, (float)132/255, (float)0/255, 1), 
        new Color((float)255/255, (float)255/255, (float)152/255, 1),
        new Color((float)255/255, (float)255/255, (float)152/255, 1),
		new Color((float)0/255, (float)170/255, (float)231/255, 1),
        new Color((float)95/255, (float)69/255, (float)58/255, 1),
        new Color((float)152/255, (float)124/255, (float)112/255, 1),
        new Color((float)137/255, (float)33/255, (float)154/255, 1),
         Color.white,//要塞中文
        new Color((float)244/255, (float)207/255, (float)56/255, 1),  //黄色
        new Color((float)202/255, (float)103/255, (float)208/255, 1), //紫色
        new Color((float)80/255, (float)124/255, (float)208/255, 1),  //蓝色
        new Color((float)0/255, (float)255/255, (float)0/255, 1),	  //军团绿
        new Color((float)176/255, (float)176/255, (float)176/255, 1), //白色
    };

    public static Color sociatyColor = new Color((float)69 / 255, (float)207 / 255, (float)29 / 255, 1);

    /// <summary>
    /// Counter behind RequestId; it is pre-incremented, so the first id handed out is one above
    /// this starting value.
    /// </summary>
    static UInt32 mnEntityId = 4284967295u;
    void Awake()
    {
        msInst = this;
    }

    /// <summary>
    /// Every caller shares the one counter, so ids are unique only for as long as the counter does
    /// not wrap past uint.MaxValue.
    /// </summary>
    public static UInt32 RequestId()
    {
        return ++mnEntityId;
    }

    /// <summary>
    /// Checks the parent itself and then only its direct children, not deeper levels (FindNode
    /// searches the whole subtree); the first match in sibling order wins.
    /// </summary>
    public Transform FindChild(Transform parent, string name)
    {
        if (parent == null)
        {
            return null;
        }

        if (parent.name == name)
        {
            return parent;
        }

        foreach (Transform child in parent)
        {
            if (child.name == name)
            {
                return child;
            }
        }

        return null;
    }

    /// <summary>
    /// Depth-first, pre-order search of the whole subtree, returning the first match in that order
    /// or null.
    /// </summary>
    public static Transform FindNode(Transform parent, string name)
    {
        if (parent == null)
        {
            return null;
        }

        if (parent.name == name)
        {
            return parent;
        }

        foreach (Transform child in parent)
        {
            Transform res = FindNode(child, name);
            if (res != null && res.name == name)
            {
                return res;
            }
        }

        return null;
    }

    /// <summary>
    /// Looks up the anchor anywhere under parent and reparents sun to it, returning false and
    /// leaving sun untouched if no anchor is found. Assigning transform.parent keeps the world
    /// pose, so in silent mode the local values change. Otherwise local position, rotation and
    /// scale are saved and restored, so sun keeps its old local offsets: a local position of
    /// (1,0,0) stays (1,0,0) relative to the anchor.
    /// </summary>
    public static bool AttachNode(Transform parent, Transform sun, string anchor, bool silent)
    {
        Transform node = FindNode(parent, anchor);

        if (node != null)
        {
            if (silent)
            {
                sun.transform.parent = node;
            }
            else
            {
                Vector3 vPos = sun.transform.localPosition;
                Quaternion quatern = sun.transform.localRotation;
                Vector3 vScale = sun.transform.localScale;
                sun.transform.parent = node;
                sun.transform.localPosition = vPos;
                sun.transform.localRotation = quatern;
                sun.transform.localScale = vScale;
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// 将字符串转换为Int值
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static int ToInt(string str)
    {
        // An empty string returns 0 without logging. Null, non-numeric or out-of-range input makes
        // int.Parse throw, which is logged, and 0 is returned: "12" gives 12, "abc" gives 0 plus
        // an error log.
        int result = 0;
        try
        {
            if (str == string.Empty)
            {
                return 0;
            }
            result = int.Parse(str);
        }
        catch (Exception e)
        {
            LogError(e.ToString());
        }
        return result;
    }

    /// <summary>
    /// 将字符串转换为UInt值
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static uint ToUInt(string str)
    {
        // Unlike ToInt there is no empty-string shortcut, so "" is logged as an error. Negative
        // text such as "-1" overflows uint and also logs and returns 0.
        uint result = 0;
        try
        {
            result = uint.Parse(str);
        }
        catch (Exception e)
        {
            LogError(e.ToString());
        }

        return result;
    }

    /// <summary>
    /// 将字符串转换为Float值
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static float ToFloat(string str)
    {
        // Parsed as a double with the current culture's number format and then narrowed to float;
        // any parse failure logs and yields 0.
        float result = 0;
        try
        {
            result = (float)double.Parse(str);
        }
        catch (Exception e)
        {
            LogError(e.ToString());
        }
        return result;
    }

    /// <summary>
    /// float.Epsilon is the smallest positive float (about 1.4e-45), so this holds only for
    /// identical values or ones that differ by that tiny step; 0.1f and 0.1f + 1e-7f compare
    /// unequal.
    /// </summary>
    public static bool FloatEqual(float f1, float f2)
    {
        if (Mathf.Abs(f1 - f2) <= float.Epsilon)
        {
            return true;
        }
        return false;
    }

    // Shuffle
    public static void Shuffle<T>(List<T> elems)
    {
        // Each index is swapped with a random index drawn from the whole list; Random.Range's int
        // overload excludes its upper bound, so swapIndex stays in 0..Count-1. An empty list is
        // left as is.
        for (int i = 0; i < elems.Count; i++)
        {
            T tmp = elems[i];
            int swapIndex = UnityEngine.Random.Range(0, elems.Count);
            elems[i] = elems[swapIndex];
            elems[swapIndex] = tmp;
        }
    }

    /// <summary>
    /// Returns the th-th decimal digit counted from the right, 1-based, or 0 when the number has
    /// fewer digits. Bit(4096, 1) = 6, Bit(4096, 4) = 4, Bit(4096, 5) = 0; th must be at least 1,
    /// or the index runs past the array.
    /// </summary>
    public static int Bit(int num, int th)
    {
        char[] temp = num.ToString().ToCharArray();
        if (temp.Length >= th)
        {
            return ToInt(string.Empty + temp[temp.Length - th]);
        }
        return 0;
    }

    /// <summary>
    /// Counts characters of the decimal text, so a minus sign counts too: BitNum(-12) is 3.
    /// </summary>
    public static int BitNum(int num)
    {
        char[] temp = num.ToString().ToCharArray();
        return temp.Length;
    }

    /// <summary>
    /// Only the minutes and seconds components are shown, with no zero padding: 3725 seconds is
    /// 1:02:05, which gives "2:5".
    /// </summary>
    static public string Second2Time(int second)
    {
        TimeSpan time = new TimeSpan(0, 0, second);
        return time.Minutes + ":" + time.Seconds;
    }

    /// <summary>
    /// Each logger writes to Unity's console and to FileLog.msInst; Log also prefixes the file
    /// entry with the local time text, joined to the message with no separator.
    /// </summary>
    public static void LogError(object message)
    {
        Debug.LogError(message);
        FileLog.msInst.LogError(message);
    }

    public static void LogWarning(object message)
    {
        Debug.LogWarning(message);
        FileLog.msInst.LogWarning(message);
    }

    public static void Log(object message)
    {
        UnityEngine.Debug.Log(message);
        FileLog.msInst.LogTrace(DateTime.Now.ToString() + message);
    }

    /// <summary>
    /// Children are walked from the last index down. Destroy only takes effect later in the frame,
    /// so each child is deactivated first to vanish from view at once.
    /// </summary>
    public static void DeleteAndHideChild(GameObject game)
    {
        if (game != null)
        {
            for (int idx = game.transform.childCount - 1; idx >= 0; --idx)
            {
                GameObject gameObj = game.transform.GetChild(idx).gameObject;
                gameObj.SetActive(false);
                GameObject.Destroy(gameObj);
            }
        }
    }

    //多语言转换
    public static string MultiLanaguage(string s)
    {
        return s;
    }

    /// <summary>
    /// Replaces each "xxx" from left to right with the next argument's ToString(): "Get xxx gold in
    /// xxx days" with (50, 3) becomes "Get 50 gold in 3 days". Surplus arguments are ignored. Fewer
    /// arguments than placeholders logs an error and returns an empty string. With no arguments the
    /// text comes back unchanged, placeholders included. Null or empty text gives an empty string.
    /// </summary>
    public static string getContentFromString(string s, params System.Object[] args)
    {
        if ((s != null) && (s != string.Empty))
        {
            int pos = 0;
            string hasToChangeStr = s;
            string changeStr = string.Empty;
            int argspos = 0;
            if (args != null && args.Length > 0)
            {
                while (hasToChangeStr != string.Empty)
                {
                    pos = hasToChangeStr.IndexOf("xxx");
                    if (pos >= 0)
                    {
                        if (args == null || args.Length < argspos + 1)
                        {
                            LogError("getMsgContentFromId arg.length error");
                            return string.Empty;
                        }

                        changeStr = changeStr + hasToChangeStr.Substring(0, pos) + args[argspos].ToString();
                        hasToChangeStr = hasToChangeStr.Substring(pos + 3);
                        argspos++;
                    }
                    else
                    {
                        changeStr = changeStr + hasToChangeStr;
                        hasToChangeStr = string.Empty;
                    }
                }
            }
            else
            {
                changeStr = s;
            }

            return changeStr;
        }

        return string.Empty;
    }

    /// <summary>
    /// A missing id is logged and its number is returned as text, so the UI shows the id rather
    /// than nothing.
    /// </summary>
    public static string getDescFromDef(int descId)
    {
        Dictionary<int, MsgDescConfig> descDic = ConfigMgr.Instance.MsgDesc.configs;
        if (descDic.ContainsKey(descId))
        {
            return descDic[descId].content;
        }
        else
        {
            LogError("not Contain id = " + descId);
            return descId.ToString();
        }
    }

    /// <summary>
    /// Looks up the MsgMsg table and fills placeholders via getContentFromString; a missing id logs
    /// and yields an empty string.
    /// </summary>
    public static string getMsgContentFromId(int id, params System.Object[] args)
    {
        Dictionary<int, MsgMsgConfig> msgDic = ConfigMgr.Instance.MsgMsg.configs;
        if (msgDic.ContainsKey(id))
        {
            string s = msgDic[id].content;

            return getContentFromString(s, args);
        }
        else
        {
            LogError("MsgTable don't have id = " + id);
            return string.Empty;
        }
    }

    /// <summary>
    /// Same lookup-and-fill path as getMsgContentFromId, against the MsgFormat table.
    /// </summary>
    public static string GetFormatString(int id, params System.Object[] args)
    {
        Dictionary<int, MsgFormatConfig> formatDic = ConfigMgr.Instance.MsgFormat.configs;
        if (formatDic.ContainsKey(id))
        {
            string s = formatDic[id].content;

            return getContentFromString(s, args);
        }
        else
        {
            LogError("FormatTable don't have id = " + id);
            return string.Empty;
        }
    }

    public static string getStringFromColor(Color color)
    {
        return ColorEx.ToHexStyling(color);
    }

    public static string getStringFromColor(Color32 color)
    {
        return ColorEx.ToHexStyling(color);
    }

    /// <summary>
    /// The cast relies on the enum's integer values lining up with textColor's entry order.
    /// </summary>
    public static Color GetTextColor(TextType txtType)
    {
        return textColor[(int)txtType];
    }
    public static string setTextColor(string text, TextType txtType)
    {
        return setTextColor(text, textColor[(int)txtType]);
    }

    /// <summary>
    /// Wraps the text in an opening tag holding the color's hex text and a closing "[-]" tag,
    /// giving "[&lt;hex&gt;]text[-]", so a label that reads bracket color codes colors just this
    /// span.
    /// </summary>
    public static string setTextColor(string text, Color color)
    {
        string hex = getStringFromColor(color);
        string ret = "[" + hex + "]" + text + "[-]";
        return ret;
    }

    public static string setTextColor(string text, Color32 color)
    {
        string hex = getStringFromColor(color);
        string ret = "[" + hex + "]" + text + "[-]";
        return ret;
    }

    /// <summary>
    /// The clone is parented with its world pose kept, then only its local position is zeroed, so
    /// it sits at the parent's origin while its rotation and scale are whatever the reparent left.
    /// </summary>
    public static GameObject AddItem(GameObject templateObj, GameObject templateParent)
    {
        GameObject item = Instantiate(templateObj) as GameObject;
        item.transform.parent = templateParent.transform;
        item.transform.localPosition = Vector3.zero;
        return item;
    }

    /// <summary>
    /// Prefers the ch text when it is non-empty and falls back to en. An unknown code returns null,
    /// with no log, unlike the message lookups that log and return empty, so callers must check for
    /// null.
    /// </summary>
    public static string GetNetErrorString(int errCode)
    {
        Dictionary<int, MsgErrcodeConfig> dictionary = ConfigMgr.Instance.MsgErrcode.configs;
        if (dictionary.ContainsKey(errCode))
        {
            if (dictionary[errCode].ch != null && dictionary[errCode].ch != string.Empty)
            {
                return dictionary[errCode].ch;
            }
            else
            {
                return dictionary[errCode].en;
            }
        }

        return null;
    }
    
    /// <summary>
    /// After setting the sprite, the renderer's shared material is chosen by slot: slot 0 for the
    /// normal look, slot 1 for gray. A collection with fewer than two materials ignores a gray
    /// request and keeps its current material.
    /// </summary>
    public static void SetSpriteName(tk2dBaseSprite baseSprite, string sname, string defaultName, bool isGray)
    {
        baseSprite.SetSprite(sname, defaultName);
        if (!isGray)
        {
            baseSprite.GetComponent<MeshRenderer>().sharedMaterial = baseSprite.Collection.materialInsts[0] as Material;
        }
        else
        {
            if (baseSprite.Collection.materialInsts.Length >= 2)
            {
                baseSprite.GetComponent<MeshRenderer>().sharedMaterial = baseSprite.Collection.materialInsts[1] as Material;
            }
        }
    }
    //图片置灰
    public static void SetSpriteGray(tk2dBaseSprite baseSprite, bool isGray)
    {
        if (!isGray)
        {
            baseSprite.GetComponent<MeshRenderer>().sharedMaterial = baseSprite.Collection.materialInsts[0] as Material;
        }
        else
        {
            if (baseSprite.Collection.materialInsts.Length >= 2)
            {
                baseSprite.GetComponent<MeshRenderer>().sharedMaterial = baseSprite.Collection.materialInsts[1] as Material;
            }
        }
    }

    /// <summary>
    /// UI底圖整體置灰
    /// </summary>
    /// <param name="uiItem"></param>
    /// <param name="isGray"></param>
    public static void SetUIItemState(tk2dUIItem uiItem, bool isGray)
    {
        SetUIItemState(uiItem, isGray, false);

        tk2dUILabel[] labels = uiItem.gameObject.GetComponentsInChildren<tk2dUILabel>();
        if (labels != null)
        {
            foreach (tk2dUILabel label in labels)
            {
                if (isGray)
                {
                    label.color = new Color32(0x98, 0x98, 0x98, 0xFF);
                    label.effectColor = new Color32(0x0, 0x0, 0x0, 0xFF);
                }
                else
                {
                    label.color = new Color32(0xFF, 0xFF, 0xFF, 0xFF);
                    label.effectColor = new Color32(0x38, 0x27, 0x22, 0xFF);
                }
            }
        }
    }

    /// <summary>
    /// UI底圖整體置灰
    /// </summary>
    /// <param name="uiItem"></param>
    /// <param name="isGray"></param>
    public static void SetUIItemState(tk2dUIItem uiItem, bool isGray, bool canClick)
    {
        if (uiItem.gameObject.GetComponent<tk2dBaseSprite>() != null)
        {
            tk2dBaseSprite[] baseSprites = uiItem.gameObject.GetComponentsInChildren<tk2dBaseSprite>();
            if (baseSprites != null)
            {
                foreach (tk2dBaseSprite baseSprite in baseSprites)
                {
                    SetSpriteName(baseSprite, baseSprite.CurrentSprite.name, string.Empty, isGray);
                }
            }
        }
        else
        {
            tk2dBaseSprite[] baseSprites = uiItem.gameObject.GetComponentsInChildren<tk2dBaseSprite>();
            if (baseSprites != null)
            {
                foreach (tk2dBaseSprite baseSprite in baseSprites)
                {
                    SetSpriteName(baseSprite, baseSprite.CurrentSprite.name, string.Empty, isGray);
                }
            }
        }

        uiItem.GetComponent<BoxCollider>().enabled = canClick ? true : !isGray;
    }

    /// <summary>
    /// Depth-first, pre-order search over GameObjects, returning the first object whose name
    /// matches, the root included.
    /// </summary>
    static GameObject _FindSub(GameObject InPid, string InName)
    {
        if (InPid == null)
        {
            return null;
        }

        if (InPid.name == InName)
        {
            return InPid;
        }

        GameObject spObject = null;
        Transform transform = InPid.GetComponent<Transform>();
        if (transform != null)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                spObject = _FindSub(transform.GetChild(i).gameObject, InName);
                if (spObject != null)
                {
                    return spObject;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Any exception raised during the search is swallowed and reported as not found (null).
    /// </summary>
    public static GameObject FindSub(GameObject InPid, string InName)
    {
        try
        {
            return _FindSub(InPid, InName);
        }
        catch (Exception)
        {
			return null;
        }
    }

    /// <summary>
    /// Converts the layer name to its index and applies it to the object and every descendant.
    /// </summary>
    public static void SetLayer(GameObject InObj, string InName)
    {
        int layer = LayerMask.NameToLayer(InName);
        SetLayer(InObj.transform, layer);
    }

    /// <summary>
    /// Applies to descendants only; pid's own layer is left unchanged, unlike SetLayer(Transform,
    /// int).
    /// </summary>
    public static void SetChildLayer(Transform pid, int layer)
    {
        for (int i = 0; i < pid.childCount; ++i)
        {
            Transform child = pid.GetChild(i);
            child.gameObject.layer = layer;
            SetChildLayer(child, layer);
        }
    }

    public static void SetLayer(Transform t, int layer)
    {
        t.gameObject.layer = layer;
        for (int i = 0; i < t.childCount; ++i)
            SetLayer(t.GetChild(i), layer);
    }

    //去除重复对象，添加可用对象
    public static List<int> getRandArray(int begin, int end, int count, int except)
    {
        List<int> list = new List<int>();
        System.Random ran = new System.Random();
        do
        {
            int tmp = ran.Next(begin, end);
            if ((!list.Contains(tmp)) && (except == -1 || except != tmp))
            {
                list.Add(tmp);
            }
        } while (list.Count < count);
        return list;
    }

    //时间戳转日期
    public static string getStringFromTime(uint time)
    {
        // Adds 28800 seconds (eight hours) to the 1970 epoch, the same offset GetDateTime applies:
        // time 0 gives 1970-01-01 08:00 and "1970-01-01", time 57600 gives "1970-01-02".
        DateTime startTime = DateTime.Parse("1970-01-01 00:00:00") + new TimeSpan(0, 0, (int)time + 28800);
        return startTime.ToString("yyyy-MM-dd");
    }

    public static DateTime getDateTimeFromTime(uint time)
    {
        DateTime startTime = DateTime.Parse("1970-01-01 00:00:00") + new TimeSpan(0, 0, (int)time + 28800);
        return startTime;
    }

    //将时间转换成时间戳
    public static uint getTimeFromString(string time)
    {
        DateTime tim1 = DateTime.Parse(time);
        DateTime tim2 = DateTime.Parse("1970-01-01 00:00:00") + new TimeSpan(0, 0, 28800);
        return (uint)(tim1 - tim2).TotalSeconds;
    }

    //判断服务器时间是否在startTime和endTime之间
    public static bool isBetweenTime(string startTime, string endTime)
    {
        if (RoleManager.msInst.current_time < Utility.getTimeFromString(startTime) || RoleManager.msInst.current_time >= Utility.getTimeFromString(endTime))
        {
            return false;
        }
        return true;
    }

    //结束时间
    public static string LeftTime(string endTime)
    {
        return LeftTime(getTimeFromString(endTime));
    }

    /// <summary>
    /// Remaining seconds are clamped to 0 once the end has passed, and getStringFromSpanTime turns
    /// 0 into an empty string.
    /// </summary>
    public static string LeftTime(UInt32 endTime)
    {
        int timespan = 0;
        if (endTime > RoleManager.msInst.current_time)
        {
            timespan = (int)(endTime - RoleManager.msInst.current_time);
        }

        return getStringFromSpanTime(timespan);
    }

    //时间戳转换小时分秒[hh:mm:ss]
    public static string getStringFromSpanTime(int timespan)
    {
        string str = string.Empty;
        int leftTime = 0;
        if (timespan <= 0)
        {
            return str;
        }

        {
            str = (timespan / 3600).ToString("D2") + ":" + (timespan % 3600 / 60).ToString("D2") + ":" + (timespan % 3600 % 60).ToString("D2");
        }

        return str;
    }

    /// <summary>
    /// Picks the largest unit that fits, using 30-day months. 0 uses description 200048; 999 days
    /// or more passes "999+" to the same format id as the day bucket; then months, days, hours,
    /// minutes and 1-59 seconds each use their own format id. 200000 seconds is under 2592000 (30
    /// days) but at least 86400, giving GetFormatString(300010, 2). The uint casts send negative
    /// input into the 999+ bucket.
    /// </summary>
    public static string getStringFromLogSpanTime(int timespan)
    {
        string str = string.Empty;
        int leftTime = 0;
        if (timespan == 0)
        {
            str = getDescFromDef(200048);
        }
        else if ((uint)timespan / (999 * 24 * 60 * 60) > 0)
        {
            str = GetFormatString(300010, "999+");
        }
        else if ((uint)timespan / (30 * 24 * 3600) > 0)//月
        {
            leftTime = timespan / (30 * 24 * 3600);
            str = GetFormatString(300009, leftTime);
        }
        else if ((uint)timespan / (24 * 3600) > 0)//天
        {
            leftTime = timespan / (24 * 3600);
            str = GetFormatString(300010, leftTime);
        }
        else if (timespan / 3600 > 0)//小时
        {
            leftTime = timespan / 3600;
            str = GetFormatString(300011, leftTime);
        }
        else if (timespan / 60 > 0)
        {
            leftTime = timespan / 60;
            str = GetFormatString(300012, leftTime);
        }
        else if (timespan < 60 && timespan > 0)
        {
            leftTime = timespan;
            str = GetFormatString(300013, leftTime);
        }

        return str;
    }

    /// <summary>
    /// Elapsed time since logTime by the role's clock; a logTime in the future counts as 0 elapsed.
    /// </summary>
    public static string LongTimeOfCur(uint logTime)
    {
        int timespan = 0;
        if (RoleManager.msInst.current_time > logTime)
        {
            timespan = (int)(RoleManager.msInst.current_time - logTime);
        }

        return getStringFromLogSpanTime(timespan);
    }

    /// <summary>
    /// The timestamp goes through GetDateTime (epoch plus eight hours) and is compared with local
    /// DateTime.Now. The day gap is the difference of day-of-year numbers, taken only when the date
    /// is in the past. Same day shows "HH:mm"; one or two days back use format ids 300027 and
    /// 300028 with hour and minute; otherwise "yyyy:MM:dd". A message from December 31 read on
    /// January 1 gives 1 - 365 = -364, so it shows the full date.
    /// </summary>
    public static string GetChatFormatTime(int timestamp)
    {
        int daySpace = 0;
        DateTime date = Utility.GetDateTime(timestamp.ToString());
        DateTime now = System.DateTime.Now;

        TimeSpan timeSpan = now - date;

        if (timeSpan.TotalSeconds > 0) 
        {
            int dayOfDate = Utility.DayOfYear(date.Year, date.Month, date.Day);
            int dayOfNow = Utility.DayOfYear(now.Year, now.Month, now.Day);

            daySpace = dayOfNow - dayOfDate;
        }

        string result = null;

        if (daySpace == 0)
        {
            result = date.Hour.ToString("D2") + ":" + date.Minute.ToString("D2");
        }
        else if (daySpace == 1)
        {
            result = Utility.GetFormatString(300027, date.Hour.ToString("D2"), date.Minute.ToString("D2"));
        }
        else if (daySpace == 2)
        {
            result = Utility.GetFormatString(300028, date.Hour.ToString("D2"), date.Minute.ToString("D2"));
        }
        else
        {
            result = date.Year.ToString("D4") + ":" + date.Month.ToString("D2") + ":" + date.Day.ToString("D2");
        }

        return result;
    }

    public static DateTime GetDateTime(string timeStamp)
    {

        DateTime dateTimeStart = new DateTime(1970, 1, 1) + new TimeSpan(8, 0, 0);
        // Appending seven zeros multiplies the seconds by 10,000,000, the number of 100 ns
        // TimeSpan ticks in a second: "60" becomes 600000000 ticks, giving 1970-01-01 08:01:00.
        // Non-numeric text throws.
        long lTime = long.Parse(timeStamp + "0000000");
        TimeSpan toNow = new TimeSpan(lTime);
        return dateTimeStart.Add(toNow);

    }

    /// <summary>
    /// Local time measured from the same epoch-plus-eight-hours base that GetDateTime adds back,
    /// truncated to whole seconds.
    /// </summary>
    public static Int32 CurrentTimestamp()
    {
        System.DateTime dateTimeStart = new System.DateTime(1970, 1, 1) + new System.TimeSpan(8, 0, 0);
        System.DateTime now = System.DateTime.Now;
        return (Int32)(now - dateTimeStart).TotalSeconds;
    }

    /// <summary>
    /// Splits seconds into hours, minutes and seconds; 3725 gives 01:02:05, and zero or negative
    /// gives a zero span.
    /// </summary>
    public System.TimeSpan GetTimeSpan(int _timespan)
    {
        if (_timespan <= 0)
        {
            return new System.TimeSpan(0, 0, 0);
        }

        return new System.TimeSpan((_timespan / 3600), ((_timespan % 3600) / 60), ((_timespan % 3600) % 60));
    }

   /// <summary>
   /// Expects "h.m.s" such as "12.30.0", which gives 12:30:00. Null, empty or fewer than three
   /// parts give a zero span; parts after the third are ignored.
   /// </summary>
   public System.TimeSpan GetTimeSpan(string _timespan)
    {
        int[] tempValues = GetStringToInts(_timespan, '.');
        if (tempValues == null || tempValues.Length < 3)
        {
            return new System.TimeSpan(0, 0, 0);
        }

        return new System.TimeSpan(tempValues[0], tempValues[1], tempValues[2]);
    }

    /// <summary>
    /// Target time of day minus the role's current time of day, so it is negative once the target
    /// has passed today: target "18.0.0" at 17:30:15 gives 00:29:45.
    /// </summary>
    public System.TimeSpan GetDiffDateTime(string _timespan)
    {
        int[] tempValues = GetStringToInts(_timespan, '.');
        if (tempValues == null || tempValues.Length < 3)
        {
            return new System.TimeSpan(0, 0, 0);
        }

        System.DateTime now = RoleManager.msInst.NowRealDateTime;
        System.TimeSpan nowTime = new System.TimeSpan(now.Hour, now.Minute, now.Second);
        System.TimeSpan tempTime = new System.TimeSpan(tempValues[0], tempValues[1], tempValues[2]);

        return tempTime - nowTime;
    }

    /// <summary>
    /// Start and end are "year.month.day" strings in which -1 takes today's value; today's date is
    /// tested inclusively against both ends. "-1.6.1" to "-1.6.30" is true from June 1 through June
    /// 30 of the current year. Malformed input logs and returns false.
    /// </summary>
    public bool IsRangeTime(string _startTime, string _finTime)
    {
        int[] startTimeValues = GetStringToInts(_startTime, '.');
        int[] finTimeValues = GetStringToInts(_finTime, '.');

        if (startTimeValues == null || startTimeValues.Length < 3)
        {
            Debug.LogError("tempStartTimeValue value null");
            return false;
        }


        if (finTimeValues == null || finTimeValues.Length < 3)
        {
            Debug.LogError("tempFinTimeValue value null");
            return false;
        }

        System.DateTime now = RoleManager.msInst.NowRealDateTime;
        System.DateTime needDay = new System.DateTime(now.Year, now.Month, now.Day);
        System.DateTime diffStartDay = new System.DateTime((startTimeValues[0] == -1 ? now.Year : startTimeValues[0]), (startTimeValues[1] == -1 ? now.Month : startTimeValues[1]), (startTimeValues[2] == -1 ? now.Day : startTimeValues[2]));
        System.DateTime diffFinDay = new System.DateTime((finTimeValues[0] == -1 ? now.Year : finTimeValues[0]), (finTimeValues[1] == -1 ? now.Month : finTimeValues[1]), (finTimeValues[2] == -1 ? now.Day : finTimeValues[2]));

        return ((needDay.Subtract(diffStartDay).TotalSeconds < 0) || (diffFinDay.Subtract(needDay).TotalSeconds < 0)) ? false : true;
    }

    /// <summary>
    /// Both limits are "h.m.s" times of day, with -1 taking the current value. It returns null when
    /// the end has passed, otherwise offsets in seconds from now. The window is split into _loopNum
    /// equal intervals. If it has not started, each interval end is listed: now 10:00, start 11:00,
    /// end 13:00, 4 loops gives interval 1800 and [5400, 7200, 9000, 10800]. If it has started,
    /// only as many multiples of the interval as fit before the end are returned: at 12:00 that is
    /// 3600 / 1800 = 2, giving [1800, 3600]. _loopNum must be positive and the interval non-zero.
    /// </summary>
    public List<int> GetLoopNumberSeconds(string _startLoopTime, string _finLoopTime, int _loopNum)
    {
        int[] startLoopTimeValues = GetStringToInts(_startLoopTime, '.');
        int[] finLoopTimeValues = GetStringToInts(_finLoopTime, '.');

        if (startLoopTimeValues == null || startLoopTimeValues.Length < 3)
        {
            Debug.LogError("tempStartTimeValue value null");
            return null;
        }


        if (finLoopTimeValues == null || finLoopTimeValues.Length < 3)
        {
            Debug.LogError("tempFinTimeValue value null");
            return null;
        }

        System.DateTime now = RoleManager.msInst.NowRealDateTime;
        System.TimeSpan nowTimeSpan = new System.TimeSpan(now.Hour, now.Minute, now.Second);

        System.TimeSpan loopTime = new System.TimeSpan((startLoopTimeValues[0] == -1 ? nowTimeSpan.Hours : startLoopTimeValues[0]),
                                                       (startLoopTimeValues[1] == -1 ? nowTimeSpan.Minutes : startLoopTimeValues[1]),
                                                       (startLoopTimeValues[2] == -1 ? nowTimeSpan.Seconds : startLoopTimeValues[2]));

        System.TimeSpan finTime = new System.TimeSpan((finLoopTimeValues[0] == -1 ? nowTimeSpan.Hours : finLoopTimeValues[0]),
                                                      (finLoopTimeValues[1] == -1 ? nowTimeSpan.Minutes : finLoopTimeValues[1]),
                                                      (finLoopTimeValues[2] == -1 ? nowTimeSpan.Seconds : finLoopTimeValues[2]));

        if ((finTime - nowTimeSpan).TotalSeconds < 0)
        {
            return null;
        }

        List<int> result = new List<int>();

        int startTiks = (int)(loopTime - nowTimeSpan).TotalSeconds;
        int tiks = (int)(finTime - loopTime).TotalSeconds;
        int iFLoopPoint = tiks / _loopNum;

        if (startTiks > 0)
        {
            for (int i = 1; i < _loopNum + 1; i++)
            {
                result.Add(startTiks + iFLoopPoint * i);
            }
        }
        else
        {
            int iFCurPoint = (tiks + startTiks) / iFLoopPoint;
            for (int i = 1; i < iFCurPoint + 1; i++)
            {
                result.Add(iFLoopPoint * i);
            }
        }

        return result;
    }

    /// <summary>
    /// Splits on the given character and parses each part; empty or non-numeric parts become
    /// int.MaxValue, so "12..5" gives [12, int.MaxValue, 5]. Null or empty input logs and returns
    /// null.
    /// </summary>
    private int[] GetStringToInts(string _value, char _splitChar)
    {
        if (_value == null || _value.Length == 0)
        {
            Debug.LogError("_value value null");
            return null;
        }

        string[] tempValues = _value.Split(_splitChar);
        if (tempValues == null)
        {
            Debug.LogError("tempValues value null");
            return null;
        }

        int[] newValue = new int[tempValues.Length];
        for (int i = 0; i < tempValues.Length; i++)
        {
            if (!int.TryParse(tempValues[i], out newValue[i]))
            {
                newValue[i] = int.MaxValue;
            }
        }

        return newValue;
    }

    /// <summary>
    /// 1-based day of the year. A year is a leap year when divisible by 4 but not 100, or divisible
    /// by 400: (2024, 3, 1) gives 31 + 29 + 1 = 61, and (2023, 3, 1) gives 60. Month must be 1-12;
    /// the day is not checked.
    /// </summary>
    public static int DayOfYear(int year, int month, int day)
    {
        int[] ma = { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
        int[] mb = { 31, 29, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
        var i = 0;
        var x = 0;
        var days = 0;

        if ((year % 4 == 0 && year % 100 != 0) || (year % 4 == 0 && year % 400 == 0))
        {
            x = 1;
        }
        else
        {
            x = 0;
        }

        switch (x)
        {
            case 0:
                for (i = 0; i < month - 1; i++)
                {
                    days += ma[i];
                }
                break;
            case 1:
                for (i = 0; i < month - 1; i++)
                {
                    days += mb[i];
                }
                break;
            default:
                break;

        }

        return (days + day);
    }

    //功能:给一个数字类型的图片组赋值
    public static void SetNumObj(GameObject itemContainer, int data, string sPicName)
    {
        if (data < 0)
        {
            Debug.LogError(">>>>>>>>>>>>>>>>>>>> Num<0");
            return;
        }
        tk2dBaseSprite[] baseSprites = itemContainer.GetComponentsInChildren<tk2dBaseSprite>();
        string iStr = data.ToString();
        string strNo;
        for (int i = 0; i < iStr.Length; i++)
        {
            strNo = iStr.Substring(i, 1);
            int iNo = int.Parse(strNo);
            if (baseSprites != null && i < baseSprites.Length)
            {
                baseSprites[i].SetSprite(sPicName + iNo);
                baseSprites[i].MakePixelPerfect();
            }
            else
            {
                GameObject item = new GameObject();
                item.layer = itemContainer.layer;
                item.name = "item" + i;
                item.transform.parent = itemContainer.transform;

                tk2dSprite sprite = item.AddComponent<tk2dSprite>();
                sprite.Collection = ShareUi.Instance.commonCollectionData;
                sprite.SetSprite(sPicName + iNo);
                item.transform.localPosition = new Vector3(0, 0, -1);

                sprite.MakePixelPerfect();
            }
        }

        if (baseSprites != null)
        {
            for (int i = iStr.Length; i < baseSprites.Length; i++)
            {
                baseSprites[i].gameObject.SetActive(false);
                GameObject.Destroy(baseSprites[i].gameObject);
            }
        }

        UIGrid grid = itemContainer.GetComponent<UIGrid>();
        if (grid != null)
        {
            grid.Reposition();
        }

        UIGridCenter gridCenter = itemContainer.GetComponent<UIGridCenter>();
        if (gridCenter != null)
        {
            gridCenter.Reposition();
        }
    }

    //功能：改变字符串中的换行字符,字段说明中需要
    public static string changeEnterString(string s)
    {
        // Turns the two-character sequence backslash-n into a real newline, and braces into square
        // brackets, the delimiters the color markup in setTextColor uses.
        return s.Replace(@"\n", "\n").Replace("{", "[").Replace("}", "]"); ;
    }

    /// <summary>
    /// Unknown ids default to Prop. A Fuse item is refined by the type of the item its linkid
    /// points to, becoming CardFuse, EquipFuse or SkillBookFuse; it stays Fuse if the link is
    /// missing or of another type.
    /// </summary>
    public static EItemPrimaryType getDetailType(int id)
    {
        EItemPrimaryType primaryType = EItemPrimaryType.Prop;
        Dictionary<int, ItemItemConfig> dictionary = ConfigMgr.Instance.ItemItem.configs;
        if (dictionary.ContainsKey(id))
        {
            ItemItemConfig config = dictionary[id];
            primaryType = (EItemPrimaryType)config.type;
            if (primaryType == EItemPrimaryType.Fuse)
            {
                if (dictionary.ContainsKey(config.linkid))
                {
                    if (dictionary[config.linkid].type == (int)EItemPrimaryType.Card)
                    {
                        primaryType = EItemPrimaryType.CardFuse;
                    }
                    else if (dictionary[config.linkid].type == (int)EItemPrimaryType.Equip)
                    {
                        primaryType = EItemPrimaryType.EquipFuse;
                    }
                    else if (dictionary[config.linkid].type == (int)EItemPrimaryType.SkillBook)
                    {
                        primaryType = EItemPrimaryType.SkillBookFuse;
                    }
                }
            }
        }

        return primaryType;
    }

    /**
     * MD5加密字符串
     */
    public static string GetMd5Value(string input)
    {
        // Hashes the UTF-8 bytes of the input and renders the 16-byte digest as 32 lowercase hex
        // characters; null input throws.
        MD5 md5Hasher = MD5.Create();
        byte[] data = md5Hasher.ComputeHash(Encoding.UTF8.GetBytes(input));
        StringBuilder sb = new StringBuilder(data.Length * 2);

        for (int i = 0; i < data.Length; i++)
        {
            sb.Append(data[i].ToString("x2"));
        }
        string result = sb.ToString();
        md5Hasher.Clear();
        md5Hasher = null;
        sb = null;
        return result;
    }
    [DllImport("__Internal")]
    static extern double GetFreeMemory();

    public static double PluginGetFreeMemory()
    {
        return 0;
    }

    [DllImport("__Internal")]
    static extern float GetOSVersion();

    public static float PluginGetOSVersion()
    {
        return 0;
    }


    /// <summary>
    /// Removes dots, slashes, square brackets and spaces, so "a b.c" becomes "abc" and input cannot
    /// form bracket color tags. Each TextMask word found is then replaced with "***", in the order
    /// the config dictionary enumerates its values.
    /// </summary>
    public static string InputStringRestrict(string txt)
    {
        string result = txt;

        result = result.Replace(".", string.Empty);
        result = result.Replace("\\", string.Empty);
        result = result.Replace("/", string.Empty);
        result = result.Replace("[", string.Empty);
        result = result.Replace("]", string.Empty);

        result = result.Replace(" ", string.Empty);

        foreach (TextMaskConfig item in ConfigMgr.Instance.TextMask.configs.Values)
        {
            if (result.Contains(item.word))
            {
                result = result.Replace(item.word, "***");
            }
        }

        return result;
    }

    /// <summary>
    /// Counts each character once plus one more for any character code above 128, so non-ASCII
    /// characters weigh two: "ab中" counts 3 + 1 = 4.
    /// </summary>
    public static int GetCharNum(string str1)
    {
        if (str1 == null || str1.Length == 0)
        {
            return 0;
        }
        else
        {
            string str2 = System.Text.Encoding.UTF8.GetString(System.Text.Encoding.UTF8.GetBytes(str1));
            int len1 = str2.Length;
            int charNum = len1;

            for (int i = 0; i < len1; i++)
            {
                if (str2[i] > 128)
                {
                    charNum++;
                }
            }

            return charNum;
        }
    }

    /// <summary>
    /// Builds only an opening tag from lowercase RGB hex, dropping alpha: (255, 128, 0, 255) gives
    /// "[ff8000]".
    /// </summary>
    public static string GetHexadecimalColor(Color32 _color)
    {
        return  "[" + _color.r.ToString("x2") + _color.g.ToString("x2") + _color.b.ToString("x2") + "]";
    }
}
