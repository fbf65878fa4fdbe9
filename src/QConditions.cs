using System;

/// <summary>
/// Condition codes QuestSystem.onScriptCondition handles, matched against the first value of a
/// condition record. Each takes the stored number of the eCondition member of the same meaning;
/// codes 0 to 7 belong to IScriptCondition, which ScriptMe handles itself.
/// </summary>
[Serializable]
public class QConditions
{
	public const int ON_MAP_TYPE = (int)eCondition.GET_CURRENT_MAP;
	
	public const int PLAYER_TALKS = (int)eCondition.PLAYER_TALKING;
	
	public const int PLAYER_TALKS_TO_ENTITY = (int)eCondition.PLAYER_TALKING_TO;
	
	public const int ENTITY_IS_STATE = (int)eCondition.ENTITY_STATE;
	
	/// <summary>
	/// Covers KILLCOUNT_SPECIFIC as well: the record length picks total or specific counts.
	/// </summary>
	public const int ON_KILL_COUNT = (int)eCondition.KILLCOUNT;
	
	public const int ON_PICKED_ITEM = (int)eCondition.ITEM_PICKED_UP;
	
	public const int ON_USED_ITEM = (int)eCondition.ITEM_USED;
	
	public const int IS_NEAR_OF = (int)eCondition.ENTITY_ON_RANGE;
	
	public const int ON_LEVEL_UP = (int)eCondition.PLAYER_LEVEL_UPS;
	
	public const int ON_DEAD_COUNT = (int)eCondition.PLAYER_DEADS;
	
	public const int IS_ENTITY_CATEGORY = (int)eCondition.CHECK_ENTIY_TYPE;
	
	public const int IS_NOT_DIALOG_UP = (int)eCondition.DIALOG_FINISH;
	
	public const int TEXT_IS_INACTIVE = (int)eCondition.QUEST_TEXT_FINISH;
	
	public const int QUEST_IS_GREATER = (int)eCondition.STARTING_QUEST;
	
	public const int ENTITY_ARRIVE_DESTINATION = (int)eCondition.MOVE_END;
	
	public const int PLAYER_HAS_EXPANSION = (int)eCondition.PLAYER_SUBTYPE;
	
	public const int PLAYER_HAS_HERO = (int)eCondition.PLAYER_SUBSUBTYPE;
	
	public const int TUTORIAL_TODO = (int)eCondition.TUTORIAL_TODO;
	
	public const int TUTORIAL_NOT_ACTIVE = (int)eCondition.TUTORIAL_TEXT_FINISH;
	
	public const int FIRST_COMBAT = (int)eCondition.FIRST_COMBAT;
	
	public const int FIRST_HIT = (int)eCondition.FIRST_HIT;
	
	public const int FIRST_ITEM = (int)eCondition.FIRST_ITEM;
	
	public const int FIRST_QUICKBAR = (int)eCondition.FIRST_QUICKBAR;
	
	public const int FIRST_LEVELUP = (int)eCondition.FIRST_LEVELUP;
	
	public const int IS_DISTANCE_PLAYER = (int)eCondition.DISTANCE_TO_PLAYER;
	
	public const int IS_GUEST_PLAYER = (int)eCondition.GUEST_PLAYER;
	
	public const int IS_SIGNED_PLAYER = (int)eCondition.REGISTERED;
	
	public const int HAS_EXPANSION_QUEST1_SIGN = (int)eCondition.EXPANSIONQUEST;
	
	public const int PLAYER_HAS_LEVEL = (int)eCondition.PLAYERLEVEL;
	
	public const int EXPANSION_QUEST2 = (int)eCondition.HACK_QUEST_EXP2;
}
