/*
 * Lists map types from MAP_VILLAGE = 0 to MAP_NEWPORT = 6.
 */
using System;

[Serializable]
public enum eMapType
{
	MAP_VILLAGE,
	MAP_CRYPT,
	MAP_LAVA,
	MAP_ICY,
	MAP_SWAMP,
	MAP_SCOVILLE,
	MAP_NEWPORT,
}
