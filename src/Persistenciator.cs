/*
 * Loads and saves the player's characters, tips, achievements, tutorial flags and game statistics,
 * encoding them with IOSARLANGA and exchanging them with the hosting web page through
 * Application.ExternalCall, with HTTP form posts to baseURL as a second route. Start records the
 * user name and, for a non-guest, sets mustLoad so that the next Update asks the page for data.
 * The page answers through LoadCallback, which splits the reply and hands the parts to loadTips,
 * readAchievements, loadTutorials and load. savePlayer only raises a flag; Update then starts
 * savePlayer_postaehposta when no save is in flight, and SaveCallback clears both flags when the
 * page replies. save and load, writeAchievements and readAchievements, and saveGameReport and
 * loadGameReport are paired writers and readers that must keep the same field order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Persistenciator : MonoBehaviour
{
	/// <summary>
	/// Prefix for the HTTP save endpoint; the form posts join it directly to phpSave with no
	/// separator added.
	/// </summary>
	[NonSerialized]
	public static string baseURL;
	/// <summary>
	/// Set by loadTips; the next savePlayer call only clears it instead of requesting a save, so
	/// one save request after a load is dropped.
	/// </summary>
	[NonSerialized]
	public static bool recentlyLoad;
	/// <summary>
	/// Inspector-assigned prefab table; load indexes it by entity subtype, then indexes that
	/// entry's prefab array by sub-subtype.
	/// </summary>
	public SexGO[] playersPrefab;
	/// <summary>
	/// Start points this at the same array as playersPrefab (a reference, not a copy), so load can
	/// reach the prefabs through a static.
	/// </summary>
	[NonSerialized]
	public static SexGO[] players;
	/// <summary>
	/// Pending-save flag raised by savePlayer; while it stays set and no save is in flight, Update
	/// starts savePlayer_postaehposta again each frame.
	/// </summary>
	private bool needToSaveTheSarlangas;
	/// <summary>
	/// True from the moment savePlayer_postaehposta hands data to the page until SaveCallback runs,
	/// which keeps Update from starting a second save in the meantime.
	/// </summary>
	public bool saveingTheSarlangas;
	/// <summary>
	/// Registered instance returned by getInstance; Awake of any instance created after it is set
	/// sees it and destroys that instance.
	/// </summary>
	[NonSerialized]
	private static Persistenciator self;
	/// <summary>
	/// Marks an instance that registered itself in Start, so Update can put it back into self if
	/// the static is cleared.
	/// </summary>
	private bool isUnique;
	/// <summary>
	/// One-shot request set by hardLoad and consumed by the next Update, so loading always starts
	/// from the frame loop rather than inside the caller.
	/// </summary>
	private bool mustLoad;
	/// <summary>
	/// Set true by the constructor and again after LoadCallback finishes; the rejected-record path
	/// in LoadCallback returns without touching it.
	/// </summary>
	public bool gotData;
	/// <summary>
	/// Characters per slice for savePlayer_ggpuntocom; the constructor sets it to 900.
	/// </summary>
	private int CHUNK_LIMIT;
	/// <summary>
	/// Format numbers written at the head of saved blocks; the readers compare a stored number
	/// against these to decide which later fields exist.
	/// </summary>
	[NonSerialized]
	private static int VERSION_LAUNCH = 1;
	[NonSerialized]
	private static int VERSION_EXPANSION_1 = 20;
	[NonSerialized]
	private static int VERSION_ULTIMATE = 25;
	[NonSerialized]
	private static int VERSION_CONTENT_1 = 30;
	[NonSerialized]
	private static int VERSION_CONTENT_2 = 40;
	/// <summary>
	/// Written by save; load rejects any record whose version is above this, so raising it needs a
	/// matching read branch in load.
	/// </summary>
	[NonSerialized]
	private static int CURRENT_CHARACTER_VERSION = VERSION_ULTIMATE;
	/// <summary>
	/// Written by writeAchievements; readAchievements reads its second block only when the stored
	/// version is at least VERSION_CONTENT_1, which this value equals.
	/// </summary>
	[NonSerialized]
	private static int CURRENT_ACHIEVEMENT_VERSION = VERSION_CONTENT_1;
	/// <summary>
	/// Written as the first game-report int; loadGameReport reads it but then reads every field the
	/// same way whatever its value.
	/// </summary>
	[NonSerialized]
	private static int CURRENT_GAMEREPORT_VERSION = VERSION_LAUNCH;
	/// <summary>
	/// Script names for the server endpoints; savePlayer_ggpuntocom and savePlayer_extras post to
	/// baseURL + phpSave.
	/// </summary>
	[NonSerialized]
	public static string phpLoad = "api_load.php";
	[NonSerialized]
	public static string phpSave = "api_save.php";
	[NonSerialized]
	public static string phpDelete = "api_delete.php";
	/// <summary>
	/// Current user. When it equals GUEST_NAME, IsGuestPlayer is true, and Start, LoadCallback and
	/// the save routes skip their work.
	/// </summary>
	[NonSerialized]
	public static string USER_NAME = "guest";
	[NonSerialized]
	private static string GUEST_NAME = "guest";

	/// <summary>
	/// Sets gotData and the slice size when Unity creates the component, before Awake and Start
	/// run.
	/// </summary>
	public Persistenciator()
	{
		gotData = true;
		CHUNK_LIMIT = 900;
	}

	/// <summary>
	/// Returns null until some instance's Start has run; after that it returns the instance whose
	/// Start most recently assigned self.
	/// </summary>
	public static Persistenciator getInstance()
	{
		return self;
	}

	/// <summary>
	/// An instance created after registration disables itself so its Update stops at once, then
	/// destroys its GameObject, which Unity carries out later in the frame.
	/// </summary>
	public virtual void Awake()
	{
		if (self != null) {
			enabled = false;
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	/// <summary>
	/// Registration happens here rather than in Awake, so instances present from the start all pass
	/// Awake and the last one to run Start holds self. Loading is only requested, and only when the
	/// login ID differs from the guest name.
	/// </summary>
	public virtual void Start()
	{
		self = this;
		isUnique = true;
		players = playersPrefab;
		USER_NAME = GameController.Get().login.tegId;
		if (!IsGuestPlayer()) {
			hardLoad();
		}
	}

	/// <summary>
	/// Switching the name to or away from the guest name turns loads and saves off or on; it does
	/// not start a load by itself.
	/// </summary>
	public static void setUSER_NAME(string name)
	{
		USER_NAME = name;
	}

	/// <summary>
	/// Plain string equality with GUEST_NAME; Start, LoadCallback and the save routes check it.
	/// </summary>
	public static bool IsGuestPlayer()
	{
		return USER_NAME == GUEST_NAME;
	}

	/// <summary>
	/// Defers the load to Update, which calls loadPlayerData once on the next frame; calling this
	/// twice before then still loads only once.
	/// </summary>
	public virtual void hardLoad()
	{
		mustLoad = true;
	}

	/// <summary>
	/// Runs three separate checks each frame: restore self, run a deferred load, and start a save
	/// if one is pending and none is in flight.
	/// </summary>
	public virtual void Update()
	{
		// Re-registers this instance if the static reference was cleared; only an instance flagged
		// in Start does this.
		if (isUnique && self == null) {
			self = this;
		}
		if (mustLoad) {
			// Cleared before the call so the deferred load runs once per request.
			mustLoad = false;
			loadPlayerData();
		}
		// If savePlayer_postaehposta returns without setting saveingTheSarlangas (the
		// UUssableLink.CONTADOR check), the pending flag stays set and a new coroutine starts
		// every frame until the counter reaches 12.
		if (needToSaveTheSarlangas && !saveingTheSarlangas) {
			StartCoroutine_Auto(savePlayer_postaehposta());
		}
	}

	/// <summary>
	/// Callback target named by deletePlayerData; the page's answer is received and nothing is done
	/// with it.
	/// </summary>
	public virtual void DeleteCallback()
	{
	}

	/// <summary>
	/// Sends the character's ID as a decimal string to the page's deletePlayer request, and
	/// finishes in a single step without waiting for a reply.
	/// </summary>
	public virtual System.Collections.IEnumerator deletePlayerData(GameObject player)
	{
		PlayerController playerController = (PlayerController)player.GetComponent(typeof(PlayerController));
		int characterID = playerController.characterID;
		DoExternalCall("DeleteCallback", "deletePlayer", string.Empty + characterID);
		yield break;
	}

	/// <summary>
	/// Asks the page for all saved data with a fixed parameter; the answer arrives later in
	/// LoadCallback, not as a return value.
	/// </summary>
	public virtual void loadPlayerData()
	{
		DoExternalCall("LoadCallback", "loadGame", "gg");
	}

	/// <summary>
	/// The reply must hold exactly four SEPARATOR_DATA fields, in this order: tips, achievements,
	/// tutorial flags and the character list. Replies that arrive while the user is a guest are
	/// ignored.
	/// </summary>
	public virtual void LoadCallback(string r)
	{
		if (!IsGuestPlayer()) {
			string s = r;
			Debug.Log("[" + s.Length + "]: " + s);
			// Splitting an empty string would still give one empty field; either way an empty
			// reply reaches the branch that only clears tips.
			string[] fields = s.Length == 0 ? new string[0] : s.Split(new char[] {
				IOSARLANGA.SEPARATOR_DATA
			});
			if (fields.Length == 4) {
				loadTips(fields[0]);
				readAchievements(fields[1]);
				loadTutorials(fields[2]);
				// Each SEPARATOR_CHAR piece is one whole character record for load, which expects
				// the character ID ahead of the version.
				string[] characterRecords = fields[3].Split(new char[] {
					IOSARLANGA.SEPARATOR_CHAR
				});
				for (int i = 0; i < characterRecords.Length; i++) {
					GameObject character = load(characterRecords[i]);
					// Unity's bool conversion is false for null, which load returns when a
					// record's version is above CURRENT_CHARACTER_VERSION.
					if ((bool)character) {
						ToonGUI.getInstance().addCharacter(character);
					} else {
						// On such a record, the tips, achievements and tutorial flags read above
						// are replaced with empty defaults and the loop stops. Characters already
						// handed to ToonGUI stay there, and gotData is not set.
						PlayerController.tips = new bool[0];
						AchievementController.GetInstance().SetRecord(new AchievementsRecord());
						setTutorials(0);
						return;
					}
				}
			} else {
				// Any other field count clears tips but leaves achievements and tutorial flags as
				// they were.
				PlayerController.tips = new bool[0];
			}
			gotData = true;
		}
	}

	/// <summary>
	/// Format: one byte holding the tip count, then one boolean per tip, as the save routes write
	/// it. Setting recentlyLoad here makes the next savePlayer call a no-op.
	/// </summary>
	public virtual void loadTips(string data)
	{
		recentlyLoad = true;
		IOSARLANGA iOSARLANGA = new IOSARLANGA(data);
		int tipCount = iOSARLANGA.readByte();
		PlayerController.tips = new bool[tipCount];
		for (int j = 0; j < PlayerController.tips.Length; j++) {
			PlayerController.tips[j] = iOSARLANGA.readBoolean();
		}
	}

	/// <summary>
	/// Only records a request, and Update does the work. The first call after loadTips consumes
	/// recentlyLoad and requests nothing.
	/// </summary>
	public virtual void savePlayer()
	{
		if (recentlyLoad) {
			recentlyLoad = false;
		} else {
			needToSaveTheSarlangas = true;
		}
	}

	/// <summary>
	/// Posts the chunkID-th slice (counting from 1) of the serialized character to baseURL +
	/// phpSave. The form field is data for chunk 1 and data_N after that. Example with 2000
	/// characters: chunk 1 is 0..899, chunk 2 is 900..1799, chunk 3 is the last 200, data_count is
	/// 2000/900+1 = 3, and chunk 4 stops at the length check.
	/// </summary>
	public virtual System.Collections.IEnumerator savePlayer_ggpuntocom(int chunkID)
	{
		// Below 12 on the counter the coroutine ends before clearing either save flag.
		if (UUssableLink.CONTADOR < 12) {
			yield break;
		}
		if (!IsGuestPlayer()) {
			string suffix = string.Empty;
			// The first chunk keeps the bare field name; later ones get an underscore and their
			// number.
			if (chunkID > 1) {
				suffix = "_" + chunkID;
			}
			GameObject player = PlayerController.getPlayer();
			PlayerController playerController = (PlayerController)player.GetComponent(typeof(PlayerController));
			int characterID = playerController.characterID;
			string data = save(characterID).getData();
			// A start offset beyond the data means there is nothing to send. An exact multiple
			// still passes: 1800 characters with chunk 3 give offset 1800, an empty slice and
			// data_count 3.
			if (data.Length < CHUNK_LIMIT * (chunkID - 1)) {
				yield break;
			}
			Debug.Log("data length " + data.Length);
			Debug.Log("chunkID " + chunkID);
			Debug.Log("substring from  " + (CHUNK_LIMIT * (chunkID - 1)));
			string chunk = null;
			// Takes a full slice only when the data runs past this chunk's end; otherwise it takes
			// the tail from the offset to the end.
			if (data.Length > CHUNK_LIMIT * chunkID) {
				chunk = data.Substring(CHUNK_LIMIT * (chunkID - 1), CHUNK_LIMIT);
			} else {
				chunk = data.Substring(CHUNK_LIMIT * (chunkID - 1));
			}
			WWWForm form = new WWWForm();
			form.AddField("id", string.Empty + characterID);
			form.AddField("userId", string.Empty + USER_NAME);
			// Total number of chunks, by integer division plus one.
			form.AddField("data_count", string.Empty + (data.Length / CHUNK_LIMIT + 1));
			form.AddField("data" + suffix, chunk);
			Debug.Log("Sending chunk: data" + suffix + " = " + chunk);
			Debug.Log(string.Empty + ((object)form.data as string));
			WWW www = new WWW(baseURL + phpSave, form);
			// An error from the post is only logged; the flags below are cleared either way and
			// nothing is retried.
			yield return www;
			string response = www.text;
			if (www.error != null) {
				Debug.Log("NOT OK, ERROR: " + www.error);
			} else {
				Debug.Log("response: " + response);
			}
			saveingTheSarlangas = false;
		}
		needToSaveTheSarlangas = false;
	}

	/// <summary>
	/// Posts the account-level data (tips, achievements, tutorial flags) with the character ID and
	/// user name to baseURL + phpSave, as separate form fields. It uses the same encoders as
	/// savePlayer_postaehposta and has no UUssableLink.CONTADOR check.
	/// </summary>
	public virtual System.Collections.IEnumerator savePlayer_extras()
	{
		if (!IsGuestPlayer()) {
			GameObject player = PlayerController.getPlayer();
			PlayerController playerController = (PlayerController)player.GetComponent(typeof(PlayerController));
			int characterID = playerController.characterID;
			WWWForm form = new WWWForm();
			form.AddField("id", string.Empty + characterID);
			form.AddField("userId", string.Empty + USER_NAME);
			IOSARLANGA tipsFile = new IOSARLANGA();
			UTipManager tipManager = UTipManager.getInstance();
			if ((bool)tipManager) {
				cTip[] tips = tipManager.tips;
				// The count is stored in one byte, matching the readByte in loadTips, so it
				// survives a round trip only up to 255.
				tipsFile.writeByte((byte)tips.Length);
				for (int i = 0; i < tips.Length; i++) {
					tipsFile.writeBoolean(tips[i].shown);
				}
			} else {
				// Without a tip manager a zero count is written, which loadTips reads back as an
				// empty tip array.
				tipsFile.writeByte((byte)0);
			}
			form.AddField("tips", string.Empty + tipsFile.getData());
			IOSARLANGA achievementsFile = new IOSARLANGA();
			writeAchievements(achievementsFile);
			form.AddField("achs", string.Empty + achievementsFile.getData());
			form.AddField("tutorial", string.Empty + getTutorials());
			Debug.Log(string.Empty + ((object)form.data as string));
			WWW www = new WWW(baseURL + phpSave, form);
			yield return www;
			string response = www.text;
			if (www.error != null) {
				Debug.Log("NOT OK, ERROR: " + www.error);
			} else {
				Debug.Log("response: " + response);
			}
			saveingTheSarlangas = false;
		}
		needToSaveTheSarlangas = false;
	}

	/// <summary>
	/// The save route that Update starts. It builds one string of character ID, character record,
	/// tips, achievements and tutorial flags, each followed by a comma, and sends it to the page's
	/// saveGame request; SaveCallback later ends the save.
	/// </summary>
	public virtual System.Collections.IEnumerator savePlayer_postaehposta()
	{
		// Below 12 nothing is sent and no flag changes, which is what makes Update start this
		// coroutine again on the next frame.
		if (UUssableLink.CONTADOR < 12) {
		} else if (!IsGuestPlayer()) {
			// Set before anything else, so Update starts no second save while this one waits for
			// SaveCallback.
			saveingTheSarlangas = true;
			GameObject player = PlayerController.getPlayer();
			PlayerController playerController = (PlayerController)player.GetComponent(typeof(PlayerController));
			int characterID = playerController.characterID;
			Debug.Log("Regular save");
			string data = string.Empty;
			data += characterID + ",";
			data += save(characterID).getData() + ",";
			IOSARLANGA tipsFile = new IOSARLANGA();
			UTipManager tipManager = UTipManager.getInstance();
			if ((bool)tipManager) {
				cTip[] tips = tipManager.tips;
				// Same one-byte count as in savePlayer_extras, read back by loadTips.
				tipsFile.writeByte((byte)tips.Length);
				for (int i = 0; i < tips.Length; i++) {
					tipsFile.writeBoolean(tips[i].shown);
				}
			} else {
				tipsFile.writeByte((byte)0);
			}
			data += tipsFile.getData() + ",";
			IOSARLANGA achievementsFile = new IOSARLANGA();
			writeAchievements(achievementsFile);
			data += achievementsFile.getData() + ",";
			data += getTutorials() + ",";
			Debug.Log("to cookies: " + data);
			DoExternalCall("SaveCallback", "saveGame", data);
		} else {
			needToSaveTheSarlangas = false;
		}
		// Nothing is awaited here; the page signals completion through SaveCallback.
		yield break;
	}

	/// <summary>
	/// Takes the page's reply as the character's ID and stores it on the current player. Clearing
	/// both flags also discards any savePlayer request made while this save was pending.
	/// </summary>
	public virtual void SaveCallback(string r)
	{
		GameObject player = PlayerController.getPlayer();
		PlayerController playerController = (PlayerController)player.GetComponent(typeof(PlayerController));
		playerController.characterID = UnityScript.Lang.UnityBuiltins.parseInt(r);
		saveingTheSarlangas = false;
		needToSaveTheSarlangas = false;
	}

	/// <summary>
	/// Calls the JavaScript function UnityRequest in the hosting page with this GameObject's name,
	/// the name of the method to call back, the request name and one string parameter. The callback
	/// names passed in this class are the names of methods in it.
	/// </summary>
	public virtual void DoExternalCall(string responce_func, string request_name, string request_param)
	{
		Application.ExternalCall("UnityRequest", new object[] {
			gameObject.name,
			responce_func,
			request_name,
			request_param
		});
	}

	/// <summary>
	/// Serializes the current player into a new buffer, in the order load reads it after the
	/// leading ID. The characterID argument only goes to saveGameReport; the record itself holds no
	/// ID, while load expects one in front of the version.
	/// </summary>
	private IOSARLANGA save(int characterID)
	{
		IOSARLANGA iOSARLANGA = new IOSARLANGA();
		GameObject player = PlayerController.getPlayer();
		PlayerController playerController = (PlayerController)player.GetComponent(typeof(PlayerController));
		iOSARLANGA.writeInt(CURRENT_CHARACTER_VERSION);
		EntityMain entityMain = (EntityMain)player.GetComponent(typeof(EntityMain));
		// The three types are cast to byte and read back with readByte; load picks the prefab from
		// the subtype and sub-subtype.
		iOSARLANGA.writeByte((byte)entityMain.entityType);
		iOSARLANGA.writeByte((byte)entityMain.entitySubType);
		iOSARLANGA.writeByte((byte)entityMain.entitySubSubType);
		// Commas and | are removed from the name before it is encoded.
		iOSARLANGA.writeString(playerController.characterName.Replace(",", string.Empty).Replace("|", string.Empty));
		iOSARLANGA.writeInt(playerController.selectedHeight);
		iOSARLANGA.writeInt(playerController.selectedHair);
		iOSARLANGA.writeInt(playerController.selectedSkin);
		// Six portal flags; load reads the last three only from records of version 20 and 25, so
		// their order must stay fixed.
		iOSARLANGA.writeBoolean(playerController.portalCrypt);
		iOSARLANGA.writeBoolean(playerController.portalLava);
		iOSARLANGA.writeBoolean(playerController.portalIce);
		iOSARLANGA.writeBoolean(playerController.portalSwamp);
		iOSARLANGA.writeBoolean(playerController.portalScoville);
		iOSARLANGA.writeBoolean(playerController.portalNewport);
		// For each quest script this writes the script ID and the last quest ID, then two int
		// arrays, each preceded by its length.
		SaveQuestData[] saveQuestData = QuestSystem.getSaveQuestData();
		iOSARLANGA.writeInt(saveQuestData.Length);
		int i;
		for (i = 0; i < saveQuestData.Length; i++) {
			iOSARLANGA.writeInt(saveQuestData[i].scriptId);
			iOSARLANGA.writeInt(saveQuestData[i].lastQuestId);
			iOSARLANGA.writeInt(saveQuestData[i].lastQuestData.Length);
			for (int j = 0; j < saveQuestData[i].lastQuestData.Length; j++) {
				iOSARLANGA.writeInt(saveQuestData[i].lastQuestData[j]);
			}
			iOSARLANGA.writeInt(saveQuestData[i].lastQuestKillData.Length);
			for (int k = 0; k < saveQuestData[i].lastQuestKillData.Length; k++) {
				iOSARLANGA.writeInt(saveQuestData[i].lastQuestKillData[k]);
			}
		}
		iOSARLANGA.writeInt(QuestSystem.mapType);
		iOSARLANGA.writeInt(QuestSystem.mapID);
		iOSARLANGA.writeFloat(playerController.gameObject.transform.position.x);
		iOSARLANGA.writeFloat(playerController.gameObject.transform.position.y);
		iOSARLANGA.writeFloat(playerController.gameObject.transform.position.z);
		// The components write their own block here; loadPlayer must read back exactly the same
		// amount.
		playerController.components.savePlayer(iOSARLANGA);
		// Quickbar links: a count, then for each link its position and a tag: -1 for empty, 0 for
		// attack, 1 for spell followed by its spell ID, 2 for item followed by title and icon ID.
		UnityScript.Lang.Array links = UUssableLink.getLinks();
		iOSARLANGA.writeInt(links.length);
		for (i = 0; i < links.length; i++) {
			UUssableLink uUssableLink = (UUssableLink)links[i];
			Ussable ussableReference = uUssableLink.getReference();
			iOSARLANGA.writeInt(uUssableLink.getPosition());
			// Tag -1 carries no payload, and load reads nothing more after it.
			if (ussableReference == null) {
				iOSARLANGA.writeInt(-1);
				continue;
			}
			if (uUssableLink.isAttack()) {
				iOSARLANGA.writeInt(0);
				continue;
			}
			if (ussableReference is Spell) {
				iOSARLANGA.writeInt(1);
				iOSARLANGA.writeInt(uUssableLink.getSpellID());
			} else {
				iOSARLANGA.writeInt(2);
				iOSARLANGA.writeString(ussableReference.title);
				iOSARLANGA.writeInt(((ussableReference as Item).iconID));
			}
		}
		// The game report is the last block of the record.
		saveGameReport(playerController, iOSARLANGA, characterID);
		return iOSARLANGA;
	}

	/// <summary>
	/// Rebuilds a character GameObject from one record: character ID, version, then the fields save
	/// writes. It returns null without instantiating when the version is above
	/// CURRENT_CHARACTER_VERSION; otherwise it returns an inactive clone of the matching prefab.
	/// </summary>
	public virtual GameObject load(string data)
	{
		IOSARLANGA iOSARLANGA = new IOSARLANGA(data);
		int characterID = iOSARLANGA.readInt();
		int version = iOSARLANGA.readInt();
		// Worked case: a version 1 record reads three portal flags and then the quest count;
		// version 20 reads five; version 25 reads all six.
		if (version <= CURRENT_CHARACTER_VERSION) {
			int entityType = iOSARLANGA.readByte();
			int entitySubType = iOSARLANGA.readByte();
			int entitySubSubType = iOSARLANGA.readByte();
			// The subtype indexes players and the sub-subtype indexes that entry's prefab array; a
			// value outside either array throws IndexOutOfRangeException.
			GameObject character = (GameObject)UnityEngine.Object.Instantiate(players[entitySubType].prefab[entitySubSubType], Vector3.zero, Quaternion.identity);
			// Kept inactive; LoadCallback passes it to ToonGUI in this state.
			character.active = false;
			PlayerController playerController = (PlayerController)character.GetComponent(typeof(PlayerController));
			playerController.characterID = characterID;
			playerController.characterName = iOSARLANGA.readString();
			playerController.selectedHeight = iOSARLANGA.readInt();
			playerController.selectedHair = iOSARLANGA.readInt();
			playerController.selectedSkin = iOSARLANGA.readInt();
			playerController.portalCrypt = iOSARLANGA.readBoolean();
			playerController.portalLava = iOSARLANGA.readBoolean();
			playerController.portalIce = iOSARLANGA.readBoolean();
			if (version >= VERSION_EXPANSION_1) {
				playerController.portalSwamp = iOSARLANGA.readBoolean();
				playerController.portalScoville = iOSARLANGA.readBoolean();
				if (version >= VERSION_ULTIMATE) {
					playerController.portalNewport = iOSARLANGA.readBoolean();
				}
			} else {
				playerController.portalSwamp = false;
				playerController.portalScoville = false;
			}
			// Array sizes come straight from the record, and each nested array is allocated from
			// its own count before its values are read.
			SaveQuestData[] questData = new SaveQuestData[iOSARLANGA.readInt()];
			int i;
			for (i = 0; i < questData.Length; i++) {
				questData[i] = new SaveQuestData();
				questData[i].scriptId = iOSARLANGA.readInt();
				questData[i].lastQuestId = iOSARLANGA.readInt();
				questData[i].lastQuestData = new int[iOSARLANGA.readInt()];
				for (int j = 0; j < questData[i].lastQuestData.Length; j++) {
					questData[i].lastQuestData[j] = iOSARLANGA.readInt();
				}
				questData[i].lastQuestKillData = new int[iOSARLANGA.readInt()];
				for (int k = 0; k < questData[i].lastQuestKillData.Length; k++) {
					questData[i].lastQuestKillData[k] = iOSARLANGA.readInt();
				}
			}
			playerController.questDatas = questData;
			// Map type and map ID go into savedMap and savedLevel, and the position is kept as
			// three floats instead of being applied to the transform.
			playerController.savedMap = iOSARLANGA.readInt();
			playerController.savedLevel = iOSARLANGA.readInt();
			playerController.savedX = iOSARLANGA.readFloat();
			playerController.savedY = iOSARLANGA.readFloat();
			playerController.savedZ = iOSARLANGA.readFloat();
			// Reads the block that components.savePlayer wrote; the inventory it fills is used
			// just below.
			playerController.components.loadPlayer(iOSARLANGA);
			// A loaded scroll casts through the character read here, not the player registered now.
			foreach (ItemSlot itemSlot in playerController.components.inventory.getItemSlots()) {
				Scroll scroll = itemSlot.item as Scroll;
				if (scroll != null) {
					scroll.playerController = playerController;
					scroll.setReference(scroll.spellID);
				}
			}
			// Quickbar slots must exist before the link loop indexes getQuickbarSlots().
			playerController.components.inventory.initializeQuickbar();
			int linkCount = iOSARLANGA.readInt();
			for (i = 0; i < linkCount; i++) {
				int index = iOSARLANGA.readInt();
				UssableLink ussableLink = playerController.components.inventory.getQuickbarSlots()[index];
				int cmd = iOSARLANGA.readInt();
				// The tag is stored on the link even for -1 and 0, which carry nothing more.
				ussableLink.cmd = cmd;
				if (cmd == 0) {
					continue;
				}
				if (cmd == 1) {
					// The spell is looked up by the saved index into this character's spell list.
					ussableLink.ussableReference = playerController.components.inventory.spells[iOSARLANGA.readInt()];
					continue;
				}
				if (cmd == 2) {
					// A quickbar item comes back as a plain Item holding only its title, icon ID
					// and the image found for that icon.
					Item item = new Item();
					item.title = iOSARLANGA.readString();
					item.iconID = iOSARLANGA.readInt();
					item.guiImage = (Texture2D)DropSystemScript.getGUIImage(item.iconID);
					ussableLink.ussableReference = item;
				}
			}
			// The last block, read in the same field order saveGameReport uses.
			loadGameReport(playerController, iOSARLANGA);
			return character;
		}
		return null;
	}

	/// <summary>
	/// Writes a version int, then the record's fields. Everything after totallyWorthitCurrent is
	/// read back only when the stored version is VERSION_CONTENT_1 or newer.
	/// </summary>
	public virtual void writeAchievements(IOSARLANGA file)
	{
		AchievementsRecord record = AchievementController.GetInstance().GetRecord();
		file.writeInt(CURRENT_ACHIEVEMENT_VERSION);
		file.writeBoolean(record.classActUnlocked);
		file.writeBoolean(record.classActKnightPlayed);
		file.writeBoolean(record.classActThugPlayed);
		file.writeBoolean(record.classActSorcererPlayed);
		file.writeBoolean(record.genderNeutralUnlocked);
		file.writeBoolean(record.genderNeutralMaleHaveWon);
		file.writeBoolean(record.genderNeutralFemaleHaveWon);
		file.writeBoolean(record.goldMinerUnlocked);
		file.writeBoolean(record.goblinVanquisherunlocked);
		file.writeInt(record.goblinVanquisherGoblinsKilledCurrent);
		file.writeBoolean(record.pWn3dUnlocked);
		file.writeInt(record.pWn3dDiedTimesCurrent);
		file.writeBoolean(record.couchPotatoeUnlocked);
		// The cast binds before the multiplication, so the time is truncated first: 12.7 becomes
		// 12 and is stored as 12000, which readAchievements turns back into 12.0.
		file.writeInt((int)record.couchPotatoeTimePlayingCurrent * 1000);
		file.writeBoolean(record.speedyMcSpeederUnlocked);
		file.writeBoolean(record.levelUpUnlocked);
		file.writeBoolean(record.powerpuffGamerUnlocked);
		file.writeBoolean(record.generousUnlocked);
		file.writeInt(record.generousPotionsGivedCurrent);
		file.writeBoolean(record.andThenThereWereNoneUnlocked);
		file.writeBoolean(record.bossmanUnlocked);
		file.writeInt(record.bossmanBossesKilledCurrent);
		file.writeBoolean(record.totallyWorthitUnlocked);
		file.writeInt(record.totallyWorthitCurrent);
		file.writeBoolean(record.theBiggerTheyAreUnlocked);
		file.writeInt(record.theBiggerTheyAreCurrent);
		file.writeBoolean(record.doWantUnlocked);
		file.writeInt(record.doWantCurrent);
		file.writeBoolean(record.harHarUnlocked);
		file.writeInt(record.harHarCurrent);
		file.writeBoolean(record.jackOfAllTradesUnlocked);
		file.writeInt(record.jackOfAllTradesStrengthCurrent);
		file.writeInt(record.jackOfAllTradesMagicCurrent);
		file.writeInt(record.jackOfAllTradesRangeCurrent);
		file.writeBoolean(record.itsLikeDonkeyKongUnlocked);
		file.writeInt(record.itsLikeDonkeyKongCurrent);
		file.writeBoolean(record.bullyUnlocked);
		file.writeInt(record.bullyCurrent);
		file.writeBoolean(record.silentDungeonUnlocked);
		file.writeBoolean(record.burningManaUnlocked);
		file.writeInt(record.burningManaCurrent);
		file.writeBoolean(record.fallOfTheEldersUnlocked);
		file.writeBoolean(record.fallOfTheEldersSerpent);
		file.writeBoolean(record.fallOfTheEldersDragon);
	}

	/// <summary>
	/// Always installs a fresh record. Empty data leaves every field at the AchievementsRecord
	/// default, and a version below VERSION_CONTENT_1 fills only the first block.
	/// </summary>
	public virtual void readAchievements(string data)
	{
		AchievementsRecord achievementsRecord = new AchievementsRecord();
		if (!string.IsNullOrEmpty(data)) {
			IOSARLANGA iOSARLANGA = new IOSARLANGA(data);
			int version = iOSARLANGA.readInt();
			achievementsRecord.classActUnlocked = iOSARLANGA.readBoolean();
			achievementsRecord.classActKnightPlayed = iOSARLANGA.readBoolean();
			achievementsRecord.classActThugPlayed = iOSARLANGA.readBoolean();
			achievementsRecord.classActSorcererPlayed = iOSARLANGA.readBoolean();
			achievementsRecord.genderNeutralUnlocked = iOSARLANGA.readBoolean();
			achievementsRecord.genderNeutralMaleHaveWon = iOSARLANGA.readBoolean();
			achievementsRecord.genderNeutralFemaleHaveWon = iOSARLANGA.readBoolean();
			achievementsRecord.goldMinerUnlocked = iOSARLANGA.readBoolean();
			achievementsRecord.goblinVanquisherunlocked = iOSARLANGA.readBoolean();
			achievementsRecord.goblinVanquisherGoblinsKilledCurrent = iOSARLANGA.readInt();
			achievementsRecord.pWn3dUnlocked = iOSARLANGA.readBoolean();
			achievementsRecord.pWn3dDiedTimesCurrent = iOSARLANGA.readInt();
			achievementsRecord.couchPotatoeUnlocked = iOSARLANGA.readBoolean();
			// Undoes the multiplication by 1000 in writeAchievements.
			achievementsRecord.couchPotatoeTimePlayingCurrent = (float)iOSARLANGA.readInt() / 1000f;
			achievementsRecord.speedyMcSpeederUnlocked = iOSARLANGA.readBoolean();
			achievementsRecord.levelUpUnlocked = iOSARLANGA.readBoolean();
			achievementsRecord.powerpuffGamerUnlocked = iOSARLANGA.readBoolean();
			achievementsRecord.generousUnlocked = iOSARLANGA.readBoolean();
			achievementsRecord.generousPotionsGivedCurrent = iOSARLANGA.readInt();
			achievementsRecord.andThenThereWereNoneUnlocked = iOSARLANGA.readBoolean();
			achievementsRecord.bossmanUnlocked = iOSARLANGA.readBoolean();
			achievementsRecord.bossmanBossesKilledCurrent = iOSARLANGA.readInt();
			achievementsRecord.totallyWorthitUnlocked = iOSARLANGA.readBoolean();
			achievementsRecord.totallyWorthitCurrent = iOSARLANGA.readInt();
			// Older records stop here, so the later fields keep their defaults.
			if (version >= VERSION_CONTENT_1) {
				achievementsRecord.theBiggerTheyAreUnlocked = iOSARLANGA.readBoolean();
				achievementsRecord.theBiggerTheyAreCurrent = iOSARLANGA.readInt();
				achievementsRecord.doWantUnlocked = iOSARLANGA.readBoolean();
				achievementsRecord.doWantCurrent = iOSARLANGA.readInt();
				achievementsRecord.harHarUnlocked = iOSARLANGA.readBoolean();
				achievementsRecord.harHarCurrent = iOSARLANGA.readInt();
				achievementsRecord.jackOfAllTradesUnlocked = iOSARLANGA.readBoolean();
				achievementsRecord.jackOfAllTradesStrengthCurrent = iOSARLANGA.readInt();
				achievementsRecord.jackOfAllTradesMagicCurrent = iOSARLANGA.readInt();
				achievementsRecord.jackOfAllTradesRangeCurrent = iOSARLANGA.readInt();
				achievementsRecord.itsLikeDonkeyKongUnlocked = iOSARLANGA.readBoolean();
				achievementsRecord.itsLikeDonkeyKongCurrent = iOSARLANGA.readInt();
				achievementsRecord.bullyUnlocked = iOSARLANGA.readBoolean();
				achievementsRecord.bullyCurrent = iOSARLANGA.readInt();
				achievementsRecord.silentDungeonUnlocked = iOSARLANGA.readBoolean();
				achievementsRecord.burningManaUnlocked = iOSARLANGA.readBoolean();
				achievementsRecord.burningManaCurrent = iOSARLANGA.readInt();
				achievementsRecord.fallOfTheEldersUnlocked = iOSARLANGA.readBoolean();
				achievementsRecord.fallOfTheEldersSerpent = iOSARLANGA.readBoolean();
				achievementsRecord.fallOfTheEldersDragon = iOSARLANGA.readBoolean();
			}
		}
		AchievementController.GetInstance().SetRecord(achievementsRecord);
	}

	/// <summary>
	/// Writes the report version, then every statistic as an int, in the fixed order loadGameReport
	/// reads them. The running index is passed along but writeItem does not use it, so only the
	/// order of the calls defines the layout.
	/// </summary>
	public virtual void saveGameReport(PlayerController pc, IOSARLANGA file, int characterID)
	{
		GameReport gameReport = pc.gameReport;
		int num = 0;
		writeItem(file, characterID, CURRENT_GAMEREPORT_VERSION, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedGoblinArchers, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedGoblins, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedGooblins, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedUndeadGoblins, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedTotalGoblins, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedUndreads, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedCharredZombie, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedGhouls, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedCryptOKnights, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedTotalGhouls, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedSingingBansheesOfDoom, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedCryingBansheesOfSorrow, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedPsychoBansheesOfHate, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedManiacalBansheesOfDeath, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedTotalBanshees, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedTrolls, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedMagicalFatties, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedBigFatBowlers, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedTotalTrolls, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedCursingDemons, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedDemonsAid, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedRockDemons, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedArchDemons, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedTotalDemons, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedOrkishOrcs, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedOrcsShaman, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedOrcsChieftain, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedDreadOrcs, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedTotalOrcs, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedGreenDragons, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedTotalDragons, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedGlamazons, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedGlamazonsSniper, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedGlamazonsFaery, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedGlamazonians, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedTotalGlamazons, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedEvilSnowmen, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedGreatBallsOfFire, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedBallLightning, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedTotalGolems, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedBosses, num++);
		writeItem(file, characterID, gameReport.enemiesDefeatedTotal, num++);
		writeItem(file, characterID, gameReport.powerCastFirst, num++);
		writeItem(file, characterID, gameReport.powerCastLeftColumn1, num++);
		writeItem(file, characterID, gameReport.powerCastRightColumn1, num++);
		writeItem(file, characterID, gameReport.powerCastLeftColumn2, num++);
		writeItem(file, characterID, gameReport.powerCastRightColumn2, num++);
		writeItem(file, characterID, gameReport.powerCastLeftColumn3, num++);
		writeItem(file, characterID, gameReport.powerCastRightColumn3, num++);
		writeItem(file, characterID, gameReport.powerCastLeftColumn4, num++);
		writeItem(file, characterID, gameReport.powerCastRightColumn4, num++);
		writeItem(file, characterID, gameReport.powerCastLeftColumn5, num++);
		writeItem(file, characterID, gameReport.powerCastRightColumn5, num++);
		writeItem(file, characterID, gameReport.powerCastLast, num++);
		// Calls without an index go through the three-argument overload, which writes the same
		// single int.
		writeItem(file, characterID, gameReport.powerCastMax);
		writeItem(file, characterID, gameReport.favoritePower, num++);
		writeItem(file, characterID, gameReport.usedWeaponWithWeaponBat);
		writeItem(file, characterID, gameReport.usedWeaponWithWeaponSword);
		writeItem(file, characterID, gameReport.usedWeaponWithWeaponHammer);
		writeItem(file, characterID, gameReport.usedWeaponWithWeaponAxe);
		writeItem(file, characterID, gameReport.usedWeaponWithWeaponPistol);
		writeItem(file, characterID, gameReport.usedWeaponWithWeaponSMG);
		writeItem(file, characterID, gameReport.usedWeaponWithWeaponShattergun);
		writeItem(file, characterID, gameReport.usedWeaponWithWeaponWoodStaff);
		writeItem(file, characterID, gameReport.usedWeaponWithWeaponBladedStaff);
		writeItem(file, characterID, gameReport.usedWeaponWithWeaponBoneStaff);
		writeItem(file, characterID, gameReport.usedWeaponMax);
		writeItem(file, characterID, gameReport.favoriteWeapon, num++);
		writeItem(file, characterID, gameReport.damageDoneWithWeaponBat, num++);
		writeItem(file, characterID, gameReport.damageDoneWithWeaponSword, num++);
		writeItem(file, characterID, gameReport.damageDoneWithWeaponHammer, num++);
		writeItem(file, characterID, gameReport.damageDoneWithWeaponAxe, num++);
		writeItem(file, characterID, gameReport.damageDoneWithWeaponPistol, num++);
		writeItem(file, characterID, gameReport.damageDoneWithWeaponSMG, num++);
		writeItem(file, characterID, gameReport.damageDoneWithWeaponShattergun, num++);
		writeItem(file, characterID, gameReport.damageDoneWithWeaponWoodStaff, num++);
		writeItem(file, characterID, gameReport.damageDoneWithWeaponBladedStaff, num++);
		writeItem(file, characterID, gameReport.damageDoneWithWeaponBoneStaff, num++);
		writeItem(file, characterID, gameReport.damageDoneTotal, num++);
		writeItem(file, characterID, gameReport.itemsBoughtQuantity, num++);
		writeItem(file, characterID, gameReport.itemsSoldQuantity, num++);
		writeItem(file, characterID, gameReport.goldGathered, num++);
		writeItem(file, characterID, gameReport.goldSpent, num++);
		writeItem(file, characterID, gameReport.goldInWalletMax, num++);
		writeItem(file, characterID, gameReport.potionsTakenHealth, num++);
		writeItem(file, characterID, gameReport.potionsTakenMana, num++);
		writeItem(file, characterID, gameReport.potionsGivenToCompanions, num++);
		writeItem(file, characterID, gameReport.chestsOpened, num++);
		writeItem(file, characterID, gameReport.barrelsDestroyed, num++);
		writeItem(file, characterID, gameReport.portalsUsed, num++);
		writeItem(file, characterID, gameReport.knockedOutTimes, num++);
		writeItem(file, characterID, gameReport.timeInGame, num++);
		writeItem(file, characterID, gameReport.milesWalked, num++);
		writeItem(file, characterID, gameReport.questsCompleted, num);
	}

	/// <summary>
	/// Passes -1 as the index; the four-argument version ignores it.
	/// </summary>
	public virtual void writeItem(IOSARLANGA file, int characterID, int value)
	{
		writeItem(file, characterID, value, -1);
	}

	/// <summary>
	/// Writes only the value; neither the index nor characterID reaches the buffer.
	/// </summary>
	public virtual void writeItem(IOSARLANGA file, int characterID, int value, int index)
	{
		file.writeInt(value);
	}

	/// <summary>
	/// Reads the version int, then each statistic in save order. The version does not change what
	/// is read, so this method and saveGameReport must change together.
	/// </summary>
	public virtual void loadGameReport(PlayerController pc, IOSARLANGA file)
	{
		GameReport gameReport = pc.gameReport;
		int version = file.readInt();
		gameReport.enemiesDefeatedGoblinArchers = file.readInt();
		gameReport.enemiesDefeatedGoblins = file.readInt();
		gameReport.enemiesDefeatedGooblins = file.readInt();
		gameReport.enemiesDefeatedUndeadGoblins = file.readInt();
		gameReport.enemiesDefeatedTotalGoblins = file.readInt();
		gameReport.enemiesDefeatedUndreads = file.readInt();
		gameReport.enemiesDefeatedCharredZombie = file.readInt();
		gameReport.enemiesDefeatedGhouls = file.readInt();
		gameReport.enemiesDefeatedCryptOKnights = file.readInt();
		gameReport.enemiesDefeatedTotalGhouls = file.readInt();
		gameReport.enemiesDefeatedSingingBansheesOfDoom = file.readInt();
		gameReport.enemiesDefeatedCryingBansheesOfSorrow = file.readInt();
		gameReport.enemiesDefeatedPsychoBansheesOfHate = file.readInt();
		gameReport.enemiesDefeatedManiacalBansheesOfDeath = file.readInt();
		gameReport.enemiesDefeatedTotalBanshees = file.readInt();
		gameReport.enemiesDefeatedTrolls = file.readInt();
		gameReport.enemiesDefeatedMagicalFatties = file.readInt();
		gameReport.enemiesDefeatedBigFatBowlers = file.readInt();
		gameReport.enemiesDefeatedTotalTrolls = file.readInt();
		gameReport.enemiesDefeatedCursingDemons = file.readInt();
		gameReport.enemiesDefeatedDemonsAid = file.readInt();
		gameReport.enemiesDefeatedRockDemons = file.readInt();
		gameReport.enemiesDefeatedArchDemons = file.readInt();
		gameReport.enemiesDefeatedTotalDemons = file.readInt();
		gameReport.enemiesDefeatedOrkishOrcs = file.readInt();
		gameReport.enemiesDefeatedOrcsShaman = file.readInt();
		gameReport.enemiesDefeatedOrcsChieftain = file.readInt();
		gameReport.enemiesDefeatedDreadOrcs = file.readInt();
		gameReport.enemiesDefeatedTotalOrcs = file.readInt();
		gameReport.enemiesDefeatedGreenDragons = file.readInt();
		gameReport.enemiesDefeatedTotalDragons = file.readInt();
		gameReport.enemiesDefeatedGlamazons = file.readInt();
		gameReport.enemiesDefeatedGlamazonsSniper = file.readInt();
		gameReport.enemiesDefeatedGlamazonsFaery = file.readInt();
		gameReport.enemiesDefeatedGlamazonians = file.readInt();
		gameReport.enemiesDefeatedTotalGlamazons = file.readInt();
		gameReport.enemiesDefeatedEvilSnowmen = file.readInt();
		gameReport.enemiesDefeatedGreatBallsOfFire = file.readInt();
		gameReport.enemiesDefeatedBallLightning = file.readInt();
		gameReport.enemiesDefeatedTotalGolems = file.readInt();
		gameReport.enemiesDefeatedBosses = file.readInt();
		gameReport.enemiesDefeatedTotal = file.readInt();
		gameReport.powerCastFirst = file.readInt();
		gameReport.powerCastLeftColumn1 = file.readInt();
		gameReport.powerCastRightColumn1 = file.readInt();
		gameReport.powerCastLeftColumn2 = file.readInt();
		gameReport.powerCastRightColumn2 = file.readInt();
		gameReport.powerCastLeftColumn3 = file.readInt();
		gameReport.powerCastRightColumn3 = file.readInt();
		gameReport.powerCastLeftColumn4 = file.readInt();
		gameReport.powerCastRightColumn4 = file.readInt();
		gameReport.powerCastLeftColumn5 = file.readInt();
		gameReport.powerCastRightColumn5 = file.readInt();
		gameReport.powerCastLast = file.readInt();
		gameReport.powerCastMax = file.readInt();
		gameReport.favoritePower = file.readInt();
		gameReport.usedWeaponWithWeaponBat = file.readInt();
		gameReport.usedWeaponWithWeaponSword = file.readInt();
		gameReport.usedWeaponWithWeaponHammer = file.readInt();
		gameReport.usedWeaponWithWeaponAxe = file.readInt();
		gameReport.usedWeaponWithWeaponPistol = file.readInt();
		gameReport.usedWeaponWithWeaponSMG = file.readInt();
		gameReport.usedWeaponWithWeaponShattergun = file.readInt();
		gameReport.usedWeaponWithWeaponWoodStaff = file.readInt();
		gameReport.usedWeaponWithWeaponBladedStaff = file.readInt();
		gameReport.usedWeaponWithWeaponBoneStaff = file.readInt();
		gameReport.usedWeaponMax = file.readInt();
		gameReport.favoriteWeapon = file.readInt();
		gameReport.damageDoneWithWeaponBat = file.readInt();
		gameReport.damageDoneWithWeaponSword = file.readInt();
		gameReport.damageDoneWithWeaponHammer = file.readInt();
		gameReport.damageDoneWithWeaponAxe = file.readInt();
		gameReport.damageDoneWithWeaponPistol = file.readInt();
		gameReport.damageDoneWithWeaponSMG = file.readInt();
		gameReport.damageDoneWithWeaponShattergun = file.readInt();
		gameReport.damageDoneWithWeaponWoodStaff = file.readInt();
		gameReport.damageDoneWithWeaponBladedStaff = file.readInt();
		gameReport.damageDoneWithWeaponBoneStaff = file.readInt();
		gameReport.damageDoneTotal = file.readInt();
		gameReport.itemsBoughtQuantity = file.readInt();
		gameReport.itemsSoldQuantity = file.readInt();
		gameReport.goldGathered = file.readInt();
		gameReport.goldSpent = file.readInt();
		gameReport.goldInWalletMax = file.readInt();
		gameReport.potionsTakenHealth = file.readInt();
		gameReport.potionsTakenMana = file.readInt();
		gameReport.potionsGivenToCompanions = file.readInt();
		gameReport.chestsOpened = file.readInt();
		gameReport.barrelsDestroyed = file.readInt();
		gameReport.portalsUsed = file.readInt();
		gameReport.knockedOutTimes = file.readInt();
		gameReport.timeInGame = file.readInt();
		gameReport.milesWalked = file.readInt();
		gameReport.questsCompleted = file.readInt();
	}

	/// <summary>
	/// The field is a decimal integer parsed with the invariant culture; int.Parse throws
	/// FormatException on anything else, an empty field included.
	/// </summary>
	public virtual void loadTutorials(string data)
	{
		setTutorials(int.Parse(data, NumberFormatInfo.InvariantInfo));
	}

	/// <summary>
	/// Packs nine tutorial flags into bits 0 to 8. Example: tutorial active, welcome tip and combat
	/// tip give 1 | 2 | 16 = 19.
	/// </summary>
	public virtual int getTutorials()
	{
		int flags = 0;
		if (QuestSystem.tutorialActive) {
			flags |= 1;
		}
		if (QuestSystem.tutorialTipWelcome) {
			flags |= 2;
		}
		if (QuestSystem.tutorialTipTalk) {
			flags |= 4;
		}
		if (QuestSystem.tutorialTipQuestlog) {
			flags |= 8;
		}
		if (QuestSystem.tutorialTipCombat) {
			flags |= 0x10;
		}
		if (QuestSystem.tutorialTipHit) {
			flags |= 0x20;
		}
		if (QuestSystem.tutorialTipItem) {
			flags |= 0x40;
		}
		if (QuestSystem.tutorialTipQuickbar) {
			flags |= 0x80;
		}
		if (QuestSystem.tutorialTipLevelup) {
			flags |= 0x100;
		}
		return flags;
	}

	/// <summary>
	/// Inverse of getTutorials. Bits above 0x100 are ignored, and 0 clears every flag, which is
	/// what LoadCallback passes for a rejected record.
	/// </summary>
	public virtual void setTutorials(int value)
	{
		QuestSystem.tutorialActive = ((value & 1) != 0);
		QuestSystem.tutorialTipWelcome = ((value & 2) != 0);
		QuestSystem.tutorialTipTalk = ((value & 4) != 0);
		QuestSystem.tutorialTipQuestlog = ((value & 8) != 0);
		QuestSystem.tutorialTipCombat = ((value & 0x10) != 0);
		QuestSystem.tutorialTipHit = ((value & 0x20) != 0);
		QuestSystem.tutorialTipItem = ((value & 0x40) != 0);
		QuestSystem.tutorialTipQuickbar = ((value & 0x80) != 0);
		QuestSystem.tutorialTipLevelup = ((value & 0x100) != 0);
	}

	public virtual void Main()
	{
	}
}
