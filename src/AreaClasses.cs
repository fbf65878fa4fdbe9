/*
 * Finds a grid path between two doors using A* search. Path builds a local grid around both doors'
 * rooms and uses DoorPosition to map each door to the cell just outside it. It marks active
 * non-corridor rooms and the goal room as closed cells in fieldState. createPath then expands
 * CellInfo entries held in cellList. A CellState per grid cell records whether the cell is
 * unprocessed, opened or closed, and where its CellInfo sits in cellList. The finished route goes
 * into pathList from goal back to start.
 */
using System;
using UnityEngine;
using Array = UnityScript.Lang.Array;

[Serializable]
public class DoorPosition {
	public Door door;
	public int x;
	public int z;
	
	/// <summary>
	/// Grid coordinates move one cell outward from the door's side, with left taking precedence
	/// over right and top over bottom if both bits are set; for example, a left-side door at x = 3
	/// gives x = 2.
	/// </summary>
	public DoorPosition ( Door door, int x, int z) {
		this.door = door;
		this.x = x;
		this.z = z;
		
		if ((door.side & Door.SIDE_LEFT) != 0)
			this.x--;
		else if ((door.side & Door.SIDE_RIGHT) != 0)
			this.x++;
		
		if ((door.side & Door.SIDE_TOP) != 0)
			this.z++;
		else if ((door.side & Door.SIDE_BOTTOM) != 0)
			this.z--;
	}
}//endclass

[Serializable]
public class CellInfo {
		public int x;
		public int z;
		/// <summary>
		/// Index of the parent's CellInfo in cellList, or -1 for the start cell.
		/// </summary>
		public int parent;
		/// <summary>
		/// Filled in only while createPath walks back from the goal.
		/// </summary>
		public CellInfo parentCI;
		public float cost;
		public float heuristic;
		/// <summary>
		/// Set once the cell has been expanded; closed entries are skipped when choosing the next
		/// cell.
		/// </summary>
		public bool closed = false;
}//endclass

[Serializable]
public class CellState {
	[NonSerialized]
	public static int STATE_UNPROCESSED = 0;
	[NonSerialized]
	public static int STATE_OPENED = 1;
	[NonSerialized]
	public static int STATE_CLOSED = 2;
		
	public int state = STATE_UNPROCESSED;
	/// <summary>
	/// Position of this cell's CellInfo in cellList; it stays 0 for the start cell, which matches
	/// the start cell's slot.
	/// </summary>
	public int index;
}//endclass

[Serializable]
public class Path {
	public Array fieldState;
	public Array cellList;
	public Array pathList;
	public DoorPosition start;
	public DoorPosition goal;
	public int x;
	public int z;
	public int width;
	public int height;
	// Function Path
	public Path (Door start, Door goal, AreasMap map) {
		Room boundStart = start.room;
		Room boundGoal = goal.room;
		// The grid pads the two rooms' combined bounds by the larger room size on each side; rooms
		// at x = 10 width 4 and x = 20 width 6 give x = 4, maxX = 32, width = 28.
		x = (int)Utils.min(boundStart.x, boundGoal.x) - (int)Utils.max(boundStart.width, boundGoal.width);
		z = (int)Utils.min(boundStart.z, boundGoal.z) - (int)Utils.max(boundStart.height, boundGoal.height);
		int maxX = (int)Utils.max(boundStart.x + boundStart.width, boundGoal.x + boundGoal.width) + (int)Utils.max(boundStart.width, boundGoal.width);
		int maxZ = (int)Utils.max(boundStart.z + boundStart.height, boundGoal.z + boundGoal.height) + (int)Utils.max(boundStart.height, boundGoal.height);
		width = maxX - x;
		height = maxZ - z;
		
		Array rooms = map.getRooms(x, z, width, height);
		
		// Door coordinates are room-relative, so adding the room origin and subtracting the grid
		// origin gives grid-local cells.
		this.start = new DoorPosition(start, start.x + start.room.x - x, start.z + start.room.z - z);
		this.goal = new DoorPosition(goal, goal.x + goal.room.x - x, goal.z + goal.room.z - z);
		
		fieldState = new Array(width);
		for(var i=0; i<fieldState.length; i++) {
			fieldState[i] = new Array(height);
			for(var j=0; j<((Array)fieldState[i]).length; j++) {
				((Array)fieldState[i])[j] = new CellState();
				((CellState)((Array)fieldState[i])[j]).state = CellState.STATE_UNPROCESSED;
			}
		}//endfor
		
		cellList = new Array();
		var ci = new CellInfo();
		ci.x = this.start.x;
		ci.z = this.start.z;
		// The start entry is pushed first at cellList index 0, so its default CellState index of 0
		// points to it.
		ci.parent = -1;
		ci.cost = 0;
		ci.heuristic = calculateHeuristic(this.start.x, this.start.z, this.goal.x, this.goal.z);
		cellList.Push(ci);
		
		foreach(Room r in rooms) {
			if (!r.corridor && r.active) {
				mapper(r);
			}//end if
		}//endfor
		
		// The goal room is closed even when it is a corridor or inactive, and the goal cell is
		// then reopened so the search can still reach it.
		mapper(goal.room);
		((CellState)((Array)this.fieldState[this.goal.x])[this.goal.z]).state = CellState.STATE_UNPROCESSED;
		
	}//end Path
	
