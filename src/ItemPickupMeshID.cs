/*
 * Lists pickup mesh ids, counted from HEALTH_POTION = 0. DropMesh copies HANDGUN 11, SMG 12 and
 * SHOTGUN 13, so reordering this enum changes DropMesh as well.
 */
using System;

[Serializable]
public enum ItemPickupMeshID
{
	HEALTH_POTION,
	MANA_POTION,
	ARMOR,
	HELM,
	BOOTS,
	PENDANT,
	RING,
	BAT,
	SWORD,
	HAMMER,
	HALBERD,
	HANDGUN,
	SMG,
	SHOTGUN,
	WOODEN_STAFF,
	BONE_STAFF,
	HEALTH_BIG, 
	MANA_BIG,
	HEALTH_SMALL,
	MANA_SMALL,
	SCROLL,
	SPECIAL,
}
