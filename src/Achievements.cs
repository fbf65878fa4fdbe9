/*
 * Tracks player achievements: one AchievementController component holds an object per achievement,
 * and gameplay code calls its Trigger methods when relevant events happen. Each call is forwarded
 * to that achievement's own check. Each achievement subclass keeps its progress as flags or
 * counters, ignores triggers once unlocked, and calls the shared Unlock to show a popup and send a
 * stat when its condition is met. GetRecord and SetRecord copy the unlocked flags and progress
 * into and out of a serializable AchievementsRecord, so progress can be saved and restored. A
 * SoundPlayer class at the end picks random sounds from a list without repeating the previous one.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;
using Object=UnityEngine.Object;


[System.Serializable]
public class AchievementController : MonoBehaviour {
	public AchievementClassAct classAct;
	public AchievementGenderNeutral genderNeutral;
	public AchievementGoldMiner goldMiner;
	public AchievementGoblinVanquisher goblinVanquisher;
	public AchievementPWn3d pWn3d;
	public AchievementCouchPotatoe couchPotatoe;
	public AchievementSpeedyMcSpeeder speedyMcSpeeder;
	public AchievementLevelUp levelUp;
	public AchievementPowerpuffGamer powerpuffGamer;
	public AchievementGenerous generous;
	public AchievementAndThenThereWereNone andThenThereWereNone;
	public AchievementBossman bossman;
	public AchievementTotallyWorthit totallyWorthit;
	public AchievementTheBiggerTheyAre theBiggerTheyAre;
	public AchievementDoWant doWant;
	public AchievementHarHar harHar;
	public AchievementJackOfAllTrades jackOfAllTrades;
	public AchievementThisWasATriumph thisWasATriumph;
	public AchievementItsLikeDonkeyKong itsLikeDonkeyKong;
	public AchievementBully bully;
	public AchievementSilentDungeon silentDungeon;
	public AchievementBurningMana burningMana;
	public AchievementFallOfTheElders fallOfTheElders;
	/// <summary>
	/// Set from Start; the last controller whose Start runs overwrites it, and it stays null until
	/// one has run.
	/// </summary>
	[System.NonSerialized] private static  AchievementController instance ;
	public virtual void Start (){
		AchievementController.CreateInstance(this);
	}
	public static  void CreateInstance (AchievementController newInstance ){
		instance = newInstance;
	}
	/// <summary>
	/// Returns null if called before any controller's Start has run.
	/// </summary>
	public static  AchievementController GetInstance (){
		return instance;
	}
	/// <summary>
	/// Marks the class matching the player's sub-subtype as played; any other value changes
	/// nothing. The result is always false, so callers cannot learn from it whether the achievement
	/// unlocked.
	/// </summary>
	public virtual bool TriggerClassAct (int playerSubSubType ){
		int subSubType = playerSubSubType;
		if (subSubType == EntityTypes.PLAYER_SUBSUBTYPE_KNIGHT) classAct.TriggerFromClassKnight();
		else if (subSubType == EntityTypes.PLAYER_SUBSUBTYPE_ROGUE) classAct.TriggerFromClassThug();
		else if (subSubType == EntityTypes.PLAYER_SUBSUBTYPE_MAGUE) classAct.TriggerFromClassSorcerer();
		return false;
	}
	/// <summary>
	/// Any subtype other than the male companion value counts as a female win, so an unexpected
	/// value still advances the female side.
	/// </summary>
	public virtual bool TriggerGenderNeutral (int playerSubType ){
		Debug.Log(RuntimeServices.op_Addition("TriggerGenderNeutral ", playerSubType));
		if(playerSubType == EntityTypes.COMPANION_SUBTYPE_MALE) genderNeutral.TriggerFromMaleWins(); else genderNeutral.TriggerFromFemaleWins();
		return false;
	}
	/// <summary>
	/// Takes the current gold total, not an increment; GoldMiner compares it directly against its
	/// threshold.
	/// </summary>
	public virtual  void TriggerGoldMiner (int currentGold ){
		goldMiner.Trigger(currentGold);
	}
	public virtual  void TriggerGoblinVanquisher (){
		goblinVanquisher.Trigger();
	}
	public virtual  void TriggerPWn3d (){
		pWn3d.Trigger();
	}
	public virtual  void TriggerCouchPotatoe (){
		couchPotatoe.Trigger();
	}
	/// <summary>
	/// Must be called every frame for the SpeedyMcSpeeder kill window to expire; without it the
	/// window never closes after the first kill and kills keep accumulating.
	/// </summary>
	public virtual  void UpdateSpeedyMcSpeeder (){
		speedyMcSpeeder.Update();
	}
	public virtual  void TriggerSpeedyMcSpeeder (){
		speedyMcSpeeder.Trigger();
	}
	public virtual  void TriggerLevelUp (int levelCurrent ){
		levelUp.Trigger(levelCurrent);
	}
	/// <summary>
	/// The whole spell array is checked on each call; the result depends only on the levels passed
	/// in, not on earlier calls.
	/// </summary>
	public virtual  void TriggerPowerpuffGamer ( Spell[] powers  ){
		powerpuffGamer.Trigger(powers);
	}
	public virtual  void TriggerGenerous (){
		generous.Trigger();
	}
	/// <summary>
	/// Takes the kill count of a single event; counts are not accumulated between calls.
	/// </summary>
	public virtual  void TriggerAndThenThereWereNone (int killsAtTheSameTime ){
		andThenThereWereNone.Trigger(killsAtTheSameTime);
	}
	public virtual  void TriggerBossman (){
		bossman.Trigger();
	}
	public virtual  void TriggerTotallyWorthit (int newPointsAssigned ){
		totallyWorthit.Trigger(newPointsAssigned);
	}
	/// <summary>
	/// The achievements from here down are gated on expansion flags from ProjectManager. While a
	/// flag is false the call is dropped entirely, so counters do not advance and those events are
	/// not counted later when the flag turns true.
	/// </summary>
	public virtual  void TriggerTheBiggerTheyAre (){
		if(ProjectManager.Get().expansionQuest1) theBiggerTheyAre.Trigger();
	}
	public virtual  void TriggerDoWant (){
		if(ProjectManager.Get().expansionQuest1) doWant.Trigger();
	}
	public virtual  void TriggerHarHar (){
		if(ProjectManager.Get().expansionQuest1) harHar.Trigger();
	}
	public virtual  void TriggerJackOfAllTrades (int str , int mag , int ran ){
		if(ProjectManager.Get().expansionQuest1) jackOfAllTrades.Trigger(str, mag, ran);
	}
	public virtual  void TriggerThisWasATriumph (){
		if(ProjectManager.Get().expansionQuest1) thisWasATriumph.Trigger();
	}
	/// <summary>
	/// This group checks the second expansion flag rather than the first.
	/// </summary>
	public virtual  void TriggerItsLikeDonkeyKong (){
		if(ProjectManager.Get().expansionQuest2) itsLikeDonkeyKong.Trigger();
	}
	public virtual  void TriggerBully (){
		if(ProjectManager.Get().expansionQuest2) bully.Trigger();
	}
	public virtual  void TriggerSilentDungeon (){
		if(ProjectManager.Get().expansionQuest2) silentDungeon.Trigger();
	}
	public virtual  void TriggerBurningMana (){
		if(ProjectManager.Get().expansionQuest2) burningMana.Trigger();
	}
	/// <summary>
	/// Either flag may be true alone; FallOfTheElders remembers each kill, so the serpent and the
	/// dragon can be reported in separate calls and in any order.
	/// </summary>
	public virtual  void TriggerFallOfTheElders (bool serpent , bool dragon ){
		if(ProjectManager.Get().expansionQuest2) fallOfTheElders.Trigger(serpent, dragon);
	}
	/// <summary>
	/// Copies each achievement's unlocked flag and progress into a new record. Thresholds, ids,
	/// names and the SpeedyMcSpeeder window state are not included, so after loading they keep the
	/// values held by the component itself.
	/// </summary>
	public virtual  AchievementsRecord GetRecord (){
		AchievementsRecord record = new AchievementsRecord();
		record.classActUnlocked = classAct.unlocked;
		record.classActKnightPlayed = classAct.knightPlayed;
		record.classActThugPlayed = classAct.thugPlayed;
		record.classActSorcererPlayed = classAct.sorcererPlayed;
		record.genderNeutralUnlocked = genderNeutral.unlocked;
		record.genderNeutralMaleHaveWon = genderNeutral.maleHaveWon;
		record.genderNeutralFemaleHaveWon = genderNeutral.femaleHaveWon;
		record.goldMinerUnlocked = goldMiner.unlocked;
		record.goblinVanquisherunlocked = goblinVanquisher.unlocked;
		record.goblinVanquisherGoblinsKilledCurrent = goblinVanquisher.goblinsKilledCurrent;
		record.pWn3dUnlocked = pWn3d.unlocked;
		record.pWn3dDiedTimesCurrent = pWn3d.diedTimesCurrent;
		record.couchPotatoeUnlocked = couchPotatoe.unlocked;
		record.couchPotatoeTimePlayingCurrent = couchPotatoe.timePlayingCurrent;
		record.speedyMcSpeederUnlocked = speedyMcSpeeder.unlocked;
		record.levelUpUnlocked = levelUp.unlocked;
		record.powerpuffGamerUnlocked = powerpuffGamer.unlocked;
		record.generousUnlocked = generous.unlocked;
		record.generousPotionsGivedCurrent = generous.potionsGivedCurrent;
		record.andThenThereWereNoneUnlocked = andThenThereWereNone.unlocked;
		record.bossmanUnlocked = bossman.unlocked;
		record.bossmanBossesKilledCurrent = bossman.bossesKilledCurrent;
		record.totallyWorthitUnlocked = totallyWorthit.unlocked;
		record.totallyWorthitCurrent = totallyWorthit.pointsAssignedCurrent;
		record.theBiggerTheyAreUnlocked = theBiggerTheyAre.unlocked;
		record.theBiggerTheyAreCurrent = theBiggerTheyAre.swampTrollsKilledCurrent;
		record.doWantUnlocked = doWant.unlocked;
		record.doWantCurrent = doWant.itemsBoughtCurrent;
		record.harHarUnlocked = harHar.unlocked;
		record.harHarCurrent = harHar.chestOpenedCurrent;
		record.jackOfAllTradesUnlocked = jackOfAllTrades.unlocked;
		record.jackOfAllTradesStrengthCurrent = jackOfAllTrades.attrStrengthCurrent;
		record.jackOfAllTradesMagicCurrent = jackOfAllTrades.attrMagicCurrent;
		record.jackOfAllTradesRangeCurrent = jackOfAllTrades.attrRangeCurrent;
		record.thisWasATriumphUnlocked = thisWasATriumph.unlocked;
		record.thisWasATriumphCurrent = thisWasATriumph.portalsTraveledCurrent;
		record.itsLikeDonkeyKongUnlocked = itsLikeDonkeyKong.unlocked;
		record.itsLikeDonkeyKongCurrent = itsLikeDonkeyKong.barrelsDestroyedCurrent;
		record.bullyUnlocked = bully.unlocked;
		record.bullyCurrent = bully.hitsCurrent;
		record.silentDungeonUnlocked = silentDungeon.unlocked;
		record.burningManaUnlocked = burningMana.unlocked;
		record.burningManaCurrent = burningMana.powersCastedCurrent;
		record.fallOfTheEldersUnlocked = fallOfTheElders.unlocked;
		record.fallOfTheEldersSerpent = fallOfTheElders.nightstalkingSerpentKilled;
		record.fallOfTheEldersDragon = fallOfTheElders.habaneroDragonKilled;
		return record;
	}
	/// <summary>
	/// Overwrites live state from a saved record without calling Unlock, so restoring an unlocked
	/// achievement shows no popup and sends no stat. A null record throws on the first field read.
	/// A field added to AchievementsRecord must be copied both here and in GetRecord to survive a
	/// save and load.
	/// </summary>
	public virtual  void SetRecord (AchievementsRecord record ){
		classAct.unlocked = record.classActUnlocked;
		classAct.knightPlayed = record.classActKnightPlayed;
		classAct.thugPlayed = record.classActThugPlayed;
		classAct.sorcererPlayed = record.classActSorcererPlayed;
		genderNeutral.unlocked = record.genderNeutralUnlocked;
		genderNeutral.maleHaveWon = record.genderNeutralMaleHaveWon;
		genderNeutral.femaleHaveWon = record.genderNeutralFemaleHaveWon;
		goldMiner.unlocked = record.goldMinerUnlocked;
		goblinVanquisher.unlocked = record.goblinVanquisherunlocked;
		goblinVanquisher.goblinsKilledCurrent = record.goblinVanquisherGoblinsKilledCurrent;
		pWn3d.unlocked = record.pWn3dUnlocked;
		pWn3d.diedTimesCurrent = record.pWn3dDiedTimesCurrent;
		couchPotatoe.unlocked = record.couchPotatoeUnlocked;
		couchPotatoe.timePlayingCurrent = record.couchPotatoeTimePlayingCurrent;
		speedyMcSpeeder.unlocked = record.speedyMcSpeederUnlocked;
		levelUp.unlocked = record.levelUpUnlocked;
		powerpuffGamer.unlocked = record.powerpuffGamerUnlocked;
		generous.unlocked = record.generousUnlocked;
		generous.potionsGivedCurrent = record.generousPotionsGivedCurrent;
		andThenThereWereNone.unlocked = record.andThenThereWereNoneUnlocked;
		bossman.unlocked = record.bossmanUnlocked;
		bossman.bossesKilledCurrent = record.bossmanBossesKilledCurrent;
		totallyWorthit.unlocked = record.totallyWorthitUnlocked;
		totallyWorthit.pointsAssignedCurrent = record.totallyWorthitCurrent;
		theBiggerTheyAre.unlocked = record.theBiggerTheyAreUnlocked;
		theBiggerTheyAre.swampTrollsKilledCurrent = record.theBiggerTheyAreCurrent;
		doWant.unlocked = record.doWantUnlocked;
		doWant.itemsBoughtCurrent = record.doWantCurrent;
		harHar.unlocked = record.harHarUnlocked;
		harHar.chestOpenedCurrent = record.harHarCurrent;
		jackOfAllTrades.unlocked = record.jackOfAllTradesUnlocked;
		jackOfAllTrades.attrStrengthCurrent = record.jackOfAllTradesStrengthCurrent;
		jackOfAllTrades.attrMagicCurrent = record.jackOfAllTradesMagicCurrent;
		jackOfAllTrades.attrRangeCurrent = record.jackOfAllTradesRangeCurrent;
		thisWasATriumph.unlocked = record.thisWasATriumphUnlocked;
		thisWasATriumph.portalsTraveledCurrent = record.thisWasATriumphCurrent;
		itsLikeDonkeyKong.unlocked = record.itsLikeDonkeyKongUnlocked;
		itsLikeDonkeyKong.barrelsDestroyedCurrent = record.itsLikeDonkeyKongCurrent;
		bully.unlocked = record.bullyUnlocked;
		bully.hitsCurrent = record.bullyCurrent;
		silentDungeon.unlocked = record.silentDungeonUnlocked;
		burningMana.unlocked = record.burningManaUnlocked;
		burningMana.powersCastedCurrent = record.burningManaCurrent;
		fallOfTheElders.unlocked = record.fallOfTheEldersUnlocked;
		fallOfTheElders.nightstalkingSerpentKilled = record.fallOfTheEldersSerpent;
		fallOfTheElders.habaneroDragonKilled = record.fallOfTheEldersDragon;
	}
}// AchievementController

[System.Serializable]
public class AchievementsRecord {
	public bool classActUnlocked;
	public bool classActKnightPlayed;
	public bool classActThugPlayed;
	public bool classActSorcererPlayed;
	public bool genderNeutralUnlocked;
	public bool genderNeutralMaleHaveWon;
	public bool genderNeutralFemaleHaveWon;
	public bool goldMinerUnlocked;
	public bool goblinVanquisherunlocked;
	public int goblinVanquisherGoblinsKilledCurrent;
	public bool pWn3dUnlocked;
	public int pWn3dDiedTimesCurrent;
	public bool couchPotatoeUnlocked;
	/// <summary>
	/// Seconds of play for CouchPotatoe, kept as float because it is summed from frame deltas.
	/// </summary>
	public float couchPotatoeTimePlayingCurrent;
	public bool speedyMcSpeederUnlocked;
	public bool levelUpUnlocked;
	public bool powerpuffGamerUnlocked;
	public bool generousUnlocked;
	public int generousPotionsGivedCurrent;
	public bool andThenThereWereNoneUnlocked;
	public bool bossmanUnlocked;
	public int bossmanBossesKilledCurrent;
	public int totallyWorthitCurrent;
	public bool totallyWorthitUnlocked;
	public int theBiggerTheyAreCurrent;
	public bool theBiggerTheyAreUnlocked;
	public int doWantCurrent;
	public bool doWantUnlocked;
	public int harHarCurrent;
	public bool harHarUnlocked;
	public int jackOfAllTradesStrengthCurrent;
	public int jackOfAllTradesMagicCurrent;
	public int jackOfAllTradesRangeCurrent;
	public bool jackOfAllTradesUnlocked;
	public int thisWasATriumphCurrent;
	public bool thisWasATriumphUnlocked;
	public int itsLikeDonkeyKongCurrent;
	public bool itsLikeDonkeyKongUnlocked;
	public int bullyCurrent;
	public bool bullyUnlocked;
	public bool silentDungeonUnlocked;
	public int burningManaCurrent;
	public bool burningManaUnlocked;
	public bool fallOfTheEldersSerpent;
	public bool fallOfTheEldersDragon;
	public bool fallOfTheEldersUnlocked;
}// AchievementsRecord

[System.Serializable]
public class Achievement {
	public bool unlocked;
	public int id;
	public string name;
	public AchievementPopupSide popupSideToAppear;
	public string imageName;
	
	/// <summary>
	/// Defaults for the popup text, side and image; each achievement instance can carry its own
	/// values in these public fields.
	/// </summary>
	public Achievement () {
		name = "Unknown achievement";
		popupSideToAppear = AchievementPopupSide.RIGHT;
		imageName = "righteousquest_firstswordcard.png";
	}
	/// <summary>
	/// Shows the popup, reports the id, then sets the flag. Unlock does not check unlocked itself;
	/// every caller in this file returns early when the achievement is already unlocked, which
	/// keeps the popup and stat from being sent twice.
	/// </summary>
	public virtual  void Unlock (){
		AchievementPopupManager.mInstance.SendUnityAward(popupSideToAppear, imageName, name);
		AchievementPopupManager.mInstance.SendStat(id);
		unlocked = true;
	}
}// Achievement

[System.Serializable]
public class AchievementClassAct : Achievement {
	public bool knightPlayed;
	public bool thugPlayed;
	public bool sorcererPlayed;
	
	/// <summary>
	/// Sets the flag even when already unlocked; Trigger then returns at once.
	/// </summary>
	public virtual  void TriggerFromClassKnight (){
		knightPlayed = true;
		Trigger();
	}
	public virtual  void TriggerFromClassThug (){
		thugPlayed = true;
		Trigger();
	}
	public virtual  void TriggerFromClassSorcerer (){
		sorcererPlayed = true;
		Trigger();
	}
	/// <summary>
	/// Checks all three flags, so the call that sets the last missing one performs the unlock.
	/// </summary>
	public virtual  void Trigger (){
		if(unlocked) return;
		if(!knightPlayed) return;
		if(!thugPlayed) return;
		if(!sorcererPlayed) return;
		Unlock();
	}
}// AchievementClassAct

[System.Serializable]
public class AchievementGenderNeutral : Achievement {
	public bool maleHaveWon;
	public bool femaleHaveWon;
	
	/// <summary>
	/// Unlike ClassAct, this returns before setting the flag once unlocked, so the win flags stop
	/// changing after the unlock.
	/// </summary>
	public virtual  void TriggerFromMaleWins (){
		if(unlocked) return;
		maleHaveWon = true;
		Debug.Log("TriggerFromMaleWins");
		Trigger();
	}
	public virtual  void TriggerFromFemaleWins (){
		if(unlocked) return;
		femaleHaveWon = true;
		Debug.Log("TriggerFromFemaleWins");
		Trigger();
	}
	public virtual  void Trigger (){
		if(unlocked) return;
		if(!maleHaveWon) return;
		if(!femaleHaveWon) return;
		Debug.Log("unlock  AchievementGenderNeutral");
		Unlock();
	}
}// AchievementGenderNeutral

[System.Serializable]
public class AchievementGoldMiner : Achievement {
	/// <summary>
	/// Default 100000; there is no counter, so the check uses whatever total the caller passes in.
	/// </summary>
	public int goldNeeded;
	
	public AchievementGoldMiner () {
		goldNeeded = 100000;
	}
	public virtual  void Trigger ( int currentGold  ){
		if(unlocked) return;
		if(currentGold< goldNeeded) return;
		Unlock();
	}
}// AchievementGoldMiner

[System.Serializable]
public class AchievementGoblinVanquisher : Achievement {
	public int goblinsKilledCurrent;
	public int goblinsToKillNeeded;
	
	public AchievementGoblinVanquisher () {
		goblinsToKillNeeded = 50;
	}
	/// <summary>
	/// The counter is incremented before the comparison, so with the default of 50 the 50th call
	/// unlocks. After that the early return freezes the counter.
	/// </summary>
	public virtual  void Trigger (){
		if(unlocked) return;
		goblinsKilledCurrent ++;
		if( goblinsKilledCurrent< goblinsToKillNeeded) return;
		Unlock();
	}
}// AchievementGoblinVanquisher

[System.Serializable]
public class AchievementPWn3d : Achievement {
	public int diedTimesCurrent;
	public int diedTimesNeeded;
	
	public AchievementPWn3d () {
		diedTimesNeeded = 10;
	}
	/// <summary>
	/// Same count-then-compare pattern: the tenth death unlocks with the default threshold.
	/// </summary>
	public virtual  void Trigger (){
		if(unlocked) return;
		diedTimesCurrent ++;
		if( diedTimesCurrent< diedTimesNeeded) return;
		Unlock();
	}
}// AchievementPWn3d

[System.Serializable]
public class AchievementCouchPotatoe : Achievement {
	public float timePlayingCurrent;
	public float timePlayingNeeded;
	
	public AchievementCouchPotatoe () {
		// 864000 seconds is 240 hours of play.
		timePlayingNeeded = 864000;
	}
	/// <summary>
	/// Adds the last frame's duration, so it must be called once per frame to measure real play
	/// time; a second call in the same frame counts that frame twice.
	/// </summary>
	public virtual  void Trigger (){
		if(unlocked) return;
		timePlayingCurrent += Time.deltaTime;
		if( timePlayingCurrent>= timePlayingNeeded)
		{
			Unlock();
			return;
		}
	}
}// AchievementCouchPotatoe

[System.Serializable]
public class AchievementSpeedyMcSpeeder : Achievement {
	/// <summary>
	/// Defaults require 10 kills within 5 seconds. timeCurrent and enemiesKilledCurrent are private
	/// and not part of AchievementsRecord, so a window in progress is lost on reload.
	/// </summary>
	public float timeLapse;
	public int enemiesToEliminate;
	private float timeCurrent;
	private int enemiesKilledCurrent;
	
	public AchievementSpeedyMcSpeeder () {
		timeLapse = 5;
		enemiesToEliminate = 10;
	}
	/// <summary>
	/// Counts the window down; when it drops below zero it clamps to zero and clears the kill
	/// count. While timeCurrent is zero nothing changes until the next kill opens a new window.
	/// </summary>
	public virtual  void Update (){
		if(unlocked) return;
		{
			if(timeCurrent > 0)
			{
				timeCurrent -= Time.deltaTime;
				if(timeCurrent< 0)
				{
					timeCurrent = 0;
					enemiesKilledCurrent = 0;
				}
			}
		}
	}
	/// <summary>
	/// A kill with no open window starts a fresh timeLapse window, and later kills do not extend
	/// it. With the defaults, a first kill at 0 s opens a 5 s window, and the tenth kill must land
	/// before Update runs the window below zero.
	/// </summary>
	public virtual  void Trigger (){
		if(unlocked) return;
		if(timeCurrent<= 0) timeCurrent = timeLapse;
		enemiesKilledCurrent ++;
		if( enemiesKilledCurrent< enemiesToEliminate) return;
		Unlock();
	}
}// AchievementSpeedyMcSpeeder

[System.Serializable]
public class AchievementLevelUp : Achievement {
	public int levelNeeded;
	
	public AchievementLevelUp () {
		// Default 75; compares the level passed in, so a jump past it unlocks on that call.
		levelNeeded = 75;
	}
	public virtual  void Trigger ( int levelCurrent  ){
		if(unlocked) return;
		if(levelCurrent< levelNeeded) return;
		Unlock();
	}
}// AchievementLevelUp

[System.Serializable]
public class AchievementPowerpuffGamer : Achievement {
	public int powersQuantity;
	public int powersLevelNeeded;
	
	public AchievementPowerpuffGamer () {
		powersQuantity = 5;
		powersLevelNeeded = 4;
	}
	/// <summary>
	/// Counts spells whose level is at least powersLevelNeeded and unlocks as soon as
	/// powersQuantity are found, without scanning the rest. For example, levels 4,1,5,4,6,4 reach
	/// the fifth qualifying spell at the last entry and unlock. A null array or null element
	/// throws.
	/// </summary>
	public virtual  void Trigger ( Spell[] powers  ){
		if(unlocked) return;
		int countPowers = 0;
		int i = 0;
		for (i = 0; i<powers.Length; i ++) {
			if(powers[i].level< powersLevelNeeded) continue;
			countPowers ++;
			if( countPowers< powersQuantity) continue;
			Unlock();
			return;
		}
	}
}// AchievementPowerpuffGamer

[System.Serializable]
public class AchievementGenerous : Achievement {
	public int potionsGivedCurrent;
	public int potionsGivedNeeded;
	
	public AchievementGenerous () {
		potionsGivedNeeded = 10;
	}
	public virtual  void Trigger (){
		if(unlocked) return;
		potionsGivedCurrent ++;
		if( potionsGivedCurrent< potionsGivedNeeded) return;
		Unlock();
	}
}// AchievementGenerous

[System.Serializable]
public class AchievementAndThenThereWereNone : Achievement {
	public int killsAtTheSameTimeNeeded;
	
	public AchievementAndThenThereWereNone () {
		killsAtTheSameTimeNeeded = 5;
	}
	/// <summary>
	/// Unlocks only if a single call reports at least killsAtTheSameTimeNeeded kills; two calls of
	/// four kills each do not add up.
	/// </summary>
	public virtual  void Trigger ( int killsAtTheSameTime  ){
		if(unlocked) return;
		if(killsAtTheSameTime< killsAtTheSameTimeNeeded) return;
		Unlock();
	}
}// AchievementAndThenThereWereNone

[System.Serializable]
public class AchievementBossman : Achievement {
	public int bossesKilledCurrent;
	public int bossesKilledNeeded;
	
	public AchievementBossman () {
		bossesKilledNeeded = 6;
	}
	public virtual  void Trigger (){
		if(unlocked) return;
		bossesKilledCurrent ++;
		if( bossesKilledCurrent< bossesKilledNeeded) return;
		Unlock();
	}
}// AchievementBossman

[System.Serializable]
public class AchievementTotallyWorthit : Achievement {
	public int pointsAssignedCurrent;
	public int pointsAssignedNeeded;
	
	public AchievementTotallyWorthit () {
		pointsAssignedNeeded = 40;
	}
	/// <summary>
	/// Sums the points passed in; with the default 40, calls of 15, 15 and 10 unlock on the third.
	/// A negative value lowers the total.
	/// </summary>
	public virtual  void Trigger ( int newPointsAssigned  ){
		if(unlocked) return;
		pointsAssignedCurrent += newPointsAssigned;
		if( pointsAssignedCurrent< pointsAssignedNeeded) return;
		Unlock();
	}
}// AchievementTotallyWorthit

[System.Serializable]
public class AchievementTheBiggerTheyAre : Achievement {
	public int swampTrollsKilledCurrent;
	public int swampTrollsKilledNeeded;
	
	public AchievementTheBiggerTheyAre () {
		swampTrollsKilledNeeded = 70;
	}
	public virtual  void Trigger (){
		if(unlocked) return;
		swampTrollsKilledCurrent ++;
		if( swampTrollsKilledCurrent< swampTrollsKilledNeeded) return;
		Unlock();
	}
}// AchievementTheBiggerTheyAre

[System.Serializable]
public class AchievementDoWant : Achievement {
	public int itemsBoughtCurrent;
	public int itemsBoughtNeeded;
	
	public AchievementDoWant () {
		itemsBoughtNeeded = 50;
	}
	/// <summary>
	/// With the default threshold, the 50th purchase call unlocks.
	/// </summary>
	public virtual  void Trigger (){
		if(unlocked) return;
		itemsBoughtCurrent ++;
		if( itemsBoughtCurrent< itemsBoughtNeeded) return;
		Unlock();
	}
}// AchievementDoWant

[System.Serializable]
public class AchievementHarHar : Achievement {
	public int chestOpenedCurrent;
	public int chestOpenedNeeded;
	
	public AchievementHarHar () {
		chestOpenedNeeded = 15;
	}
	public virtual  void Trigger (){
		if(unlocked) return;
		chestOpenedCurrent ++;
		if( chestOpenedCurrent< chestOpenedNeeded) return;
		Unlock();
	}
}// AchievementHarHar

[System.Serializable]
public class AchievementJackOfAllTrades : Achievement {
	public int attrStrengthCurrent;
	public int attrMagicCurrent;
	public int attrRangeCurrent;
	public int perAttrNeeded;
	
	public AchievementJackOfAllTrades () {
		perAttrNeeded = 15;
	}
	/// <summary>
	/// Adds each argument to its own running total, and all three totals must reach perAttrNeeded.
	/// With 15, calls (10,5,0) then (5,10,15) leave 15/15/15 and unlock on the second call.
	/// </summary>
	public virtual  void Trigger ( int str , int mag , int ran  ){
		if(unlocked) return;
		attrStrengthCurrent += str;
		attrMagicCurrent += mag;
		attrRangeCurrent += ran;
		if( attrStrengthCurrent< perAttrNeeded) return;
		if( attrMagicCurrent< perAttrNeeded) return;
		if( attrRangeCurrent< perAttrNeeded) return;
		Unlock();
	}
}// AchievementJackOfAllTrades

[System.Serializable]
public class AchievementThisWasATriumph : Achievement {
	public int portalsTraveledCurrent;
	public int portalsTraveledNeeded;
	
	public AchievementThisWasATriumph () {
		portalsTraveledNeeded = 25;
	}
	/// <summary>
	/// With the default threshold, the 25th portal call unlocks.
	/// </summary>
	public virtual  void Trigger (){
		if(unlocked) return;
		portalsTraveledCurrent ++;
		if( portalsTraveledCurrent< portalsTraveledNeeded) return;
		Unlock();
	}
}// AchievementThisWasATriumph

[System.Serializable]
public class AchievementItsLikeDonkeyKong : Achievement {
	public int barrelsDestroyedCurrent;
	public int barrelsDestroyedNeeded;
	
	public AchievementItsLikeDonkeyKong () {
		barrelsDestroyedNeeded = 50;
	}
	public virtual  void Trigger (){
		if(unlocked) return;
		barrelsDestroyedCurrent ++;
		if( barrelsDestroyedCurrent< barrelsDestroyedNeeded) return;
		Unlock();
	}
}// AchievementItsLikeDonkeyKong

[System.Serializable]
public class AchievementBully : Achievement {
	public int hitsCurrent;
	public int hitsNeeded;
	
	public AchievementBully () {
		hitsNeeded = 1000;
	}
	/// <summary>
	/// With hitsNeeded at 1000 this is the longest counter; hitsCurrent is in the record, so
	/// progress survives a reload.
	/// </summary>
	public virtual  void Trigger (){
		if(unlocked) return;
		hitsCurrent ++;
		if( hitsCurrent< hitsNeeded) return;
		Unlock();
	}
}// AchievementBully

[System.Serializable]
public class AchievementSilentDungeon : Achievement {
	/// <summary>
	/// Keeps no progress state: the first call unlocks, so the caller alone decides when the
	/// condition was met.
	/// </summary>
	public virtual  void Trigger (){
		if(unlocked) return;
		Unlock();
	}
}// AchievementSilentDungeon

[System.Serializable]
public class AchievementBurningMana : Achievement {
	public int powersCastedCurrent;
	public int powersCastedNeeded;
	
	public AchievementBurningMana () {
		powersCastedNeeded = 100;
	}
	/// <summary>
	/// With the default threshold, the 100th cast unlocks.
	/// </summary>
	public virtual  void Trigger (){
		if(unlocked) return;
		powersCastedCurrent ++;
		if( powersCastedCurrent< powersCastedNeeded) return;
		Unlock();
	}
}// AchievementBurningMana

[System.Serializable]
public class AchievementFallOfTheElders : Achievement {
	public bool nightstalkingSerpentKilled;
	public bool habaneroDragonKilled;
	
	/// <summary>
	/// False arguments never clear a flag, so the two kills accumulate across calls, and the call
	/// that supplies the second one unlocks.
	/// </summary>
	public virtual  void Trigger ( bool serpent , bool dragon  ){
		if(unlocked) return;
		if(serpent) nightstalkingSerpentKilled = true;
		if(dragon) habaneroDragonKilled = true;
		if(!nightstalkingSerpentKilled) return;
		if(!habaneroDragonKilled) return;
		Unlock();
	}
}// AchievementFallOfTheElders

[System.Serializable]
public class SoundPlayer {
	public SoundLibrary[] sounds;
	/// <summary>
	/// A percentage compared against a random roll; 100 always passes.
	/// </summary>
	public float chancesToDrop;
	private int currentSoundIndex;
	
	public SoundPlayer () {
		chancesToDrop = 100;
	}
	/// <summary>
	/// Picks a random starting index, so the sound excluded on the first SetAndGetNewSound call is
	/// random rather than always the first entry. Without this call the index starts at 0.
	/// </summary>
	public virtual  void Initialize (){
		if(HasSounds()) currentSoundIndex = UnityEngine.Random.Range(0,sounds.Length); else currentSoundIndex = 0;
	}
	public virtual  SoundLibrary SetAndGetNewSound (){
		// Returns 0 as a SoundLibrary both when there are no sounds and when the roll fails, so
		// callers cannot tell these two cases apart.
		if(!HasSounds()) return 0;
		// Integer Random.Range excludes its upper bound, so the roll is 0 to 99 and passes when it
		// is at most chancesToDrop; at 30, rolls 0 to 30 pass, which is 31 in 100.
		if(!(UnityEngine.Random.Range(0,100)<= chancesToDrop)) return 0;
		// With a single sound the loop below could never find a different index, so that sound is
		// returned directly.
		if(sounds.Length == 1) return sounds[currentSoundIndex];
		// Draws until the index differs from the last one returned; with two sounds this strictly
		// alternates between them.
		int tmp = currentSoundIndex;
		while (tmp == currentSoundIndex) tmp = UnityEngine.Random.Range(0,sounds.Length);
		currentSoundIndex = tmp;
		return sounds[currentSoundIndex];
	}
	/// <summary>
	/// Treats both a null and an empty array as having no sounds.
	/// </summary>
	public virtual  bool HasSounds (){
		return (sounds != null) && (sounds.Length > 0);
	}
}// SoundPlayer
