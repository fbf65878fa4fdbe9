/*
 * Lists equipment slots from WEAPON = 0 to BAG = 7. Each ring has its own slot, so two rings can
 * be worn at once.
 */
using System;

[Serializable]
public enum ItemLocation
{ 
	WEAPON,
	ARMOR,
	HELMET,
	BOOTS,
	RING1,
	RING2,
	AMULET,
	BAG,
}
