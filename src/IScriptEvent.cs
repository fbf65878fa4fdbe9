/*
 * Integer codes for event types, matched against the first value of each event entry; NOTHING is
 * never assigned, so it is 0 and such entries are skipped.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class IScriptEvent
{
	[NonSerialized]
	public static int PRESERVE_TRIGGER = 1;
	
	[NonSerialized]
	public static int NOTHING;
	
	[NonSerialized]
	public static int CONTINUE_SCRIPT = 2;
	
	[NonSerialized]
	public static int SET_VAR = 3;
	
	[NonSerialized]
	public static int TIMER_SET = 4;
	
	[NonSerialized]
	public static int SET_QUEST = 5;
	
	[NonSerialized]
	public static int INC_VAR = 6;
	
	[NonSerialized]
	public static int DEC_VAR = 7;
}
