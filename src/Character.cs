/*
 * Keeps four CharStats layers: origin holds current health, mana and trained attributes, base
 * holds further permanent bonuses, additional holds the sum of timed packages, and final is origin
 * plus base plus additional. Every change to a layer is followed by RecalculateFinalStats, so
 * final stays derived and edits made to it directly are lost on the next change. Timed packages
 * sit in an untyped array that Update ticks, dropping expired ones and telling the owning entity's
 * EntityMain to lower its aura count. Health and mana are clamped into zero to max on the origin
 * layer, and health reaching zero calls Kill, which clears every package.
 */
using UnityEngine;

[System.Serializable]
public class Character
{
	
	public int level;
	
	public eStats mainAttributesType;
	
	/// <summary>
	/// Copied into originStats by Initialize; later changes to this object do not reach
	/// originStats.
	/// </summary>
	public CharStats baseStatsAtStart;
	
	private CharStats originStats;
	
	private CharStats baseStats;
	
	private CharStats additionalStats;
	
	private CharStats finalStats;
	
	
	/// <summary>
	/// Created only in Initialize, so Update, the package methods and the shock-time getters need
	/// Initialize to have run first.
	/// </summary>
	private UnityScript.Lang.Array additionalStatsPackages;
	
	
	
	public Character ()
	{
		
		level = 1;
		
		originStats = new CharStats();
		
		baseStats = new CharStats();
		
		additionalStats = new CharStats();
		
		finalStats = new CharStats();
		
	}
	
	
	
	public virtual void Initialize (Weapon weapon)
	{
		
		SetOriginStats(baseStatsAtStart);
		
		// Must come before ResetAdditionalStats, which walks this array through
		// RecalculateAdditionalStatsPackages.
		additionalStatsPackages = new UnityScript.Lang.Array();
		
		ResetAdditionalStats();
		
		
		
		// Raises the maximum to the starting value when the configured maximum is lower, so later
		// clamps in SetLife and SetMana do not cut health or mana back.
		if (originStats.main.healthMax < originStats.main.health) 	SetLifeMax(originStats.main.health);
		
		if (originStats.main.manaMax < originStats.main.mana) 		SetManaMax(originStats.main.mana);
		
	}
	
	
	
	public virtual void Update ()
	{
		
		UpdateAdditionalStatsPackage();
		
	}
	
	
	
	public virtual void SetOriginStats (CharStats stats)
	{
		
		originStats.Set(stats);
		
		RecalculateFinalStats();
		
	}
	
	
	
	public virtual void RecalculateOriginStats ()
	{
		
		// Runs originStats through its own Set and then recalculates final stats; the attribute
		// setters use it after editing originStats directly.
		SetOriginStats(originStats);
		
	}
	
	
	
	public virtual CharStats GetOriginStats ()
	{ 
		
		return originStats;
		
	}
	
	
	
	public virtual void SetOriginMoveSpeed (float speed)
	{
		
		originStats.move.speed = speed;
		
		RecalculateFinalStats();
		
	}
	
	
	
	public virtual void ResetOriginStats ()
	{
		
		originStats.Reset();
		
	}
	
	
	public virtual void AddOriginAttStrength (int points)
	{
		
		originStats.attributes.strength += points;
		
		RecalculateOriginStats();
		
	}
	
	
	public virtual void AddOriginAttRanged (int points)
	{
		
		originStats.attributes.ranged += points;
		
		RecalculateOriginStats();
		
	}
	
	
	public virtual void AddOriginAttMagic (int points)
	{
		
		originStats.attributes.magic += points;
		
		RecalculateOriginStats();
		
	}
	
	
	public virtual void AddOriginAttDefense (int points)
	{ 
		
		originStats.attributes.defense += points;
		
		RecalculateOriginStats();
		
	}
	
	
	public virtual void SetOriginAttStrength (int points)
	{
		
		originStats.attributes.strength = points;
		
		RecalculateOriginStats();
		
	}
	
	
	public virtual void SetOriginAttRanged (int points)
	{
		
		originStats.attributes.ranged = points;
		
		RecalculateOriginStats();
		
	}
	
	
	public virtual void SetOriginAttMagic (int points)
	{
		
		originStats.attributes.magic = points;
		
		RecalculateOriginStats();
		
	}
	
	
	public virtual void SetOriginAttDefense (int points)
	{
		
		originStats.attributes.defense = points;
		
		RecalculateOriginStats();
		
	}
	
	
	public virtual void AddOriginMainAttribute (int points) 
	{
		
		var att = mainAttributesType;
		
		if (att == eStats.STRENGTH) 	AddOriginAttStrength(points);
		else if (att == eStats.RANGED) 	AddOriginAttRanged(points);
		else if (att == eStats.MAGIC) 	AddOriginAttMagic(points);
		
	}
	
	
	public virtual void SetBaseStats (CharStats stats)
	{
		
		baseStats.Set(stats);
		
		RecalculateFinalStats();
		
	}
	
		
	public virtual float GetMainAttributeDamageFromWeapon (Weapon weapon)
	{
		
		int per = 0;
		
		var att = mainAttributesType;
		
		// A bonus is only given when the weapon matches the main attribute: melee for strength,
		// ranged for ranged, stave for magic; any other pairing leaves per at 0.
		if (att == eStats.STRENGTH) 	{ if (weapon.weaponType == WeaponType.MELEE) per = finalStats.attributes.strength; }
		else if (att == eStats.RANGED) 	{ if (weapon.weaponType == WeaponType.RANGED) per = finalStats.attributes.ranged; }
		else if (att == eStats.MAGIC)  	{ if (weapon.weaponType == WeaponType.STAVE) per = finalStats.attributes.magic; }
		
		// Rounds up per fifth and doubles: strength 12 gives ceil(2.4) = 3, times 2 = 6; strength
		// 10 gives 4; strength 1 gives 2.
		return (per != 0 ? Mathf.Ceil(per / 5.0f) * 2 : 0);
		
	}
	
	
	
