/*
 * Lists effect data entries from TARGET_TYPE = 0 to LOCALIZED_DURATION = 11.
 */
using System;

[Serializable]
public enum eEffectData
{
	TARGET_TYPE,
	ENTS_QUANT,
	ENTS_QUANT_CHANCES,
	STYLE,
	ARC_SIZE,
	COLLIDED_TYPE,
	COLLIDED_SPEED,
	AREA_RANGE,
	AREA_USE_CONE,
	COLLIDED_DURATION,
	
	LOCALIZED_TYPE,
	LOCALIZED_DURATION,
}
