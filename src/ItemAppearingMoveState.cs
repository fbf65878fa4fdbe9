/// <summary>
/// Lists three ways an item can move as it appears, numbered 0 to 2.
/// </summary>
[System.Serializable]
public enum ItemAppearingMoveState
{
	UpFromCenter,
	DownFromTop,
	DownFromCenter,
}
