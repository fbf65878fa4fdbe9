/*
 * Lists when spell particles start emitting, numbered 0 to 2.
 */
using System;

[Serializable]
public enum SpellParticleSystemEmissionTimeStart
{ 
	AT_THE_BEGINNING,
	WHEN_APPLY_EFFECT,
	WHEN_ANIM_ENDS,
}
