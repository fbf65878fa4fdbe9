/*
 * Serializable enum choosing one of three anchors: TOP, CENTER or BOTTOM.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public enum CharacterLevelUpPosType
	{
	TOP,
	CENTER,
	BOTTOM
	}
