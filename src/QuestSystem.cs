/*
 * Runs the quest scripts as a single live component, stored in the static QS. It answers their
 * condition checks and carries out their events, each passed as an int array whose first element
 * picks the case. Start builds the scene-name table and empty containers. Update does nothing
 * until changeLevel sets startedFirstTime and needStart. While needStart is set, Update waits for
 * the entity manager, the generator (or a town map) and the UI root, then runs realStartLevel
 * once, which places portals and the player. After that, every frame ticks each QuestScript in
 * scripts. Entities are found through tags registered by reportEntityTag, and portals are kept as
 * PortalData lists in activePortals[mapType][mapId]. Quest progress is saved and restored through
 * getSaveQuestData and setSaveQuestData.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class QuestSystem : IScriptable 
{
	/// <summary>
	/// Current map category. It is matched by ON_MAP_TYPE, tested by isTown, used to pick the
	/// portal list in spawnPortals and copied by SPAWN_REVERSE_PORTAL. It starts at -1, but
	/// eraseStatics resets it to 0.
	/// </summary>
	[NonSerialized]
	public static int mapType = -1; 
	[NonSerialized]
	public static int mapID = -1; 
	/// <summary>
	/// Read by the PLAYER_TALKS condition. PLAYER_TALKS_TO_ENTITY compares the entity found by tag
	/// against playerTalkingTo.
	/// </summary>
	[NonSerialized]
	public static bool playerTalking = false;
	[NonSerialized]
	public static EntityMain playerTalkingTo = null;
	/// <summary>
	/// The live instance. Start assigns it, and Awake on a newer instance destroys the old one. The
	/// static helpers below all go through QS, so calling them before Start has run dereferences
	/// null.
	/// </summary>
	[NonSerialized]
	static public QuestSystem QS;
	
	/// <summary>
	/// When set, setSaveQuestData starts the first script at DebugGuiScript.startingQuest1 instead
	/// of the saved level, then clears the flag. The second flag does the same for the second
	/// script, and it is also checked by ADD_QUEST_LVL when exactly one script exists.
	/// </summary>
	[NonSerialized]
	public static bool hackStartingQuest1 = false;
	[NonSerialized]
	public static bool hackStartingQuest2 = false;		

	/// <summary>
	/// getSceneName records the last world and level it was asked for here, before world 0 has its
	/// level replaced.
	/// </summary>
	[NonSerialized]
	public static int lastAskedScene_World = -1;
	[NonSerialized]
	public static int lastAskedScene_Level = -1;

	/// <summary>
	/// Maps the key (world &lt;&lt; 8 | level) to a scene name. Start fills it and eraseStatics
	/// sets it to null.
	/// </summary>
	[NonSerialized]
	public static Hashtable scenesNames = null;
	/// <summary>
	/// Level used for every world 0 scene lookup: 0 selects "Village" and 1 selects
	/// "Village_broken". It is set by setSaveQuestData from the starting quest and by the
	/// PICK_SCENE_ID event.
	/// </summary>
	[NonSerialized]
	static private int destroyVillage = 0;
	
	[NonSerialized]
	public static PortalData portalDataRef = null;
	[NonSerialized]
	public static PortalData backToThePortalDataRef = null;
	
	///Tutorial
	[NonSerialized]
	public static bool tutorialActive = true;
	[NonSerialized]
	public static bool comingFromToonSelect = false;
	/// <summary>
	/// The tutorialTip flags record that tutorial ids 1 to 8 were handled. START_TUTORIAL sets them
	/// and tutorialTodo reads them, while tutorialActive gates all eight.
	/// </summary>
	[NonSerialized]
	public static bool tutorialTipWelcome = false;
	[NonSerialized]
	public static bool tutorialTipTalk = false;
	[NonSerialized]
	public static bool tutorialTipQuestlog = false;
	[NonSerialized]
	public static bool tutorialTipCombat = false;
	[NonSerialized]
	public static bool tutorialTipHit = false;
	[NonSerialized]
	public static bool tutorialTipItem = false;
	[NonSerialized]
	public static bool tutorialTipQuickbar = false;
	[NonSerialized]
	public static bool tutorialTipLevelup = false;	
	/// <summary>
	/// The first* flags are read by the FIRST_COMBAT through FIRST_LEVELUP conditions. This class
	/// only ever clears them; eraseStatics sets them to false.
	/// </summary>
	[NonSerialized]
	public static bool firstCombat = false;
	[NonSerialized]
	public static bool firstHit = false;
	[NonSerialized]
	public static bool firstItem = false;
	[NonSerialized]
	public static bool firstQuickbar = false;
	[NonSerialized]
	public static bool firstLevelup = false;

	
	/// <summary>
	/// Keeps Update idle until the first changeLevel call.
	/// </summary>
	private bool startedFirstTime = false;
	
	//scene dependencies
	
	private QuestScript mainQuest; 
	
	/// <summary>
	/// Holds the quest log entries shown on the HUD, keyed by quest id through getQuestLog. It is
	/// created in Start.
	/// </summary>
	private QuestLoguer questLogs = null;
	/// <summary>
	/// Dirty flag for the HUD. Log-changing events and countKill set it; the HUD reads it through
	/// questLogsHasChanged and clears it with questLogsUpdated.
	/// </summary>
	public bool questLogsChanged = false;
	
	public Color dialogueTextColor = new Color(0.875f,0.875f,0.875f);
	
	public Color barNameColor = new Color(0.25f ,1f,0.25f);
	public Color lordGraytailNameColor = new Color(0.375f,0.375f,1f);
	public Color phillNameColor = new Color(1f,0f,1f);
	public Color emmettBNameColor = new Color(1f,0f,1f);
	public Color blackDeathNameColor = new Color(1f,1f,0f);
	public Color sirBickleNameColor = new Color(1f,1f,0f);
	public Color wizzaNameColor = new Color(1f,1f,0f);
	public Color angieNameColor = new Color(1f,0.5f,0f);
	public Color maxNameColor = new Color(1f,1f,1f);
	public Color charlesNameColor = new Color(0.375f,0.375f,1f);
	public Color sirBuckNameColor = new Color(0.375f,0.375f,1f);
	public Color townConstableNameColor = new Color(0.375f,0.375f,1f);
	public Color sirGuyNameColor = new Color(0.375f,0.375f,1f);
	public Color gretchenNameColor = new Color(0.375f,0.375f,1f);
	public Color natalieNameColor = new Color(0.375f,0.375f,1f);
	public Color brandonNameColor = new Color(0.375f,0.375f,1f);
	public Color liamNameColor = new Color(0.375f,0.375f,1f);
	

	//MULTI-LANGUAGE
	public QuestString[] texts;
	/// <summary>
	/// Both log text tables are indexed as [scriptNumber].texts[a].texts[b], and the result is
	/// passed through TextManager.Get().Text before display.
	/// </summary>
	public QuestString[] logtexts;
	public QuestString[] logtextsMaps;
	/// <summary>
	/// START_TUTORIAL shows tutorials[tId - 1], so tutorial id 1 uses element 0.
	/// </summary>
	public Texture[] tutorials;
	//////
	
	public EntityMain[] entities;
	
	public float charsPerSecond = 30;
	public float baseTextDelay = 1.5f;
	
	/// <summary>
	/// Instantiated once by realStartLevel when questDialog is still null, then attached to
	/// UGUI.root and hidden.
	/// </summary>
	public GameObject questDialogPrefab;
	public UToolTip questDialog;
	
	/// <summary>
	/// Indexed by sign id in NEUTRAL_ACTIVATE_SIGN and LAST_SPAWN_ACTIVATE_SIGN; the same id is
	/// also passed to turnOnSign.
	/// </summary>
	public SignPrefab[] signPrefab;
	
	/// <summary>
	/// Set by changeLevel and cleared first thing in realStartLevel. While it is true, Update polls
	/// level readiness instead of ticking scripts.
	/// </summary>
	private bool needStart = false;
	/// <summary>
	/// Maps entityTag to EntityMain. reportEntityTag fills it, and resetLevel replaces it with an
	/// empty table, so tags do not carry over between levels.
	/// </summary>
	private Hashtable entityTags;
	
	/// <summary>
	/// Two-level table: map type to (map id to Array of PortalData). SPAWN_PORTAL adds entries,
	/// CLEAR_PORTAL removes them, and spawnPortals reads only the entry for the current mapType and
	/// mapID.
	/// </summary>
	public Hashtable activePortals;
	/// <summary>
	/// PortalData entries instantiated in the current level. resetSpawnedPortals clears their
	/// spawned flags so that spawnPortals recreates them after a level change.
	/// </summary>
	private Array spawnedPortals = null;
	
	/// <summary>
	/// Pending player placement stored by setPlayerSpawn and consumed once by realStartLevel. A
	/// positive playerToTag is tried first, then the room, then the x/z coordinates.
	/// </summary>
	private bool playerNeedTelep = false;
	private eRoomType playerToRoomId = eRoomType.NONE_ROOM;
	private float playerToX;
	private float playerToZ;
	private int playerToTag;
	
	[NonSerialized]
	public static bool hack_expansion_2 = false;
	
	/// <summary>
	/// Running QuestScript objects. A script's index here is the scriptNumber passed back into
	/// onScriptCondition and onScriptEvent, and the same index selects its text tables. New scripts
	/// are only appended.
	/// </summary>
	public Array scripts;
	/// <summary>
	/// Index of the script whose callback is being handled. The text lookups and DialogData entries
	/// use it.
	/// </summary>
	private int curScript;
	/// <summary>
	/// Every GameObject here has Initialize called on its CompanionController when a level really
	/// starts.
	/// </summary>
	public Array companions;
	
	/// <summary>
	/// The SET_FIRST_PORTAL_POSITION event sets this flag and stores its coordinates, scaled from
	/// tenths, in the two fields below.
	/// </summary>
	[NonSerialized]
	public static bool SpawnQuestPortal_FixNextPosition;
	[NonSerialized]
	public static float SpawnQuestPortal_X;
	[NonSerialized]
	public static float SpawnQuestPortal_Z;
	/// <summary>
	/// When true, IS_SIGNED_PLAYER passes even for a guest player. ACTIVATE_SIGN_GAME clears it.
	/// </summary>
	[NonSerialized]
	public static bool dontwanttosignin;
	
	/// <summary>
	/// Map types 0 and 6 count as towns. Update uses this to start a level without waiting for
	/// Generator.generated.
	/// </summary>
	public static bool isTown() {
		return mapType == 0 ||
			mapType == 6;
	}
	
	/// <summary>
	/// Keeps a single instance. A previous QS is disabled, deactivated and destroyed, and all
	/// statics are reset. QS stays null until this instance's Start runs.
	/// </summary>
	public virtual void Awake(){
		if (QS != null) {
			QS.enabled = false; 
			QS.gameObject.active = false;
			GameObject.Destroy(QS.gameObject);
			eraseStatics();
		}
	}
	
	/// <summary>
	/// Creates fresh containers every time, so scripts, portals and tags from an earlier instance
	/// are not kept. setSaveQuestData must run after this, because it pushes into scripts.
	/// </summary>
	public virtual void Start (){
		QuestSystem.QS = this;
		questLogs = new QuestLoguer();
		companions = new Array();
		scenesNames = new Hashtable();
		scripts = new Array();
		entityTags = new Hashtable();
		activePortals = new Hashtable();
		spawnedPortals = new Array();
		playerNeedTelep = false;
		playerToRoomId = eRoomType.NONE_ROOM;
		needStart = false;
		

		// The key is world * 256 + level, the same value getSceneName builds as world << 8 |
		// level. For example 0|1 = 1 gives "Village_broken" and 1*256+3 = 259 gives
		// "DungeonCrypt". The dungeon worlds 1 to 5 map levels 1 to 10 to a single scene each.
		scenesNames [ 0      |0] = "Village";
		scenesNames [ 0      |1] = "Village_broken"; 
		scenesNames [1*256+1] = "DungeonCrypt";
		scenesNames [1*256+2] = "DungeonCrypt";
		scenesNames [1*256+3] = "DungeonCrypt";
		scenesNames [1*256+4] = "DungeonCrypt";
		scenesNames [1*256+5] = "DungeonCrypt";
		scenesNames [1*256+6] = "DungeonCrypt";
		scenesNames [1*256+7] = "DungeonCrypt";
		scenesNames [1*256+8] = "DungeonCrypt";
		scenesNames [1*256+9] = "DungeonCrypt";
		scenesNames [1*256+10] = "DungeonCrypt";
		scenesNames [2*256+1] = "DungeonLava";
		scenesNames [2*256+2] = "DungeonLava";
		scenesNames [2*256+3] = "DungeonLava";
		scenesNames [2*256+4] = "DungeonLava";
		scenesNames [2*256+5] = "DungeonLava";
		scenesNames [2*256+6] = "DungeonLava";
		scenesNames [2*256+7] = "DungeonLava";
		scenesNames [2*256+8] = "DungeonLava";
		scenesNames [2*256+9] = "DungeonLava";
		scenesNames [2*256+10] = "DungeonLava";
		scenesNames [3*256+1] = "DungeonIce";
		scenesNames [3*256+2] = "DungeonIce";
		scenesNames [3*256+3] = "DungeonIce";
		scenesNames [3*256+4] = "DungeonIce";
		scenesNames [3*256+5] = "DungeonIce";
		scenesNames [3*256+6] = "DungeonIce";
		scenesNames [3*256+7] = "DungeonIce";
		scenesNames [3*256+8] = "DungeonIce";
		scenesNames [3*256+9] = "DungeonIce";
		scenesNames [3*256+10] = "DungeonIce";
		scenesNames [4*256+1] = "DungeonSwamp";
		scenesNames [4*256+2] = "DungeonSwamp";
		scenesNames [4*256+3] = "DungeonSwamp";
		scenesNames [4*256+4] = "DungeonSwamp";
		scenesNames [4*256+5] = "DungeonSwamp";
		scenesNames [4*256+6] = "DungeonSwamp";
		scenesNames [4*256+7] = "DungeonSwamp";
		scenesNames [4*256+8] = "DungeonSwamp";
		scenesNames [4*256+9] = "DungeonSwamp";
		scenesNames [4*256+10] = "DungeonSwamp";
		scenesNames [5*256+1] = "DungeonScoville";
		scenesNames [5*256+2] = "DungeonScoville";
		scenesNames [5*256+3] = "DungeonScoville";
		scenesNames [5*256+4] = "DungeonScoville";
		scenesNames [5*256+5] = "DungeonScoville";
		scenesNames [5*256+6] = "DungeonScoville";
		scenesNames [5*256+7] = "DungeonScoville";
		scenesNames [5*256+8] = "DungeonScoville";
		scenesNames [5*256+9] = "DungeonScoville";
		scenesNames [5*256+10] = "DungeonScoville";
		
		// Newport has only level 0. getSceneName(6, 0) looks up key 1536.
		scenesNames [6*256+0] = "Newport";
		
		
	}
		
	public static int GetDestroyVillage(){
		return destroyVillage;	
	}
	
	/// <summary>
	/// The two branches never run in the same frame: level start is polled until it succeeds, and
	/// only afterwards are the scripts ticked each frame.
	/// </summary>
	public virtual void Update () {
		if (startedFirstTime)
			if (needStart) {
				// All three checks must pass in the same frame. Dungeons additionally wait for
				// Generator.generated, while towns skip that test.
				if (EntityManager.getManager())
				if (Generator.generated || isTown())
				if (UGUI.root)
					realStartLevel();
			} else {
				// Scripts pushed during this loop, for example by ADD_QUEST_LVL, are reached in
				// the same pass, because scripts.length is re-read on every iteration.
				for(var i = 0 ; i < scripts.length ; i++) {
					(scripts[i] as QuestScript).update();
				}
			}
	}
		
	public static QuestSystem getQuestSystem(){
		return QS;
	}
	
	/// <summary>
	/// Clears the shared static state so the next instance starts clean. The hackStartingQuest
	/// flags, comingFromToonSelect, dontwanttosignin and the portal-position statics are not
	/// touched here.
	/// </summary>
	public static void eraseStatics(){
		mapType = 0;
		mapID = -1;
		playerTalking = false;
		playerTalkingTo = null;
		QS = null;
		scenesNames = null;
		destroyVillage = 0;
		portalDataRef = null;
		backToThePortalDataRef = null;

		lastAskedScene_World = -1;
		lastAskedScene_Level = -1;
		tutorialActive = true;
		tutorialTipWelcome = false;
		tutorialTipTalk = false;
		tutorialTipQuestlog = false;
		tutorialTipCombat = false;
		tutorialTipHit = false;
		tutorialTipItem = false;
		tutorialTipQuickbar = false;
		tutorialTipLevelup = false;	
		firstCombat = false;
		firstHit = false;
		firstItem = false;
		firstQuickbar = false;
		firstLevelup = false;
	}
	
	
	/// <summary>
	/// Writes one record per running script in scripts order. setSaveQuestData relies on that
	/// order: index 0 and 1 get special handling there, and index 0 decides the village state.
	/// </summary>
	public static SaveQuestData[] getSaveQuestData() {
		var ret = new SaveQuestData[QS.scripts.length];
		for(var i = 0 ; i < ret.Length ; i ++) {
			ret[i] = new SaveQuestData();
			ret[i].scriptId = (QS.scripts[i] as QuestScript).scriptNumer;
			ret[i].lastQuestId = (QS.scripts[i] as QuestScript).scriptMe.getLevel();
			ret[i].lastQuestData = (QS.scripts[i] as QuestScript).scriptMe.getVars();
			// getKillsSaveData goes through RuntimeServices.Coerce to become an int[] for the save
			// record.
			ret[i].lastQuestKillData = (int[])RuntimeServices.Coerce((QS.scripts[i] as QuestScript).getKillsSaveData(), typeof(int[]));
		}
		return ret;
	}
	
	/// <summary>
	/// Rebuilds scripts from saved records. It expects Start to have created QS and an empty
	/// scripts array; records are appended, not merged.
	/// </summary>
	public static void setSaveQuestData(SaveQuestData[] sd) {
		destroyVillage = 0;
		// With no save data this is a new game: only the main script (number 0) is created,
		// starting at level 0 unless the debug starting quest is forced.
		if(sd.Length == 0) {
			var scriptQuestStarting = hackStartingQuest1 ? DebugGuiScript.startingQuest1 : 0;
			QS.mainQuest = new QuestScript(0 , scriptQuestStarting);
			QS.scripts.Push(QS.mainQuest);
			// Starting levels 3 to 6 of the main quest select the broken village. For example,
			// level 4 sets destroyVillage to 1 and level 7 leaves it at 0.
			if (scriptQuestStarting > 2 && scriptQuestStarting < 7)
				destroyVillage = 1;
		}
		else {
			for(var i = 0 ; i < sd.Length ; i ++ ){
				QuestScript script = null;
				// Only the first two saved scripts can be overridden by the debug starting levels,
				// and each flag is cleared after use so the override applies once.
				if (i == 0)
				{
					script = new QuestScript(sd[i].scriptId , hackStartingQuest1 ? DebugGuiScript.startingQuest1 : sd[i].lastQuestId);
					hackStartingQuest1 = false;
				}
				else if (i == 1)
				{
					script = new QuestScript(sd[i].scriptId , hackStartingQuest2 ? DebugGuiScript.startingQuest2 : sd[i].lastQuestId);
					hackStartingQuest2 = false;
				}
				else
					script = new QuestScript(sd[i].scriptId , sd[i].lastQuestId);
					
				QS.scripts.Push(script);
				// Saved variables and kill data are restored after the script is constructed at
				// its saved level, so they replace whatever the constructor set up.
				script.scriptMe.setVars(sd[i].lastQuestData) ;
				script.setKillsSaveData(sd[i].lastQuestKillData);
				// The script numbered 0 becomes mainQuest, wherever it appears in the saved list.
				if(sd[i].scriptId == 0)
					QS.mainQuest= script;
				// Only the first record decides the village state, using the level the script
				// actually started at, which may be the debug override.
				if (i == 0 && script.startingQuest > 2 && script.startingQuest < 7)
					destroyVillage = 1;
			}
		}
		// A negative type skips counting, so this call only refreshes the kill totals of the quest
		// logs from the restored scripts and marks the logs changed.
		QS.countKill(-1, 0, 0);
	}
	
	//HUD usage
	public static QuestLogData[] getQuestLogs() {
		// Each of these HUD helpers dereferences QS without a null check.
		return QS.questLogs.getQuestLogs();
	}
	public static bool questLogsHasChanged() { 
		return QS.questLogsChanged; 
	} 
	public static void questLogsUpdated() { 
		QS.questLogsChanged = false; 
	}
		
	/// <summary>
	/// These three helpers queue a portal in the quest log, then immediately run spawnPortals with
	/// no script, so every script's lastSpawnEntity is updated if a portal appears.
	/// </summary>
	public static void spawnPortal(int questId) {
		QS.questLogs.spawnPortal(questId);
		QS.spawnPortals(null);
	}
	
	public static void spawnPortalSPECIFIC(int mapType) {		
		QS.questLogs.spawnPortalSPECIFIC(mapType);
		QS.spawnPortals(null);
	}
	
	public static void spawnTownPortal(bool newport){
		QS.questLogs.spawnTownPortal(newport);
		QS.spawnPortals(null);
	}
	
	
	/// <summary>
	/// World 0 ignores the level argument and uses destroyVillage instead. For example (2, 4)
	/// builds key 516, giving "DungeonLava". A key missing from the table makes the Hashtable
	/// return null, which the as cast keeps as null.
	/// </summary>
	public static String getSceneName(int world, int level) {
		lastAskedScene_World = world;
		lastAskedScene_Level = level;
		if(world == 0)
			level = destroyVillage;
		var sceneName = scenesNames[world << 8 | level] as String;
		return sceneName;
	}

	public override bool onScriptCondition(int[] @params ,int scriptNumber) {
		curScript = scriptNumber;
		var s = scripts[curScript] as QuestScript;
		var ret = false;
		switch (@params[0]) {
			case QConditions.ON_MAP_TYPE :
				// Both the map type and the map id must match the current ones.
				ret = ((mapType == @params[1]) && (mapID == @params[2]));
				break;
			case QConditions.PLAYER_TALKS:
				ret = playerTalking;
				break;
			case QConditions.PLAYER_TALKS_TO_ENTITY :
				var ent = getEntityByTag(@params[1]);
				// False when no entity has that tag, because ent converts to false.
				ret = (ent && ent == playerTalkingTo);
				break;
			case QConditions.ENTITY_IS_STATE :
				ret=checkEntityState(getEntityByTag(@params[1]) , (eEntityState)@params[2]);
				break;
			case QConditions.ON_KILL_COUNT :
				// @params[1] is always the threshold. Four elements sum the counts for type
				// @params[2] and subtype @params[3] over all sub-subtypes. Five or more elements
				// compare only the count stored for sub-subtype @params[4]. killCountSpecific is
				// nested as type to subtype to sub-subtype to int.
				if (@params.Length == 2) 
					ret = s.killCount >= @params[1];
				else if (@params.Length == 3)
					ret = s.killCount >= @params[1];
				else if (@params.Length == 4) {
					// A missing type or subtype leaves ret false rather than throwing.
					if (s.killCountSpecific.ContainsKey(@params[2]) && (s.killCountSpecific[@params[2]] as Hashtable).ContainsKey(@params[3])) {
						var sum = 0;
						foreach (DictionaryEntry entry in (s.killCountSpecific[@params[2]] as Hashtable)[@params[3]] as Hashtable) sum += (int)entry.Value;
						ret = sum >= @params[1];
					}
				} else
					ret = s.killCountSpecific.ContainsKey(@params[2]) && (s.killCountSpecific[@params[2]] as Hashtable).ContainsKey(@params[3]) && ((s.killCountSpecific[@params[2]] as Hashtable)[@params[3]] as Hashtable).ContainsKey(@params[4]) && ((int)((s.killCountSpecific[@params[2]] as Hashtable)[@params[3]] as Hashtable)[@params[4]] >= @params[1]);
				break;
			case QConditions.ON_PICKED_ITEM :
				// The item check also receives the script's itemsLog, which START_ITEMS sets and
				// END_OF_QUESTLINE clears.
				if (@params.Length == 2)
					ret = PlayerInventory.getInventory().hasItem(@params[1], s.itemsLog);
				else
					ret = PlayerInventory.getInventory().hasItem(@params[1], @params[2], s.itemsLog);
				break;
			case QConditions.ON_USED_ITEM :
				var key = @params[1];
				// Checks the flag stored for item key @params[1]. A missing script, table or key
				// counts as not used.
				ret = s != null && s.itemUsed != null && s.itemUsed.ContainsKey(key) && (bool)s.itemUsed[key];
				break;
			case QConditions.IS_NEAR_OF :
				var dist = @params[1];
				var entityATag = @params[2];
				var entityBTag = @params[3];
				var entityA = getEntityByTag(entityATag);
				var entityB = getEntityByTag(entityBTag);
				var v = entityA.transform.position - entityB.transform.position;
				// Both entities must be within 5 units vertically, and their horizontal squared
				// distance must be below dist squared. For example dist 3 and offsets x=2, z=1
				// give 5 < 9, which is true. Either tag resolving to null throws here.
				ret = Mathf.Abs(v.y) < 5 && (v.x * v.x) + (v.z * v.z) < (dist * dist);
				break;
			case QConditions.ON_LEVEL_UP :
				ret = s.lvlUpsCount >= @params[1];
				break;
			case QConditions.ON_DEAD_COUNT :
				ret =  s.deadCount >= @params[1];
				break;
			case QConditions.IS_ENTITY_CATEGORY :
				var character = getEntityByTag(@params[1]);
				// Three elements compare the type, four add the subtype, and more also compare the
				// sub-subtype.
				if (@params.Length == 3)
					ret = character.entityType == @params[2];
				else if (@params.Length == 4)
					ret = character.entityType == @params[2] && character.entitySubType == @params[3];
				else
					ret = character.entityType == @params[2] && character.entitySubType == @params[3] && character.entitySubSubType == @params[4];
				break;
			case QConditions.IS_NOT_DIALOG_UP:
				// Passes only when the dialog object is hidden and this script has no dialogs
				// queued.
				ret = !questDialog.gameObject.active	&& s.dialogsToShow.length == 0;
				break;
			case QConditions.TEXT_IS_INACTIVE:
				ret = !guiRefresher.getGuiRefresher().questText.parent.gameObject.active;
				break;
			case QConditions.QUEST_IS_GREATER:
				// Strictly greater: @params[1] = 3 passes for a script that started at level 4 but
				// not at level 3.
				ret = s.startingQuest > @params[1];
				break;
			case QConditions.ENTITY_ARRIVE_DESTINATION:
				var e = getEntityByTag(@params[1]);
				ret = e.ArrivesToDestiny();
				break;
			case QConditions.PLAYER_HAS_EXPANSION:
				var player = (PlayerController.getPlayer().GetComponent(typeof(EntityMain)) as EntityMain);
				// Compares the player's entitySubType. PLAYER_HAS_HERO below compares
				// entitySubSubType instead.
				ret = player.entitySubType == @params[1];

				break;
			case QConditions.PLAYER_HAS_HERO:
				var playerMain = (PlayerController.getPlayer().GetComponent(typeof(EntityMain)) as EntityMain);
				ret = playerMain.entitySubSubType == @params[1];

				break;
			case QConditions.TUTORIAL_TODO:
				var tutoId = @params[1];
				ret = tutorialTodo(tutoId);
				break;
			case QConditions.TUTORIAL_NOT_ACTIVE:
				ret = !guiRefresher.getGuiRefresher().tutorialContainer.gameObject.active;
				break;
			case QConditions.FIRST_COMBAT:
				ret = firstCombat; 
				break;
			case QConditions.FIRST_HIT:
				ret = firstHit; 
				break;
			case QConditions.FIRST_ITEM:
				{
					ret = firstItem; 
					break;
				}
			case QConditions.FIRST_QUICKBAR:
				ret = firstQuickbar; 
				break;
			case QConditions.FIRST_LEVELUP:
				ret = firstLevelup; 
				break;
			case QConditions.IS_DISTANCE_PLAYER:
				var eid = getEntityByTag(@params[1]);
				ret = false;

				if (eid)
				{
					var player_o =  (PlayerController.getPlayer().GetComponent(typeof(EntityMain)) as EntityMain).gameObject;
					if (player_o)
					{
						// @params[2] is compared directly against the squared horizontal distance,
						// so it must be given squared: 25 passes for any player within 5 units on
						// x/z. Height is ignored.
						var distanceSq = @params[2];
						var dx = eid.transform.position.x - player_o.transform.position.x;
						var dz = eid.transform.position.z - player_o.transform.position.z;

						ret = distanceSq > (dx * dx + dz * dz);
					}
				}
				break;
			case QConditions.IS_GUEST_PLAYER:
				ret = Persistenciator.IsGuestPlayer();
				break;
			case QConditions.IS_SIGNED_PLAYER:
                // A player who has chosen not to sign in counts as signed.
                ret = dontwanttosignin || !Persistenciator.IsGuestPlayer();
				break;
            case QConditions.HAS_EXPANSION_QUEST1_SIGN:
                // Only @params[1] = 1 depends on the expansion flag; any other value passes.
                ret = @params[1] != 1 || ProjectManager.Get().expansionQuest1;
				break;
			case QConditions.PLAYER_HAS_LEVEL:
				var stepObject = PlayerController.getPlayer().GetComponent( typeof(PlayerController) ) as PlayerController;
				// Passes when the player's level is at least @params[1].
				ret = stepObject && @params[1] <= stepObject.components.level;
				break;
			case QConditions.EXPANSION_QUEST2:
				// @params[1] = 0 asks for the flag to be off, and any other value asks for it to
				// be on.
				if (@params[1] == 0)
					ret =hack_expansion_2 == false;
				else
					ret =hack_expansion_2;
				break;
				
		}
		return ret;
	}
	
	/// <summary>
	/// Ids 1 to 8 are pending while tutorials are active and their tip has not been marked. Any
	/// other id returns true.
	/// </summary>
	public virtual bool tutorialTodo(int tutoId) {
		var ret = true;
		switch(tutoId) {
			case 1:
				ret = tutorialActive && !tutorialTipWelcome;
				break;
			case 2:
				ret = tutorialActive && !tutorialTipTalk;
				break;
			case 3:
				ret = tutorialActive && !tutorialTipQuestlog;
				break;
			case 4:
				ret = tutorialActive && !tutorialTipCombat;
				break;
			case 5:
				ret = tutorialActive && !tutorialTipHit;
				break;
			case 6:
				ret = tutorialActive && !tutorialTipItem;
				break;
			case 7:
				ret = tutorialActive && !tutorialTipQuickbar;
				break;
			case 8:
				ret = tutorialActive && !tutorialTipLevelup;
				break;
		}
		return ret;
	}
	
	public override void onScriptEvent(int[] @params ,int scriptNumber) {
		curScript = scriptNumber;
		var s = scripts[curScript] as QuestScript;
		switch (@params[0]) {
			// @params[1] indexes entities, and 255 means the player itself, which is moved rather
			// than copied. @params[2..4] are x, y and z in tenths, so 125 becomes 12.5.
			case QEvents.SPAWN_ENTITY:
				var t = @params[1];
				GameObject e; 
				if (t == 255)
					e = PlayerController.getPlayer();
				else
					e = entities[t].gameObject;
				
				var position = new Vector3(@params[2]/10f , @params[3]/10f , @params[4]/10f);
				// On map type 6, or for entity 79, any non-zero target has its height forced to
				// -1.
				if ((mapType == 6 || t == 79) && position != Vector3.zero)
					position.y = -1;
				
				var positionFix = e.GetComponent(typeof(EntityPositionFix)) as EntityPositionFix;
				if (positionFix)
					positionFix.needFix = true;
				
				// An all-zero position moves or spawns nothing, and lastSpawnEntity keeps its
				// previous value.
				if (position != Vector3.zero) {
					if (t == 255) {
						s.lastSpawnEntity = e;
						s.lastSpawnEntity.transform.position = position;
						CompanionManager.respawnCompanions();
					}
					else {
						s.lastSpawnEntity = GameObject.Instantiate(e, position, Quaternion.identity) as GameObject;
						s.lastSpawnEntity.transform.parent = EntityManager.getManager().gameObject.transform;
						
						// Copies face PORTAL_ROTATION (157 degrees) plus the yaw of the entity
						// manager they are parented to. Only the y angle is replaced.
						var y = PORTAL_ROTATION + s.lastSpawnEntity.transform.parent.rotation.eulerAngles.y;
						var r = s.lastSpawnEntity.transform.rotation;
						var vaux = r.eulerAngles;
						vaux.y = y;
						r.eulerAngles = vaux;
						s.lastSpawnEntity.transform.rotation = r;
					}
				}
				break;
			case QEvents.SPAWN_ENTITY_ROOM:
				// Resolves the entity the same way (255 is the player) and places it in the first
				// or last room through spawnEntityOnRoom.
				t = @params[1];
				if (t == 255)
					spawnEntityOnRoom(s , PlayerController.getPlayer() , (eRoomType)@params[2]);
				else
					spawnEntityOnRoom(s , entities[t].gameObject , (eRoomType)@params[2]);
				break;
			case QEvents.CHANGE_PROPERTY:
				// Drops the event selector so setEntityProperty sees the property kind at index 0.
				// For example [CHANGE_PROPERTY, 1, 42] becomes [1, 42], which retags the last
				// spawned entity as 42.
				var paramsAux = new int[@params.Length - 1];
				for(var i = 1 ; i < @params.Length ; i++)
					paramsAux[i-1] = @params[i];
				setEntityProperty(s.lastSpawnEntity.GetComponent(typeof(EntityMain)) as EntityMain , paramsAux);
				break;
			
			case QEvents.ROLLBACK_CURRENT_TRIGGER:
				// Packs the current script step and trigger into one int. Script step 2 with
				// trigger 5 gives 2*256+5 = 517.
				s.resetTriggerList.Push (s.scriptMe.script_current << 8 | s.scriptMe.currentTrigger);
				break;
			case QEvents.SHOW_QUEST_TEXT:
				// Text is looked up per script, as
				// texts[curScript].texts[@params[1]].texts[@params[2]], and localized before it is
				// shown.
				guiRefresher.showQuestText(TextManager.Get().Text(texts[curScript].texts[@params[1]].texts[@params[2]]));
				break;
			case QEvents.SPAWN_ENTITY_BESIDE:
				// Tag 0, or a tag with no registered entity, spawns nothing. Otherwise the entity
				// is placed at the guide's position shifted -1 on x, +0.1 on y and +1 on z, then
				// adjusted by AreaScript.getLocation.
				var tag = @params[2];
				EntityMain entityGuide = null;
				if (tag != 0)
				{
					entityGuide = getEntityByTag(tag);
					if (entityGuide)
					{
						t = @params[1];
						if (t == 255)
							e = PlayerController.getPlayer();
						else
							e = entities[t].gameObject;
						
						if (t == 255)
							s.lastSpawnEntity = e;
						else {
							s.lastSpawnEntity = GameObject.Instantiate(e) as GameObject;
							s.lastSpawnEntity.transform.parent = EntityManager.getManager().gameObject.transform;
						}
						position = new Vector3(entityGuide.transform.position.x - 1 , entityGuide.transform.position.y + 0.1f, entityGuide.transform.position.z + 1);
						position = AreaScript.getLocation(s.lastSpawnEntity , position);
						s.lastSpawnEntity.transform.position = position;
						
						if (t != 255)
						{
							// The rotation falls back to 0 when the copy has no parent.
							var y = PORTAL_ROTATION + (!s.lastSpawnEntity.transform.parent ? 0 :s.lastSpawnEntity.transform.parent.rotation.eulerAngles.y);
							var r = s.lastSpawnEntity.transform.rotation;
							var vaux = r.eulerAngles;
							vaux.y = y;
							r.eulerAngles = vaux;
							s.lastSpawnEntity.transform.rotation = r;
						}
						else
							CompanionManager.respawnCompanions();
						// The fix flag is set on e, the prefab or the player, and not on the
						// instantiated copy.
						var fix = e.GetComponent(typeof(EntityPositionFix)) as EntityPositionFix;
						if (fix != null) fix.needFix = true;
					}
				}
				break;
			// @params[2], when present, is passed on to lookAt as its extra argument. Tag 0 or an
			// unknown tag does nothing.
			case QEvents.LOOK_AT_ENTITY:
				{
					tag = @params[1];
					entityGuide = null;
					if (tag != 0)
					{
						entityGuide = getEntityByTag(tag);
						if (entityGuide)
						{
							var c = (PlayerController.getPlayer().GetComponentInChildren(typeof(CameraController)) as CameraController);
							if (@params.Length > 2)
								c.lookAt(entityGuide.transform.position , @params[2]);
							else
								c.lookAt(entityGuide.transform.position);
						}
					}
					break;
				}
			case QEvents.LOOK_AT:
			{
				var c = (PlayerController.getPlayer().GetComponentInChildren(typeof(CameraController)) as CameraController);
				// Nothing happens when no entity has been spawned yet for this script.
				if (s.lastSpawnEntity)
		              if (@params.Length > 1)
						  c.lookAt(s.lastSpawnEntity.transform.position , @params[1]);
		              else
                		  c.lookAt(s.lastSpawnEntity.transform.position);
				break;
			}
			case QEvents.END_LOOK_AT_ENTITY:
				{
					var c = (PlayerController.getPlayer().GetComponentInChildren(typeof(CameraController)) as CameraController);
					// Hands the camera back from scripted look-at control.
					c.endScript();
					break;
				}
			case QEvents.RESET_KILL_COUNT:
				// Clears both the plain count and the per-type table, so ON_KILL_COUNT thresholds
				// start from zero again.
				s.killCount = 0;
				s.killCountSpecific = new Hashtable();
				break;
			// Queues a dialog with the speaker found by tag, or a null speaker when the tag is
			// unknown. If the left mouse button is held and this is the only queued dialog, the
			// same entry is queued a second time.
			case QEvents.DIALOG_UP:
				var speaker = getEntityByTag(@params[1]);
				s.dialogsToShow.Push(new DialogData(curScript, @params[2], @params[3], speaker != null ? speaker.gameObject : null));
				if (Input.GetKey (KeyCode.Mouse0) && s.dialogsToShow.length == 1)
					s.dialogsToShow.Push(new DialogData(curScript, @params[2], @params[3], speaker != null ? speaker.gameObject : null));
				break;
			case QEvents.CHANGE_DIALOG_SPEAKER_TO_LAST_SPAWNED:
				s.dialogsToShow.Push(new DialogData(curScript, @params[1], @params[2], s.lastSpawnEntity));
				if (Input.GetKey (KeyCode.Mouse0) && s.dialogsToShow.length == 1)
					s.dialogsToShow.Push(new DialogData(curScript, @params[1], @params[2], s.lastSpawnEntity));
				break;
			case QEvents.SPAWN_RANDOM_ENTITY_IN_MAP:
				// @params[2] selects the room difficulty. When no room matches, nothing spawns.
				var rooms = Generator.getGenerator().getRoomsByDifficulty(@params[2]);
				if (rooms.Length != 0)
				{
					var itRoom = Utils.randomInt(0 , rooms.Length - 1);
					
					t = @params[1];
					if (t == 255)
						e = PlayerController.getPlayer();
					else
						e = entities[t].gameObject;
					
					// The player is moved rather than copied. It is parented to the entity manager
					// only while the room positions it, and is detached again afterwards.
					if (e == PlayerController.getPlayer())
					{
						s.lastSpawnEntity = e;
						s.lastSpawnEntity.transform.parent = EntityManager.getManager().transform;
						CompanionManager.respawnCompanions();
					}
					else
					{
						s.lastSpawnEntity = GameObject.Instantiate(e , new Vector3(0 , 0 , 0) , Quaternion.identity) as GameObject;
						s.lastSpawnEntity.transform.parent = EntityManager.getManager().transform;
						
						// Random-room copies face 45 degrees less than other spawns, the same
						// angle spawnEntityOnRoom uses.
						var y = PORTAL_ROTATION - 45 + (!s.lastSpawnEntity.transform.parent ? 0 :s.lastSpawnEntity.transform.parent.rotation.eulerAngles.y);
						var r = s.lastSpawnEntity.transform.rotation;
						var vaux = r.eulerAngles;
						vaux.y = y;
						r.eulerAngles = vaux;
						s.lastSpawnEntity.transform.rotation = r;
					}
					
					rooms[itRoom].positionEntity(s.lastSpawnEntity);
					if (e == PlayerController.getPlayer()) s.lastSpawnEntity.transform.parent = null;
				}
				break;
			case QEvents.CLEAR_ITEM_USE:
				s.itemUsed.Clear();
				break;
			// Rolls @params[3] copies of drop group @params[2], filtered by the player's hero and
			// attribute type. Resulting items that have an ItemBehaviour are placed at the player
			// and activated, and then @params[1] gold is given.
			case QEvents.ADD_DROP_GROUP:
				var gold = @params[1];
				var ant = @params[2];
				var cantGroups = @params[3];
				var dropGroups = new DropGroupIdData[cantGroups];
				for (var i = 0 ; i < cantGroups ; i++)
				{
					dropGroups[i] = new DropGroupIdData(ant , 100);
				}
				
				var itemsAux = DropSystemScript.getDropSystem().getItems(dropGroups , null , (PlayerController.getPlayer().GetComponent(typeof(EntityMain)) as EntityMain).entitySubSubType , (PlayerController.getPlayer().GetComponent(typeof(PlayerController)) as PlayerController).components.mainAttributesType);
				foreach(var item in itemsAux)
					if (item .GetComponent(typeof(ItemBehaviour)))
					{
						item.transform.position = PlayerController.getPlayer().transform.position;
				      	item.active = true;
					}
				
				PlayerInventory.getInventory().giveGold(gold);
				break;
			case QEvents.REMOVE_ITEM:
				PlayerInventory.getInventory().removeItem(@params[1] , @params[2]);
				break;
			case QEvents.NEUTRAL_ENTITY_ADD_DROP_GROUP:
				var entity = getEntityByTag(@params[1]);
				entity.addDropGroup(@params[2]);
				break;
			case QEvents.LAST_SPAWN_ENTITY_ADD_DROP_GROUP:
				(s.lastSpawnEntity.GetComponent(typeof(EntityMain)) as EntityMain).addDropGroup(@params[1]);
				break;
			case QEvents.WAIT_FRAMES:
				// Stores a frame count in the script's waitingCounter field.
				s.waitingCounter = @params[1];
				break;
			// x and z come from @params[2] and @params[4] in tenths, and @params[3] is not read.
			// The player uses the player movement and turning calls; NPCs also store their next
			// turning angle as their origin angle.
			case QEvents.NEUTRAL_GO_TO:
				entity = getEntityByTag(@params[1]);
				var x = @params[2]/10f;
				var z = @params[4]/10f;
				if (entity.gameObject == PlayerController.getPlayer().gameObject)
				{
					entity.GotoPlacePlayer(x , z);
					entity.TurnFromPosPlayer(x , z);
				}
				else
				{
					entity.NPCGoto(x , z);
					entity.TurnFromPos(x , z , false);
					entity.NPCSetOriginAngle(entity.GetTurningAngleNext());
				}
				break;
			case QEvents.NEUTRAL_GO_TO_ENTITY:
				entity = getEntityByTag(@params[1]);
				var entityToTurn = getEntityByTag(@params[2]);
				// Targets the current x/z of the second tagged entity. Nothing happens if either
				// tag is unknown.
				if (entity && entityToTurn)
				{
					x = entityToTurn.transform.position.x;
					z = entityToTurn.transform.position.z;
					if (entity.gameObject == PlayerController.getPlayer().gameObject)
					{
						entity.GotoPlacePlayer(x , z);
						entity.TurnFromPosPlayer(x , z);
					}
					else
					{
						entity.NPCGoto(x , z);
						entity.TurnFromPos(x , z , false);
						entity.NPCSetOriginAngle(entity.GetTurningAngleNext());
					}
				}
				break;
			// These selectors, and several others below with only a break, are accepted and do
			// nothing.
			case QEvents.NEUTRAL_GO_TO_ENTITY_OLD:
				break;
			case QEvents.NEUTRAL_GO_TO_ORIGIN:
				break;
			case QEvents.NEUTRAL_TURN_BACK:
				break;
			case QEvents.LAST_SPAWN_SIGNAL_START:
				break;
			case QEvents.LAST_SPAWN_SIGNAL_CONTINUE:
				break;
			case QEvents.NEUTRAL_ADD_GOLD_DROP:
				entity =getEntityByTag(@params[1]);
				entity.addGoldGroup(@params[2]);
				break;
			case QEvents.LAST_SPAWN_ADD_GOLD_DROP:
				(s.lastSpawnEntity.GetComponent(typeof(EntityMain)) as EntityMain).addGoldGroup(@params[1]);
				break;
			case QEvents.NEUTRAL_ACTIVATE_SIGN:
				entity = getEntityByTag(@params[1]);
				entity.turnOnSign(@params[2] , signPrefab[@params[2]].gameObject);
				break;
			case QEvents.LAST_SPAWN_ACTIVATE_SIGN:
				(s.lastSpawnEntity.GetComponent(typeof(EntityMain)) as EntityMain).turnOnSign(@params[1] , signPrefab[@params[1]].gameObject);
				break;
			case QEvents.NEUTRAL_DEACTIVATE_SIGN:
				entity = getEntityByTag(@params[1]);
				entity.turnOffSign(@params[2]);
				break;
			case QEvents.LAST_SPAWN_DEACTIVATE_SIGN:
				(s.lastSpawnEntity.GetComponent(typeof(EntityMain)) as EntityMain).turnOffSign(@params[1]);
				break;
			case QEvents.PAUSE_PLAYER:
				(PlayerController.getPlayer().GetComponent(typeof(PlayerController)) as PlayerController).SetControllerOn(false);
				CompanionManager.lockCompanions(true);
				break;
			case QEvents.UNPAUSE_PLAYER:
				(PlayerController.getPlayer().GetComponent(typeof(PlayerController)) as PlayerController).SetControllerOn(true);
				CompanionManager.lockCompanions(false);
				break;
			case QEvents.LAST_SPAWN_KILLABLE_CHANGE:
				break;
			// Registers portal data only; nothing is instantiated until spawnPortals runs.
			// @params[1] is the portal tag, [2] the map type and [3] the map id where it appears.
			// Five elements add a target room, six add x/z in tenths. The nested tables are
			// created when missing.
			case QEvents.SPAWN_PORTAL:
				t = @params[1];
				var et = @params[2];
				var id = @params[3];
				var toRoomId = eRoomType.NONE_ROOM;
				x = 0;
				z = 0;
				if (@params.Length == 5)
					toRoomId = (eRoomType)@params[4];
				else if (@params.Length == 6){
					x = @params[4]/10f;
					z = @params[5]/10f;
				}
				if (activePortals.ContainsKey(et)) {
					if (!(activePortals[et] as Hashtable).ContainsKey(id))
						(activePortals[et] as Hashtable)[id] = new Array();
				}
				else {
					activePortals[et] = new Hashtable();
					(activePortals[et] as Hashtable)[id] = new Array();
				}
				((activePortals[et] as Hashtable)[id] as Array).Push(new PortalData(t , et , id , toRoomId , x , z , false));
				break;
			// Changes the destination of the portal tagged @params[1] to map type @params[2], id
			// @params[3], and an optional room or x/z. An unknown tag is ignored.
			case QEvents.SET_PORTAL_DESTINATION:
				t = @params[1];
				var m = @params[2];
				id = @params[3];
				toRoomId = eRoomType.NONE_ROOM;
				x = 0;
				z = 0;
				if (@params.Length == 5)
					toRoomId = (eRoomType)@params[4];
				else if (@params.Length == 6){
					x = @params[4]/10f;
					z = @params[5]/10f;
				}
				var p = getPortalDataByTag(t);
				if (p != null)
					p.setDest(m , id , toRoomId , x , z , -1);
				break;
			// Two-way link: each portal's destination becomes the other's location, and the
			// other's tag is passed as well.
			case QEvents.LINK_PORTALS:
				var p1 = getPortalDataByTag(@params[1]);
				var p2 = getPortalDataByTag(@params[2]);
				if (p1 != null && p2 != null) {
					p1.setDest(p2.inMapType , p2.inMapId, p2.inRoomId, p2.inX, p2.inZ, @params[2]);
					p2.setDest(p1.inMapType , p1.inMapId, p1.inRoomId, p1.inX, p1.inZ, @params[1]);
				}
				break;
			// Removes only the data entry from its map list. Setting i to arr.length stops the
			// loop after the first match.
			case QEvents.CLEAR_PORTAL:
				p  = getPortalDataByTag(@params[1]);
				if (p != null) {
					var arr = (activePortals[p.inMapType] as Hashtable)[p.inMapId] as Array;
					for (var i = 0 ; i < arr.length ; i++)
					if (arr[i] == p) {
						arr.RemoveAt(i);
						i = arr.length;
					}
				}
				break;
			// Runs spawnPortals for this script. Unspawned portals of the current map are created,
			// and already spawned ones get their destinations refreshed.
			case QEvents.CLEAR_ALL_PORTAL:
				spawnPortals(s);
				break;
			case QEvents.NEUTRAL_ELIMINATE:
				break;
			
			case QEvents.LAST_SPAWN_CHANGE_PROPERTY:
				 paramsAux = new int[@params.Length - 2];
				for(var i = 2 ; i < @params.Length ; ++i)
					paramsAux[i-2] = @params[i];
				entity = getEntityByTag(@params[1]);
				setEntityProperty(entity , paramsAux);
				break;
			case QEvents.NEUTRAL_FREE_TELEPORT:
				entity = getEntityByTag(@params[1]);
				entity.gameObject.transform.parent = null;
				break;
			case QEvents.NEUTRAL_TO_PARENT_TELEPORT:
				entity = getEntityByTag(@params[1]);
				entity.gameObject.transform.parent = EntityManager.getManager().gameObject.transform;
				break;
			case QEvents.NEUTRAL_TELEPORT_DIE:
				entity = getEntityByTag(@params[1]);
				// The entity is removed from the manager before its teleport-disappear effect is
				// started.
				if (entity)
				{
					EntityManager.getManager().destroyEntity(entity);
					entity.DropTeleportDisapparition();
				}
				break;
			// @params[1] is in hundredths, so 75 sets 0.75.
			case QEvents.CHANGE_PLAYER_PERCENTAGE:
				var percentage = @params[1]/100f;
				if (percentage > 101)
					CameraController.setPercentage(CameraController.playerPercentage);
				else
					CameraController.setPercentage(percentage);

				break;
			// One-way: only the first portal takes the second's location as its destination.
			case QEvents.MODIFY_PORTAL_DESTINATION:
				p1 = getPortalDataByTag(@params[1]);
				p2 = getPortalDataByTag(@params[2]);
				if (p1 != null && p2 != null) {
					p1.setDest(p2.inMapType , p2.inMapId, p2.inRoomId, p2.inX, p2.inZ, @params[2]);
				}
				break;
			// The new script gets index scripts.length - 1, which becomes its scriptNumber. The
			// starting level is @params[2] when exactly three elements are given, and 0 otherwise.
			case QEvents.ADD_QUEST_LVL:
				var scriptQuestStarting = @params.Length != 3 ? 0 : @params[2];
				if (scripts.length == 1 && hackStartingQuest2)
					scriptQuestStarting = DebugGuiScript.startingQuest2;
				scripts.Push(new QuestScript(@params[1] , scriptQuestStarting));
				break;
			case QEvents.EXIT_QUEST:
				// Ends the current script through its own end method.
				s.end();
				break;
			
			// Each SET_LOG_* event finds or makes the log for quest id @params[1] through
			// getQuestLog, writes one field, and marks the logs changed.
			case QEvents.SET_LOG_TEXT:
				var ql = questLogs.getQuestLog(@params[1]);
				ql.name = TextManager.Get().Text(logtexts[curScript].texts[@params[2]].texts[@params[3]]);

				questLogsChanged = true;
				break;
			case QEvents.SET_LOG_DESCRIPTION:
				ql = questLogs.getQuestLog(@params[1]);
				ql.desc = TextManager.Get().Text(logtexts[curScript].texts[@params[2]].texts[@params[3]]);
				questLogsChanged = true;
				break;
			// The destination defaults to room 255 at 0/0 with tag -1. Five elements set a room,
			// six set x/z in tenths.
			case QEvents.SET_LOG_PORTAL:
				ql = questLogs.getQuestLog(@params[1]);
				ql.portal.world = @params[2];
				ql.portal.level = @params[3];
				ql.portal.toRoomId = 255;
				ql.portal.toX = 0;
				ql.portal.toZ = 0;
				ql.portal.toTag = -1;
				if (@params.Length == 5)
					ql.portal.toRoomId = @params[4];
				else if (@params.Length == 6) {
					ql.portal.toX = @params[4]/10f;
					ql.portal.toZ = @params[5]/10f;
				}
				questLogsChanged = true;
				break;
			case QEvents.SET_LOG_PORTAL_PORTALDATA: //PortalData
				ql = questLogs.getQuestLog(@params[1]);
				p = getPortalDataByTag(@params[2]);
				if (p != null) {
					ql.portal.world = p.inMapType;
					ql.portal.level = p.inMapId;
					ql.portal.toRoomId = (int)p.inRoomId;
					ql.portal.toX = p.inX;
					ql.portal.toZ = p.inZ;
					ql.portal.toTag = -1;
					questLogsChanged = true;
				}
				break;
			case QEvents.NEUTRAL_TO_SHOP:
				entity = getEntityByTag(@params[1]);
				entity.enableToShop(true);
				break;
			case QEvents.NEUTRAL_END_TO_SHOP:
				entity = getEntityByTag(@params[1]);
				entity.enableToShop(false);
				break;
			case QEvents.PICK_SCENE_ID:
				// The chosen value becomes the level used for every later world 0 scene lookup.
				destroyVillage = @params[1];
				break;
			case QEvents.END_OF_QUESTLINE: //EndOfQuestline
				// The log for quest @params[1] is ended, and this script stops passing its
				// itemsLog to item checks.
				questLogs.endQuest(@params[1]);
				s.itemsLog = null;
				questLogsChanged = true;
				break;
			case QEvents.BATTLE_MUSIC:
				break;
			case QEvents.EXIT_BATTLE_MUSIC:
				break;
			// The log keeps a reference to this script so countKill can refresh killsCount later.
			// A subtype or sub-subtype left out is stored as -1.
			case QEvents.SET_LOG_KILLS:
				ql = questLogs.getQuestLog(@params[1]);
				ql.killsScriptRef = s;
				ql.killsNeed = @params[2];
				ql.killsType = @params[3];
				if (@params.Length > 4)
					ql.killsSubType = @params[4];
				else
					ql.killsSubType = -1;
				
				if (@params.Length > 5)
					ql.killsSubSubType = @params[5];
				else
					ql.killsSubSubType = -1;
				
				ql.killsCount = s.getKillCount(ql.killsType , ql.killsSubType , ql.killsSubSubType);
				questLogsChanged = true;
				break;
			case QEvents.SAVE_WORLD:
				Persistenciator.getInstance().savePlayer();
				break;
			case QEvents.NEUTRAL_START_TALKING:
				entity = getEntityByTag(@params[1]);
				entity.NPCTalkToEntity(PlayerController.getPlayer().gameObject);
				break;
			case QEvents.NEUTRAL_STOP_TALKING:
				entity = getEntityByTag(@params[1]);
				entity.NPCStopTalking();
				break;
			// Builds a temporary log with id -1 to describe the portal and queues it, but does not
			// call spawnPortals.
			case QEvents.SPAWN_PORTAL_SPECIFIC:
				ql = new QuestLogData(-1);
				ql.portal.world = @params[1];
				ql.portal.level = @params[2];
				ql.portal.toRoomId = 255;
				ql.portal.toX = 0;
				ql.portal.toZ = 0;
				ql.portal.toTag = -1;
				if (@params.Length == 4)
					ql.portal.toRoomId = @params[3];
				else if (@params.Length == 5) {
					ql.portal.toX = @params[3]/10f;
					ql.portal.toZ = @params[4]/10f;
				}
				questLogsChanged = true;
				questLogs.spawnPortal(ql);
				break;
			case QEvents.SPAWN_PORTAL_PORTALDATA:
				p = getPortalDataByTag(@params[1]);
				if (p != null) {
					ql = new QuestLogData(-1);
					ql.portal.world = p.inMapType;
					ql.portal.level = p.inMapId;
					ql.portal.toRoomId = (int)p.inRoomId;
					ql.portal.toX = p.inX;
					ql.portal.toZ = p.inZ;
					ql.portal.toTag = -1;
					questLogs.spawnPortal(ql);
				}
				break;
			case QEvents.PLAY_QUEST_SOUND:
				// Quest sounds play only for language 0. Returning here ends the whole event.
				if (TextManager.Get().GetLanguage() != 0) return;
				EntityManager.getManager().PlaySound((SoundLibrary)@params[1]);
				break;
			case QEvents.SET_FIRST_PORTAL_POSITION:
				SpawnQuestPortal_FixNextPosition = true;
				SpawnQuestPortal_X = @params[1] / 10f;
				SpawnQuestPortal_Z = @params[2] / 10f;
			break;
			// Attaches the sound id to the first queued dialog that has none, then returns.
			case QEvents.QUEST_SOUND_LAST_DIALOG:
				if (TextManager.Get().GetLanguage() != 0) return;
				var iAux = 0;
				foreach(DialogData dialog in s.dialogsToShow)
					if (dialog.soundId < 0) {
						dialog.soundId = @params[1];
						return;
					}
					else
						iAux++;
				break;
			case QEvents.THE_DRAMA_IS_COMING:
				AudioManager.Get().playSound(SoundLibrary.CharactersApparition);
				(PlayerController.getPlayer().GetComponent(typeof(PlayerController)) as PlayerController).GetCameraScript().ShakeCamera(1.25f);
				break;
			case QEvents.FADE_OFF_MUSIC:
				// @params[1] is a fade time in milliseconds, so 1500 gives 1.5 seconds. Without it
				// the manager's default fade is used.
				if (@params.Length > 1)
					EntityManager.getManager().FadeOffMusic(@params[1] / 1000f);
				else
					EntityManager.getManager().FadeOffMusic();
				break;
			case QEvents.FADE_ON_MUSIC:
				if (@params.Length > 1)
					EntityManager.getManager().FadeOnMusic(@params[1] / 1000f);
				else
					EntityManager.getManager().FadeOnMusic();
				break;
			case QEvents.RESPAWN_COMPANIONS:
				break;
			case QEvents.NPC_CLOSE_ON:
				(getEntityByTag(@params[1]).GetComponent(typeof(NeutralBehaviour)) as NeutralBehaviour).SetState(NeutralBehaviour.NEUTRAL_STATE_CLOSE_ON);
				break;
			case QEvents.GENDER_NEUTRAL_EVENT:
				EndingManager.Get().StartCinematicTransition();
				AchievementController.GetInstance().TriggerGenderNeutral((PlayerController.getPlayer().GetComponent(typeof(EntityMain)) as EntityMain).entitySubType);
				break;
			// The tutorial is shown only if it is still pending, but its tip flag is set even when
			// it was skipped, so it cannot appear later.
			case QEvents.START_TUTORIAL:
				var tId = @params[1];
				if (tutorialTodo(tId))
					guiRefresher.showTutorial(tutorials[tId - 1]);
				switch(tId)
				{
					case 1:
						tutorialTipWelcome = true;
						break;
					case 2:
						tutorialTipTalk = true;
						break;
					case 3:
						tutorialTipQuestlog = true;
						break;
					case 4:
						tutorialTipCombat = true;
						break;
					case 5:
						tutorialTipHit = true;
						break;
					case 6:
						tutorialTipItem = true;
						break;
					case 7:
						tutorialTipQuickbar = true;
						break;
					case 8:
						tutorialTipLevelup = true;
						break;
				}
				
				break;
			case QEvents.START_ITEMS:
				// Links the log and this script to each other and restarts the item counter
				// against the target @params[2].
				ql = questLogs.getQuestLog(@params[1]);
				ql.itemsScriptRef = s;
				s.itemsLog = ql;
				ql.itemsCount = 0;
				ql.itemsNeed = @params[2];
				questLogsChanged = true;
				break;
			case QEvents.NEUTRAL_STOP_GOING:
				entity = getEntityByTag(@params[1]);
				if (entity)
					entity.StopGoto();
				break;
			case QEvents.BOSS_SPAWN:
				break;
			// SPAWN_QUEST_PORTAL sets where the quest portal appears, PORTAL_TO_DESTINATION or
			// PORTAL_TO_PORTALDATA set where it leads, and PORTAL_DO_SPAWN submits both. The first
			// ones must run before PORTAL_DO_SPAWN.
			case QEvents.SPAWN_QUEST_PORTAL:
				var world = @params[1];
				var level = @params[2];
				toRoomId = eRoomType.NONE_ROOM;
				x = 0;
				z = 0;
				if (@params.Length == 4)
					toRoomId = (eRoomType)@params[3];
				else if (@params.Length == 5){
					x = @params[3]/10f;
					z = @params[4]/10f;
				}
				s.questSpawnPortals.at.world = world;
				s.questSpawnPortals.at.level = level;
				s.questSpawnPortals.at.toRoomId = (int)toRoomId;
				s.questSpawnPortals.at.toX = x;
				s.questSpawnPortals.at.toZ = z;
				break;
			case QEvents.PORTAL_TO_DESTINATION:
				var destWorld = @params[1];
				var destLevel = @params[2];
				toRoomId = eRoomType.NONE_ROOM;
				x = 0;
				z = 0;
				if (@params.Length == 4)
					toRoomId = (eRoomType)@params[3];
				else if (@params.Length == 5){
					x = @params[3]/10f;
					z = @params[4]/10f;
				}
				s.questSpawnPortals.to.world = destWorld;
				s.questSpawnPortals.to.level = destLevel;
				s.questSpawnPortals.to.toRoomId = (int)toRoomId;
				s.questSpawnPortals.to.toX = x;
				s.questSpawnPortals.to.toZ = z;
				break;
			case QEvents.PORTAL_TO_PORTALDATA:
				var pd = @params[1];
				p = getPortalDataByTag(pd);
				if (p != null) {
					s.questSpawnPortals.to.world = p.inMapType;
					s.questSpawnPortals.to.level = p.inMapId;
					s.questSpawnPortals.to.toRoomId = (int)p.inRoomId;
					s.questSpawnPortals.to.toX = p.inX;
					s.questSpawnPortals.to.toZ = p.inZ;
					s.questSpawnPortals.to.toTag = @params[1];
				}
				break;
			case QEvents.PORTAL_DO_SPAWN:
				// Queues the script's at/to pair in the quest log, then spawns immediately on the
				// current map.
				QS.questLogs.spawnQuestPortal(s.questSpawnPortals);
				QS.spawnPortals(null);
				break;
			case QEvents.SPAWN_REVERSE_PORTAL:
				// Places the portal's appearance point on the current map, offset 0.7 units on x
				// and z from the player's position.
				var player_o = PlayerController.getPlayer();
				if (player_o)
				{
					s.questSpawnPortals.at.world = mapType;
					s.questSpawnPortals.at.level = mapID;
					s.questSpawnPortals.at.toRoomId = 255;
					s.questSpawnPortals.at.toX = player_o.transform.position.x - 0.7f;
					s.questSpawnPortals.at.toZ = player_o.transform.position.z + 0.7f;
				}
				break;
			case QEvents.TURN_ON_PLAYER_SHIELD:
				var player_r = PlayerController.getPlayer();
				if (player_r != null)
					(player_r.GetComponent(typeof(PlayerController)) as PlayerController).TurnOnEndingShield(@params.Length > 1 ? @params[1] : 0);
				break;
			case QEvents.TURN_OFF_PLAYER_SHIELD:
				var player3_r = PlayerController.getPlayer();
				if (player3_r != null)
					(player3_r.GetComponent(typeof(PlayerController)) as PlayerController).TurnOffEndingShield(@params.Length > 1 ? @params[1] : 0);
				break;
			case QEvents.ACTIVATE_SIGN_GAME:
				// Opens the sign-in panel and freezes the player and companions the same way
				// PAUSE_PLAYER does.
				dontwanttosignin = false;
				guiRefresher.getGuiRefresher().signGameContainer.enabled = true;
				(PlayerController.getPlayer().GetComponent(typeof(PlayerController)) as PlayerController).SetControllerOn(false);
				CompanionManager.lockCompanions(true);
				break;
			case QEvents.SET_LOG_TEXT_MAP: //Set Log Text Map
				ql = questLogs.getQuestLog(@params[1]);
				ql.nameMap = TextManager.Get().Text(logtextsMaps[curScript].texts[@params[2]].texts[@params[3]]);
				questLogsChanged = true;

				break;
			
			case QEvents.NEUTRAL_DEATH:
				entity = getEntityByTag(@params[1]);
				if (entity) {
					// Plays the death animation and switches the NPC's behaviour off; the entity
					// is not removed.
					entity.PlayAnim("death", false);
					entity.NPCBehaviourOff();
				}
		break;
			case QEvents.NEUTRAL_TELEPORT_APPEAR:
				entity = getEntityByTag(@params[1]);
				if (entity) {
					var neutralBehaviour = entity.GetComponent(typeof(NPCBehaviour)) as NPCBehaviour;
					if (neutralBehaviour)
						neutralBehaviour.DropTeleportApparition();
				}
				break;
		}
	}
	
	/// <summary>
	/// Scans every map's portal lists. When several entries share a tag, the last one visited wins;
	/// when none matches, null is returned.
	/// </summary>
	public virtual PortalData getPortalDataByTag(int tag) {
		PortalData ret = null;
		foreach (DictionaryEntry ht in activePortals) {
			if (ht.Value != null && ht.Value is Hashtable) {
				var arr = ht.Value as Hashtable;
				foreach (DictionaryEntry ar in arr) {
					if (ar.Value != null && ar.Value is UnityScript.Lang.Array) {
						var hasharr = ar.Value as UnityScript.Lang.Array;
						if (hasharr != null)
							foreach (PortalData p in hasharr) {
								if (p.tag == tag) {
									ret = p;
								}
							}
					}
				}
			}
		}
		
		return ret;
	}
	/// <summary>
	/// Stores a placement that realStartLevel applies to the player on the next level start.
	/// </summary>
	public virtual void setPlayerSpawn(int toRoomId , float toX , float toZ , int toTag) {
		playerToRoomId = (eRoomType)toRoomId;
		playerToX = toX; 
		playerToZ = toZ;
		playerNeedTelep = true;	
		playerToTag = toTag;
	}
	/// <summary>
	/// Marks all previously spawned portals as not spawned and empties the list, so the next
	/// spawnPortals call recreates them in the new level.
	/// </summary>
	public virtual void resetSpawnedPortals() {
		foreach (PortalData p in spawnedPortals) {
			p.spawned =false;
		}
		spawnedPortals.Clear();
	}
	
	/// <summary>
	/// Handles only portals registered for the current mapType and mapID. Unspawned ones are
	/// instantiated; spawned ones get their destination pushed onto their portal behaviour.
	/// </summary>
	public virtual void spawnPortals(QuestScript script) {
		GameObject e = null;
		if (activePortals.ContainsKey(mapType) && (activePortals[mapType] as Hashtable).ContainsKey(mapID)) {
			var arr = (activePortals[mapType] as Hashtable)[mapID] as UnityScript.Lang.Array;
			foreach (PortalData d in arr) {
				// Entries with isQuest set use entity EID_PORTAL, and the rest use EID_PORTAL2
				// (index 100).
				var entityIdForPortal = !d.isQuest ? EID_PORTAL2 : EID_PORTAL;
				if (!d.spawned) {
					var spawned = false;
					// With a target room the portal goes through spawnEntityOnRoom. Otherwise it
					// is placed at its x/z, and a zero result from AreaScript.getLocation means no
					// place was found, so it is skipped.
					if (d.inRoomId != eRoomType.NONE_ROOM) {
						e = spawnEntityOnRoom(script , entities[entityIdForPortal].gameObject , d.inRoomId);
						
						spawned = e != null;
					}
					else
					{
						var entity = entities[entityIdForPortal].gameObject;
						var entityMain = entity.GetComponent(typeof(EntityMain)) as EntityMain;
						var vector = AreaScript.getLocation(new Vector3(d.inX, 0, d.inZ), entityMain.GetCollisionAreaRadius(), entityMain.GetCollisionAreaHeight(), entityMain.GetCollisionAreaStepOffset(), entityMain.GetCollisionAreaCenter());
						
						if (vector != Vector3.zero)
						{
							e = GameObject.Instantiate(entity, vector, Quaternion.identity) as GameObject;
							e.transform.parent = EntityManager.getManager().gameObject.transform;
							
							var y = PORTAL_ROTATION + e.transform.parent.rotation.eulerAngles.y;
							var r = e.transform.rotation;
							var vaux = r.eulerAngles;
							vaux.y = y;
							r.eulerAngles = vaux;
							e.transform.rotation = r;
							spawned = true;
						}
						
					}
					// A spawned portal copies its destination, records its component in d.@ref,
					// and registers its tag so getPortalDataByTag and getEntityByTag can match it
					// later.
					if (spawned) {
						var n = e.GetComponent(typeof(NeutralPortalBehaviour)) as NeutralPortalBehaviour;
						n.goToPlace.world = d.toMapType;
						n.goToPlace.level = d.toMapId;
						n.goToPlace.toRoomId = (int)d.toRoomId;
						n.goToPlace.toX = d.toX;
						n.goToPlace.toZ = d.toZ;
						n.goToPlace.toTag = d.toTag;
						d.spawned = true;
						d.@ref = n;
						spawnedPortals.Push (d);
						var en = e.GetComponent(typeof(EntityMain)) as EntityMain;
						en.entityTag = d.tag;
						reportEntityTag(en);
						// Without a calling script, every script's lastSpawnEntity is set to the
						// new portal.
						if (script != null)
							script.lastSpawnEntity = e;
						else
							for(var i = 0 ; i < scripts.length ; i++)
								(scripts[i] as QuestScript).lastSpawnEntity = e;
					}
				}
				else {
					// Uses the registered entity with the same tag. If the tag is not registered,
					// nothing is updated.
					var p = getEntityByTag(d.tag);
					if (p) {
						var nn = p.GetComponent(typeof(NeutralPortalBehaviour)) as NeutralPortalBehaviour;
						nn.goToPlace.world = d.toMapType;
						nn.goToPlace.level = d.toMapId;
						nn.goToPlace.toRoomId = (int)d.toRoomId;
						nn.goToPlace.toX = d.toX;
						nn.goToPlace.toZ = d.toZ;
						nn.goToPlace.toTag = d.toTag;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Tag 255 always resolves to the player. Other unregistered tags give null, and several events
	/// dereference the result without checking.
	/// </summary>
	public virtual EntityMain getEntityByTag(int tag) {
		if (tag == 255)
			return (PlayerController.getPlayer().GetComponent(typeof(EntityMain)) as EntityMain);
		return entityTags.ContainsKey(tag) ? entityTags[tag] as EntityMain : null;
	}
	public virtual void reportEntityTag(EntityMain e) {
		// A later entity with the same tag replaces the earlier one.
		entityTags[e.entityTag] = e;
	}
	
	/// <summary>
	/// Arms the start of the next level and saves the player right away, before the level is ready.
	/// </summary>
	public virtual void changeLevel(){
		startedFirstTime = true;
		needStart = true;
		Persistenciator.getInstance().savePlayer();
	}
	
	/// <summary>
	/// Runs once per level change from Update. It initializes companions, creates the dialog if
	/// needed, rebuilds the portals, then applies any pending player placement.
	/// </summary>
	private void realStartLevel() {
		needStart = false;
		foreach (GameObject c in companions) {
			(c.GetComponent(typeof(CompanionController)) as CompanionController).Initialize();
		}
		if (questDialog == null){
			questDialog = ((GameObject)(GameObject.Instantiate(questDialogPrefab))).GetComponent(typeof(UToolTip)) as UToolTip;
			UGUI.root.addChild(questDialog);
			questDialog.gameObject.active = false;
			questDialog.anchor.anchoredTo= UGUI.root;
		}
		// The reset must come first; otherwise spawnPortals would treat portals from the old level
		// as already spawned.
		resetSpawnedPortals();
		spawnPortals(null);
		if (playerNeedTelep) {
			var foundTeleport = false;
			// With a tag, the player appears beside that entity: the angle is its yaw in radians
			// minus 30 degrees, and one unit along it is subtracted. For yaw 90 the angle is 60
			// degrees, so x moves by -0.5 and z by about -0.866.
			if (playerToTag > 0)
			{
				var player = PlayerController.getPlayer().gameObject;
				var playerMain = player.GetComponent(typeof(EntityMain)) as EntityMain;
				var tagEntity = getEntityByTag(playerToTag);
				if (tagEntity){
					var angle = tagEntity.transform.eulerAngles.y * Mathf.PI / 180f - Mathf.PI / 6;
					var pos = tagEntity.transform.position;
					pos.x -= Mathf.Cos(angle);
					pos.z -= Mathf.Sin(angle);
					var vector = AreaScript.getLocation(pos, playerMain.GetCollisionAreaRadius(), playerMain.GetCollisionAreaHeight(), playerMain.GetCollisionAreaStepOffset(), playerMain.GetCollisionAreaCenter());
					if (vector != Vector3.zero){
						player.transform.localPosition = new Vector3(vector.x, vector.y + EntityManager.posYHardcodedOffWhenAppear, vector.z);
						CompanionManager.respawnCompanions();
						foundTeleport = true;
					}
				}
				
			}
			// Falls back to the stored room, or to the stored x/z, when the tag gave no valid
			// spot. A zero location from AreaScript.getLocation leaves the player where it is.
			if (!foundTeleport)
			if (playerToRoomId != eRoomType.NONE_ROOM)
				spawnEntityOnRoom(null , PlayerController.getPlayer() , playerToRoomId);
			else {
				var player = PlayerController.getPlayer().gameObject;
				var playerMain = player.GetComponent(typeof(EntityMain)) as EntityMain;
				var vector = AreaScript.getLocation(new Vector3(playerToX, 0, playerToZ), playerMain.GetCollisionAreaRadius(), playerMain.GetCollisionAreaHeight(), playerMain.GetCollisionAreaStepOffset(), playerMain.GetCollisionAreaCenter());
				if (vector != Vector3.zero)
				{
					player.transform.localPosition = new Vector3(vector.x, vector.y + EntityManager.posYHardcodedOffWhenAppear, vector.z);
					CompanionManager.respawnCompanions();
				}
			}
			playerNeedTelep = false;
		}

	}
	
	/// <summary>
	/// Forgets all tags and resets every script.
	/// </summary>
	public virtual void resetLevel() {
		entityTags = new Hashtable();
		for(var i = 0 ; i < scripts.length ; i++) {
			(scripts[i] as QuestScript).reset();
		}
	}
	
	public virtual void setEntityProperty(EntityMain entity , int[] @params) {
		switch(@params[0]) {
			case 0: //set portal data
				var n = entity.gameObject.GetComponent(typeof(NeutralPortalBehaviour)) as NeutralPortalBehaviour;
				n.goToPlace.world = @params[1];
				n.goToPlace.level = @params[2];
				// Four elements give a destination room. Otherwise room 255 is used with x/z in
				// tenths from @params[3] and @params[4].
				if (@params.Length == 4)
					n.goToPlace.toRoomId = @params[3];
				else {
					n.goToPlace.toRoomId = 255;
					n.goToPlace.toX = @params[3]/10f;
					n.goToPlace.toZ = @params[4]/10f;
				}
				n.goToPlace.toTag = -1;
				break;
			case 1:
				entity.entityTag = @params[1];
				reportEntityTag(entity);
				break;
			case 2://set orientation
				// If Turn accepts @params[2], the next turning angle becomes the origin angle.
				// Otherwise @params[1..3] are applied as Euler angles and the resulting yaw
				// becomes the origin angle.
				if (entity.Turn(@params[2], false))
					(entity.GetComponent(typeof(EntityMain)) as EntityMain).NPCSetOriginAngle((entity.GetComponent(typeof(EntityMain)) as EntityMain).GetTurningAngleNext());
				else
				{
					var v = new Vector3(@params[1], @params[2], @params[3]);
					var quat = entity.transform.rotation;
					quat.eulerAngles = v;
					entity.transform.rotation = quat;
					
					var e = entity.GetComponent(typeof(EntityMain)) as EntityMain;
					if (e)
						e.NPCSetOriginAngle(entity.transform.rotation.eulerAngles.y);
				}
				break;
			case 3://companion work
				// 0 makes the companion idle and stops it working with the player, 1 only stops
				// it, and 2 resumes it.
				var val = @params[1];
				if (val == 0)
				{
					entity.CompanionStayIdle();
					entity.CompanionStopWorkingWithPlayer();
				}
				else if (val == 1)
					entity.CompanionStopWorkingWithPlayer();
				else if (val == 2)
					entity.CompanionContinueWorkingWithPlayer();
				break;
		}
	}
	/// <summary>
	/// Only FIRST_ROOM and LAST_ROOM resolve a room. Any other room type returns null without
	/// spawning.
	/// </summary>
	public virtual GameObject spawnEntityOnRoom(QuestScript script , GameObject e , eRoomType rType) {
		GameObject ret = null;
		Room r = null;
		Generator generator = Generator.getGenerator();
		switch (rType) {
			case eRoomType.FIRST_ROOM:
				r = generator.getFirstRoom();
				break;
			case eRoomType.LAST_ROOM:
				r = generator.getLastRoom();
				break;
		}
		if (r != null) {
			if (e == PlayerController.getPlayer()){
				ret = e;
				ret.transform.parent = EntityManager.getManager().transform;
			}
			else{
				ret = GameObject.Instantiate(e , new Vector3(0 , 0 , 0) , Quaternion.identity) as GameObject;
				ret.transform.parent = EntityManager.getManager().transform;
				var y = PORTAL_ROTATION - 45 + (!ret.transform.parent ? 0 : ret.transform.parent.rotation.eulerAngles.y);
				var q = ret.transform.rotation;
				var v = q.eulerAngles;
				v.y = y;
				q.eulerAngles = v;
				ret.transform.rotation = q;
			}
			// Objects with a portal behaviour use the room's teleport placement, and everything
			// else uses the normal entity placement.
			if ((ret.GetComponent(typeof(NeutralPortalBehaviour)) as NeutralPortalBehaviour) != null) 
				r.positionTelep(ret);
			else 
				r.positionEntity(ret);
				
			// The player is detached from the manager after placement and its companions are
			// respawned.
			if (e == PlayerController.getPlayer()){
				ret.transform.parent = null;
				CompanionManager.respawnCompanions();
			}
			if (script != null)
				script.lastSpawnEntity = ret;
			else
				for(var i = 0 ; i < scripts.length ; i++)
					(scripts[i] as QuestScript).lastSpawnEntity = ret;
		}
		return ret;
	}
	
	/// <summary>
	/// STATE_DEAD is the only state checked. A null entity, an entity without a character, or any
	/// other state returns false.
	/// </summary>
	public virtual bool checkEntityState(EntityMain e , eEntityState sType) {
		if (e && e.GetCharacter() != null)
			switch (sType) {
				case eEntityState.STATE_DEAD :
					return !e.GetCharacter().IsAlive();
			}
		return false;
	}
	
	/// <summary>
	/// A negative type skips counting but still refreshes every kill log and marks the logs
	/// changed.
	/// </summary>
	public virtual void countKill(int type , int subtype , int subsubtype) {
		if (type >= 0)
		for(var i = 0 ; i < scripts.length ; i++) {
			(scripts[i] as QuestScript).countKill(type , subtype , subsubtype);
		}
		
		var logs = questLogs.getQuestLogs();
		foreach (QuestLogData l in logs) {
			// Logs with no kill target are skipped; the others re-read their totals from the
			// script stored by SET_LOG_KILLS.
			if (l.killsNeed != 0)
				l.killsCount = l.killsScriptRef.getKillCount(l.killsType , l.killsSubType , l.killsSubSubType);		
		}
		questLogsChanged = true;

	}
	/// <summary>
	/// These forwarders pass each game event to every running script in order.
	/// </summary>
	public virtual void countLevelUp() {
		for(var i = 0 ; i < scripts.length ; i++)
			(scripts[i] as QuestScript).countLevelUp();
	}
	public virtual void countDead() {
		for(var i = 0 ; i < scripts.length ; i++)
			(scripts[i] as QuestScript).countDead();
	}
	public virtual void useItem(int UId) {
		for(var i = 0 ; i < scripts.length ; i++)
			(scripts[i] as QuestScript).useItem(UId);
	}
	
	public virtual void Main() {
	}

	/// <summary>
	/// Documents the player tag; the code in this class compares against the literal 255.
	/// </summary>
	[NonSerialized]
	public static int EID_PLAYER= 255; //tag that points to the player instead of the entities list
	/// <summary>
	/// Has no initializer, so it is 0 and spawnPortals uses entities[0] for entries with isQuest
	/// set.
	/// </summary>
	[NonSerialized]
	public static int EID_PORTAL;
	[NonSerialized]
	public static int EID_PORTAL2 = 100;
	/// <summary>
	/// Yaw in degrees given to spawned copies, added to the parent's yaw. Room and random-room
	/// spawns subtract 45 from it.
	/// </summary>
	[NonSerialized]
	public static float PORTAL_ROTATION = 157;
}
