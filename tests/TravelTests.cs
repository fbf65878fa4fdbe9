// Travel (portals, GotoPlace, scene loads with music) and dungeon levels (a level comes back
// from its kept seed) through the game's own code as the start joins it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TravelTests
{
	/// <summary>Walks into the portal the quest system opened beside the player (tag 9000) and waits for the next scene.</summary>
	internal static void EnterPortal()
	{
		Program.Run(new[] { "wait 60" });
		EntityMain portal = QuestSystem.getQuestSystem().getEntityByTag(9000);
		Assert.NotNull(portal);
		Program.ClickWorld(portal.transform.position + Vector3.up);
		Program.Run(new[] { "wait 420" });
	}

	static GameObject Player()
	{
		return PlayerController.getPlayer();
	}

	static void AssertOnFloor()
	{
		Vector3 pos = Player().transform.position;
		Assert.True(Physics.Raycast(pos + Vector3.up, Vector3.down, 1.5f, 1 << LayerMask.NameToLayer("Terrain")), "no floor under " + pos);
	}

	/// <summary>The generated level: seed, room and corridor tiles where they were placed, creatures spawned.</summary>
	static List<string> Layout()
	{
		Assert.True(Generator.generated);
		Generator gen = Generator.getGenerator();
		Hashtable seeds = (Hashtable)Player().GetComponent<PlayerController>().components.mapsSeeds[QuestSystem.mapType];
		List<string> layout = new List<string> { "seed " + seeds[QuestSystem.mapID] };
		foreach (Transform room in gen.transform.Find("Rooms")) layout.Add(room.name + " " + room.position);
		foreach (Transform tile in gen.transform.Find("Corridors")) layout.Add("corridor " + tile.position);
		layout.Add("enemies " + EntityManager.getManager().GetComponentsInChildren<EnemyBehaviour>(true).Length);
		layout.Add("containers " + EntityManager.getManager().GetComponentsInChildren<ContainerBehaviour>(true).Length);
		return layout;
	}

	[Fact]
	public void PortalsTakeThePlayerToTheCryptAndBackToTheTowns()
	{
		TestSetup.Village();
		Assert.Equal("Village", Application.loadedLevelName);
		// The quest log's portal to the quest's map (Crypt, level 1).
		Program.Run(new[] { "clickgui btnQuestLog", "wait 2", "clickgui Quest1", "wait 2", "clickgui btnQuestPortal", "wait 2", "clickgui btnQuestLog" });
		EnterPortal();
		Assert.Equal("DungeonCrypt", Application.loadedLevelName);
		Assert.Equal(1, QuestSystem.mapType);
		Assert.Equal(1, QuestSystem.mapID);
		Assert.True(Generator.getGenerator().transform.Find("Rooms").childCount > 0);
		Assert.Contains(AudioManager.Get().GetCurrentMusicPlaying(), new[] { MusicLibrary.InGameCryptIntro, MusicLibrary.InGameCryptLoop });
		AssertOnFloor();

		// The quest log's town portal, the first quest selected: the village, beside its arrival point.
		Program.Run(new[] { "clickgui btnQuestLog", "wait 2", "clickgui Quest1", "wait 2", "clickgui btnTownPortal", "wait 2", "clickgui btnQuestLog" });
		EnterPortal();
		Assert.Equal("Village", Application.loadedLevelName);
		Assert.Equal(0, QuestSystem.mapType);
		Assert.Equal(MusicLibrary.InGameVillage, AudioManager.Get().GetCurrentMusicPlaying());
		Assert.True(Vector3.Distance(Player().transform.position, new Vector3(118.5f, 0, 128.7f)) < 3, "at " + Player().transform.position);

		// A town portal with another than the first quest selected leads to Newport (world 6).
		QuestSystem.spawnTownPortal(true);
		EnterPortal();
		Assert.Equal("Newport", Application.loadedLevelName);
		Assert.Equal(6, QuestSystem.mapType);
		Assert.Equal(MusicLibrary.InGameNewPort, AudioManager.Get().GetCurrentMusicPlaying());
		AssertOnFloor();
	}

	/// <summary>A level gained, a point spent and experience go along through the quest log's portal (a scene load once put
	/// back the stats read at the character select).</summary>
	[Fact]
	public void ALevelGainAndASpentPointSurviveAPortal()
	{
		PlayerController pc = TestSetup.Village();
		Player p = pc.components;
		pc.forceLevelUp();
		p.AddExperience(5);
		Program.Run(new[] { "wait 5", "clickgui btnCharacterSheet", "wait 30", "clickgui strPlus", "wait 2", "clickgui btnCharacterSheet", "wait 30" });
		Func<string> stats = () => "level " + p.level + " xp " + p.GetExperience() + " life " + p.GetFinalStats().main.healthMax + " mana " + p.GetFinalStats().main.manaMax
			+ " strength " + p.GetFinalStats().attributes.strength + " points " + p.attributesPointsToAssign;
		string gained = stats();
		Assert.Equal("level 2 xp 105 life 180 mana 25 strength 17 points 2", gained);
		Program.Run(new[] { "clickgui btnQuestLog", "wait 30", "clickgui Quest1", "wait 2", "clickgui btnQuestPortal", "wait 2", "clickgui btnQuestLog" });
		EnterPortal();
		Assert.Equal("DungeonCrypt", Application.loadedLevelName);
		Assert.Equal(gained, stats());
	}

	[Fact]
	public void ADungeonLevelComesBackFromItsKeptSeed()
	{
		TestSetup.Village();
		Assert.Equal("Village", Application.loadedLevelName);
		GotoPlace crypt1 = new GotoPlace { world = 1, level = 1, toRoomId = (int)eRoomType.FIRST_ROOM };
		EntityManager.getManager().GotoPlace(crypt1);
		Program.Run(new[] { "wait 420" });
		List<string> first = Layout();
		Assert.True(first.Count(l => l.StartsWith("room_")) >= 6, string.Join("\n", first));
		AssertOnFloor();

		EntityManager.getManager().GotoPlace(new GotoPlace { world = 0, level = 0, toRoomId = 255, toX = 122, toZ = 120 });
		Program.Run(new[] { "wait 420" });
		Assert.Equal("Village", Application.loadedLevelName);
		EntityManager.getManager().GotoPlace(crypt1);
		Program.Run(new[] { "wait 420" });
		Assert.Equal(first, Layout());

		// Another map of the same world has its own seed and layout.
		EntityManager.getManager().GotoPlace(new GotoPlace { world = 1, level = 2, toRoomId = (int)eRoomType.FIRST_ROOM });
		Program.Run(new[] { "wait 420" });
		Assert.Equal(2, QuestSystem.mapID);
		Assert.NotEqual(first, Layout());
		AssertOnFloor();
	}
}
