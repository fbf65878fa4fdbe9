/*
 * Each of these names is a const copy of an eEvent member's number, apart from the eleven at the
 * end, which hold fixed numbers from 100 to 110. Adding, removing or reordering members of eEvent
 * therefore changes these codes, and with them what any existing event record means. Because they
 * are const, the values are built into the code that uses them when that code is compiled, so code
 * in another assembly sees a change only after it is rebuilt too. Names here and in eEvent often
 * differ, so match by the eEvent member and not by the name.
 */
using System;

/// <summary>
/// Event codes QuestSystem.onScriptEvent handles, matched against the first value of an event
/// record. Each takes the stored number of the eEvent member of the same meaning; codes 0 to 7
/// belong to IScriptEvent, which ScriptMe handles itself. Names with no eEvent counterpart (all
/// of them events that do nothing) take numbers from 100 up, which no eEvent member uses.
/// </summary>
[Serializable]
public class QEvents
{
	public const int SPAWN_ENTITY = (int)eEvent.SPAWN_ENTITY_ON_POS;
	
	public const int SPAWN_ENTITY_ROOM = (int)eEvent.SPAWN_ENTITY_ON_ROOM;
	
	/// <summary>
	/// This takes eEvent's last-entity property member, while LAST_SPAWN_CHANGE_PROPERTY further
	/// down takes the per-entity one. When choosing between the two codes, go by the eEvent member
	/// they point to, not by these names.
	/// </summary>
	public const int CHANGE_PROPERTY = (int)eEvent.SET_PROPERTY_FOR_LAST_ENTITY;
	
	public const int ROLLBACK_CURRENT_TRIGGER = (int)eEvent.RESET_TRIGGER_ON_EXIT;
	
	public const int SHOW_QUEST_TEXT = (int)eEvent.SET_QUEST_TEXT;
	
	public const int SPAWN_ENTITY_BESIDE = (int)eEvent.SPAWN_ENTITY_TO_ENTITY;
	
	public const int LOOK_AT_ENTITY = (int)eEvent.LOOK_AT_ENTITY;
	
	public const int LOOK_AT = (int)eEvent.LOOK_AT_LAST_ENTITY;
	
	public const int END_LOOK_AT_ENTITY = (int)eEvent.LOOK_END;
	
	public const int RESET_KILL_COUNT = (int)eEvent.RESTART_KILLCOUNT;
	
	public const int DIALOG_UP = (int)eEvent.SET_DIALOG;
	
	public const int CHANGE_DIALOG_SPEAKER_TO_LAST_SPAWNED = (int)eEvent.SET_DIALOG_LAST_ENTITY;
	
	public const int SPAWN_RANDOM_ENTITY_IN_MAP = (int)eEvent.SPAWN_ENTITY_TO_DIFICULTY;
	
	public const int CLEAR_ITEM_USE = (int)eEvent.RESTART_ITEMS_USED;
	
	/// <summary>
	/// The quest reward: gold and drop groups.
	/// </summary>
	public const int ADD_DROP_GROUP = (int)eEvent.REWARD;
	
	public const int REMOVE_ITEM = (int)eEvent.ITEM_REMOVE;
	
	/// <summary>
	/// From here to the sign codes, NEUTRAL_ names take eEvent's TO_ENTITY members and LAST_SPAWN_
	/// names take its TO_LAST_ENTITY members. They come in pairs: drop groups, gold, sign on, sign
	/// off.
	/// </summary>
	public const int NEUTRAL_ENTITY_ADD_DROP_GROUP = (int)eEvent.ITEM_ADD_TO_ENTITY;
	
	public const int LAST_SPAWN_ENTITY_ADD_DROP_GROUP = (int)eEvent.ITEM_ADD_TO_LAST_ENTITY;
	
	public const int WAIT_FRAMES = (int)eEvent.WAIT;
	
	public const int NEUTRAL_GO_TO = (int)eEvent.MOVE_ENTITY_TO;
	
	public const int NEUTRAL_GO_TO_ENTITY = (int)eEvent.MOVE_ENTITY_TO_ENTITY;
	
