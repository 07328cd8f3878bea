/*
 * Gift-code entry dialog. Start wires the two buttons and the input hook, and OnEnable clears the
 * field and listens for the exchange result, which closes the dialog. Every input update trims an
 * illegal last character, and the exchange button checks the whole code again, strips dashes and
 * sends the code to RoleManager. OnDisable removes every event listener this object added.
 */
using UnityEngine;

public class ExchangeGiftUi : MonoBehaviour {
	public tk2dUIItem closeBtn;
	public tk2dUIItem exchangeBtn;
	public tk2dUITextInput inpRoleName;
	
	// Use this for initialization
	void Start () {
		closeBtn.OnClick += closeBtnClick;
		exchangeBtn.OnClick += exchangeBtnClick;
		tk2dUIManager.Instance.OnInputUpdate += KeyboardStateUpdate;
	}
	
	void OnEnable() {
		inpRoleName.Text = string.Empty;
		Events.msInst.AddEventListener(enumGameEvent.GE_ExchangeGift, ExchangeGiftRes, this);
	}
	
	void OnDisable() {
		Events.msInst.RemoveEventListener(this);
	}
	
	void closeBtnClick() {
		gameObject.SetActive(false);
	}
	
	void ExchangeGiftRes(object param) {
		gameObject.SetActive(false);
	}
	
	void KeyboardStateUpdate() {
		if (inpRoleName.Text.Length > 0) {
			char[] lastSplit = inpRoleName.Text.ToCharArray();
			// Only the newest character is tested. Typing "A1" drops '1' and leaves "A". Digits
			// 0–2, lowercase letters and anything other than '-' are rejected.
			char lastStr = lastSplit[inpRoleName.Text.Length - 1];
			if ((lastStr < '3' || lastStr > '9') && (lastStr < 'A' || lastStr > 'Z') && lastStr != '-') {
				inpRoleName.Text = inpRoleName.Text.Substring(0, inpRoleName.Text.Length - 1);
			}
		}
	}
	
	void exchangeBtnClick() {
		string giftCode = inpRoleName.Text;
		if (giftCode == string.Empty) {
			Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg, 100170);
			return;
		}
		// Dashes are separators only, so "AB-34" is sent as "AB34". Any remaining character
		// outside 3–9 or A–Z, for example one that was pasted in, raises an alert and nothing is
		// sent.
		giftCode = giftCode.Replace("-", string.Empty);
		foreach (char c in giftCode.ToCharArray()) {
			if ((c < '3' || c > '9') && (c < 'A' || c > 'Z')) {
				Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg, 100169);
				return;
			}
		}
		
		RoleManager.msInst.RequestRole_ExchangeGift(giftCode);
	}
}
