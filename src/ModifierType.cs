/*
 * Lists modifier kinds. DAMAGE, DEFENSE and ATTACK_POINTS each run base, fire, ice, lightning,
 * acid, so DAMAGE_BASE is 0 and DEFENSE_BASE is 10. The SHOCK entries follow ShockOn's order, and
 * the ATT entries follow eStats' order.
 */
using System;

[Serializable]
public enum ModifierType
{
	DAMAGE_BASE,
	DAMAGE_FIRE,
	DAMAGE_ICE,
	DAMAGE_LIGHTNING,
	DAMAGE_ACID,
	SHOCK_KNOCKBACK,
	SHOCK_KNOCKDOWN,
	SHOCK_STUN,
	SHOCK_FREEZE,
	CHANGE_MOVE_SPEED,
	DEFENSE_BASE,
	DEFENSE_FIRE,
	DEFENSE_ICE,
	DEFENSE_LIGHTING,
	DEFENSE_ACID,
	ATTACK_POINTS_BASE,
	ATTACK_POINTS_FIRE,
	ATTACK_POINTS_ICE,
	ATTACK_POINTS_LIGHTING,
	ATTACK_POINTS_ACID,
	HEALTH,
	MANA,
	HEALTH_MAX,
	MANA_MAX,
	ATT_STRENGTH,
	ATT_RANGE,
	ATT_MAGIC,
	ATT_DEFENSE,
	ATT_MAIN,
	HEALTH_INCREASE,
	MANA_INCREASE
}
