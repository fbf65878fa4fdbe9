/*
 * Loads the item database over WWW into lookup tables and builds every Item from them.
 * loadDatabase waits for databaseHost, and readDatabase then fills items, itemList, groups and
 * goldGroups; items can be made only after isDBLoaded turns true. getItems, getItem and the shop
 * generators all go through createItem and initializeItem. Dropped items become inactive copies of
 * baseItem, parented to the EntityManager. Other classes reach the one instance through the static
 * dropSystem, which Awake sets. writeItems and readItems serialise items for the character save,
 * and both must keep the same field order.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// A drop source's reference to a drop or gold group: id is the group key, and chance is the
/// percent rolled by rollChance before the group is used.
/// </summary>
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
    /// <summary>
    /// Holds the quality id from the QUALITY_ID column; getItems passes it to createItem as the
    /// quality.
    /// </summary>
    public int itemLevel;
    /// <summary>
    /// Four chances in percent, indexed by player class 0 to 3.
    /// </summary>
    public float[] dropChances;
    
    public DropItemData()
    {
        this.dropChances = new float[4];
    }
}

/// <summary>
/// One row of GROUPS: four category chances in percent, each rolled on its own, and the items those
/// rolls pick from.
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

/// <summary>
/// One modifier row nested under a quality; its type column must name a ModifierType.
/// </summary>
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
/// One depth-1 row under an item. restrictionChance is the weight pickQuality uses, and max comes
/// from the MAX_MODIFIERS column.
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

/// <summary>
/// Holds the item database read from databaseHost and makes every item of the game from it: drops
/// of enemies, containers and quests, shop stock, debug spawns, and the items of a character save.
/// The database is one text file (see assets/items/items.txt): sections named after UssableTypes
/// hold items, GROUPS the drop groups and GOLD_GROUPS the gold groups; columns are split by '|' in
/// the order of eItemData, eQualitiesData, eModifiersData, eEffectData (split by ','), eGroupData,
/// eDropData and GoldGroup/GoldData, and a nested array is the rows below its owner, one tab deeper.
/// </summary>
[Serializable]
public class DropSystemScript : MonoBehaviour
{
    /// <summary>
    /// The URL handed to WWW; loadDatabase does nothing until another script sets it.
    /// </summary>
    [NonSerialized]
    public static string databaseHost;

    /// <summary>
    /// Item prefab copied for every dropped item; it must hold ItemBehaviour, EntityMain,
    /// CharacterAnimator and the children EntityCommonAtts/Character and ParticleSystems/Idle, Pickup.
    /// </summary>
    public ItemBehaviour baseItem;
    /// <summary>
    /// Both indexed by dropMeshID (ItemPickupMeshID order, then 22 for gold).
    /// </summary>
    public GameObject[] objMeshes;
    public SoundLibrary[] objSounds;
    /// <summary>
    /// Indexed by iconID.
    /// </summary>
    public Texture2D[] guiImages;

    /// <summary>
    /// Set by the most recent Awake and null before any Awake, so getDropSystem and getGUIImage
    /// need an instance in the scene.
    /// </summary>
    [NonSerialized]
    private static DropSystemScript dropSystem;
    /// <summary>
    /// Static, so a new instance's Awake sets it back to false until that instance's own load
    /// completes.
    /// </summary>
    [NonSerialized]
    private static bool dbLoaded;

    /// <summary>
    /// Quality names by quality id: 0 plain (gold, scrolls, quest items), 1 to 4 weapons and armour,
    /// 5 to 9 rings and amulets, 10 to 12 potions.
    /// </summary>
    [NonSerialized]
    private static string[] qualityNames = new string[] { string.Empty, "Rusty", "Fine", "Superior", "Legendary", "Copper", "Silver", "Golden", "Platinum", "Mythril", "Small", string.Empty, "Big" };

    /// <summary>
    /// RESTRICTION_TYPE 1: the quality is offered only from player level RESTRICTION_VALUE on.
    /// </summary>
    [NonSerialized]
    private static int RESTRICTION_LEVEL = 1;

    /// <summary>
    /// Keyed by boxed itemID; each value is an ItemGenerationData.
    /// </summary>
    private System.Collections.Hashtable items;
    /// <summary>
    /// All item rows in file order, which the shop generators scan.
    /// </summary>
    private System.Collections.Generic.List<ItemGenerationData> itemList;
    private System.Collections.Hashtable groups;
    private System.Collections.Hashtable goldGroups;
    private ItemGenerationData goldItem;
    /// <summary>
    /// Null until filterRandomItemList first runs.
    /// </summary>
    private System.Collections.Generic.List<ItemGenerationData> filteredItems;

    public static DropSystemScript getDropSystem()
    {
        return DropSystemScript.dropSystem;
    }

    public static bool isDBLoaded()
    {
        return DropSystemScript.dbLoaded;
    }

    /// <summary>
    /// Awake runs before any Start, so other Start methods can already call getDropSystem, although
    /// the database is not loaded yet.
    /// </summary>
    public virtual void Awake()
    {
        DropSystemScript.dropSystem = this;
        DropSystemScript.dbLoaded = false;
    }

    public virtual void Start()
    {
        this.StartCoroutine(this.loadDatabase());
    }

    /// <summary>
    /// Waits until FirstLaunch has set databaseHost from paths.txt, then reads the database.
    /// </summary>
    private IEnumerator loadDatabase()
    {
        // Checked once per frame until the host is set.
        while (DropSystemScript.databaseHost == null)
        {
            yield return null;
        }
        Debug.Log("Loading item database: " + DropSystemScript.databaseHost);
        WWW request = new WWW(DropSystemScript.databaseHost);
        // Yielding the WWW resumes the coroutine once the download finishes or fails.
        yield return request;
        if (request.error != null)
        {
            // On error readDatabase is never called, so dbLoaded stays false.
            Debug.LogError("Item database not loaded: " + request.error);
            yield break;
        }
        this.readDatabase(request.text);
        // Set only after readDatabase returns, so isDBLoaded is false while parsing is in
        // progress.
        DropSystemScript.dbLoaded = true;
        Debug.Log("Item database loaded: " + this.itemList.Count + " items, " + this.groups.Count + " drop groups, " + this.goldGroups.Count + " gold groups.");
    }

    /// <summary>
    /// Rebuilds every table from scratch, so a second call replaces the first database. Each row
    /// attaches to the nearest owner above it: a depth-1 row to the last item, a depth-2 or deeper
    /// row to the last quality, and, in GROUPS or GOLD_GROUPS, any tabbed row to the last group.
    /// </summary>
    private void readDatabase(string text)
    {
        this.items = new System.Collections.Hashtable();
        this.itemList = new System.Collections.Generic.List<ItemGenerationData>();
        this.groups = new System.Collections.Hashtable();
        this.goldGroups = new System.Collections.Hashtable();
        this.goldItem = null;
        string section = string.Empty;
        ItemGenerationData gd = null;
        ItemQualityData quality = null;
        DropGroup group = null;
        GoldGroup goldGroup = null;
        foreach (string rawLine in text.Split('\n'))
        {
            string line = rawLine.TrimEnd('\r');
            // Blank lines, and lines whose first non-blank character is #, are skipped anywhere in
            // the file.
            if (line.Trim().Length == 0 || line.Trim().StartsWith("#"))
            {
                continue;
            }
            // A header is recognised only when its bracket is in the first column; the name
            // between the brackets selects how the rows that follow are read. For example,
            // [WEAPON] gives the section WEAPON.
            if (line.StartsWith("["))
            {
                section = line.Trim().Trim('[', ']');
                continue;
            }
            int depth = 0;
            // A line that gets this far has a non-blank character, so the tab count always stops
            // inside the line.
            while (line[depth] == '\t')
            {
                depth++;
            }
            // Columns are trimmed, so spaces around | are allowed. A row needs at least as many
            // columns as the highest index its section reads.
            string[] c = line.Substring(depth).Split('|');
            for (int i = 0; i < c.Length; i++)
            {
                c[i] = c[i].Trim();
            }
            if (section == "GROUPS")
            {
                if (depth == 0)
                {
                    group = new DropGroup();
                    group.groupID = DropSystemScript.toInt(c[(int)eGroupData.GROUP_ID]);
                    group.weaponChance = DropSystemScript.toFloat(c[(int)eGroupData.WEAPON_CHANCE]);
                    group.equipmentChance = DropSystemScript.toFloat(c[(int)eGroupData.EQUIPMENT_CHANCE]);
                    group.potionChance = DropSystemScript.toFloat(c[(int)eGroupData.POTION_CHANCE]);
                    group.scrollChance = DropSystemScript.toFloat(c[(int)eGroupData.SCROLL_CHANCE]);
                    group.items = new DropItemData[0];
                    // Keyed by groupID; a later group with the same id replaces the earlier one in
                    // the table.
                    this.groups[group.groupID] = group;
                }
                else
                {
                    DropItemData drop = new DropItemData();
                    drop.itemID = DropSystemScript.toInt(c[(int)eDropData.ITEM_ID]);
                    // The QUALITY_ID column is stored as itemLevel.
                    drop.itemLevel = DropSystemScript.toInt(c[(int)eDropData.QUALITY_ID]);
                    for (int i = 0; i < drop.dropChances.Length; i++)
                    {
                        // Reads four consecutive chances starting at DROP_CHANCE_KNIGHT, one per
                        // player class index.
                        drop.dropChances[i] = DropSystemScript.toFloat(c[(int)eDropData.DROP_CHANCE_KNIGHT + i]);
                    }
                    // Array.Resize copies into an array one longer for every row; the row joins
                    // the most recent depth-0 group.
                    System.Array.Resize(ref group.items, group.items.Length + 1);
                    group.items[group.items.Length - 1] = drop;
                }
            }
            else if (section == "GOLD_GROUPS")
            {
                // Columns in field order: GroupID|Chance, and below it Chance|Min|Max.
                if (depth == 0)
                {
                    goldGroup = new GoldGroup();
                    goldGroup.groupID = DropSystemScript.toInt(c[0]);
                    goldGroup.chance = DropSystemScript.toFloat(c[1]);
                    goldGroup.golds = new GoldData[0];
                    this.goldGroups[goldGroup.groupID] = goldGroup;
                }
                else
                {
                    GoldData gold = new GoldData();
                    gold.chance = DropSystemScript.toFloat(c[0]);
                    gold.min = DropSystemScript.toInt(c[1]);
                    gold.max = DropSystemScript.toInt(c[2]);
                    System.Array.Resize(ref goldGroup.golds, goldGroup.golds.Length + 1);
                    goldGroup.golds[goldGroup.golds.Length - 1] = gold;
                }
            }
            else if (depth == 0)
            {
                gd = new ItemGenerationData();
                // Any section other than GROUPS and GOLD_GROUPS is an item section, and its name
                // must be a UssableTypes name, matched with case.
                gd.itemType = (int)(UssableTypes)System.Enum.Parse(typeof(UssableTypes), section);
                gd.itemID = DropSystemScript.toInt(c[(int)eItemData.ID]);
                gd.name = c[(int)eItemData.NAME];
                gd.classRestriction = DropSystemScript.toInt(c[(int)eItemData.CLASS_RESTRICTION]);
                gd.weaponType = (WeaponType)System.Enum.Parse(typeof(WeaponType), c[(int)eItemData.WEAPON_TYPE]);
                gd.effectData = DropSystemScript.readEffectData(c[(int)eItemData.EFFECT_DATA]);
                gd.qualityData = new System.Collections.Hashtable();
                gd.qualityDataIDs = new UnityScript.Lang.Array();
                // A later row with the same id replaces the earlier one in items, while itemList
                // keeps both.
                this.items[gd.itemID] = gd;
                this.itemList.Add(gd);
                // Only the first GOLD item read is kept for gold drops.
                if (this.goldItem == null && gd.itemType == (int)UssableTypes.GOLD)
                {
                    this.goldItem = gd;
                }
            }
            else if (depth == 1)
            {
                quality = new ItemQualityData();
                quality.qualityID = DropSystemScript.toInt(c[(int)eQualitiesData.QUALITY_ID]);
                quality.iconID = DropSystemScript.toInt(c[(int)eQualitiesData.ICON_ID]);
                quality.dropMeshID = DropSystemScript.toInt(c[(int)eQualitiesData.DROP_MESH_ID]);
                quality.equipedMeshID = DropSystemScript.toInt(c[(int)eQualitiesData.EQUIPPED_MESH_ID]);
                quality.restrictionType = DropSystemScript.toInt(c[(int)eQualitiesData.RESTRICTION_TYPE]);
                quality.restrictionValue = DropSystemScript.toInt(c[(int)eQualitiesData.RESTRICTION_VALUE]);
                quality.restrictionChance = DropSystemScript.toFloat(c[(int)eQualitiesData.RESTRICTION_CHANCE]);
                quality.max = DropSystemScript.toInt(c[(int)eQualitiesData.MAX_MODIFIERS]);
                quality.modifiers = new ItemModifierData[0];
                // qualityData is a Hashtable and keeps no order, so qualityDataIDs records the ids
                // in file order for pickQuality and for the gold item's first quality.
                gd.qualityData[quality.qualityID] = quality;
                gd.qualityDataIDs.Push(quality.qualityID);
            }
            else
            {
                ItemModifierData mod = new ItemModifierData();
                mod.chance = DropSystemScript.toFloat(c[(int)eModifiersData.CHANCE]);
                mod.effectChance = DropSystemScript.toFloat(c[(int)eModifiersData.EFFECT_CHANCE]);
                mod.type = (ModifierType)System.Enum.Parse(typeof(ModifierType), c[(int)eModifiersData.TYPE]);
                mod.min = DropSystemScript.toFloat(c[(int)eModifiersData.MIN]);
                mod.max = DropSystemScript.toFloat(c[(int)eModifiersData.MAX]);
                mod.duration = DropSystemScript.toFloat(c[(int)eModifiersData.DURATION]);
                // Every depth-2 or deeper row becomes a modifier of the last quality read.
                System.Array.Resize(ref quality.modifiers, quality.modifiers.Length + 1);
                quality.modifiers[quality.modifiers.Length - 1] = mod;
            }
        }
    }

    /// <summary>
    /// The eEffectData values split by ','; an empty column gives the defaults.
    /// </summary>
    private static EffectData readEffectData(string column)
    {
        EffectData eff = new EffectData();
        // An empty column gives an EffectData whose numeric fields are all 0 and whose areaUseCone
        // is false.
        if (column.Length == 0)
        {
            return eff;
        }
        // The values must come in eEffectData order. style, collidedType and localicedType are
        // written as enum names, and the first two are stored as their int values.
        string[] c = column.Split(',');
        for (int i = 0; i < c.Length; i++)
        {
            c[i] = c[i].Trim();
        }
        eff.targetType = DropSystemScript.toInt(c[(int)eEffectData.TARGET_TYPE]);
        eff.entsQuant = DropSystemScript.toInt(c[(int)eEffectData.ENTS_QUANT]);
        eff.entsQuantChances = DropSystemScript.toInt(c[(int)eEffectData.ENTS_QUANT_CHANCES]);
        eff.style = (int)(EffectStyle)System.Enum.Parse(typeof(EffectStyle), c[(int)eEffectData.STYLE]);
        eff.arcSize = DropSystemScript.toFloat(c[(int)eEffectData.ARC_SIZE]);
        eff.collidedType = (int)(CollidingType)System.Enum.Parse(typeof(CollidingType), c[(int)eEffectData.COLLIDED_TYPE]);
        eff.collidedSpeed = DropSystemScript.toFloat(c[(int)eEffectData.COLLIDED_SPEED]);
        eff.areaRange = DropSystemScript.toFloat(c[(int)eEffectData.AREA_RANGE]);
        // Any non-zero integer counts as true.
        eff.areaUseCone = DropSystemScript.toInt(c[(int)eEffectData.AREA_USE_CONE]) != 0;
        eff.collidedDuration = DropSystemScript.toFloat(c[(int)eEffectData.COLLIDED_DURATION]);
        eff.localicedType = (LocalicedType)System.Enum.Parse(typeof(LocalicedType), c[(int)eEffectData.LOCALIZED_TYPE]);
        eff.localicedDuration = DropSystemScript.toFloat(c[(int)eEffectData.LOCALIZED_DURATION]);
        return eff;
    }

    private static int toInt(string s)
    {
        return int.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
    }

    private static float toFloat(string s)
    {
        // Invariant culture keeps parsing independent of the device locale: "0.5" reads as one
        // half even where a comma is the decimal separator.
        return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// A value in 0..1 that leans towards 1 as tendency grows: 0 gives an even spread, 1 a mean of
    /// 2/3, 2 a mean of 3/4.
    /// </summary>
    public static float RandomWithTendency(float tendency)
    {
        // Negative tendencies act as 0. Example: a tendency of 1 gives an exponent of 1/2, so a
        // raw 0.25 becomes 0.5.
        return Mathf.Pow(UnityEngine.Random.value, 1f / (1f + Mathf.Max(0f, tendency)));
    }

    public static Texture2D getGUIImage(int iconID)
    {
        // Reads through the static instance, so it works only after Awake; an icon id outside the
        // array gives null instead of throwing.
        Texture2D[] images = DropSystemScript.dropSystem.guiImages;
        return (images != null && iconID >= 0 && iconID < images.Length) ? images[iconID] : null;
    }

    #region Drops
    /// <summary>
    /// Rolls every drop group (its chance in percent, then one item per category whose chance
    /// passes, picked by the player class's drop chance; items of other kinds roll their own class
    /// chance) and every gold group. The items come back as inactive objects under the
    /// EntityManager, for the caller to place and activate.
    /// </summary>
    public virtual GameObject[] getItems(DropGroupIdData[] drops, DropGroupIdData[] golds, int playerClass, eStats mainAttribute)
    {
        System.Collections.Generic.List<GameObject> result = new System.Collections.Generic.List<GameObject>();
        // Read once, so every item in this call is made for the same level; it requires the player
        // object to exist.
        int playerLevel = DropSystemScript.getPlayerLevel();
        if (drops != null)
        {
            foreach (DropGroupIdData dropGroupId in drops)
            {
                // Hashtable indexing returns null for a missing key, so an unknown id is logged
                // and skipped rather than throwing.
                DropGroup group = (DropGroup)this.groups[dropGroupId.id];
                if (group == null)
                {
                    Debug.LogWarning("Unknown drop group " + dropGroupId.id);
                    continue;
                }
                if (!DropSystemScript.rollChance(dropGroupId.chance))
                {
                    continue;
                }
                // Same order as getCategory's return values, so the loop index is the category.
                // Each category rolls on its own, so one group can yield a weapon, equipment, a
                // potion and a scroll together.
                float[] categoryChances = new float[] { group.weaponChance, group.equipmentChance, group.potionChance, group.scrollChance };
                for (int category = 0; category < categoryChances.Length; category++)
                {
                    if (DropSystemScript.rollChance(categoryChances[category]))
                    {
                        DropItemData drop = this.pickDrop(group, category, playerClass);
                        if (drop != null)
                        {
                            this.addDrop(result, drop, mainAttribute, playerLevel);
                        }
                    }
                }
                // Items outside the four categories each roll their class chance independently and
                // can all drop at once; an id missing from the database is logged by createItem
                // and adds nothing.
                foreach (DropItemData drop in group.items)
                {
                    if (this.getCategory(drop.itemID) == -1 && DropSystemScript.rollChance(drop.dropChances[playerClass]))
                    {
                        this.addDrop(result, drop, mainAttribute, playerLevel);
                    }
                }
            }
        }
        if (golds != null)
        {
            foreach (DropGroupIdData goldGroupId in golds)
            {
                GoldGroup goldGroup = (GoldGroup)this.goldGroups[goldGroupId.id];
                if (goldGroup == null)
                {
                    Debug.LogWarning("Unknown gold group " + goldGroupId.id);
                    continue;
                }
                // The source's chance and the group's own chance must both pass, so 50 and 40 give
                // a 20 percent drop. A group with no amounts is skipped.
                if (!DropSystemScript.rollChance(goldGroupId.chance) || !DropSystemScript.rollChance(goldGroup.chance) || goldGroup.golds.Length == 0)
                {
                    continue;
                }
                GoldData picked = DropSystemScript.pickWeighted(goldGroup.golds, gold => gold.chance);
                if (picked == null)
                {
                    continue;
                }
                // Integer Random.Range excludes its upper end, so max + 1 makes max reachable: min
                // 10 and max 20 give 10 to 20 gold.
                Gold goldItem = new Gold(UnityEngine.Random.Range(picked.min, picked.max + 1));
                // Gold always uses the first GOLD item read and that item's first quality in file
                // order, with max 0.
                this.initializeItem(goldItem, this.goldItem, (ItemQualityData)this.goldItem.qualityData[this.goldItem.qualityDataIDs[0]], mainAttribute, playerLevel, 0);
                result.Add(this.createItemObject(goldItem));
            }
        }
        return result.ToArray();
    }

    private void addDrop(System.Collections.Generic.List<GameObject> result, DropItemData drop, eStats mainAttribute, int playerLevel)
    {
        Item item = this.createItem(drop.itemID, drop.itemLevel, mainAttribute, playerLevel);
        if (item != null)
        {
            result.Add(this.createItemObject(item));
        }
    }

    /// <summary>
    /// One item of the category, weighted by the drop chances for the player class.
    /// </summary>
    private DropItemData pickDrop(DropGroup group, int category, int playerClass)
    {
        // FindAll keeps only the group's items whose database type maps to this category;
        // pickWeighted returns null when none of them has a positive chance for this class.
        return DropSystemScript.pickWeighted(System.Array.FindAll(group.items, drop => this.getCategory(drop.itemID) == category), drop => drop.dropChances[playerClass]);
    }

    /// <summary>
    /// One of the candidates, weighted by weight (those of weight 0 never); null when none weighs anything.
    /// </summary>
    private static T pickWeighted<T>(System.Collections.Generic.IList<T> candidates, Func<T, float> weight) where T : class
    {
        float total = 0;
        foreach (T candidate in candidates)
        {
            total += weight(candidate);
        }
        if (total <= 0)
        {
            return null;
        }
        // Float Random.Range can return total itself; then no weight is above the roll, and picked
        // is left at the last candidate with a positive weight. Example: weights 2, 0 and 3 give a
        // total of 5; a roll of 3.5 is not below 2, so it drops to 1.5, skips the 0, and is below
        // 3, which picks the third.
        float roll = UnityEngine.Random.Range(0f, total);
        T picked = null;
        foreach (T candidate in candidates)
        {
            if (weight(candidate) > 0)
            {
                picked = candidate;
                if (roll < weight(candidate))
                {
                    break;
                }
                roll -= weight(candidate);
            }
        }
        return picked;
    }

    /// <summary>
    /// 0 weapon, 1 equipment, 2 potion, 3 scroll (the order of DropGroup's chances), -1 other kinds
    /// and unknown items.
    /// </summary>
    private int getCategory(int itemID)
    {
        ItemGenerationData gd = (ItemGenerationData)this.items[itemID];
        if (gd == null)
        {
            return -1;
        }
        switch ((UssableTypes)gd.itemType)
        {
            case UssableTypes.WEAPON:
                return 0;
            case UssableTypes.ARMOR:
            case UssableTypes.HELMET:
            case UssableTypes.BOOTS:
            case UssableTypes.RING:
            case UssableTypes.AMMULET:
                return 1;
            case UssableTypes.POTION:
                return 2;
            case UssableTypes.SCROLL:
                return 3;
            default:
                return -1;
        }
    }

    /// <summary>
    /// A roll in (0,100] passes when it is at most chance, so 100 always passes and 0 never.
    /// </summary>
    private static bool rollChance(float chance)
    {
        return !(Utils.random(1E-06f, 100f) > chance);
    }

    /// <summary>
    /// The item of that id and quality as an inactive object, or null when the database has no such
    /// item or quality.
    /// </summary>
    public virtual GameObject getItem(int id, int level, eStats mainAttribute)
    {
        // Restricted qualities are judged against the current player's level; the caller still has
        // to position and activate the result, as spawnItem in the debug menu does.
        Item item = this.createItem(id, level, mainAttribute, DropSystemScript.getPlayerLevel());
        return (item != null) ? this.createItemObject(item) : null;
    }

    private GameObject createItemObject(Item item)
    {
        // Instantiated at the origin; the caller moves it into place.
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(this.baseItem.gameObject, Vector3.zero, Quaternion.identity);
        // dropMeshID indexes both objMeshes and objSounds, so every mesh id needs an entry in both
        // arrays.
        go.GetComponent<CharacterAnimator>().prefab = this.objMeshes[item.dropMeshID];
        go.transform.parent = EntityManager.getManager().transform;
        ItemBehaviour ib = go.GetComponent<ItemBehaviour>();
        ib.item = item;
        ib.dropSound = this.objSounds[item.dropMeshID];
        // Deactivated so that nothing shows or runs until the caller places it and sets it active.
        go.active = false;
        return go;
    }

    private static int getPlayerLevel()
    {
        return ((PlayerController)PlayerController.getPlayer().GetComponent(typeof(PlayerController))).components.level;
    }
    #endregion

    #region Item generation
    private Item createItem(int id, int qualityID, eStats mainAttribute, int playerLevel)
    {
        ItemGenerationData gd = (ItemGenerationData)this.items[id];
        // ContainsKey is needed because indexing a missing quality would return null instead of
        // failing here.
        if (gd == null || !gd.qualityData.ContainsKey(qualityID))
        {
            Debug.LogWarning("No item " + id + " of quality " + qualityID + " in the item database");
            return null;
        }
        return this.createItem(gd, (ItemQualityData)gd.qualityData[qualityID], mainAttribute, playerLevel);
    }

    private Item createItem(ItemGenerationData gd, ItemQualityData quality, eStats mainAttribute, int playerLevel)
    {
        Item item = DropSystemScript.newItem((UssableTypes)gd.itemType);
        // The concrete class comes from the database type; initializeItem then fills it with max
        // 0.
        this.initializeItem(item, gd, quality, mainAttribute, playerLevel, 0);
        return item;
    }

    private void initializeItem(Item item, ItemGenerationData gd, ItemQualityData quality, eStats mainAttribute, int playerLevel, float max)
    {
        item.itemID = gd.itemID;
        item.classRestriction = gd.classRestriction;
        item.iconID = quality.iconID;
        item.dropMeshID = quality.dropMeshID;
        item.meshID = quality.equipedMeshID;
        item.guiImage = DropSystemScript.getGUIImage(quality.iconID);
        // qualityNames is indexed by quality id, so the database's quality ids must stay within
        // its 13 entries, 0 to 12.
        string qualityName = DropSystemScript.qualityNames[quality.qualityID];
        item.initialize(gd, quality.qualityID, qualityName, mainAttribute, playerLevel, max);
        // A potion's title leaves out its name (Item.initialize); it is put back, as the other items'
        // titles read ("Small Health Potion", "Mana Potion"), so that each kind stacks and takes its own bag slot.
        if (gd.itemType == (int)UssableTypes.POTION)
        {
            item.title = TextManager.Get().ReArrangeItemDesc(qualityName, gd.name, null);
        }
    }

    private static Item newItem(UssableTypes type)
    {
        switch (type)
        {
            case UssableTypes.WEAPON:
                return new Weapon();
            case UssableTypes.ARMOR:
                return new Armor();
            case UssableTypes.HELMET:
                return new Helmet();
            case UssableTypes.BOOTS:
                return new Boots();
            case UssableTypes.RING:
                return new Ring();
            case UssableTypes.AMMULET:
                return new Amulet();
            case UssableTypes.GOLD:
                return new Gold(0);
            case UssableTypes.POTION:
                return new Consumable();
            case UssableTypes.SCROLL:
                return new Scroll();
            case UssableTypes.QUEST_ITEM:
                return new QuestItem();
            default:
                // Any other type becomes a plain Item.
                return new Item();
        }
    }

    /// <summary>
    /// Shop tabs: WEAPON takes weapons, ARMOR armour, helmets and boots, AMMULET rings and amulets.
    /// </summary>
    private static UssableTypes getShopKind(UssableTypes type)
    {
        if (type == UssableTypes.HELMET || type == UssableTypes.BOOTS)
        {
            return UssableTypes.ARMOR;
        }
        if (type == UssableTypes.RING)
        {
            return UssableTypes.AMMULET;
        }
        return type;
    }

    /// <summary>
    /// Keeps the items of that shop kind the class may use and that have a quality offered at
    /// playerLevel, for generateRandomFilteredItem.
    /// </summary>
    public virtual void filterRandomItemList(int playerClass, int playerLevel, UssableTypes type)
    {
        // Rebuilt on every call, replacing the list that generateRandomFilteredItem draws from.
        // Example: filtering for RING keeps both rings and amulets, because both map to AMMULET.
        this.filteredItems = new System.Collections.Generic.List<ItemGenerationData>();
        foreach (ItemGenerationData gd in this.itemList)
        {
            if (DropSystemScript.getShopKind((UssableTypes)gd.itemType) == DropSystemScript.getShopKind(type) && this.isOffered(gd, playerClass, playerLevel))
            {
                this.filteredItems.Add(gd);
            }
        }
    }

    public virtual Item generateRandomFilteredItem(int playerClass, eStats mainAttribute, int playerLevel, UssableTypes type)
    {
        // Draws from the list of the last filterRandomItemList call; returns null when there was
        // none or the list came out empty.
        return this.generateFrom(this.filteredItems, mainAttribute, playerLevel);
    }

    public virtual Item generateRandomItem(int playerClass, eStats mainAttribute, int playerLevel, UssableTypes type)
    {
        System.Collections.Generic.List<ItemGenerationData> list = new System.Collections.Generic.List<ItemGenerationData>();
        foreach (ItemGenerationData gd in this.itemList)
        {
            // Unlike filterRandomItemList, the type must match exactly, so ARMOR here leaves out
            // helmets and boots.
            if (gd.itemType == (int)type && this.isOffered(gd, playerClass, playerLevel))
            {
                list.Add(gd);
            }
        }
        return this.generateFrom(list, mainAttribute, playerLevel);
    }

    private bool isOffered(ItemGenerationData gd, int playerClass, int playerLevel)
    {
        // A classRestriction of -1 means any class. pickQuality rolls here only to learn whether
        // any offered quality has a positive chance; generateFrom rolls the quality actually used
        // again.
        return (gd.classRestriction == -1 || gd.classRestriction == playerClass) && this.pickQuality(gd, playerLevel) != null;
    }

    private Item generateFrom(System.Collections.Generic.List<ItemGenerationData> list, eStats mainAttribute, int playerLevel)
    {
        if (list == null || list.Count == 0)
        {
            return null;
        }
        // Every listed item is equally likely; integer Random.Range never returns Count.
        ItemGenerationData gd = list[UnityEngine.Random.Range(0, list.Count)];
        return this.createItem(gd, this.pickQuality(gd, playerLevel), mainAttribute, playerLevel);
    }

    /// <summary>
    /// A quality offered at playerLevel, weighted by RESTRICTION_CHANCE; null when none is offered.
    /// </summary>
    private ItemQualityData pickQuality(ItemGenerationData gd, int playerLevel)
    {
        System.Collections.Generic.List<ItemQualityData> offered = new System.Collections.Generic.List<ItemQualityData>();
        for (int i = 0; i < gd.qualityDataIDs.length; i++)
        {
            ItemQualityData quality = (ItemQualityData)gd.qualityData[gd.qualityDataIDs[i]];
            // Restrictions of any type other than RESTRICTION_LEVEL filter nothing here. Example:
            // a quality that needs level 10 is left out for a level 9 player and offered from
            // level 10 on.
            if (quality.restrictionType != DropSystemScript.RESTRICTION_LEVEL || playerLevel >= quality.restrictionValue)
            {
                offered.Add(quality);
            }
        }
        return DropSystemScript.pickWeighted(offered, quality => quality.restrictionChance);
    }
    #endregion

    #region Save
    /// <summary>
    /// The character save's items: their count, then for each its location, position, type and
    /// fields; readItems reads the same sequence.
    /// </summary>
    public static void writeItems(IOSARLANGA file, ItemSlot[] slots)
    {
        file.writeInt(slots.Length);
        foreach (ItemSlot slot in slots)
        {
            // The location must fit in a byte; readItems casts it back to ItemLocation.
            file.writeByte((byte)slot.location);
            file.writeInt(slot.position);
            DropSystemScript.writeItem(file, slot.item);
        }
    }

    public static ItemSlot[] readItems(IOSARLANGA file)
    {
        // The count comes first, then each slot as a location byte, a position int and the item,
        // in the order writeItems uses.
        ItemSlot[] slots = new ItemSlot[file.readInt()];
        for (int i = 0; i < slots.Length; i++)
        {
            ItemLocation location = (ItemLocation)file.readByte();
            int position = file.readInt();
            slots[i] = new ItemSlot(DropSystemScript.readItem(file), location, position);
        }
        return slots;
    }

    private static void writeItem(IOSARLANGA file, Item item)
    {
        file.writeInt((int)item.getType());
        file.writeInt(item.itemID);
        file.writeInt(item.quantity);
        file.writeInt(item.dropMeshID);
        file.writeInt(item.iconID);
        file.writeInt(item.meshID);
        file.writeInt(item.value);
        file.writeInt(item.classRestriction);
        file.writeBoolean(item.locked);
        file.writeBoolean(item.stackable);
        file.writeBoolean(item.allowInQuickbar);
        file.writeBoolean(item.justBuyed);
        // Concatenating with the empty string writes a null title as empty text.
        file.writeString(string.Empty + item.title);
        file.writeString(string.Empty + item.typeTitle);
        // The blocks below follow the runtime class, and each block the item matches is written in
        // this order; readItem checks the same classes in the same order.
        Equipment equipment = item as Equipment;
        if (equipment != null)
        {
            // A null requirements object is written as a fresh CharStatsAttributes, so readItem
            // always finds four values and always sets requirements.
            CharStatsAttributes requirements = (equipment.requirements != null) ? equipment.requirements : new CharStatsAttributes();
            file.writeInt(equipment.requirementLevel);
            file.writeInt(requirements.strength);
            file.writeInt(requirements.ranged);
            file.writeInt(requirements.magic);
            file.writeInt(requirements.defense);
            DropSystemScript.writeModifiers(file, equipment.modifiers);
        }
        Weapon weapon = item as Weapon;
        if (weapon != null)
        {
            file.writeInt((int)weapon.weaponType);
            DropSystemScript.writeEffect(file, weapon.effect);
        }
        Scroll scroll = item as Scroll;
        // Scroll is checked before Consumable, so a scroll never writes the potion block.
        if (scroll != null)
        {
            file.writeInt(scroll.spellID);
        }
        else if (item is Consumable)
        {
            // The private zalvonor value is written as an int; readItem casts it back to Zalvonor.
            file.writeInt((int)DropSystemScript.zalvonorField().GetValue(item));
            DropSystemScript.writeEffect(file, ((Consumable)item).effect);
        }
    }

    private static Item readItem(IOSARLANGA file)
    {
        // The type read first picks the concrete class through newItem, so the class-specific
        // blocks below line up with what writeItem wrote.
        Item item = DropSystemScript.newItem((UssableTypes)file.readInt());
        item.itemID = file.readInt();
        item.quantity = file.readInt();
        item.dropMeshID = file.readInt();
        item.iconID = file.readInt();
        item.meshID = file.readInt();
        item.value = file.readInt();
        item.classRestriction = file.readInt();
        item.locked = file.readBoolean();
        item.stackable = file.readBoolean();
        item.allowInQuickbar = file.readBoolean();
        item.justBuyed = file.readBoolean();
        item.title = file.readString();
        item.typeTitle = file.readString();
        // guiImage is not saved; it is looked up again from iconID through guiImages.
        item.guiImage = DropSystemScript.getGUIImage(item.iconID);
        Equipment equipment = item as Equipment;
        if (equipment != null)
        {
            equipment.requirementLevel = file.readInt();
            equipment.requirements = new CharStatsAttributes();
            equipment.requirements.strength = file.readInt();
            equipment.requirements.ranged = file.readInt();
            equipment.requirements.magic = file.readInt();
            equipment.requirements.defense = file.readInt();
            equipment.modifiers = DropSystemScript.readModifiers(file);
        }
        Weapon weapon = item as Weapon;
        if (weapon != null)
        {
            weapon.weaponType = (WeaponType)file.readInt();
            weapon.effect = DropSystemScript.readEffect(file);
        }
        Scroll scroll = item as Scroll;
        if (scroll != null)
        {
            // Persistenciator.load binds the scroll to its character and its spell.
            scroll.spellID = file.readInt();
        }
        else if (item is Consumable)
        {
            DropSystemScript.zalvonorField().SetValue(item, (Zalvonor)file.readInt());
            ((Consumable)item).effect = DropSystemScript.readEffect(file);
        }
        return item;
    }

    /// <summary>
    /// Consumable keeps which potion it is (for the game report) in a private field set only by
    /// initialize.
    /// </summary>
    private static System.Reflection.FieldInfo zalvonorField()
    {
        // GetField finds the field by name on each call, so this name must stay in step with the
        // field in Consumable.
        return typeof(Consumable).GetField("zalvonor", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
    }

    private static void writeModifiers(IOSARLANGA file, Modifier[] modifiers)
    {
        // A null array is written with a count of 0, so it reads back as an empty array, not null.
        if (modifiers == null)
        {
            modifiers = new Modifier[0];
        }
        file.writeInt(modifiers.Length);
        foreach (Modifier modifier in modifiers)
        {
            // Five values per modifier, in the order readModifiers reads them.
            file.writeInt((int)modifier.modifierType);
            file.writeInt(modifier.points);
            file.writeInt(modifier.chances);
            file.writeFloat(modifier.duration);
            file.writeInt((int)modifier.auraType);
        }
    }

    private static Modifier[] readModifiers(IOSARLANGA file)
    {
        Modifier[] modifiers = new Modifier[file.readInt()];
        for (int i = 0; i < modifiers.Length; i++)
        {
            modifiers[i] = new Modifier();
            modifiers[i].modifierType = (ModifierType)file.readInt();
            modifiers[i].points = file.readInt();
            modifiers[i].chances = file.readInt();
            modifiers[i].duration = file.readFloat();
            modifiers[i].auraType = (AuraType)file.readInt();
        }
        return modifiers;
    }

    /// <summary>
    /// The effect fields an item's initializeEffect sets, and its modifiers.
    /// </summary>
    private static void writeEffect(IOSARLANGA file, Effect effect)
    {
        // The field order must match readEffect exactly, with the modifier list last.
        file.writeBoolean(effect.targetSelf);
        file.writeBoolean(effect.targetOponent);
        file.writeInt(effect.targetSpecificType);
        file.writeInt(effect.entsQuant);
        file.writeInt(effect.entsQuantChances);
        file.writeInt((int)effect.style);
        file.writeFloat(effect.arcSize);
        file.writeInt((int)effect.collidedType);
        file.writeFloat(effect.collidedSpeed);
        file.writeFloat(effect.collidedDuration);
        file.writeInt((int)effect.localicedType);
        file.writeFloat(effect.localicedDuration);
        file.writeFloat(effect.areaRange);
        file.writeBoolean(effect.areaUseCone);
        DropSystemScript.writeModifiers(file, effect.modifiers);
    }

    private static Effect readEffect(IOSARLANGA file)
    {
        Effect effect = new Effect();
        effect.targetSelf = file.readBoolean();
        effect.targetOponent = file.readBoolean();
        effect.targetSpecificType = file.readInt();
        effect.entsQuant = file.readInt();
        effect.entsQuantChances = file.readInt();
        effect.style = (EffectStyle)file.readInt();
        effect.arcSize = file.readFloat();
        effect.collidedType = (CollidingType)file.readInt();
        effect.collidedSpeed = file.readFloat();
        effect.collidedDuration = file.readFloat();
        effect.localicedType = (LocalicedType)file.readInt();
        effect.localicedDuration = file.readFloat();
        effect.areaRange = file.readFloat();
        effect.areaUseCone = file.readBoolean();
        effect.modifiers = DropSystemScript.readModifiers(file);
        return effect;
    }
    #endregion
}
