// The engine stand-in keeps one static world: the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class TestSetup
{
	/// <summary>Each start puts the game's statics back as they were before any test ran.</summary>
	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void SnapshotStatics()
	{
		Scenes.SnapshotGameStatics();
	}
}
