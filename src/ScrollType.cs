/// <summary>
/// Lists scroll kinds from AnimalStyle = 0 to Zukalot = 14. Several of these names also appear
/// among the SoundLibrary powers.
/// </summary>
[System.Serializable]
public enum ScrollType
{
	AnimalStyle,
	Earthquake,
	BattleCry,
	Breakage,
	Shlomo,
	ShieldsUp,
	MiniNuke,
	BouncingBomb,
	MBF,
	KilaueaKillAwayA,
	ElectricBoogerloo,
	FujitaBonita,
	HaleysVomit,
	MalachiPunch,
	Zukalot
}
