/*
 * Numbers conditions from 8, so the values 0 to 7 have no name. Inserting a member renumbers every
 * later one and makes the trailing value comments wrong.
 */
using System;

[Serializable]
public enum eCondition
{
	GET_CURRENT_MAP = 8,//8
	PLAYER_TALKING,
	PLAYER_TALKING_TO,
	ENTITY_STATE,
	KILLCOUNT,
	KILLCOUNT_SPECIFIC,
	ITEM_PICKED_UP,
	ITEM_USED,
	ENTITY_ON_RANGE,
	PLAYER_LEVEL_UPS,
	PLAYER_DEADS,
	CHECK_ENTIY_TYPE,
	DIALOG_FINISH,
	QUEST_TEXT_FINISH,
	STARTING_QUEST,
	MOVE_END,
	PLAYER_SUBTYPE,
	PLAYER_SUBSUBTYPE,
	TUTORIAL_TODO,
	TUTORIAL_TEXT_FINISH,
	FIRST_COMBAT,
	FIRST_HIT,
	FIRST_ITEM,
	FIRST_QUICKBAR,
	FIRST_LEVELUP,
	DISTANCE_TO_PLAYER,
	GUEST_PLAYER,//34
	REGISTERED,//35
	EXPANSIONQUEST,//36
	PLAYERLEVEL,//37
	HACK_QUEST_EXP2//38
	
}
