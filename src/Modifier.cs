/*
 * Holds one stat effect, a ModifierType with points, a percent chance and a duration; an instance
 * is built either empty or by rolling values from ItemModifierData. Static helpers turn a type
 * into a localized name or an item-title word, and estimate a cost from type, points and chances.
 * The TYPE_REF constants are inclusive bounds on the integer value of ModifierType, and
 * GetToolTipString uses them to group types, so reordering the enum changes which branch a type
 * takes. IncreaseBaseAtts stacks further values onto an existing instance in place, and getCost
 * and GetToolTipString read whatever values the instance holds at that moment.
 */
using System;
using UnityEngine;

[Serializable]
public class Modifier
{
    	/// <summary>
    	/// It has no initializer, so it stays 0 unless other code assigns it.
    	/// </summary>
    	[NonSerialized]
	public static int DURATION_ALWAYS;
	public ModifierType modifierType;
	public int points;
	/// <summary>
	/// Chances is a percent. IncreaseBaseAtts caps it at 100, and GetToolTipString treats 100 or
	/// more as certain and leaves out the chance prefix.
	/// </summary>
	public int  chances;
	/// <summary>
	/// The duration is in seconds, which GetToolTipString shows with a " secs" suffix.
	/// </summary>
	public float duration;
	public AuraType auraType;

	/// <summary>
	/// Each FIRST/LAST pair is an inclusive range on (int)modifierType. GetToolTipString checks the
	/// damage range 0–4 first, and types in it never get a duration suffix.
	/// </summary>
	[NonSerialized]
	public static int TYPE_REF_DAMAGE_FIRST = 0;
	[NonSerialized]
	public static int TYPE_REF_DAMAGE_LAST = 4;
	[NonSerialized]
	public static int TYPE_REF_SHOCK_FIRST = 5;
	[NonSerialized]
	public static int TYPE_REF_SHOCK_LAST = 9;
	[NonSerialized]
	public static int TYPE_REF_DEFENSE_FIRST = 10;
	[NonSerialized]
	public static int TYPE_REF_DEFENSE_LAST = 14;
	[NonSerialized]
	public static int TYPE_REF_ATTACK_POINTS_FIRST = 15;
	[NonSerialized]
	public static int TYPE_REF_ATTACK_POINTS_LAST = 19;
	[NonSerialized]
	public static int TYPE_REF_HPMP_FIRST = 20;
	[NonSerialized]
	public static int TYPE_REF_HPMP_LAST = 23;
	[NonSerialized]
	public static int TYPE_REF_ATTS_FIRST = 24;
	[NonSerialized]
	public static int TYPE_REF_ATTS_LAST = 28;
	[NonSerialized]
	public static int TYPE_REF_HPMPINCR_FIRST = 29;
	[NonSerialized]
	public static int TYPE_REF_HPMPINCR_LAST = 30;
	
	/// <summary>
	/// These TEMPORARY ranges overlap the groups above; 5–28 spans the shock range through the
	/// attribute range.
	/// </summary>
	[NonSerialized]
	public static int TYPE_REF_TEMPORARY_FIRST = 5;
	[NonSerialized]
	public static int TYPE_REF_TEMPORARY_LAST = 28;
	[NonSerialized]
	public static int TYPE_REF_TEMPORARY_SHOCK_FIRST = 5;
	[NonSerialized]
	public static int TYPE_REF_TEMPORARY_SHOCK_LAST = 9;
	[NonSerialized]
	public static int TYPE_REF_TEMPORARY_ATTRIBUTE_FIRST = 10;
	[NonSerialized]
	public static int TYPE_REF_TEMPORARY_ATTRIBUTE_LAST = 28;
	
	#region constructor
	public Modifier()
	{
		
	}
	
	/// <summary>
	/// Points are rolled between min and max by Utils.random, and the roll and effectChance are
	/// both cast to int, which drops any fractional part.
	/// </summary>
	public Modifier(ItemModifierData modData)
	{
		modifierType = modData.type;
		points = (int)Utils.random(modData.min, modData.max);
		chances = (int)modData.effectChance;
		duration = modData.duration;
	}
	#endregion
	
