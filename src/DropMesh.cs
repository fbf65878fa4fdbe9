/*
 * Takes each value from ItemPickupMeshID, so HANDGUN = 11, SMG = 12 and SHOTGUN = 13.
 */
using System;

[Serializable]
public enum DropMesh
{
	HANDGUN = ItemPickupMeshID.HANDGUN,
	SMG = ItemPickupMeshID.SMG,
	SHOTGUN = ItemPickupMeshID.SHOTGUN
}
