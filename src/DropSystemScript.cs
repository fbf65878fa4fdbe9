using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class DropGroupIdData
{
    public int id;
    public float chance;

    public DropGroupIdData(int id, float chance)
    {
        this.id = id;
        this.chance = chance;
    }
}

[Serializable]
public class DropItemData
{
    public int itemID;
    public int itemLevel;
    /// <summary>
    /// Holds four chances, allocated in the constructor.
    /// </summary>
    public float[] dropChances;
    
    public DropItemData()
    {
        this.dropChances = new float[4];
    }
}

/// <summary>
/// Drop table for one group: chances per item category plus specific items.
/// </summary>
[Serializable]
public class DropGroup
{
    public int groupID;
    public float weaponChance;
    public float equipmentChance;
    public float potionChance;
    public float scrollChance;
    public DropItemData[] items;
}

[Serializable]
public class ItemModifierData
{
    public float chance;
    public float effectChance;
    public ModifierType type;
    public float min;
    public float max;
    public float duration;
}

/// <summary>
/// Visual and restriction settings for one item quality, along with the modifiers it can roll.
/// </summary>
[Serializable]
public class ItemQualityData
{
    public int qualityID;
    public int iconID;
    public int dropMeshID;
    public int equipedMeshID;
    public int restrictionType;
    public int restrictionValue;
    public float restrictionChance;
    public int max;
    public ItemModifierData[] modifiers;
}
