/*
 * Base component that answers condition and event codes ScriptMe doesn't handle itself; the
 * defaults answer false and do nothing.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class IScriptable : MonoBehaviour
{
	public virtual bool onScriptCondition(int[] @params, int scriptNumber)
	{
		return false;
	}
	
	public virtual void onScriptEvent(int[] @params, int scriptNumber)
	{
		
	}
}
