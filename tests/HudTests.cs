// The in-game GUI tree (Scenes.GameGui) on its own: a Core-like prefab instantiated beside a
// minimal player and the managers the HUD reads, driven through the game's own classes.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class HudTests
{
	/// <summary>Managers the HUD calls, a player (30 of 120 health) and the GUI, run for some frames.</summary>
	static PlayerController Setup()
	{
		Engine.Reset();
		Screen.SetSize(1024, 768);
		MiniMap.ReadyForThis = false;
		QuestSystem.mapType = QuestSystem.mapID = 0;
		UInventory.showInventory = false;

		GameObject managers = new GameObject("Managers");
		AudioManager audio = (AudioManager)managers.AddComponent(typeof(AudioManager));
		audio.soundList = Enum.GetValues(typeof(SoundLibrary)).Cast<SoundLibrary>().Select(s => AudioClip.Create(s.ToString(), 4410, 1, 44100, false, false)).ToArray();
		audio.musicList = new WebAudio[0];
		audio.globalSoundVolume = audio.globalMusicVolume = 0.5f;
		managers.AddComponent(typeof(CompanionManager));
		GameObject entities = new GameObject("EntityManager");
		entities.active = false;
		entities.AddComponent(typeof(EntityManager));

		// The player stays inactive: only its data is read.
		GameObject playerGo = new GameObject("Player");
		playerGo.active = false;
		PlayerController pc = (PlayerController)playerGo.AddComponent(typeof(PlayerController));
		playerGo.AddComponent(typeof(EntityMain));
		pc.characterName = "Tester";
		pc.xpNeededPerLevel = new int[] { 0, 100, 300, 600 };
		Player p = new Player();
		PlayerInventory inv = new PlayerInventory();
		inv.weapon = new Weapon[3];
		inv.bagSlots = new Item[18];
		inv.spells = new Spell[] { new Spell() };
		inv.spellIndexesSort = new int[] { 0 };
		inv.initializeQuickbar();
		p.inventory = inv;
		CharStats stats = new CharStats();
		stats.main.health = 30;
		stats.main.healthMax = 120;
		stats.main.mana = 20;
		stats.main.manaMax = 40;
		p.SetOriginStats(stats);
		pc.components = p;
		PlayerController.setPlayer(playerGo);

		GameObject core = Scenes.Prefab("Core");
		Scenes.GameGui(core);
		GameObject clone = (GameObject)UnityEngine.Object.Instantiate(core);
		clone.name = "Core";
		clone.SetActiveRecursively(true);
		for (int i = 0; i < 30; i++) Engine.Frame();
		return pc;
	}

	[Fact]
	public void HealthBarQuickbarAndInventoryButton()
	{
		Setup();
		// SettingsManager puts the window at 900x600, so the GUI draws at scale 1.
		Assert.Equal(900, Screen.width);
		GUIRecord bar = GUI.records.Single(r => r.image != null && r.image.name == "HealthBar");
		Assert.Equal(150f / 4, bar.rect.width, 3);
		Assert.Equal(510f, bar.rect.y, 3);
		Assert.Contains(GUI.records, r => r.kind == "Label" && r.text == "0");

		for (int i = 1; i <= 12; i++)
		{
			UUssableLink link = UnityEngine.Object.FindObjectsOfType(typeof(UUssableLink)).Cast<UUssableLink>().Single(l => l.name == "slot" + i);
			Assert.Equal(i - 1, link.getPosition());
			Assert.True(link.rectum.width > 0);
		}
		Assert.Equal(QuickbarSelect.attackReference, ((UUssableLink)UUssableLink.getLinks()[0]).getReference());

		Program.ClickGui("btnInventory");
		for (int i = 0; i < 30; i++) Engine.Frame();
		Assert.True(UInventory.showInventory);
		Assert.Equal(600f, UInventory.getInstance().rectum.x, 0);
		Assert.Equal(18, UInventory.getInstance().bag.slots.Length);
		// The inventory's first showing brings its tip.
		Assert.Contains(GUI.records, r => r.text == UTipManager.getInstance().tips[0].text);
	}
}
