/*
 * Plain data holder with one integer array and two integers, no behavior.
 */
using UnityEngine;

public class EquipStrengthenConfig
{
    public int[] exp;
    public int quality;
    public int maxlevel;
}
