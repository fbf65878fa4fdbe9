// Saves, achievements and the game report through the game's own save path: Persistenciator writes the character with
// Player.savePlayer, DropSystemScript.writeItems and IOSARLANGA, the page stand-in keeps it in the
// saves folder, and a second start of the host reads it back for the roster and Play.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveTests
{
	/// <summary>A start of the host on that saves folder, up to the character select.</summary>
	static void Start(string saves)
	{
		TestSetup.Start(saves);
		Program.Run(new[] { "wait 450" });
	}

	/// <summary>Creates a character on the creation screen (the first one after the welcome) and enters the Village.</summary>
	static PlayerController Create(string classButton, string name)
	{
		Program.Run(new[] { "clickgui btnWellcomeOk", "clickgui btnNewToon", "clickgui " + classButton, "clickgui newNameLabel", "type \b\b\b\b" + name, "clickgui btnCreate", "wait 300" });
		Assert.Equal("Village", Application.loadedLevelName);
		return PlayerController.getPlayer().GetComponent<PlayerController>();
	}

	/// <summary>Settings, Exit, yes: the game saves and goes back to the character select.</summary>
	static void ExitToCharacterSelect()
	{
		Program.Run(new[] { "clickgui PauseButton", "wait 30", "clickgui ExitButton", "wait 2", "clickgui btnExitYes", "wait 300" });
		Assert.Equal("VillageToonSelect", Application.loadedLevelName);
	}

	static string[] Roster()
	{
		return ToonGUI.getInstance().characters.Cast<GameObject>().Select(c => c.GetComponent<PlayerController>().characterName).ToArray();
	}

	/// <summary>What the save holds of the character and the account, the play time apart.</summary>
	static List<string> Saved(PlayerController pc)
	{
		Player p = pc.components;
		var s = new List<string> { "level " + p.level, "xp " + p.GetExperience(), "gold " + p.gold, "points " + p.attributesPointsToAssign + "/" + p.spellsPointsToAssign,
			"strength " + p.GetOriginStats().attributes.strength, "tutorials " + Persistenciator.getInstance().getTutorials() };
		foreach (ItemSlot slot in p.inventory.getItemSlots())
		{
			Equipment e = slot.item as Equipment;
			s.Add("item " + slot.location + slot.position + " " + slot.item.getType() + " " + slot.item.title + " (" + slot.item.typeTitle + ") icon " + slot.item.iconID + " value " + slot.item.value
				+ (e == null ? "" : " req " + e.requirementLevel + " mods " + string.Join(",", e.modifiers.Select(m => m.modifierType + ":" + m.points + "/" + m.chances))));
		}
		s.AddRange(p.inventory.spells.Select((sp, i) => "spell " + i + " level " + sp.level));
		s.AddRange(UUssableLink.getLinks().Cast<UUssableLink>().Select(l => "quickbar " + l.getPosition() + " " + (l.getReference() == null ? "" : l.getReference().title)));
		s.AddRange(UTipManager.getInstance().tips.Select((t, i) => "tip " + i + " " + t.shown));
		AchievementsRecord record = AchievementController.GetInstance().GetRecord();
		s.AddRange(typeof(AchievementsRecord).GetFields().Where(f => f.FieldType != typeof(float)).Select(f => "achievement " + f.Name + " " + f.GetValue(record)));
		s.AddRange(typeof(GameReport).GetFields().Where(f => f.FieldType == typeof(int) && f.Name != "timeInGame").Select(f => "report " + f.Name + " " + f.GetValue(pc.gameReport)));
		return s;
	}

	[Fact]
	public void PlayedCharacterIsSavedLoadedAgainAndDeleted()
	{
		string saves = TestSetup.Saves();
		Start(saves);
		PlayerController pc = Create("btnKnight", "Hero");
		// Play: gold, a level (with its points spent), a generated staff with its quality and
		// modifiers and a scroll picked up into the bag, a raised spell placed on the quickbar.
		pc.giveGold(250);
		pc.forceLevelUp();
		Program.Run(new[] { "wait 5", "clickgui btnCharacterSheet", "wait 30", "clickgui strPlus", "clickgui btnCharacterSheet", "wait 30" });
		GameObject staff;
		// A staff with modifiers (how many it gets is drawn at random).
		do staff = DropSystemScript.getDropSystem().getItem(1, 1, pc.components.mainAttributesType);
		while (((Equipment)staff.GetComponent<ItemBehaviour>().item).modifiers.Length == 0);
		GameObject scroll = DropSystemScript.getDropSystem().getItem(48, 0, pc.components.mainAttributesType);
		staff.active = scroll.active = true;
		Program.Run(new[] { "wait 5" });
		pc.GetComponent<EntityMain>().PickupItem(staff);
		pc.GetComponent<EntityMain>().PickupItem(scroll);
		pc.components.inventory.IncreaseSpellLevel(1);
		((UUssableLink)UUssableLink.getLinks()[4]).setReference(pc.components.inventory.spells[1]);
		QuestSystem.tutorialTipCombat = true;
		Program.Run(new[] { "wait 5" });
		Assert.Equal(2, pc.components.level);
		Assert.Contains(pc.components.inventory.getItemSlots(), s => s.item.itemID == 1 && ((Equipment)s.item).modifiers.Length > 0);
		Assert.Contains(pc.components.inventory.getItemSlots(), s => s.item.getType() == UssableTypes.SCROLL);
		List<string> played = Saved(pc);
		int time = pc.gameReport.timeInGame;
		ExitToCharacterSelect();
		Assert.True(File.Exists(System.IO.Path.Combine(saves, "1.txt")));

		// A second start on the same folder: the roster lists the character, Play loads it.
		Start(saves);
		Assert.Equal(new[] { "Hero" }, Roster());
		Program.Run(new[] { "clickgui Play", "wait 300" });
		Assert.Equal("Village", Application.loadedLevelName);
		pc = PlayerController.getPlayer().GetComponent<PlayerController>();
		Assert.Equal("Hero", pc.characterName);
		Assert.Equal(played, Saved(pc));
		Assert.InRange(pc.gameReport.timeInGame, time, time + 20000);

		// Delete with confirmation: gone from the roster and the folder; the next start finds an
		// empty roster and opens the creation screen.
		ExitToCharacterSelect();
		Program.Run(new[] { "clickgui btnDelete", "wait 2", "clickgui btnDeleteYes", "wait 30" });
		Assert.DoesNotContain("Hero", Roster());
		Assert.False(File.Exists(System.IO.Path.Combine(saves, "1.txt")));
		Assert.DoesNotContain("Exception", TestSetup.Output(() => Start(saves)));
		Assert.DoesNotContain("Hero", Roster());
		Assert.True(ToonGUI.getInstance().toonCreationUGUI.gameObject.active);
	}

	[Fact]
	public void AnAchievementUnlockedInPlayShowsItsPopupAndSurvivesAReload()
	{
		string saves = TestSetup.Saves();
		Start(saves);
		// Class Act: a knight, a rogue and a mage played; the third entry into the Village unlocks it.
		Create("btnKnight", "Hero");
		ExitToCharacterSelect();
		Create("btnRogue", "Thug");
		ExitToCharacterSelect();
		Assert.False(AchievementController.GetInstance().GetRecord().classActUnlocked);
		Create("btnMage", "Mage");
		Program.Run(new[] { "wait 2" });
		Assert.True(AchievementController.GetInstance().GetRecord().classActUnlocked);
		Assert.Contains(GUI.records, r => r.kind == "Box" && r.text == "ClassAct");
		ExitToCharacterSelect();

		Start(saves);
		Assert.Equal(3, Roster().Length);
		// Each character saved its own quest script, not the ones played before it in the run.
		Assert.All(ToonGUI.getInstance().characters.Cast<GameObject>(), c => Assert.Single(c.GetComponent<PlayerController>().questDatas));
		Assert.True(AchievementController.GetInstance().GetRecord().classActUnlocked);
	}

	[Fact]
	public void TheGameReportCountsAFightAndKeepsItInTheSave()
	{
		string saves = TestSetup.Saves();
		Start(saves);
		PlayerController pc = Create("btnKnight", "Hero");
		// Goblins from the debug tools at the player's feet, fought by clicks until they die, until
		// one drops gold (60% each); the gold is picked up.
		DebugGuiScript debug = (DebugGuiScript)UnityEngine.Object.FindObjectsOfType(typeof(DebugGuiScript))[0];
		int kills = 0;
		ItemBehaviour[] gold = new ItemBehaviour[0];
		while (gold.Length == 0 && kills < 6)
		{
			debug.spawnEnemy(pc, 0, 0);
			Program.Run(new[] { "wait 5" });
			EnemyBehaviour goblin = UnityEngine.Object.FindObjectsOfType(typeof(EnemyBehaviour)).Cast<EnemyBehaviour>().Single(e => e.gameObject.active && !e.components.IsDead());
			for (int i = 0; i < 20 && !goblin.components.IsDead(); i++)
			{
				Program.ClickWorld(goblin.transform.position + Vector3.up * 0.5f);
				Program.Run(new[] { "wait 60" });
			}
			Assert.True(goblin.components.IsDead());
			kills++;
			Program.Run(new[] { "wait 60" });
			gold = UnityEngine.Object.FindObjectsOfType(typeof(ItemBehaviour)).Cast<ItemBehaviour>().Where(d => d.gameObject.active && d.item.getType() == UssableTypes.GOLD).ToArray();
		}
		foreach (ItemBehaviour drop in gold)
		{
			Program.ClickWorld(drop.transform.position);
			Program.Run(new[] { "wait 80" });
		}
		GameReport report = pc.gameReport;
		Assert.Equal(kills, report.enemiesDefeatedTotal);
		Assert.True(report.damageDoneTotal >= 30 * kills, "damage " + report.damageDoneTotal);
		Assert.True(report.goldGathered > 0 && report.goldGathered == pc.components.gold, "gold " + report.goldGathered + " purse " + pc.components.gold);
		Assert.True(report.timeInGame > 5000, "time " + report.timeInGame);
		// The walk: about eight units more (it stops just short of the click), counted whole however small
		// each frame's step.
		int walked = report.milesWalked;
		Program.ClickWorld(pc.transform.position + new Vector3(8, 0, 0));
		Program.Run(new[] { "wait 200" });
		Assert.InRange(report.milesWalked, walked + 7, walked + 8);
		int[] counted = { report.enemiesDefeatedTotal, report.damageDoneTotal, report.goldGathered, report.milesWalked, report.timeInGame };
		ExitToCharacterSelect();

		Start(saves);
		Program.Run(new[] { "clickgui Play", "wait 300" });
		report = PlayerController.getPlayer().GetComponent<PlayerController>().gameReport;
		Assert.Equal(counted.Take(4), new[] { report.enemiesDefeatedTotal, report.damageDoneTotal, report.goldGathered, report.milesWalked });
		Assert.True(report.timeInGame >= counted[4]);
	}

	[Fact]
	public void AScrollLoadedFromTheSaveCastsForTheCharacterPlayed()
	{
		string saves = TestSetup.Saves();
		Start(saves);
		PlayerController pc = Create("btnRogue", "Thug");
		GameObject scroll = DropSystemScript.getDropSystem().getItem(55, 0, pc.components.mainAttributesType);
		scroll.active = true;
		Program.Run(new[] { "wait 5" });
		pc.GetComponent<EntityMain>().PickupItem(scroll);
		ExitToCharacterSelect();

		// Read from the bag in a second start, the Scroll of MBF raises the player's defence by 5 and is used up.
		Start(saves);
		Program.Run(new[] { "clickgui Play", "wait 300", "clickgui btnInventory", "wait 20" });
		pc = PlayerController.getPlayer().GetComponent<PlayerController>();
		int defence = pc.components.GetFinalStats().resistances.@base;
		Scroll read = (Scroll)pc.components.inventory.bagSlots.First(i => i is Scroll);
		ItemTests.ClickItem(read, 1);
		Program.Run(new[] { "wait 60" });
		Assert.Equal(defence + 5, pc.components.GetFinalStats().resistances.@base);
		Assert.Equal(0, read.quantity);
		Assert.DoesNotContain(read, pc.components.inventory.bagSlots);
	}
}
