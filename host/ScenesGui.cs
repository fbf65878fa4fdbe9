// The game's GUI tree (the UGUI root with the HUD, sheets, shop, quest log, map, settings and quickbar).
using System;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>Builds the in-game GUI under parent and returns its UGUI root object.</summary>
	public static GameObject GameGui(GameObject parent)
	{
		return Child(parent, "UGUI");
	}
}
