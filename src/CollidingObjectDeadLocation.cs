/*
 * Serializable enum: the current location, or the collided entity's top, center or bottom.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public enum CollidingObjectDeadLocation
	{
	CURRENT,
	COLLIDED_ENTITY_TOP,
	COLLIDED_ENTITY_CENTER,
	COLLIDED_ENTITY_BOTTOM
	}
