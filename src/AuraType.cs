/*
 * Serializable enum of aura kinds. NONE comes first, with value zero, followed by named class
 * spells and states such as STUN or FREZZE.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public enum AuraType
	{
		NONE,
		SPELL_KNIGHT_ANIMAL_STYLE,
		SPELL_KNIGHT_CIRCLE_OF_DEATH,
		SPELL_ROGUE_CLAMS,
		SPELL_ROGUE_SNAPPERS,
		SPELL_ROGUE_SHIELD_UP,
		SPELL_ROGUE_ENRAGED,
		SPELL_ROGUE_MBF,
		SPELL_SORCERER_FAST_AND_FURIUS,
		SPELL_SORCERER_BLAST_ALL,
		FREZZE,
		STUN,
		BERSERKER,
		CAT_LOVER,
		ZONIC
	}
