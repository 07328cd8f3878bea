/*
 * Brings local files up to the server's version by downloading only the files listed as changed in
 * each newer version, with all data kept in subfolders of a base path. CheckVersion reads the
 * local version numbers and fetches the server's ver.txt, then NotifyNeedUpt either reports
 * whether an update is needed or, when no handler is set, starts it. From there, coroutine
 * callbacks chain the steps. The lists for each missing version are downloaded into h and merged
 * into one list of file names. Each file is downloaded into upt, with progress recorded in
 * upt/list.txt, and at the end the files move into cfg or ab by extension and the version is
 * promoted. Each step calls the next, and all of them share the list and counter fields below.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using LitJson;
using UnityEngine;

public class VerUpdate: MonoBehaviour
{
    /// <summary>
    /// Folder categories for ToPath: base, h (per-version lists), upt (staging), cfg and ab.
    /// </summary>
    const int EBase = 1;
    const int EHead = 2;
    const int EUpt = 3;
    const int ECfg = 4;
    const int EAB = 5;

    string msWebURL = string.Empty;
    string msBasePath = string.Empty;
    /// <summary>
    /// Installed version, from base/ver.txt, or 0 if that file is absent.
    /// </summary>
    int mnCurVer;
    /// <summary>
    /// Version whose files are being staged in upt, from upt/ver.txt; equals mnCurVer when nothing
    /// is staged.
    /// </summary>
    int mnUptVer;
    int mnSrvVer;
    /// <summary>
    /// Files changed between the installed and the staged version.
    /// </summary>
    List<string> mCur2UptList;
    /// <summary>
    /// Files still to download. Downloading always takes index 0.
    /// </summary>
    List<string> mUpt2SrvList;
    /// <summary>
    /// Files already downloaded into upt, persisted in upt/list.txt so an interrupted run can skip
    /// them.
    /// </summary>
    List<string> mUptedList;
    Action<string> mDLVerCallBack;
    Action<string> mDLVNumCallBack;
    Action<byte[]> mDLCfgCallBack;
    public Action<bool> mNeedUpt;
    /// <summary>
    /// Receives (total, current). A total of -1 signals a failed download.
    /// </summary>
    public Action<int, int> mProgress;
    /// <summary>
    /// Version cursor shared by the loops that walk versions.
    /// </summary>
    int mnTempVer;
    List<string> mTempList;
    int mnTotalDL;
    int mnCurDL;
    /// <summary>
    /// 0 while fetching ver.txt and 1 while fetching version lists. DLText uses it to pick how a
    /// failed download is handled.
    /// </summary>
    int mnTextType;

    void Awake()
    {
        mDLVerCallBack = OnDLVerCallBack;
        mDLVNumCallBack = OnDLVNumCallBack;
        mDLCfgCallBack = OnDLCfgCallBack;
        mCur2UptList = new List<string>();
        mUpt2SrvList = new List<string>();
        mUptedList = new List<string>();
        mTempList = new List<string>();
    }

    void OnDestroy()
    {
        mDLVerCallBack = null;
        mDLVNumCallBack = null;
        mDLCfgCallBack = null;
        mCur2UptList.Clear();
        mUpt2SrvList.Clear();
        mUptedList.Clear();
        mTempList.Clear();
        mCur2UptList = null;
        mUpt2SrvList = null;
        mUptedList = null;
        mTempList = null;
        mProgress = null;
        mNeedUpt = null;
    }

    /// <summary>
    /// Local versions are read synchronously. The server check completes later in OnDLVerCallBack.
    /// </summary>
    public void CheckVersion(string url, string path)
    {
        msWebURL = url;
        msBasePath = path;
        mnTotalDL = 0;
        mnCurDL = 0;
        UptCurVersion();
        UptSrvVersion();
    }

    public int GetVersion()
    {
        return mnCurVer;
    }

    void UptCurVersion()
    {
        string basepath = ToPath(EBase);
        if (!Directory.Exists(basepath)) Directory.CreateDirectory(basepath);
        string hpath = ToPath(EHead);
        if (!Directory.Exists(hpath)) Directory.CreateDirectory(hpath);
        string uptpath = ToPath(EUpt);
        if (!Directory.Exists(uptpath)) Directory.CreateDirectory(uptpath);
        string cfgpath = ToPath(ECfg);
        if (!Directory.Exists(cfgpath)) Directory.CreateDirectory(cfgpath);
        string abpath = ToPath(EAB);
        if (!Directory.Exists(abpath)) Directory.CreateDirectory(abpath);

        if (IsFileExist(EBase, "ver.txt"))
        {
            string text = ReadVersionFile(EBase);
            mnCurVer = ParseVersion(text);
        }
        else
        {
            mnCurVer = 0;
        }
        // With no staged version file, staging is treated as already at the installed version.
        if (IsFileExist(EUpt, "ver.txt"))
        {
            string text = ReadVersionFile(EUpt);
            mnUptVer = ParseVersion(text);
        }
        else
        {
            mnUptVer = mnCurVer;
        }
        // Server lists are fetched only for versions after the staged one. Versions up to the
        // staged one are read from h in FinishSrvVNum.
        mnTempVer = mnUptVer;
        mCur2UptList.Clear();
        mUpt2SrvList.Clear();
    }

    void UptSrvVersion()
    {
        mnTextType = 0;
        StartCoroutine(DLText(string.Format("{0}/ver.txt", msWebURL), mDLVerCallBack));
    }

    void OnDLVerCallBack(string text)
    {
        if (text != null)
        {
            mnSrvVer = ParseVersion(text);
        }
        else
        {
            // A null text falls back to the staged version, which means nothing new from the
            // server.
            mnSrvVer = mnUptVer;
        }
        NotifyNeedUpt();
    }

    public void BeginAllNeed()
    {
        GetSrvVNum();
    }

    void GetSrvVNum()
    {
        if (mnSrvVer > mnTempVer)
        {
            mnTextType = 1;
            // The pre-increment requests the next version first: with staged 5 and server 7, this
            // fetches h/v6.txt and then h/v7.txt.
            StartCoroutine(DLText(string.Format("{0}/h/v{1}.txt", msWebURL, ++mnTempVer), mDLVNumCallBack));
        }
        else
        {
            FinishSrvVNum();
        }
    }

    void OnDLVNumCallBack(string text)
    {
        // Stored in h so a later run can rebuild the list locally. Empty text is not written.
        SaveVNumFile(EHead, string.Format("v{0}.txt", mnTempVer), text);
        mTempList.Clear();
        ParseVNum(text, mTempList);
        if (mTempList.Count > 0)
        {
            //在数组中删除最新版本中的文件
            for (int i = 0; i < mUpt2SrvList.Count; i++)
            {
                if (mTempList.Contains(mUpt2SrvList[i]))
                {
                    mUpt2SrvList.RemoveAt(i);
                    i--;
                }
            }
            mUpt2SrvList.AddRange(mTempList);
        }
        GetSrvVNum();
    }

    void FinishSrvVNum()
    {
        if (mnSrvVer > mnUptVer)
        {
            // The server version is recorded as staged before any file downloads. A rerun after
            // interruption then treats those files as staged and uses list.txt to skip the ones
            // already fetched.
            SaveVersionFile(EUpt, mnSrvVer.ToString());
        }
        // Rebuilds the changed files for installed+1 through the previously staged version from
        // the stored lists: installed 3 and staged 5 reads v4 and v5.
        mnTempVer = mnCurVer + 1;
        while (mnTempVer <= mnUptVer)
        {
            mTempList.Clear();
            ReadVNumFile(EHead, string.Format("v{0}.txt", mnTempVer), mTempList);
            if (mTempList.Count > 0)
            {
                for (int i = 0; i < mCur2UptList.Count; i++)
                {
                    if (mTempList.Contains(mCur2UptList[i]))
                    {
                        mCur2UptList.RemoveAt(i);
                        i--;
                    }
                }
                mCur2UptList.AddRange(mTempList);
            }
            mnTempVer++;
        }
        CheckUpt();
    }

    void CheckUpt()
    {
        // Cur2Upt drops files already downloaded or also due from the server. Uploaded entries
        // drop files due again, so a newer copy gets re-fetched. The remainder joins the download
        // list, and its count is the progress total.
        mUptedList.Clear();
        ReadVNumFile(EUpt, "list.txt", mUptedList);
        int i = 0;
        for (i = 0; i < mCur2UptList.Count; i++) 
        {
            if (mUptedList.Contains(mCur2UptList[i]) || mUpt2SrvList.Contains(mCur2UptList[i]))
            {
                mCur2UptList.RemoveAt(i);
                i--;
            }
        }
        for (i = 0; i < mUptedList.Count; i++)
        {
            if (mUpt2SrvList.Contains(mUptedList[i]))
            {
                mUptedList.RemoveAt(i);
                i--;
            }
        }

        mUpt2SrvList.AddRange(mCur2UptList);
        mCur2UptList.Clear();
        mnTotalDL = mUpt2SrvList.Count;
        mnCurDL = 0;
        GetAllNeed();
    }

    void GetAllNeed()
    {
        if (mUpt2SrvList.Count > 0)
        {
            // The callback removes this head entry, so each call handles the next file.
            StartCoroutine(DLBytes(string.Format("{0}/z/{1}", msWebURL, mUpt2SrvList[0]), mDLCfgCallBack));
        }
        else
        {
            FinishAllNeed();
        }
    }

    void OnDLCfgCallBack(byte[] bytes)
    {
        SaveBytesFile(EUpt, mUpt2SrvList[0], bytes);
        mUptedList.Add(mUpt2SrvList[0]);
        mUpt2SrvList.RemoveAt(0);
        // Rewritten after every file so the recorded progress survives an interruption.
        SaveVNumFile(EUpt, "list.txt", mUptedList);
        mnCurDL++;
        // Holds progress below the total until MoveAllNeed finishes. With a total of 3, the third
        // file yields 3, clamped to 2.
        if (mnCurDL >= mnTotalDL) mnCurDL = mnTotalDL - 1;
        NotifyProgress(mnTotalDL, mnCurDL);
        GetAllNeed();
    }

    void FinishAllNeed()
    {
        // Ends the download chain before files are moved.
        StopAllCoroutines();
        MoveAllNeed();
    }

    void MoveAllNeed()
    {
        bool bCanDel = false;
        StringBuilder uptpath = new StringBuilder();
        StringBuilder hpath = new StringBuilder();
        for (int i = 0; i < mUptedList.Count; i++)
        {
            uptpath.Remove(0, uptpath.Length);
            uptpath.AppendFormat("{0}/{1}", ToPath(EUpt), mUptedList[i]);
            if (File.Exists(uptpath.ToString()))
            {
                bCanDel = true;
                hpath.Remove(0, hpath.Length);
                // Files with ".z" go to cfg, ".unity3d" and ".unitypackage" go to ab, and any
                // other extension stays in upt.
                string ext = Path.GetExtension(mUptedList[i]);
                if (ext.Equals(".z"))
                {
                    hpath.AppendFormat("{0}/{1}", ToPath(ECfg), mUptedList[i]);
                }
                else if (ext.Equals(".unity3d"))
                {
                    hpath.AppendFormat("{0}/{1}", ToPath(EAB), mUptedList[i]);
                }
                else if (ext.Equals(".unitypackage"))
                {
                    hpath.AppendFormat("{0}/{1}", ToPath(EAB), mUptedList[i]);
                }
                else
                {
                    Utility.LogError("Unknown file type: " + mUptedList[i]);
                    bCanDel = false;
                }
                if (bCanDel)
                {
                    if (File.Exists(hpath.ToString()))
                    {
                        // File.Move throws if the destination exists, so the old copy is deleted
                        // first.
                        File.Delete(hpath.ToString());
                    }
                    File.Move(uptpath.ToString(), hpath.ToString());
                }
            }
        }
        mnCurVer = mnSrvVer;
        uptpath.Remove(0, uptpath.Length);
        uptpath.AppendFormat("{0}/ver.txt", ToPath(EUpt));
        // The staged version file becomes the installed one. If it is missing, the server number
        // is written instead.
        if (File.Exists(uptpath.ToString()))
        {
            hpath.Remove(0, hpath.Length);
            hpath.AppendFormat("{0}/ver.txt", ToPath(EBase));
            if (File.Exists(hpath.ToString()))
            {
                File.Delete(hpath.ToString());
            }
            File.Move(uptpath.ToString(), hpath.ToString());
        }
        else
        {
            SaveVersionFile(EBase, string.Format("{0}", mnCurVer));
        }
        uptpath.Remove(0, uptpath.Length);
        uptpath.AppendFormat("{0}/list.txt", ToPath(EUpt));
        if (File.Exists(uptpath.ToString()))
        {
            // Deleted so the next run starts with no recorded downloads.
            File.Delete(uptpath.ToString());
        }
        uptpath = null;
        hpath = null;
        // Reports (total, total) as completion, which is (0, 0) when nothing was downloaded.
        mnCurDL = mnTotalDL;
        NotifyProgress(mnTotalDL, mnCurDL);
    }

    IEnumerator DLBytes(string url, Action<byte[]> callback)
    {
        WWW tWWW = new WWW(url);
        yield return tWWW;
        if (string.IsNullOrEmpty(tWWW.error))
        {
            callback(tWWW.bytes);
        }
        else
        {
            // Any file or list download failure stops the whole chain and reports a -1 total.
            DLError();
            Utility.LogError("Version Update Error: " + tWWW.error + "    url: " + url);
        }
        tWWW.Dispose();
        tWWW = null;
    }

    IEnumerator DLText(string url, Action<string> callback)
    {
        WWW tWWW = new WWW(url);
        yield return tWWW;
        if (string.IsNullOrEmpty(tWWW.error))
        {
            callback(tWWW.text);
        }
        else if (mnTextType == 0)
        {
            // An unreachable server version is treated as no new version, and the need check still
            // runs.
            StopAllCoroutines();
            mnSrvVer = mnUptVer;
            NotifyNeedUpt();
        }
        else
        {
            DLError();
            Utility.LogError("Version Update Error: " + tWWW.error + "    url: " + url);
        }
        tWWW.Dispose();
        tWWW = null;
    }

    void DLError()
    {
        StopAllCoroutines();
        NotifyProgress(-1, 0);
    }

    int ParseVersion(string text)
    {
        // Returns Utility.ToInt of the first non-empty trimmed line, so "12\n" passes "12". Empty
        // or null text gives 0.
        if (!string.IsNullOrEmpty(text))
        {
            string[] strs = text.Split('\n');
            for (int i = 0; i < strs.Length; i++)
            {
                if (!string.IsNullOrEmpty(strs[i]))
                {
                    return Utility.ToInt(strs[i].Trim());
                }
            }
        }
        return 0;
    }

    string ReadVersionFile(int categ)
    {
        return File.ReadAllText(string.Format("{0}/ver.txt", ToPath(categ)));
    }

    void SaveVersionFile(int categ, string vers)
    {
        File.WriteAllText(string.Format(@"{0}/ver.txt", ToPath(categ)), vers);
    }

    void ParseVNum(string text, List<string> list)
    {
        if (!string.IsNullOrEmpty(text) && list != null)
        {
            string[] strs = text.Split('\n');
            for(int i = 0; i< strs.Length; i++)
            {
                if (!string.IsNullOrEmpty(strs[i]))
                {
                    // Each non-empty line becomes one trimmed file name.
                    list.Add(strs[i].Trim());
                }
            }
        }
    }
    
    void ReadVNumFile(int categ, string name, List<string> list)
    {
        if (IsFileExist(categ, name))
        {
            string text = File.ReadAllText(string.Format(@"{0}/{1}", ToPath(categ), name));
            ParseVNum(text, list);
        }
    }
    
    void SaveVNumFile(int categ, string name, List<string> list)
    {
        // Rewrites the whole file, one name per line, skipping empty names.
        if (list != null)
        {
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < list.Count; i++)
            {
                if (!string.IsNullOrEmpty(list[i]))
                {
                    text.AppendLine(list[i]);
                }
            }
            File.WriteAllText(string.Format(@"{0}/{1}", ToPath(categ), name), text.ToString());
        }
    }

    void SaveVNumFile(int categ, string name, string text)
    {
        if (!string.IsNullOrEmpty(text))
        {
            File.WriteAllText(string.Format(@"{0}/{1}", ToPath(categ), name), text);
        }
    }

    void SaveBytesFile(int categ, string name, byte[] bytes)
    {
        if (bytes != null)
        {
            // FileMode.Create overwrites any existing file of the same name.
            using (FileStream fsStream = new FileStream(string.Format(@"{0}/{1}", ToPath(categ), name),FileMode.Create,FileAccess.Write))
            {
                fsStream.Write(bytes, 0, bytes.Length);
            }
        }
    }

    public bool IsFileExist(int categ, string name)
    {
        return File.Exists(string.Format(@"{0}/{1}", ToPath(categ), name));
    }

    public string ToPath(int categ)
    {
        switch(categ)
        {
            case EBase:
                return string.Format("{0}", msBasePath);
            case EHead:
                return string.Format("{0}/h", msBasePath);
            case EUpt:
                return string.Format("{0}/upt", msBasePath);
            case ECfg:
                return string.Format("{0}/cfg", msBasePath);
            case EAB:
                return string.Format("{0}/ab", msBasePath);
            // Unknown categories resolve to the base path.
            default:
                return string.Format("{0}", msBasePath);
        }
    }

    void NotifyProgress(int total, int cur)
    {
        if (mProgress != null) mProgress(total, cur);
    }

    void NotifyNeedUpt()
    {
        if (mNeedUpt != null) 
        {
            // True if either the server or the staged version is newer than the installed one:
            // installed 3, staged 5, server 5 gives true. With no handler set, the update begins
            // immediately.
            mNeedUpt(mnSrvVer > mnCurVer || mnUptVer > mnCurVer);
        }
        else
        {
            BeginAllNeed();
        }
    }
}
