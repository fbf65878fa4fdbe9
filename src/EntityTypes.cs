/*
 * Holds the numeric codes that classify entities on three levels: a type, a subtype within that
 * type, and a sub-subtype within that subtype. Numbering restarts at 0 in each group, so a value
 * identifies something only together with the levels above it. EntityTriggerSubType carries the
 * lower two levels as a pair. All codes are static or const and are read through the class name
 * without an instance.
 */
using System;
using UnityEngine;

[Serializable]
public class EntityTypes : MonoBehaviour
{
    [global::System.NonSerialized]
    public static int TYPE_PLAYER;
    [global::System.NonSerialized]
    public static int TYPE_COMPANION = 1;
    [global::System.NonSerialized]
    public static int TYPE_NEUTRAL = 2;
    [global::System.NonSerialized]
    public static int TYPE_ENEMY = 3;
    [global::System.NonSerialized]
    public static int TYPE_ITEM = 4;
    [global::System.NonSerialized]
    public static int TYPE_CONTAINER = 5;

    /// <summary>
    /// Fields without an initializer, such as SUBTYPE_DEFAULT here, are 0. Static int codes can
    /// also be reassigned at runtime, unlike const ones.
    /// </summary>
    [global::System.NonSerialized]
    public static int SUBTYPE_DEFAULT;
    /// <summary>
    /// Player and companion subtypes both use 0 for male and 1 for female.
    /// </summary>
    [global::System.NonSerialized]
    public static int PLAYER_SUBTYPE_MALE;
    [global::System.NonSerialized]
    public static int PLAYER_SUBTYPE_FEMALE = 1;
    [global::System.NonSerialized]
    public static int COMPANION_SUBTYPE_MALE;
    [global::System.NonSerialized]
    public static int COMPANION_SUBTYPE_FEMALE = 1;
    /// <summary>
    /// Neutral subtypes number NPC, lever and pitcher 1 to 3, while NEUTRAL_SUBTYPE_PORTAL has no
    /// initializer and so is 0.
    /// </summary>
    [global::System.NonSerialized]
    public static int NEUTRAL_SUBTYPE_NPC = 1;
    [global::System.NonSerialized]
    public static int NEUTRAL_SUBTYPE_LEVER = 2;
    [global::System.NonSerialized]
    public static int NEUTRAL_SUBTYPE_PITCHER = 3;
    [global::System.NonSerialized]
    public static int NEUTRAL_SUBTYPE_PORTAL;
    /// <summary>
    /// Enemy subtypes from goblin to golem are const, so they compile into callers and can be
    /// switch case labels; ENEMY_SUBTYPE_SERPENT is a static field and cannot.
    /// </summary>
    [global::System.NonSerialized]
    public const int ENEMY_SUBTYPE_GOBLIN = 0;
    [global::System.NonSerialized]
    public const int ENEMY_SUBTYPE_GHOUL = 1;
    [global::System.NonSerialized]
    public const int ENEMY_SUBTYPE_BANSHEE = 2;
    [global::System.NonSerialized]
    public const int ENEMY_SUBTYPE_TROLL = 3;
    [global::System.NonSerialized]
    public const int ENEMY_SUBTYPE_DEMON = 4;
    [global::System.NonSerialized]
    public const int ENEMY_SUBTYPE_DRAGON = 5;
    [global::System.NonSerialized]
    public const int ENEMY_SUBTYPE_ORC = 6;
    [global::System.NonSerialized]
    public const int ENEMY_SUBTYPE_GLAMAZON = 7;
    [global::System.NonSerialized]
    public const int ENEMY_SUBTYPE_GOLEM = 8;
    [global::System.NonSerialized]
    public static int ENEMY_SUBTYPE_SERPENT = 9;
    /// <summary>
    /// Container subtypes are barrel 0 and chest 1. Both share values with enemy and neutral
    /// subtypes, and the type level keeps them apart.
    /// </summary>
    [global::System.NonSerialized]
    public static int CONTAINER_SUBTYPE_BARREL;
    [global::System.NonSerialized]
    public static int CONTAINER_SUBTYPE_CHEST = 1;

