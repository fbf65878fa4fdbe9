/*
 * A serializable set of integer play statistics for one game, where each method records one
 * gameplay event in its counters. DefeatEnemy sorts a defeated enemy into a family total and a
 * member counter. CastPower and UseWeapon count uses per power slot or weapon type and pass the
 * new count to UpdateFavoritePower or UpdateFavoriteWeapon, which keep the running maximum and its
 * owner. The gold, item, potion and other methods only add to counters, while UpdateTimeInGame and
 * Walk build up amounts that arrive a frame at a time. CastPower and UseWeapon also fire
 * achievement triggers through the AchievementController instance.
 */
using System;
using UnityEngine;

[Serializable]
public class GameReport
{
	#region DEFEATED ENEMIES
	public int enemiesDefeatedGoblinArchers;
	public int enemiesDefeatedGoblins;
	public int enemiesDefeatedGooblins;
	public int enemiesDefeatedUndeadGoblins;
	/// <summary>
	/// Each family total goes up for every non-boss defeat of that subtype, even when the
	/// sub-subtype matches no member case, so a total can exceed the sum of its members.
	/// </summary>
	public int enemiesDefeatedTotalGoblins;
	
	public int enemiesDefeatedUndreads;
	public int enemiesDefeatedCharredZombie;
	public int enemiesDefeatedGhouls;
	public int enemiesDefeatedCryptOKnights;
	public int enemiesDefeatedTotalGhouls;
	
	public int enemiesDefeatedSingingBansheesOfDoom;
	public int enemiesDefeatedCryingBansheesOfSorrow;
	public int enemiesDefeatedPsychoBansheesOfHate;
	public int enemiesDefeatedManiacalBansheesOfDeath;
	public int enemiesDefeatedTotalBanshees;
	
	public int enemiesDefeatedTrolls;
	public int enemiesDefeatedMagicalFatties;
	public int enemiesDefeatedBigFatBowlers;
	public int enemiesDefeatedTotalTrolls;
	
	public int enemiesDefeatedCursingDemons;
	public int enemiesDefeatedDemonsAid;
	public int enemiesDefeatedRockDemons;
	public int enemiesDefeatedArchDemons;
	public int enemiesDefeatedTotalDemons;
	
	public int enemiesDefeatedOrkishOrcs;
	public int enemiesDefeatedOrcsShaman;
	public int enemiesDefeatedOrcsChieftain;
	public int enemiesDefeatedDreadOrcs;
	public int enemiesDefeatedTotalOrcs;
	
	public int enemiesDefeatedGreenDragons;
	/// <summary>
	/// Dragons have only the green member case, so any other dragon sub-subtype raises this total
	/// and nothing else.
	/// </summary>
	public int enemiesDefeatedTotalDragons;
	
	public int enemiesDefeatedGlamazons;
	public int enemiesDefeatedGlamazonsSniper;
	public int enemiesDefeatedGlamazonsFaery;
	public int enemiesDefeatedGlamazonians;
	public int enemiesDefeatedTotalGlamazons;
	
	public int enemiesDefeatedEvilSnowmen;
	public int enemiesDefeatedGreatBallsOfFire;
	public int enemiesDefeatedBallLightning;
	public int enemiesDefeatedTotalGolems;
	
	/// <summary>
	/// Bosses are counted here and in enemiesDefeatedTotal only; DefeatEnemy never adds them to a
	/// family counter.
	/// </summary>
	public int enemiesDefeatedBosses;
	
	/// <summary>
	/// Goes up on every DefeatEnemy call, boss or not, before any sorting.
	/// </summary>
	public int enemiesDefeatedTotal;
	#endregion
	
