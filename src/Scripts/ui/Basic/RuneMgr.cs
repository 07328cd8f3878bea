/*
 * Rune equipment slots numbered from Weapon = 1 through Ring = 6.
 */
using UnityEngine;


public enum RunePosition
{
	Weapon = 1,
	Cloth,
	Hat,
	Shoe,
	Necklace,
	Ring
}
