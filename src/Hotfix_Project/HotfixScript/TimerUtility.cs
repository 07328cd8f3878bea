/*
 * Fires registered callbacks when the role's server-synced clock matches a day, hour, minute and
 * second pattern, checked every frame in Update. A dayOfMonth or dayOfWeek of -1 means any day,
 * and dayOfMonth takes precedence when both are set. Each timer stores the RoleManager
 * current_time value at which it last fired, so it fires at most once per value. When the app
 * resumes from pause after role info has loaded, timers with updateTime set whose trigger time of
 * day fell between the pause and now are fired once to catch up.
 */
using UnityEngine;



using System;
using System.Collections.Generic;


public class TimerData
{
	public int dayOfMonth;
	public int dayOfWeek;
	public int hour;
	public int minute;
	public int second;
	/// <summary>
	/// Callback run when the timer matches; a null callback only updates the stamp.
	/// </summary>
	public TimerLsn lsn;
	/// <summary>
	/// current_time value at the last firing; starts at 0.
	/// </summary>
	public uint dateTime;
	public bool updateTime;
}



public class TimerUtility : MonoBehaviour {
	
	public static TimerUtility msInst = null;
	public List<TimerData> TimerDataList= new List<TimerData>();    

	/// <summary>
	/// Role clock at the moment of pausing, compared against on resume.
	/// </summary>
	private DateTime pauseTime;
	
	/// <summary>
	/// Set by the first role-info event; pause catch-up is skipped until then.
	/// </summary>
	private bool loadRoleInfoEnd = false;
	private bool isTimeOut = true;

		
	void Awake() 
	{
		msInst = this;	
		// Events.msInst must already exist when this Awake runs.
		Events.msInst.AddEventListener(enumGameEvent.GE_ROLE_INFO, OnRoleInfo_Callback, this);
	}
	
	/// <summary>
	/// Duplicates are allowed. Examples: (-1,-1,0,0,0,f) fires daily at midnight; (-1,1,12,0,0,f)
	/// fires Mondays at 12:00:00, since dayOfWeek counts from Sunday as 0.
	/// </summary>
	public void AddTimer( int dayOfMonth, int dayOfWeek, int hour, int minute, int second, TimerLsn lsn, bool _updateTime = true)
	{
		TimerData timer = new TimerData();
		timer.dayOfWeek = dayOfWeek;
		timer.dayOfMonth = dayOfMonth;
		timer.hour = hour;
		timer.minute = minute;
		timer.second = second;
		timer.updateTime = _updateTime; //是否切换后刷新时间
		timer.lsn = lsn;
		TimerDataList.Add(timer);
	}
	/// <summary>
	/// 移除一个定时任务
	/// </summary>
	public void RemoveTimer(TimerLsn lsn)
	{
		// Removes only the first timer with an equal delegate; the break ends the foreach before
		// it would resume over the modified list.
		foreach (TimerData data in TimerDataList)
		{
			if (data.lsn == lsn)
			{
				TimerDataList.Remove(data);
				break;
			}
		}
	}

	private DateTime mDateTime;
	
	private void OnRoleInfo_Callback(object msg)
	{
		loadRoleInfoEnd = true;
	}
	
	void OnApplicationPause (bool _pauseStatus)
	{
		if( !loadRoleInfoEnd )
			return ;
		
		if( RoleManager.msInst == null || RoleManager.msInst.RoleInfo == null)
			return;
		
		TimerData data = null;
		DateTime toDateTime = RoleManager.msInst.NowRealDateTime;

		// Pausing only records the time; timers are evaluated on resume.
		if( _pauseStatus )
		{
			pauseTime = toDateTime;
		}
		else
		{
			for (int i = 0; i < TimerDataList.Count; i++)
			{
				data = TimerDataList [i];
				
				// Timers registered with updateTime false are never caught up.
				if( data.updateTime == false ) continue ;
				
				if (data.dayOfMonth != -1)
				{
					if( toDateTime.Day != data.dayOfMonth )  continue ;
				}
				else if( data.dayOfWeek != -1 )
				{
					if ((Int32)toDateTime.DayOfWeek != ((int)DayOfWeek.Sunday) + data.dayOfWeek)
						 continue ;
				}
				
				// Only today's trigger time is built, so a trigger that fell on an earlier day
				// during the pause is not replayed.
				DateTime onTime 	= new DateTime(toDateTime.Year, toDateTime.Month, toDateTime.Day, data.hour, data.minute, data.second);
				
				// Fires when the trigger lies after the pause and before now, e.g. paused 08:00,
				// resumed 10:00, trigger 09:00 fires.
				if (onTime.Subtract(pauseTime).TotalSeconds > 0)
				{
					if (toDateTime.Subtract(onTime).TotalSeconds > 0)
					{
						// Skips a timer that already fired at the same current_time value.
						if (data.dateTime != RoleManager.msInst.current_time)
						{
							if( data.lsn != null )
							{
								data.lsn();
							}
							data.dateTime = RoleManager.msInst.current_time;
						}
					}
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
		// Nothing fires until role info exists, because the clock comes from RoleManager.
		if( RoleManager.msInst == null || RoleManager.msInst.RoleInfo == null)
			return;
		
		mDateTime = RoleManager.msInst.NowRealDateTime;
		
		TimerData data = null;
		for (int i = 0; i < TimerDataList.Count; i++)
		{
			data = TimerDataList[i];
			
			isTimeOut = true;
			
			if (data.dayOfMonth != -1)
			{
				if( mDateTime.Day != data.dayOfMonth )
				    isTimeOut = false;
			}
			else if (data.dayOfWeek != -1)
			{
				if ((Int32)mDateTime.DayOfWeek != ((int)DayOfWeek.Sunday) + data.dayOfWeek)
						isTimeOut = false;
			}
			
			// The match is on the exact second, so the callback runs only if some frame's clock
			// reading lands in that second.
			if( mDateTime.Hour != data.hour || mDateTime.Minute != data.minute || mDateTime.Second != data.second)
					isTimeOut = false;
			
			// 时间秒之间只能触发一次
			if (isTimeOut && data.dateTime != RoleManager.msInst.current_time)
			{
				if( data.lsn != null )
				{
					data.lsn();
				}
				data.dateTime = RoleManager.msInst.current_time;
			}
		}
	}
}
