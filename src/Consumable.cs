/*
 * A potion item whose use applies its effect to the player's own components, uses up one from the
 * stack and removes it at zero. It also reports health or mana potion use. initialize sets its
 * value from the name and quality, and initializeEffect with applyEffectModifiers builds the
 * Effect.
 */
using System;
using UnityEngine;

[Serializable]
public class Consumable : Item
{
	public Effect effect;
	/// <summary>
	/// Set only in initialize from the generation name; it is private and Clone does not copy it,
	/// so a clone reports None.
	/// </summary>
	private Zalvonor zalvonor = Zalvonor.None;
	
	public override void use ()
	{
		// Does nothing at zero or negative quantity.
		if (quantity <= 0)
		{
			return;
		}
		base.use();
		// Limits the targets to the player's own components before the player's EntityMain sends
		// the effect.
		effect.SetTargetsOnlyFromCharacter(((PlayerController )PlayerController.getPlayer().GetComponent(typeof(PlayerController ))).components);
		((EntityMain )PlayerController.getPlayer().GetComponent(typeof(EntityMain ))).SendEffect(effect);
		quantity--;
		if (quantity == 0)
		{
			PlayerInventory.getInventory().removeItem(this, RemoveItemFrom.EVERYWHERE);
		}
		if (zalvonor == Zalvonor.Health)
		{
			((PlayerController )PlayerController.getPlayer().GetComponent(typeof(PlayerController ))).gameReport.TakePotionHealth();
		}
		else if (zalvonor == Zalvonor.Mana)
		{
			((PlayerController )PlayerController.getPlayer().GetComponent(typeof(PlayerController ))).gameReport.TakePotionMana();
		}
	}
	
	public override UssableTypes getType ()
	{
		return UssableTypes.POTION;
	}
	
	public override Item Clone ()
	{
		Consumable itemClone = new Consumable();
		CloneProperties(itemClone);
		// The clone shares the same Effect instance, not a copy of it.
		base.CloneProperties(itemClone);
		return itemClone;
	}
	
	protected virtual void CloneProperties ( Consumable itemToClone  )		{ itemToClone.effect = effect; }
	
	public override bool initialize ( ItemGenerationData gd, int qualityLevel, string qualityName, eStats mainAttribute, int playerLevel, float max  )
	{
		base.initialize(gd, qualityLevel, qualityName, mainAttribute, playerLevel, max);
		allowInQuickbar = true;
		stackable = true;
		// Health potions are worth 50 at quality 10, 100 at 11 and 200 at any other level; mana
		// potions are worth 30, 60 and 90.
		if (gd.name == "Health Potion")
		{
			if (qualityLevel == 10)
			{
				value = 50;
			}
			else if (qualityLevel == 11)
			{
				value = 100;
			}
			else
			{
				value = 200;
			}
			zalvonor = Zalvonor.Health;
		}
		else if (gd.name == "Mana Potion")
		{
			if (qualityLevel == 10)
			{
				value = 30;
			}
			else if (qualityLevel == 11)
			{
				value = 60;
			}
			else
			{
				value = 90;
			}
			zalvonor = Zalvonor.Mana;
		}
		else
		{
			zalvonor = Zalvonor.None;
		}
		// Always returns false, whatever the name matched.
		return false;
	}
	
	protected override void initializeEffect ( EffectData eff  )
	{
		if (getType() == UssableTypes.SCROLL)
		{
			Debug.Log("Scroll.initializeEffect");
		}
		effect = new Effect();
		effect.targetSelf = Item.IsEffectTargetSelf(eff.targetType);
		effect.targetOponent = Item.IsEffectTargetOponent(eff.targetType);
		effect.targetSpecificType = eff.targetType;
		// Always exactly one entity, whatever the data says.
		effect.entsQuant = 1;
		effect.entsQuantChances = eff.entsQuantChances;
		effect.style = (EffectStyle)eff.style;
		effect.arcSize = eff.arcSize;
		effect.collidedType = (CollidingType)eff.collidedType;
		effect.collidedSpeed = eff.collidedSpeed;
		effect.areaRange = eff.areaRange;
		effect.areaUseCone = eff.areaUseCone;
	}
	
	protected override void applyEffectModifiers ( UnityScript.Lang.Array mods  )
	{
		if (getType() == UssableTypes.SCROLL)
		{
			Debug.Log("Scroll.applyEffectModifiers");
		}
		// initializeEffect must run first; otherwise this only logs an error and sets no
		// modifiers.
		if (effect == null)
		{
			Debug.LogError("Unable to apply effect modifiers. you must call initializeEffect before.");
		}
		else
		{
			int modCounter = 0;
			// Filled in enumeration order; each element must be a Modifier, or the cast throws.
			effect.modifiers = new Modifier[mods.length];
			foreach (object mod in mods)
			{
				effect.modifiers[modCounter++] = ((Modifier )mod);
			}
		}
	}
}
