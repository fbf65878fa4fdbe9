/*
 * Lists item data entries from ID = 0 to QUALITIES_DATA = 5.
 */
using System;

[Serializable]
public enum eItemData
{
	ID,
	NAME,
	CLASS_RESTRICTION,
	WEAPON_TYPE,
	EFFECT_DATA,
	QUALITIES_DATA
}
