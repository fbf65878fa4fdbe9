/// <summary>
/// Lists music fade modes: NONE 0, OFF 1 and ON 2.
/// </summary>
[System.Serializable]
public enum MusicFadeState
{
	NONE,
	OFF,
	ON
}
