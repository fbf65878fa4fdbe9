/*
 * Holds the settings of a serializable effect and the runtime state needed to apply it.
 * Designer-set public fields describe who it targets, how many entities it reaches, its style and
 * shape, and a Modifier array. Private fields hold per-use state: position, direction, resolved
 * target flags, extra damage, critical chance and owner. Callers resolve the target flags from a
 * character or from targetSpecificType, set the state through the setters, and take independent
 * instances with CreateCopy. AddModifiers and AddModifiersWithMerge rebuild or update the
 * modifiers array, and Item reads the target codes defined here.
 */
using UnityEngine;
using Boo.Lang;
using System;

[System.Serializable]
public class Effect
{

	/// <summary>
	/// Integer codes compared against targetSpecificType by SetTargetsFromSpecifics and by Item's
	/// target helpers; values 0 to 7 cover none, each single group, each pair and all three.
	/// </summary>
	[NonSerialized]
	public static int TARGET_SPECIFIC_TYPE_NONE = 0;
	[NonSerialized]
	public static int TARGET_SPECIFIC_TYPE_PLAYER = 1;
	[NonSerialized]
	public static int TARGET_SPECIFIC_TYPE_COMPANIONS = 2;
	[NonSerialized]
	public static int TARGET_SPECIFIC_TYPE_ENEMIES = 3;
	[NonSerialized]
	public static int TARGET_SPECIFIC_TYPE_PLAYER_AND_COMPANIONS = 4;
	[NonSerialized]
	public static int TARGET_SPECIFIC_TYPE_PLAYER_AND_ENEMIES = 5;
	[NonSerialized]
	public static int TARGET_SPECIFIC_TYPE_COMPANIONS_AND_ENEMIES = 6;
	[NonSerialized]
	public static int TARGET_SPECIFIC_TYPE_ALL = 7;
	[NonSerialized]
	public static int ENTS_QUANTITY_NONE = -1;
	/// <summary>
	/// Has no initializer, so its value is 0; AREA_RANGE_EXACT below is 0 the same way.
	/// </summary>
	[NonSerialized]
	public static int ENTS_QUANTITY_ALL;
	[NonSerialized]
	public static int AREA_RANGE_EXACT;
	[NonSerialized]
	public static int AREA_RANGE_ALL_ON_SCREEN = -1;
	public bool targetSelf;
	public bool targetOponent = true;
	public int targetSpecificType;
	public int entsQuant = 1;
	public int entsQuantChances = 100;
	public EffectStyle style = EffectStyle.OWN_PLACE;
	public float arcSize = 90;
	public CollidingType collidedType;
	public float collidedSpeed;
	public float collidedDuration;
	public CharacterRefference collidedStartLocation = CharacterRefference.EFFECTS_START_LOCATION;
	public LocalicedType localicedType;
	public float localicedDuration;
	public float areaRange = 3;
	public bool areaUseCone;
	public Modifier[] modifiers;
	/// <summary>
	/// The private fields below are runtime state; Unity does not serialize private fields without
	/// SerializeField, so they start at defaults and are filled through the setters, Start and
	/// CreateCopy.
	/// </summary>
	private Vector3 currentPosition;
	private Quaternion currentRotation;
	private Vector3 direction;
	private float currentAngle;
	/// <summary>
	/// Resolved target flags. The SetTargets methods only ever set them to true, so ResetTargets
	/// must run first to drop targets left from an earlier use.
	/// </summary>
	private bool targetPlayer;
	private bool targetCompanions;
	private bool targetEnemies;
	private int additionalBaseDamagePoints;
	private int criticalChances;
	private GameObject effectOwner;

	public Effect()
	{
	}

	/// <summary>
	/// Clears the critical chance and the owner but leaves targets, position and extra damage
	/// alone; the constructor does not call it.
	/// </summary>
	public virtual void Start()
	{
		criticalChances = 0;
		effectOwner = null;
	}

