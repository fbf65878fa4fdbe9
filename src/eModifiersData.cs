/*
 * Lists modifier data entries from CHANCE = 0 to DURATION = 5.
 */
using System;

[Serializable]
public enum eModifiersData
{
	CHANCE,
	EFFECT_CHANCE,
	TYPE,
	MIN,
	MAX,
	DURATION
}