	/// <summary>
	/// Maps each type to a display name by passing an English key to TextManager, and any type
	/// without a case returns string.Empty. Some types share a key, such as DAMAGE_BASE with
	/// ATTACK_POINTS_BASE and DEFENSE_BASE with ATT_DEFENSE, so the text alone cannot tell them
	/// apart.
	/// </summary>
	public static string TypeToString(ModifierType type)
	{
		string tstr = string.Empty;
		switch (type)
		{
			case ModifierType.DAMAGE_BASE :
				tstr = TextManager.Get().Text("Damage");
				break;
			case ModifierType.DAMAGE_FIRE:
				tstr = TextManager.Get().Text("Fire Damage");
				break;
			case ModifierType.DAMAGE_ICE:
				tstr = TextManager.Get().Text("Ice Damage");
				break;
			case ModifierType.DAMAGE_ACID:
				tstr = TextManager.Get().Text("Acid Damage");
				break;
			case ModifierType.DAMAGE_LIGHTNING:
				tstr = TextManager.Get().Text("Lightning Damage");
				break;

			case ModifierType.DEFENSE_BASE :
				tstr = TextManager.Get().Text("Defense");
				break;
			case ModifierType.DEFENSE_FIRE :
				tstr = TextManager.Get().Text("Fire Resistance");
				break;
			case ModifierType.DEFENSE_ICE :
				tstr = TextManager.Get().Text("Ice Resistence");
				break;
			case ModifierType.DEFENSE_LIGHTING :
				tstr = TextManager.Get().Text("Lightning Resistance");
				break;
			case ModifierType.DEFENSE_ACID :
				tstr = TextManager.Get().Text("Acid Resistance");
				break;

			case ModifierType.SHOCK_KNOCKBACK :
				tstr = TextManager.Get().Text("Pushing");
				break;
			case ModifierType.SHOCK_KNOCKDOWN :
				tstr = TextManager.Get().Text("Whooping");
				break;
			case ModifierType.SHOCK_STUN:
				tstr = TextManager.Get().Text("Stunning");
				break;
            case ModifierType.SHOCK_FREEZE:
				tstr = TextManager.Get().Text("Freezing");
				break;

			case ModifierType.CHANGE_MOVE_SPEED:
				tstr = TextManager.Get().Text("Nimble");
				break;




            case ModifierType.ATTACK_POINTS_BASE:
                tstr = TextManager.Get().Text("Damage");
                break;
            case ModifierType.ATTACK_POINTS_FIRE:
                tstr = TextManager.Get().Text("Fire Damage");
                break;
            case ModifierType.ATTACK_POINTS_ICE :
                tstr = TextManager.Get().Text("Ice Damage");
                break;
			case ModifierType.ATTACK_POINTS_LIGHTING:
                tstr = TextManager.Get().Text("Lightning Damage");
                break;
			case ModifierType.ATTACK_POINTS_ACID:
                tstr = TextManager.Get().Text("Acid Damage");
				break;


            case ModifierType.HEALTH:
                tstr = TextManager.Get().Text("Health");
                break;
            case ModifierType.MANA:
                tstr = TextManager.Get().Text("Mana");
                break;

			case ModifierType.HEALTH_MAX:
                tstr = TextManager.Get().Text("Health limitation");
				break;
			case ModifierType.MANA_MAX:
                tstr = TextManager.Get().Text("Mana limitation");
				break;




            case ModifierType.ATT_STRENGTH:
                tstr = TextManager.Get().Text("Strength");
                break;
            case ModifierType.ATT_RANGE:
                tstr = TextManager.Get().Text("Range");
                break;
            case ModifierType.ATT_MAGIC:
                tstr = TextManager.Get().Text("Magic");
                break;
            case ModifierType.ATT_DEFENSE:
                tstr = TextManager.Get().Text("Defense");
                break;
            case ModifierType.ATT_MAIN:
                tstr = TextManager.Get().Text("Hardcode");
                break;

			case ModifierType.HEALTH_INCREASE:
				tstr = TextManager.Get().Text("Sucking");
				break;
			case ModifierType.MANA_INCREASE :
				tstr = TextManager.Get().Text("Stealing");
				break;
		}
		return tstr;
	}


	
        /// <summary>
        /// Returns the word used in item titles. Unlike TypeToString it has no case for the
        /// ATTACK_POINTS types, HEALTH_INCREASE or MANA_INCREASE, so those types get string.Empty.
        /// </summary>
        public static string TypeToTitle(ModifierType type)
        {
            string tstr = string.Empty;
            switch (type)
            {
                case ModifierType.DAMAGE_BASE :
					tstr = TextManager.Get().Text(string.Empty);
					 break;
                case ModifierType.DAMAGE_FIRE :
					tstr = TextManager.Get().Text("Flaming");
					break;
                case ModifierType.DAMAGE_ICE :
					tstr = TextManager.Get().Text("Frosted");
					break;
                case ModifierType.DAMAGE_LIGHTNING :
					tstr = TextManager.Get().Text("Crackling");
					break;
                case ModifierType.DAMAGE_ACID :
					tstr = TextManager.Get().Text("Poisonus");
					break;

                case ModifierType.SHOCK_KNOCKBACK :
					tstr = TextManager.Get().Text("Pushing");
					break;
                case ModifierType.SHOCK_KNOCKDOWN :
					tstr = TextManager.Get().Text("Whooping");
					break;
                case ModifierType.SHOCK_STUN :
					tstr = TextManager.Get().Text("Stunning");
					break;
                case ModifierType.SHOCK_FREEZE :
					tstr = TextManager.Get().Text("Freezing");
					break;
                case ModifierType.CHANGE_MOVE_SPEED:
					tstr = TextManager.Get().Text("Nimble");
					break;


                case ModifierType.DEFENSE_BASE :
					tstr = TextManager.Get().Text("Emboldening");
					break;
                case ModifierType.DEFENSE_FIRE :
					tstr = TextManager.Get().Text("Insulated");
					break;
                case ModifierType.DEFENSE_ICE :
					tstr = TextManager.Get().Text("Cozy");
					break;
                case ModifierType.DEFENSE_LIGHTING :
					tstr = TextManager.Get().Text("Grounded");
					break;
                case ModifierType.DEFENSE_ACID :
					tstr = TextManager.Get().Text("Alkaline");
					break;
                case ModifierType.HEALTH:
                    tstr = TextManager.Get().Text("Health");
                    break;
                case ModifierType.MANA:
                    tstr = TextManager.Get().Text("Mana");
                    break;

			case ModifierType.HEALTH_MAX:
                tstr = TextManager.Get().Text("Health limitation");
				break;
			case ModifierType.MANA_MAX:
                tstr = TextManager.Get().Text("Mana limitation");
				break;




                case ModifierType.ATT_STRENGTH:
                    tstr = TextManager.Get().Text("Strength");
                    break;
                case ModifierType.ATT_RANGE:
                    tstr = TextManager.Get().Text("Range");
                    break;
                case ModifierType.ATT_MAGIC:
                    tstr = TextManager.Get().Text("Magic");
                    break;
                case ModifierType.ATT_DEFENSE:
                    tstr = TextManager.Get().Text("Defense");
                    break;
                case ModifierType.ATT_MAIN:
                    tstr = TextManager.Get().Text("Hardcore");
                    break;
            }
            return tstr;
        }