	public virtual void LateUpdate()
	{
	}

	public virtual void ResetTargets()
	{
		targetPlayer = false;
		targetCompanions = false;
		targetEnemies = false;
	}

	/// <summary>
	/// Resets before setting; without ResetTargets, flags set for an earlier character would stay
	/// on.
	/// </summary>
	public virtual void SetTargetsOnlyFromCharacter(Character character)
	{
		ResetTargets();
		SetTargetsFromCharacter(character);
	}

	/// <summary>
	/// targetSelf adds the character's own group and targetOponent adds the opposing side, and both
	/// can apply. Example: an Enemy with both set ends with targetEnemies, targetPlayer and
	/// targetCompanions all true. A character matching none of the checked types leaves the flags
	/// as they were.
	/// </summary>
	public virtual void SetTargetsFromCharacter(Character character)
	{
		if (targetSelf)
		{
			if (character is Player)
			{
				targetPlayer = true;
			}
			else if (character is Companion)
			{
				targetCompanions = true;
			}
			else if (character is Enemy)
			{
				targetEnemies = true;
			}
		}
		if (targetOponent)
		{
			if (character is PC)
			{
				targetEnemies = true;
			}
			else if (character is Enemy)
			{
				targetPlayer = true;
				targetCompanions = true;
			}
		}
	}

	/// <summary>
	/// Clears the flags, then applies targetSpecificType alone.
	/// </summary>
	public virtual void SetTargetsOnlyFromSpecifics(Character character)
	{
		ResetTargets();
		SetTargetsFromSpecifics();
	}

	/// <summary>
	/// Maps the code to flags; TARGET_SPECIFIC_TYPE_NONE, or any value outside 1 to 7, sets nothing
	/// and leaves the flags as they were.
	/// </summary>
	public virtual void SetTargetsFromSpecifics()
	{
		if (targetSpecificType == TARGET_SPECIFIC_TYPE_PLAYER)
		{
			targetPlayer = true;
		}
		else if (targetSpecificType == TARGET_SPECIFIC_TYPE_COMPANIONS)
		{
			targetCompanions = true;
		}
		else if (targetSpecificType == TARGET_SPECIFIC_TYPE_ENEMIES)
		{
			targetEnemies = true;
		}
		else if (targetSpecificType == TARGET_SPECIFIC_TYPE_PLAYER_AND_COMPANIONS)
		{
			targetPlayer = true;
			targetCompanions = true;
		}
		else if (targetSpecificType == TARGET_SPECIFIC_TYPE_PLAYER_AND_ENEMIES)
		{
			targetPlayer = true;
			targetEnemies = true;
		}
		else if (targetSpecificType == TARGET_SPECIFIC_TYPE_COMPANIONS_AND_ENEMIES)
		{
			targetEnemies = true;
			targetCompanions = true;
		}
		else if (targetSpecificType == TARGET_SPECIFIC_TYPE_ALL)
		{
			targetPlayer = true;
			targetCompanions = true;
			targetEnemies = true;
		}
	}

	public virtual void SetTargetPlayer(bool val)
	{
		targetPlayer = val;
	}

	public virtual void SetTargetCompanions(bool val)
	{
		targetCompanions = val;
	}

	public virtual void SetTargetEnemies(bool val)
	{
		targetEnemies = val;
	}

	public virtual bool TargetPlayer()
	{
		return targetPlayer;
	}

	public virtual bool TargetCompanions()
	{
		return targetCompanions;
	}

	public virtual bool TargetEnemies()
	{
		return targetEnemies;
	}

	public virtual void SetCurrentPos(Vector3 pos)
	{
		currentPosition = pos;
	}

	public virtual void SetCurrentRotation(Quaternion rot)
	{
		currentRotation = rot;
	}

