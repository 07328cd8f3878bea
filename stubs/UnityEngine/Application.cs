// Stand-in for Unity's Application (platform, paths, LoadLevel/LoadLevelAsync from level files, then OnLevelWasLoaded), AsyncOperation, WWW, Screen and SystemInfo.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static string sPersistent;
        static string sPendingLevel;
        static AsyncOperation sPendingOp;

        public static RuntimePlatform platform
        {
            // Never reports an editor, iPhone or Android platform, unlike Unity, which reports the
            // editor or device it runs on.
            get { return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer; }
        }
        /// <summary>
        /// Always true here; Unity gives false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// Fixed to local network; Unity reports the device's actual connection.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static string dataPath { get { return Path.GetDirectoryName(Resources.Root); } }
        // The folder PlayerPrefs and saved files go to: UNITY_PERSISTENT_DATA_PATH, else ~/.local/share/CardGame (or the OS's local app data).
        public static string persistentDataPath
        {
            get
            {
                if (sPersistent == null)
                    sPersistent = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "CardGame");
                Directory.CreateDirectory(sPersistent);
                return sPersistent;
            }
            set { sPersistent = value; }
        }
        public static bool quitRequested { get; private set; }
        /// <summary>
        /// Only sets quitRequested, whereas Unity's Quit shuts the player down.
        /// </summary>
        public static void Quit() { quitRequested = true; }
        /// <summary>
        /// Logs the URL instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

        // The level names by index, one a line, in Levels/levels.txt under the resources folder.
        internal static string[] levelNames
        {
            get { string f = Path.Combine(Resources.Root, "Levels", "levels.txt"); return File.Exists(f) ? Array.FindAll(Array.ConvertAll(File.ReadAllLines(f), l => l.Trim()), l => l.Length > 0) : new string[0]; }
        }
        public static void LoadLevel(int index) { LoadLevelAsync(index); }
        public static void LoadLevel(string name) { LoadLevelAsync(name); }
        public static AsyncOperation LoadLevelAsync(int index)
        {
            string[] names = levelNames;
            if (index >= 0 && index < names.Length) return LoadLevelAsync(names[index]);
            Debug.LogError("Level " + index + " couldn't be loaded because it is not in Levels/levels.txt");
            return new AsyncOperation { isDone = true, progress = 1f };
        }
        public static AsyncOperation LoadLevelAsync(string name)
        {
            sPendingLevel = name;
            return sPendingOp = new AsyncOperation();
        }

        // At the end of the frame: destroys the objects not kept by DontDestroyOnLoad, builds the level file's objects and sends OnLevelWasLoaded(index).
        internal static void FinishLevelLoad()
        {
            if (sPendingLevel == null) return;
            string name = sPendingLevel; AsyncOperation op = sPendingOp;
            sPendingLevel = null; sPendingOp = null;
            string file = Path.Combine(Resources.Root, "Levels", name + ".level");
            if (!File.Exists(file)) Debug.LogError("Level '" + name + "' couldn't be loaded: no file " + file);
            else
            {
                foreach (GameObject go in GameObject.sScene.ToArray())
                    if (go.transform.parent == null && !go.mKeepOnLoad) go.DestroyNow();
                foreach (GameObject root in PrefabFile.Load(file)) root.EnterScene();
                int index = Array.IndexOf(levelNames, name);
                foreach (GameObject go in GameObject.sScene.ToArray())
                    if (go.activeInHierarchy) go.SendMessage("OnLevelWasLoaded", index, SendMessageOptions.DontRequireReceiver);
            }
            op.progress = 1f; op.isDone = true;
        }
        internal static void ResetLevels() { sPendingLevel = null; sPendingOp = null; quitRequested = false; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    // Reads file:// URLs and local paths from disk at once; http(s):// URLs are fetched by a GET in the background:
    // isDone once answered, then bytes/text, or error (an HTTP error status or a refused connection).
    public class WWW : YieldInstruction, IDisposable
    {
        static readonly System.Net.Http.HttpClient sHttp = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly System.Threading.Tasks.Task mGet;
        public string url { get; private set; }
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return mGet == null || mGet.IsCompleted; } }
        /// <summary>
        /// Only 0 or 1, where Unity's WWW reports partial progress while downloading.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }
        public WWW(string url)
        {
            this.url = url;
            if (url.StartsWith("http://") || url.StartsWith("https://")) { mGet = Get(); return; }
            string path = url.StartsWith("file://") ? url.Substring(7) : url.Contains("://") ? null : url;
            try
            {
                if (path == null) error = "Cannot connect to destination host";
                else bytes = File.ReadAllBytes(path);
            }
            catch (Exception e) { error = e.Message; }
        }
        async System.Threading.Tasks.Task Get()
        {
            try
            {
                using (var res = await sHttp.GetAsync(url).ConfigureAwait(false))
                {
                    if (res.IsSuccessStatusCode) bytes = await res.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    else error = (int)res.StatusCode + " " + res.ReasonPhrase;
                }
            }
            catch (Exception e) { error = e.InnerException != null ? e.InnerException.Message : e.Message; }
        }
        // Frames here don't take real time: a coroutine waiting on the download holds its next frame until it is answered.
        internal void Wait() { if (mGet != null) mGet.Wait(); }
        public void Dispose() { }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable, with fixed 960x640 defaults; in Unity these are read-only and give the real
        /// screen size.
        /// </summary>
        public static int width { get; set; } = 960;
        public static int height { get; set; } = 640;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Built from the machine and user name, unlike Unity's hardware-based identifier.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return Environment.MachineName + "-" + Environment.UserName; } }
    }
}
