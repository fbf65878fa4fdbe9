/*
 * Lists when spell particles stop emitting. WHEN_APPLY_EFFECT is 0 here, but in the start enum it
 * is 1.
 */
using System;

[Serializable]
public enum SpellParticleSystemEmissionTimeStop
{ 
	WHEN_APPLY_EFFECT,
	WHEN_ANIM_ENDS,
	ONLY_ONE_SHOT,
}
