/*
 * Appends timestamped, type-tagged lines to a per-day log file under a Log folder chosen by
 * platform. Awake stores the instance in the static msInst, sets the folder path and switches
 * GlobalSettings.isOpenLog on. Each public method passes a tag and the message text to
 * OperationManager.DoFuncOnMainThread with Log as the callback. Log creates the folder and the
 * file when they are absent and then appends one line.
 */
using System;
using System.IO;
using System.Text;

public class FileLog : UnityEngine.MonoBehaviour
{
    public static FileLog msInst = null;
    void Awake()
    {
        msInst = this;
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
		{
			folderpath = string.Format ("{0}/Log/", UnityEngine.Application.persistentDataPath);
		}
		else if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
		{
			
			string str = UnityEngine.Application.persistentDataPath;
			folderpath = str + "/Log/";
		}
		else
		{
			// On other platforms the folder sits beside the data folder. For a dataPath of
			// /Game/App_Data, cutting at the last '/' gives /Game, so the folder is /Game/Log/.
			string str = UnityEngine.Application.dataPath;
			folderpath = str.Substring(0, str.LastIndexOf('/')) + "/Log/";
		}
		GlobalSettings.isOpenLog = true;
    }
    public void LogError(object message)
    {
        OperationManager.DoFuncOnMainThread<bool, string, string>(new Func2<bool, string, string>(Log), "Error", message.ToString(), 0, null);
    }


    public void LogWarning(object message)
    {
        OperationManager.DoFuncOnMainThread<bool, string, string>(new Func2<bool, string, string>(Log), "Warning", message.ToString(), 0, null);
    }

    public void LogTrace(object message)
    {
        OperationManager.DoFuncOnMainThread<bool, string, string>(new Func2<bool, string, string>(Log), "Trace", message.ToString(), 0, null);
    }

    /// <summary>
    /// Returns false only when logging is off or a creation step fails. A failed append is reported
    /// to the Unity console, but the method still returns true.
    /// </summary>
    private bool Log(string type, string message)
    {
        if (!GlobalSettings.isOpenLog)
        {
            return false;
        }

		// The file name carries only the date, so every call on the same day appends to the same
		// file.
		string filename = folderpath + System.DateTime.Now.ToString("yyyy-MM-dd") + ".log";
		
		if (!Directory.Exists(folderpath))
		{
			UnityEngine.Debug.Log("文件夹不存在,创建文件夹 : " + folderpath);
			DirectoryInfo dir = Directory.CreateDirectory(folderpath);
			
			if (dir == null)
			{
				UnityEngine.Debug.Log("创建文件夹失败 : " + folderpath);
				return false;
			}
		}
		
		if (!File.Exists(filename))
		{
			UnityEngine.Debug.Log("文件不存在,创建文件 : " + filename);
			FileStream fileStream = File.Create(filename);
			
			if (fileStream == null)
			{
				UnityEngine.Debug.Log("创建文件失败 : " + filename);
				return false;
			}
			
			fileStream.Close();
			fileStream = null;
		}
		
		// Each line is the timestamp, the tag in square brackets with no spaces around it, the
		// message, and a CRLF terminator.
		string strWrite = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "[" + type + "]" + message + "\r\n";
		try
		{
			File.AppendAllText(filename, strWrite, Encoding.UTF8);
		}
		catch (System.Exception e)
		{
			UnityEngine.Debug.Log("写入log失败 : " + e.ToString());
		}

        return true;
    }

    private string folderpath;
}
