using UnityEngine;

public enum ThiefState
{
		NoBattle=1,//No battle
		Battle,//Now it is battling with thie M
		Captured,//It has been captured
		Fled,//It has fled
}
