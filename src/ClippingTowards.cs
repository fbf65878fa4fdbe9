/*
 * Serializable enum: no clipping, or clipping toward one of four sides.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public enum ClippingTowards
	{
	NO_CLIPPING,
	CLIP_TOWARDS_LEFT,
	CLIP_TOWARDS_TOP,
	CLIP_TOWARDS_RIGHT,
	CLIP_TOWARDS_BOTTOM
	}
