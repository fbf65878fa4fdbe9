/*
 * Lists weapon kinds from BLADED_STAFF = 0 to WOOD_STAFF = 9. The blank line before BONE_STAFF
 * changes no values.
 */
using System;

[Serializable]
public enum eWeaponTypes
{
	BLADED_STAFF,
	BAT,
	SWORD,
	AXE,
	HAMMER,
	PISTOL,
	SHATTERGUN,
	SMG,
	
	BONE_STAFF,
	WOOD_STAFF
}
