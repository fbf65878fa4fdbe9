// The engine stand-in keeps one static world: the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class TestSetup
{
	/// <summary>The project folder: the one above this file's (Program.Root() looks beside the build, which a
	/// private artifacts path moves away).</summary>
	internal static string Root([System.Runtime.CompilerServices.CallerFilePath] string file = "")
	{
		return System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(file));
	}

	/// <summary>A new empty saves folder.</summary>
	internal static string Saves()
	{
		string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "saves-" + System.Guid.NewGuid().ToString("N"));
		System.IO.Directory.CreateDirectory(dir);
		return dir;
	}

	/// <summary>A start of the program on that saves folder (a new one when none); guest as --guest.</summary>
	internal static void Start(string saves = null, bool guest = false)
	{
		Program.Start(Root(), saves ?? Saves(), 0, guest);
	}

	/// <summary>Starts on that saves folder (a new one when none), boots, and creates "Hero" of that class, who
	/// enters the village.</summary>
	internal static PlayerController Village(string classButton = "btnKnight", string saves = null)
	{
		Start(saves);
		Program.Run(new[] { "wait 450", "clickgui btnWellcomeOk", "clickgui " + classButton, "clickgui newNameLabel", "type \b\b\b\bHero", "clickgui btnCreate", "wait 300" });
		return (PlayerController)PlayerController.getPlayer().GetComponent(typeof(PlayerController));
	}

	/// <summary>What the program printed while run ran.</summary>
	internal static string Output(System.Action run)
	{
		System.IO.TextWriter stdout = System.Console.Out, output = new System.IO.StringWriter();
		System.Console.SetOut(output);
		try { run(); } finally { System.Console.SetOut(stdout); }
		return output.ToString();
	}

	/// <summary>Each start puts the game's statics back as they were before any test ran.</summary>
	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void SnapshotStatics()
	{
		Scenes.SnapshotGameStatics();
	}
}
