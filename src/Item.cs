/*
 * Base inventory item carrying ids, stack count, price, ownership and equipped state, which can
 * build itself from generation data. initialize picks modifiers for a quality level, rolls their
 * points, and grows value by each modifier's cost. It then sorts them into stat and effect
 * modifiers and hands them to overridable hooks in a fixed order before setting the titles. Static
 * helpers classify modifier types and target codes. getToolTipText and getToolTipPrice build the
 * colour-tagged tooltip from the live player's stats, gold and main weapon.
 */
using UnityScript.Lang;
using Boo.Lang;
using UnityEngine;
using Generic = System.Collections.Generic;
using System;
using System.Collections;
using Array = UnityScript.Lang.Array;
using Runtime = Boo.Lang.Runtime;

[System.Serializable]
public class Item : Ussable
{

	public bool locked;
	public int quantity = 1;
	public bool stackable;
	public int itemID = -1;
	public int dropMeshID = -1;
	public int iconID = -1;
	public int meshID = -1;
	/// <summary>
	/// While true, devaluate cuts the value once and clears it.
	/// </summary>
	public bool justBuyed = false;
	public OwnerType ownerType;
	public int value;
	public int classRestriction = -1;
	public bool equipped = false;

	public Item()
	{
	}

	/// <summary>
	/// Runs the base use first, then passes the item id to the quest system.
	/// </summary>
	public override void use()
	{
		base.use();
		QuestSystem.getQuestSystem().useItem(itemID);
	}

	/// <summary>
	/// Creates a plain Item and copies fields onto it through CloneProperties.
	/// </summary>
	public virtual Item Clone()
	{
		Item item = new Item();
		CloneProperties(item);
		return item;
	}

	public virtual void devaluate()
	{
		// Uses integer division and applies once per purchase: a value of 100 becomes 33 and the
		// flag is cleared.
		if (justBuyed)
		{
			value /= 3;
			justBuyed = false;
		}
	}

	protected override void CloneProperties(Item itemToClone)
	{
		// justBuyed, ownerType and equipped are not copied, so the target keeps its own values for
		// them.
		base.CloneProperties(itemToClone);
		itemToClone.locked = locked;
		itemToClone.quantity = quantity;
		itemToClone.stackable = stackable;
		itemToClone.itemID = itemID;
		itemToClone.dropMeshID = dropMeshID;
		itemToClone.iconID = iconID;
		itemToClone.meshID = meshID;
		itemToClone.value = value;
		itemToClone.classRestriction = classRestriction;
	}

