/// <summary>
/// Gives the two scroll directions: UP is 0 and DOWN is 1.
/// </summary>
[System.Serializable]
public enum ScrollDirection
{
	UP,
	DOWN,
}
