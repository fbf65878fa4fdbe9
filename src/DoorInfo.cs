using System;

/// <summary>
/// A door of a room prefab: room-local cell (x, z) and the side it opens to, with the Door side
/// bits (TOP 1, RIGHT 2, BOTTOM 4, LEFT 8).
/// </summary>
[Serializable]
public class DoorInfo {
	public int x;
	public int z;
	public eSide side;
}
