/*
 * Asset kind enum, generic one- and two-argument void callbacks, and a bool predicate over an
 * ActorCamp and an Actor.
 */
using UnityEngine;

public enum RTAssetType               
	{
		RTAT_GO,
		RTAT_Mat,
		RT_UnKnown
	}
	
  public delegate void VFunc1<T>(T arg1);
  public delegate void VFunc2<T,K>(T arg1,K arg2);
  public delegate bool Predicate(ActorCamp attacker,Actor actor);
