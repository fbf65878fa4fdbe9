/*
 * Serializable data holders for item generation; the item database reader fills EffectData and
 * ItemGenerationData.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ItemRestictionData
{
    public float chance;
    public int restriction;
}

[Serializable]
public class ShopRestrictionData
{
    public int playerLevel;
    public int goldMin;
    public int goldMax;
}

/// <summary>
/// Filled from one '|' column split by ','; style and collidedType hold enum values as ints.
/// </summary>
[Serializable]
public class EffectData
{
    public int targetType;
    public int entsQuant;
    public int entsQuantChances;
    public int style;
    public float arcSize;
    public int collidedType;
    public float collidedSpeed;
    public float areaRange;
    public bool areaUseCone;
    public float collidedDuration;
    public LocalicedType localicedType;
    public float localicedDuration;
}

[Serializable]
public class ItemGenerationData
{
    public int itemID;
    public string name;
    public int classRestriction;
    public int itemType;
    public WeaponType weaponType;
    public EffectData effectData;
    /// <summary>
    /// Maps quality id to ItemQualityData; qualityDataIDs lists the same ids in file order.
    /// </summary>
    public System.Collections.Hashtable qualityData;
    public UnityScript.Lang.Array qualityDataIDs;
}
