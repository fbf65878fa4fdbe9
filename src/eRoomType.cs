/*
 * Gives FIRST_ROOM 0 and LAST_ROOM 1. NONE_ROOM is set to 255, the largest byte value.
 */
using System;

[Serializable]
public enum eRoomType
{
	FIRST_ROOM,
	LAST_ROOM,
	NONE_ROOM = 255
}