	public virtual CharStats GetBaseStats ()
	{
		
		return baseStats;
		
	}
	
	
	
	public virtual void IncreaseBaseStats (CharStats stats)
	{
		
		baseStats.Add(stats);
		
		RecalculateFinalStats();
		
	}
	
	
	
	public virtual void ResetAdditionalStats ()
	{
		
		// A new instance replaces the old one, so anything still holding the previous
		// additionalStats object no longer sees updates.
		additionalStats = new CharStats();
		additionalStats.Reset();
		
		RecalculateAdditionalStatsPackages();
		
	}
	
	
	
	/// <summary>
	/// A package with the same uniqueID is replaced: the old one is removed and its entity's aura
	/// count lowered, then the new one is pushed and its entity's aura count raised.
	/// </summary>
	public virtual void AddAdditionalStatsPackage (GameObject entity, CharStats stats, float duration, AuraType auraType, int uniqueID)
	{
		
		for (int i = 0; i < additionalStatsPackages.length; i ++) 
		{
			
			if (uniqueID != (additionalStatsPackages[i] as TemporaryStatsPackage).uniqueID)
			{
				
				continue;
				
			}
			
			((additionalStatsPackages[i] as TemporaryStatsPackage).entity.GetComponent(typeof(EntityMain)) as EntityMain).DecreaseAuraState((additionalStatsPackages[i] as TemporaryStatsPackage).auraType);
			
			additionalStatsPackages.RemoveAt(i);
			
			if (i > 0) i --;
			
			RecalculateAdditionalStatsPackages();
			
		}
		
		TemporaryStatsPackage newAdditionalStatPackage = new TemporaryStatsPackage();
		
		newAdditionalStatPackage.Initialize(entity, stats, duration, auraType, uniqueID);
		
		additionalStatsPackages.Push(newAdditionalStatPackage);
		
		(entity.GetComponent(typeof(EntityMain)) as EntityMain).AddAuraState(auraType);
		
		RecalculateAdditionalStatsPackages();
		
	}
	
	
	
	/// <summary>
	/// Rebuilds the sum from scratch each time rather than adding or subtracting, so removal needs
	/// no inverse operation.
	/// </summary>
	public virtual void RecalculateAdditionalStatsPackages () 
	{
		
		additionalStats.Reset();
		
		for (int i = 0; i < additionalStatsPackages.length; i ++) 
		{
			
			additionalStats.Add((additionalStatsPackages[i] as TemporaryStatsPackage).stats);
			
		}
		
		RecalculateFinalStats();
		
	}
	
	
	
	/// <summary>
	/// Called every frame by Update; a package is removed only on the call where its Update reports
	/// expiry, and its aura count is lowered at that point.
	/// </summary>
	public virtual void UpdateAdditionalStatsPackage ()
	{
		
		for (int i = 0; i < additionalStatsPackages.length; i ++) 
		{
			
			if (!(additionalStatsPackages[i] as TemporaryStatsPackage).Update()) continue;
			
			((additionalStatsPackages[i] as TemporaryStatsPackage).entity.GetComponent(typeof(EntityMain)) as EntityMain).DecreaseAuraState((additionalStatsPackages[i] as TemporaryStatsPackage).auraType);
			
			additionalStatsPackages.RemoveAt(i);
			
			if (i > 0) i --;
			
			RecalculateAdditionalStatsPackages();
			
		}
		
	}
	
	
	
