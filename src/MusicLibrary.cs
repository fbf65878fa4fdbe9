/// <summary>
/// Lists music and ambient tracks from None = 0. The ambient entries are added after ToonSelect =
/// 10, so AmbientCrypt is 11, and inserting a member earlier renumbers everything that follows it.
/// </summary>
[System.Serializable]
public enum MusicLibrary
{
	None,
	InGameVillage,
	InGameVillageBroken,
	InGameCryptIntro,
	InGameCryptLoop,
	InGameHotPitsIntro,
	InGameHotPitsLoop,
	InGameIceCavesIntro,
	InGameIceCavesLoop,
	InGameBoss,
	ToonSelect,
	
	AmbientCrypt,
	AmbientHotPitsNeed,
	AmbientIceCaves,
	InGameSwampIntro,
	InGameSwampLoop,
	AmbientSwamp,
	InGameScovilleIntro,
	InGameScovilleLoop,
	AmbientScoville,
	InGameNewPort,
	AmbientNewPort,
	AmbientVillage
}
