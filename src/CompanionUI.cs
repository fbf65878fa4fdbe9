/*
 * Shows one companion's portrait and health bar; its buttons switch the companion's mode or spend
 * a health potion from the player's inventory on it.
 */
using System;


using UnityEngine;

[Serializable]
public class CompanionUI : USprite {
	public CompanionMain companion;
	public USprite healthBar;
	public USprite portrait;
	
	[System.NonSerialized]
	public static UnityScript.Lang.Array pickedCompanions;
	public override void  initialize (){
		base.initialize();
	}
	
	public virtual void  setCompanion (CompanionMain reference){
		companion = reference;
		portrait.sprite.texture = companion.portraitImage;
	}
	
	public override void  update (Vector3 tPosition, Vector3 tScale){
		base.update(tPosition, tScale);
		// The portrait is drawn at half brightness while the companion is dead.
		if (companion.components.IsAlive())
		{
			portrait.color = new Color(1,1,1,1);
		} else 
		{
			portrait.color = new Color(0.5f,0.5f,0.5f,1);
		}
		// Percent of maximum health: 30 of 120 gives 25.
		healthBar.sprite.percentage = (companion.components.GetFinalStats().main.health * 100 / companion.components.GetFinalStats().main.healthMax);
	}
	
	public virtual void  OnClick (UButton ugui){
		if (ugui.getName() == ("Aggressive"))
		{
			companion.currentMode = CompanionMode.Aggressive;
		}
		else
			if (ugui.getName() == ("Passive"))
		{
			companion.currentMode = CompanionMode.Passive;
		}
		else
		if  (companion.components.IsAlive() && !companion.components.HealthIsFull())
		{
			float hpReplenished = PlayerInventory.getInventory().getHealthPotion();
			if (hpReplenished > 0)
			{
				companion.components.AddOrSustractHP(hpReplenished);
				(PlayerController.getPlayer().GetComponent( typeof (PlayerController)) as PlayerController).gameReport.GivePotionToCompanion();
				AchievementController.GetInstance().TriggerGenerous();
			}
		}
	}

}
