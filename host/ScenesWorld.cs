// The village, Newport and the dungeon scenes (with the Generator's MapSetPrefab and its
// placeholder room, corridor and tile prefabs).
using System;
using UnityEngine;

public static partial class Scenes
{
	public static void Village(bool broken)
	{
	}

	public static void Newport()
	{
	}

	public static void Dungeon(eMapType type)
	{
	}
}