	/// <summary>
	/// Uses RemoveAura rather than DecreaseAuraState and always takes the first element until the
	/// array is empty, recalculating after each removal.
	/// </summary>
	public virtual void RemoveAllAdditionalStatsPackage ()
	{
		
		while (additionalStatsPackages.length > 0) 
		{
			
			((additionalStatsPackages[0] as TemporaryStatsPackage).entity.GetComponent(typeof(EntityMain)) as EntityMain).RemoveAura((additionalStatsPackages[0] as TemporaryStatsPackage).auraType);
			
			additionalStatsPackages.RemoveAt(0);
			
			RecalculateAdditionalStatsPackages();
			
		}
		
	}
	
	
	
	/// <summary>
	/// Set first, then the two Adds, so final always starts from the origin layer and is never
	/// added onto its own old values.
	/// </summary>
	private void RecalculateFinalStats ()
	{
		
		finalStats.Set(originStats);
		
		finalStats.Add(baseStats);
		
		finalStats.Add(additionalStats);
		
	}
	
	
	
	public virtual CharStats GetFinalStats ()
	{
		
		return finalStats;
		
	}
	
	
	
	public virtual void AddBaseAttStrength (int points)
	{
		
		baseStats.attributes.strength += points;
		
		baseStats.Set(baseStats);
		
		RecalculateFinalStats();
		
	}
	
	
	public virtual void AddBaseAttRanged (int points)
	{
		
		baseStats.attributes.ranged += points;
		
		baseStats.Set(baseStats);
		
		RecalculateFinalStats();
		
	}
	
	
	public virtual void AddBaseAttMagic (int points)
	{
		
		baseStats.attributes.magic += points;
		
		baseStats.Set(baseStats);
		
		RecalculateFinalStats();
		
	}
	
	
	public virtual void AddBaseAttDefense (int points)
	{ 
		
		baseStats.attributes.defense += points;
		
		baseStats.Set(baseStats);
		
		RecalculateFinalStats();
		
	}
	
	
	public virtual void SetBaseAttStrength (int points)
	{
		
		baseStats.attributes.strength = points;
		
		baseStats.Set(baseStats);
		
		RecalculateFinalStats();
		
	}
	
	
	public virtual void SetBaseAttRanged (int points)
	{
		
		baseStats.attributes.ranged = points;
		
		baseStats.Set(baseStats);
		
		RecalculateFinalStats();
		
	}
	
	
	public virtual void SetBaseAttMagic (int points)
	{
		
		baseStats.attributes.magic = points;
		
		baseStats.Set(baseStats);
		
		RecalculateFinalStats();
		
	}
	
	
	public virtual void SetBaseAttDefense (int points)
	{
		
		baseStats.attributes.defense = points;
		
		baseStats.Set(baseStats);
		
		RecalculateFinalStats();
		
	}
	
	
	public virtual void AddMainAttribute (int points) 
	{
		
		var att = mainAttributesType;
		
		if (att == eStats.STRENGTH) 	AddBaseAttStrength(points);
		else if (att == eStats.RANGED) 	AddBaseAttRanged(points);
		else if (att == eStats.MAGIC) 	AddBaseAttMagic(points);

	}
	
	
	
	/// <summary>
	/// Compares origin values, so bonuses from base or timed packages do not count toward being
	/// full.
	/// </summary>
	public virtual bool HealthIsFull ()
	{
		
		if (originStats.main.health >= originStats.main.healthMax) return true;
		
		return false;
		
	}
	
	
	
	public virtual bool IsAlive ()
	{
		
		if (originStats.main.health > 0) return true;
		
		return false;
		
	}
	
	
	
	public virtual bool IsDead ()
	{
		
		return !IsAlive();
		
	}
	
	
	
	/// <summary>
	/// Returns false without changing anything when already dead; otherwise returns whether the
	/// character survives, e.g. health 10 and points -15 gives SetLife(-5), health 0, Kill, then
	/// false.
	/// </summary>
	public virtual bool AddOrSustractHP (float points)
	{
		
		if (IsDead()) return false;
		
		SetLife(originStats.main.health + points);
		
		return IsAlive();
		
	}
	
	
	
	public virtual void ReplenishLife ()
	{
		
		SetLife(originStats.main.healthMax);
		
	}
	
	
	
