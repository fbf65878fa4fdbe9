// The shop, companions, NPCs and dialogs, and quests through the game's own code as the host joins
// it: a knight is created and enters the village (its merchants, townspeople and companions), then the
// rules they rest on: prices and gold, script conditions and events.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class VillageTests
{
	static readonly Vector3 ArmorKeeper = new Vector3(112, 0, 126), MagicKeeper = new Vector3(128, 0, 126), Bard = new Vector3(120, 0, 132);

	/// <summary>Walks to an NPC (clicked from afar it is only ground), then clicks it.</summary>
	static void WalkAndClick(Vector3 npc)
	{
		Program.ClickWorld(npc);
		Program.Run(new[] { "wait 1500" });
		Program.ClickWorld(npc + Vector3.up);
		Program.Run(new[] { "wait 10" });
	}

	static UUssable[] Items(UTab tab)
	{
		return tab.slots.Select(s => s.getContent()).Where(i => i != null).Select(i => ((Ussable)i).getUI()).ToArray();
	}

	static void ClickOn(UGUIObject w)
	{
		Program.Click(new Vector3(w.rectum.x + w.rectum.width / 2, Screen.height - (w.rectum.y + w.rectum.height / 2), 0), 0);
	}

	static UTab Tab(string name) { return UShop.getInstance().tabs.First(t => t.name == name); }

	[Fact]
	public void TheArmourMerchantSellsAndBuysForGold()
	{
		PlayerController pc = TestSetup.Village();
		WalkAndClick(ArmorKeeper);
		UShop shop = UShop.getInstance();
		Assert.True(shop.isActive());
		UUssable[] weapons = Items(Tab("TabWeapons"));
		Assert.NotEmpty(weapons);
		Assert.All(weapons, u => Assert.Equal(OwnerType.SHOP, u.itemReference.ownerType));
		// No gold: the item goes back to the shop.
		UUssable item = weapons[0];
		Program.ClickGui(item.name);
		Program.ClickGui("slot_0_0");
		Assert.Equal(0, pc.components.gold);
		Assert.Null(pc.components.inventory.bagSlots[0]);
		// With gold: bought, its price taken, in the bag; sold back for its price.
		PlayerInventory.getInventory().giveGold(1000);
		int price = item.itemReference.value;
		Program.ClickGui(item.name);
		Program.ClickGui("slot_0_0");
		Assert.Equal(1000 - price, pc.components.gold);
		Assert.Same(item.itemReference, pc.components.inventory.bagSlots[0]);
		Assert.Equal(OwnerType.PLAYER, item.itemReference.ownerType);
		// Picked up where it lies in the bag (shop items may share its title), dropped on the shop.
		Program.ClickGui("slot_0_0");
		Program.ClickGui("WeaponsSlot20");
		Assert.Equal(1000, pc.components.gold);
		Assert.Null(pc.components.inventory.bagSlots[0]);
	}

	[Fact]
	public void TheMagicMerchantSellsOneUnitWithShiftAndRestocksAtLevelUp()
	{
		PlayerController pc = TestSetup.Village();
		WalkAndClick(MagicKeeper);
		Assert.True(UShop.getInstance().isActive());
		// Potions lie one a slot; with shift, a click trades one unit: two bought make a stack of two,
		// one of them is sold back and a third bought.
		UUssable[] potions = Items(Tab("TabMisc")).GroupBy(u => u.itemReference.title).First(g => g.Count() > 2).ToArray();
		int price = potions[0].itemReference.value;
		PlayerInventory.getInventory().giveGold(1000);
		Program.Run(new[] { "keydown LeftShift" });
		ClickOn(potions[0]);
		ClickOn(potions[1]);
		Item stack = pc.components.inventory.bagSlots.Single(i => i != null);
		Assert.Equal(potions[0].itemReference.title, stack.title);
		Assert.Equal(2, stack.quantity);
		Assert.Equal(1000 - 2 * price, pc.components.gold);
		ClickOn(stack.getUI());
		Assert.Equal(1, stack.quantity);
		Assert.Equal(1000 - price, pc.components.gold);
		ClickOn(potions[2]);
		Program.Run(new[] { "keyup LeftShift" });
		Assert.Equal(2, stack.quantity);
		// The shop closed, the bag opens with the stack's count drawn from its first frame.
		Assert.DoesNotContain("Exception", TestSetup.Output(() => Program.Run(new[] { "clickgui btnClose", "wait 10", "clickgui btnInventory", "wait 30" })));
		Assert.Contains(GUI.records, r => r.text == "x2");
		// A new level stocks the tabs anew.
		UUssable[] before = Items(Tab("TabScrolls"));
		pc.forceLevelUp();
		Program.Run(new[] { "wait 5" });
		Assert.Equal(2, pc.components.level);
		UUssable[] after = Items(Tab("TabScrolls"));
		Assert.NotEmpty(after);
		Assert.Empty(after.Intersect(before));
	}

	[Fact]
	public void CompanionsFollowFightDrinkAndComeBack()
	{
		PlayerController pc = TestSetup.Village();
		Program.Run(new[] { "wait 60" });
		CompanionMain[] companions = CompanionManager.getCompanions().Cast<CompanionMain>().ToArray();
		Assert.Equal(2, companions.Length);
		Assert.All(companions, c => Assert.True(c.IsWorkingWithPlayer()));
		// Quest script 0 spawned them beside the player and tagged them (21 the knight, 22 the mage).
		Assert.Same(companions[0].gameObject, QuestSystem.QS.getEntityByTag(21).gameObject);
		Assert.Same(companions[1].gameObject, QuestSystem.QS.getEntityByTag(22).gameObject);
		Assert.True(((CompanionUI)UnityEngine.Object.FindObjectsOfType(typeof(CompanionUI)).First(u => u.name == "Companion1")).enabled);
		// They follow the player.
		Program.ClickWorld(new Vector3(20, 0, 10));
		Program.Run(new[] { "wait 400" });
		Assert.All(companions, c => Assert.InRange(Vector3.Distance(c.transform.position, pc.transform.position), 0f, 8f));
		// Passive and aggressive from the first portrait.
		Program.ClickGui("Passive");
		Assert.Equal(CompanionMode.Passive, companions[0].currentMode);
		Program.ClickGui("Aggressive");
		Assert.Equal(CompanionMode.Aggressive, companions[0].currentMode);
		// Aggressive: an enemy near the group is attacked.
		GameObject goblin = (GameObject)UnityEngine.Object.Instantiate(Scenes.EnemyPrefab("Goblin", 1, 0, 30, 3, 10, false), pc.transform.position + new Vector3(3, 0, 3), Quaternion.identity);
		goblin.transform.parent = EntityManager.getManager().transform;
		Enemy enemy = ((EnemyBehaviour)goblin.GetComponent(typeof(EnemyBehaviour))).components;
		for (int i = 0; i < 600 && enemy.IsAlive(); i++) Program.Run(new[] { "wait 1" });
		Assert.False(enemy.IsAlive());
		// A potion from the bag on a click on the portrait.
		DropSystemScript drops = DropSystemScript.getDropSystem();
		Item potion = null;
		for (int i = 0; i < 200 && (potion == null || !potion.title.Contains("Health Potion")); i++)
			potion = drops.generateRandomItem(((EntityMain)pc.GetComponent(typeof(EntityMain))).entitySubSubType, pc.components.mainAttributesType, 1, UssableTypes.POTION);
		PlayerInventory.getInventory().addItem(potion, 0);
		companions[0].components.AddOrSustractHP(-60);
		float hurt = companions[0].components.GetFinalStats().main.health;
		Program.ClickGui("GivePotion");
		Assert.True(companions[0].components.GetFinalStats().main.health > hurt);
		Assert.Null(pc.components.inventory.bagSlots[0]);
		// Dead, it comes back.
		companions[1].components.AddOrSustractHP(-100000);
		Program.Run(new[] { "wait 30" });
		Assert.False(companions[1].components.IsAlive());
		for (int i = 0; i < 900 && !companions[1].components.IsAlive(); i++) Program.Run(new[] { "wait 1" });
		Assert.True(companions[1].components.IsAlive());
	}

	[Fact]
	public void CompanionsJoinAtThePlayersLevel()
	{
		string saves = TestSetup.Saves();
		PlayerController pc = TestSetup.Village("btnKnight", saves);
		// The companions level up one after the other, 1.5 s apart.
		pc.forceLevelUp();
		Program.Run(new[] { "wait 160" });
		pc.forceLevelUp();
		Program.Run(new[] { "wait 160" });
		Assert.Equal(3, pc.components.level);
		// Two levels: the knight gains 150 life a level, the mage 125.
		Func<int[]> lives = () => CompanionManager.getCompanions().Cast<CompanionMain>().Select(c => (int)c.components.GetFinalStats().main.healthMax).ToArray();
		Assert.Equal(new[] { 400, 350 }, lives());
		// The next run plays the saved character: the companions join at its level, with its life.
		TestSetup.Start(saves);
		Program.Run(new[] { "wait 450", "clickgui Play", "wait 300" });
		Assert.Equal(3, ((PlayerController)PlayerController.getPlayer().GetComponent(typeof(PlayerController))).components.level);
		Assert.All(CompanionManager.getCompanions().Cast<CompanionMain>(), c => Assert.Equal(3, c.components.level));
		Assert.Equal(new[] { 400, 350 }, lives());
	}

	[Fact]
	public void TownspeopleSpeakIdleLinesAndTalkWhenClicked()
	{
		TestSetup.Village();
		string[] lines = { "La la la...", "Have you heard the one about the goblin king?" };
		bool spoken = false;
		for (int i = 0; i < 1200 && !spoken; i++)
		{
			Program.Run(new[] { "wait 1" });
			spoken = UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)).Cast<TextMesh>().Any(t => t.gameObject.active && lines.Contains(t.text));
		}
		Assert.True(spoken);
		WalkAndClick(Bard);
		Assert.True(QuestSystem.playerTalking);
		Assert.Equal("Bard(Clone)", QuestSystem.playerTalkingTo.name);
	}

	[Fact]
	public void QuestScript0RunsFromAnEmptySave()
	{
		PlayerController pc = TestSetup.Village();
		QuestSystem qs = QuestSystem.getQuestSystem();
		QuestScript main = (QuestScript)qs.scripts[0];
		Assert.Equal(0, main.scriptMe.getLevel());
		// The dialog of step 0 shows, then the quest log lists the quest with its kills and its portal.
		Assert.True(qs.questDialog.gameObject.active);
		Assert.Equal("The old crypt is crawling with monsters. Go there and slay five of them!", qs.questDialog.label.text);
		QuestLogData log = QuestSystem.getQuestLogs().Single();
		Assert.Equal("Clear the Crypt", log.name);
		Assert.Equal("Slay five monsters in the crypt.", log.desc);
		Assert.Equal("Crypt", log.nameMap);
		Assert.Equal(5, log.killsNeed);
		Assert.Equal(1, log.portal.world);
		Assert.Equal(1, log.portal.level);
		Program.Run(new[] { "clickgui btnQuestLog", "wait 30" });
		Assert.Equal("Clear the Crypt (0/5)", ((ULabel)UnityEngine.Object.FindObjectsOfType(typeof(ULabel)).First(l => l.name == "Quest1Text")).text.Trim());
		// Through the log's portal to the Crypt; five kills there, counted by the EntityManager: the reward, the next
		// dialog and step 1, whose log portal leads home to the well, the companions beside (map 0/0: step 2 follows).
		Program.Run(new[] { "clickgui Quest1", "wait 2", "clickgui btnQuestPortal", "wait 2", "clickgui btnQuestLog" });
		TravelTests.EnterPortal();
		Assert.Equal("DungeonCrypt", Application.loadedLevelName);
		foreach (EnemyBehaviour monster in EntityManager.getManager().GetComponentsInChildren<EnemyBehaviour>(true).Take(5))
		{
			Assert.Equal(0, main.scriptMe.getLevel());
			EntityManager.getManager().KillEnemyResult(pc.gameObject, monster.gameObject, monster.components);
			Program.Run(new[] { "wait 2" });
		}
		Assert.Equal(5, log.killsCount);
		Assert.Equal(50, pc.components.gold);
		Assert.Equal("Well done! Take this gold as your reward.", qs.questDialog.label.text);
		Program.Run(new[] { "wait 30", "clickgui btnQuestLog", "wait 2", "clickgui Quest1", "wait 2", "clickgui btnQuestPortal", "wait 2", "clickgui btnQuestLog" });
		Assert.Equal(1, main.scriptMe.getLevel());
		TravelTests.EnterPortal();
		Assert.True(Vector3.Distance(pc.transform.position, new Vector3(118.5f, 0, 128.7f)) < 3, "at " + pc.transform.position);
		Assert.All(CompanionManager.getCompanions().Cast<CompanionMain>(), c => Assert.InRange(Vector3.Distance(c.transform.position, pc.transform.position), 0f, 8f));
		Program.Run(new[] { "wait 30" });
		Assert.Equal(2, main.scriptMe.getLevel());
		// Step 2, the last, ends the game: the ending plays.
		Assert.True(EndingManager.Get().IsActive());
	}

	// ---------------------------------------------------------------- the rules

	[Fact]
	public void PricesAndGold()
	{
		PlayerController pc = TestSetup.Village();
		UShop shop = UShop.getInstance();
		pc.components.gold = 200;
		// Buying takes value times quantity, selling gives it.
		shop.makeGoldTransaction(50, 3, OwnerType.SHOP);
		Assert.Equal(50, pc.components.gold);
		shop.makeGoldTransaction(40, 2, OwnerType.PLAYER);
		Assert.Equal(130, pc.components.gold);
		// Too dear: refused, nothing moves.
		UUssable dear = Items(Tab("TabWeapons")).First();
		pc.components.gold = dear.itemReference.value - 1;
		UUssableContainer from = (UUssableContainer)dear.container;
		Assert.False(shop.tryToCommerce(dear, from, PlayerInventory.getInventory().findSuitableSlotForItem(dear.itemReference), 1));
		Assert.Same(dear, ((Ussable)from.getContent()).getUI());
		Assert.Equal(dear.itemReference.value - 1, pc.components.gold);
		// A stack is priced whole: three potions with gold for two are refused.
		UUssable potion = Items(Tab("TabMisc")).First(u => u.itemReference.stackable);
		potion.itemReference.quantity = 3;
		pc.components.gold = potion.itemReference.value * 2;
		Assert.False(shop.tryToCommerce(potion, (UUssableContainer)potion.container, PlayerInventory.getInventory().findSuitableSlotForItem(potion.itemReference), 3));
		Assert.Equal(potion.itemReference.value * 2, pc.components.gold);
		// Bought, it is worth a third once the player leaves the map, and only once.
		pc.components.gold = dear.itemReference.value;
		int value = dear.itemReference.value;
		Assert.True(shop.tryToCommerce(dear, from, PlayerInventory.getInventory().findSuitableSlotForItem(dear.itemReference), 1));
		Assert.Equal(0, pc.components.gold);
		PlayerInventory.getInventory().ReceiveMessageGotoToMap(eMapType.MAP_CRYPT, 1);
		PlayerInventory.getInventory().ReceiveMessageGotoToMap(eMapType.MAP_VILLAGE, 0);
		Assert.Equal(value / 3, dear.itemReference.value);
	}

	[Fact]
	public void ScriptConditions()
	{
		PlayerController pc = TestSetup.Village();
		QuestSystem qs = QuestSystem.getQuestSystem();
		QuestScript s = (QuestScript)qs.scripts[0];
		// Operators: 0 <, 1 ==, 2 >, others !=.
		Assert.True(ScriptMe.operatorThing(1, 2, 0));
		Assert.True(ScriptMe.operatorThing(2, 2, 1));
		Assert.True(ScriptMe.operatorThing(3, 2, 2));
		Assert.False(ScriptMe.operatorThing(2, 2, 3));
		// Kills: the total (2 params), a subtype's sum (4), one exact kind (5).
		s.countKill(3, 1, 0);
		s.countKill(3, 1, 2);
		s.countKill(2, 0, 0);
		Assert.True(qs.onScriptCondition(new[] { QConditions.ON_KILL_COUNT, 3 }, 0));
		Assert.False(qs.onScriptCondition(new[] { QConditions.ON_KILL_COUNT, 4 }, 0));
		Assert.True(qs.onScriptCondition(new[] { QConditions.ON_KILL_COUNT, 2, 3, 1 }, 0));
		Assert.False(qs.onScriptCondition(new[] { QConditions.ON_KILL_COUNT, 3, 3, 1 }, 0));
		Assert.True(qs.onScriptCondition(new[] { QConditions.ON_KILL_COUNT, 1, 3, 1, 2 }, 0));
		Assert.False(qs.onScriptCondition(new[] { QConditions.ON_KILL_COUNT, 1, 3, 5, 2 }, 0));
		// Level and distance (squared) to a tagged entity: the player is tag 255.
		Assert.True(qs.onScriptCondition(new[] { QConditions.PLAYER_HAS_LEVEL, 1 }, 0));
		Assert.False(qs.onScriptCondition(new[] { QConditions.PLAYER_HAS_LEVEL, 2 }, 0));
		EntityMain bard = (EntityMain)UnityEngine.Object.FindObjectsOfType(typeof(EntityMain)).Cast<EntityMain>().First(e => e.name == "Bard(Clone)");
		bard.entityTag = 7;
		qs.reportEntityTag(bard);
		pc.transform.position = bard.transform.position + new Vector3(3, 0, 0);
		Assert.True(qs.onScriptCondition(new[] { QConditions.IS_DISTANCE_PLAYER, 7, 10 }, 0));
		Assert.False(qs.onScriptCondition(new[] { QConditions.IS_DISTANCE_PLAYER, 7, 9 }, 0));
		// Talking: to that entity only.
		EntityManager.getManager().InteractWithEntity(bard);
		Assert.True(qs.onScriptCondition(new[] { QConditions.PLAYER_TALKS_TO_ENTITY, 7 }, 0));
		Assert.False(qs.onScriptCondition(new[] { QConditions.PLAYER_TALKS_TO_ENTITY, 8 }, 0));
	}

	[Fact]
	public void ScriptEvents()
	{
		PlayerController pc = TestSetup.Village();
		Program.Run(new[] { "wait 200" });
		QuestSystem qs = QuestSystem.getQuestSystem();
		// Dialogs queue and show one after another, then the box hides.
		qs.onScriptEvent(new[] { QEvents.DIALOG_UP, 255, 0, 1 }, 0);
		qs.onScriptEvent(new[] { QEvents.DIALOG_UP, 255, 0, 0 }, 0);
		Program.Run(new[] { "wait 2" });
		Assert.Equal("Well done! Take this gold as your reward.", qs.questDialog.label.text);
		for (int i = 0; i < 600 && qs.questDialog.label.text.StartsWith("Well"); i++) Program.Run(new[] { "wait 1" });
		Assert.True(qs.questDialog.gameObject.active);
		Assert.Equal("The old crypt is crawling with monsters. Go there and slay five of them!", qs.questDialog.label.text);
		Program.Run(new[] { "wait 400" });
		Assert.False(qs.questDialog.gameObject.active);
		// A log portal to a room (5 params) or to a point in tenths (6).
		qs.onScriptEvent(new[] { QEvents.SET_LOG_PORTAL, 3, 2, 4, 1 }, 0);
		QuestLogData log = QuestSystem.getQuestLogs().First(l => l.id == 3);
		Assert.Equal(new[] { 2, 4, 1 }, new[] { log.portal.world, log.portal.level, log.portal.toRoomId });
		qs.onScriptEvent(new[] { QEvents.SET_LOG_PORTAL, 3, 2, 4, 125, 40 }, 0);
		Assert.Equal(255, log.portal.toRoomId);
		Assert.Equal(12.5f, log.portal.toX);
		Assert.Equal(4f, log.portal.toZ);
		// The reward gives its gold.
		int gold = pc.components.gold;
		qs.onScriptEvent(new[] { QEvents.ADD_DROP_GROUP, 75, 1, 0 }, 0);
		Assert.Equal(gold + 75, pc.components.gold);
		// A tutorial shows once; its tip counts as done.
		Assert.True(qs.tutorialTodo(4));
		qs.onScriptEvent(new[] { QEvents.START_TUTORIAL, 4 }, 0);
		Assert.False(qs.tutorialTodo(4));
		Program.Run(new[] { "wait 5" });
		Assert.True(guiRefresher.getGuiRefresher().tutorialContainer.gameObject.active);
	}
}
