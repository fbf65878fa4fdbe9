/*
 * Numbers tile shapes as static ints: the floor, top and bottom styles each take five consecutive
 * ids for END, STRAIGHT, X, T and L starting at 0, 5 and 10, so an id is the style base plus the
 * shape offset, e.g. TOP_T is 5 + 3 = 8. The two ramp ids follow at 15 and 16.
 */
using System;

[Serializable]
public class TileID
{
	/* base style */
	[NonSerialized]
	public static int TILE_FLOOR_END=0;
	[NonSerialized]
	public static int TILE_FLOOR_STRAIGHT=1;
	[NonSerialized]
	public static int TILE_FLOOR_X=2;
	[NonSerialized]
	public static int TILE_FLOOR_T=3;
	[NonSerialized]
	public static int TILE_FLOOR_L=4;
	/* top style  */
	[NonSerialized]
	public static int TILE_TOP_END=5;
	[NonSerialized]
	public static int TILE_TOP_STRAIGHT=6;
	[NonSerialized]
	public static int TILE_TOP_X=7;
	[NonSerialized]
	public static int TILE_TOP_T=8;
	[NonSerialized]
	public static int TILE_TOP_L=9;
	/* bottom style */
	[NonSerialized]
	public static int TILE_BOTTOM_END=10;
	[NonSerialized]
	public static int TILE_BOTTOM_STRAIGHT=11;
	[NonSerialized]
	public static int TILE_BOTTOM_X=12;
	[NonSerialized]
	public static int TILE_BOTTOM_T=13;
	[NonSerialized]
	public static int TILE_BOTTOM_L=14;
	/* top to down style */
	[NonSerialized]
	public static int TILE_RAMP_TOP=15;
	[NonSerialized]
	public static int TILE_RAMP_BOTTOM=16;
}
