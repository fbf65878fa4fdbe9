/*
 * Groups a character's numbers into five parts (main values, attributes, resistances, damages and
 * movement) and combines whole groups by handing Set, Add and Reset to each part in turn. A
 * modifier is turned into stats by SetValsFromModifier, which picks a category from the numeric
 * range of its type and then writes its points into one field or movement state.
 * AddValsFromModifier and AddFromModifiers build a separate CharStats per modifier this way and
 * add it onto this one. The damages part is reached from outside only through the typed getters
 * and setters.
 */
using UnityEngine;
using System;

[System.Serializable]
public class CharStats
{	
	public CharStatsMain main;
	public CharStatsAttributes attributes;
	public CharStatsCombatMax resistances;
	/// <summary>
	/// Having no access modifier, this field is private; under Unity's serialization rules it is
	/// therefore neither shown in the inspector nor saved.
	/// </summary>
	CharStatsCombatMax damages;
	public CharStatsMove move;
	
	
	
	/// <summary>
	/// Reset creates every part, so Set, Add and the modifier methods can dereference them straight
	/// after construction.
	/// </summary>
	public CharStats ()
	{
		
		Reset();
		
		
	}
	
	
	
	/// <summary>
	/// Copies part by part from another instance; stats and each of its parts must be non-null.
	/// </summary>
	public virtual void Set(CharStats stats)
	{
		
		main.Set(stats.main);
		attributes.Set(stats.attributes);
		resistances.Set(stats.resistances);
		damages.Set(stats.damages);
		move.Set(stats.move);
		
	}
	
	/// <summary>
	/// Accumulates part by part; used to build sums such as origin plus base plus timed bonuses.
	/// </summary>
	public virtual void Add(CharStats stats)
	{
		
		main.Add(stats.main);
		attributes.Add(stats.attributes);
		resistances.Add(stats.resistances);
		damages.Add(stats.damages);
		move.Add(stats.move);
		
	}
	
	
	/// <summary>
	/// Replaces each part with a new object rather than clearing it, so any reference to an old
	/// part taken earlier stops tracking this instance.
	/// </summary>
	public virtual void Reset ()
	{
		
		main = new CharStatsMain();
		attributes = new CharStatsAttributes();
		resistances = new CharStatsCombatMax();
		damages	= new CharStatsCombatMax();
		move = new CharStatsMove();
		
	}
	
	
	public virtual int GetDamagesBase () 
	{ 
		return damages.@base; 
	}
	public virtual int GetDamagesFire () 
	{ 
		return damages.fire; 
	}
	public virtual int GetDamagesIce () 
	{ 
		return damages.ice; 
	}
	public virtual int GetDamagesAcid ()
	{ 
		return damages.acid; 
	}
	public virtual int GetDamagesLightning () 
	{ 
		return damages.lightning; 
	}
	
	/// <summary>
	/// The float is cast to int, which truncates toward zero: 2.9 becomes 2 and -1.5 becomes -1.
	/// </summary>
	public virtual void SetDamagesBase (float points) 
	{ 
		damages.@base = (int)points; 
	}
	public virtual void SetDamagesFire (float points) 
	{ 
		damages.fire = (int)points; 
	}
	public virtual void SetDamagesIce (float points) 
	{ 
		damages.ice = (int)points; 
	}
	public virtual void SetDamagesAcid (float points) 
	{ 
		damages.acid = (int)points; 
	}
	public virtual void SetDamagesLightning (float points) 
	{ 
		damages.lightning = (int)points; 
	}
	
	
	
