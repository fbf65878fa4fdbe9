/// <summary>
/// Lists alone scopes: UNSPECIFIED 0, ALONE_IN_AREA 1 and ALONE_IN_ROOM 2.
/// </summary>
[System.Serializable]
public enum eAlone
{
	UNSPECIFIED,
	ALONE_IN_AREA,
	ALONE_IN_ROOM,
}
