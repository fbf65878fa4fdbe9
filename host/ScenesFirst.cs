// The first scene (what the engine loads at start) and the character select scene.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>Takes the first values of the game's static fields, which every FirstScene puts back; call it
	/// before the game's code first runs in a process that starts the game more than once (tests).</summary>
	public static void SnapshotGameStatics()
	{
		FirstParts.SnapshotGameStatics();
	}

	/// <summary>The managers of the character select scene's ManagersCreator (made with the first scene).</summary>
	static GameObject[] s_ManagerPrefabs;

	/// <summary>GameController with its WebAssetsManager, FirstLaunch, LoginChecker, FadeScreen, AudioManager,
	/// the intro movie and the guest landing page. These stay for the whole run: every later scene is added.
	/// language: the TextManager's selected_language (scene data), made first: everything asks it for texts.</summary>
	public static void FirstScene(string root, int language = 0)
	{
		FirstParts.ResetGameStatics();
		Add<TextManager>(new GameObject("TextManager")).selected_language = language;
		s_ManagerPrefabs = FirstParts.ManagerPrefabs();
		// The achievements are there before character select starts (its card reads them in Start);
		// ManagersCreator then skips them by name.
		GameObject achievements = (GameObject)UnityEngine.Object.Instantiate(Array.Find(s_ManagerPrefabs, m => m.name == "AchievementController"));
		achievements.name = "AchievementController";

		// GameController reads its WebAssetsManager in Awake: the fields are set while the object is off.
		GameObject controllerGO = new GameObject("GameController");
		controllerGO.active = false;
		GameController controller = Add<GameController>(controllerGO);
		WebAssetsManager assets = new WebAssetsManager();
		assets.nextScene = new WebScene();
		assets.screenLoaderPrefab = FirstParts.ScreenLoaderPrefab();
		assets.coreManagersPrefab = FirstParts.CorePrefab();
		controller.webAssetManager = assets;

		GameObject fadeGO = new GameObject("FadeScreen");
		FadeScreen fade = Add<FadeScreen>(fadeGO);
		fade.blackTexture = new Texture2D(1, 1) { name = "black" };

		GameObject audioGO = new GameObject("AudioManager");
		audioGO.active = false;
		AudioManager audio = Add<AudioManager>(audioGO);
		audio.globalSoundVolume = 1f;
		audio.globalMusicVolume = 1f;
		Array sounds = Enum.GetValues(typeof(SoundLibrary));
		audio.soundList = new AudioClip[sounds.Length];
		foreach (SoundLibrary s in sounds) audio.soundList[(int)s] = AudioClip.Create(s.ToString(), 22050, 1, 44100, false, false);
		// Music is streamed from the asset host; every track plays the same placeholder file.
		Array tracks = Enum.GetValues(typeof(MusicLibrary));
		audio.musicList = new WebAudio[tracks.Length];
		foreach (MusicLibrary m in tracks) audio.musicList[(int)m] = new WebAudio { url = m == MusicLibrary.None ? string.Empty : "music/placeholder.wav" };

		GameObject launchGO = new GameObject("FirstLaunch");
		FirstLaunch launch = Add<FirstLaunch>(launchGO);
		launch.isWebVersion = true;
		launch.configFileName = "file://" + System.IO.Path.GetFullPath(System.IO.Path.Combine(root, "assets", "paths.txt"));

		GameObject loginGO = new GameObject("LoginChecker");
		LoginChecker login = Add<LoginChecker>(loginGO);
		// While the first scene runs, a login only marks the launch ready; the load waits for the next scene.
		login.FirstLaunchGO = launchGO;
		controller.login = login;

		// The intro movie: a GUITexture with its sound, and a skip button.
		GameObject movieGO = new GameObject("MovieIntro");
		Add<GUITexture>(movieGO);
		Add<AudioSource>(movieGO);
		UMoviePlayer movie = Add<UMoviePlayer>(movieGO);
		movie.launcher = launch;
		movie.videoFileName = "LevelUp_intro_";
		movie.ChildGUI = FirstParts.Root(movieGO, "IntroGUI", true);
		Btn<UButton>(movie.ChildGUI, "btnSkipVideo", 680, 540, 100, 40, movie);
		launch.movieIntro = movie;

		// Offered to a guest after the intro: sign in or play as a guest.
		UGUI guest = FirstParts.Root(null, "GuestLandingPage", false);
		guest.dispatchChildEvents = true;
		Spr<USprite>(guest, "guestBackground", 200, 150, 400, 300);
		Btn<UButton>(guest, "btnLogin", 250, 380, 120, 40, launch);
		Btn<UButton>(guest, "btnGuest", 430, 380, 120, 40, launch);
		guest.gameObject.active = false;
		launch.GuestLandingPage = guest;

		// The debug menu: nothing shows until its key password (I D K F A) is typed; it stays for the run.
		DebugGuiScript debugGui = Add<DebugGuiScript>(new GameObject("DebugGUI"));
		debugGui.enemyType = new debugEntityRefernce[] { new debugEntityRefernce { enemySubtype = WorldEnemies(eMapType.MAP_CRYPT) } };

		audioGO.active = true;
		controllerGO.active = true;
	}

	/// <summary>The character select: ManagersCreator with the managers it needs (Persistenciator starts here,
	/// after the login, and loads the roster), the spawn point of the shown character, and the ToonGUI with
	/// its widgets under a UGUI root, all under LocalAssets (destroyed when the next scene is added).</summary>
	public static void VillageToonSelect()
	{
		GameObject local = new GameObject("LocalAssets");
		// The quest system is the character select's own, outside LocalAssets: each load of the scene makes a new
		// one, whose Awake tears the last character's down; ManagersCreator then skips it by name.
		GameObject quests = (GameObject)UnityEngine.Object.Instantiate(Array.Find(s_ManagerPrefabs, m => m.name == "QuestSystem"));
		quests.name = "QuestSystem";

		GameObject creatorGO = Child(local, "ManagersCreator");
		ManagersCreator creator = Add<ManagersCreator>(creatorGO);
		creator.prefabs = s_ManagerPrefabs;

		GameObject cameraGO = Child(local, "Main Camera");
		cameraGO.tag = "MainCamera";
		cameraGO.transform.position = new Vector3(120f, 2f, 114f);
		Add<Camera>(cameraGO);

		GameObject ground = Child(local, "Ground");
		ground.layer = LayerMask.NameToLayer("Terrain");
		ground.transform.position = new Vector3(120f, -0.5f, 120f);
		ground.transform.localScale = new Vector3(20f, 1f, 20f);
		Add<BoxCollider>(ground);

		// Character select stands in the village: a new character enters it where it was shown,
		// by the village's start (a saved character's default x/z).
		GameObject spawn = Child(local, "PlayerSpawnPos");
		spawn.transform.position = new Vector3(120f, 0f, 120f);
		Add<PlayerSpawnPos>(spawn);

		UGUI root = FirstParts.Root(local, "UGUI", false);
		ToonGUI toon = Add<ToonGUI>(Child(local, "ToonGUI"));
		toon.playerSpawnPosition = spawn.transform;
		toon.playerPrefabKnightMale = PlayerPrefab(PlayerClasses.KNIGHT, 0);
		toon.playerPrefabRogueMale = PlayerPrefab(PlayerClasses.ROGUE, 0);
		toon.playerPrefabMageMale = PlayerPrefab(PlayerClasses.MAGE, 0);
		toon.playerPrefabBarbarianMale = PlayerPrefab(PlayerClasses.BARBARIAN, 0);
		toon.playerPrefabKnightFemale = PlayerPrefab(PlayerClasses.KNIGHT, 1);
		toon.playerPrefabRogueFemale = PlayerPrefab(PlayerClasses.ROGUE, 1);
		toon.playerPrefabMageFemale = PlayerPrefab(PlayerClasses.MAGE, 1);
		toon.playerPrefabBarbarianFemale = PlayerPrefab(PlayerClasses.BARBARIAN, 1);
		FirstParts.ToonWidgets(root, toon);
	}

	/// <summary>The pieces of the two scenes above.</summary>
	static class FirstParts
	{
		static Dictionary<FieldInfo, object> s_Statics;

		/// <summary>Takes the first values of the game's static fields (once; the earlier the better).</summary>
		internal static void SnapshotGameStatics()
		{
			if (s_Statics != null) return;
			s_Statics = new Dictionary<FieldInfo, object>();
			foreach (Type t in typeof(ToonGUI).Assembly.GetTypes())
			{
				if (t.ContainsGenericParameters) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly) s_Statics[f] = f.GetValue(null);
			}
		}

		/// <summary>A new start is a new run of the game: its static fields go back to their first values,
		/// as when the program starts again (tests start the game many times in one process).</summary>
		internal static void ResetGameStatics()
		{
			if (s_Statics == null) { SnapshotGameStatics(); return; }
			// Lists and tables the game fills in place come back as copies of their first contents.
			foreach (KeyValuePair<FieldInfo, object> f in s_Statics)
				f.Key.SetValue(null, f.Value is UnityScript.Lang.Array ? new UnityScript.Lang.Array((System.Collections.IEnumerable)f.Value)
					: f.Value is ICloneable && !(f.Value is string) ? ((ICloneable)f.Value).Clone() : f.Value);
		}

		/// <summary>A UGUI root object (deny: it does not take UGUI.root, for the first scene's own screens).</summary>
		internal static UGUI Root(GameObject parent, string name, bool deny)
		{
			GameObject go = parent == null ? new GameObject(name) : Child(parent, name);
			UGUI u = Add<UGUI>(go);
			u.denyRootPriviledge = deny;
			u.cursors = new Texture[0];
			return u;
		}

		/// <summary>The load screen WebAssetsManager shows between scenes: SceneLoader with its labels,
		/// progress bar, background and tips on a UGUI of its own.</summary>
		internal static GameObject ScreenLoaderPrefab()
		{
			GameObject prefab = Prefab("ScreenLoader");
			SceneLoader loader = Add<SceneLoader>(prefab);
			UGUI gui = Root(prefab, "LoaderGUI", true);
			loader.loaderGui = gui;
			loader.backgroundImageRef = Spr<USprite>(gui, "background", 0f, 0f, 900f, 600f);
			loader.backTextureList = Tex("loadingBackground", 900f, 600f);
			loader.progressBar = Spr<USprite>(gui, "progressBar", 250f, 540f, 400f, 16f);
			loader.labelProgressShadow = Lbl(gui, "labelProgressShadow", 251f, 511f, 400f, "");
			loader.labelProgress = Lbl(gui, "labelProgress", 250f, 510f, 400f, "");
			loader.tipLabel = Lbl(gui, "tipLabel", 150f, 450f, 600f, "");
			loader.tips = new string[] {
				"Click on the ground to walk there.",
				"Click on an enemy to attack it.",
				"Press LeftAlt to see the items on the ground.",
				"Drink a potion when your health runs low." };
			return prefab;
		}

		/// <summary>The managers the character select needs, one prefab each, named after the manager: the
		/// character select's ManagersCreator makes each once (skipped when one of that name exists), and they
		/// stay for the rest of the run.</summary>
		internal static GameObject[] ManagerPrefabs()
		{
			List<GameObject> list = new List<GameObject>();
			QuestSystem quests = Add<QuestSystem>(Manager("QuestSystem", list));
			// The quest texts were scene data: placeholders "Quest s text g.l" by script, group and line.
			quests.texts = QuestTexts("text");
			quests.logtexts = QuestTexts("log");
			quests.logtextsMaps = QuestTexts("map");
			// Script 0 (src/Resources/ScriptMe0.txt) reads these entries: keys of the language texts.
			quests.texts[0].texts[0].texts = new[] { "The old crypt is crawling with monsters. Go there and slay five of them!", "Well done! Take this gold as your reward." };
			quests.logtexts[0].texts[0].texts = new[] { "Clear the Crypt", "Slay five monsters in the crypt.", "Back to the Village", "Take the portal back to the village." };
			quests.logtextsMaps[0].texts[0].texts = new[] { "Crypt" };
			quests.tutorials = new Texture[16];
			for (int i = 0; i < quests.tutorials.Length; i++) quests.tutorials[i] = Tex("tutorial" + (i + 1), 256f, 128f);
			quests.entities = QuestEntities();
			quests.signPrefab = new SignPrefab[0];
			quests.questDialogPrefab = QuestDialogPrefab();

			Persistenciator persistence = Add<Persistenciator>(Manager("Persistenciator", list));
			persistence.playersPrefab = new SexGO[2];
			for (int sex = 0; sex < 2; sex++)
			{
				persistence.playersPrefab[sex] = new SexGO { prefab = new GameObject[(int)PlayerClasses.COUNT] };
				for (int c = 0; c < (int)PlayerClasses.COUNT; c++) persistence.playersPrefab[sex].prefab[c] = PlayerPrefab((PlayerClasses)c, sex);
			}

			DropSystemScript drops = Add<DropSystemScript>(Manager("DropSystemScript", list));
			drops.baseItem = DroppedItemPrefab();
			// By dropMeshID: the ItemPickupMeshID values, then gold.
			string[] meshes = Enum.GetNames(typeof(ItemPickupMeshID));
			drops.objMeshes = new GameObject[meshes.Length + 1];
			drops.objSounds = new SoundLibrary[meshes.Length + 1];
			for (int i = 0; i <= meshes.Length; i++)
			{
				string mesh = i < meshes.Length ? meshes[i] : "GOLD";
				drops.objMeshes[i] = ModelPrefab("Drop" + mesh, false);
				drops.objSounds[i] = mesh == "GOLD" ? SoundLibrary.PickupGold : mesh.StartsWith("HEALTH") || mesh.StartsWith("MANA") ? SoundLibrary.PotionDrop
					: mesh == "ARMOR" ? SoundLibrary.ArmorDrop : mesh == "RING" || mesh == "PENDANT" ? SoundLibrary.JewelDrop : SoundLibrary.WeaponDrop;
			}
			// The item icons by iconID (assets/items/items.txt uses 0..51).
			drops.guiImages = new Texture2D[52];
			for (int i = 0; i < drops.guiImages.Length; i++) drops.guiImages[i] = new Texture2D(40, 40) { name = "ItemIcon" + i };

			AchievementController achievements = Add<AchievementController>(Manager("AchievementController", list));
			int id = 0;
			foreach (FieldInfo f in typeof(AchievementController).GetFields())
			{
				if (!typeof(Achievement).IsAssignableFrom(f.FieldType)) continue;
				Achievement a = (Achievement)Activator.CreateInstance(f.FieldType);
				a.id = id++;
				a.name = f.FieldType.Name.Substring("Achievement".Length);
				f.SetValue(achievements, a);
			}

			// This build is "LevelUp" (its intro is LevelUp_intro_): a level up gives points to spend on the sheet.
			Add<ProjectManager>(Manager("ProjectManager", list)).projectName = ProjectName.LevelUp;
			return list.ToArray();
		}

		static QuestString[] QuestTexts(string kind)
		{
			QuestString[] all = new QuestString[4];
			for (int s = 0; s < all.Length; s++)
			{
				all[s] = new QuestString { texts = new InnerQuestString[64] };
				for (int g = 0; g < 64; g++)
				{
					all[s].texts[g] = new InnerQuestString { texts = new string[16] };
					for (int l = 0; l < 16; l++) all[s].texts[g].texts[l] = "Quest " + s + " " + kind + " " + g + "." + l;
				}
			}
			return all;
		}

		static GameObject Manager(string name, List<GameObject> list)
		{
			GameObject prefab = Prefab(name);
			list.Add(prefab);
			return prefab;
		}

		/// <summary>The Core managers WebAssetsManager instantiates as "Core" for every scene after the character
		/// select (a prefab, nothing runs until then): EntityManager with the managers it calls, CompanionManager
		/// and the game GUI, which wants the player the character select made.</summary>
		internal static GameObject CorePrefab()
		{
			GameObject core = Prefab("Core");

			GameObject feedbackText = Prefab("FeedbackText");
			FeedbackTextAtts atts = Add<FeedbackTextAtts>(feedbackText);
			atts.bufferSize = 8;
			atts.shadowsRenderOffset = new Vector3(0.03f, -0.03f, 0.03f);
			Add<TextMesh>(feedbackText);
			Add<MeshRenderer>(feedbackText);

			GameObject colliding = Child(core, "CollidingObjectsManager");
			// The projectiles, one per CollidingType: a radial collision area and the Resources anchors.
			string[] collidingTypes = Enum.GetNames(typeof(CollidingType));
			GameObject[] projectiles = new GameObject[collidingTypes.Length];
			for (int i = 0; i < projectiles.Length; i++)
			{
				projectiles[i] = Prefab("Colliding" + collidingTypes[i]);
				CollidingObject projectile = Add<CollidingObject>(projectiles[i]);
				projectile.aliveParticleSystemsPrefabs = new GameObject[0];
				projectile.deadParticleSystemsPrefabs = new GameObject[0];
				Child(Child(projectiles[i], "Areas"), "CollisionAreaRadial").transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
				GameObject resources = Child(projectiles[i], "Resources");
				foreach (string r in new[] { "AliveParticleSystems", "AliveLight", "ExplodingParticleSystems", "ExplodingLight" }) Child(resources, r);
			}
			Add<CollidingObjectsManager>(colliding).collidingObjectsTypes = projectiles;
			GameObject localiced = Child(core, "LocalicedEffectManager");
			// One area effect per LocalicedType: a particle system at the spot, hitting 0.5 s in.
			Add<LocalicedEffectManager>(localiced).localicedEffectsPrefabs = Array.ConvertAll(Enum.GetNames(typeof(LocalicedType)), n =>
			{
				LocalicedEffect l = Add<LocalicedEffect>(Prefab("Localiced" + n));
				l.timeToApplyEffect = 0.5f;
				l.animations = new LocalicedEffectAnimation[0];
				l.particleSystems = new[] { new LocalicedEffectParticleSystem { prefab = ParticlePrefab("Localiced" + n + "Particles") } };
				return l.gameObject;
			});
			GameObject feedback = Child(core, "FeedbackManager");
			FeedbackTextGroup[] groups = new FeedbackTextGroup[Enum.GetValues(typeof(FeedbackTextType)).Length];
			for (int i = 0; i < groups.Length; i++) groups[i] = new FeedbackTextGroup { textFeedbackReference = feedbackText };
			Add<FeedbackManager>(feedback).textsGroups = groups;
			GameObject global = Child(core, "GlobalEffectManager");
			GlobalEffectManager globalEffects = Add<GlobalEffectManager>(global);
			globalEffects.levelUpVisualPSGroups = new CharacterLevelUpPS[0];
			globalEffects.damageBadVisualPSPrefabs = new GameObject[0];
			globalEffects.damageGoodVisualPSPrefabs = new GameObject[0];
			GameObject aura = Child(core, "AuraManager");
			// One aura per AuraType: a particle system on the character's centre while it lasts.
			Add<AuraManager>(aura).aurasPrefabs = Array.ConvertAll(Enum.GetNames(typeof(AuraType)), n =>
			{
				Aura a = Add<Aura>(Prefab("Aura" + n));
				a.animations = new AuraAnimation[0];
				a.particleSystems = new[] { new AuraParticleSystem { location = AuraPosition.CHARACTER_CENTER, prefab = ParticlePrefab("Aura" + n + "Particles") } };
				return a.gameObject;
			});

			// EntityManager's children are what it spawns in a level (OnLevelWasLoaded destroys them):
			// the other managers are its siblings.
			GameObject entityGO = Child(core, "EntityManager");
			EntityManager entities = Add<EntityManager>(entityGO);
			entities.collidingObjectsManager = colliding;
			entities.localicedEffectsManager = localiced;
			entities.feedbackManager = feedback;
			entities.globalEffectManager = global;
			entities.auraManager = aura;

			Add<CompanionManager>(Child(core, "CompanionManager"));

			GameGui(core);
			return core;
		}

		/// <summary>Every widget ToonGUI reads, named as its OnClick compares them. Virtual screen: 600 high.</summary>
		internal static void ToonWidgets(UGUI root, ToonGUI t)
		{
			UGUIObject a = W<UGUIObject>(root, "containerofall", 0f, 0f);
			t.containerofall = a;

			// The roster.
			UGUIObject s = W<UGUIObject>(a, "toonSelectUGUI", 0f, 0f);
			s.eventHandler = t;
			t.toonSelectUGUI = s;
			t.nameLabel = Lbl(s, "nameLabel", 300f, 20f, 200f, "");
			t.titleText = Lbl(s, "titleText", 300f, 45f, 200f, "");
			t.charText = Lbl(s, "charText", 300f, 70f, 200f, "");
			Btn<UButton>(s, "charLeft", 230f, 280f, 40f, 40f, t);
			Btn<UButton>(s, "charRight", 530f, 280f, 40f, 40f, t);
			t.playButton = Btn<UButton>(s, "Play", 350f, 540f, 100f, 40f, t);
			t.newToonButton = Btn<UButton>(s, "btnNewToon", 20f, 540f, 120f, 40f, t);
			t.deleteButton = Btn<UButton>(s, "btnDelete", 160f, 540f, 120f, 40f, t);
			t.btnLogin = Btn<UButton>(s, "btnLogin", 660f, 10f, 100f, 30f, t);
			t.USER_NAME = Lbl(s, "USER_NAME", 660f, 45f, 120f, "");
			Btn<UButton>(s, "helpBtn", 660f, 420f, 100f, 30f, t);
			Btn<UButton>(s, "AboutBtn", 660f, 460f, 100f, 30f, t);
			Btn<UButton>(s, "OptionsBtn", 660f, 500f, 100f, 30f, t);
			UGUIObject deleteBox = W<UGUIObject>(s, "deleteCharacterContainer", 300f, 200f);
			deleteBox.eventHandler = t;
			Lbl(deleteBox, "deleteQuestion", 0f, -30f, 200f, "Delete this character?");
			Btn<UButton>(deleteBox, "btnDeleteYes", 0f, 0f, 80f, 30f, t);
			Btn<UButton>(deleteBox, "btnDeleteNo", 100f, 0f, 80f, 30f, t);
			deleteBox.enabled = false;
			t.deleteCharacterContainer = deleteBox;
			t.charDesc = CharDesc(s, t);
			t.fakeLoginBox = W<UBox>(s, "fakeLoginBox", 640f, 5f);
			t.fakeLoginBox.background = Tex("fakeLoginBox", 150f, 70f);
			t.fakeLoginLabel = Lbl(s, "fakeLoginLabel", 660f, 75f, 120f, "");

			// The new character.
			UGUIObject c = W<UGUIObject>(a, "toonCreationUGUI", 0f, 0f);
			c.eventHandler = t;
			t.toonCreationUGUI = c;
			t.newNameLabel = Lbl(c, "newNameLabel", 300f, 20f, 200f, "Name");
			t.newNameLabel.editable = true;
			t.newNameLabel.maxChars = 16;
			string[] classes = { "btnKnight", "btnRogue", "btnMage", "btnBarbarian" };
			t.classOptions = new UButtonOption[classes.Length];
			for (int i = 0; i < classes.Length; i++) t.classOptions[i] = Btn<UButtonOption>(c, classes[i], 100f + 90f * i, 100f, 80f, 30f, t);
			for (int i = 0; i < classes.Length; i++)
				t.classOptions[i].siblingOptions = Array.FindAll(t.classOptions, o => o != t.classOptions[i]);
			Btn<UButton>(c, "btnCreateLeft", 230f, 280f, 40f, 40f, t);
			Btn<UButton>(c, "btnCreateRight", 530f, 280f, 40f, 40f, t);
			Btn<UButton>(c, "boy", 100f, 150f, 60f, 30f, t);
			Btn<UButton>(c, "girl", 170f, 150f, 60f, 30f, t);
			Lbl(c, "heightText", 20f, 200f, 70f, "Height");
			t.heightSlidder = Slider(c, "heightSlidder", 100f, 200f, 3, t);
			Lbl(c, "hairText", 20f, 240f, 70f, "Hair");
			t.hairSlidder = Slider(c, "hairStyleSlidder", 100f, 240f, 3, t);
			Lbl(c, "skinText", 20f, 280f, 70f, "Skin");
			t.skinSlidder = Slider(c, "skinToneSlidder", 100f, 280f, 3, t);
			Btn<UButton>(c, "btnRandomize", 100f, 320f, 100f, 30f, t);
			t.classInfo = Lbl(c, "classInfo", 600f, 100f, 180f, "");
			string[] stats = { "hpTxt", "mpTxt", "strTxt", "ranTxt", "magTxt", "defTxt" };
			ULabel[] statLabels = new ULabel[stats.Length];
			for (int i = 0; i < stats.Length; i++) statLabels[i] = Lbl(c, stats[i], 600f, 220f + 20f * i, 120f, "");
			t.hpTxt = statLabels[0]; t.mpTxt = statLabels[1]; t.strTxt = statLabels[2];
			t.ranTxt = statLabels[3]; t.magTxt = statLabels[4]; t.defTxt = statLabels[5];
			t.createButton = Btn<UButton>(c, "btnCreate", 350f, 540f, 100f, 40f, t);
			t.btnBack = Btn<UButton>(c, "btnBack", 20f, 540f, 100f, 40f, t);
			USprite tip = Spr<USprite>(c, "selectANameTip", 300f, 50f, 200f, 60f, t);
			Lbl(tip, "selectANameText", 10f, 5f, 180f, "Choose a name for your character");
			Btn<UButton>(tip, "btnOkTip", 70f, 30f, 60f, 24f, t);
			tip.enabled = false;
			t.selectANameTip = tip.gameObject;

			// The credits.
			UGUIObject k = W<UGUIObject>(a, "creditsScreenUGUI", 0f, 0f);
			k.eventHandler = t;
			t.creditsScreenUGUI = k;
			t.creditsLeftColumnShadow = Credits(k, "creditsLeftColumnShadow", 51f, 1f, CreditsPart.LeftColumn, t);
			t.creditsLeftColumn = Credits(k, "creditsLeftColumn", 50f, 0f, CreditsPart.LeftColumn, t);
			t.creditsRightColumnShadow = Credits(k, "creditsRightColumnShadow", 451f, 1f, CreditsPart.RightColumn, t);
			t.creditsRightColumn = Credits(k, "creditsRightColumn", 450f, 0f, CreditsPart.RightColumn, t);
			t.creditsBottomShadow = Credits(k, "creditsBottomShadow", 251f, 1f, CreditsPart.Bottom, t);
			t.creditsBottom = Credits(k, "creditsBottom", 250f, 0f, CreditsPart.Bottom, t);
			Btn<UButton>(k, "btnCreditsBack", 20f, 540f, 100f, 40f, t);

			// Outside containerofall: the welcome popup, the help pages and the settings.
			t.wellcomePopup = Spr<USprite>(root, "wellcomePopup", 250f, 380f, 300f, 100f, t);
			Lbl(t.wellcomePopup, "wellcomeText", 10f, 10f, 280f, "Welcome! Create your first character.");
			Btn<UButton>(t.wellcomePopup, "btnWellcomeOk", 110f, 60f, 80f, 30f, t);
			t.wellcomePopup.gameObject.active = false;
			t.helpMenu = Spr<USprite>(root, "helpMenu", 100f, 50f, 600f, 500f, t);
			Btn<UButton>(t.helpMenu, "btnBackstory", 50f, 100f, 150f, 40f, t);
			Btn<UButton>(t.helpMenu, "btnControls", 50f, 160f, 150f, 40f, t);
			Btn<UButton>(t.helpMenu, "btnMovie", 50f, 220f, 150f, 40f, t);
			Btn<UButton>(t.helpMenu, "btnBackHelp", 50f, 440f, 100f, 40f, t);
			t.helpBackstory = HelpPage(root, "helpBackstory", "backstory", t);
			t.helpControls = HelpPage(root, "helpControls", "controls", t);
			t.helpMovie = HelpPage(root, "helpMovie", "movie", t);
			t.helpAchievement = Spr<USprite>(root, "helpAchievement", 100f, 50f, 600f, 500f, t);
			Spr<USprite>(t.helpAchievement, "image", 200f, 100f, 200f, 200f);
			Btn<UButton>(t.helpAchievement, "btnBackAchieve", 50f, 440f, 100f, 40f, t);
			t.guiSettings = Settings(root, t);
		}

		static USprite HelpPage(Component root, string name, string back, ToonGUI t)
		{
			USprite page = Spr<USprite>(root, name, 100f, 50f, 600f, 500f, t);
			Btn<UButton>(page, back, 50f, 440f, 100f, 40f, t);
			return page;
		}

		static ULabelScrolling Credits(Component parent, string name, float x, float y, CreditsPart part, ToonGUI t)
		{
			ULabelScrolling l = W<ULabelScrolling>(parent, name, x, y);
			l.lineWidth = 380f;
			l.text = "";
			l.eventHandler = t;
			l.creditsPart = part;
			l.scrollDirection = ScrollDirection.UP;
			l.scrollSpeed = 40f;
			l.checkingOffset = true;
			return l;
		}

		/// <summary>The character's card: twelve spell slots, the title, and a button per achievement named
		/// Achievement_NAME in the order setAchievements reads them.</summary>
		static UCharDesc CharDesc(Component parent, ToonGUI t)
		{
			UCharDesc d = Spr<UCharDesc>(parent, "charDesc", 20f, 80f, 200f, 420f, t);
			d.toonGUI = t;
			d.title = Lbl(d, "charDescTitle", 10f, 5f, 180f, "Spells");
			d.spellTop = Btn<USpell>(d, "spellTop", 84f, 30f, 32f, 32f, t);
			d.spellLSide = new USpell[5];
			d.spellRSide = new USpell[5];
			for (int i = 0; i < 5; i++)
			{
				d.spellLSide[i] = Btn<USpell>(d, "spellL" + i, 20f, 70f + 40f * i, 32f, 32f, t);
				d.spellRSide[i] = Btn<USpell>(d, "spellR" + i, 148f, 70f + 40f * i, 32f, 32f, t);
			}
			d.spellBottom = Btn<USpell>(d, "spellBottom", 84f, 270f, 32f, 32f, t);
			string[] names = { "ClassAct", "GenderNeutral", "GoldMiner", "GoblinVanquisher", "PWn3d", "CouchPotatoe", "SpeedyMcSpeeder",
				"LevelUp", "PowerpuffGamer", "Generous", "AndThenThereWereNone", "Bossman", "TotallyWorthit" };
			d.achievementButtons = new UButton[names.Length];
			d.achievementImages = new Texture2D[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				d.achievementButtons[i] = Btn<UButton>(d, "Achievement_" + names[i], 10f + 28f * (i % 6), 320f + 30f * (i / 6), 24f, 24f, t);
				d.achievementImages[i] = Tex(names[i], 200f, 200f);
			}
			return d;
		}

		/// <summary>The settings panel (slides in from the side inside its container).</summary>
		static SettingsManager Settings(Component root, ToonGUI t)
		{
			UGUIObject box = W<UGUIObject>(root, "settingsContainer", 560f, 100f);
			SettingsManager m = Spr<SettingsManager>(box, "settings", 0f, 0f, 220f, 320f);
			m.containerofall = t.containerofall;
			m.qualityTexts = new string[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
			m.fullScreenTexts = new string[] { "Fullscreen", "Windowed" };
			m.qualityLabel = Lbl(m, "qualityLabel", 10f, 10f, 200f, "");
			m.qualityButton = Btn<UButton>(m, "QualityButton", 10f, 30f, 100f, 24f, m);
			m.fullScreenLabel = Lbl(m, "fullScreenLabel", 10f, 60f, 200f, "");
			m.fullScreenButton = Btn<UButton>(m, "FullScreenButton", 10f, 80f, 100f, 24f, m);
			m.resolutionLabel = Lbl(m, "resolutionLabel", 10f, 110f, 200f, "");
			m.resolutionButton = Btn<UButton>(m, "ResolutionButton", 10f, 130f, 100f, 24f, m);
			Lbl(m, "musicText", 10f, 170f, 80f, "Music");
			m.musicSlider = Slider(m, "musicSlider", 90f, 170f, 0, m);
			Lbl(m, "soundText", 10f, 200f, 80f, "Sound");
			m.soundSlider = Slider(m, "soundSlider", 90f, 200f, 0, m);
			Btn<UButton>(m, "ApplyButton", 10f, 250f, 90f, 30f, m);
			Btn<UButton>(m, "btnClose", 110f, 250f, 90f, 30f, m);
			m.helpMenu = t.helpMenu;
			m.helpBackstory = t.helpBackstory;
			m.helpControls = t.helpControls;
			m.helpMovie = t.helpMovie;
			return m;
		}
	}
}
