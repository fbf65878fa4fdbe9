// The village, Newport and the dungeon scenes (with the Generator's MapSetPrefab and its
// placeholder room, corridor and tile prefabs).
using System;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The scene's root: the game destroys "LocalAssets" (with everything under it) before it loads
	/// the next scene additively, so each scene builds its objects under it.
	/// </summary>
	static GameObject LocalAssets()
	{
		GameObject root = new GameObject("LocalAssets");
		// The parent of the scene's scripts; the debug build shows its "Disable Scripts" button.
		Add<DebugScriptDisabler>(root).showDisablerButton = GameController.Get() != null && GameController.Get().debugMode;
		return root;
	}

	/// <summary>Flat ground: a box on the Terrain layer whose top is y = 0.</summary>
	static GameObject Ground(GameObject parent, Vector3 center, float size)
	{
		GameObject ground = Child(parent, "Ground");
		ground.layer = Layer("Terrain");
		ground.transform.position = center;
		BoxCollider box = Add<BoxCollider>(ground);
		box.size = new Vector3(size, 1, size);
		box.center = new Vector3(0, -0.5f, 0);
		return ground;
	}

	/// <summary>
	/// The map's MapType, made as a prefab and instantiated so that its Awake sees mapType and level
	/// (it sets QuestSystem's map and restarts the quest system after a character was chosen).
	/// </summary>
	static GameObject MapTypePrefab(eMapType type, int level)
	{
		return Cached("MapType" + type + level, () =>
		{
			GameObject go = Prefab("MapType");
			MapType mt = Add<MapType>(go);
			mt.mapType = type;
			mt.level = level;
			return go;
		});
	}

	static GameObject Place(GameObject prefab, GameObject parent, Vector3 pos, float yaw)
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab, pos, Quaternion.Euler(0, yaw, 0));
		go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>The town: ground, spawn point, map type, the townspeople and the two merchants.</summary>
	static void Town(eMapType type, int level, Vector3 center)
	{
		GameObject root = LocalAssets();
		Ground(root, center, 300);
		GameObject spawn = Child(root, "PlayerSpawnPos");
		spawn.transform.position = center;
		Add<PlayerSpawnPos>(spawn);
		Place(MapTypePrefab(type, level), root, Vector3.zero, 0);
		GameObject npcs = Child(root, "NPCs");
		Place(NpcPrefab("ArmorStoreKeeper", EntityTypes.NEUTRAL_NPC_SUBSUBTYPE_ARMOR_STORE_KEEPER, "Fine armour here!", "Nothing stops a blade like good steel."), npcs, center + new Vector3(-8, 0, 6), 150);
		Place(NpcPrefab("MagicStoreKeeper", EntityTypes.NEUTRAL_NPC_SUBSUBTYPE_MAGIC_STORE_KEEPER, "Potions! Scrolls!", "Magic for every purse."), npcs, center + new Vector3(8, 0, 6), 210);
		if (type == eMapType.MAP_VILLAGE)
		{
			Ending(root, center);
			Place(NpcPrefab("Bard", EntityTypes.NEUTRAL_NPC_SUBSUBTYPE_BARD, "La la la...", "Have you heard the one about the goblin king?"), npcs, center + new Vector3(0, 0, 12), 180);
			Place(NpcPrefab("LordGraytail", EntityTypes.NEUTRAL_NPC_SUBSUBTYPE_LORD_GRAYTAIL, "The village needs a hero.", "Speak to me when you are ready."), npcs, center + new Vector3(-4, 0, 16), 180);
		}
		else
			Place(NpcPrefab("Wife", EntityTypes.NEUTRAL_NPC_SUBSUBTYPE_WIFE, "Welcome to Newport!", "The sea breeze is lovely today."), npcs, center + new Vector3(0, 0, 12), 180);
	}

	/// <summary>
	/// The ending the last quest event plays in the village (EndingManager hides it at start): its
	/// terrain, cameras, characters, props and the credits as three text meshes, which scroll up from
	/// 26.5 and leave for the character select at 28.
	/// </summary>
	static void Ending(GameObject root, Vector3 center)
	{
		GameObject go = Child(root, "Ending");
		go.transform.position = center;
		EndingManager ending = Add<EndingManager>(go);
		ending.terrain = Child(go, "EndingTerrain");
		ending.background = Child(go, "EndingBackground");
		ending.character = Child(go, "EndingCharacter");
		ending.props = Child(go, "EndingProps");
		ending.particleSystems = Child(go, "EndingParticles");
		ending.lights = Child(go, "EndingLights");
		ending.collisions = Child(go, "Collisions");
		ending.falsePlayers = Child(go, "FalsePlayers");
		ending.oldProps = Child(go, "OldProps");
		ending.cameraEndingTransition = Child(go, "CameraEndingTransition");
		Add<Camera>(ending.cameraEndingTransition);
		ending.cameraEnding = Child(go, "CameraEnding");
		ending.cameraEnding.transform.localPosition = new Vector3(0, 6, -12);
		Add<Camera>(ending.cameraEnding);
		Add<EndingCamera>(ending.cameraEnding).endingManager = ending;
		Add<EndingCameraKeys>(ending.cameraEnding);
		// Off until the ending (as EndingManager.Start leaves them), so neither is taken for the main camera.
		ending.cameraEndingTransition.active = ending.cameraEnding.active = false;
		ending.creditsGroup = Child(go, "Credits");
		ending.creditsGroup.transform.localPosition = new Vector3(0, 26.5f, 0);
		ending.creditsLeftColumnMesh = Add<TextMesh>(Child(ending.creditsGroup, "CreditsLeft"));
		ending.creditsRightColumnMesh = Add<TextMesh>(Child(ending.creditsGroup, "CreditsRight"));
		ending.creditsBottomMesh = Add<TextMesh>(Child(ending.creditsGroup, "CreditsBottom"));
	}

	public static void Village(bool broken)
	{
		// World 0: the village (level 0) and the broken village (level 1), as QuestSystem names them.
		Town(eMapType.MAP_VILLAGE, broken ? 1 : 0, new Vector3(120, 0, 120));
	}

	public static void Newport()
	{
		Town(eMapType.MAP_NEWPORT, 0, new Vector3(120, 0, 120));
	}

	/// <summary>
	/// A dungeon world: a DungeonSelector whose ten levels are level prefabs (MapType of that world
	/// and level, the Generator with its MapSetPrefab); the selected level builds itself once the
	/// player and the EntityManager exist.
	/// </summary>
	public static void Dungeon(eMapType type)
	{
		GameObject root = LocalAssets();
		DungeonSelector selector = Add<DungeonSelector>(Child(root, "DungeonSelector"));
		selector.levels = new GameObject[10];
		for (int i = 0; i < selector.levels.Length; i++) selector.levels[i] = DungeonLevelPrefab(type, i + 1);
	}

	/// <summary>One dungeon level: its MapType and the Generator, bigger and harder with the level.</summary>
	public static GameObject DungeonLevelPrefab(eMapType type, int level)
	{
		return Cached("DungeonLevel" + type + level, () =>
		{
			GameObject go = Prefab("Level" + level);
			MapType mt = Add<MapType>(go);
			mt.mapType = type;
			mt.level = level;
			GameObject genGo = Child(go, "Generator");
			Generator gen = Add<Generator>(genGo);
			gen.roomsMainCount = 6 + level / 4;
			gen.roomsAdditionalCount = 4 + level / 3;
			gen.corridorMinSize = 1;
			gen.corridorMaxSize = 3;
			gen.corridorPercentage = 50;
			gen.elevateOne = 2;
			gen.elevateTwo = 1;
			gen.tendency = eSide.TOP_RIGHT;
			gen.useProps = true;
			MapSetPrefab set = Add<MapSetPrefab>(genGo);
			set.tileset = new[] { TileSet(type) };
			set.rooms = new[]
			{
				new RoomPrefabInfo { chance = 3, room = MakeRoom(type, 2, 2, eSide.TOP, eSide.RIGHT, eSide.BOTTOM, eSide.LEFT) },
				new RoomPrefabInfo { chance = 2, room = MakeRoom(type, 3, 2, eSide.TOP, eSide.RIGHT, eSide.LEFT) },
				new RoomPrefabInfo { chance = 2, room = MakeRoom(type, 2, 3, eSide.RIGHT, eSide.BOTTOM, eSide.LEFT) },
				new RoomPrefabInfo { chance = 1, room = MakeRoom(type, 3, 3, eSide.TOP, eSide.RIGHT, eSide.BOTTOM, eSide.LEFT) },
			};
			set.diffNumber = DiffNumberPrefab();
			GameObject[] enemies = WorldEnemies(type);
			set.difficultySets = new[]
			{
				new DifficultySet { mapPercentage = 30, enemiesCount = 4 + level, enemies = new[] { enemies[0] } },
				new DifficultySet { mapPercentage = 40, enemiesCount = 6 + level, enemies = new[] { enemies[0], enemies[1] } },
				new DifficultySet { mapPercentage = 30, enemiesCount = 6 + level, enemies = new[] { enemies[1], enemies[2] } },
			};
			// Level 1, the floor that the quest log's portal and the world map open, holds the world's boss: a
			// fourth band the end of the main path (and the leaves of the third band) are raised to, with one
			// creature.
			if (level == 1)
				set.difficultySets = new[] { set.difficultySets[0], set.difficultySets[1], set.difficultySets[2], new DifficultySet { mapPercentage = 0, enemiesCount = 1, enemies = new[] { WorldBoss(type) } } };
			GameObject chest = ContainerPrefab(true), barrel = ContainerPrefab(false);
			set.containerSets = new[]
			{
				new ContainersSet { containersCount = 2, containers = new[] { barrel, barrel, chest } },
				new ContainersSet { containersCount = 3, containers = new[] { barrel, chest } },
				new ContainersSet { containersCount = 3, containers = new[] { barrel, chest, chest } },
			};
			return go;
		});
	}

	/// <summary>A floor part: a Terrain box of w by d cells (10 units each) whose top is the part's origin,
	/// in the art's frame (the Generator turns these parts 270 degrees about x, so local z is up and
	/// local -y is the grid's +z), with its walls (wall_col: a box 2 high on each cell's edge that no
	/// door opens).</summary>
	static GameObject FloorPart(GameObject parent, string name, int w, int d, params DoorInfo[] doors)
	{
		GameObject floor = Child(parent, name);
		floor.layer = Layer("Terrain");
		BoxCollider box = Add<BoxCollider>(floor);
		box.size = new Vector3(w * 10, d * 10, 1);
		box.center = new Vector3(0, 0, -0.5f);
		Add<MeshFilter>(floor).mesh = new Mesh();
		Add<MeshRenderer>(floor);
		GameObject wall = Child(floor, "wall_col");
		Add<MeshRenderer>(wall).enabled = false;
		foreach (eSide side in new[] { eSide.TOP, eSide.RIGHT, eSide.BOTTOM, eSide.LEFT })
		{
			bool across = side == eSide.TOP || side == eSide.BOTTOM;
			int cells = across ? w : d;
			for (int k = 0; k < cells; k++)
				if (!Array.Exists(doors, door => door.side == side && (across ? door.x : door.z) == k))
				{
					box = Add<BoxCollider>(wall);
					float along = k * 10 + 5 - cells * 5, edge = (side == eSide.TOP || side == eSide.LEFT ? -5 : 5) * (across ? d : w);
					box.center = across ? new Vector3(along, edge, 1) : new Vector3(edge, -along, 1);
					box.size = across ? new Vector3(10, 1, 2) : new Vector3(1, 10, 2);
				}
		}
		return floor;
	}

	/// <summary>The pillar parts under a raised floor of w by d cells (elevation 1: bottom, from the
	/// ground to 5; 2: bottom and top, from 5 to 10), solid boxes.</summary>
	static void ElevationParts(GameObject parent, int w, int d)
	{
		foreach (string name in new[] { "bottom", "top" })
		{
			GameObject part = Child(parent, name);
			Add<MeshRenderer>(part);
			BoxCollider box = Add<BoxCollider>(part);
			box.size = new Vector3(w * 10, d * 10, 5);
			box.center = new Vector3(0, 0, name == "top" ? 7.5f : 2.5f);
		}
	}

	/// <summary>
	/// The corridor tiles by TileID: end, straight, cross, T, L (floor parts; unturned, as the
	/// Generator's table of turns has them, open at the bottom; top and bottom; all sides; right,
	/// bottom and left; right and bottom), then the two ramps (whole tiles: from ground to elevation 1,
	/// and from 1 to 2), each 10 by 10. A ramp lies as the straight tile and rises toward its +z: the
	/// Generator turns it toward the higher neighbour.
	/// </summary>
	static TileSetPrefab TileSet(eMapType type)
	{
		return (TileSetPrefab)Cached("TileSet" + type, () =>
		{
			GameObject go = Prefab("TileSet" + type);
			TileSetPrefab set = Add<TileSetPrefab>(go);
			string[] names = { "End", "Straight", "Cross", "T", "L", "Ramp01", "Ramp12" };
			eSide[][] open = { new[] { eSide.BOTTOM }, new[] { eSide.TOP, eSide.BOTTOM }, new[] { eSide.TOP, eSide.RIGHT, eSide.BOTTOM, eSide.LEFT },
				new[] { eSide.RIGHT, eSide.BOTTOM, eSide.LEFT }, new[] { eSide.RIGHT, eSide.BOTTOM } };
			set.tiles = new CorridorPrefab[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				GameObject tile = Prefab("Tile" + names[i] + type);
				set.tiles[i] = Add<CorridorPrefab>(tile);
				if (i < 5)
				{
					ElevationParts(tile, 1, 1);
					FloorPart(tile, "floor", 1, 1, Array.ConvertAll(open[i], s => new DoorInfo { side = s }));
					continue;
				}
				// A ramp rises 5 over its 10 along local z: from 0 to 5 (first) or from 5 to 10 (second),
				// with a wall 2 high along each side.
				GameObject ramp = Child(tile, "floor"), wall = Child(ramp, "wall_col");
				ramp.layer = Layer("Terrain");
				ramp.transform.localPosition = new Vector3(0, (i - 5) * 5 + 2.5f, 0);
				ramp.transform.localEulerAngles = new Vector3(-Mathf.Atan2(5, 10) * Mathf.Rad2Deg, 0, 0);
				BoxCollider box = Add<BoxCollider>(ramp);
				box.size = new Vector3(10, 1, Mathf.Sqrt(125));
				box.center = new Vector3(0, -0.5f, 0);
				wall.layer = Layer("CameraCollider");
				foreach (float x in new[] { -5f, 5f })
				{
					box = Add<BoxCollider>(wall);
					box.center = new Vector3(x, 1, 0);
					box.size = new Vector3(1, 2, Mathf.Sqrt(125));
				}
				Add<MeshRenderer>(Child(tile, "bottom"));
			}
			return go;
		}).GetComponent(typeof(TileSetPrefab));
	}

	/// <summary>
	/// A room of w by h cells with a door in the middle of each given side, its floor parts and
	/// the areas where enemies (two halves), containers (a corner) and portals (the centre) appear;
	/// areas sit at local y 10 (the room's floor) with their x/z scale as their size.
	/// </summary>
	static GameObject MakeRoom(eMapType type, int w, int h, params eSide[] sides)
	{
		return Cached("Room" + type + w + "x" + h + sides.Length, () =>
		{
			GameObject go = Prefab("Room" + w + "x" + h);
			RoomPrefab room = Add<RoomPrefab>(go);
			room.width = w;
			room.height = h;
			room.doors = Array.ConvertAll(sides, s => new DoorInfo
			{
				side = s,
				x = s == eSide.LEFT ? 0 : s == eSide.RIGHT ? w - 1 : w / 2,
				z = s == eSide.BOTTOM ? 0 : s == eSide.TOP ? h - 1 : h / 2,
			});
			ElevationParts(go, w, h);
			FloorPart(go, "floor", w, h, room.doors);
			float ax = w * 10 - 4, az = h * 10 - 4;
			Area<AreaScript>(go, "EnemyArea1", new Vector3(-ax / 4, 10, 0), ax / 2 - 1, az);
			Area<AreaScript>(go, "EnemyArea2", new Vector3(ax / 4, 10, 0), ax / 2 - 1, az);
			Area<ContainerAreaScript>(go, "ContainerArea", new Vector3(-ax / 2 + 2, 10, az / 2 - 2), 4, 4);
			Area<TelepAreaScript>(go, "TelepArea", new Vector3(0, 10, 0), 4, 4);
			return go;
		});
	}

	static void Area<T>(GameObject room, string name, Vector3 pos, float sx, float sz) where T : AreaScript
	{
		GameObject area = Child(room, name);
		area.transform.localPosition = pos;
		area.transform.localScale = new Vector3(sx, 1, sz);
		Add<T>(area);
	}

	/// <summary>The room difficulty label: its children carry a TextMesh (with a renderer the Generator shows or hides).</summary>
	static GameObject DiffNumberPrefab()
	{
		return Cached("DiffNumber", () =>
		{
			GameObject go = Prefab("DiffNumber");
			GameObject text = Child(go, "Text");
			text.transform.localPosition = new Vector3(0, 12, 0);
			Add<TextMesh>(text);
			Add<MeshRenderer>(text);
			return go;
		});
	}
}

/// <summary>
/// Stands in for the ending camera's animation, whose keys set EndingCamera's flags (the engine
/// stand-in animates no curves): old props off at 1 s, fade off at 2 s, credits at 4 s.
/// </summary>
public class EndingCameraKeys : MonoBehaviour
{
	float time;

	public void Update()
	{
		time += Time.deltaTime;
		EndingCamera keys = (EndingCamera)GetComponent(typeof(EndingCamera));
		keys.removeOldResources = time >= 1f;
		keys.fadeOff = time >= 2f;
		keys.startCredits = time >= 4f;
	}
}
