/*
 * Grid tile holding a state, unvisited on creation, and a color id.
 */
using System;

[Serializable]
public class Tile {
	[NonSerialized]
	public static int STATE_UNVISITED = 0;
	[NonSerialized]
	public static int STATE_OCUPIED = 1;
	public int state;
	public int colorId;
	
	public Tile()
	{
		state = STATE_UNVISITED;
	}
}
