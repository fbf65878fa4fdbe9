/*
 * Models a door on one side of a grid cell, with sides stored as bit flags (1, 2, 4, 8) and static
 * helpers that rotate those flags by multiples of 90 degrees. Every constructor call takes the
 * next value of the shared COUNT as its id.
 */
using System;
using UnityEngine;

[Serializable]
public class Door {
	
	public static int COUNT;
	
	public static int STATE_UNSET = 0;
	public static int STATE_LINKED = 1;
	public static int STATE_CLOSE = 2;

	public static int SIDE_TOP = 1;
	public static int SIDE_RIGHT = 2;
	public static int SIDE_BOTTOM = 4;
	public static int SIDE_LEFT = 8;

	public int state;
	
	public int x;
	public int z;
	public int side;
	
	public Door link;
	public Room room;
	public int id;

	public bool ocuppied;
	
	public Door(int x,int z,int side) {
		id = COUNT++;
		state = STATE_UNSET;
		this.x = x;
		this.z = z;
		this.side = side;
		 ocuppied = false;
	}

	public static int rotate(int side,int angle) {
		if(side==0) return side;
		// Shifting left by one bit per 90 degrees and then wrapping overflowed bits back down by
		// 4: LEFT 8 rotated 90 gives 16, and 16 >> 4 gives TOP 1.
		int rotatedSide = side << angle/90;
		while((rotatedSide&15)==0) {
			rotatedSide >>= 4;
		}
		return rotatedSide;
	}
	
	public static int rotation(int side) {
		// The first set flag wins, checked in top, right, bottom, left order; 0 gives 0.
		return ( side & SIDE_TOP) != 0 ? 0:( side & SIDE_RIGHT) != 0 ? 90:( side & SIDE_BOTTOM) != 0 ? 180:( side & SIDE_LEFT) != 0 ? 270:0;
	}
	
	public static int rotation(int from,int to) {
		int rotation = (int) ((Utils.log2(to) - Utils.log2(from)) * 90);
		// Wraps the difference into 0..359.
		while(rotation<0) 
			rotation+=360;
		while(rotation>=360)
			rotation-=360;
		return rotation;
	}
	
	public static int randomRotationWith(int side) {
		// Flips the side first, so the result is never the side opposite the input.
		return randomRotationFrom(rotate(side,180));
	}
	
	public static int randomRotationFrom(int side) {
		int rnd = Utils.randomInt(1,3);
		int rotatedSide;
		switch(rnd) {
			case 1:
				rotatedSide = rotate(side,90);
				break;
			case 2:
				rotatedSide = rotate(side,180);
				break;
			case 3:
				rotatedSide = rotate(side,270);
				break;
			// Any value outside 1..3 falls back to 270, the same as case 3.
			default:
				rotatedSide = rotate(side,270);
				break;
		}
		return rotatedSide;
	}
	
}
