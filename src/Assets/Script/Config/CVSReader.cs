using System.Collections.Generic;
using UnityEngine;

// Reads a config table: the resource update's downloaded file, else a text file in the resources folder; one row a line, columns split by tabs.
public class CVSReader
{
    private List<string[]> mRows = new List<string[]>();

    public void LoadText(string path, int skipRows)
    {
        mRows.Clear();
        // 先取更新下载的配置, 没有再读资源目录
        string text = DDynamicUpt.msInst != null ? DDynamicUpt.msInst.LoadCfgText(path) : null;
        if (text == null)
        {
            int len = path.Length;
            TextAsset asset = Resources.Load(len > 4 && path[len - 4] == '.' ? path.Substring(0, len - 4) : path) as TextAsset;
            if (asset == null)
            {
                Debug.LogError("Config file not found: " + path);
                return;
            }
            text = asset.text;
        }
        string[] lines = text.Split('\n');
        for (int i = skipRows; i < lines.Length; i++)
        {
            string line = lines[i].TrimEnd('\r');
            if (line.Length > 0)
            {
                mRows.Add(line.Split('\t'));
            }
        }
    }

    public int GetRowCount()
    {
        return mRows.Count;
    }

    public string[] GetRow(int index)
    {
        return mRows[index];
    }
}
