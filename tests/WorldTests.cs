// Dungeon generation through the game's own code as the host joins it: the dungeon scene's
// DungeonSelector instantiates the level (MapType + Generator), MapType calls Generator.create()
// once the player and the EntityManager exist, and the creatures spawn some frames later.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests
{
	class Level
	{
		public List<string> rooms = new List<string>(), corridors = new List<string>();
		public List<int[]> roomCells = new List<int[]>();
		public List<int[]> corridorCells = new List<int[]>();
		public int enemies, containers;
	}

	// The minimum of the first scenes: Core with its EntityManager and a knight player whose save
	// holds the seed of Crypt level 1; then the dungeon scene loads additively, as the game loads it.
	static Level Build(int seed)
	{
		Engine.Reset();
		Scenes.Register();
		GameObject core = new GameObject("Core");
		EntityManager manager = Scenes.Add<EntityManager>(core);
		GameObject player = (GameObject)Object.Instantiate(Scenes.PlayerPrefab(PlayerClasses.KNIGHT, 0));
		Hashtable seeds = new Hashtable();
		seeds[1] = seed;
		player.GetComponent<PlayerController>().components.mapsSeeds[(int)eMapType.MAP_CRYPT] = seeds;
		DungeonSelector.SetNextLevel(0);
		Application.LoadLevelAdditive("DungeonCrypt");
		// MapType generates the level once the Generator has started; the creatures come
		// GENERATION_WAITING_TIMES frames later.
		for (int i = 0; i < Generator.GENERATION_WAITING_TIMES + 10 && (Time.frameCount < 3 || !(MapType.initiated && Generator.generated)); i++) Engine.Frame();

		Assert.True(MapType.initiated);
		Assert.True(Generator.generated);
		Generator gen = Generator.getGenerator();
		Level level = new Level();
		foreach (Transform room in gen.transform.Find("Rooms"))
			level.rooms.Add(room.name + " " + room.localPosition + " " + room.localEulerAngles.y);
		foreach (Transform tile in gen.transform.Find("Corridors"))
		{
			level.corridors.Add(tile.localPosition + " " + tile.localEulerAngles.y);
			level.corridorCells.Add(new[] { Mathf.FloorToInt(tile.localPosition.x / 10f), Mathf.FloorToInt(tile.localPosition.z / 10f), 1, 1 });
		}
		for (int d = 0; d < 3; d++)
			foreach (Room r in gen.getRoomsByDifficulty(d))
				if (r.active) level.roomCells.Add(new[] { r.x, r.z, r.width, r.height });
		level.enemies = manager.GetComponentsInChildren<EnemyBehaviour>(true).Length;
		level.containers = manager.GetComponentsInChildren<ContainerBehaviour>(true).Length;
		return level;
	}

	static bool Overlap(int[] a, int[] b)
	{
		return a[0] < b[0] + b[2] && b[0] < a[0] + a[2] && a[1] < b[1] + b[3] && b[1] < a[1] + a[3];
	}

	[Fact]
	public void DungeonLevelIsLaidOutFromItsSeed()
	{
		Level a = Build(4242);
		Assert.True(a.rooms.Count >= 6, "rooms: " + a.rooms.Count);
		Assert.NotEmpty(a.corridors);
		// rooms do not overlap, and no corridor tile lies in a room or on another tile
		for (int i = 0; i < a.roomCells.Count; i++)
			for (int j = i + 1; j < a.roomCells.Count; j++)
				Assert.False(Overlap(a.roomCells[i], a.roomCells[j]), string.Join(",", a.roomCells[i]) + " overlaps " + string.Join(",", a.roomCells[j]));
		foreach (int[] tile in a.corridorCells)
			Assert.DoesNotContain(a.roomCells, r => Overlap(r, tile));
		Assert.Equal(a.corridorCells.Count, a.corridorCells.Select(t => t[0] + "," + t[1]).Distinct().Count());
		Assert.True(a.enemies > 0, "no enemies");
		Assert.True(a.containers > 0, "no containers");
	}
}
