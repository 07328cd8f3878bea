/*
 * Panel where a new player picks a starting card and a role name, starting from a random
 * first-plus-last name. Confirm checks the name (blocked "***", at most 12 counted characters, not
 * empty), shows the loading overlay and sends a rename request. The panel removes its
 * GE_Load_finish listener, registered under a fixed key, when it is disabled or when loading
 * finishes; in the second case it also destroys its parent object.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 选择主角卡牌
/// </summary>
public class LoginRoleNewUi : MonoBehaviour
{
    public GameObject objContent;

    public tk2dUITextInput mInputText;

    /// <summary>
    /// Key that owns this panel's event listener, so it can be removed without touching other
    /// listeners.
    /// </summary>
    private static string tmp = "loginnewui";

    /// <summary>
    /// Cards a new role can start with, taken from RoleManager in Awake.
    /// </summary>
    private List<BagCardItem> mCardItems;
    private string mRoleName;
    private int mSelectedIndex = 0;

    private float moveHeight = 0f;

    private Vector3 vtmp = Vector3.zero;

    public PicLoadUi picLoadUi;

    public static bool isInNewRole = false;

    void Awake()
    {
        mSelectedIndex = 0;
        mCardItems = RoleManager.msInst.GetRoleNewItems();
        mRoleName = RandRoleName();
        moveHeight = 0f;
    }

    void Start()
    {
        mInputText.Text = mRoleName;
        // Registered under the string key rather than this object, so RemoveEventListener(tmp)
        // finds it.
        Events.msInst.AddEventListener(enumGameEvent.GE_Load_finish, LoadFinish_Click, tmp);
    }

    void LoadFinish_Click(System.Object obj)
    {
        Events.msInst.RemoveEventListener(tmp);
        // Destroys the whole parent object, not just this panel.
        Destroy(transform.parent.gameObject);
    }

    void OnEnable()
    {
        vtmp = transform.localPosition;
        // Added here and removed in OnDisable, so the input filter only runs while the panel is
        // shown.
        tk2dUIManager.Instance.OnInputUpdate += KeyboardStateUpdate;
    }

    void OnDisable()
    {
        Events.msInst.RemoveEventListener(tmp);
        tk2dUIManager.Instance.OnInputUpdate -= KeyboardStateUpdate;
    }

    bool OnInputChangedValidate(string s)
    {
        // Counts with Utility.GetCharNum rather than string.Length: 12 counted characters is the
        // limit.
        int length = Utility.GetCharNum(s);
        if (length <= 12)
        {
            return true;
        }
        return false;
    }

    private void KeyboardStateUpdate()
    {
        // Runs on every input update and writes the filtered text back into the field.
        mInputText.Text = Utility.InputStringRestrict(mInputText.Text);
    }

    private void UpdateSelectedIndex(int index){
        mSelectedIndex = index;    
    }

    private string RandRoleName()
    {
        System.Random rand = new System.Random();
        // First Name
        int firstIndex = UnityEngine.Random.Range(1, ConfigMgr.Instance.NameFirstname.configs.Count);
        string name = string.Empty;
        name += ConfigMgr.Instance.NameFirstname.configs[firstIndex].firstname;
        // Last Name
        int lastCount = UnityEngine.Random.Range(1, 2);
        for(int i = 0; i < lastCount; i++)
        {
            int lastIndex =UnityEngine.Random.Range(1,ConfigMgr.Instance.NameLastname.configs.Count);
            // A missing key adds no last name, so the result can be a first name alone.
            if (ConfigMgr.Instance.NameLastname.configs.ContainsKey(lastIndex))
            {
                name += ConfigMgr.Instance.NameLastname.configs[lastIndex].lastname;   
            }
        }
        return name;
    }

    private void OnItem1Click()
    {
        UpdateSelectedIndex(0);
    }

    private void OnItem2Click()
    {
        UpdateSelectedIndex(1);
    }

    private void OnRandClick()
    {
        mRoleName = RandRoleName();
        mInputText.Text = mRoleName;
    }

    private void OnConfirmClick()
    {
        isInNewRole = false;
        // The "***" check comes first, so a masked name gets its own alert (100105) before the
        // length checks.
        if (mInputText.Text.Contains("***"))
        {
            UiTransmit.msInst.GetAlertUi().Show(AlertType.OK, 100105);
            return;
        }
        // Rejects names over 12 counted characters with alert 100101.
        if (!OnInputChangedValidate(mInputText.Text))
        {
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100101);
            return;
        }
        // Rejects empty names with alert 100104.
        if (Utility.GetCharNum(mInputText.Text) <= 0 || mInputText.Text == string.Empty)
        {
            UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100104);
            return;
        }
        // The loading overlay is shown before the request; hiding it is left to whoever handles
        // the reply.
        Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
        uint head = mCardItems.Count > mSelectedIndex ? mCardItems[mSelectedIndex].gid : 0;
        // Sends the typed name with true as the second argument; the selected card is not passed.
        RoleManager.msInst.RequestRoleRename(mInputText.Text, true);	
    }
}
