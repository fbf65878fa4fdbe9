// The prefabs of the game's entities: players (by class and sex), companions, NPCs, merchants,
// enemies, bosses, containers, portals and dropped items.
using System;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The player's prefab of that class and sex (0 male, 1 female), made once and kept.</summary>
	public static GameObject PlayerPrefab(PlayerClasses playerClass, int sex)
	{
		return Prefab("Player" + playerClass + sex);
	}
}
