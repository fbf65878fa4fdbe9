/*
 * Base for wearable items, holding stat modifiers and a level or stat requirement. Item.initialize
 * drives it. It first calls applyModifiers with the picked stat modifiers. It calls
 * initializeRequirements last, which reads the player's current level and the value accumulated by
 * then. use runs the base Item use and then quick-equips the item.
 */
using Boo.Lang;
using UnityScript.Lang;
using System;
using Generic = System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Array = UnityScript.Lang.Array;
using Runtime = Boo.Lang.Runtime;

[Serializable]
public class Equipment : Item
{
	[NonSerialized]private static float priceFactor = 0.006f;
	[NonSerialized]private static float lowTendencyFactor = 1.15f;
	[NonSerialized]private static float highTendencyFactor = 0.92f;
	[NonSerialized]private static float fineTweakingValue = 10;
	[NonSerialized]private static int levelRestrictTolerance = 6;
	[NonSerialized]private static int levelRestrictFactor = 10;
	public Modifier[] modifiers;
	public int requirementLevel;
	public CharStatsAttributes requirements;
	
	public Equipment()
	{
	}

	public override void use()
	{
		base.use();
		PlayerInventory.getInventory().quickEquip(this);
	}

	/// <summary>
	/// Replaces modifiers with an array sized to the script Array, coercing each element to
	/// Modifier in order.
	/// </summary>
	protected override void applyModifiers(Array modsArray)
	{
		int index = 0;
		modifiers = new Modifier[modsArray.length];
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(modsArray);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is Modifier))
			{
				current = Runtime.RuntimeServices.Coerce(current, typeof(Modifier));
			}
			Modifier modifier = (Modifier)current;
			modifiers[index++] = modifier;
			UnityRuntimeServices.Update(enumerator, modifier);
		}
	}

	/// <summary>
	/// Returns basicName, a space, then the item type's display name.
	/// </summary>
	public override string compountName(string basicName, UssableTypes itemType)
	{
		return Runtime.RuntimeServices.op_Addition(Runtime.RuntimeServices.op_Addition(basicName, " "), Ussable.GetUssableTypeName(itemType));
	}

	protected override void initializeRequirements(eStats mainAttribute)
	{
		int level = Runtime.RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(PlayerController.getPlayer().GetComponent("PlayerController"), "components"), "level"));
		requirements = new CharStatsAttributes();
		// A roll below 20 sets a level requirement, a roll from 20 up to below 40 sets one stat
		// requirement for mainAttribute, and 40 or more leaves no requirement.
		float roll = UnityEngine.Random.Range(1f, 99f);
		float valueFactor = 0f;
		if (roll >= 20)
		{
			if (!(roll >= 40))
			{
				// valueFactor is still 0 on this branch, so value contributes nothing here.
				int statRequirement = (int)((float)value * valueFactor + UnityEngine.Mathf.Sqrt((float)level) * lowTendencyFactor + (float)level * highTendencyFactor + fineTweakingValue + UnityEngine.Random.Range(-1, 1));
				// Example: level 16 gives 4 x 1.15 + 16 x 0.92 + 10 = 29.32; Unity's integer
				// Random.Range(-1, 1) adds -1 or 0, so the requirement is 28 or 29. A
				// mainAttribute other than the four checked stats sets nothing.
				eStats eStats = mainAttribute;
				if (eStats == eStats.STRENGTH)
				{
					requirements.strength = statRequirement;
				}
				else if (eStats == eStats.RANGED)
				{
					requirements.ranged = statRequirement;
				}
				else if (eStats == eStats.MAGIC)
				{
					requirements.magic = statRequirement;
				}
				else if (eStats == eStats.DEFENSE)
				{
					requirements.defense = statRequirement;
				}
			}
		}
		else
		{
			// Weapons use 0.006, armor 0.012, and every other type 0.2.
			valueFactor = ((getType() != UssableTypes.WEAPON) ? ((getType() != UssableTypes.ARMOR) ? 0.2f : 0.012f) : 0.006f);
			// Example: level 4, value 1000 and a weapon give 1000 x 0.006 / 2 = 3, so
			// requirementLevel is 7; the result is capped at 100.
			requirementLevel = (int)((float)level + (float)value * valueFactor / UnityEngine.Mathf.Sqrt((float)level));
			if (requirementLevel > 100)
			{
				requirementLevel = 100;
			}
		}
	}

	public virtual Modifier[] GetModifiers()
	{
		return modifiers;
	}

}
