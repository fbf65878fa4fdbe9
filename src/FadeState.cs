/// <summary>
/// Lists the phases of a fade: NONE 0, FADE_IN 1, FILL 2 and FADE_OUT 3.
/// </summary>
[System.Serializable]
public enum FadeState
{
	NONE,
	FADE_IN,
	FILL,
	FADE_OUT,
	
}
