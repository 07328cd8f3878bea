/*
 * Tracks how often each special instance has been played, keyed by config id. The constructor
 * seeds one zero-count History per SpecialinsInstance config. Incoming history replaces matching
 * entries, AddHistoryTimes counts locally, and GetHistoryTimes reads a count back.
 */
using System.Collections.Generic;
using PVE;
using UnityEngine;

public class SpecialInshisHistoryLibrary {

    private List<GetSpecialInsHis.History> historyList = new List<GetSpecialInsHis.History>();

    public SpecialInshisHistoryLibrary() {
        foreach (KeyValuePair<int, SpecialinsInstanceConfig> config in ConfigMgr.Instance.SpecialinsInstance.configs) {
            GetSpecialInsHis.History history = new GetSpecialInsHis.History();
            history.id = config.Value.id;
            history.times = 0;
            historyList.Add(history);
        }
    }

    /// <summary>
    /// Returns a new array, but its History objects are the same ones the library updates.
    /// </summary>
    public GetSpecialInsHis.History[] HistoryList { get { return historyList.ToArray(); } }

    /// <summary>
    /// 设置特殊副本HistoryList
    /// </summary>
    /// <param name="_history">History.</param>
    public void SetSpecialInshisHistory(GetSpecialInsHis.History _history) {
        if (null == historyList) {
            Debug.LogError("historyList value null");
            return;
        }

        for (int i = 0; i < historyList.Count; i++) {
            if (historyList[i].id == _history.id) {
                // An id that is not in config is ignored. A match stores the caller's object, so
                // later increments change that object too.
                historyList[i] = _history;
            }
        }
    }

    public void AddHistoryTimes(int _id) {
        if (null == historyList) {
            Debug.LogError("historyList value null");
            return;
        }

        for (int i = 0; i < historyList.Count; i++) {
            if (historyList[i].id == _id) {
                historyList[i].times++;
            }
        }
    }

    /// <summary>
    /// 获取特殊副本历史次数
    /// </summary>
    public int GetHistoryTimes(int _id) {
        if (null == historyList) {
            Debug.LogError("historyList value null");
            return 0;
        }

        for (int i = 0; i < historyList.Count; i++) {
            if (historyList[i].id == _id) {
                return historyList[i].times;
            }
        }

        // Unknown ids read as 0, the same as an instance never played.
        return 0;
    }
}