	#region POWERS
	/// <summary>
	/// CastPower maps spellID 0 to powerCastFirst, odd ids 1 to 9 to the left columns and even ids
	/// 2 to 10 to the right columns, and id 11 to powerCastLast.
	/// </summary>
	public int powerCastFirst;
	public int powerCastLeftColumn1;
	public int powerCastRightColumn1;
	public int powerCastLeftColumn2;
	public int powerCastRightColumn2;
	public int powerCastLeftColumn3;
	public int powerCastRightColumn3;
	public int powerCastLeftColumn4;
	public int powerCastRightColumn4;
	public int powerCastLeftColumn5;
	public int powerCastRightColumn5;
	public int powerCastLast;
	/// <summary>
	/// powerCastMax is the highest count any single power has reached, and favoritePower is the
	/// spellID that reached it; UpdateFavoritePower keeps both.
	/// </summary>
	public int powerCastMax;
	public int favoritePower;
	#endregion
	
	#region WEAPONS
	public int usedWeaponWithWeaponBat;
	public int usedWeaponWithWeaponSword;
	public int usedWeaponWithWeaponHammer;
	public int usedWeaponWithWeaponAxe;
	public int usedWeaponWithWeaponPistol;
	public int usedWeaponWithWeaponSMG;
	public int usedWeaponWithWeaponShattergun;
	public int usedWeaponWithWeaponWoodStaff;
	public int usedWeaponWithWeaponBladedStaff;
	public int usedWeaponWithWeaponBoneStaff;
	/// <summary>
	/// usedWeaponMax and favoriteWeapon work like the power pair, with favoriteWeapon holding the
	/// eWeaponTypes value cast to int.
	/// </summary>
	public int usedWeaponMax;
	public int favoriteWeapon;
	public int damageDoneWithWeaponBat;
	public int damageDoneWithWeaponSword;
	public int damageDoneWithWeaponHammer;
	public int damageDoneWithWeaponAxe;
	public int damageDoneWithWeaponPistol;
	public int damageDoneWithWeaponSMG;
	public int damageDoneWithWeaponShattergun;
	public int damageDoneWithWeaponWoodStaff;
	public int damageDoneWithWeaponBladedStaff;
	public int damageDoneWithWeaponBoneStaff;
	/// <summary>
	/// Sum of every damage value passed to DoDamage, including hits with no weapon, so it can
	/// exceed the sum of the per-weapon fields.
	/// </summary>
	public int damageDoneTotal;
	#endregion
	
	#region ITEMS
	public int itemsBoughtQuantity;
	public int itemsSoldQuantity;
	
	public int goldGathered;
	public int goldSpent;
	/// <summary>
	/// Highest wallet amount reported through UpdateGoldMax, not a sum.
	/// </summary>
	public int goldInWalletMax;
	
	public int potionsTakenHealth;
	public int potionsTakenMana;
	public int potionsGivenToCompanions;
	
	public int chestsOpened;
	public int barrelsDestroyed;
	#endregion
	
	#region OTHER STATS
	public int portalsUsed;
	public int knockedOutTimes;
	public int timeInGame; // in ms
	/// <summary>
	/// Whole units walked; Walk keeps the fraction for the next step.
	/// </summary>
	public int milesWalked;
	public int questsCompleted;
	#endregion
	
