/*
 * Lists the four stats, in the same order as ModifierType's ATT entries.
 */
using System;

[Serializable]
public enum eStats
{
	STRENGTH,
	RANGED,
	MAGIC,
	DEFENSE
}