	public const int NEUTRAL_ADD_GOLD_DROP = (int)eEvent.GOLD_ADD_TO_ENTITY;
	
	public const int LAST_SPAWN_ADD_GOLD_DROP = (int)eEvent.GOLD_ADD_TO_LAST_ENTITY;
	
	public const int NEUTRAL_ACTIVATE_SIGN = (int)eEvent.SIGN_ON_TO_ENTITY;
	
	public const int LAST_SPAWN_ACTIVATE_SIGN = (int)eEvent.SIGN_ON_TO_LAST_ENTITY;
	
	public const int NEUTRAL_DEACTIVATE_SIGN = (int)eEvent.SIGN_OFF_TO_ENTITY;
	
	public const int LAST_SPAWN_DEACTIVATE_SIGN = (int)eEvent.SIGN_OFF_TO_LAST_ENTITY;
	
	public const int PAUSE_PLAYER = (int)eEvent.LOCK_PLAYER;
	
	public const int UNPAUSE_PLAYER = (int)eEvent.UNLOCK_PLAYER;
	
	/// <summary>
	/// These five take eEvent's PORTAL_ group. The quest-portal codes further down take the
	/// separate PORTALQ_ members, so a change to one group leaves the other's codes where they are.
	/// </summary>
	public const int SPAWN_PORTAL = (int)eEvent.PORTAL_CREATE;
	
	public const int SET_PORTAL_DESTINATION = (int)eEvent.PORTAL_DESTINATION;
	
	public const int LINK_PORTALS = (int)eEvent.PORTAL_LINK;
	
	public const int CLEAR_PORTAL = (int)eEvent.PORTAL_REMOVE;
	
	public const int CLEAR_ALL_PORTAL = (int)eEvent.PORTAL_RESPAWN;
	
	public const int LAST_SPAWN_CHANGE_PROPERTY = (int)eEvent.SET_PROPERTY_TO_ENTITY;
	
	public const int NEUTRAL_FREE_TELEPORT = (int)eEvent.ENTITY_PRESERVE;
	
	public const int NEUTRAL_TO_PARENT_TELEPORT = (int)eEvent.ENTITY_UNPRESERVE;
	
	public const int NEUTRAL_TELEPORT_DIE = (int)eEvent.DISAPPEAR_ENTITY;
	
	public const int CHANGE_PLAYER_PERCENTAGE = (int)eEvent.CAMERA_ZOOM;
	
	public const int MODIFY_PORTAL_DESTINATION = (int)eEvent.PORTAL_LINK_ONE;
	
	public const int ADD_QUEST_LVL = (int)eEvent.SCRIPT_LOAD;
	
	public const int EXIT_QUEST = (int)eEvent.SCRIPT_END;
	
	/// <summary>
	/// Log codes take eEvent's LOG_ members. The rest of that group appears later as
	/// END_OF_QUESTLINE, SET_LOG_KILLS, START_ITEMS and SET_LOG_TEXT_MAP.
	/// </summary>
	public const int SET_LOG_TEXT = (int)eEvent.LOG_NAME;
	
	public const int SET_LOG_DESCRIPTION = (int)eEvent.LOG_DESC;
	
	public const int SET_LOG_PORTAL = (int)eEvent.LOG_PORTAL_DEST;
	
	public const int SET_LOG_PORTAL_PORTALDATA = (int)eEvent.LOG_PORTAL_LINK;
	
	public const int NEUTRAL_TO_SHOP = (int)eEvent.ENTITY_SHOP_ON;
	
	public const int NEUTRAL_END_TO_SHOP = (int)eEvent.ENTITY_SHOP_OFF;
	
	public const int PICK_SCENE_ID = (int)eEvent.VILLAGE_DESTROY;
	
	public const int END_OF_QUESTLINE = (int)eEvent.LOG_ENDQUEST;
	
	public const int SET_LOG_KILLS = (int)eEvent.LOG_KILLCOUNT;
	
	public const int SAVE_WORLD = (int)eEvent.SAVEGAME;
	
	public const int NEUTRAL_START_TALKING = (int)eEvent.NPC_START_TALKING;
	
	public const int NEUTRAL_STOP_TALKING = (int)eEvent.NPC_STOP_TALKING;
	