    /// <summary>
    /// Sub-subtype codes follow, each group numbered from 0 within one subtype.
    /// </summary>
    [global::System.NonSerialized]
    public static int SUBSUBTYPE_DEFAULT;
    /// <summary>
    /// Player classes knight, rogue and mague take 0, 1 and 2; the companion classes below repeat
    /// the same numbering.
    /// </summary>
    [global::System.NonSerialized]
    public static int PLAYER_SUBSUBTYPE_KNIGHT;
    [global::System.NonSerialized]
    public static int PLAYER_SUBSUBTYPE_ROGUE = 1;
    [global::System.NonSerialized]
    public static int PLAYER_SUBSUBTYPE_MAGUE = 2;
    [global::System.NonSerialized]
    public static int COMPANION_SUBSUBTYPE_KNIGHT;
    [global::System.NonSerialized]
    public static int COMPANION_SUBSUBTYPE_ROGUE = 1;
    [global::System.NonSerialized]
    public static int COMPANION_SUBSUBTYPE_MAGUE = 2;
    /// <summary>
    /// Neutral NPC sub-subtypes run from 0 to 9 in the order declared.
    /// </summary>
    [global::System.NonSerialized]
    public static int NEUTRAL_NPC_SUBSUBTYPE_BARD;
    [global::System.NonSerialized]
    public static int NEUTRAL_NPC_SUBSUBTYPE_LORD_GRAYTAIL = 1;
    [global::System.NonSerialized]
    public static int NEUTRAL_NPC_SUBSUBTYPE_ARMOR_STORE_KEEPER = 2;
    [global::System.NonSerialized]
    public static int NEUTRAL_NPC_SUBSUBTYPE_MAGIC_STORE_KEEPER = 3;
    [global::System.NonSerialized]
    public static int NEUTRAL_NPC_SUBSUBTYPE_COMPANION_KNIGHT = 4;
    [global::System.NonSerialized]
    public static int NEUTRAL_NPC_SUBSUBTYPE_COMPANION_ROGUE = 5;
    [global::System.NonSerialized]
    public static int NEUTRAL_NPC_SUBSUBTYPE_COMPANION_MAGUE = 6;
    [global::System.NonSerialized]
    public static int NEUTRAL_NPC_SUBSUBTYPE_FEMALE_TROLL = 7;
    [global::System.NonSerialized]
    public static int NEUTRAL_NPC_SUBSUBTYPE_WIFE = 8;
    [global::System.NonSerialized]
    public static int NEUTRAL_NPC_SUBSUBTYPE_FALSE_PLAYER = 9;
    /// <summary>
    /// Barrel variants take 0 and 1, and chest variants take 0 to 2, each group within its own
    /// container subtype.
    /// </summary>
    [global::System.NonSerialized]
    public static int CONTAINER_BARREL_SUBSUBTYPE_BASIC_01;
    [global::System.NonSerialized]
    public static int CONTAINER_BARREL_SUBSUBTYPE_EXPLODING_01 = 1;
    [global::System.NonSerialized]
    public static int CONTAINER_CHEST_SUBSUBTYPE_01;
    [global::System.NonSerialized]
    public static int CONTAINER_CHEST_SUBSUBTYPE_02 = 1;
    [global::System.NonSerialized]
    public static int CONTAINER_CHEST_SUBSUBTYPE_03 = 2;
    /// <summary>
    /// Enemy sub-subtypes come in one group per enemy subtype, in the same order as the subtype
    /// codes, and each group starts at 0.
    /// </summary>
    [global::System.NonSerialized]
    public const int ENEMY_GOBLIN_SUBSUBTYPE_GOBLIN = 0;
    [global::System.NonSerialized]
    public const int ENEMY_GOBLIN_SUBSUBTYPE_ARCHER = 1;
    [global::System.NonSerialized]
    public const int ENEMY_GOBLIN_SUBSUBTYPE_GOOBLIN = 2;
    [global::System.NonSerialized]
    public const int ENEMY_GOBLIN_SUBSUBTYPE_UNDEAD = 4;
    /// <summary>
    /// Const and static members are mixed within a group, so only the const ones can be case
    /// labels.
    /// </summary>
    [global::System.NonSerialized]
    public static int ENEMY_GOBLIN_SUBSUBTYPE_KING_THADEUS = 3;
    [global::System.NonSerialized]
    public static int ENEMY_GOBLIN_SUBSUBTYPE_SPEARER = 4;
    [global::System.NonSerialized]
    public static int ENEMY_GOBLIN_SUBSUBTYPE_CAVE_GOBLIN = 5;
    [global::System.NonSerialized]
    public static int ENEMY_GOBLIN_SUBSUBTYPE_RAXEUS_THE_GOBLIN_KING = 6;
    [global::System.NonSerialized]
    public const int ENEMY_GHOUL_SUBSUBTYPE_GHOUL = 0;
    [global::System.NonSerialized]
    public const int ENEMY_GHOUL_SUBSUBTYPE_UNDREAD = 1;
    [global::System.NonSerialized]
    public const int ENEMY_GHOUL_SUBSUBTYPE_CHARRED = 2;
    [global::System.NonSerialized]
    public const int ENEMY_GHOUL_SUBSUBTYPE_CRYPT_O_KNIGHT = 3;
    [global::System.NonSerialized]
    public static int ENEMY_GHOUL_SUBSUBTYPE_FADED_DREAD_KING = 4;
    [global::System.NonSerialized]
    public const int ENEMY_BANSHEE_SUBSUBTYPE_SINGING_OF_DOOM = 0;
    [global::System.NonSerialized]
    public const int ENEMY_BANSHEE_SUBSUBTYPE_CRYING_OF_SORROW = 1;
    [global::System.NonSerialized]
    public const int ENEMY_BANSHEE_SUBSUBTYPE_PSYCHO_OF_HATE = 2;
    [global::System.NonSerialized]
    public const int ENEMY_BANSHEE_SUBSUBTYPE_MANIACAL_OF_DEATH = 3;
    [global::System.NonSerialized]
    public const int ENEMY_TROLL_SUBSUBTYPE_TROLL = 0;
    [global::System.NonSerialized]
    public const int ENEMY_TROLL_SUBSUBTYPE_THROWING = 1;
    /// <summary>
    /// BERSERK, SWAMP and TRINITROLLTOLUENE are static, so a switch over troll codes can only use
    /// TROLL, THROWING and MAGIC as labels.
    /// </summary>
    [global::System.NonSerialized]
    public static int ENEMY_TROLL_SUBSUBTYPE_BERSERK = 2;
    [global::System.NonSerialized]
    public const int ENEMY_TROLL_SUBSUBTYPE_MAGIC = 3;
    [global::System.NonSerialized]
    public static int ENEMY_TROLL_SUBSUBTYPE_SWAMP = 4;
    [global::System.NonSerialized]
    public static int ENEMY_TROLL_SUBSUBTYPE_TRINITROLLTOLUENE = 6;
    [global::System.NonSerialized]
    public const int ENEMY_DEMON_SUBSUBTYPE_CURSING = 0;
    [global::System.NonSerialized]
    public const int ENEMY_DEMON_SUBSUBTYPE_DEMONAID = 1;
    [global::System.NonSerialized]
    public const int ENEMY_DEMON_SUBSUBTYPE_ROCK = 2;
    [global::System.NonSerialized]
    public const int ENEMY_DEMON_SUBSUBTYPE_ARCH = 3;
    [global::System.NonSerialized]
    public const int ENEMY_DRAGON_SUBSUBTYPE_GREEN = 0;
    [global::System.NonSerialized]
    public static int ENEMY_DRAGON_SUBSUBTYPE_RED = 1;
    [global::System.NonSerialized]
    public static int ENEMY_DRAGON_SUBSUBTYPE_ICE = 2;
    [global::System.NonSerialized]
    public static int ENEMY_DRAGON_SUBSUBTYPE_CUBAN = 4;
    [global::System.NonSerialized]
    public const int ENEMY_ORC_SUBSUBTYPE_ORKISH = 0;
    [global::System.NonSerialized]
    public const int ENEMY_ORC_SUBSUBTYPE_SHAMAN = 1;
    [global::System.NonSerialized]
    public const int ENEMY_ORC_SUBSUBTYPE_CHIEFTAIN = 2;
    [global::System.NonSerialized]
    public const int ENEMY_ORC_SUBSUBTYPE_DREAD = 3;
    [global::System.NonSerialized]
    public static int ENEMY_ORC_SUBSUBTYPE_SPRAGUE = 4;
    [global::System.NonSerialized]
    public const int ENEMY_GLAMAZON_SUBSUBTYPE_GLAMAZON = 0;
    [global::System.NonSerialized]
    public const int ENEMY_GLAMAZON_SUBSUBTYPE_SNIPER = 1;
    [global::System.NonSerialized]
    public const int ENEMY_GLAMAZON_SUBSUBTYPE_FAERY = 2;
    [global::System.NonSerialized]
    public const int ENEMY_GLAMAZON_SUBSUBTYPE_GLAMAZONIAN = 3;
    [global::System.NonSerialized]
    public const int ENEMY_GOLEM_SUBSUBTYPE_EVIL_SNOWMAN = 0;
    [global::System.NonSerialized]
    public const int ENEMY_GOLEM_SUBSUBTYPE_GREAT_BALLS_OF_FIRE = 1;
    [global::System.NonSerialized]
    public const int ENEMY_GOLEM_SUBSUBTYPE_BALL_LIGHTNING = 2;
    [global::System.NonSerialized]
    public static int ENEMY_GOLEM_SUBSUBTYPE_GOERKEL = 3;
    /// <summary>
    /// The single serpent variant has no initializer, so it is 0, like the first entry of every
    /// other group.
    /// </summary>
    [global::System.NonSerialized]
    public static int ENEMY_SERPENT_SUBSUBTYPE_SERPENT;

    /// <summary>
    /// Main is empty; the class carries no per-instance state or behaviour.
    /// </summary>
    public virtual void Main()
    {
    }
}