	// Function mapper
	private void mapper (Room r ) {
		// Rooms that do not overlap the grid are skipped, and the rest are clipped cell by cell.
		if(r.x + r.width > x && r.x < x + width && r.z + r.height > z && r.z < z + height){
			for(int i=0; i<r.width; i++) {
				for(int j=0; j<r.height; j++) {
					var xx = r.x - x + i;
					var zz = r.z - z + j;
					if(xx>=0 && xx<width && zz>=0 && zz<height) {
						((CellState)((Array)fieldState[xx])[zz]).state = CellState.STATE_CLOSED;
					}//end if
				}//endfor
			}//endfor
		}//end if
	}//end mapper
	
		
		// Function createPath
		
	public virtual bool createPath () {
		// Each pass scans for the open entry with the lowest cost plus heuristic and stops if that
		// entry is the goal; otherwise it checks the four neighbours and closes the entry. Returns
		// false when no open entry is left.
		var found = false;
		pathList = new Array();
		CellInfo currentCell = null;
		while(!found) {
			float lowestCost = 999999;
			currentCell = null;
			
			foreach(CellInfo ci in cellList) {
				if (!ci.closed) {
					var p = ci.cost + ci.heuristic;
					if (p < lowestCost) {
						lowestCost = p;
						currentCell = ci;
					}
				}
			}
			
			if(currentCell==null)
				return false;
			
			if(currentCell.x == goal.x && currentCell.z == goal.z) {
				found = true;
			} else {
				// Neighbours record this cellList index as their parent.
				var parentIndex = ((CellState)((Array)fieldState[currentCell.x])[currentCell.z]).index;
				checkCell(currentCell.x - 1, currentCell.z, parentIndex);
				checkCell(currentCell.x + 1, currentCell.z, parentIndex);
				checkCell(currentCell.x, currentCell.z - 1, parentIndex);
				checkCell(currentCell.x, currentCell.z + 1, parentIndex);
				currentCell.closed = true;
				((CellState)((Array)fieldState[currentCell.x])[currentCell.z]).state = CellState.STATE_CLOSED;
			}
		}//endfor
		
		// Follows parent links back to the start, so pathList runs from goal to start.
		var cell = currentCell;
		while(cell!=null) {
			pathList.Push(cell);
			if(cell.parent<0)
				cell = null;
			else {
				cell.parentCI = (cellList[cell.parent] as CellInfo);
				cell=cell.parentCI;
			}//end if
		}//endfor
		return true;
	}//end createPath
	
	// Function checkCell
	private void checkCell (int x, int z, int parentIndex) {
		// Out-of-grid neighbours are ignored; closed cells match neither branch below.
		if(x<0 || x>=width || z<0 || z>=height)
			return;
		
		if(((CellState)((Array)fieldState[x])[z]).state == CellState.STATE_UNPROCESSED) {
			var ci = new CellInfo();
			ci.x = x;
			ci.z = z;
			ci.parent = parentIndex;
			ci.cost = ((CellInfo)cellList[parentIndex]).cost + 1;
			ci.heuristic = calculateHeuristic(x, z, goal.x, goal.z);
			((CellState)((Array)fieldState[x])[z]).state = CellState.STATE_OPENED;
			((CellState)((Array)fieldState[x])[z]).index = cellList.length;
			cellList.Push(ci);
		}else if (((CellState)((Array)fieldState[x])[z]).state == CellState.STATE_OPENED) {
			var index = ((CellState)((Array)fieldState[x])[z]).index;
			// An already opened cell is given this parent when this route reaches it in fewer
			// steps.
			if((((CellInfo)cellList[parentIndex]).cost + 1) < ((CellInfo)cellList[index]).cost) {
				((CellInfo)cellList[index]).cost = ((CellInfo)cellList[parentIndex]).cost + 1;
				((CellInfo)cellList[index]).parent = parentIndex;
			}//end if
		}//end if
	}//end checkcell
	
	// Function calculateHeuristic
	private float calculateHeuristic (int x1, int y1, int x2, int y2) {
		// Manhattan distance scaled by 1.4, which outweighs the unit step cost and favours cells
		// nearer the goal; (0,0) to (3,4) gives 9.8.
		return 1.4f*(Mathf.Abs(x1 - x2) + Mathf.Abs(y1 - y2));
	}//end calculateHeuristic
}//endclass
