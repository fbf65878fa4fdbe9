/// <summary>
/// Lists music playback phases from OFF = 0 to ON_LOOP = 3.
/// </summary>
[System.Serializable]
public enum MusicState
{
    OFF,
    ON_START,
    OFF_INTERVAL,
    ON_LOOP   
}
