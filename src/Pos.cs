using System;

/// <summary>
/// A point in room-local space; AreaScript.getCenter returns one.
/// </summary>
[Serializable]
public class Pos {
	public float x;
	public float y;
	public float z;
	
	public Pos(float x,float y,float z) {
		this.x = x;
		this.y = y;
		this.z = z;
	}
}
