/*
 * Lists group data entries from GROUP_ID = 0 to DROPS_ARRAY = 5.
 */
using System;

[Serializable]
public enum eGroupData
{
	GROUP_ID,
	WEAPON_CHANCE,
	EQUIPMENT_CHANCE,
	POTION_CHANCE,
	SCROLL_CHANCE,
	DROPS_ARRAY
}
