/*
 * Serializable pairing of a room with an untyped array of adjacent rooms.
 */
using System;
using UnityScript.Lang;

[Serializable]
public class PF_RoomInfo {
	public Room room;
	public UnityScript.Lang.Array adjacentRooms;
}