	/// <summary>
	/// The direction points from pos1 to pos2 with length 1; two equal points give Unity's zero
	/// vector.
	/// </summary>
	public virtual void SetCurrentDirection(Vector3 pos1, Vector3 pos2)
	{
		SetCurrentDirection((pos2 - pos1).normalized);
	}

	public virtual void SetCurrentDirection(Vector3 dir)
	{
		direction = dir;
	}

	public virtual void SetCurrentAngle(float angle)
	{
		currentAngle = angle;
	}

	public virtual Vector3 GetCurrentPos()
	{
		return currentPosition;
	}

	public virtual float GetCurrentPosX()
	{
		return currentPosition.x;
	}

	public virtual float GetCurrentPosY()
	{
		return currentPosition.y;
	}

	public virtual float GetCurrentPosZ()
	{
		return currentPosition.z;
	}

	public virtual Quaternion GetCurrentRotation()
	{
		return currentRotation;
	}

	public virtual Vector3 GetCurrentDirection()
	{
		return direction;
	}

	public virtual float GetCurrentAngle()
	{
		return currentAngle;
	}

	public virtual void SetAdditionalBaseDamage(int val)
	{
		additionalBaseDamagePoints = val;
	}

	public virtual int GetAdditionalBaseDamage()
	{
		return additionalBaseDamagePoints;
	}

	public virtual void SetOwner(GameObject own)
	{
		effectOwner = own;
	}

	public virtual GameObject GetOwner()
	{
		return effectOwner;
	}

	public virtual void SetCriticalChances(int chances)
	{
		criticalChances = chances;
	}

	public virtual int GetCriticalChances()
	{
		return criticalChances;
	}

	/// <summary>
	/// Matches by index, so baseAtts needs at least as many entries as modifiers; modifier i is
	/// increased by baseAtts[i].
	/// </summary>
	public virtual void IncreaseModifiersBaseAtts(ModifierBaseAtts[] baseAtts)
	{
		for (int i = 0; i < modifiers.Length; i++)
		{
			modifiers[i].IncreaseBaseAtts(baseAtts[i]);
		}
	}

	/// <summary>
	/// Builds a new Effect with freshly built Modifier objects, so changing the copy's modifiers
	/// leaves this one unchanged. Only modifierType, points, chances, duration and auraType go
	/// across to each modifier.
	/// </summary>
	public virtual Effect CreateCopy()
	{
		Effect effect = new Effect();
		effect.targetSelf = targetSelf;
		effect.targetOponent = targetOponent;
		effect.targetSpecificType = targetSpecificType;
		effect.entsQuant = entsQuant;
		effect.entsQuantChances = entsQuantChances;
		effect.style = style;
		effect.arcSize = arcSize;
		effect.collidedType = collidedType;
		effect.collidedSpeed = collidedSpeed;
		effect.collidedDuration = collidedDuration;
		effect.collidedStartLocation = collidedStartLocation;
		effect.localicedType = localicedType;
		effect.localicedDuration = localicedDuration;
		effect.areaRange = areaRange;
		effect.areaUseCone = areaUseCone;
		int i = default(int);
		Modifier modifier = null;
		// Throws on a null modifiers array; the copy keeps the same length and order.
		effect.modifiers = new Modifier[modifiers.Length];
		for (i = 0; i < effect.modifiers.Length; i++)
		{
			modifier = modifiers[i];
			effect.modifiers[i] = new Modifier();
			effect.modifiers[i].modifierType = modifier.modifierType;
			effect.modifiers[i].points = modifier.points;
			effect.modifiers[i].chances = modifier.chances;
			effect.modifiers[i].duration = modifier.duration;
			effect.modifiers[i].auraType = modifier.auraType;
		}
		// Runtime state goes across through the setters; the owner is a GameObject reference, so
		// both effects point at the same object.
		effect.SetCurrentPos(currentPosition);
		effect.SetCurrentRotation(currentRotation);
		effect.SetCurrentDirection(direction);
		effect.SetCurrentAngle(currentAngle);
		effect.SetTargetPlayer(targetPlayer);
		effect.SetTargetCompanions(targetCompanions);
		effect.SetTargetEnemies(targetEnemies);
		effect.SetAdditionalBaseDamage(additionalBaseDamagePoints);
		effect.SetOwner(effectOwner);
		effect.SetCriticalChances(criticalChances);
		return effect;
	}

