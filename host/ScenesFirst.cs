// The first scene (what the engine loads at start) and the character select scene.
using System;
using System.IO;
using UnityEngine;

public static partial class Scenes
{
	public static void FirstScene(string root)
	{
	}

	public static void VillageToonSelect()
	{
	}
}
