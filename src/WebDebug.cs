/*
 * Passes text to the SayHello function of the hosting web page through Application.ExternalCall.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class WebDebug
{
	public static void Log(string what)
	{
		Application.ExternalCall("SayHello", new object[]{what});
	}
}
