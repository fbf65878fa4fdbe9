/*
 * Serializable enum of destroy styles: NULL, or WHEN_ANIM_ENDS.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public enum AnimationDestroyStyle
	{
	NULL,
	WHEN_ANIM_ENDS
	}
