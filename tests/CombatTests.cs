// Moving, attacking, enemies fighting back, level up and attributes in the Crypt,
// reached from the start as a player does: a new knight opens the quest log's portal and walks in.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests
{
	/// <summary>Boots, creates a knight, takes the quest portal and waits until the Crypt is built.</summary>
	static PlayerController EnterCrypt(string classButton = "btnKnight")
	{
		TestSetup.Village(classButton);
		Program.Run(new[] { "wait 100", "clickgui btnQuestLog", "wait 3", "clickgui btnQuestPortal", "wait 10", "clickgui btnQuestLog", "wait 3" });
		GameObject portal = UnityEngine.Object.FindObjectsOfType(typeof(NeutralPortalBehaviour)).Cast<NeutralPortalBehaviour>().First().gameObject;
		Program.ClickWorld(portal.transform.position + Vector3.up);
		Program.Run(new[] { "wait 700" });
		Assert.Equal("DungeonCrypt", Application.loadedLevelName);
		Assert.True(Generator.generated);
		// placed in the first room, standing on its floor
		Vector3 at = PlayerController.getPlayer().transform.position;
		Assert.True(at.y > -1f, "player not placed: " + at);
		return (PlayerController)PlayerController.getPlayer().GetComponent(typeof(PlayerController));
	}

	/// <summary>The closest living enemy, moved in front of the player (the level's rooms lie apart).</summary>
	static EnemyBehaviour EnemyInFront(PlayerController pc, float distance)
	{
		Vector3 at = pc.transform.position;
		EnemyBehaviour enemy = UnityEngine.Object.FindObjectsOfType(typeof(EnemyBehaviour)).Cast<EnemyBehaviour>()
			.Where(e => !e.components.IsDead()).OrderBy(e => (e.transform.position - at).magnitude).FirstOrDefault();
		Assert.True(enemy != null, "enemies " + UnityEngine.Object.FindObjectsOfType(typeof(EnemyBehaviour)).Length + " player at " + at);
		enemy.transform.position = at + new Vector3(0, 0, distance);
		// the level wakes the creatures near the player
		Program.Run(new[] { "wait 10" });
		Assert.True(enemy.gameObject.active);
		return enemy;
	}

	/// <summary>
	/// The floor points of the cells from the first room to the nearest cell of a room that fits (breadth first over the
	/// level's rooms and corridors: a room's cells join, a door joins its cell to the one outside, a corridor cell the
	/// cells its sides link).
	/// </summary>
	static List<Vector3> Route(Func<Room, bool> to)
	{
		Generator gen = Generator.getGenerator();
		Room[] parts = gen.PF_getRoomsInfo().Where(i => i != null).Select(i => i.room).ToArray();
		Vector2[] step = { new Vector2(0, 1), new Vector2(1, 0), new Vector2(0, -1), new Vector2(-1, 0) };
		Func<Vector2, IEnumerable<Room>> at = c => parts.Where(r => c.x >= r.x && c.x < r.x + r.width && c.y >= r.z && c.y < r.z + r.height);
		Func<Vector2, int, bool> opens = (c, s) => at(c).Any(r => r.corridor ? (r.type & 1 << s) != 0
			: at(c + step[s]).Contains(r) || r.doors.Cast<Door>().Any(d => d.side == 1 << s && new Vector2(r.x + d.x, r.z + d.z) == c));
		Room first = gen.getFirstRoom();
		Vector2 start = new Vector2(first.x, first.z), goal = start;
		Dictionary<Vector2, Vector2> back = new Dictionary<Vector2, Vector2> { [start] = start };
		Queue<Vector2> queue = new Queue<Vector2>(back.Keys);
		while (!at(goal).Any(r => !r.corridor && to(r)))
		{
			goal = queue.Dequeue();
			for (int s = 0; s < 4; s++)
				if (at(goal + step[s]).Any() && !back.ContainsKey(goal + step[s]) && (opens(goal, s) || opens(goal + step[s], (s + 2) % 4)))
				{
					back[goal + step[s]] = goal;
					queue.Enqueue(goal + step[s]);
				}
		}
		List<Vector2> route = new List<Vector2> { goal };
		while (route[0] != start) route.Insert(0, back[route[0]]);
		return route.ConvertAll(cell =>
		{
			RaycastHit floor;
			Assert.True(Physics.Raycast(new Ray(gen.transform.TransformPoint(new Vector3(cell.x * 10 + 5, 50, cell.y * 10 + 5)), Vector3.down), out floor, 100, 1 << LayerMask.NameToLayer("Terrain")));
			return floor.point;
		});
	}

	/// <summary>
	/// Walks from the first room to the nearest room at another height, cell by cell, then clicks toward the farthest room
	/// across gaps and edges: the player goes through the doors, corridors and ramps and stays on the floors. The level's
	/// creatures, asleep ones too, are put down first: they would stand in the way and fight.
	/// </summary>
	static void WalkTheLevel(PlayerController pc)
	{
		foreach (EnemyBehaviour e in EntityManager.getManager().GetComponentsInChildren<EnemyBehaviour>(true)) e.components.SetLife(0);
		Generator gen = Generator.getGenerator();
		int elevation = gen.getFirstRoom().elevation, terrain = 1 << LayerMask.NameToLayer("Terrain");
		foreach (Vector3 floor in Route(r => r.elevation != elevation))
		{
			pc.Goto(floor.x, floor.z);
			Program.Run(new[] { "wait 230" });
			Assert.True(Vector3.Distance(pc.transform.position, floor) < 1.5f, "stopped at " + pc.transform.position + " on the way to " + floor);
		}
		Program.ClickWorld(gen.transform.Find("Rooms").Cast<Transform>().OrderBy(r => (r.position - pc.transform.position).sqrMagnitude).Last().Find("floor(Clone)").position);
		Program.Run(new[] { "wait 300" });
		Assert.True(Physics.Raycast(pc.transform.position + Vector3.up, Vector3.down, 1.5f, terrain), "no floor under " + pc.transform.position);
	}

	[Fact]
	public void ClickingTheGroundWalksThereAndTheCameraFollowsAndZooms()
	{
		PlayerController pc = EnterCrypt();
		Transform cam = Camera.main.transform;
		Vector3 start = pc.transform.position, offset = cam.position - start;
		Program.ClickWorld(start + new Vector3(4f, 0, 2f));
		Program.Run(new[] { "wait 100" });
		Vector3 end = pc.transform.position;
		Assert.True(end.x > start.x + 2.5f && end.z > start.z + 1f, start + " -> " + end);
		// the model (EntityCommonAtts/Character) turned toward the click: about 63 degrees from +z
		Assert.InRange(pc.transform.Find("EntityCommonAtts/Character").eulerAngles.y, 40f, 85f);
		Assert.Equal(offset.y, (cam.position - end).y, 1);
		Program.Run(new[] { "key a", "key a", "key a", "wait 40" });
		float far = cam.position.y - end.y;
		Assert.True(far > offset.y + 1f, "zoomed out to " + far);
		Program.Run(new[] { "wheel 1", "wait 40" });
		Assert.True(cam.position.y - end.y < far - 1f, "zoomed in to " + (cam.position.y - end.y));
		WalkTheLevel(pc);
	}

	[Fact]
	public void ClickingAnEnemyKillsItForExperienceAndDrops()
	{
		PlayerController pc = EnterCrypt();
		int drops = UnityEngine.Object.FindObjectsOfType(typeof(ItemBehaviour)).Length, experience = 0;
		// A goblin drops gold (picked up by walking over it) or an item more often than not: goblins until one does.
		for (int kills = 0; kills < 4 && UnityEngine.Object.FindObjectsOfType(typeof(ItemBehaviour)).Length == drops && pc.components.gold == 0; kills++)
		{
			EnemyBehaviour goblin = EnemyInFront(pc, 3f);
			Program.ClickWorld(goblin.transform.position + Vector3.up);
			Program.Run(new[] { "wait 600" });
			Assert.True(goblin.components.IsDead(), "goblin life " + goblin.components.GetFinalLife());
			experience += ((Enemy)goblin.components).experienceGived;
			Assert.Equal(experience, pc.components.GetExperience());
		}
		Assert.True(UnityEngine.Object.FindObjectsOfType(typeof(ItemBehaviour)).Length > drops || pc.components.gold > 0, "no drop");
	}

	/// <summary>The rogue's power 1, Bouncing Bomb (a LocalicedType), lands where she right-clicks and hurts the enemies
	/// within its range only; then her shots fly to the goblin and kill it.</summary>
	[Fact]
	public void ARoguesBombHurtsOnlyAroundWhereItLandsAndHerShotsFlyToTheEnemyAndKillIt()
	{
		PlayerController pc = EnterCrypt("btnRogue");
		EnemyBehaviour goblin = EnemyInFront(pc, 5f);
		EnemyBehaviour other = UnityEngine.Object.FindObjectsOfType(typeof(EnemyBehaviour)).Cast<EnemyBehaviour>().First(e => e != goblin && !e.components.IsDead());
		other.transform.position = pc.transform.position + new Vector3(6f, 0, 5f);
		Vector3 spot = pc.transform.position + new Vector3(-2f, 0, 4f);
		Program.Click(Camera.main.WorldToScreenPoint(spot), 1);
		LocalicedEffect bomb = null;
		for (int i = 0; i < 100 && bomb == null; i++)
		{
			Engine.Frame();
			bomb = UnityEngine.Object.FindObjectsOfType(typeof(LocalicedEffect)).Cast<LocalicedEffect>().FirstOrDefault();
		}
		Assert.True(bomb != null && (bomb.transform.position - spot).magnitude < 0.5f, "bomb at " + (bomb ? bomb.transform.position : Vector3.zero) + ", clicked " + spot);
		// it bursts 0.5 s after landing: the goblin 1 from it, the other 6
		goblin.transform.position = bomb.transform.position + new Vector3(1f, 0, 0);
		other.transform.position = bomb.transform.position + new Vector3(6f, 0, 0);
		float life = goblin.components.GetFinalLife(), otherLife = other.components.GetFinalLife();
		Program.Run(new[] { "wait 40" });
		Assert.True(goblin.components.GetFinalLife() < life, "goblin life " + life);
		Assert.True(EntityManager.getManager().CharacterIsCheckable(other.gameObject));
		Assert.Equal(otherLife, other.components.GetFinalLife());
		Program.ClickWorld(goblin.transform.position + Vector3.up);
		bool flew = false;
		for (int i = 0; i < 600 && !goblin.components.IsDead(); i++)
		{
			Engine.Frame();
			flew |= UnityEngine.Object.FindObjectsOfType(typeof(CollidingObject)).Length > 0;
		}
		Assert.True(flew, "no projectile");
		Assert.True(goblin.components.IsDead(), "goblin life " + goblin.components.GetFinalLife());
	}

	/// <summary>The shock of that kind on a Superior weapon of the item database (a roll may leave it out), made certain.</summary>
	static Modifier Shock(int weaponId, ModifierType type)
	{
		Modifier shock = Enumerable.Range(0, 100).Select(i => ((Weapon)((ItemBehaviour)DropSystemScript.getDropSystem().getItem(weaponId, 3, eStats.STRENGTH)
			.GetComponent(typeof(ItemBehaviour))).item).effect.modifiers.FirstOrDefault(m => m.modifierType == type)).First(m => m != null);
		shock.chances = 100;
		return shock;
	}

	/// <summary>The knight's sword carries the item database's shocks in turn: a knockback, after which the goblin's
	/// stats are as they were; a stun, which holds it still for its time. The kill after them gives experience.</summary>
	[Fact]
	public void ShocksHoldAnEnemyForTheirTimeLeaveItsStatsAndTheKillStillGivesExperience()
	{
		PlayerController pc = EnterCrypt();
		Effect attack = pc.components.inventory.GetCurrentWeapon().effect;
		Modifier[] plain = attack.modifiers;
		EnemyBehaviour goblin = EnemyInFront(pc, 3f);
		Enemy g = (Enemy)goblin.components;
		g.SetLifeMax(1000);
		g.SetLife(1000);
		float speed = g.GetFinalStats().move.speed;
		Program.ClickWorld(goblin.transform.position + Vector3.up);
		foreach (ShockOn kind in new[] { ShockOn.KNOCKBACK, ShockOn.STUN })
		{
			attack.modifiers = new[] { plain[0], kind == ShockOn.STUN ? Shock(5, ModifierType.SHOCK_STUN) : Shock(3, ModifierType.SHOCK_KNOCKBACK) };
			for (int i = 0; i < 300 && g.GetCurrentShock() != kind; i++) Engine.Frame();
			Assert.Equal(kind, g.GetCurrentShock());
			attack.modifiers = plain;
			Vector3 at = goblin.transform.position;
			if (kind == ShockOn.STUN)
			{
				Program.Run(new[] { "wait 60" });
				Assert.Equal(ShockOn.STUN, g.GetCurrentShock());
				Assert.True((at - goblin.transform.position).magnitude < 0.01f);
			}
			Program.Run(new[] { "wait 60" });
			Assert.Equal(ShockOn.NONE, g.GetCurrentShock());
			Assert.Equal(speed, g.GetFinalStats().move.speed);
		}
		g.SetLife(1);
		Program.Run(new[] { "wait 100" });
		Assert.True(g.IsDead());
		Assert.Equal(g.experienceGived, pc.components.GetExperience());
	}

	/// <summary>A creature nearby wakes and hurts the player; at no life the player is knocked out, and the notice's Ok brings
	/// it back to the village with full life.</summary>
	[Fact]
	public void AnEnemyNearbyWakesHurtsAndKnocksOutThePlayer()
	{
		PlayerController pc = EnterCrypt();
		EnemyInFront(pc, 4f);
		// it goes for the nearest of the party (the companions too)
		CompanionMain[] companions = UnityEngine.Object.FindObjectsOfType(typeof(CompanionMain)).Cast<CompanionMain>().ToArray();
		Func<float> lives = () => pc.components.GetFinalLife() + companions.Sum(c => c.components.GetFinalLife());
		float life = lives();
		float lowest = life;
		// it may idle and wander a while before it swings; a swing gets past the defence about half the time
		for (int i = 0; i < 3000 && lowest == life; i++)
		{
			Engine.Frame();
			lowest = Math.Min(lowest, lives());
		}
		Assert.True(lowest < life, "never hurt");
		// its last blow (set here: its swings barely pass the knight's defence, and the knight regenerates)
		pc.components.SetLife(0);
		Program.Run(new[] { "wait 200" });
		Assert.Contains(GUI.records, r => r.text != null && r.text.Contains("knocked out"));
		// the death notice's Ok (the tutorial tips' panel holds another btnOkTip, which clickgui would take)
		UGUIObject ok = UnityEngine.Object.FindObjectsOfType(typeof(UGUIObject)).Cast<UGUIObject>().Single(w => w.gameObject.name == "btnOkTip" && w.transform.parent.name == "Tip");
		Program.Click(new Vector3(ok.rectum.center.x, Screen.height - ok.rectum.center.y, 0), 0);
		Program.Run(new[] { "wait 500" });
		Assert.Equal("Village", Application.loadedLevelName);
		Assert.Equal(pc.components.GetFinalStats().main.healthMax, pc.components.GetFinalLife());
	}

	/// <summary>Companions that stand on the player's spot (as they gather by it) are pushed out of its circle and follow its
	/// next clicks: the frames end (a companion inside that circle once spun for ever in CompanionMain.GotoPlace).</summary>
	[Fact]
	public void CompanionsOnThePlayersSpotFollowItsClicks()
	{
		PlayerController pc = EnterCrypt();
		CompanionMain[] companions = UnityEngine.Object.FindObjectsOfType(typeof(CompanionMain)).Cast<CompanionMain>().ToArray();
		Vector3 start = pc.transform.position;
		foreach (CompanionMain companion in companions) companion.transform.position = start;
		var clicks = new System.Threading.Thread(() =>
		{
			for (int k = 0; k < 4; k++)
			{
				Program.ClickWorld(pc.transform.position + new Vector3(k % 2 == 0 ? 3f : -3f, 0, 1f));
				Program.Run(new[] { "wait 60" });
			}
		}) { IsBackground = true };
		clicks.Start();
		Assert.True(clicks.Join(TimeSpan.FromMinutes(2)), "a frame never ended");
		Assert.True((pc.transform.position - start).magnitude > 1f, "the player stayed at " + start);
		foreach (CompanionMain companion in companions)
			Assert.InRange(new Vector2(companion.transform.position.x - pc.transform.position.x, companion.transform.position.z - pc.transform.position.z).magnitude, 1f, 8f);
	}

	/// <summary>The world's boss, from the start: a new knight (level 1, no debug menu) takes the quest log's portal to the
	/// Crypt's floor 1 and walks to the boss by clicks; the boss's card shows as it wakes, it fights back, hits harder below
	/// half life, and its death gives its experience and drops.</summary>
	[Fact]
	public void TheBossOfTheQuestsFloorIsWalkedToShowsItsCardRagesAndDiesForExperienceAndDrops()
	{
		PlayerController pc = EnterCrypt();
		BossBehaviour boss = UnityEngine.Object.FindObjectsOfType(typeof(BossBehaviour)).Cast<BossBehaviour>().Single();
		Texture card = boss.bossPresentation;
		Func<Vector3, float> apart = p => new Vector2(pc.transform.position.x - p.x, pc.transform.position.z - p.z).magnitude;
		Vector3 lair = Generator.getGenerator().transform.InverseTransformPoint(boss.transform.position) / 10;
		List<Vector3> route = Route(r => lair.x >= r.x && lair.x < r.x + r.width && lair.z >= r.z && lair.z < r.z + r.height);
		// clicks a third of a cell apart (the next cell's middle can lie under the HUD) into the boss's room; a click an
		// entity took (a companion, a creature in the way) is made again
		for (int c = 1; c < route.Count; c++)
			for (int third = 1; third <= 3; third++)
			{
				Vector3 point = Vector3.Lerp(route[c - 1], route[c], third / 3f);
				for (int tries = 0; tries < 5 && boss.GetState() == BossState.WAITING && apart(point) > 1.5f; tries++)
				{
					Vector3 was = pc.transform.position;
					Program.ClickWorld(point);
					for (int i = 0; i < 300 && apart(point) > 1.5f && (i < 20 || apart(was) > 0.2f); i++) Engine.Frame();
					Assert.True(pc.transform.position.y > -1f, "fell on the way to " + point + ": " + pc.transform.position);
				}
			}

		// clicks on the boss: the knight goes for it, it wakes (its card shows) and fights back
		var step = typeof(BossBehaviour).GetField("lifeStepCurrent", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		float life = pc.components.GetFinalLife(), lowest = life;
		int xp = pc.components.GetExperience(), items = UnityEngine.Object.FindObjectsOfType(typeof(ItemBehaviour)).Length, gold = pc.components.gold;
		bool raged = false, named = false;
		for (int i = 0; i < 3000 && !boss.components.IsDead(); i++)
		{
			if (i % 60 == 0) Program.ClickWorld(boss.transform.position + Vector3.up);
			Engine.Frame();
			lowest = Math.Min(lowest, pc.components.GetFinalLife());
			raged |= !boss.components.IsDead() && (int)step.GetValue(boss) == 1;
			// its bar names it
			named |= GUI.records.Any(r => r.text != null && r.text.StartsWith("Crypt Boss"));
		}
		Assert.Same(card, BossPresentation.LastTexture);
		Assert.True(boss.components.IsDead(), "boss life " + boss.components.GetFinalLife());
		Assert.True(lowest < life, "never hurt");
		Assert.True(raged, "no second phase");
		Assert.True(named, "no name on its bar");
		Program.Run(new[] { "wait 60" });
		Assert.Equal(xp + boss.components.experienceGived, pc.components.GetExperience());
		Assert.True(UnityEngine.Object.FindObjectsOfType(typeof(ItemBehaviour)).Length > items || pc.components.gold > gold, "no drop");
	}

	[Fact]
	public void ExperienceRaisesTheLevelAndTheSheetSpendsAndUndoesPoints()
	{
		PlayerController pc = EnterCrypt();
		Player p = pc.components;
		float lifeMax = p.GetFinalStats().main.healthMax;
		int strength = p.GetFinalStats().attributes.strength;
		// one gain crosses two thresholds
		p.AddExperience(pc.xpNeededPerLevel[2]);
		Program.Run(new[] { "wait 5" });
		Assert.Equal(3, p.level);
		// a strength class gains 60 life and two points of its main attribute a level, and 3 points to spend; life is full
		Assert.Equal(lifeMax + 120, p.GetFinalStats().main.healthMax);
		Assert.Equal(p.GetFinalStats().main.healthMax, p.GetFinalLife());
		Assert.Equal(strength + 4, p.GetFinalStats().attributes.strength);
		Assert.Equal(6, p.attributesPointsToAssign);

		int defense = p.GetFinalStats().attributes.defense;
		// the sheet slides in: its buttons settle after about 20 frames
		Program.Run(new[] { "clickgui btnCharacterSheet", "wait 30", "clickgui strPlus", "wait 2", "clickgui defPlus", "wait 2" });
		Assert.Equal(strength + 5, p.GetFinalStats().attributes.strength);
		Assert.Equal(defense + 1, p.GetFinalStats().attributes.defense);
		Assert.Equal(4, p.attributesPointsToAssign);
		Program.Run(new[] { "clickgui strMinus", "wait 2" });
		Assert.Equal(strength + 4, p.GetFinalStats().attributes.strength);
		Assert.Equal(5, p.attributesPointsToAssign);
	}

	[Fact]
	public void DamageNeverGoesBelowZeroAndResistanceTakesItsShare()
	{
		Engine.Reset();
		EntityManager m = Scenes.Add<EntityManager>(new GameObject("m"));
		Assert.Equal(7, m.GetDamageResult(15, 8));
		Assert.Equal(0, m.GetDamageResult(12, 15));
		// both sides are rolled between half and all of their maximum
		for (int i = 0; i < 50; i++) Assert.InRange(m.GetDamageResultFromMax(20, 4), 6, 18);
	}
}
