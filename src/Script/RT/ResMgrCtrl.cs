/*
 * Resource object kinds, timer states, and callbacks for a completed load, which receives a
 * UnityEngine.Object, and for a timer.
 */
using UnityEngine;

public enum ResObjectType
	{
		RT_Texture,
		RT_Asset,
		RT_Bundle,
		RT_UnKnown,
	}
	
  public enum enumTimerState
	{
		GT_Running,
		GT_Pause,
		GT_Death,
	}
	
  public delegate void ResObjectLoadCompleted(Object obj);  
  public delegate void TimerLsn();  //!定时Timer回调
