/*
 * Empty component; its Start and Update do nothing.
 */
using UnityEngine;

public class TreasurePageItemUi : MonoBehaviour
{
	void Start ()
	{
	}

	void Update ()
	{
	}


}
