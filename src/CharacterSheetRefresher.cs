/*
 * Keeps the character sheet UI in sync with the player every frame and applies attribute point
 * spending from its plus and minus buttons. Update first finds the player object, its
 * PlayerController and its Player data. On later frames it writes the name, attributes, weapon
 * damage ranges, resistances, health, mana, experience and level into the labels, and pulses a
 * glow on the point counters while points remain. OnClick changes an attribute by one and the
 * point pool by the opposite amount, and the per-attribute counters it keeps decide whether Update
 * enables each minus button.
 */
using System;

using UnityEngine;

[Serializable]
public class CharacterSheetRefresher : MonoBehaviour {
	
	public ULabel nameTxt;
	public ULabel level;
	
	public ULabel attPoints;
	public USprite attPointsGlow;
	
	public ULabel spellPoints;
	public USprite spellPointsGlow;
	
	public USprite experience;
	
	public ULabel hp;
	public ULabel mp;
	public ULabel exp;
	
	/// <summary>
	/// Glow alpha, swept between 0.375 and 1.0 by Update; glowFlag says whether it is currently
	/// rising.
	/// </summary>
	public float glowValue=0f;
	public bool glowFlag =false;
	
	public UResistances res;
	public UAttribute str;
	public UAttribute ran;
	public UAttribute mag;
	public UAttribute def;
	
	public object btnShowSkillSheet;
	public object btnShowCharSheet;
	
	private  PlayerController  controller;
	
	private	Player character;
	
	public GameObject player;
	
	void Start () {
		

	}
	
	void Update () {
		
		// The references are resolved on the first frame only, so the sheet starts filling on the
		// next frame; controller and character stay tied to the player found here.
		if (player == null)
		{	
			player = PlayerController.getPlayer();
			controller = (PlayerController) player.GetComponent( typeof (PlayerController));
			character = controller.components;
			
		} else {
			nameTxt.setText (controller.characterName);
			
			str.attTxt.setText (""+ character.GetFinalStats().attributes.strength );
			ran.attTxt.setText (""+ character.GetFinalStats().attributes.ranged );
			mag.attTxt.setText (""+ character.GetFinalStats().attributes.magic );
			def.attTxt.setText (""+ character.GetFinalStats().attributes.defense );
			
			Weapon w = character.inventory.GetCurrentWeapon();
			int meleeD = 0;
			int rangedD = 0;
			int magicD = 0;
			
			// With no current weapon, all three damage values stay 0 and show as "0-0".
			if (w!=null)
			{
				
				// Base damage is the weapon's attribute damage plus every DAMAGE_BASE modifier on
				// its effect. The sum goes only to the slot matching the weapon type, and any
				// other weapon type leaves all three at 0.
				int baseD = (int)character.GetMainAttributeDamageFromWeapon(w);
				if (w.effect.modifiers != null )
				{
				foreach (Modifier m in w.effect.modifiers)
				{
					if (m.modifierType == ModifierType.DAMAGE_BASE)
					{
						baseD += m.points;
					}
				}
				}
				
				switch( w.weaponType ) 
				{
					case WeaponType.MELEE:
						meleeD = baseD;
						break;
					case WeaponType.RANGED:
						rangedD = baseD;
						break;
					case WeaponType.STAVE: 
						magicD = baseD;
						break;
						
				}
		
		}
			
			// Shown as a range from half the value, rounded up, to the value itself: 7 gives
			// "4-7".
			str.dmgTxt.setText (""+   Mathf.Ceil( meleeD*0.5f) + "-" + meleeD);  
			ran.dmgTxt.setText (""+   Mathf.Ceil(rangedD *0.5f) + "-" + rangedD );
			mag.dmgTxt.setText( ""+  Mathf.Ceil(magicD * 0.5f) + "-" + magicD  ); 
			def.dmgTxt.setText (""+   Mathf.Ceil(character.GetTrueFinalDefenseBase() *0.5f) + "-" + character.GetTrueFinalDefenseBase() ); 
			
			res.poison.setText (""+ character.GetFinalStats().resistances.acid );
			res.fire.setText (""+ character.GetFinalStats().resistances.fire );
			res.ice.setText (""+ character.GetFinalStats().resistances.ice );
			res.lightning.setText (""+ character.GetFinalStats().resistances.lightning );
			
			hp.setText ( "" + Mathf.Ceil( character.GetFinalStats().main.health) + "/" +  Mathf.Ceil( character.GetFinalStats().main.healthMax ) );
			mp.setText ("" + Mathf.Ceil( character.GetFinalStats().main.mana) + "/" +  Mathf.Ceil( character.GetFinalStats().main.manaMax) );
			// The target is the table entry at index level, or at index level-1 once level reaches
			// the table length: with 10 entries, level 10 reads index 9.
			exp.setText ("" + character.GetExperience()  + " / " + (character.level < controller.xpNeededPerLevel.Length ? controller.xpNeededPerLevel[ character.level ] : controller.xpNeededPerLevel[ character.level-1 ] ) );
			
			experience.sprite.percentage = controller.GetExperiencePercent();
			
			level.setText( "" + character.level );
			
	
			// glowing
			if (glowFlag)
			{
				// At 1.5 per second, one sweep between 0.375 and 1.0 takes about 0.42 seconds in
				// each direction.
				glowValue += 1.5f * Time.deltaTime;
				if (glowValue >= 1.0f)
					glowFlag = false;
			} else
			if (!glowFlag)
			{
				glowValue -= 1.5f * Time.deltaTime;
				if (glowValue <= 0.375f)
					glowFlag = true;
			}
			
			attPoints.setText( ""+ character.attributesPointsToAssign);
			// The glow shows only while points are unspent; otherwise its alpha is forced to 0.
			if (character.attributesPointsToAssign > 0)
			attPointsGlow.color.a = glowValue; else 
				attPointsGlow.color.a = 0;
			
			spellPoints.setText( ""+character.spellsPointsToAssign);
				if (character.spellsPointsToAssign > 0)
			spellPointsGlow.color.a = glowValue; else
				spellPointsGlow.color.a = 0;
			
			
			// Minus is enabled only while points have been added to this attribute since the pool
			// last emptied. A negative counter leaves the button as it is.
			if (strAdd >0)
			{
				if (str.btnMinus.getState()==UState.DISABLED)
				str.btnMinus.setState(UState.IDLE);
			}
			else if (strAdd==0)
				str.btnMinus.setState(UState.DISABLED);
			
			// Plus is disabled when no points are left. Otherwise it is re-enabled only from
			// DISABLED, so any other current state is kept.
			if (character.attributesPointsToAssign <= 0)
				str.btnPlus.setState(UState.DISABLED);
			else
			{
					if (str.btnPlus.getState()==UState.DISABLED)
				str.btnPlus.setState(UState.IDLE);
			}
			
			
			if (ranAdd >0)
			{
				if (ran.btnMinus.getState()==UState.DISABLED)
				ran.btnMinus.setState(UState.IDLE);
			}
			else if (ranAdd==0)
				ran.btnMinus.setState(UState.DISABLED);
			
			if (character.attributesPointsToAssign <= 0)
				ran.btnPlus.setState(UState.DISABLED);
			else
			{
					if (ran.btnPlus.getState()==UState.DISABLED)
				ran.btnPlus.setState(UState.IDLE);
			}
				
			if (magAdd >0)
			{
				if (mag.btnMinus.getState()==UState.DISABLED)
				mag.btnMinus.setState(UState.IDLE);
			}
			else if (magAdd==0)
				mag.btnMinus.setState(UState.DISABLED);
			
			if (character.attributesPointsToAssign <= 0)
				mag.btnPlus.setState(UState.DISABLED);
			else
			{
					if (mag.btnPlus.getState()==UState.DISABLED)
				mag.btnPlus.setState(UState.IDLE);
			}	
			
			
			if (defAdd >0)
			{
				if (def.btnMinus.getState()==UState.DISABLED)
				def.btnMinus.setState(UState.IDLE);
			}
			else if (defAdd==0)
				def.btnMinus.setState(UState.DISABLED);
			
			if (character.attributesPointsToAssign <= 0)
				def.btnPlus.setState(UState.DISABLED);
			else
			{
					if (def.btnPlus.getState()==UState.DISABLED)
				def.btnPlus.setState(UState.IDLE);
			}
			
		}
	
	}
	
