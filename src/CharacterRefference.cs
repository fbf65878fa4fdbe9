/*
 * Serializable enum of reference points on a character: effect and feedback starts, body anchors,
 * static variants and shot origins.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public enum CharacterRefference
	{
		EFFECTS_START_LOCATION,
		FEEDBACK_START_LOCATION,
		DEAD_CORPSE_DISSAPARITION,
		TOP,
		CENTER,
		BOTTOM,
		STATIC_TOP,
		STATIC_CENTER,
		STATIC_BOTTOM,
		SHOOT_BASIC_START,
		SHOOT_SHOTGUN_START
	}
