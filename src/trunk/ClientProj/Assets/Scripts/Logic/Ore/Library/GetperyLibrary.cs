/*
 * Holds a list of rivals with a chosen index and a counter capped at MaxTimes. Before storing a
 * rival, AddRivals fills its money when its u_id has no OreNpc config, working from its ore config
 * and the elapsed time. Rivals returns the entry at rivalIndex, and SetRivalIndex accepts only
 * indices inside the current list, so the list must be filled first.
 */
using UnityEngine;
using System.Collections.Generic;

public class GetperyLibrary
{

    #region message

    const int MaxTimes = 10;
    /// <summary>
    /// 次数
    /// </summary>
    int times = 0;
    /// <summary>
    /// 敌人当前指数
    /// </summary>
    int rivalIndex = 0;
    /// <summary>
    /// 敌人列表
    /// </summary>
    List<Ore.Getpery.Rivals> rivalsList = new List<Ore.Getpery.Rivals>();


    #endregion message
   

    #region API method
    /// <summary>
	/// Sets the rivalIndex.
    /// 设置敌人指数
	/// </summary>
	public void SetRivalIndex(int _rivalIndex)
	{
		if (_rivalIndex < 0 || _rivalIndex >= rivalsList.Count)
		{
			Debug.LogError("_rivalIndex value error");
			return;
		}
		rivalIndex = _rivalIndex;
	}
	
	/// <summary>
    /// 添加敌人列表
	/// </summary>
	public void AddRivals(Ore.Getpery.Rivals _rivals)
	{
		if (_rivals == null) 
		{
			Debug.LogError("_rivals value null");
			return;
		}

        if (ConfigMgr.Instance.OreNpc.configs.ContainsKey(_rivals.u_id) == false) 
		{
			// Rate = output * force + based, taken over the time from update to now or fin,
			// whichever is earlier. Output 2, force 3 and based 1 give 7 per unit; update 100, now
			// 130 and fin 120 give 20 * 7 = 140.
			OreOreConfig oreConfig = ConfigMgr.Instance.OreOre.configs[_rivals.quality];
			float outputQuickly = oreConfig.output * _rivals.force + oreConfig.based;
			int curTime = RoleManager.msInst.current_time < _rivals.fin ? (int)RoleManager.msInst.current_time : _rivals.fin;
			float total = (curTime - _rivals.update) * outputQuickly;
			_rivals.money = Mathf.RoundToInt(total);
		}
		
		rivalsList.Add(_rivals);
	}
	
	/// <summary>
	/// Adds the rivals.
	/// </summary>
	public void AddRivals(Ore.Getpery.Rivals[] _rivals)
	{
		if (_rivals == null) 
		{
			Debug.LogError("_rivalsList value null");
			return;
		}

		for (int i = 0; i < _rivals.Length; i++) {
			AddRivals(_rivals[i]);
		}
	}
	
	/// <summary>
	/// Sets the times.
	/// </summary>
	public void SetTimes(int _times)
	{
		// Clamped only from above: 12 becomes 10, while negative values are kept.
		if (_times >= MaxTimes) {
			times = MaxTimes;
		}else{
			times = _times;
		}
	}
	
	/// <summary>
	/// Reduces the times.
	/// </summary>
	public void ReduceTimes()
	{
		times -- ;
		if (times <= 0) {
			times = 0;
		}
	}
	
	/// <summary>
	/// Adds the times.
	/// </summary>
	public void AddTimes()
	{
		times ++ ;
		if (times >= MaxTimes) {
			times = MaxTimes;
		}
	}
	
	/// <summary>
    /// 清空敌人列表
	/// </summary>
	public void ClearAll()
	{
		// Leaves rivalIndex and times as they were, so Rivals needs the list refilled past
		// rivalIndex.
		rivalsList.Clear();
	}
	#endregion API method

	#region API property
	/// <summary>
	/// Gets the times.
	/// </summary>
	public int Times
	{
		get
		{
			return times;
		}
	}

    public Ore.Getpery.Rivals Rivals
    {
        get
        {
            return rivalsList[rivalIndex];
        }
    }


    /// <summary>
    /// 敌人列表
    /// </summary>
    public Ore.Getpery.Rivals[] RivalsList
    {
        get
        {
            return rivalsList.ToArray();
        }
    }

    #endregion API property
}
