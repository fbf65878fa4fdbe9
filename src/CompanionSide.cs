/// <summary>
/// Lists eight sides in order around a companion, from Front = 0 to LeftFront = 7, so Back = 4 is
/// opposite Front.
/// </summary>
[System.Serializable]
public enum CompanionSide
{
	Front,
	RightFront,
	Right,
	RightBack,
	Back,
	LeftBack,
	Left,
	LeftFront,
}