	#region #
	/// <summary>
	/// Works on two levels: entitySubType picks the family, whose total goes up, and then
	/// entitySubSubType picks the member counter. Example: a non-boss goblin archer raises
	/// enemiesDefeatedTotal, enemiesDefeatedTotalGoblins and enemiesDefeatedGoblinArchers by one
	/// each. A subtype with no case counts only toward enemiesDefeatedTotal. The enemy must be
	/// non-null, because IsABoss is called on it.
	/// </summary>
	public virtual void  DefeatEnemy ( EntityMain enemyEntityMain  )
	{
		enemiesDefeatedTotal++;
		
		if(enemyEntityMain.IsABoss() == true)
		{
			enemiesDefeatedBosses++;
		}
		else
		{
			switch(enemyEntityMain.entitySubType)
			{
			case EntityTypes.ENEMY_SUBTYPE_GOBLIN:
				enemiesDefeatedTotalGoblins++;
				switch(enemyEntityMain.entitySubSubType)
				{
				case EntityTypes.ENEMY_GOBLIN_SUBSUBTYPE_ARCHER:
					enemiesDefeatedGoblinArchers++;
					break;
				case EntityTypes.ENEMY_GOBLIN_SUBSUBTYPE_GOBLIN:
					enemiesDefeatedGoblins++;
					break;
				case EntityTypes.ENEMY_GOBLIN_SUBSUBTYPE_GOOBLIN:
					enemiesDefeatedGooblins++;
					break;
				case EntityTypes.ENEMY_GOBLIN_SUBSUBTYPE_UNDEAD:
					enemiesDefeatedUndeadGoblins++;
					break;
				}
				break;
			case EntityTypes.ENEMY_SUBTYPE_GHOUL:
				enemiesDefeatedTotalGhouls++;
				switch(enemyEntityMain.entitySubSubType)
				{
				case EntityTypes.ENEMY_GHOUL_SUBSUBTYPE_GHOUL:
					enemiesDefeatedGhouls++;
					break;
				// Undreads are a ghoul sub-subtype here, so they also raise
				// enemiesDefeatedTotalGhouls.
				case EntityTypes.ENEMY_GHOUL_SUBSUBTYPE_UNDREAD:
					enemiesDefeatedUndreads++;
					break;
				case EntityTypes.ENEMY_GHOUL_SUBSUBTYPE_CHARRED:
					enemiesDefeatedCharredZombie++;
					break;
				case EntityTypes.ENEMY_GHOUL_SUBSUBTYPE_CRYPT_O_KNIGHT:
					enemiesDefeatedCryptOKnights++;
					break;
				}
				break;
			case EntityTypes.ENEMY_SUBTYPE_BANSHEE:
				enemiesDefeatedTotalBanshees++;
				switch(enemyEntityMain.entitySubSubType)
				{
				case EntityTypes.ENEMY_BANSHEE_SUBSUBTYPE_SINGING_OF_DOOM:
					enemiesDefeatedSingingBansheesOfDoom++;
					break;
				case EntityTypes.ENEMY_BANSHEE_SUBSUBTYPE_CRYING_OF_SORROW:
					enemiesDefeatedCryingBansheesOfSorrow++;
					break;
				case EntityTypes.ENEMY_BANSHEE_SUBSUBTYPE_PSYCHO_OF_HATE:
					enemiesDefeatedPsychoBansheesOfHate++;
					break;
				case EntityTypes.ENEMY_BANSHEE_SUBSUBTYPE_MANIACAL_OF_DEATH:
					enemiesDefeatedManiacalBansheesOfDeath++;
					break;
				}
				break;
			case EntityTypes.ENEMY_SUBTYPE_TROLL:
				enemiesDefeatedTotalTrolls++;
				switch(enemyEntityMain.entitySubSubType)
				{
				case EntityTypes.ENEMY_TROLL_SUBSUBTYPE_TROLL:
					enemiesDefeatedTrolls++;
					break;
				// THROWING maps to the bowler counter and MAGIC to the fatties counter, the
				// reverse of the order the fields are declared in.
				case EntityTypes.ENEMY_TROLL_SUBSUBTYPE_THROWING:
					enemiesDefeatedBigFatBowlers++;
					break;
				case EntityTypes.ENEMY_TROLL_SUBSUBTYPE_MAGIC:
					enemiesDefeatedMagicalFatties++;
					break;
				}
				break;
			case EntityTypes.ENEMY_SUBTYPE_DEMON:
				enemiesDefeatedTotalDemons++;
				switch(enemyEntityMain.entitySubSubType)
				{
				case EntityTypes.ENEMY_DEMON_SUBSUBTYPE_CURSING:
					enemiesDefeatedCursingDemons++;
					break;
				case EntityTypes.ENEMY_DEMON_SUBSUBTYPE_DEMONAID:
					enemiesDefeatedDemonsAid++;
					break;
				case EntityTypes.ENEMY_DEMON_SUBSUBTYPE_ROCK:
					enemiesDefeatedRockDemons++;
					break;
				case EntityTypes.ENEMY_DEMON_SUBSUBTYPE_ARCH:
					enemiesDefeatedArchDemons++;
					break;
				}
				break;
			case EntityTypes.ENEMY_SUBTYPE_DRAGON:
				enemiesDefeatedTotalDragons++;
				switch(enemyEntityMain.entitySubSubType)
				{
				case EntityTypes.ENEMY_DRAGON_SUBSUBTYPE_GREEN:
					enemiesDefeatedGreenDragons++;	
					break;
				}
				break;
			case EntityTypes.ENEMY_SUBTYPE_ORC:
				enemiesDefeatedTotalOrcs++;
				switch(enemyEntityMain.entitySubSubType)
				{
				case EntityTypes.ENEMY_ORC_SUBSUBTYPE_ORKISH:
					enemiesDefeatedOrkishOrcs++;
					break;
				case EntityTypes.ENEMY_ORC_SUBSUBTYPE_SHAMAN:
					enemiesDefeatedOrcsShaman++;
					break;
				case EntityTypes.ENEMY_ORC_SUBSUBTYPE_CHIEFTAIN:
					enemiesDefeatedOrcsChieftain++;
					break;
				case EntityTypes.ENEMY_ORC_SUBSUBTYPE_DREAD:
					enemiesDefeatedDreadOrcs++;
					break;
				}
				break;
			case EntityTypes.ENEMY_SUBTYPE_GLAMAZON:
				enemiesDefeatedTotalGlamazons++;
				switch(enemyEntityMain.entitySubSubType)
				{
				case EntityTypes.ENEMY_GLAMAZON_SUBSUBTYPE_GLAMAZON:
					enemiesDefeatedGlamazons++;
					break;
				case EntityTypes.ENEMY_GLAMAZON_SUBSUBTYPE_SNIPER:
					enemiesDefeatedGlamazonsSniper++;
					break;
				case EntityTypes.ENEMY_GLAMAZON_SUBSUBTYPE_FAERY:
					enemiesDefeatedGlamazonsFaery++;
					break;
				case EntityTypes.ENEMY_GLAMAZON_SUBSUBTYPE_GLAMAZONIAN:
					enemiesDefeatedGlamazonians++;
					break;
				}
				break;
			case EntityTypes.ENEMY_SUBTYPE_GOLEM:
				enemiesDefeatedTotalGolems++;
				switch(enemyEntityMain.entitySubSubType)
				{
				case EntityTypes.ENEMY_GOLEM_SUBSUBTYPE_EVIL_SNOWMAN:
					enemiesDefeatedEvilSnowmen++;
					break;
				case EntityTypes.ENEMY_GOLEM_SUBSUBTYPE_GREAT_BALLS_OF_FIRE:
					enemiesDefeatedGreatBallsOfFire++;
					break;
				case EntityTypes.ENEMY_GOLEM_SUBSUBTYPE_BALL_LIGHTNING:
					enemiesDefeatedBallLightning++;
					break;
				}
				break;
			}
		}
	}
	
