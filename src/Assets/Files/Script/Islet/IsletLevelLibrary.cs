/*
 * Holds a single private difficult field, never read or written here.
 */
using IsletNP.Log;
using IsletNP.Finbattle;
using IsletNP.Startbattle;
using UnityEngine;

public class IsletLevelLibrary
{
    private int difficult;
}
