// The prefabs of the game's entities: players (by class and sex), companions, NPCs, merchants,
// enemies, bosses, containers, portals and dropped items.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	// Prefabs are made once; Engine.Reset destroys them, so a destroyed one is made again.
	static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();

	static GameObject Cached(string key, Func<GameObject> make)
	{
		GameObject go;
		if (!s_Prefabs.TryGetValue(key, out go) || !go) s_Prefabs[key] = go = make();
		return go;
	}

	public static int Layer(string name) { return LayerMask.NameToLayer(name); }

	/// <summary>The player's prefab of that class and sex (0 male, 1 female), made once and kept.</summary>
	public static GameObject PlayerPrefab(PlayerClasses playerClass, int sex)
	{
		return Cached("Player" + playerClass + sex, () => MakePlayer(playerClass, sex));
	}

	// ---------------------------------------------------------------- common parts

	/// <summary>A particle system prefab (a ParticleEmitter that the game turns on and off).</summary>
	public static GameObject ParticlePrefab(string name)
	{
		return Cached("PS" + name, () =>
		{
			GameObject ps = Prefab(name);
			ParticleEmitter emitter = Add<ParticleEmitter>(ps);
			emitter.minEmission = emitter.maxEmission = 10f;
			emitter.maxEnergy = emitter.minEnergy = 1f;
			Add<ParticleRenderer>(ps);
			Add<MeshFilter>(ps).mesh = new Mesh();
			return ps;
		});
	}

	static GameObject[] Particles(params string[] names)
	{
		return Array.ConvertAll(names, ParticlePrefab);
	}

	static AnimationClip Clip(string name, float length, bool loop)
	{
		return new AnimationClip { name = name, length = length, wrapMode = loop ? WrapMode.Loop : WrapMode.Once };
	}

	/// <summary>The clips every model carries: the names the game plays on characters and containers.</summary>
	static void AddClips(Animation anim, params string[] extra)
	{
		foreach (string n in new[] { "idle", "run", "walk", "idle_shotgun", "run_shotgun" }) anim.AddClip(Clip(n, 1f, true), n);
		foreach (string n in new[] { "death", "knockdown", "stun", "hit_fist", "shoot", "shoot_shotgun", "wand", "cast", "attack1", "attack2", "close", "opening", "open" })
			anim.AddClip(Clip(n, n == "death" ? 1.5f : 1f, false), n);
		foreach (string n in extra) anim.AddClip(Clip(n, 1f, false), n);
	}

	/// <summary>
	/// A character model as the art imports it: a root whose name holds "@base" with the animated
	/// child (exactly one Animation), its Bip001 bones and, for player models, the equiper's pieces.
	/// </summary>
	static GameObject ModelPrefab(string name, bool equipable)
	{
		return Cached("Model" + name + equipable, () =>
		{
			GameObject root = Prefab(name + "@base");
			GameObject model = Child(root, name);
			AddClips(Add<Animation>(model));
			Child(Child(Child(Child(model, "Bip001"), "Bip001 Pelvis"), "Bip001 Spine"), "Bip001 Spine1");
			Add<SkinnedMeshRenderer>(model).sharedMesh = new Mesh();
			if (equipable)
			{
				CharacterEquiper equiper = Add<CharacterEquiper>(model);
				// face/torso/legs pieces by the armour mesh ids of the item database (0 default, 1, 2).
				for (int i = 0; i < 3; i++)
				{
					SkinnedRenderer(Child(model, "face" + i), "face", "hair");
					SkinnedRenderer(Child(model, "torso" + i), "torso");
					SkinnedRenderer(Child(model, "legs" + i), "legs");
				}
				// weapons by equipped mesh id 1000 + type * 100 + n: group "TT-name" holds items "n".
				GameObject weapons = Child(Child(model, "Bip001"), "Weapons");
				equiper.weaponsContainer = weapons;
				for (int t = 10; t <= 19; t++)
				{
					GameObject group = Child(weapons, t + "-weapons");
					for (int n = 1; n <= 2; n++)
					{
						GameObject w = Child(group, "" + n);
						Add<MeshFilter>(w).mesh = new Mesh();
						Add<MeshRenderer>(w);
					}
				}
				// Streamed from the asset host, one placeholder file of each kind: the torso's texture, the
				// body's mesh and an object added to the weapons (no dash: the equiper skips it).
				WebBasedCharacter web = Add<WebBasedCharacter>(model);
				web.materials = new[] { new WebMaterial { linkedSkinnedMeshRenderer = (SkinnedMeshRenderer)model.transform.Find("torso0").GetComponent(typeof(SkinnedMeshRenderer)),
					textures = new[] { new WebTexture { url = "textures/placeholder.png", textureType = "_MainTex" } } } };
				web.mesh = new WebMesh { url = "meshes/placeholder.assetbundle", linkedSkinnedMeshRenderer = (SkinnedMeshRenderer)model.GetComponent(typeof(SkinnedMeshRenderer)) };
				web.gObj = new WebObject { url = "objects/placeholder.assetbundle", linkedObject = weapons, ObjectWanted = "placeholder" };
				WeaponAuras auras = Add<WeaponAuras>(model);
				auras.fireParticleSystems = new GameObject[0];
				auras.iceParticleSystems = new GameObject[0];
				auras.acidParticleSystems = new GameObject[0];
				auras.lightningParticleSystems = new GameObject[0];
			}
			return root;
		});
	}

	static void SkinnedRenderer(GameObject go, params string[] materials)
	{
		SkinnedMeshRenderer r = Add<SkinnedMeshRenderer>(go);
		r.sharedMesh = new Mesh();
		r.sharedMaterials = Array.ConvertAll(materials, m => new Material((Shader)null) { name = m });
	}

	/// <summary>
	/// The frame every entity shares: CharacterController on its layer, EntityMain with its types,
	/// and the children the Entity* scripts look up (EntityCommonAtts/Character with References and
	/// MoveParticles, Areas/MouseCollisionArea, Selection/Halo, StaticReferences).
	/// </summary>
	static GameObject EntityBase(string name, string layer, int type, int subType, int subSubType, float radius, float height)
	{
		GameObject go = Prefab(name);
		go.layer = Layer(layer);
		CharacterController cc = Add<CharacterController>(go);
		cc.radius = radius;
		cc.height = height;
		cc.center = new Vector3(0, height / 2f, 0);
		EntityMain main = Add<EntityMain>(go);
		main.entityType = type;
		main.entitySubType = subType;
		main.entitySubSubType = subSubType;
		main.dropGroups = new DropGroupIdData[0];
		main.goldGroups = new DropGroupIdData[0];
		main.signOffsetY = height + 0.5f;

		GameObject common = Child(go, "EntityCommonAtts");
		GameObject character = Child(common, "Character");
		ParticleEmitter move = Add<ParticleEmitter>(Child(character, "MoveParticles"));
		move.emit = false;
		GameObject refs = Child(character, "References");
		foreach (string r in new[] { "EffectsStart", "FeedbackStart", "DeadCorpseDissaparition", "Top", "Center", "Bottom", "ShootBasicStart", "ShootShotgunStart" })
		{
			GameObject c = Child(refs, r);
			float y = r == "Top" || r == "FeedbackStart" ? height : r == "Bottom" || r == "DeadCorpseDissaparition" ? 0f : height / 2f;
			c.transform.localPosition = new Vector3(0, y, r.StartsWith("Shoot") ? radius : 0);
		}
		GameObject areas = Child(common, "Areas");
		GameObject mouse = Child(areas, "MouseCollisionArea");
		mouse.transform.localPosition = new Vector3(0, height / 2f, 0);
		mouse.transform.localScale = new Vector3(radius * 2f, height, radius * 2f);
		Add<MeshFilter>(mouse).mesh = new Mesh();
		Add<MeshRenderer>(mouse).enabled = false;
		GameObject halo = Child(Child(common, "Selection"), "Halo");
		Add<MeshRenderer>(halo).enabled = false;
		GameObject statics = Child(go, "StaticReferences");
		Child(statics, "Top").transform.localPosition = new Vector3(0, height, 0);
		Child(statics, "Center").transform.localPosition = new Vector3(0, height / 2f, 0);
		Child(statics, "Bottom");
		return go;
	}

	/// <summary>The anchors where the teleport and death particle systems go.</summary>
	static void SpecificParticleSystems(GameObject go)
	{
		GameObject specific = Child(go, "SpecificParticleSystems");
		Child(specific, "TeleportApparition");
		Child(specific, "TeleportDesapparition");
		Child(specific, "DeadDisapparation");
	}

	static void Areas(GameObject go, float attack, float trigger)
	{
		EntityAttackAreaCheck a = (EntityAttackAreaCheck)go.GetComponent(typeof(EntityAttackAreaCheck));
		if (a) a.radius = attack;
		EntityTriggerAreaCheck t = (EntityTriggerAreaCheck)go.GetComponent(typeof(EntityTriggerAreaCheck));
		if (t)
		{
			t.radius = trigger;
			t.enemiesToAvoidOnWakeup = new EntityTriggerSubType[0];
		}
	}

	/// <summary>The parts every creature and container adds on EntityBase: its behaviour T, selection and mouse area,
	/// its attack and wake-up ranges, its model (equipable: it shows what it wears), the drops and gold of dropGroup (0: none).</summary>
	static T Entity<T>(GameObject go, string model, bool equipable, float attack, float trigger, int dropGroup) where T : Component
	{
		T behaviour = Add<T>(go);
		Add<EntitySelection>(go);
		Add<EntityMouseCollisionAreaCheck>(go);
		Areas(go, attack, trigger);
		((CharacterAnimator)go.GetComponent(typeof(CharacterAnimator))).prefab = ModelPrefab(model, equipable);
		if (dropGroup > 0)
		{
			EntityMain main = (EntityMain)go.GetComponent(typeof(EntityMain));
			main.dropGroups = Drops(dropGroup, 100);
			main.goldGroups = Drops(dropGroup, 100);
		}
		return behaviour;
	}

	/// <summary>The class's main weapon: the rogue's pistol, the mage's staff, the barbarian's axe, else a sword.</summary>
	static Weapon ClassWeapon(PlayerClasses cls, int target, int damage)
	{
		if (cls == PlayerClasses.ROGUE) return MakeWeapon("Pistol", WeaponType.RANGED, 1501, target, damage);
		if (cls == PlayerClasses.MAGE) return MakeWeapon("Bone Staff", WeaponType.STAVE, 1801, target, damage);
		return MakeWeapon(cls == PlayerClasses.BARBARIAN ? "Axe" : "Sword", WeaponType.MELEE, cls == PlayerClasses.BARBARIAN ? 1301 : 1201, target, damage + 1);
	}

	static SoundPlayer Sounds(params SoundLibrary[] sounds) { return new SoundPlayer { sounds = sounds }; }

	static RangeFloat Range(float min, float max) { return new RangeFloat { min = min, max = max }; }

	static CharStats Stats(float life, float mana, int str, int rng, int mag, int def, float speed)
	{
		CharStats s = new CharStats();
		s.main.health = s.main.healthMax = life;
		s.main.mana = s.main.manaMax = mana;
		s.attributes.strength = str;
		s.attributes.ranged = rng;
		s.attributes.magic = mag;
		s.attributes.defense = def;
		s.move.speed = speed;
		return s;
	}

	static Modifier Mod(ModifierType type, int points)
	{
		return new Modifier { modifierType = type, points = points, chances = 100 };
	}

	/// <summary>A weapon effect: melee hits in front (OWN_PLACE), ranged and staves shoot a collider.</summary>
	static Effect WeaponEffect(WeaponType type, int target, int damage)
	{
		Effect e = new Effect { targetSpecificType = target, entsQuant = 1, entsQuantChances = 100, areaRange = 2f, arcSize = 90f };
		// A shot bursts at chest height where it touches its target: its range (plus the target's radius,
		// measured in 3D) reaches the target's feet.
		if (type == WeaponType.RANGED) { e.style = EffectStyle.COLLIDER; e.collidedType = CollidingType.SHOOT_BASIC; e.collidedSpeed = 20f; e.collidedDuration = 1f; e.areaRange = 1.5f; }
		if (type == WeaponType.STAVE) { e.style = EffectStyle.COLLIDER; e.collidedType = CollidingType.ICE_01; e.collidedSpeed = 12f; e.collidedDuration = 1.2f; e.areaRange = 1.5f; }
		e.modifiers = new[] { Mod(ModifierType.DAMAGE_BASE, damage) };
		return e;
	}

	static Weapon MakeWeapon(string title, WeaponType type, int meshID, int target, int damage)
	{
		return new Weapon
		{
			title = title, typeTitle = title, weaponType = type, meshID = meshID, dropMeshID = -1, iconID = 0,
			guiImage = new Texture2D(1, 1), guiImageAlt = new Texture2D(1, 1), allowInQuickbar = true,
			effect = WeaponEffect(type, target, damage), modifiers = new Modifier[0], requirements = new CharStatsAttributes(),
		};
	}

	static Spell MakeSpell(string title, int level, float mana, string anim, Effect effect)
	{
		return new Spell
		{
			title = title, typeTitle = "Spell", description = title, guiImage = new Texture2D(1, 1), guiImageAlt = new Texture2D(1, 1),
			allowInQuickbar = true, level = level, manaCost = mana, manaCostAdditionalPerLevel = 1f, anim = anim, timeToDropEffect = 0.5f,
			// One increment for each effect modifier, added at each level from 2 on; a scroll sells for value.
			effect = effect, effectModifiersAdditionalPerLevel = Array.ConvertAll(effect.modifiers ?? new Modifier[0], m => new ModifierBaseAtts { points = 2 }), useCharacterAttributes = true, value = 40,
			visualAnimations = new SpellVisualAnimationManager { animations = new SpellAnimation[0] },
			visualParticleSystems = new SpellVisualParticleSystemManager { particleSystems = new SpellParticleSystem[0] },
		};
	}

	/// <summary>A kind the game names: an AuraType is a buff on the caster (defence +5 for 10 s, its aura shown
	/// meanwhile); a LocalicedType lands where the player clicked and, 0.5 s in, hits the enemies within 3.</summary>
	static void Kind(Effect e, Enum kind)
	{
		e.arcSize = 360f;
		if (kind is AuraType)
		{
			e.targetSelf = true;
			e.targetOponent = false;
			e.modifiers = new[] { new Modifier { modifierType = ModifierType.DEFENSE_BASE, points = 5, chances = 100, duration = 10f, auraType = (AuraType)kind } };
			return;
		}
		e.style = EffectStyle.LOCALICED;
		e.localicedType = (LocalicedType)kind;
		e.localicedDuration = 1.5f;
		e.areaRange = 3f;
	}

	/// <summary>The scrolls named like a power of those kinds; the others hit the enemies around the player.</summary>
	static readonly Dictionary<string, Enum> s_ScrollKinds = new Dictionary<string, Enum>
	{
		{ "AnimalStyle", AuraType.SPELL_KNIGHT_ANIMAL_STYLE }, { "ShieldsUp", AuraType.SPELL_ROGUE_SHIELD_UP }, { "MBF", AuraType.SPELL_ROGUE_MBF },
		{ "BouncingBomb", LocalicedType.SPELL_ROGUE_BOUNCING_BOMB }, { "HaleysVomit", LocalicedType.SPELL_SORCERER_HALEYS_VOMIT },
		{ "MalachiPunch", LocalicedType.SPELL_SORCERER_MALACHI_PUNCH }, { "Zukalot", LocalicedType.SPELL_SORCERER_ZUCKALOT },
	};

	/// <summary>The scroll prefabs, one per ScrollType, each with the spell it casts.</summary>
	static GameObject[] ScrollPrefabs()
	{
		string[] names = Enum.GetNames(typeof(ScrollType));
		return Array.ConvertAll(names, n => Cached("Scroll" + n, () =>
		{
			GameObject go = Prefab("Scroll" + n);
			Effect e = new Effect { targetSpecificType = Effect.TARGET_SPECIFIC_TYPE_ENEMIES, entsQuant = Effect.ENTS_QUANTITY_ALL, areaRange = 4f, arcSize = 360f };
			e.modifiers = new[] { Mod(ModifierType.DAMAGE_BASE, 20) };
			if (s_ScrollKinds.ContainsKey(n)) Kind(e, s_ScrollKinds[n]);
			Add<ScrollAtts>(go).spell = MakeSpell(n, 1, 0f, "cast", e);
			return go;
		}));
	}

	// ---------------------------------------------------------------- players

	static readonly string[] s_ClassNames = { "Knight", "Rogue", "Mage", "Barbarian" };

	static GameObject MakePlayer(PlayerClasses cls, int sex)
	{
		string className = s_ClassNames[(int)cls];
		// The barbarian has no subsubtype of its own: it counts as a knight (strength) class.
		int subSub = cls == PlayerClasses.ROGUE ? EntityTypes.PLAYER_SUBSUBTYPE_ROGUE : cls == PlayerClasses.MAGE ? EntityTypes.PLAYER_SUBSUBTYPE_MAGUE : EntityTypes.PLAYER_SUBSUBTYPE_KNIGHT;
		GameObject go = EntityBase("Player" + className + (sex == 0 ? "Male" : "Female"), "Player", EntityTypes.TYPE_PLAYER, sex, subSub, 0.5f, 2f);
		go.tag = "Player";
		PlayerController pc = Add<PlayerController>(go);
		Add<EntitySelection>(go).selectionShader = "";
		Add<EntityMouseCollisionAreaCheck>(go);
		Add<EntityAurasSystem>(go);
		Add<EntityCompanionsAttackAreaCheck>(go).radius = 8f;
		((EntityCompanionsGroupAreaCheck)go.GetComponent(typeof(EntityCompanionsGroupAreaCheck))).radius = 4f;
		Areas(go, 1.5f, 0f);
		((CharacterAnimator)go.GetComponent(typeof(CharacterAnimator))).prefab = ModelPrefab(className + (sex == 0 ? "Male" : "Female"), true);
		SpecificParticleSystems(go);
		AudioListener listener = Add<AudioListener>(go);

		// The player camera: looks down on the player from behind; its presets are the zoom steps.
		GameObject camGo = Child(go, "Camera");
		camGo.tag = "MainCamera";
		camGo.transform.localPosition = new Vector3(0, 12, -9);
		camGo.transform.localEulerAngles = new Vector3(53, 0, 0);
		Camera cam = Add<Camera>(camGo);
		cam.fieldOfView = 45f;
		cam.enabled = false;
		CameraController cc = Add<CameraController>(camGo);
		// The share of the way to the zoom asked for that the camera goes each frame.
		cc.smoothness = 0.1f;
		Camera[] presets = new Camera[3];
		for (int i = 0; i < presets.Length; i++)
		{
			GameObject pos = Child(go, "CameraPos" + i);
			pos.transform.localPosition = new Vector3(0, 6 + 6 * i, -5 - 4 * i);
			pos.transform.localEulerAngles = new Vector3(50 + 3 * i, 0, 0);
			presets[i] = Add<Camera>(pos);
			presets[i].enabled = false;
		}
		cc.cameras = presets;

		pc.classType = cls;
		pc.titleName = className;
		pc.classDescription = className;
		pc.listener = listener;
		pc.possibleHeights = new Vector3[5];
		for (int i = 0; i < 5; i++) pc.possibleHeights[i] = Vector3.one * (0.9f + 0.05f * i);
		pc.hairColors = new CustomColor[5];
		pc.skinColors = new CustomColor[5];
		for (int i = 0; i < 5; i++)
		{
			pc.hairColors[i] = new CustomColor { mainColor = new Color(0.2f * i, 0.15f * i, 0.1f * i, 1f), specColor = new Color(1, 1, 1, 1) };
			pc.skinColors[i] = new CustomColor { mainColor = new Color(1f - 0.1f * i, 0.85f - 0.1f * i, 0.7f - 0.1f * i, 1f), specColor = new Color(1, 1, 1, 1) };
		}
		pc.selectedHeight = 2;
		pc.xpNeededPerLevel = new int[30];
		for (int i = 1; i < pc.xpNeededPerLevel.Length; i++) pc.xpNeededPerLevel[i] = pc.xpNeededPerLevel[i - 1] + 100 * i;
		pc.timeToDropIdleCasualAnim = Range(5f, 10f);
		pc.attackAnims = new[] { "attack1", "attack2" };
		pc.deathSound = Sounds();
		pc.attackMeleeSounds = Sounds(SoundLibrary.None);
		pc.attackRangedSounds = Sounds(SoundLibrary.None);
		pc.attackRangedShotgunSounds = Sounds(SoundLibrary.None);
		pc.attackStaveSounds = Sounds(SoundLibrary.None);
		pc.greetingBackSound = Sounds();
		pc.welcomeBackSound = Sounds();
		pc.teleportApparitionPSPrefabs = Particles("TeleportApparition");
		pc.teleportDesapparitionPSPrefabs = Particles("TeleportDesapparition");
		pc.worldParticleSystems = new GameObject[0];
		pc.questDatas = new SaveQuestData[0];
		pc.gameReport = new GameReport();

		Player p = new Player();
		pc.components = p;
		p.level = 1;
		p.experienceAtStart = 0;
		PlayerInventory inv = new PlayerInventory();
		p.inventory = inv;
		inv.bagSlots = new Item[18]; // one for each slot of the bag GUI (6 x 3)
		inv.scrolls = ScrollPrefabs();
		inv.mainWeaponAdditionalModifiers = new[]
		{
			new MainWeaponAdditionalModifier { atLevel = 5, modifier = Mod(ModifierType.DAMAGE_BASE, 3) },
			new MainWeaponAdditionalModifier { atLevel = 10, modifier = Mod(ModifierType.DAMAGE_BASE, 5) },
		};
		inv.punch = MakeWeapon("Punch", WeaponType.MELEE, 0, Effect.TARGET_SPECIFIC_TYPE_ENEMIES, 1);
		int target = Effect.TARGET_SPECIFIC_TYPE_ENEMIES;
		// The class data: main attribute, starting stats and main weapon (slot 2), and its spells.
		if (cls == PlayerClasses.ROGUE)
		{
			p.mainAttributesType = eStats.RANGED;
			p.baseStatsAtStart = Stats(90, 30, 8, 14, 8, 10, 6f);
		}
		else if (cls == PlayerClasses.MAGE)
		{
			p.mainAttributesType = eStats.MAGIC;
			p.baseStatsAtStart = Stats(80, 50, 8, 8, 14, 8, 6f);
		}
		else
		{
			p.mainAttributesType = eStats.STRENGTH;
			p.baseStatsAtStart = Stats(120, 20, 14, 8, 8, 12, 6f);
		}
		Weapon main = ClassWeapon(cls, target, 5);
		main.locked = true;
		inv.weapon = new Weapon[] { null, null, main };
		inv.spellIDAtStart = 0;
		// Twelve powers: the character card and the spell sheet show twelve. The ones the game names for the
		// class (LocalicedType, then AuraType: SPELL_<CLASS>_..., BARBARIAN_...) come first, with their kinds.
		string tag = (cls == PlayerClasses.MAGE ? "SORCERER" : cls.ToString()) + "_";
		List<Enum> kinds = new List<Enum>();
		foreach (Array values in new[] { Enum.GetValues(typeof(LocalicedType)), Enum.GetValues(typeof(AuraType)) })
			foreach (Enum k in values) if (k.ToString().Contains(tag)) kinds.Add(k);
		inv.spells = new Spell[12];
		for (int i = 0; i < inv.spells.Length; i++)
		{
			Effect e = new Effect { targetSpecificType = target, entsQuant = Effect.ENTS_QUANTITY_ALL, areaRange = 3f + i, arcSize = 120f + 40 * i };
			e.modifiers = new[] { Mod(ModifierType.DAMAGE_BASE, 8 + 4 * i) };
			string title = className + " Power " + (i + 1);
			if (i < kinds.Count)
			{
				Kind(e, kinds[i]);
				string k = kinds[i].ToString();
				title = System.Globalization.CultureInfo.InvariantCulture.TextInfo.ToTitleCase(k.Substring(k.IndexOf(tag) + tag.Length).ToLower().Replace('_', ' '));
			}
			inv.spells[i] = MakeSpell(title, i == 0 ? 1 : 0, 5f + 3 * i, "cast", e);
			inv.spells[i].ownerLevelRestriction = 1 + 2 * i;
		}
		inv.spellIndexesSort = new int[inv.spells.Length];
		for (int i = 0; i < inv.spellIndexesSort.Length; i++)
		{
			inv.spellIndexesSort[i] = i;
		}
		return go;
	}

	// ---------------------------------------------------------------- enemies and bosses

	static DropGroupIdData[] Drops(int group, float chance) { return new[] { new DropGroupIdData(group, chance) }; }

	/// <summary>An enemy of EnemyBehaviour: life, damage, experience given; drops and gold of group 1 (enemies).</summary>
	public static GameObject EnemyPrefab(string name, int subType, int subSubType, float life, int damage, int xp, bool ranged)
	{
		return Cached("Enemy" + name, () =>
		{
			GameObject go = EntityBase(name, "Enemies", EntityTypes.TYPE_ENEMY, subType, subSubType, 0.5f, 2f);
			EnemyBehaviour eb = Entity<EnemyBehaviour>(go, name, false, ranged ? 8f : 1.5f, 8f, 1);
			Add<EntityAurasSystem>(go);
			Add<EntityPositionFix>(go);
			eb.title = name;
			eb.deathAnims = new[] { "death" };
			eb.attackAnims = new[] { "attack1", "attack2" };
			eb.idleSounds = Sounds();
			eb.deathSounds = Sounds();
			eb.attackSounds = Sounds();
			eb.timeToDropIdleSoundMin = 5f;
			eb.timeToDropIdleSoundMax = 10f;
			Enemy e = new Enemy { level = 1, experienceGived = xp, mainAttributesType = ranged ? eStats.RANGED : eStats.STRENGTH };
			e.baseStatsAtStart = Stats(life, 0, 5, 5, 5, 5, 4f);
			e.inventory = new EnemyInventory { weapon = MakeWeapon(name, ranged ? WeaponType.RANGED : WeaponType.MELEE, 0, Effect.TARGET_SPECIFIC_TYPE_PLAYER_AND_COMPANIONS, damage) };
			eb.components = e;
			return go;
		});
	}

	/// <summary>A boss (BossBehaviour): one life step that waits, then goes for the closest target; a presentation card.</summary>
	public static GameObject BossPrefab(string name, int subType, int subSubType, float life, int damage, int xp)
	{
		return Cached("Boss" + name, () =>
		{
			GameObject go = EntityBase(name, "Enemies", EntityTypes.TYPE_ENEMY, subType, subSubType, 1f, 3f);
			BossBehaviour bb = Entity<BossBehaviour>(go, name, false, 2.5f, 10f, 4);
			Add<EntityAurasSystem>(go);
			bb.title = name;
			bb.idleSounds = Sounds();
			bb.deadSounds = Sounds();
			bb.timeToDropIdleSoundMin = 5f;
			bb.timeToDropIdleSoundMax = 10f;
			bb.bossPresentation = new Texture2D(512, 256);
			Enemy e = new Enemy { level = 5, experienceGived = xp, mainAttributesType = eStats.STRENGTH };
			e.baseStatsAtStart = Stats(life, 0, 15, 10, 10, 5, 4f);
			e.inventory = new EnemyInventory { weapon = MakeWeapon(name, WeaponType.MELEE, 0, Effect.TARGET_SPECIFIC_TYPE_PLAYER_AND_COMPANIONS, damage) };
			bb.components = e;
			// Two phases: above half life it waits, chases and swings; below half it rages (short waits,
			// a swing all around that hits harder).
			bb.lifeSteps = new[] { BossStep((int)(life / 2), damage, 90f, 2f), BossStep(0, damage * 2, 360f, 0.5f) };
			return go;
		});
	}

	/// <summary>The boss of each world, on its level 1, titled by its world ("Crypt Boss").</summary>
	public static GameObject WorldBoss(eMapType world)
	{
		string map = System.Globalization.CultureInfo.InvariantCulture.TextInfo.ToTitleCase(world.ToString().Substring("MAP_".Length).ToLower());
		return BossPrefab(map + " Boss", 5, (int)world, 200, 7, 200);
	}

	static BossLifeStep BossStep(int minLife, int damage, float arc, float waitMax)
	{
		BossBehaviourSet wait = BossSet("wait", "idle");
		wait.waitTime.on = true;
		wait.waitTime.duration = Range(waitMax / 2f, waitMax);
		wait.waitTime.whenFinishChangeToBehaviour = BossNext("attack");
		BossBehaviourSet attack = BossSet("attack", "run");
		attack.gotoClosestTarget.on = true;
		attack.gotoClosestTarget.whenFinishChangeToBehaviour = BossNext("hit");
		// The swing: the cast effect is sent 0.5 s into the clip, then back to waiting.
		BossBehaviourSet hit = BossSet("hit", "attack1");
		hit.castEffect.on = true;
		hit.castEffect.properties.effect = new Effect { areaRange = 3f, arcSize = arc, entsQuant = Effect.ENTS_QUANTITY_ALL, modifiers = new[] { Mod(ModifierType.DAMAGE_BASE, damage) } };
		hit.castEffect.whenFinishChangeToBehaviour = BossNext("wait");
		return new BossLifeStep { minLife = minLife, atStartGotoBehaviour = BossNext("wait"), behaviours = new[] { wait, attack, hit } };
	}

	static BossBehaviourSet BossSet(string name, string anim)
	{
		return new BossBehaviourSet
		{
			name = name, animation = anim,
			waitTime = new BossBehaviourTypeWaitTime(), gotoClosestTarget = new BossBehaviourTypeGotoClosestTarget(),
			escapeFromClosestTarget = new BossBehaviourTypeEscapeFromClosestTarget(), wander = new BossBehaviourTypeWander(),
			castEffect = new BossBehaviourTypeEffect { properties = MakeSpell(name, 1, 0f, anim, new Effect { modifiers = new Modifier[0] }) },
		};
	}

	static BossChangeBehaviourProbabilitiesSet BossNext(string name)
	{
		return new BossChangeBehaviourProbabilitiesSet { behaviours = new[] { new BossChangeBehaviourProbabilities { changeToBehaviour = name, percentChances = 100 } } };
	}

	// ---------------------------------------------------------------- containers

	/// <summary>A chest (drop group 2) or a barrel (group 3, breakable) of ContainerBehaviour.</summary>
	public static GameObject ContainerPrefab(bool chest)
	{
		return Cached(chest ? "Chest" : "Barrel", () =>
		{
			GameObject go = EntityBase(chest ? "Chest" : "Barrel", "Default", EntityTypes.TYPE_CONTAINER,
				chest ? EntityTypes.CONTAINER_SUBTYPE_CHEST : EntityTypes.CONTAINER_SUBTYPE_BARREL,
				chest ? EntityTypes.CONTAINER_CHEST_SUBSUBTYPE_01 : EntityTypes.CONTAINER_BARREL_SUBSUBTYPE_BASIC_01, 0.6f, 1.2f);
			ContainerBehaviour cb = Entity<ContainerBehaviour>(go, chest ? "Chest" : "Barrel", false, 1.5f, 0f, chest ? 2 : 3);
			Child(go, "OpenParticleSystems");
			cb.openPSPrefabs = Particles("ContainerOpen");
			cb.deathSounds = Sounds();
			cb.removeCollisionCheckWhenOpen = !chest;
			cb.effectToDropWhenOpen = new ContainerEffect { on = false, properties = new Effect { modifiers = new Modifier[0] } };
			return go;
		});
	}

	// ---------------------------------------------------------------- NPCs, companions, portals

	/// <summary>A townsperson of NPCBehaviour with its idle lines; the armour and magic store keepers open the shop on talk.</summary>
	public static GameObject NpcPrefab(string name, int subSubType, params string[] idleLines)
	{
		return Cached("NPC" + name, () =>
		{
			GameObject go = EntityBase(name, "Neutrals", EntityTypes.TYPE_NEUTRAL, EntityTypes.NEUTRAL_SUBTYPE_NPC, subSubType, 0.5f, 2f);
			NPCBehaviour npc = Entity<NPCBehaviour>(go, name, false, 2f, 0f, 0);
			Add<EntityGoto>(go);
			EntityMain main = (EntityMain)go.GetComponent(typeof(EntityMain));
			bool store = subSubType == EntityTypes.NEUTRAL_NPC_SUBSUBTYPE_ARMOR_STORE_KEEPER || subSubType == EntityTypes.NEUTRAL_NPC_SUBSUBTYPE_MAGIC_STORE_KEEPER;
			main.canShop = store;
			if (store)
			{
				GameObject sign = Child(go, "ShopSign");
				sign.transform.localPosition = new Vector3(0, 3f, 0);
				Add<MeshRenderer>(sign);
				main.shopSign = sign;
			}
			npc.greetingSound = Sounds();
			npc.wanderingSounds = Sounds();
			npc.timeWaitingIdle = Range(2f, 4f);
			npc.timeToDropWanderingSound = Range(5f, 10f);
			npc.wanderingParticleSystems = new ParticleEmitter[0];
			npc.timeToTurnWhenTalking = Range(0.2f, 0.4f);
			npc.talkWhenIdle = new TalkOnAirSystem { percentChancesToShow = 100, texts = idleLines };
			npc.talkWhenIdleTimeLapse = Range(6f, 10f);
			npc.teleportApparitionPSPrefabs = Particles("TeleportApparition");
			npc.teleportDesapparitionPSPrefabs = Particles("TeleportDesapparition");
			return go;
		});
	}

	/// <summary>A companion (CompanionMain) of that class: follows, fights, respawns.</summary>
	public static GameObject CompanionPrefab(PlayerClasses cls)
	{
		return Cached("Companion" + cls, () =>
		{
			string className = s_ClassNames[(int)cls];
			int subSub = cls == PlayerClasses.ROGUE ? EntityTypes.COMPANION_SUBSUBTYPE_ROGUE : cls == PlayerClasses.MAGE ? EntityTypes.COMPANION_SUBSUBTYPE_MAGUE : EntityTypes.COMPANION_SUBSUBTYPE_KNIGHT;
			GameObject go = EntityBase("Companion" + className, "Companions", EntityTypes.TYPE_COMPANION, EntityTypes.COMPANION_SUBTYPE_MALE, subSub, 0.5f, 2f);
			// Equipable: Respawn sets the default look and LateUpdate shows the weapon through its CharacterEquiper.
			CompanionMain cm = Entity<CompanionMain>(go, "Companion" + className, true, cls == PlayerClasses.KNIGHT ? 1.5f : 7f, 0f, 0);
			Add<EntityAurasSystem>(go);
			Add<EntityGoto>(go);
			Add<EntityGotoAngle>(go);
			Add<EntityKnockback>(go);
			SpecificParticleSystems(go);
			GameObject respawn = Child(go, "RespawnParticlesPos");
			cm.respawnParticlesPos = respawn;
			cm.portraitImage = new Texture2D(64, 64);
			cm.attackAnims = new[] { "attack1", "attack2" };
			TalkOnAirSystem[] talks = new TalkOnAirSystem[7];
			for (int i = 0; i < talks.Length; i++) talks[i] = new TalkOnAirSystem { percentChancesToShow = 30, texts = new[] { "..." } };
			cm.talkWhenResting = talks[0];
			cm.talkWhenPassiveModeTurnsOn = talks[1];
			cm.talkWhenAggressiveModeTurnsOn = talks[2];
			cm.talkWhenAttack = talks[3];
			cm.talkWhenBeingHurt = talks[4];
			cm.talkWhenDie = talks[5];
			cm.talkWhenRespawn = talks[6];
			cm.teleportApparitionPSPrefabs = Particles("TeleportApparition");
			cm.teleportDesapparitionPSPrefabs = Particles("TeleportDesapparition");
			cm.deadDisapparationPSPrefabs = Particles("DeadDisapparation");
			cm.maxGotoPlacesQuantity = 5;
			cm.targetDistanceToCalculateNextPlace = 1f;
			cm.maxSpeedToGetBackClose = 2;
			cm.wanderingRandomArcSizeFromPlayer = 90f;
			cm.wanderSpeed = 0.5f;
			cm.chancesToDoCriticalDamage = 5;
			cm.hitAnimationsTimeToDamage = 0.55f;
			cm.timeToTalkWhenResting = Range(10f, 20f);
			cm.timeResting = Range(1f, 3f);
			cm.timeToTeleportWhenFarFromPlayer = Range(3f, 5f);
			cm.timeCloseFromFarToGroup = Range(1f, 2f);
			cm.timeToRegroupWhenPlayerMoves = Range(0.5f, 1f);
			cm.timeTryingToAttackEnemy = Range(3f, 5f);
			cm.timeAttackFrustration = Range(2f, 3f);
			cm.timeDeadCorpseToDissapear = Range(2f, 3f);
			cm.timeDeadDissapearedToRespawn = Range(5f, 8f);
			cm.timeWanderingOff = Range(1f, 2f);
			int target = Effect.TARGET_SPECIFIC_TYPE_ENEMIES;
			Companion c = new Companion { level = 1 };
			c.mainAttributesType = cls == PlayerClasses.ROGUE ? eStats.RANGED : cls == PlayerClasses.MAGE ? eStats.MAGIC : eStats.STRENGTH;
			c.baseStatsAtStart = Stats(100, 30, 10, 10, 10, 10, 6f);
			c.inventory = new CompanionInventory { weapon = ClassWeapon(cls, target, 4) };
			cm.components = c;
			return go;
		});
	}

	/// <summary>A portal (NeutralPortalBehaviour) with its "Mesh": quest portals and town portals (GotoPlace set by the quests).</summary>
	public static GameObject PortalPrefab(bool quest)
	{
		return Cached(quest ? "QuestPortal" : "TownPortal", () =>
		{
			GameObject go = EntityBase(quest ? "QuestPortal" : "TownPortal", "Neutrals", EntityTypes.TYPE_NEUTRAL, EntityTypes.NEUTRAL_SUBTYPE_PORTAL, 0, 0.8f, 2.5f);
			NeutralPortalBehaviour portal = Add<NeutralPortalBehaviour>(go);
			EntitySelection selection = Add<EntitySelection>(go);
			selection.showPortalTip = true;
			// No CharacterAnimator: the portal lights its halo instead of swapping shaders.
			selection.selectionShader = "";
			Add<EntityMouseCollisionAreaCheck>(go);
			GameObject mesh = Child(go, "Mesh");
			Add<MeshFilter>(mesh).mesh = new Mesh();
			Add<MeshRenderer>(mesh);
			// The five scrolling parts of the portal's look.
			portal.part1 = new UVAnimator(mesh); portal.part2 = new UVAnimator(mesh); portal.part3 = new UVAnimator(mesh);
			portal.part4 = new UVAnimator(mesh); portal.part5 = new UVAnimator(mesh);
			portal.goToPlace = new GotoPlace { world = 0, level = 0, toRoomId = 255 };
			// The engine's serializer fills every serializable field: a portal placed at a point owns no room area.
			portal.aparitionAreaRef = new TelepAreaScriptData(null);
			return go;
		});
	}

	/// <summary>
	/// The dropped item DropSystemScript copies (its baseItem): ItemBehaviour with EntityMain, the
	/// EntityCommonAtts/Character node that carries the drop mesh, and ParticleSystems/Idle, Pickup.
	/// </summary>
	public static ItemBehaviour DroppedItemPrefab()
	{
		return (ItemBehaviour)Cached("DroppedItem", () =>
		{
			GameObject go = EntityBase("ItemPickup", "Default", EntityTypes.TYPE_ITEM, 0, 0, 0.3f, 0.6f);
			ItemBehaviour ib = Add<ItemBehaviour>(go);
			Add<EntitySelection>(go);
			Add<EntityMouseCollisionAreaCheck>(go);
			Add<CharacterAnimator>(go).prefab = DropMeshes()[(int)ItemPickupMeshID.SPECIAL];
			GameObject ps = Child(go, "ParticleSystems");
			Child(ps, "Idle");
			Child(ps, "Pickup");
			ib.idlePSPrefabs = Particles("ItemIdle");
			ib.pickupPSPrefabs = Particles("ItemPickup");
			ib.specialIdlePSPrefabs = Particles("ItemSpecialIdle");
			ib.specialPickupPSPrefabs = Particles("ItemSpecialPickup");
			return go;
		}).GetComponent(typeof(ItemBehaviour));
	}

	/// <summary>
	/// The meshes of dropped items (DropSystemScript's objMeshes), indexed by ItemPickupMeshID and
	/// then 22 for gold. Their names hold "Pickup" (CharacterAnimator then leaves the item's scripts on);
	/// each is its own animated model.
	/// </summary>
	public static GameObject[] DropMeshes()
	{
		string[] names = Enum.GetNames(typeof(ItemPickupMeshID));
		GameObject[] meshes = new GameObject[names.Length + 1];
		for (int i = 0; i <= names.Length; i++)
		{
			string name = (i < names.Length ? names[i] : "GOLD") + "Pickup";
			meshes[i] = Cached("Drop" + name, () =>
			{
				GameObject go = Prefab(name);
				Animation anim = Add<Animation>(go);
				anim.AddClip(Clip("idle", 1f, true), "idle");
				Add<MeshFilter>(go).mesh = new Mesh();
				Add<MeshRenderer>(go);
				return go;
			});
		}
		return meshes;
	}

	/// <summary>
	/// QuestSystem's entity list, indexed by the entity ids of the quest scripts: the quest portal
	/// at EID_PORTAL (0), the knight and mage companions (1, 2) that quest script 0 spawns beside the
	/// player, and the town portal at EID_PORTAL2 (100).
	/// </summary>
	public static EntityMain[] QuestEntities()
	{
		EntityMain[] list = new EntityMain[QuestSystem.EID_PORTAL2 + 1];
		list[QuestSystem.EID_PORTAL] = (EntityMain)PortalPrefab(true).GetComponent(typeof(EntityMain));
		list[1] = (EntityMain)CompanionPrefab(PlayerClasses.KNIGHT).GetComponent(typeof(EntityMain));
		list[2] = (EntityMain)CompanionPrefab(PlayerClasses.MAGE).GetComponent(typeof(EntityMain));
		list[QuestSystem.EID_PORTAL2] = (EntityMain)PortalPrefab(false).GetComponent(typeof(EntityMain));
		return list;
	}

	/// <summary>The enemies of each world, weakest first (the dungeon difficulty sets draw from them). A hit is the
	/// damage (plus the strength share) against the defence, both rolled from half to all: a goblin's 12 gets past a
	/// new knight's defence 12 about half the time.</summary>
	public static GameObject[] WorldEnemies(eMapType world)
	{
		switch (world)
		{
		case eMapType.MAP_LAVA:
			return new[] { EnemyPrefab("Orc", 7, 0, 60, 16, 20, false), EnemyPrefab("OrcArcher", 7, 1, 45, 15, 22, true), EnemyPrefab("Golem", 8, 0, 120, 22, 40, false) };
		case eMapType.MAP_ICY:
			return new[] { EnemyPrefab("Troll", 4, 0, 70, 17, 24, false), EnemyPrefab("IceGhoul", 3, 1, 55, 16, 22, false), EnemyPrefab("IceGolem", 8, 1, 130, 23, 44, false) };
		case eMapType.MAP_SWAMP:
			return new[] { EnemyPrefab("SwampTroll", 4, EntityTypes.ENEMY_TROLL_SUBSUBTYPE_SWAMP, 80, 18, 28, false), EnemyPrefab("Serpent", EntityTypes.ENEMY_SUBTYPE_SERPENT, EntityTypes.ENEMY_SERPENT_SUBSUBTYPE_SERPENT, 60, 17, 26, true), EnemyPrefab("SwampGolem", 8, 2, 140, 24, 48, false) };
		case eMapType.MAP_SCOVILLE:
			return new[] { EnemyPrefab("FireGoblin", 1, 1, 70, 18, 30, false), EnemyPrefab("Dragonling", 6, 0, 90, 19, 34, true), EnemyPrefab("LavaGolem", 8, 4, 150, 25, 52, false) };
		default:
			return new[] { EnemyPrefab("Goblin", 1, 0, 30, 12, 10, false), EnemyPrefab("GoblinSpearer", 1, EntityTypes.ENEMY_GOBLIN_SUBSUBTYPE_SPEARER, 35, 12, 12, true), EnemyPrefab("Ghoul", 3, 0, 60, 16, 20, false) };
		}
	}
}
