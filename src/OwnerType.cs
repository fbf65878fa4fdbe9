/// <summary>
/// Marks whether an item's owner is the PLAYER (0) or a SHOP (1).
/// </summary>
[System.Serializable]
public enum OwnerType
{
	PLAYER,
	SHOP
}
