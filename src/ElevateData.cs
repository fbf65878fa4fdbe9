/*
 * Bundles left and bottom offsets, corridor and elevation arrays and an elevation value; the
 * copying constructor shares other's two arrays by reference, so changes through one object show
 * in the other.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class ElevateData : object
{
	public int left;

	public int bottom;

	public UnityScript.Lang.Array mapCorridor;

	public UnityScript.Lang.Array mapElevation;

	public int elevation;

	public ElevateData(ElevateData other)
	{
		left = other.left;
		bottom = other.bottom;
		mapCorridor = other.mapCorridor;
		mapElevation = other.mapElevation;
		elevation = other.elevation;
	}

	public ElevateData(int left, int bottom, UnityScript.Lang.Array mapCorridor, UnityScript.Lang.Array mapElevation, int elevation)
	{
		this.left = left;
		this.bottom = bottom;
		this.mapCorridor = mapCorridor;
		this.mapElevation = mapElevation;
		this.elevation = elevation;
	}
}
