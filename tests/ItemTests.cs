// Spells and scrolls, item generation and drops, pickup and inventory, and potions through the
// game's own code as the host joins it: a knight enters the village, chests and barrels are opened
// beside her, items are picked up, equipped, dropped and used; then the rules they rest on:
// requirements, stacking, mana cost by level.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ItemTests
{
	static void Wait(int frames) { Program.Run(new[] { "wait " + frames }); }

	/// <summary>An item of the database lying on the ground beside the player, as a drop leaves it.</summary>
	static ItemBehaviour Drop(int id, int quality, float dx, float dz)
	{
		GameObject go = DropSystemScript.getDropSystem().getItem(id, quality, eStats.STRENGTH);
		go.transform.position = new Vector3(PlayerController.getPlayer().transform.position.x + dx, 0, PlayerController.getPlayer().transform.position.z + dz);
		go.active = true;
		Wait(40);
		return (ItemBehaviour)go.GetComponent(typeof(ItemBehaviour));
	}

	/// <summary>The item asks for no level or attribute (a drop asks for one at random).</summary>
	static ItemBehaviour Wearable(ItemBehaviour drop)
	{
		Equipment e = (Equipment)drop.item;
		e.requirementLevel = 0;
		e.requirements = new CharStatsAttributes();
		return drop;
	}

	/// <summary>Clicks the item on the ground: the player walks there and picks it up.</summary>
	static void PickUp(ItemBehaviour item)
	{
		Program.ClickWorld(item.transform.position);
		Wait(80);
	}

	static GameObject[] Lying()
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(ItemBehaviour)).Cast<ItemBehaviour>().Where(i => i.gameObject.active && i.GetState() == ItemBehaviour.ITEM_STATE_WAITING).Select(i => i.gameObject).ToArray();
	}

	/// <summary>Clicks the middle of the item's widget (left or right button).</summary>
	internal static void ClickItem(Item item, int button)
	{
		Rect r = ((UUssable)item.getUI()).rectum;
		Program.Click(new Vector3(r.x + r.width / 2, Screen.height - (r.y + r.height / 2), 0), button);
	}

	[Fact]
	public void TheDatabaseLoadsAndAnEnemyDropGroupYieldsBuiltItems()
	{
		PlayerController pc = TestSetup.Village();
		Assert.True(DropSystemScript.isDBLoaded());
		DropGroupIdData[] enemy = { new DropGroupIdData(1, 100) };
		GameObject[] drops = Enumerable.Range(0, 20).SelectMany(i => DropSystemScript.getDropSystem().getItems(enemy, enemy, 0, eStats.STRENGTH)).ToArray();
		Item[] items = drops.Select(d => ((ItemBehaviour)d.GetComponent(typeof(ItemBehaviour))).item).ToArray();
		Assert.All(drops, d => Assert.False(d.active));
		Assert.Contains(items, i => i is Gold && i.quantity >= 1);
		Equipment[] gear = items.OfType<Equipment>().ToArray();
		Assert.NotEmpty(gear);
		// A quality names it, its modifiers price it, and it asks for a level or an attribute.
		Assert.All(gear, e => Assert.Matches("^(Rusty|Superior|Copper|Silver|Golden|Mythril) ", e.title));
		Assert.All(gear, e => Assert.NotEmpty(e.modifiers.Length > 0 ? e.modifiers : ((Weapon)e).effect.modifiers));
		Assert.All(gear, e => Assert.True(e.requirements != null && e.guiImage != null));
		// Jewels priced only by attribute modifiers may be worth nothing; weapons and armour never.
		Assert.All(gear.Where(e => !(e is Ring || e is Amulet)), e => Assert.True(e.value > 0));
		Assert.Contains(items, i => i is Consumable && i.title.EndsWith("Potion") && i.value > 0 && i.stackable);
	}

	[Fact]
	public void ChestsAndBarrelsDropItemsGoldIsWalkedOverAndItemsClicked()
	{
		PlayerController pc = TestSetup.Village();
		Vector3 at = PlayerController.getPlayer().transform.position;
		UnityEngine.Object.Instantiate(Scenes.ContainerPrefab(true), at + new Vector3(4, 0, 0), Quaternion.identity);
		UnityEngine.Object.Instantiate(Scenes.ContainerPrefab(false), at + new Vector3(0, 0, 4), Quaternion.identity);
		Wait(30);
		Program.ClickWorld(at + new Vector3(4, 0.6f, 0));
		Wait(200);
		Program.ClickWorld(at + new Vector3(0, 0.6f, 4));
		Wait(200);
		GameObject[] lying = Lying();
		Assert.True(lying.Length >= 2);
		Item[] items = lying.Select(g => ((ItemBehaviour)g.GetComponent(typeof(ItemBehaviour))).item).ToArray();
		foreach (GameObject g in lying)
		{
			Item item = ((ItemBehaviour)g.GetComponent(typeof(ItemBehaviour))).item;
			if (item is Gold) Program.Run(new[] { "clickworld " + g.transform.position.x + " 0 " + (g.transform.position.z + 0.5f), "wait 80" });
			else PickUp((ItemBehaviour)g.GetComponent(typeof(ItemBehaviour)));
		}
		Assert.Empty(Lying());
		Assert.Equal(items.OfType<Gold>().Sum(g => g.quantity), pc.components.gold);
		Assert.All(items.Where(i => !(i is Gold)), i => Assert.Equal(OwnerType.PLAYER, i.ownerType));
	}

	[Fact]
	public void AFullBagShowsItsNoticeAndTheItemStaysOnTheGround()
	{
		PlayerController pc = TestSetup.Village();
		PlayerInventory inv = pc.components.inventory;
		for (int i = 0; i < 18; i++) inv.pickupItem(DropSystemScript.getDropSystem().getItem(3, 1, eStats.STRENGTH).GetComponent<ItemBehaviour>().item);
		ItemBehaviour sword = Drop(3, 3, 2, 0);
		UNoticeInventoryFull notice = (UNoticeInventoryFull)UnityEngine.Object.FindObjectsOfType(typeof(UNoticeInventoryFull))[0];
		Program.ClickWorld(sword.transform.position);
		bool shown = false;
		for (int i = 0; i < 80; i++) { Wait(1); shown |= notice.enabled; }
		Assert.True(shown);
		Assert.Contains(sword.gameObject, Lying());
		Assert.Equal(18, inv.bagSlots.Count(s => s != null));
	}

	[Fact]
	public void EquipByDragAndRightClickSwapWeaponsUnequipAndDropOnTheGround()
	{
		PlayerController pc = TestSetup.Village();
		PlayerInventory inv = pc.components.inventory;
		PickUp(Wearable(Drop(20, 1, 2, 0)));
		Armor armour = inv.armor;
		Assert.NotNull(armour);
		PickUp(Wearable(Drop(3, 3, -2, 0)));
		PickUp(Wearable(Drop(20, 3, 0, 2)));
		Weapon sword = (Weapon)inv.bagSlots.First(s => s is Weapon);
		Armor better = (Armor)inv.bagSlots.First(s => s is Armor);
		Program.Run(new[] { "clickgui btnInventory", "wait 20" });
		// Compare: the bag armour's tooltip beside the equipped one.
		Program.Run(new[] { "mouse 0 0" });
		Rect r = ((UUssable)better.getUI()).rectum;
		Program.Run(new[] { "mouse " + (r.x + r.width / 2) + " " + (Screen.height - r.y - r.height / 2), "wait 30" });
		Assert.Contains(GUI.records, g => g.text != null && g.text.Contains(better.title.ToUpper()));
		Assert.Contains(GUI.records, g => g.text != null && g.text.Contains(armour.title.ToUpper()));
		// Right click equips the better armour; the old one goes to the bag; defence follows.
		int defence = pc.components.GetFinalStats().resistances.@base;
		ClickItem(better, 1);
		Assert.Same(better, inv.armor);
		Assert.Contains(armour, inv.bagSlots);
		Assert.NotEqual(defence, pc.components.GetFinalStats().resistances.@base);
		// The main weapon slot takes no other weapon: weapon slot 1, then drag the sword there.
		CharacterEquiper equiper = PlayerController.getPlayer().GetComponent<CharacterAnimator>().getAnimator().GetComponentInChildren<CharacterEquiper>();
		GameObject mainMesh = equiper.getWeapon();
		Program.ClickGui("1");
		Assert.False(inv.hasWeapon());
		ClickItem(sword, 0);
		Program.ClickGui("Weapon");
		Assert.Same(sword, inv.GetCurrentWeapon());
		Assert.NotSame(mainMesh, equiper.getWeapon());
		// W turns through the slots: 2 is empty, then the main weapon again.
		Program.Run(new[] { "key W" });
		Assert.False(inv.hasWeapon());
		Program.Run(new[] { "key W" });
		Assert.True(inv.GetCurrentWeapon().locked);
		// Unequip the armour by dragging it to an empty bag slot.
		ClickItem(better, 0);
		Program.ClickGui("slot_5_2");
		Assert.Null(inv.armor);
		Assert.Contains(better, inv.bagSlots);
		// Drop it on the ground: drag it out over the world.
		ClickItem(better, 0);
		Program.Run(new[] { "click 200 300", "wait 60" });
		Assert.DoesNotContain(better, inv.bagSlots);
		Assert.Contains(Lying(), g => g.GetComponent<ItemBehaviour>().item == better);
	}

	[Fact]
	public void PotionsFromTheQuickbarRestoreAndTheirCountFalls()
	{
		PlayerController pc = TestSetup.Village();
		PlayerInventory inv = pc.components.inventory;
		PickUp(Drop(30, 10, 2, 0));
		PickUp(Drop(30, 10, -2, 0));
		PickUp(Drop(31, 11, 0, 2));
		Consumable health = (Consumable)inv.bagSlots.First(s => s != null && s.title == "Small Health Potion");
		Consumable mana = (Consumable)inv.bagSlots.First(s => s != null && s.title == "Mana Potion");
		Assert.Equal(2, health.quantity);
		Program.Run(new[] { "clickgui btnInventory", "wait 20" });
		ClickItem(health, 0);
		Program.ClickGui("slot3");
		ClickItem(mana, 0);
		Program.ClickGui("slot4");
		Program.Run(new[] { "clickgui btnInventory", "wait 30" });
		pc.components.SetLife(pc.components.GetFinalLife() - 60);
		pc.components.SetMana(2);
		float life = pc.components.GetFinalLife(), manaLeft = pc.components.GetFinalMana();
		// The first action after a drop on a link may only clear its hold: press until one is used.
		Program.Run(new[] { "key 1", "wait 5" });
		if (health.quantity == 2) Program.Run(new[] { "key 1", "wait 5" });
		Program.Run(new[] { "key 2", "wait 5" });
		if (mana.quantity == 1) Program.Run(new[] { "key 2", "wait 5" });
		Assert.True(pc.components.GetFinalLife() >= life + 25);
		Assert.True(pc.components.GetFinalMana() >= manaLeft + 15);
		Assert.Equal(1, health.quantity);
		Assert.DoesNotContain(mana, inv.bagSlots);
	}

	[Fact]
	public void SpellsCostManaSpellPointsLearnThemAndAScrollCastsItsSpell()
	{
		PlayerController pc = TestSetup.Village();
		PlayerInventory inv = pc.components.inventory;
		// The second mouse action holds power 1, Animal Style (an AuraType): cast on the ground, it raises the
		// knight's defence by 5 for 10 s, its aura's particles on her meanwhile.
		float mana = pc.components.GetFinalMana();
		int defence = pc.components.GetFinalStats().resistances.@base;
		Vector3 at = PlayerController.getPlayer().transform.position;
		Program.Run(new[] { "click " + 450 + " " + 300 + " right", "wait 60" });
		Assert.True(pc.components.GetFinalMana() <= mana - inv.spells[0].manaCost + 1);
		Assert.Equal(defence + 5, pc.components.GetFinalStats().resistances.@base);
		Transform center = pc.transform.Find("EntityCommonAtts/Character/References/Center");
		Assert.True(((ParticleEmitter)center.GetComponentInChildren(typeof(ParticleEmitter))).emit);
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(Aura)));
		// A spell point learns power 2 once the level allows it.
		Program.Run(new[] { "clickgui btnSkillSheet", "wait 20", "clickgui Spell2" });
		Assert.Equal(0, inv.spells[1].level);
		pc.forceLevelUp();
		Wait(5);
		pc.forceLevelUp();
		Program.Run(new[] { "wait 5", "clickgui btnSkillSheet", "wait 20", "clickgui btnSkillSheet", "wait 20", "clickgui Spell2", "clickgui Spell1" });
		Assert.Equal(1, inv.spells[1].level);
		Assert.Equal(2, inv.spells[0].level);
		Assert.Equal(0, pc.components.spellsPointsToAssign);
		// A scroll from the bag casts its own spell, without mana, and is used up.
		Program.Run(new[] { "clickgui btnSkillSheet", "wait 20" });
		PickUp(Drop(49, 0, 2, 0));
		Scroll scroll = (Scroll)inv.bagSlots.First(s => s is Scroll);
		Assert.Equal("BattleCry", scroll.title);
		Program.Run(new[] { "clickgui btnInventory", "wait 20" });
		mana = pc.components.GetFinalMana();
		ClickItem(scroll, 1);
		Wait(60);
		Assert.DoesNotContain(scroll, inv.bagSlots);
		Assert.True(pc.components.GetFinalMana() >= mana);
		// Animal Style has worn off, its aura gone.
		Wait(300);
		Assert.Equal(defence, pc.components.GetFinalStats().resistances.@base);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(Aura)));
	}

	[Fact]
	public void RequirementsStackingAndManaCostByLevel()
	{
		PlayerController pc = TestSetup.Village();
		PlayerInventory inv = pc.components.inventory;
		UInventory ui = UInventory.getInstance();
		// Requirements: level first, then the final attributes.
		Armor armour = (Armor)DropSystemScript.getDropSystem().getItem(20, 1, eStats.STRENGTH).GetComponent<ItemBehaviour>().item;
		armour.requirementLevel = 0;
		armour.requirements = new CharStatsAttributes { strength = pc.components.GetFinalStats().attributes.strength };
		Assert.True(ui.armor.IsPlayerRestrictionOK(armour));
		armour.requirements.strength++;
		Assert.False(ui.armor.IsPlayerRestrictionOK(armour));
		Assert.True(ui.bag.slots[0].IsPlayerRestrictionOK(armour));
		armour.requirements.strength = 0;
		armour.requirementLevel = 2;
		Assert.False(ui.armor.IsPlayerRestrictionOK(armour));
		// Picked up, it waits in the bag rather than in the slot it can't take.
		inv.pickupItem(armour);
		Assert.Null(inv.armor);
		Assert.Contains(armour, inv.bagSlots);
		// Stacking: same title and kind join, others keep their own slot.
		Func<int, int, Item> potion = (id, q) => DropSystemScript.getDropSystem().getItem(id, q, eStats.STRENGTH).GetComponent<ItemBehaviour>().item;
		inv.pickupItem(potion(30, 10));
		inv.pickupItem(potion(30, 10));
		inv.pickupItem(potion(31, 10));
		inv.pickupItem(potion(30, 11));
		Assert.Equal(new[] { 2, 1, 1 }, inv.bagSlots.OfType<Consumable>().Select(c => c.quantity).ToArray());
		// Mana cost: level 1 only unlocks; each further level adds its cost.
		Spell spell = inv.spells[1];
		float cost = spell.manaCost;
		spell.setLevel(3);
		Assert.Equal(cost + 2 * spell.manaCostAdditionalPerLevel, spell.manaCost);
		Assert.True(spell.EnoughManaToCast(spell.manaCost));
		Assert.False(spell.EnoughManaToCast(spell.manaCost - 0.5f));
	}
}
