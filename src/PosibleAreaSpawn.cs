/*
 * Serializable record linking an AreaScript to a float left value, with a new empty untyped array
 * created for each instance.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

[Serializable]
public class PosibleAreaSpawn {
	public AreaScript @ref;
	public float left;
	public UnityScript.Lang.Array array;
	public PosibleAreaSpawn(AreaScript @ref,float left) {
		this.@ref = @ref;
		this.left = left;
		array = new UnityScript.Lang.Array();
	}
}
