/*
 * Holds the mall's top toggle group and the MallGoodType tab values.
 */
using UnityEngine;

public enum MallGoodType
{
	MG_HERO	= 0,
	MG_SHOP	= 1,
	MG_GIFT	= 2,
	max,
}

public class MallTopUi  : MonoBehaviour
{
	public tk2dUIToggleButtonGroup tglGrpType;
}
