/// <summary>
/// Holds a single entity state, STATE_DEAD, which is 0.
/// </summary>
[System.Serializable]
public enum eEntityState
{
	STATE_DEAD
}