        /// <summary>
        /// This overload unpacks a ModifierBaseAtts into the three-value overload, so a null
        /// argument throws when its fields are read.
        /// </summary>
        public virtual void IncreaseBaseAtts(ModifierBaseAtts baseAtts)
        {
            this.IncreaseBaseAtts(baseAtts.points, baseAtts.chances, baseAtts.duration);
        }

        /// <summary>
        /// Adds the new values onto this modifier in place. Chances is capped at 100 but has no
        /// lower bound, so a negative addition can take it below zero.
        /// </summary>
        public virtual void IncreaseBaseAtts(int newPoints, int newChances, float newDuration)
        {
            points += newPoints;
            chances += newChances;
            if (chances > 100) 
				chances = 100;
            
			// The summed duration is rounded to two decimals. For example, 1.234 plus 0.5 scales
			// to 173.4, Mathf.Round gives 173, and the duration becomes 1.73.
			float dir = Mathf.Round((duration + newDuration) * 100.0f);
            duration = dir / 100.0f;
        }

        /// <summary>
        /// The cost comes from the current type, points and chances only; duration plays no part.
        /// </summary>
        public virtual float getCost()
        {
            return Modifier.GetEstimatedCost(this.modifierType, this.points, this.chances );
        }
        
        /// <summary>
        /// Picks a rate from the type's integer value: DAMAGE_BASE pays 100 per point, values 1–4
        /// pay 105 per point, DEFENSE_BASE pays 90, and values 11–14 pay 95. Values 5–9 are priced
        /// on chances at 75 each, and every other type costs 0. For example, 3 points on value 2
        /// cost 315, and 40 chances on value 7 cost 3000.
        /// </summary>
        public static float GetEstimatedCost(ModifierType type, int points, int chances )
        {
            Single dir = 0;
            if (type == ModifierType.DAMAGE_BASE) 
				dir += points * 100;
			else if ((int)type >= 1 && (int)type <= 4)
				dir += (points * 105);
			else if (type == ModifierType.DEFENSE_BASE)
            	dir += points * 90;
			else if ((int)type >= 11 && (int)type <= 14)
            	dir += points * 95;
			else if ((int)type >= 5 && (int)type <= 9)
				dir += chances * 75;
            return dir;
        }
		