	#region casting powers
	/// <summary>
	/// Pre-increments the counter for spellID and passes the new count to UpdateFavoritePower. A
	/// pre-incremented counter is at least 1, so quantity stays 0 only for an id outside 0 to 11,
	/// and such an id is counted nowhere.
	/// </summary>
	public virtual void  CastPower ( int spellID  )
	{
		int quantity = 0;
		// The burning-mana trigger fires before the switch, so it runs even for an id that matches
		// no counter.
		AchievementController.GetInstance().TriggerBurningMana();
		switch(spellID)
		{
		case 0:
			quantity = ++powerCastFirst;
			break;
		case 1:
			quantity = ++powerCastLeftColumn1;
			break;
		case 2:
			quantity = ++powerCastRightColumn1;
			break;
		case 3:
			quantity = ++powerCastLeftColumn2;
			break;
		case 4:
			quantity = ++powerCastRightColumn2;
			break;
		case 5:
			quantity = ++powerCastLeftColumn3;
			break;
		case 6:
			quantity = ++powerCastRightColumn3;
			break;
		case 7:
			quantity = ++powerCastLeftColumn4;
			break;
		case 8:
			quantity = ++powerCastRightColumn4;
			break;
		case 9:
			quantity = ++powerCastLeftColumn5;
			break;
		case 10:
			quantity = ++powerCastRightColumn5;
			break;
		case 11 :
			quantity = ++powerCastLast;
			break;
		}
		
		if(quantity > 0)
		{
			UpdateFavoritePower(spellID, quantity);
		}
	}
	#endregion
	