	/// <summary>
	/// Points added to each attribute since the pool last reached zero; OnClick changes and resets
	/// them, and Update reads them for the minus buttons.
	/// </summary>
	private int strAdd; private int ranAdd; private int magAdd; private int defAdd;
	
	public virtual void OnClick(UGUIObject ugui)
	 {
		// A name containing "Plus" gives +1, one containing "Minus" gives -1, and anything else
		// gives 0; "Plus" is tested first.
		int value =0;
		if (ugui.getName().Contains("Plus"))
			value = 1;
		else if  (ugui.getName().Contains("Minus"))
			value = -1;
		
		
		// The parent's name picks the attribute. Each branch passes a different triple to
		// TriggerJackOfAllTrades, and "def" triggers none.
		if (ugui.parent.getName()== "str" )
		{
			strAdd += value;
			character.AddOriginAttStrength (value);
			
			AchievementController.GetInstance().TriggerJackOfAllTrades(1, 0 ,0);
			
		}
		if (ugui.parent.getName()== "ran" )
		{
			ranAdd += value;
			character.AddOriginAttRanged (value);
			
			AchievementController.GetInstance().TriggerJackOfAllTrades(0, 0 ,1);
		}
		if (ugui.parent.getName()== "mag" )
		{
			magAdd += value;
			character.AddOriginAttMagic (value);
			
			AchievementController.GetInstance().TriggerJackOfAllTrades(0, 1 ,0);
		}
		if (ugui.parent.getName()== "def" )
		{
			defAdd += value;
			character.AddOriginAttDefense (value);
		}
		
		// The pool moves opposite to the attribute, so a plus spends a point and a minus returns
		// one.
		character.attributesPointsToAssign= character.attributesPointsToAssign - value;
		
		AchievementController.GetInstance().TriggerTotallyWorthit(value);
		
		// Once all points are spent the counters reset, so the next Update disables every minus
		// button and the spending can no longer be undone.
		if (character.attributesPointsToAssign ==0)
			{
			strAdd = 0;
			ranAdd = 0;
			magAdd = 0;
			defAdd = 0;
			}
		
	}
	
}