	public virtual void AddModifier(Modifier additionalModifier)
	{
		Modifier[] additionalModifiers = new Modifier[1] { additionalModifier };
		AddModifiers(additionalModifiers);
	}

	/// <summary>
	/// Rebuilds the array from fresh copies of the existing modifiers followed by the new ones, so
	/// the existing Modifier objects are replaced too. Example: 2 existing and 1 new give length 3,
	/// and i = 2 reads additionalModifiers[2 - 2].
	/// </summary>
	public virtual void AddModifiers(Modifier[] additionalModifiers)
	{
		int i = default(int);
		Modifier modifier = null;
		Modifier[] copies = new Modifier[modifiers.Length + additionalModifiers.Length];
		for (i = 0; i < copies.Length; i++)
		{
			if (i < modifiers.Length)
			{
				modifier = modifiers[i];
			}
			else
			{
				modifier = additionalModifiers[i - modifiers.Length];
			}
			copies[i] = new Modifier();
			copies[i].modifierType = modifier.modifierType;
			copies[i].points = modifier.points;
			copies[i].chances = modifier.chances;
			copies[i].duration = modifier.duration;
			copies[i].auraType = modifier.auraType;
		}
		modifiers = copies;
	}

	public virtual void AddModifierWithMerge(Modifier additionalModifier, bool increaseIfAlreadyHaveModifier)
	{
		Modifier[] additionalModifiers = new Modifier[1] { additionalModifier };
		AddModifiersWithMerge(additionalModifiers, increaseIfAlreadyHaveModifier);
	}

	/// <summary>
	/// Each incoming modifier updates the first existing modifier of its type, or is appended.
	/// Appending rebuilds modifiers, so a later incoming modifier of the same type merges into the
	/// one just appended.
	/// </summary>
	public virtual void AddModifiersWithMerge(Modifier[] additionalModifiers, bool increaseIfAlreadyHaveModifier)
	{
		int i = default(int);
		int j = default(int);
		bool merged = default(bool);
		for (i = 0; i < additionalModifiers.Length; i++)
		{
			merged = false;
			for (j = 0; j < modifiers.Length; j++)
			{
				if (additionalModifiers[i].modifierType == modifiers[j].modifierType)
				{
					// true adds the incoming points, chances and duration through
					// IncreaseBaseAtts; false overwrites them. auraType is overwritten either way.
					if (increaseIfAlreadyHaveModifier)
					{
						modifiers[j].IncreaseBaseAtts(additionalModifiers[i].points, additionalModifiers[i].chances, additionalModifiers[i].duration);
					}
					else
					{
						modifiers[j].points = additionalModifiers[i].points;
						modifiers[j].chances = additionalModifiers[i].chances;
						modifiers[j].duration = additionalModifiers[i].duration;
					}
					modifiers[j].auraType = additionalModifiers[i].auraType;
					merged = true;
					// Stops at the first match, so each incoming modifier changes at most one
					// existing modifier.
					break;
				}
			}
			if (merged)
			{
				continue;
			}
			AddModifier(additionalModifiers[i]);
		}
	}

	/// <summary>
	/// Scans linearly by type and returns true at the first match.
	/// </summary>
	public virtual bool HasModifier(ModifierType modifierType)
	{
		Modifier[] ownModifiers = modifiers;
		foreach (Modifier modifier in ownModifiers)
		{
			if (modifier.modifierType == modifierType)
			{
				return true;
			}
		}
		return false;
	}
}
