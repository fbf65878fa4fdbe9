/*
 * Holds the rooms filed under one AreasMap grid cell, whose cell coordinates are x and z.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Area : object
{
	public int x;

	public int z;

	public UnityScript.Lang.Array rooms;

	public Area()
	{
		rooms = new UnityScript.Lang.Array();
	}

	public virtual void add(Room room)
	{
		rooms.Push(room);
	}
}