		/// <summary>
		/// Builds the tooltip from TextManager texts: a "N% Chance " prefix when chances is under
		/// 100, then a description for the type's group. Non-damage types with a nonzero duration,
		/// other than knockback, end with a " (duration secs)" suffix.
		/// </summary>
		public virtual string GetToolTipString()
        {
			string result = this.chances >= 100f ? string.Empty : chances+TextManager.Get().Text("% Chance ");
            
			// A type in the damage range returns its name plus " +points", for example Fire Damage
			// +12, and never gets a duration suffix.
			if( (int)this.modifierType >= TYPE_REF_DAMAGE_FIRST && (int)this.modifierType <= TYPE_REF_DAMAGE_LAST )
				result += TypeToString(modifierType)+" +"+points;
			else
			{
				// Chances is an int, so above 99.9 means 100 or more. For the four shock types,
				// the empty prefix is replaced by the explicit 100% text so a certain shock still
				// reads as a chance.
				if (chances > 99.9f)
	                if (this.modifierType == ModifierType.SHOCK_FREEZE || this.modifierType == ModifierType.SHOCK_STUN || this.modifierType == ModifierType.SHOCK_KNOCKBACK || this.modifierType == ModifierType.SHOCK_KNOCKDOWN)
	                    result = TextManager.Get().Text("100% Chance ");
				
				// The defense and attack-points ranges and ATT_MAIN show a name plus points, and
				// the switch below handles the rest.
				string str=null;
				if( (int)this.modifierType >= TYPE_REF_DEFENSE_FIRST && (int)this.modifierType <= TYPE_REF_DEFENSE_LAST )
					str = TypeToString(modifierType)+" +"+points;
				else if( (int)this.modifierType >= TYPE_REF_ATTACK_POINTS_FIRST && (int)this.modifierType <= TYPE_REF_ATTACK_POINTS_LAST )
					str = TypeToString(modifierType)+" +"+points;
				else if (this.modifierType == ModifierType.ATT_MAIN)
						str = TextManager.Get().Text("Main att +")+points;
				else switch (this.modifierType)
				{
					// The freeze and stun texts end in "for ", and the duration suffix appended
					// below finishes that phrase.
					case ModifierType.SHOCK_FREEZE:
						str = TextManager.Get().Text("of Freeze for ");
						break;
					case ModifierType.SHOCK_KNOCKBACK:
						str = TextManager.Get().Text("of Knockback");
						break;
					case ModifierType.SHOCK_KNOCKDOWN:
						str = TextManager.Get().Text("of Knockdown");
						break;
					case ModifierType.SHOCK_STUN:
						str = TextManager.Get().Text("of Stun for ");
						break;
					case ModifierType.CHANGE_MOVE_SPEED:
						// Negative points show as a positive slowdown, so -15 shows as Slowdown
						// 15, and zero takes the Slowdown branch as Slowdown 0.
						if( points > 0 )
							str = TextManager.Get().Text("Speed +")+points;
						else
							str = TextManager.Get().Text("Slowdown ")+(-points);
						break;
					case ModifierType.HEALTH_INCREASE:
						str = TextManager.Get().Text("Recovers ")+points+TextManager.Get().Text(" HP");
						break;
					case ModifierType.MANA_INCREASE:
						str = TextManager.Get().Text("Recovers ")+points+TextManager.Get().Text(" MP");
						break;
					// A type not matched above adds no description, but the chance prefix and the
					// duration suffix can still appear.
					default:
						str = string.Empty;
						break;
				}
	            result += str;
				// Knockback is left out of the duration suffix because its text has no "for".
				if (duration != 0 && this.modifierType != ModifierType.SHOCK_KNOCKBACK)
					result += (" (" + this.duration + TextManager.Get().Text(" secs)"));
			}

            return result;
        }
		
		
}
