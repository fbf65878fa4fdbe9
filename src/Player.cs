/*
 * Player state on top of PC: gold, inventory, unassigned attribute and spell points, and per-map
 * seed tables, with binary save and load through IOSARLANGA. savePlayer and loadPlayer mirror each
 * other, and most fields have no tag or length, so each write and read must stay in the same order
 * and type or every later field shifts. Loading rebuilds the map table, restores the weapon, items
 * and spell levels, then reads the stats and passes them to SetOriginStats.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Linq;

[Serializable]
public class Player : PC
{
	public int gold;
	public PlayerInventory inventory;
	public int attributesPointsToAssign;
	public int spellsPointsToAssign;
	/// <summary>
	/// Maps an int key to an inner Hashtable of int point keys and int values. saveMaps casts both
	/// levels to int, so any other key or value type throws when saving.
	/// </summary>
	public Hashtable mapsSeeds;

	public Player(){
		mapsSeeds = new Hashtable();
	}

	#region Initialization
	/// <summary>
	/// base.Initialize runs PC.Initialize, which resets experience and the timers, and then the
	/// inventory is set up with the owning GameObject, so inventory must already be assigned.
	/// </summary>
	public virtual void Initialize(GameObject entityOwner ,Weapon weapon){
		base.Initialize(weapon);
		inventory.Initialize(entityOwner);
	}
	#endregion

	#region Attributes Points To Assign
	/// <summary>
	/// Clamped so the pool never goes negative; for example, 2 plus -5 leaves 0.
	/// </summary>
	public virtual void AddAttributesPointsToAssign( int points ){
		attributesPointsToAssign += points;
		if( attributesPointsToAssign < 0 ) attributesPointsToAssign = 0;
	}

	public virtual void AddSpellsPointsToAssign( int points ){
		spellsPointsToAssign += points;
		if( spellsPointsToAssign < 0 ) spellsPointsToAssign = 0;
	}
	#endregion

	#region Save
	public virtual void savePlayer( IOSARLANGA file ){

		this.saveMaps( file );

		//Money
		file.writeInt(gold);

		//CurrentWeapon
		file.writeInt(inventory.GetCurrentWeaponID());

		//Inventory
		DropSystemScript.writeItems(  file, inventory.getItemSlots() );
		
		//Spells
		saveSpells(file);

		// On load, SetExperience also makes this value experienceAtStart, so Initialize does not
		// undo it.
		file.writeInt( GetExperience() );
		file.writeInt(level);
		file.writeInt( attributesPointsToAssign );
		file.writeInt( spellsPointsToAssign );
		// Stored as a single byte, so the eStats value must fit in 0–255.
		file.writeByte( (byte)mainAttributesType );

		// Saves the origin stats, not the final ones that GetFinalStats returns.
		CharStats stats = GetOriginStats();
		
		file.writeFloat(stats.main.health);
		file.writeFloat(stats.main.mana);
		file.writeFloat(stats.main.healthMax);
		file.writeFloat(stats.main.manaMax);

		file.writeInt(stats.attributes.strength);  
		file.writeInt(stats.attributes.ranged); 
		file.writeInt(stats.attributes.magic); 
		file.writeInt(stats.attributes.defense);

		file.writeInt(stats.resistances.@base);
		file.writeInt(stats.resistances.fire);
		file.writeInt(stats.resistances.ice);
		file.writeInt(stats.resistances.acid);
		file.writeInt(stats.resistances.lightning);
					
		file.writeInt(stats.GetDamagesBase());
		file.writeInt(stats.GetDamagesFire());
		file.writeInt(stats.GetDamagesIce());
		file.writeInt(stats.GetDamagesAcid());
		file.writeInt(stats.GetDamagesLightning());

		file.writeFloat(stats.move.speed);
	}

	public virtual void loadPlayer( IOSARLANGA file ){

		this.loadMaps( file );

		//Money
		gold = file.readInt();

		//CurrentWeapon
		inventory.SetCurrentWeaponID(file.readInt());

		//Inventory
		inventory.setItems( DropSystemScript.readItems(  file  ) );
	
		//Spells
		loadSpells( file );

		SetExperience( file.readInt() );
		level = file.readInt();
		attributesPointsToAssign = file.readInt();
		spellsPointsToAssign = file.readInt();
		mainAttributesType = (eStats)file.readByte();
		
		CharStats stats = baseStatsAtStart;

		stats.main.health = file.readFloat();
		stats.main.mana = file.readFloat();
		stats.main.healthMax = file.readFloat();
		stats.main.manaMax = file.readFloat();
		
		stats.attributes.strength = file.readInt();
		stats.attributes.ranged = file.readInt(); 
		stats.attributes.magic = file.readInt();
		stats.attributes.defense = file.readInt();
		
		stats.resistances.@base = file.readInt();
		stats.resistances.fire = file.readInt();
		stats.resistances.ice = file.readInt();
		stats.resistances.acid = file.readInt();
		stats.resistances.lightning = file.readInt();
					
		stats.SetDamagesBase(file.readInt());
		stats.SetDamagesFire(file.readInt());
		stats.SetDamagesIce(file.readInt());
		stats.SetDamagesAcid(file.readInt());
		stats.SetDamagesLightning(file.readInt());
		
		stats.move.speed = file.readFloat();
		
		// The filled stats become the origin stats that savePlayer later reads back with
		// GetOriginStats.
		SetOriginStats( stats );
	}

	/// <summary>
	/// Writes the map count, then for each map its key, its inner count and its key/value pairs,
	/// all as ints. loadMaps stores entries by key, so the Hashtable enumeration order does not
	/// matter.
	/// </summary>
	public virtual void saveMaps( IOSARLANGA file ){
		file.writeInt( mapsSeeds.Count );
		
		foreach( DictionaryEntry entry in mapsSeeds ){
			Hashtable dic = (entry.Value) as Hashtable;
			
			file.writeInt( (int)entry.Key );
			
			file.writeInt(dic.Count);
			
			foreach( DictionaryEntry pointEntry in dic ){
				file.writeInt( (int) pointEntry.Key );
				file.writeInt( (int) pointEntry.Value );
			}
			
		}
	}

	public virtual void loadMaps( IOSARLANGA file ){
		int mapSeedsCount =  file.readInt();
		// Replaces the whole table, so maps left from earlier state are dropped before loading.
		mapsSeeds = new Hashtable();
		for( int n=0; n<mapSeedsCount; n++){
			int key = file.readInt();
			
			mapsSeeds[key]=new Hashtable();
			int visitedPoints = file.readInt();
			for( int i=0; i<visitedPoints; i++){
				int visitedPointKey = file.readInt();
				((Hashtable)mapsSeeds[key])[visitedPointKey] = file.readInt();  
			}
		}
	}

	/// <summary>
	/// Writes one level per spell with no count, so loadSpells needs the same spells in the same
	/// order in inventory.spells.
	/// </summary>
	public virtual void saveSpells( IOSARLANGA file ){
		foreach( Spell spell in inventory.spells ) file.writeInt( spell.level );
	}
	
	public virtual void loadSpells( IOSARLANGA file ){
		foreach( Spell spell in inventory.spells ) spell.setLevel( file.readInt() );
	}
	#endregion

}
