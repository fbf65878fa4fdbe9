/*
 * Lists weapon categories: MELEE 0, RANGED 1 and STAVE 2.
 */
using System;

[Serializable]
public enum WeaponType
{
	MELEE,
	RANGED,
	STAVE
}
