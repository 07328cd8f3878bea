/*
 * Selects where a search looks: by scene or by actor manager.
 */
using UnityEngine;

public enum SearchType
{
	ST_ByScene,
	ST_ByActorMgr,
}
