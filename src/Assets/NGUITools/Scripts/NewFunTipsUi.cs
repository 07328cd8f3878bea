/*
 * Shows a level-based system tip. On enable it picks the first RoleSystip config whose range holds
 * the current level (level at most the current level, which must be below dislevel) and shows its
 * desc; a click raises an alert with its msg. canShow runs the same search and refreshes the text
 * when a config matches.
 */
using UnityEngine;

public class NewFunTipsUi : MonoBehaviour
{
    public tk2dUILabel txtObj;
    public tk2dUIItem btn;

    private RoleSystipConfig mConfig;


    void Start()
    {
        btn.OnClick += BtnClick;
    }

    void BtnClick()
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg_String, Utility.changeEnterString(mConfig.msg));
    }

    void OnEnable()
    {

        foreach (RoleSystipConfig tempItem in ConfigMgr.Instance.RoleSystip.configs.Values)
        {
            int curLv = RoleManager.msInst.RoleInfo.level;
            // Configs are searched in the dictionary's enumeration order, so overlapping ranges
            // resolve to whichever config comes first.
            if ( curLv >= tempItem.level && curLv < tempItem.dislevel)
            {
                mConfig = tempItem;
                break;
            }
        }
        if(mConfig != null)
        {
            txtObj.text = Utility.changeEnterString(mConfig.desc);
        }
    }

    public bool canShow()
    {
        foreach (RoleSystipConfig tempItem in ConfigMgr.Instance.RoleSystip.configs.Values)
        {
            int curLv = RoleManager.msInst.RoleInfo.level;
            if (curLv >= tempItem.level && curLv < tempItem.dislevel)
            {
                OnEnable();
                return true;
            }
        }
        return false;
    }

}