	public virtual void SetLife (float points)
	{
		
		// Clamps into zero to healthMax: with max 100, 120 stores 100 and -5 stores 0.
		if (points > originStats.main.healthMax) originStats.main.health = originStats.main.healthMax;
		else if (points < 0) originStats.main.health = 0;
		else originStats.main.health = points;
		
		// Kill runs before the recalculation below, so the final stats built next already exclude
		// every timed package.
		if (originStats.main.health <= 0) Kill();
		
		RecalculateFinalStats();
		
	}
	
	
	
	public virtual void Kill ()
	{
		
		if (originStats.main.health > 0) originStats.main.health = 0;
		
		RemoveAllAdditionalStatsPackage();
		
	}
	
	
	
	public virtual void IncreaseLifeMax (float points)
	{
		
		SetLifeMax(originStats.main.healthMax + points);
		
	}
	
	
	public virtual void SetLifeMax (float points)
	{
		
		originStats.main.healthMax = points;
		
		// Lowering the maximum below current health pulls health down to the new maximum via
		// ReplenishLife, e.g. health 80 with new max 50 leaves health 50.
		if (originStats.main.health > originStats.main.healthMax) ReplenishLife();
		
		RecalculateFinalStats();
		
	}
	
	
	
	public virtual float GetFinalLife ()
	{
		
		return finalStats.main.health;
		
	}
	
	
	
	public virtual bool ManaIsFull ()
	{
		
		if (originStats.main.mana >= originStats.main.manaMax) return true;
		
		return false;
		
	}
	
	
	public virtual void AddOrSustractMP (float points)
	{
		
		SetMana(originStats.main.mana + points);
		
	}
	
	
	public virtual void ReplenishMana ()
	{
		
		SetMana(originStats.main.manaMax);
		
	}
	
	
	/// <summary>
	/// Same clamp as SetLife, but zero mana triggers nothing further.
	/// </summary>
	public virtual void SetMana (float points)
	{
		
		if (points > originStats.main.manaMax)	originStats.main.mana = originStats.main.manaMax;
		else if (points < 0)					originStats.main.mana = 0;
		else									originStats.main.mana = points;
		
		RecalculateFinalStats();
		
	}
	
	
	public virtual void IncreaseManaMax (float points)
	{
		
		SetManaMax(originStats.main.manaMax + points);
		
	}
	
	
	public virtual void SetManaMax (float points) 
	{
		
		originStats.main.manaMax = points;

		if (originStats.main.mana > originStats.main.manaMax ) ReplenishMana();
		
		RecalculateFinalStats();
		
	}
	
	
	public virtual float GetFinalMana ()
	{
		
		return finalStats.main.mana;
		
	}
	
	
	public virtual int GetTrueFinalDefenseBase ()
	{
		
		// Adds the defense attribute on top of the base resistance, both taken from final stats.
		return finalStats.resistances.@base + finalStats.attributes.defense;
		
	}
	
	
	
	public virtual float GetMoveSpeedCurrent ()
	{ 
		
		return finalStats.move.speed;
		
	}
	
	
	
	public virtual ShockOn GetCurrentShock ()
	{
		
		return finalStats.move.GetShockOn();
		
	}
	
	
	/// <summary>
	/// Returns the remaining time of the last package in array order that carries a shock, or 0
	/// when none does.
	/// </summary>
	public virtual float GetCurrentShockTime () 
	{
		
		float currentTime = 0;
		
		ShockOn shockOn;
		
		for (int i = 0; i < additionalStatsPackages.length; i ++) 
		{
			
			shockOn = (additionalStatsPackages[i] as TemporaryStatsPackage).stats.move.GetShockOn();
			
			if (shockOn != ShockOn.NONE) currentTime = (additionalStatsPackages[i] as TemporaryStatsPackage).GetTime();
			
		}
		
		return currentTime;
		
	}
	
	
	
	/// <summary>
	/// Same scan as GetCurrentShockTime, but returns the full duration the matching package was
	/// created with.
	/// </summary>
	public virtual float GetCurrentShockTimeTotal () 
	{
		
		float currentTime = 0;
		
		ShockOn shockOn;
		
		for (int i = 0; i < additionalStatsPackages.length; i ++) 
		{
			
			shockOn = (additionalStatsPackages[i] as TemporaryStatsPackage).stats.move.GetShockOn();
			
			if (shockOn != ShockOn.NONE) currentTime = (additionalStatsPackages[i] as TemporaryStatsPackage).GetTimeTotal();
			
		}
		
		return currentTime;
		
	}
	
	
	
}
