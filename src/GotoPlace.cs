/*
 * Destination record of world, level, room id, x/z coordinates and a tag; toTag defaults to -1.
 */
using System;
using UnityEngine;
[Serializable]
public class GotoPlace
{
	public int world;
	public int level;
	public int toRoomId;
	public float toX, toZ;
	public int toTag;
	
	public GotoPlace() // init defaults
	{	
		this.toTag = -1;
	}
}
