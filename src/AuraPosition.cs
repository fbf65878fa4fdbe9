/*
 * Serializable enum of seven aura positions: the attack pivot, or a character's top, center or
 * bottom, static or not.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public enum AuraPosition
	{
		ATTACKS_PIVOT,
		CHARACTER_TOP,
		CHARACTER_CENTER,
		CHARACTER_BOTTOM,
		CHARACTER_STATIC_TOP,
		CHARACTER_STATIC_CENTER,
		CHARACTER_STATIC_BOTTOM
	}
