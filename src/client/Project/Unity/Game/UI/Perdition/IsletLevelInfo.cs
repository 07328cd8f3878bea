/*
 * Current level ID and config first value, shared by every level cell.
 */
using UnityEngine;

public class IsletLevelInfo
{
    public int id;
    public int first;
}
