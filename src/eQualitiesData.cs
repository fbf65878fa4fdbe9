/*
 * Lists quality data entries from QUALITY_ID = 0 to MODIFIERS_ARRAY = 8.
 */
using System;

[Serializable]
public enum eQualitiesData
{
	QUALITY_ID,
	ICON_ID,
	DROP_MESH_ID,
	EQUIPPED_MESH_ID,
	RESTRICTION_TYPE,
	RESTRICTION_VALUE,
	RESTRICTION_CHANCE,
	MAX_MODIFIERS,
	MODIFIERS_ARRAY
}