	/// <summary>
	/// Overwrites rather than adds; callers who want accumulation go through AddValsFromModifier,
	/// which applies this to a separate instance.
	/// </summary>
	public virtual void SetValsFromModifier (Character componentsReference, Modifier modifier) 
	{
		
		ModifierType modifierType = modifier.modifierType;
		
		// Types outside the temporary range leave every field untouched.
		if ((int)modifierType < Modifier.TYPE_REF_TEMPORARY_FIRST || (int)modifierType > Modifier.TYPE_REF_TEMPORARY_LAST) return ;
		
		int points = modifier.points;
		
		// SHOCK
		if ((int)modifierType >= Modifier.TYPE_REF_SHOCK_FIRST && (int)modifierType <= Modifier.TYPE_REF_SHOCK_LAST) 
		{
			
			switch (modifierType) 
			{
				case ModifierType.SHOCK_KNOCKBACK:
					
					move.Knockback();
					// Knockback stores negated points as speed, so points 5 gives speed -5,
					// whereas CHANGE_MOVE_SPEED below stores points unchanged.
					move.speed = -points;
					
					break;
					
				case ModifierType.SHOCK_KNOCKDOWN:
					
					move.Knockdown();
					
					break;
					
				case ModifierType.SHOCK_STUN:
					
					move.Stun();
					
					break;
					
				case ModifierType.SHOCK_FREEZE:
					
					move.Freeze();
					
					break;
					
				case ModifierType.CHANGE_MOVE_SPEED:
					
					move.SpeedChange();
					move.speed = points;
					
					break;
					
				// A type inside the shock range with no case here only prints a warning and
				// changes nothing; the other categories handle their defaults the same way.
				default:
					
					Console.WriteLine("WARNING!!! Trying to use an unknow modifier type (" + modifierType + ")");
					
					break;
					
			}
			
		}
		// DEFENSE
		else if ((int)modifierType >= Modifier.TYPE_REF_DEFENSE_FIRST && (int)modifierType <= Modifier.TYPE_REF_DEFENSE_LAST) 
		{
			
			switch (modifierType) 
			{
				case ModifierType.DEFENSE_BASE:
					
					resistances.@base = points;
					
					break;
					
				case ModifierType.DEFENSE_FIRE:
					
					resistances.fire = points;
					
					break;
					
				case ModifierType.DEFENSE_ICE:
					
					resistances.ice = points;
					
					break;
					
				case ModifierType.DEFENSE_LIGHTING:
					
					resistances.lightning = points;
					
					break;
					
				case ModifierType.DEFENSE_ACID:
					
					resistances.acid = points;
					
					break;
					
				default:
					
					Console.WriteLine("WARNING!!! Trying to use an unknow modifier type (" + modifierType + ")");
					
					break;
					
			}
			
		}
		// ATTACK POINTS
		else if ((int)modifierType >= Modifier.TYPE_REF_ATTACK_POINTS_FIRST && (int)modifierType <= Modifier.TYPE_REF_ATTACK_POINTS_LAST) 
		{
			
			switch (modifierType) 
			{
				case ModifierType.ATTACK_POINTS_BASE:
					
					// The int points are widened to float and cast straight back, so no value is
					// lost.
					SetDamagesBase(points);
					
					break;
					
				case ModifierType.ATTACK_POINTS_FIRE:
					
					SetDamagesFire(points);
					
					break;
					
				case ModifierType.ATTACK_POINTS_ICE:
					
					SetDamagesIce(points);
					
					break;
					
				case ModifierType.ATTACK_POINTS_LIGHTING:
					
					SetDamagesLightning(points);
					
					break;
					
				case ModifierType.ATTACK_POINTS_ACID:
					
					SetDamagesAcid(points);
					
					break;
					
				default:
					
					Console.WriteLine("WARNING!!! Trying to use an unknow modifier type (" + modifierType + ")");
					
					break;
					
			}
			
		}
		// HEALTH & MANA
		else if ((int)modifierType >= Modifier.TYPE_REF_HPMP_FIRST && (int)modifierType <= Modifier.TYPE_REF_HPMP_LAST) 
		{
			
			switch (modifierType) 
			{
				case ModifierType.HEALTH:
					
					main.health = points;
					
					break;
					
				case ModifierType.MANA:
					
					main.mana = points;
					
					break;
					
				case ModifierType.HEALTH_MAX:
					
					main.healthMax = points;
					
					break;
					
				case ModifierType.MANA_MAX:
					
					main.manaMax = points;
					
					break;
					
				default:
					
					Console.WriteLine("WARNING!!! Trying to use an unknow modifier type (" + modifierType + ")");
					
					break;
					
			}
			
		}
		// ATTRIBUTES
		else if ((int)modifierType >= Modifier.TYPE_REF_ATTS_FIRST && (int)modifierType <= Modifier.TYPE_REF_ATTS_LAST) 
		{
			
			switch (modifierType) 
			{
				case ModifierType.ATT_STRENGTH:
					
					attributes.strength = points;
					
					break;
					
				case ModifierType.ATT_RANGE:
					
					attributes.ranged = points;
					
					break;
					
				case ModifierType.ATT_MAGIC:
					
					attributes.magic = points;
					
					break;
				
				case ModifierType.ATT_DEFENSE:
					
					attributes.defense = points;
					
					break;
					
				case ModifierType.ATT_MAIN:
					
					// componentsReference is read only in this case, so the other types never
					// touch it; a main attribute other than the three tested leaves attributes
					// unchanged.
					eStats mainAtt = componentsReference.mainAttributesType;
				
					if (mainAtt == eStats.STRENGTH) 	attributes.strength = points;
					else if (mainAtt == eStats.RANGED) 	attributes.ranged = points;
					else if (mainAtt == eStats.MAGIC) 	attributes.magic = points;
					
					break;
				
				default:
					
					Console.WriteLine("WARNING!!! Trying to use an unknow modifier type (" + modifierType + ")");
					
					break;
					
			}
			
		}
		
	}
	
	

	public virtual void AddValsFromModifier (Character componentsReference, Modifier modifier) 
	{
		
		// The modifier is written into a separate instance and then added, so repeated modifiers
		// accumulate here instead of replacing each other.
		CharStats charStats = new CharStats();
		
		charStats.SetValsFromModifier(componentsReference, modifier);
		
		Add(charStats);
		
	}
	
	
	
	public virtual void AddFromModifiers (Character componentsReference, Modifier[] modifiers) 
	{
		
		// Modifiers are applied in array order, each one added onto the running totals.
		foreach (Modifier modifier in modifiers)
		{
			
			AddValsFromModifier(componentsReference, modifier);
			
		}
		
	}
	
	
}
