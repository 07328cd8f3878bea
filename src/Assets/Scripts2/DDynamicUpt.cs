/*
 * Runs the startup version check and update screen, then serves config text from the folder the
 * update settled on. Awake picks the update server and local base folder for the platform, adds a
 * VerUpdate component and starts a dot animation. CheckVersion hooks IsNeedUpt and UptProgress to
 * VerUpdate's callbacks and starts the check; IsNeedUpt either starts the download or finishes,
 * and UptProgress moves the progress bar, finishes, or offers a retry. The finishing paths in
 * IsNeedUpt and UptProgress unhook both callbacks and record the config path and version before
 * Finish raises GE_CfgPrepared.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System;

public class DDynamicUpt : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it points at the most recently awakened instance.
	/// </summary>
	public static DDynamicUpt msInst = null;
	
	public tk2dUILabel mTextTrans;
	public Transform mProgTrans;
	public tk2dUIProgressBar mProgress;
	public tk2dUILabel mProgNum;
	
	private VerUpdate mVerUpdate;
	private StringBuilder mSB;
	private StringBuilder mSB2;
	/// <summary>
	/// Last state passed to RefreshUI; ShenLueHao animates only while it is 1.
	/// </summary>
	private int mnState;
	private int mnCurVersion;
	private string msWebURL = string.Empty;
	private string msBasePath = string.Empty;
	/// <summary>
	/// Starts at 3 so the first tick gives (3+1)%3 = 1, a single dot.
	/// </summary>
	private int mnSeq = 3;
	private string msCfgPath = string.Empty;

	void Awake ()
	{
		msInst = this;
		
		if(Application.platform == RuntimePlatform.Android){
			msWebURL = "http://203.0.113.27:9209";
			msBasePath = Application.persistentDataPath;
		}else if(Application.platform == RuntimePlatform.IPhonePlayer){
			msWebURL = "http://203.0.113.27:9209";
			msBasePath = Application.persistentDataPath;
		}else if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor){
			msWebURL = "http://192.168.1.251:9209";
			msBasePath = Application.dataPath;
			// Cuts dataPath at "/Assets" and appends "/Version", e.g. "/proj/Assets" becomes
			// "/proj/Version".
			msBasePath = msBasePath.Substring(0, msBasePath.IndexOf ("/Assets"));
			msBasePath = string.Format("{0}/Version", msBasePath);
		}else{
			//独立运行: 放在可写目录
			msWebURL = "http://192.168.1.251:9209";
			msBasePath = Application.persistentDataPath;
		}
		//固定的更新地址: 设置 GAME_UPDATE_SERVER(主机:端口)可改指别处
		Uri web = new Uri(msWebURL);
		// The host and port parsed from the platform default are passed to Connect as the values
		// to use when the key gives no override.
		msWebURL = string.Format("http://{0}:{1}", Connect.SrvHost("GAME_UPDATE_SERVER", web.Host), Connect.SrvPort("GAME_UPDATE_SERVER", web.Port));
		
		mSB = new StringBuilder();
		mSB2 = new StringBuilder();
		
		mVerUpdate = gameObject.AddComponent<VerUpdate>();
		
		// Ticks every 0.5 s until DelayFinish cancels it.
		InvokeRepeating("ShenLueHao", 0.5f, 0.5f);
	}
	
	void ShenLueHao(){
		if(mnState == 1){
			// mnSeq cycles 1, 2, 0, giving one, two and three dots.
			mnSeq = (mnSeq+1)%3;
			mSB2.Remove(0, mSB2.Length);
			if(mnSeq == 1){
				mSB2.AppendFormat ("{0}", "检查更新.");
			}else if(mnSeq == 2){
				mSB2.AppendFormat ("{0}", "检查更新..");
			}else if(mnSeq == 0){
				mSB2.AppendFormat ("{0}", "检查更新...");
			}
			mTextTrans.text = mSB2.ToString();
		}
	}
	
	void OnDestroy(){
		mSB = null;
		mSB2 = null;
	}

	/// <summary>
	/// States 0 to 6 set a message and panel visibility; any other value hides both panels. A
	/// negative prog leaves the bar as it was.
	/// </summary>
	void RefreshUI(int state, float prog){
		switch(state){
			case 0:
				mTextTrans.text = string.Format ("{0}", "更新关闭...");
				mTextTrans.gameObject.SetActive(true);
				mProgTrans.gameObject.SetActive(false);
				break;
			case 1:
				mTextTrans.text = string.Format ("{0}", "检查更新...");
				mTextTrans.gameObject.SetActive(true);
				mProgTrans.gameObject.SetActive(false);
				break;
			case 2:
				mTextTrans.text = string.Format ("{0}", "最新版本...");
				mProgTrans.gameObject.SetActive(false);
				break;
			case 3:
				mTextTrans.text = string.Format ("{0}", "取消更新...");
				mProgTrans.gameObject.SetActive(true);
				break;
			case 4:
				mTextTrans.text = string.Format ("{0}", "更新版本...");
				mProgTrans.gameObject.SetActive(true);
				break;
			case 5:
				mTextTrans.text = string.Format ("{0}", "更新完成...");
				break;
			case 6:
				mTextTrans.text = string.Format ("{0}", "更新出错...");
				break;
			default:
				mTextTrans.gameObject.SetActive(false);
				mProgTrans.gameObject.SetActive(false);
				break;
		}
		
		if(prog >= 0){
			mProgress.Value = prog;
			// Shows the bar value as a whole percentage, e.g. 0.4 as 40 %.
			mProgNum.text = string.Format("{0:P0}", mProgress.Value);
		}

		mnState = state;
		// State 7 is the final hide call from DelayFinish, so it is not logged.
		if(state < 7){
			Utility.Log(string.Format("{0} {1}", mTextTrans.text, mProgTrans.gameObject.activeSelf ? mProgNum.text : ""));
		}
	}

	/// <summary>
	/// Called by VerUpdate with the check result. On carrier data the user is asked first;
	/// declining ends like the no-update path but shows the cancel message.
	/// </summary>
	void IsNeedUpt(bool need){
		if(need){
			if(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork){
				UiTransmit.msInst.GetAlertUi().ShowWifiUi (new AlertWifi.CallBackFun((bool isRetn) => {
					if(isRetn){
						RefreshUI (4, 0);
						mVerUpdate.BeginAllNeed();
					}else{
						// Unhooks both callbacks so VerUpdate cannot call back into this object
						// after it has finished.
						mVerUpdate.mNeedUpt -= IsNeedUpt;
						mVerUpdate.mProgress -= UptProgress;
						// The folder LoadCfgText reads from.
						msCfgPath = mVerUpdate.ToPath(4);
						mnCurVersion = mVerUpdate.GetVersion();
						RefreshUI (3, 0);
						Finish ();
					}
				}));
			}else{
				RefreshUI (4, 0);
				mVerUpdate.BeginAllNeed();
			}
		}else{
			mVerUpdate.mNeedUpt -= IsNeedUpt;
			mVerUpdate.mProgress -= UptProgress;
			msCfgPath = mVerUpdate.ToPath(4);
			mnCurVersion = mVerUpdate.GetVersion();
			RefreshUI (2, 0);
			Finish ();
		}
	}
	/// <summary>
	/// Also called again from the retry alert; the error path has already unhooked both callbacks,
	/// so hooking them again here does not add duplicates.
	/// </summary>
	public void CheckVersion(bool check){
		if(check){
			RefreshUI (1, 0);
			mVerUpdate.mNeedUpt += IsNeedUpt;
			mVerUpdate.mProgress += UptProgress;
			mVerUpdate.CheckVersion (msWebURL, msBasePath);
		}else{
			RefreshUI (0, 0);
			Finish();
		}
	}
	
	public int GetVersion(){
		return mnCurVersion;
	}

	/// <summary>
	/// A total of -1 means failure. Otherwise, with total 10 and cur 4 the bar shows 0.4, and cur
	/// reaching total means done.
	/// </summary>
	void UptProgress(int total, int cur){
		if(total != -1){
			if(total <= cur){
				mVerUpdate.mNeedUpt -= IsNeedUpt;
				mVerUpdate.mProgress -= UptProgress;
				RefreshUI (5, 1);
				msCfgPath = mVerUpdate.ToPath(4);
				mnCurVersion = mVerUpdate.GetVersion();
				Finish();
			}else{
				RefreshUI (4, (float)cur/total);
			}
		}else{
			mVerUpdate.mNeedUpt -= IsNeedUpt;
			mVerUpdate.mProgress -= UptProgress;
			UptError ();
		}
	}
	
	void UptError(){
		// Every answer to the alert restarts the check.
		UiTransmit.msInst.GetAlertUi().Show(AlertType.RETRY, string.Format("{0}", "更新失败，请检查网络..."), delegate(AlertReturnType a) {
			CheckVersion(true);
		});
	}

	void Finish(){
		// Runs DelayFinish 0.1 s later rather than immediately.
		Invoke ("DelayFinish", 0.1f);
	}
	
	void DelayFinish(){
		RefreshUI(7, -1);
		CancelInvoke("ShenLueHao");
		Events.msInst.DispatchEvent (enumGameEvent.GE_CfgPrepared, null);
	}
	
	/// <summary>
	/// Keeps only the file name, so "cfg/item.txt" is read as "&lt;msCfgPath&gt;/item.z". Returns
	/// null if the file is missing or decompression throws.
	/// </summary>
	public string LoadCfgText(string fpath){
		mSB.Remove (0, mSB.Length);
		mSB.AppendFormat ("{0}/{1}.z", msCfgPath, Path.GetFileNameWithoutExtension(fpath));
		if(File.Exists(mSB.ToString ())){
			byte[] content = null;
			using(FileStream fileStream = new FileStream(mSB.ToString(), FileMode.Open, FileAccess.Read)){
				content = new byte[fileStream.Length];
				fileStream.Read (content, 0, (int)fileStream.Length);
			}
			
			if(content != null){
				int nUncompressSize = 0;
				// Reads the uncompressed size from the start of the file; the payload after the
				// first 4 bytes is what gets decompressed.
				MsgHeadSerializer.UnSerialize(content, 0, ref nUncompressSize);
				try{
					MemoryStream contentStream = new MemoryStream(content, 4, content.Length-4);
					byte[] unCompressC = SecurityUtility.Decompress(contentStream.ToArray(), nUncompressSize);
					// The decompressed bytes are decoded as UTF-8.
					char[] chars = new char[System.Text.Encoding.UTF8.GetCharCount(unCompressC, 0, unCompressC.Length)];
					System.Text.Encoding.UTF8.GetChars (unCompressC, 0, unCompressC.Length, chars, 0);
					unCompressC = null;
					contentStream = null;
					content = null;
					string s = new string(chars);
					chars = null;
					return s;
				}catch(System.Exception ex){
					Utility.LogError (string.Format("Decompress {0} exception {1}", fpath, ex.ToString ()));
					return null;
				}
			}
		}
		return null;
	}
}
