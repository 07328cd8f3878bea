using UnityEngine;


public enum TreasureType
{
		Gold=1,//Gold beaker
		Sliver,//Sliver beaker
}
