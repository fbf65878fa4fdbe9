/*
 * Lists where spell particles emit, from ATTACKS_PIVOT = 0 to CHARACTER_BOTTOM = 3.
 */
using System;

[Serializable]
public enum SpellParticleSystemEmissionPos
{
	ATTACKS_PIVOT,
	CHARACTER_TOP,
	CHARACTER_CENTER,
	CHARACTER_BOTTOM,
}
