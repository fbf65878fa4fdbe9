/*
 * Lists usable item kinds from WEAPON = 0 to NULL = 13, with ANY, NONE and NULL as the last three
 * values.
 */
using System;

[Serializable]
public enum UssableTypes
{
	WEAPON,
	ARMOR,
	HELMET,
	BOOTS,
	RING,
	AMMULET,
	GOLD,
	POTION,
	SCROLL,
	QUEST_ITEM,
	SPELL,
	ANY,
	NONE,
	NULL
}
