// The start: does what the engine and the game's first scene do, then runs frames driven by an
// input script (see README.md), printing every Debug.Log line and every dump on stdout.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string input = null, saves = Environment.GetEnvironmentVariable("GAME_SAVES") ?? "saves";
		int frames = 0, language = 0;
		// --debug (no value): GameController.debugMode, the debug build's setting.
		bool debug = Array.IndexOf(args, "--debug") >= 0;
		// --guest (no value): the page answers at start that nobody is signed in.
		bool guest = Array.IndexOf(args, "--guest") >= 0;
		args = Array.FindAll(args, a => a != "--debug" && a != "--guest");
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--input") input = args[i + 1];
			else if (args[i] == "--frames") frames = int.Parse(args[i + 1]);
			else if (args[i] == "--saves") saves = args[i + 1];
			else if (args[i] == "--lang") language = int.Parse(args[i + 1]);
		}
		string[] script = input != null ? File.ReadAllLines(input) : new string[0];
		Start(Root(), saves, language, guest);
		GameController.Get().debugMode = debug;
		Run(script);
		for (int i = 0; i < frames; i++) Engine.Frame();
		Engine.Quit();
		return 0;
	}

	/// <summary>The project folder: the one that holds assets/paths.txt.</summary>
	public static string Root()
	{
		for (DirectoryInfo d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
			if (File.Exists(System.IO.Path.Combine(d.FullName, "assets", "paths.txt"))) return d.FullName;
		for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
			if (File.Exists(System.IO.Path.Combine(d.FullName, "assets", "paths.txt"))) return d.FullName;
		throw new FileNotFoundException("assets/paths.txt");
	}

	/// <summary>Hands ExternalCall to the page stand-in, registers the scenes and builds the first one
	/// (language: TextManager.selected_language, 0 English ... 3 Arabic; guest: nobody is signed in on the page).</summary>
	public static void Start(string root, string saves, int language = 0, bool guest = false)
	{
		Engine.Reset();
		// paths.txt names the assets folder relative to the project folder.
		Directory.SetCurrentDirectory(root);
		Screen.SetSize(1024, 768);
		WebPage.Install(System.IO.Path.GetFullPath(saves)).guest = guest;
		Scenes.Register();
		Scenes.FirstScene(root, language);
	}

	/// <summary>Runs the commands of an input script, one a line.</summary>
	public static void Run(IEnumerable<string> script)
	{
		foreach (string raw in script)
		{
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			switch (a[0])
			{
			case "wait": for (int i = int.Parse(a[1]); i > 0; i--) Engine.Frame(); break;
			case "key": Input.SetKey(a[1], true); Engine.Frame(); Input.SetKey(a[1], false); Engine.Frame(); break;
			case "keydown": Input.SetKey(a[1], true); Engine.Frame(); break;
			case "keyup": Input.SetKey(a[1], false); Engine.Frame(); break;
			case "mouse": Input.SetMousePosition(new Vector3(F(a[1]), F(a[2]), 0)); Engine.Frame(); break;
			case "wheel": Input.SetAxis("Mouse ScrollWheel", F(a[1])); Engine.Frame(); break;
			case "click": Click(new Vector3(F(a[1]), F(a[2]), 0), a.Length > 3 && a[3] == "right" ? 1 : 0); break;
			case "clickgui": ClickGui(a[1]); break;
			case "clickworld": ClickWorld(new Vector3(F(a[1]), F(a[2]), F(a[3]))); break;
			case "type": Input.AddInputString(line.Substring(5).Replace("\\b", "\b")); Engine.Frame(); break;
			case "dump": Console.Write(Dump()); break;
			case "quit": return;
			default: Console.WriteLine("unknown command: " + line); break;
			}
		}
	}

	static float F(string s) { return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }

	/// <summary>Moves the mouse there, presses for a frame and releases for a frame.</summary>
	public static void Click(Vector3 screen, int button)
	{
		Input.SetMousePosition(screen);
		Engine.Frame();
		Input.SetMouseButton(button, true);
		Engine.Frame();
		Input.SetMouseButton(button, false);
		Engine.Frame();
	}

	/// <summary>Clicks the middle of the GUI widget of that name, where it was last laid out.</summary>
	public static void ClickGui(string name)
	{
		// Several panels hold a widget of the same name (btnClose): take the one that shows.
		UGUIObject widget = UnityEngine.Object.FindObjectsOfType(typeof(UGUIObject)).Cast<UGUIObject>().FirstOrDefault(w => w.gameObject.name == name && Shown(w));
		if (widget == null) { Console.WriteLine("clickgui: no widget " + name); return; }
		Rect r = widget.rectum;
		Click(new Vector3(r.x + r.width / 2, Screen.height - (r.y + r.height / 2), 0), 0);
	}

	static bool Shown(UGUIObject w)
	{
		if (w.rectum.width <= 0 || w.rectum.height <= 0) return false;
		for (Transform t = w.transform; t != null; t = t.parent)
		{
			UGUIObject u = (UGUIObject)t.GetComponent(typeof(UGUIObject));
			if (!t.gameObject.active || (u != null && !u.enabled)) return false;
		}
		return true;
	}

	/// <summary>Clicks where the main camera shows that world point.</summary>
	public static void ClickWorld(Vector3 world)
	{
		Camera cam = Camera.main;
		if (cam == null) { Console.WriteLine("clickworld: no camera"); return; }
		Click(cam.WorldToScreenPoint(world), 0);
	}

	/// <summary>The texts the GUI drew last frame, then the scene and the player's state.</summary>
	public static string Dump()
	{
		var o = new System.Text.StringBuilder();
		o.AppendLine("== dump frame " + Time.frameCount + " scene " + Application.loadedLevelName);
		foreach (GUIRecord r in GUI.records)
			if (!string.IsNullOrEmpty(r.text)) o.AppendLine("  " + r.kind + " \"" + r.text.Replace("\n", "\\n") + "\"");
			// a boss's presentation card: a texture only
			else if (r.image != null && r.image == BossPresentation.LastTexture) o.AppendLine("  " + r.kind + " boss card");
		GameObject player = PlayerController.getPlayer();
		if (player)
		{
			PlayerController pc = (PlayerController)player.GetComponent(typeof(PlayerController));
			Player p = pc.components;
			Vector3 pos = player.transform.position;
			o.AppendLine("  player " + pc.characterName + " level " + p.level + " xp " + p.GetExperience() + " life " + p.GetFinalLife() + " mana " + p.GetFinalMana() + " gold " + p.gold
				+ " at (" + pos.x.ToString("0.0") + ", " + pos.y.ToString("0.0") + ", " + pos.z.ToString("0.0") + ")");
		}
		// The auras (buffs, shocks) and area effects showing.
		foreach (Component c in UnityEngine.Object.FindObjectsOfType(typeof(Aura)).Concat(UnityEngine.Object.FindObjectsOfType(typeof(LocalicedEffect))).Cast<Component>())
			o.AppendLine("  " + c.name + (c is Aura ? "" : " at " + c.transform.position));
		// A generated dungeon level: its seed, rooms, corridor tiles and the creatures spawned.
		Generator gen = Generator.getGenerator();
		EntityManager manager = EntityManager.getManager();
		if (gen && gen.transform.Find("Rooms") && manager && player)
		{
			System.Collections.Hashtable seeds = (System.Collections.Hashtable)((PlayerController)player.GetComponent(typeof(PlayerController))).components.mapsSeeds[QuestSystem.mapType];
			o.AppendLine("  map " + QuestSystem.mapType + "/" + QuestSystem.mapID + " seed " + (seeds != null ? seeds[QuestSystem.mapID] : null) + " rooms " + gen.transform.Find("Rooms").childCount
				+ " corridor tiles " + gen.transform.Find("Corridors").childCount + " enemies " + manager.GetComponentsInChildren<EnemyBehaviour>(true).Length
				+ " containers " + manager.GetComponentsInChildren<ContainerBehaviour>(true).Length);
		}
		// The ending: its camera, the music, and the credits' height and first line.
		EndingManager ending = EndingManager.Get();
		if (ending && ending.IsActive())
			o.AppendLine("  ending " + (ending.cameraEnding.active ? "cinematic camera" : ending.cameraEndingTransition.active ? "transition camera" : "no camera") + " music " + AudioManager.Get().GetCurrentMusicPlaying()
				+ " credits at y " + ending.creditsGroup.transform.localPosition.y.ToString("0.00") + " \"" + ending.creditsLeftColumnMesh.text.Split('\n')[0] + "\"");
		return o.ToString();
	}
}
