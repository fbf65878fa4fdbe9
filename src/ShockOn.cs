/*
 * Lists shock kinds from NONE = 0 to SPEED_CHANGE = 5, in the same order as ModifierType's shock
 * entries.
 */
using System;

[Serializable]
public enum ShockOn
{
	NONE,
	KNOCKBACK,
	KNOCKDOWN,
	STUN,
	FREEZE,
	SPEED_CHANGE,
}
