/*
 * Gives each side its own bit: TOP 1, RIGHT 2, BOTTOM 4 and LEFT 8. The corners OR these together
 * to make 3, 9, 6 and 12.
 */
using System;

[Serializable]
public enum eSide
{
	TOP = 1,//____0001
	RIGHT = 2,//___0010
	BOTTOM = 4,//__0100
	LEFT = 8,//_1000
	
	 //Composed
	TOP_RIGHT = TOP | RIGHT,//_0011
	TOP_LEFT = TOP | LEFT,//___1001
	BOTTOM_RIGHT = BOTTOM | RIGHT,//_0110
	BOTTOM_LEFT = BOTTOM | LEFT//__1100
}
