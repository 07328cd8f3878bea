/*
 * Rename dialog. While enabled it listens for the name-set result and manager errors and passes
 * each input update through Utility.InputStringRestrict; both are removed on disable. Confirm
 * validates the text and then requests the rename behind a loading indicator. On success the
 * dialog hides; on an error loading is cleared and the message is shown.
 */
using UnityEngine;

public class MainRenameUi : MonoBehaviour
{
	public GameObject			objContent;
	public tk2dUITextInput		inpRoleName;
	
	void OnDestroy()
	{
		Events.msInst.RemoveEventListener(this);
	}
	
	void Awake()
	{
	}
	
	void OnEnable()
	{
		RegisterEvents();
		tk2dUIManager.Instance.OnInputUpdate += KeyboardStateUpdate;
	}
	
	void Start() {
		// Start runs once, so the current name is filled in only on the first activation and later
		// shows keep the last text.
		inpRoleName.Text = RoleManager.msInst.RoleInfo.Name;
	}
	
	void OnDisable()
	{
		Events.msInst.RemoveEventListener(this);
		tk2dUIManager.Instance.OnInputUpdate -= KeyboardStateUpdate;
	}
	
	void KeyboardStateUpdate(){
		inpRoleName.Text = Utility.InputStringRestrict(inpRoleName.Text);
	}
	
	void RegisterEvents()
	{
		Events.msInst.AddEventListener(enumGameEvent.GE_ROLE_SETNAME, OnRoleSetNameEvent, this);
		Events.msInst.AddEventListener(enumGameEvent.GE_MANAGER_ERROR, OnManagerErrorEvent, this);
	}
	
	public void Show()
	{
		gameObject.SetActive(true);
		objContent.animation.Play("anim_alert_show");
	}
	
	public void Hide()
	{
		objContent.animation.Play("anim_alert_hide");
	}
	
	bool OnInputChangedValidate(string s) {
		int charNum = Utility.GetCharNum(s);
		// Accepts up to 12 as counted by Utility.GetCharNum, so exactly 12 passes and 13 fails.
		if (charNum <= 12) {
			return true;
		}
		return false;
	}
	
	void OnConfirmClick()
	{	if (inpRoleName.Text.Contains("***")) {
			UiTransmit.msInst.GetAlertUi().Show(AlertType.OK, 100105);
			return;
		}
		if (!OnInputChangedValidate(inpRoleName.Text)) {
			UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100101);
			return;
		}
		//为空或可能含有空格
		if (Utility.GetCharNum(inpRoleName.Text) <1 || inpRoleName.Text == string.Empty) {
			UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100104);
			return;
		}
		// An unchanged name is not sent; a message is shown instead.
		if (inpRoleName.Text != RoleManager.msInst.RoleInfo.Name) {
			Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, true);
			RoleManager.msInst.RequestRoleRename(inpRoleName.Text, false);
		}
		else {
			UiTransmit.msInst.GetAlertUi().Show(AlertType.MSG, 100167);
		}
	}
	
	void OnCacelClick()
	{
		Hide();
	}
	
	string RandRoleName() {
		// Random.Range with ints excludes the upper bound, so the key is drawn from 1 to Count-1.
		int firstRand = UnityEngine.Random.Range(1, ConfigMgr.Instance.NameFirstname.configs.Count);
		string randStr = string.Empty;
		randStr += ConfigMgr.Instance.NameFirstname.configs[firstRand].firstname;
		// The upper bound is exclusive, so randLenth is always 1 and at most one last-name part is
		// added.
		int randLenth = UnityEngine.Random.Range(1, 2);
		for(int i = 0;i< randLenth;i++){
			int lastRand = UnityEngine.Random.Range(1, ConfigMgr.Instance.NameLastname.configs.Count);
			// A drawn key that is missing adds nothing, so the result can be a first name alone.
			if (ConfigMgr.Instance.NameLastname.configs.ContainsKey(lastRand)) {
				randStr += ConfigMgr.Instance.NameLastname.configs[lastRand].lastname;
			}			
		}
		return randStr;
	}
	
	void OnRandClick()
	{
		inpRoleName.Text = RandRoleName();
	}
	
	void OnRoleSetNameEvent(object param)
	{
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
		
		Hide();			
	}
	
	void OnManagerErrorEvent(object param)
	{
		// Every manager error, not only rename ones, clears loading and shows an alert while this
		// dialog is enabled.
		Events.msInst.DispatchEvent(enumGameEvent.GE_Loading, false);
		ManagerError err = (ManagerError)param;
		UiTransmit.msInst.GetAlertUi().Show(AlertType.OK, err.ErrorString());
	}
}
