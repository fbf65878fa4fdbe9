/*
 * Fills a character description panel. setSpells binds twelve spell buttons to inventory spells in
 * the order given by inventory.spellIndexesSort; each shows its normal image when learned and is
 * disabled with its alternative image otherwise. setAchievements disables every achievement
 * button, then re-enables those whose achievement is unlocked. GetAchievementImage maps a button
 * back to its image.
 */
using UnityEngine;

[System.Serializable]
public class UCharDesc : USprite {
	public USpell spellTop;
	public USpell[] spellLSide;
	public USpell[] spellRSide;
	public USpell spellBottom;
	public UGUIObject title;
	
	public UButton[] achievementButtons;
	public Texture2D[] achievementImages;
	
	public ToonGUI toonGUI;
	
	public UCharDesc () {
	}
	
	public virtual void setSpells (PlayerInventory inventory) {
		title.anchor.anchoredTo = this;
		int spellCounter = 0;
		
		// spellCounter walks spellIndexesSort in a fixed layout: entry 0 goes to the top, 1 to 5
		// to the left side, 6 to 10 to the right side and 11 to the bottom. spellIndexesSort
		// therefore needs at least 12 entries, and both side arrays need at least 5.
		spellTop.reference = inventory.spells[inventory.spellIndexesSort[spellCounter++]]; 
		spellTop.idle.texture = spellTop.reference.guiImage;
		spellTop.disabled.texture = spellTop.reference.guiImageAlt;
		spellTop.isCharDesc = true;
		spellTop.setState(spellTop.reference.HasBeenLearned() ? UState.IDLE : UState.DISABLED);
		spellTop.anchor.anchoredTo = this;
		
		for(int i = 0;i < 5; i++){
			spellLSide[i].reference = inventory.spells[inventory.spellIndexesSort[spellCounter++]];
			spellLSide[i].idle.texture = spellLSide[i].reference.guiImage; 
			spellLSide[i].disabled.texture = spellLSide[i].reference.guiImageAlt;
			spellLSide[i].isCharDesc = true;
			spellLSide[i].setState(spellLSide[i].reference.HasBeenLearned() ? UState.IDLE : UState.DISABLED);
			spellLSide[i].anchor.anchoredTo = this; 
		}
		for(int i = 0;i < 5; i++){
			spellRSide[i].reference = inventory.spells[inventory.spellIndexesSort[spellCounter++]];	
			spellRSide[i].idle.texture = spellRSide[i].reference.guiImage;
			spellRSide[i].disabled.texture = spellRSide[i].reference.guiImageAlt;
			spellRSide[i].isCharDesc = true;
			spellRSide[i].setState(spellRSide[i].reference.HasBeenLearned() ? UState.IDLE : UState.DISABLED);
			spellRSide[i].anchor.anchoredTo = this;
		}
		spellBottom.reference = inventory.spells[inventory.spellIndexesSort[spellCounter++]];
		spellBottom.idle.texture = spellBottom.reference.guiImage;
		spellBottom.disabled.texture = spellBottom.reference.guiImageAlt;
		spellBottom.isCharDesc = true;
		spellBottom.setState(spellBottom.reference.HasBeenLearned() ? UState.IDLE : UState.DISABLED);
		spellBottom.anchor.anchoredTo = this;
	}
	
	public virtual void SetupAchievementButton(Achievement achievement) {
		if(achievement.unlocked) {
			for(int i = 0; i < achievementButtons.Length; i++) {
				string buttonName = achievementButtons[i].getName();
				// Only the text after the first underscore is compared, so "prefix_Name" is
				// matched as "Name". With no underscore, IndexOf gives -1 and the whole name is
				// used.
				buttonName = buttonName.Substring(buttonName.IndexOf("_") + 1);
				
				if(buttonName == achievement.name) {
					achievementButtons[i].setState(UState.IDLE);
					// Only the first button with a matching name is enabled.
					break;
				}
			}
		}
	}
	
	public virtual void setAchievements() {
		for(int i = 0; i < achievementButtons.Length; i++) {
			// Everything starts disabled, so achievements that are locked, or absent from the list
			// below, leave their buttons disabled.
			achievementButtons[i].setState(UState.DISABLED);
		}
		
		AchievementController controller = AchievementController.GetInstance();
		
		SetupAchievementButton(controller.classAct);
		SetupAchievementButton(controller.genderNeutral);
		SetupAchievementButton(controller.goldMiner);
		SetupAchievementButton(controller.goblinVanquisher);
		SetupAchievementButton(controller.pWn3d);
		SetupAchievementButton(controller.couchPotatoe);
		SetupAchievementButton(controller.speedyMcSpeeder);
		SetupAchievementButton(controller.levelUp);
		SetupAchievementButton(controller.powerpuffGamer);
		SetupAchievementButton(controller.generous);
		SetupAchievementButton(controller.andThenThereWereNone);
		SetupAchievementButton(controller.bossman);
		SetupAchievementButton(controller.totallyWorthit);
	}
	
	public virtual Texture2D GetAchievementImage(UGUIObject obj) {
		for(int i = 0; i < achievementButtons.Length; i++) {
			// Buttons and images are paired by index, so achievementImages must line up with
			// achievementButtons; an object that is not one of the buttons gets null.
			if(obj == achievementButtons[i]) {
				return achievementImages[i];
			}
		}
		
		return null;
	}
	
}
