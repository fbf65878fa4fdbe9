/// <summary>
/// Names the three credit layout parts: LeftColumn 0, RightColumn 1 and Bottom 2.
/// </summary>
[System.Serializable]
public enum CreditsPart
{
	LeftColumn,
	RightColumn,
	Bottom,
}