	/// <summary>
	/// This takes eEvent.SPAWN_QUEST_PORTAL, whereas the constant named SPAWN_QUEST_PORTAL in this
	/// class takes eEvent.PORTALQ_CREATE. The same name points to two different eEvent members, so
	/// check which one a record needs.
	/// </summary>
	public const int SPAWN_PORTAL_SPECIFIC = (int)eEvent.SPAWN_QUEST_PORTAL;
	
	public const int SPAWN_PORTAL_PORTALDATA = (int)eEvent.SPAWN_QUEST_PORTAL_LINK;
	
	public const int PLAY_QUEST_SOUND = (int)eEvent.PLAY_SOUND;
	
	public const int SET_FIRST_PORTAL_POSITION = (int)eEvent.SPAWN_QUEST_PORTAL_SET_PLACE;
	
	public const int QUEST_SOUND_LAST_DIALOG = (int)eEvent.PLAY_DIALOG_SOUND;
	
	public const int THE_DRAMA_IS_COMING = (int)eEvent.CAMERA_SHAKE;
	
	public const int FADE_OFF_MUSIC = (int)eEvent.MUSIC_PAUSE;
	
	public const int FADE_ON_MUSIC = (int)eEvent.MUSIC_CONTINUE;
	
	/// <summary>
	/// Starts the ending cinematic.
	/// </summary>
	public const int GENDER_NEUTRAL_EVENT = (int)eEvent.GAME_ENDS;
	
	public const int NPC_CLOSE_ON = (int)eEvent.TALK_STATE_ON;
	
	public const int START_TUTORIAL = (int)eEvent.TUTORIAL_SHOW;
	
	public const int START_ITEMS = (int)eEvent.LOG_ITEMCOUNT;
	
	public const int NEUTRAL_STOP_GOING = (int)eEvent.MOVE_STOP;
	
	public const int SPAWN_QUEST_PORTAL = (int)eEvent.PORTALQ_CREATE;
	
	public const int PORTAL_TO_DESTINATION = (int)eEvent.PORTALQ_DESTINATION;
	
	public const int PORTAL_TO_PORTALDATA = (int)eEvent.PORTALQ_LINK;
	
	public const int PORTAL_DO_SPAWN = (int)eEvent.PORTALQ_RESPAWN;
	
	public const int SPAWN_REVERSE_PORTAL = (int)eEvent.PORTALQ_NEXTTOPLAYER;
	
	public const int TURN_ON_PLAYER_SHIELD = (int)eEvent.TURN_ON_ENDING_SHIELD;
	
	public const int TURN_OFF_PLAYER_SHIELD = (int)eEvent.TURN_OFF_ENDING_SHIELD;
	
	public const int ACTIVATE_SIGN_GAME = (int)eEvent.CREATEACCOUNT;
	
	public const int SET_LOG_TEXT_MAP = (int)eEvent.LOG_NAMEMAP;
	
	public const int NEUTRAL_DEATH = (int)eEvent.ANIMATIONDEATH;
	
	public const int NEUTRAL_TELEPORT_APPEAR = (int)eEvent.ENTITY_TELEPFX;
	
	// No eEvent counterpart; QuestSystem does nothing for these.
	public const int NEUTRAL_GO_TO_ENTITY_OLD = 100;
	
	/// <summary>
	/// Each of these holds its own number in sequence, so no two names share a code. A new name
	/// without an eEvent counterpart takes the next free number, 111.
	/// </summary>
	public const int NEUTRAL_GO_TO_ORIGIN = 101;
	
	public const int NEUTRAL_TURN_BACK = 102;
	
	public const int LAST_SPAWN_SIGNAL_START = 103;
	
	public const int LAST_SPAWN_SIGNAL_CONTINUE = 104;
	
	public const int LAST_SPAWN_KILLABLE_CHANGE = 105;
	
	public const int NEUTRAL_ELIMINATE = 106;
	
	public const int BATTLE_MUSIC = 107;
	
	public const int EXIT_BATTLE_MUSIC = 108;
	
	public const int RESPAWN_COMPANIONS = 109;
	
	public const int BOSS_SPAWN = 110;
}
