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

	/// <summary>Each start puts the game's statics back as they were before any test ran.</summary>
	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void SnapshotStatics()
	{
		Scenes.SnapshotGameStatics();
	}
}
