/*
 * Lists three effect placement styles, numbered 0 to 2 in the order they are declared.
 */
using System;

[Serializable]
public enum EffectStyle
{
	OWN_PLACE,
	COLLIDER,
	LOCALICED
}
