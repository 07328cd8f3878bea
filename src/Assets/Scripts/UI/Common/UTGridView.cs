/*
 * Declares a two-value mode enum and a parameterless callback type that returns nothing.
 */
using UnityEngine;


public enum UTMode
{
	Comm,
	Stop,
}

public delegate void VFunc();
