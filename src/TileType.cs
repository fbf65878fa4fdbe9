/*
 * Pairs a tile id with a rotation value, both plain ints set once by the constructor.
 */
using System;

[Serializable]
public class TileType
{
	public int id;
	public int rot;

	public TileType(int id,int rot)
	{
		this.id=id;
		this.rot=rot;
	}
}
