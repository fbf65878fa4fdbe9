/// <summary>
/// Gives a companion one of two behaviour modes: Passive is 0 and Aggressive is 1.
/// </summary>
[System.Serializable]
public enum CompanionMode
{
	Passive,
	Aggressive
}