	#region Update Favorite Power
	/// <summary>
	/// Uses &gt;=, so a tie gives the favorite to the power cast most recently. Example: power 2
	/// reaches 3 casts and sets the max to 3; when power 5 then reaches 3, favoritePower becomes 5
	/// and the max stays 3.
	/// </summary>
	public virtual void  UpdateFavoritePower ( int spellID, int newQuantiy  )
	{
		if(newQuantiy >= powerCastMax)
		{
			powerCastMax = newQuantiy;
			favoritePower = spellID;
		}
	}
	#endregion
	
	#region using weapons
	/// <summary>
	/// A null weapon is ignored completely, including the bully achievement trigger. Otherwise the
	/// counter for its type is pre-incremented, and for a matched type the count is passed to
	/// UpdateFavoriteWeapon along with the enum's int value; a type with no case only fires the
	/// trigger.
	/// </summary>
	public virtual void  UseWeapon ( Weapon weapon  )
	{
		if(weapon != null)
		{
			AchievementController.GetInstance().TriggerBully();
			int quantity = 0;
			
			// track quantity of use per weapon type
			eWeaponTypes weaponType = weapon.getWeaponType();
			switch(weaponType)
			{
			case eWeaponTypes.BAT:
				quantity = ++usedWeaponWithWeaponBat;
				break;
			case eWeaponTypes.SWORD:
				quantity = ++usedWeaponWithWeaponSword;
				break;
			case eWeaponTypes.HAMMER:
				quantity = ++usedWeaponWithWeaponHammer;
				break;
			case eWeaponTypes.AXE:
				quantity = ++usedWeaponWithWeaponAxe;
				break;
			case eWeaponTypes.PISTOL:
				quantity = ++usedWeaponWithWeaponPistol;
				break;
			case eWeaponTypes.SMG:
				quantity = ++usedWeaponWithWeaponSMG;
				break;
			case eWeaponTypes.SHATTERGUN:
				quantity = ++usedWeaponWithWeaponShattergun;
				break;
			case eWeaponTypes.WOOD_STAFF:
				quantity = ++usedWeaponWithWeaponWoodStaff;
				break;
			case eWeaponTypes.BLADED_STAFF:
				quantity = ++usedWeaponWithWeaponBladedStaff;
				break;
			case eWeaponTypes.BONE_STAFF:
				quantity = ++usedWeaponWithWeaponBoneStaff;
				break;
			}
			
			if(quantity > 0)
			{
				UpdateFavoriteWeapon((int)weaponType, quantity);
			}
		}
	}
	#endregion
	
	#region update favorite weapon
	/// <summary>
	/// Same tie rule as UpdateFavoritePower: an equal count moves the favorite to the latest weapon
	/// type.
	/// </summary>
	public virtual void  UpdateFavoriteWeapon ( int weaponType, int newUsedQuantity  )
	{
		if(newUsedQuantity >= usedWeaponMax)
		{
			usedWeaponMax = newUsedQuantity;
			favoriteWeapon = weaponType;
		}
	}
	#endregion
	
