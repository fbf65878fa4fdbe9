// The scenes of the game, built in code: the engine's scenes are not written as files, so each
// builder creates only what the game's code of that scene looks up. Art is blank placeholders.
using System;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>Registers a builder for every scene the code loads by name.</summary>
	public static void Register()
	{
		Engine.LevelBuilders["VillageToonSelect"] = VillageToonSelect;
		Engine.LevelBuilders["Village"] = () => Village(false);
		Engine.LevelBuilders["Village_broken"] = () => Village(true);
		Engine.LevelBuilders["Newport"] = Newport;
		Engine.LevelBuilders["DungeonCrypt"] = () => Dungeon(eMapType.MAP_CRYPT);
		Engine.LevelBuilders["DungeonLava"] = () => Dungeon(eMapType.MAP_LAVA);
		Engine.LevelBuilders["DungeonIce"] = () => Dungeon(eMapType.MAP_ICY);
		Engine.LevelBuilders["DungeonSwamp"] = () => Dungeon(eMapType.MAP_SWAMP);
		Engine.LevelBuilders["DungeonScoville"] = () => Dungeon(eMapType.MAP_SCOVILLE);
	}

	/// <summary>A prefab: a source for Instantiate that runs nothing itself.</summary>
	public static GameObject Prefab(string name)
	{
		return Engine.Prefab(new GameObject(name));
	}

	/// <summary>A new child object under parent (at its local origin).</summary>
	public static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		return (T)go.AddComponent(typeof(T));
	}
}
