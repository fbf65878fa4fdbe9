/*
 * Integer codes for condition types, matched against the first value of each condition entry; OR
 * is never assigned, so it is 0 and splits condition groups.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class IScriptCondition
{
	[NonSerialized]
	public static int NEVER = 1;
	
	[NonSerialized]
	public static int ALWAYS = 2;
	
	[NonSerialized]
	public static int SCRIPT_IDLE = 3;
	
	[NonSerialized]
	public static int GET_VAR = 4;
	
	[NonSerialized]
	public static int TIMER_TRIGGERED = 5;

	[NonSerialized]
	public static int LAST_TRIGGER = 6;

	[NonSerialized]
	public static int GET_QUEST = 7;
	
	[NonSerialized]
	public static int OR;
}