	#region doing damage
	/// <summary>
	/// Adds the damage to the grand total first and then, when a weapon is given, to that weapon
	/// type's total.
	/// </summary>
	public virtual void DoDamage ( int playerSubSubType,  int damage, Weapon weapon)
	{
		damageDoneTotal = damageDoneTotal + damage;
		if(weapon != null)
		{
			eWeaponTypes weaponType = weapon.getWeaponType();
			switch(weaponType)
			{
			case eWeaponTypes.BAT:
				damageDoneWithWeaponBat += damage;
				break;
			case eWeaponTypes.SWORD:
				damageDoneWithWeaponSword += damage;
				break;
			case eWeaponTypes.HAMMER:
				damageDoneWithWeaponHammer += damage;
				break;
			case eWeaponTypes.AXE:
				damageDoneWithWeaponAxe += damage;
				break;
			case eWeaponTypes.PISTOL:
				damageDoneWithWeaponPistol += damage;
				break;
			case eWeaponTypes.SMG:
				damageDoneWithWeaponSMG += damage;
				break;
			case eWeaponTypes.SHATTERGUN:
				damageDoneWithWeaponShattergun += damage;
				break;
			case eWeaponTypes.WOOD_STAFF:
				damageDoneWithWeaponWoodStaff += damage;
				break;
			case eWeaponTypes.BLADED_STAFF:
				damageDoneWithWeaponBladedStaff += damage;
				break;
			case eWeaponTypes.BONE_STAFF:
				damageDoneWithWeaponBoneStaff += damage;
				break;
			}
		}
	}
	#endregion
	
	#region buying and selling items
	/// <summary>
	/// Records both the item count and the gold paid; SellItem records only the count and no gold.
	/// </summary>
	public virtual void  BuyItems ( int quantity, int gold  ){
		itemsBoughtQuantity += quantity;
		goldSpent += gold;
	}
	
	public virtual void  SellItem ( int quantity  ){
		itemsSoldQuantity += quantity;
	}
	#endregion
	
	#region gold gathered and spent
	public virtual void  PickupGold ( int quantity  ){
		goldGathered += quantity;
	}
	
	/// <summary>
	/// The strict comparison keeps the stored maximum when newVal equals it, and a lower value is
	/// ignored.
	/// </summary>
	public virtual void  UpdateGoldMax ( int newVal  ){
		if(goldInWalletMax < newVal)
		{
			goldInWalletMax = newVal;
		}
	}
	#endregion
	
	#region potions taken and used on companions
	public virtual void  TakePotionHealth (){
		potionsTakenHealth++;
	}
	
	public virtual void  TakePotionMana (){
		potionsTakenMana++;
	}
	
	public virtual void  GivePotionToCompanion (){
		potionsGivenToCompanions++;
	}
	#endregion
	
	#region openning and destroying items
	public virtual void  OpenChest (){
		chestsOpened++;
	}
	
	public virtual void  DestroyBarrel (){
		barrelsDestroyed++;
	}
	#endregion
	
	#region other stats
	// portal usage
	public virtual void  UsePortal (){
		portalsUsed++;
	}
	
	/// <summary>
	/// The portal, knockout and quest counters each go up by one per call, with no other checks.
	/// </summary>
	public virtual void  KnockedOut (){
		knockedOutTimes++;
	}
	
	/// <summary>
	/// Meant to be called once per frame; adds that frame's Time.deltaTime in milliseconds. The
	/// cast truncates, so a 0.0167 s frame adds 16.
	/// </summary>
	public virtual void UpdateTimeInGame()
	{
		int time = (int)(Time.deltaTime * 1000);
		timeInGame += time;
	}
	
	// The fraction of a unit walked and not counted yet: a frame's step is under one.
	private float distanceNotCounted;
	
	/// <summary>
	/// Example: with 0.4 carried over, a step of 0.7 makes 1.1; the cast gives 1, which is added to
	/// milesWalked, and 0.1 is carried to the next call.
	/// </summary>
	public virtual void Walk ( float distance  )
	{
		distanceNotCounted += distance;
		int roughDistance = (int)distanceNotCounted;
		distanceNotCounted -= roughDistance;
		milesWalked += roughDistance;
	}
	#endregion	
	
	public virtual void  CompleteQuest (){
		questsCompleted++;
	}
	
	#endregion
}
