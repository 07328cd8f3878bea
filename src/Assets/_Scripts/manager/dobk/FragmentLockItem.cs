using UnityEngine;


// class will save for lock 
public class FragmentLockItem
{
	/// <summary>
	/// endTime and lastTime are uint, so subtracting past zero wraps around.
	/// </summary>
	public uint		endTime;		//still locking before this time
	public uint		lastTime;		//locking length last time
	public int		id;
	
}