	/// <summary>
	/// qualityLevel must index gd.qualityData. A max of 0 or less keeps the data's default points
	/// and turns off the value budget. Always returns true.
	/// </summary>
	public virtual bool initialize(ItemGenerationData gd, int qualityLevel, string qualityName, eStats mainAttribute, int playerLevel, float max)
	{
		Array pickedModifiers = new Array();
		int i = 0;
		object qualityDataValue = gd.qualityData[qualityLevel];
		if (!(qualityDataValue is ItemQualityData))
		{
			qualityDataValue = Runtime.RuntimeServices.Coerce(qualityDataValue, typeof(ItemQualityData));
		}
		ItemQualityData itemQualityData = (ItemQualityData)qualityDataValue;
		// Types 4 and 5 take a fixed number of distinct modifiers by shuffling their indices;
		// other types roll each modifier against its chance.
		if (gd.itemType == 4 || gd.itemType == 5)
		{
			// Integer division happens before Floor. Quality 9 gives (4/2)+1 = 3; quality 5 or 6
			// gives 1. If the count exceeds the available modifiers, modifierOrder indexing fails.
			int pickCount = (int)(UnityEngine.Mathf.Floor((float)((qualityLevel - 5) / 2)) + 1);
			Array modifierOrder = new Array();
			i = 0;
			while (i < itemQualityData.modifiers.Length)
			{
				modifierOrder.push(i);
				i++;
			}
			i = 0;
			// Swaps each slot with a random slot at or after it (Unity's integer Range excludes
			// the upper bound), so every ordering is equally likely.
			while (i < modifierOrder.length)
			{
				int swapIndex = UnityEngine.Random.Range(i, modifierOrder.length);
				object swapped = modifierOrder[i];
				modifierOrder[i] = modifierOrder[swapIndex];
				modifierOrder[swapIndex] = swapped;
				i++;
			}
			for (i = 0; i < pickCount; i++)
			{
				pickedModifiers.push(itemQualityData.modifiers[Runtime.RuntimeServices.UnboxInt32(modifierOrder[i])]);
			}
		}
		else
		{
			// Walks the modifiers in order until itemQualityData.max are picked, keeping each one
			// whose roll is at most its chance.
			while (pickedModifiers.length < itemQualityData.max && i < itemQualityData.modifiers.Length)
			{
				float roll = Utils.random(1E-06f, 100f);
				if (!(roll > itemQualityData.modifiers[i].chance))
				{
					pickedModifiers.push(itemQualityData.modifiers[i]);
				}
				i++;
			}
		}
		Array statModifiers = new Array();
		Array effectModifiers = new Array();
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(pickedModifiers);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is ItemModifierData))
			{
				current = Runtime.RuntimeServices.Coerce(current, typeof(ItemModifierData));
			}
			ItemModifierData itemModifierData = (ItemModifierData)current;
			Modifier modifier = new Modifier(itemModifierData);
			UnityRuntimeServices.Update(enumerator, itemModifierData);
			if (max > 0)
			{
				// Points interpolate between min and max; the tendency argument is 0 at player
				// level 1 and 1 at level 51.
				modifier.points = (int)((float)itemModifierData.min + DropSystemScript.RandomWithTendency(((float)playerLevel - 1f) / 50f) * (float)(itemModifierData.max - itemModifierData.min));
				UnityRuntimeServices.Update(enumerator, itemModifierData);
			}
			// Budget stop: when this cost would push value over max, processing ends unless the
			// modifier is base damage or base defense, or is a stat modifier with at most one stat
			// modifier already taken. Every modifier after the stop is dropped as well.
			if (max > 0 && !(value + modifier.getCost() <= max) && modifier.modifierType != ModifierType.DAMAGE_BASE && modifier.modifierType != ModifierType.DEFENSE_BASE && (IsWeaponEffectModifier(itemModifierData.type) || statModifiers.length > 1))
			{
				break;
			}
			value = (int)((float)value + modifier.getCost());
			// Damage and shock types and health or mana increases go to the effect; all others are
			// stat modifiers.
			if (IsWeaponEffectModifier(itemModifierData.type) || IsConsumableEffectModifier(itemModifierData.type))
			{
				effectModifiers.Push(modifier);
			}
			else
			{
				statModifiers.Push(modifier);
			}
		}
		// Order matters: stat modifiers first, then the effect from gd.effectData, then effect
		// modifiers, and requirements last because they read the value summed above.
		applyModifiers(statModifiers);
		initializeEffect(gd.effectData);
		applyEffectModifiers(effectModifiers);
		initializeRequirements(mainAttribute);
		// Item type 7 leaves gd.name out of both the type title and the description.
		typeTitle = TextManager.Get().ReArrangeItemTitle(qualityName, ((gd.itemType != 7) ? gd.name : string.Empty), Ussable.GetUssableTypeName((UssableTypes)gd.itemType));
		title = TextManager.Get().ReArrangeItemDesc(qualityName, ((gd.itemType != 7) ? gd.name : string.Empty), Ussable.GetUssableTypeName((UssableTypes)gd.itemType));
		return true;
	}

	public virtual string compountName(string basicName, UssableTypes itemType)
	{
		return basicName;
	}

	protected virtual void applyModifiers(Array mods)
	{
	}

	protected virtual void initializeRequirements(eStats mainAttribute)
	{
	}

	protected virtual void initializeEffect(EffectData eff)
	{
	}

	protected virtual void applyEffectModifiers(Array mods)
	{
	}

	/// <summary>
	/// With at least two names, moves the last name containing "ing" into a trailing " of" phrase
	/// and removes it from modNames, then joins the rest. Example: "Fine", ["Sharp", "Burning"],
	/// "Sword" gives "Fine Sharp Sword of Burning".
	/// </summary>
	private static string CompoundFullTitle(string qualityName, Array modNames, string itemName)
	{
		string suffix = string.Empty;
		if (modNames.length > 1)
		{
			for (int i = modNames.length - 1; i >= 0; i += -1)
			{
				if (Runtime.RuntimeServices.ToBool(Runtime.RuntimeServices.Invoke(modNames[i], "Contains", new object[1] { "ing" })))
				{
					object suffixValue = Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", " of ", modNames[i]);
					if (!(suffixValue is string))
					{
						suffixValue = Runtime.RuntimeServices.Coerce(suffixValue, typeof(string));
					}
					suffix = (string)suffixValue;
					modNames.RemoveAt(i);
					break;
				}
			}
		}
		string joinedNames = string.Empty;
		for (int i = 0; i < modNames.length; i++)
		{
			object joinedValue = Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", joinedNames, Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", modNames[i], " "));
			if (!(joinedValue is string))
			{
				joinedValue = Runtime.RuntimeServices.Coerce(joinedValue, typeof(string));
			}
			joinedNames = (string)joinedValue;
		}
		return Runtime.RuntimeServices.op_Addition(Runtime.RuntimeServices.op_Addition(Runtime.RuntimeServices.op_Addition(Runtime.RuntimeServices.op_Addition(qualityName, " "), joinedNames), itemName), suffix);
	}

	/// <summary>
	/// True only for codes 1, 4 and 5.
	/// </summary>
	public static bool IsEffectTargetSelf(int type)
	{
		bool result = type == Effect.TARGET_SPECIFIC_TYPE_PLAYER;
		if (!result)
		{
			result = type == Effect.TARGET_SPECIFIC_TYPE_PLAYER_AND_COMPANIONS;
		}
		if (!result)
		{
			result = type == Effect.TARGET_SPECIFIC_TYPE_PLAYER_AND_ENEMIES;
		}
		return result;
	}

	/// <summary>
	/// True only for codes 3, 5 and 6.
	/// </summary>
	public static bool IsEffectTargetOponent(int type)
	{
		bool result = type == Effect.TARGET_SPECIFIC_TYPE_ENEMIES;
		if (!result)
		{
			result = type == Effect.TARGET_SPECIFIC_TYPE_PLAYER_AND_ENEMIES;
		}
		if (!result)
		{
			result = type == Effect.TARGET_SPECIFIC_TYPE_COMPANIONS_AND_ENEMIES;
		}
		return result;
	}

	/// <summary>
	/// True only for HEALTH_INCREASE and MANA_INCREASE.
	/// </summary>
	public static bool IsConsumableEffectModifier(ModifierType type)
	{
		bool result = type == ModifierType.HEALTH_INCREASE;
		if (type != ModifierType.HEALTH_INCREASE)
		{
			result = type == ModifierType.MANA_INCREASE;
		}
		return result;
	}

	/// <summary>
	/// True for base damage, the four elemental damage types and the four shock types.
	/// </summary>
	public static bool IsWeaponEffectModifier(ModifierType type)
	{
		bool result = type == ModifierType.DAMAGE_BASE;
		if (type != ModifierType.DAMAGE_BASE)
		{
			result = type == ModifierType.DAMAGE_FIRE;
		}
		if (!result)
		{
			result = type == ModifierType.DAMAGE_ICE;
		}
		if (!result)
		{
			result = type == ModifierType.DAMAGE_ACID;
		}
		if (!result)
		{
			result = type == ModifierType.DAMAGE_LIGHTNING;
		}
		if (!result)
		{
			result = type == ModifierType.SHOCK_KNOCKBACK;
		}
		if (!result)
		{
			result = type == ModifierType.SHOCK_KNOCKDOWN;
		}
		if (!result)
		{
			result = type == ModifierType.SHOCK_STUN;
		}
		if (!result)
		{
			result = type == ModifierType.SHOCK_FREEZE;
		}
		return result;
	}

	public override string getToolTipText()
	{
		string tooltip = null;
		Item item = this;
		PlayerController playerController = (PlayerController)PlayerController.getPlayer().GetComponent(typeof(PlayerController));
		// The player's main weapon starts its tooltip with the shared weapon tooltip text.
		if (Runtime.RuntimeServices.EqualityOperator(playerController.components.inventory.GetMainWeapon() as Item, this))
		{
			tooltip = PlayerInventory.weaponTooltip;
		}
		UssableTypes itemType = getType();
		tooltip = Runtime.RuntimeServices.op_Addition(tooltip, Runtime.RuntimeServices.op_Addition(Runtime.RuntimeServices.op_Addition(Runtime.RuntimeServices.op_Addition("<C=1.0,1.0,1.0 A=20>", typeTitle), "\n<C=0.12,0.7,1.0 A=00>"), title.ToUpper()));
		if (equipped)
		{
			tooltip = Runtime.RuntimeServices.op_Addition(tooltip, Runtime.RuntimeServices.op_Addition(Runtime.RuntimeServices.op_Addition(" ", TextManager.Get().Text("(Equipped)")), "\n"));
		}
		string modifierLines = null;
		Equipment equipment = item as Equipment;
		// Helmet, armor, ring, amulet and boots list the Equipment modifiers; weapons list their
		// own modifiers and then their effect's; potions list only their effect's.
		switch (itemType)
		{
		case UssableTypes.HELMET:
		case UssableTypes.ARMOR:
		case UssableTypes.RING:
		case UssableTypes.AMMULET:
		case UssableTypes.BOOTS:
		{
			foreach (Modifier modifier in equipment.modifiers)
			{
				modifierLines = Runtime.RuntimeServices.op_Addition(modifierLines, Runtime.RuntimeServices.op_Addition("\n<A=00>", modifier.GetToolTipString()));
			}
			break;
		}
		case UssableTypes.WEAPON:
		case UssableTypes.POTION:
		{
			Effect effect = null;
			if (itemType == UssableTypes.WEAPON)
			{
				object weapon = item as Weapon;
				object effectValue = UnityRuntimeServices.GetProperty(weapon, "effect");
				if (!(effectValue is Effect))
				{
					effectValue = Runtime.RuntimeServices.Coerce(effectValue, typeof(Effect));
				}
				effect = (Effect)effectValue;
				IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(UnityRuntimeServices.GetProperty(weapon, "modifiers"));
				while (enumerator.MoveNext())
				{
					object current = enumerator.Current;
					if (!(current is Modifier))
					{
						current = Runtime.RuntimeServices.Coerce(current, typeof(Modifier));
					}
					Modifier modifier = (Modifier)current;
					modifierLines = Runtime.RuntimeServices.op_Addition(modifierLines, Runtime.RuntimeServices.op_Addition("\n<A=00>", modifier.GetToolTipString()));
					UnityRuntimeServices.Update(enumerator, modifier);
				}
			}
			else if (itemType == UssableTypes.POTION)
			{
				Consumable consumable = item as Consumable;
				effect = consumable.effect;
			}
			foreach (Modifier effectModifier in effect.modifiers)
			{
				modifierLines = Runtime.RuntimeServices.op_Addition(modifierLines, Runtime.RuntimeServices.op_Addition("\n<A=00>", effectModifier.GetToolTipString()));
			}
			break;
		}
		}
		if (!string.IsNullOrEmpty(modifierLines) && modifierLines != string.Empty)
		{
			tooltip = Runtime.RuntimeServices.op_Addition(tooltip, modifierLines);
		}
		// Only the first unmet requirement is shown, checked in the order level, strength, ranged,
		// magic, defense.
		if (equipment != null)
		{
			if (equipment.requirementLevel > playerController.components.level)
			{
				tooltip = Runtime.RuntimeServices.op_Addition(tooltip, Runtime.RuntimeServices.op_Addition(Runtime.RuntimeServices.op_Addition("\n\n<C=1.0,0.0,0.0 A=00>", TextManager.Get().Text("Restriction Level ")), equipment.requirementLevel));
			}
			else if (equipment.requirements.strength > playerController.components.GetFinalStats().attributes.strength)
			{
				tooltip = Runtime.RuntimeServices.op_Addition(tooltip, Runtime.RuntimeServices.op_Addition(Runtime.RuntimeServices.op_Addition(Runtime.RuntimeServices.op_Addition("\n\n<C=1.0,0.0,0.0 A=00>", TextManager.Get().Text("Restriction Strength")), " "), equipment.requirements.strength));
			}
			else if (equipment.requirements.ranged > playerController.components.GetFinalStats().attributes.ranged)
			{
				tooltip = Runtime.RuntimeServices.op_Addition(tooltip, Runtime.RuntimeServices.op_Addition(Runtime.RuntimeServices.op_Addition(Runtime.RuntimeServices.op_Addition("\n\n<C=1.0,0.0,0.0 A=00>", TextManager.Get().Text("Restriction Ranged")), " "), equipment.requirements.ranged));
			}
			else if (equipment.requirements.magic > playerController.components.GetFinalStats().attributes.magic)
			{
				tooltip = Runtime.RuntimeServices.op_Addition(tooltip, Runtime.RuntimeServices.op_Addition(Runtime.RuntimeServices.op_Addition(Runtime.RuntimeServices.op_Addition("\n\n<C=1.0,0.0,0.0 A=00>", TextManager.Get().Text("Restriction Magic")), " "), equipment.requirements.magic));
			}
			else if (equipment.requirements.defense > playerController.components.GetFinalStats().attributes.defense)
			{
				tooltip = Runtime.RuntimeServices.op_Addition(tooltip, Runtime.RuntimeServices.op_Addition(Runtime.RuntimeServices.op_Addition(Runtime.RuntimeServices.op_Addition("\n\n<C=1.0,0.0,0.0 A=00>", TextManager.Get().Text("Restriction Defense")), " "), equipment.requirements.defense));
			}
		}
		tooltip = Runtime.RuntimeServices.op_Addition(tooltip, getToolTipPrice());
		return tooltip;
	}

	public virtual string getToolTipPrice()
	{
		string text;
		// Items with a value of 0 or less get no price line. Player-owned items and items the
		// player's gold covers share one colour tag; items the player cannot afford get another.
		if (value <= 0)
		{
			text = string.Empty;
		}
		else
		{
			if (ownerType == OwnerType.PLAYER)
			{
				return Runtime.RuntimeServices.op_Addition(Runtime.RuntimeServices.op_Addition(Runtime.RuntimeServices.op_Addition("\n<C=1.0,0.9,0.2 A=20>", TextManager.Get().Text("Value")), ": "), value);
			}
			PlayerController playerController = (PlayerController)PlayerController.getPlayer().GetComponent(typeof(PlayerController));
			text = ((playerController.components.gold >= value) ? Runtime.RuntimeServices.op_Addition(Runtime.RuntimeServices.op_Addition(Runtime.RuntimeServices.op_Addition("\n<C=1.0,0.9,0.2 A=20>", TextManager.Get().Text("Value")), ": "), value) : Runtime.RuntimeServices.op_Addition(Runtime.RuntimeServices.op_Addition(Runtime.RuntimeServices.op_Addition("\n<C=1.0,0.2,0.2 A=20>", TextManager.Get().Text("Value")), ": "), value));
		}
		return text;
	}
}
