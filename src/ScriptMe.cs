/*
 * Runs a trigger script read from a Base64 resource: the constructor keeps the decoded text,
 * load(level) parses the global triggers plus one level's triggers into condition and event lists,
 * and process(dt) is called repeatedly to test armed triggers and run the events of those that
 * fire. Conditions and events share state through script_var, script_timer (absolute expiry times
 * on the playing_time clock) and script_activated. load must run before process, kill, setVars or
 * getVars, since it allocates those arrays. With DEBUG on and script number 1, state changes are
 * mirrored to a socket as length-prefixed text and 16-bit values.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class ScriptMe
{
	public bool DEBUG;
	
	public bool VERBOSE;
	
	[NonSerialized]
	public static int SCRIPT_VAR_COUNT = 16;
	
	[NonSerialized]
	public static int SCRIPT_TIMER_COUNT = 7;
	
	/// <summary>
	/// Index of the type code in every entry; as an unassigned static it is 0.
	/// </summary>
	[NonSerialized]
	public static int SCRIPT_TYPE;
	
	[NonSerialized]
	private static int SCRIPT_EVENT = 1;
	
	/// <summary>
	/// Slot in script_data; as an unassigned static it is 0, so conditions sit in slot 0 and events
	/// in slot 1.
	/// </summary>
	[NonSerialized]
	private static int SCRIPT_CONDITION;
	
	[NonSerialized]
	private static int SCRIPT_FRAMES_TO_BE_IDLE = 3;
	
	[NonSerialized]
	public static int SAVEARRAY_SIZE = SCRIPT_VAR_COUNT + 1;
	
	[NonSerialized]
	private static int SCRIPT_DATA_COUNT = 2;
	
	private USocket socket;
	
	private string File;
	
	public int script_current;
	
	public IScriptable scriptable;
	
	/// <summary>
	/// Holds conditions and events; each holds one Array per trigger, and each of those one Array
	/// per entry whose first value is the type code.
	/// </summary>
	private Array script_data;
	
	/// <summary>
	/// True for a trigger when one of its condition entries starts with the OR code 0.
	/// </summary>
	private bool[] script_has_or;
	
	private int[] script_var;
	
	public int[] script_timer;
	
	/// <summary>
	/// True while a trigger is armed and may fire; cleared when it fires unless one of its events
	/// rearms it.
	/// </summary>
	public bool[] script_activated;
	
	/// <summary>
	/// Set to each trigger index as process walks them, so it keeps the last index checked.
	/// </summary>
	public int currentTrigger;
	
	private int trigger_count;
	
	private int script_level_count;
	
	/// <summary>
	/// Global triggers take indices 0 to global_trigger_count − 1 and the level's triggers follow.
	/// </summary>
	private int global_trigger_count;
	
	private int script_frames_idle;
	
	/// <summary>
	/// Sum of every dt since the last kill; timers store absolute values on this clock.
	/// </summary>
	private int playing_time;
	
	private int scriptNumber;
	
	private bool debugHasError;
	
	private string scriptStringData;
	
	[NonSerialized]
	private static int debugUpdateTimers;
	
	public ScriptMe(int scriptNumber, IScriptable @delegate)
	{
		bool verbose = DEBUG;
		if (verbose)
		{
			verbose = false;
		}
		VERBOSE = verbose;
		File = "ScriptMe";
		script_current = -1;
		this.scriptNumber = scriptNumber;
		// Only the decoded text is kept here; parsing waits for load.
		TextAsset fileData = Resources.Load(File + scriptNumber, typeof(TextAsset)) as TextAsset;
		scriptStringData = Base64.decode(fileData.text);
		scriptable = @delegate;
		if (DEBUG)
		{
			// Only script 1 gets a debug socket, and it is dropped again if it failed to connect.
			if (scriptNumber == 1)
			{
				socket = new USocket("127.0.0.1", 2275);
			}
			if (VERBOSE)
			{
				Debug.Log("ojo... socket debugging may crash the sarlangas");
			}
			if (socket != null && !socket.isConnected())
			{
				socket = null;
			}
		}
	}
	
	/// <summary>
	/// Stops every timer, restarts the clock and rearms all triggers; variables and the loaded
	/// level stay as they are. Needs a prior load, which allocates script_timer and sets
	/// trigger_count.
	/// </summary>
	public virtual void kill()
	{
		playing_time = 0;
		for (int i = 0; i < SCRIPT_TIMER_COUNT; i++)
		{
			script_timer[i] = 0;
		}
		for (int j = 0; j < trigger_count; j++)
		{
			script_activated[j] = true;
		}
	}
	
	private void debugSend()
	{
		// Each debug helper does nothing unless this is script 1 with a live socket.
		if (scriptNumber != 1)
		{
			return;
		}
		if (socket == null)
		{
			return;
		}
		socket.write("flush();");
	}
	
	private void debugInt(int val)
	{
		if (scriptNumber != 1)
		{
			return;
		}
		if (socket == null)
		{
			return;
		}
		// Sends the low 16 bits as two characters, high byte first: 300 goes out as 1 then 44.
		byte[] a = new byte[2];
		a[0] = ((byte)((val >> 8) & 255));
		a[1] = ((byte)((val) & 255));
		string b = System.Text.Encoding.ASCII.GetString(a);
		socket.write(b);
	}
	
	private void debug(string s)
	{
		if (scriptNumber != 1)
		{
			return;
		}
		if (socket == null)
		{
			return;
		}
		// Each text message is framed as its length, sent as 16 bits, then the text itself.
		debugInt(Extensions.get_length(s));
		socket.write(s);
	}
	
	public virtual void load(int level)
	{
		if (DEBUG)
		{
			if (VERBOSE)
			{
				Debug.Log("CONSOLE");
			}
			if (VERBOSE)
			{
				Debug.Log("Loading script: " + level);
			}
			if (VERBOSE)
			{
				debug("CONSOLE");
			}
			if (VERBOSE)
			{
				debug("Loading script: " + level);
			}
			debugSend();
		}
		script_data = null;
		// A fresh container on every load, so a reload never mixes old and new trigger lists;
		// timers and variables are allocated only once and survive reloads.
		script_data = new Array(SCRIPT_DATA_COUNT);
		if (script_timer == null)
		{
			script_timer = new int[SCRIPT_TIMER_COUNT];
		}
		if (script_var == null)
		{
			script_var = new int[SCRIPT_VAR_COUNT];
		}
		StringStream stream = new StringStream(scriptStringData);
		script_level_count = stream.readUnsignedByte();
		if (DEBUG && VERBOSE)
		{
			Debug.Log("Scripts count " + script_level_count);
		}
		global_trigger_count = stream.readUnsignedByte();
		if (DEBUG && VERBOSE)
		{
			Debug.Log("global_trigger_count " + global_trigger_count);
		}
		// Per-level trigger counts start at byte 2, so this skip makes byte 2 + level the next one
		// read.
		stream.skipBytes(level);
		trigger_count = global_trigger_count + stream.readUnsignedByte();
		script_has_or = new bool[trigger_count];
		if (DEBUG && VERBOSE)
		{
			Debug.Log("level trigger count " + (trigger_count - global_trigger_count));
		}
		// Moves to byte script_level_count + 1, where two big-endian offsets follow: the start of
		// the trigger data, then the base that per-level offsets are measured against.
		stream.skipBytes((script_level_count - level) - 2);
		int dataOffset = stream.readUnsignedShort();
		int dataOffsetLevel = stream.readUnsignedShort();
		// The per-level offset table starts at byte script_level_count + 5, and the entry for this
		// level lies 2 × level further on.
		stream.skipBytes(level << 1);
		int level_data_count = stream.readUnsignedShort() - dataOffsetLevel;
		// The position is now script_level_count + 7 + 2 × level, so this lands exactly on
		// dataOffset: with 5 levels and level 2 the stream is at 16 and skips dataOffset − 16.
		stream.skipBytes((dataOffset - ((script_level_count + 7) + (level << 1))));
		int header = 0;
		int _len = -1;
		int f = -1;
		// Pass 0 fills the global triggers from dataOffset on; pass 1 moves to this level's block
		// and fills indices from global_trigger_count up. In each pass all conditions are read
		// before all events.
		for (int j = 0; j < 2; j++)
		{
			if (j == 1)
			{
				// level_data_count is this level's table entry minus dataOffsetLevel, counted from
				// where the global entries ended.
				stream.skipBytes(level_data_count);
			}
			for (int i = 0; i < SCRIPT_DATA_COUNT; i++)
			{
				if (j == 0)
				{
					// Only pass 0 allocates, so pass 1 fills the same per-kind arrays.
					script_data[i] = new Array(trigger_count);
				}
				if (j != 0)
				{
					f = global_trigger_count;
				}
				else
				{
					f = 0;
				}
				while (f < ((j != 0) ? trigger_count : global_trigger_count))
				{
					Array triggers = (Array)script_data[i];
					// Each trigger starts with the number of its entries.
					triggers[f] = new Array(stream.readUnsignedByte());
					Array eventsArbol = (Array)triggers[f];
					for (int k = 0; k < eventsArbol.length; k++)
					{
						// The upper seven bits give the value count and the low bit picks 16-bit
						// over 8-bit values: 7 means three 16-bit values, 4 means two 8-bit ones.
						header = stream.readUnsignedByte();
						eventsArbol[k] = new Array();
						_len = 0;
						for (; _len < header >> 1; _len++)
						{
							Array tri = (Array)eventsArbol[k];
							if ((header & 1) != 0)
							{
								tri[_len] = stream.readShort();
							}
							else
							{
								tri[_len] = stream.readByte();
							}
							// Only conditions are checked, and only their first value, the type
							// code, where 0 is the OR code.
							if (i == 0 && _len == 0 && Boo.Lang.Runtime.RuntimeServices.EqualityOperator(tri[_len], 0))
							{
								script_has_or[f] = true;
							}
						}
					}
					f++;
				}
			}
		}
		// The first load arms every trigger; later loads keep each global trigger's state and
		// rearm every level trigger, so a global trigger that has fired stays spent across levels.
		if (script_activated == null)
		{
			script_activated = new bool[trigger_count];
			f = 0;
			for (; f < trigger_count; f++)
			{
				script_activated[f] = true;
			}
		}
		else
		{
			bool[] previous = script_activated;
			script_activated = new bool[trigger_count];
			f = 0;
			for (; f < trigger_count; f++)
			{
				script_activated[f] = f >= global_trigger_count || previous[f];
			}
		}
		script_current = level;
		// Snapshot for the debugger: level, trigger counts and array sizes, then level trigger
		// states followed by global ones (0 armed, 1 fired), then variables and timers.
		if (DEBUG)
		{
			debug("ALL");
			debugInt(script_current);
			debugInt(trigger_count - global_trigger_count);
			debugInt(global_trigger_count);
			debugInt(SCRIPT_VAR_COUNT);
			debugInt(SCRIPT_TIMER_COUNT);
			f = global_trigger_count;
			for (; f < trigger_count; f++)
			{
				int state;
				if (script_activated[f])
				{
					state = 0;
				}
				else
				{
					state = 1;
				}
				debugInt(state);
			}
			f = 0;
			for (; f < global_trigger_count; f++)
			{
				int state;
				if (script_activated[f])
				{
					state = 0;
				}
				else
				{
					state = 1;
				}
				debugInt(state);
			}
			f = 0;
			for (; f < SCRIPT_VAR_COUNT; f++)
			{
				debugInt(script_var[f]);
			}
			f = 0;
			for (; f < SCRIPT_TIMER_COUNT; f++)
			{
				debugInt(script_timer[f]);
			}
			debugSend();
		}
	}
	
	public virtual int getLevel()
	{
		return script_current;
	}
	
	/// <summary>
	/// Copies into the live variables from index 0; more than 16 values overruns script_var, and
	/// fewer leave the rest unchanged.
	/// </summary>
	public virtual void setVars(int[] what)
	{
		for (int i = 0; i < Extensions.get_length(what); i++)
		{
			script_var[i] = what[i];
		}
	}
	
	public virtual int[] getVars()
	{
		// Returns the live array, so the caller's changes reach the script.
		return script_var;
	}
	
	/// <summary>
	/// Adds dt to the clock and walks the triggers in index order, global ones first. The first
	/// armed trigger whose conditions pass fires and ends the call, unless one of its events is
	/// CONTINUE_SCRIPT, in which case later triggers are still checked.
	/// </summary>
	public virtual void process(int dt)
	{
		bool load_new = false;
		bool condition_true;
		condition_true = false;
		bool has_or;
		has_or = false;
		Array allTriggers = null;
		int[] tri = null;
		int _h = -99;
		int _tipo = -99;
		// condition_true is always true here, so the idle counter grows every frame; a trigger
		// that fires below sets it back to 0.
		condition_true = true;
		playing_time += dt;
		if (DEBUG)
		{
			// Debug only: expired timers are marked -666 and reported once, and a countdown is
			// sent when more than 250 of dt have built up; the first countdown clears the shared
			// counter, so one timer is reported per period.
			debugUpdateTimers += dt;
			for (int l = 0; l < SCRIPT_TIMER_COUNT; l++)
			{
				if (script_timer[l] != 0 && script_timer[l] != -666)
				{
					if (script_timer[l] <= playing_time)
					{
						script_timer[l] = -666;
						debug("TIMER");
						debugInt(l);
						debugInt(-666);
						debugSend();
					}
					else if (debugUpdateTimers > 250)
					{
						debugUpdateTimers = 0;
						debug("TMRTICK");
						debugInt(l);
						debugInt(script_timer[l] - playing_time);
						debugSend();
					}
				}
			}
		}
		if (condition_true)
		{
			script_frames_idle++;
		}
		else
		{
			script_frames_idle = 0;
		}
		for (int j = 0; j < trigger_count; j++)
		{
			currentTrigger = j;
			if (j < global_trigger_count)
			{
				// _h only labels the debug log: global triggers show as 800000 + index, level
				// triggers as their index within the level.
				_h = 800000 + j;
			}
			else
			{
				_h = j - global_trigger_count;
			}
			if (script_activated[j])
			{
				condition_true = true;
				has_or = script_has_or[j];
				Array conditions = (Array)script_data[SCRIPT_CONDITION];
				allTriggers = (Array)conditions[j];
				// Without OR, entries combine as AND and the first false one ends the scan. With
				// OR, entries form groups split by OR entries: a false group skips ahead to the
				// next OR, which resets the result to true, and a true group reaching an OR stops
				// the scan. For example, [GET_VAR false, OR, ALWAYS] fires through the second
				// group.
				for (int k = 0; k < allTriggers.length; k++)
				{
					Array trigger = (Array)allTriggers[k];
					tri = (int[])Boo.Lang.Runtime.RuntimeServices.Coerce(allTriggers[k], typeof(int[]));
					if (has_or && !condition_true && tri[SCRIPT_TYPE] != IScriptCondition.OR)
					{
						continue;
					}
					_tipo = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(trigger[SCRIPT_TYPE]);
					if (_tipo == IScriptCondition.OR)
					{
						if (condition_true)
						{
							k = allTriggers.length;
						}
						else
						{
							condition_true = true;
						}
					}
					else if (_tipo == IScriptCondition.LAST_TRIGGER)
					{
						// Passes only once the trigger just before this one has fired and stayed
						// disarmed.
						if (script_activated[j - 1])
						{
							condition_true = false;
						}
					}
					else if (_tipo == IScriptCondition.GET_QUEST)
					{
						// Compares the loaded level with tri[2] using operator code tri[1].
						condition_true = operatorThing(script_current, tri[2], tri[1]);
					}
					else if (_tipo == IScriptCondition.NEVER)
					{
						condition_true = false;
					}
					else if (_tipo == IScriptCondition.SCRIPT_IDLE)
					{
						// Passes only when at least three calls, this one included, have run since
						// a trigger last fired.
						if (script_frames_idle < SCRIPT_FRAMES_TO_BE_IDLE)
						{
							condition_true = false;
						}
					}
					else if (_tipo == IScriptCondition.GET_VAR)
					{
						// Compares variable tri[1] with tri[3] using operator code tri[2].
						condition_true = operatorThing(script_var[tri[1]], tri[3], tri[2]);
					}
					else if (_tipo == IScriptCondition.TIMER_TRIGGERED)
					{
						// A zero timer is unset; a timer that passes is cleared, so it satisfies
						// the condition only once. The debug marker -666 is nonzero and below any
						// non-negative clock, so it still passes.
						if (script_timer[tri[1]] == 0 || script_timer[tri[1]] > playing_time)
						{
							condition_true = false;
						}
						else
						{
							script_timer[tri[1]] = 0;
						}
					}
					else if (_tipo == IScriptCondition.ALWAYS)
					{
						condition_true = true;
					}
					else
					{
						// Any other code goes to the delegate, whose default answer is false.
						condition_true = scriptable.onScriptCondition(tri, scriptNumber);
					}
					if (!condition_true && !has_or)
					{
						break;
					}
				}
				if (condition_true)
				{
					if (DEBUG)
					{
						if (VERBOSE)
						{
							Debug.Log(("Triggered: " + _h + " on ") + ((_h < 800000) ? ("Level " + script_current) : "Global"));
						}
						debug("TRIGGER");
						debugInt(j);
						debugSend();
					}
					// Disarmed before the events run, so a PRESERVE_TRIGGER entry anywhere in the
					// list rearms it.
					script_activated[j] = false;
					script_frames_idle = 0;
					Array events = (Array)script_data[SCRIPT_EVENT];
					allTriggers = (Array)events[j];
					for (int k = 0; k < allTriggers.length; k++)
					{
						tri = (int[])Boo.Lang.Runtime.RuntimeServices.Coerce(allTriggers[k], typeof(int[]));
						_tipo = tri[SCRIPT_TYPE];
						if (_tipo == IScriptEvent.PRESERVE_TRIGGER)
						{
							if (DEBUG)
							{
								debug("PRESERVE");
								debugInt(j);
							}
							script_activated[j] = true;
						}
						else if (_tipo == IScriptEvent.SET_VAR)
						{
							script_var[tri[1]] = tri[2];
							if (VERBOSE)
							{
								Debug.Log((("SET_VAR[" + tri[1]) + "] = ") + tri[2]);
							}
							if (DEBUG)
							{
								debug("VAR");
								debugInt(tri[1]);
								debugInt(tri[2]);
								debugSend();
							}
						}
						else if (_tipo == IScriptEvent.TIMER_SET)
						{
							// Stores an absolute expiry: at clock 1000, a delay of 500 gives 1500.
							script_timer[tri[1]] = playing_time + tri[2];
							if (DEBUG)
							{
								debug("TIMER");
								debugInt(tri[1]);
								debugInt(tri[2]);
								debugSend();
								if (VERBOSE)
								{
									Debug.Log((((("######  SETTING TIMMER " + tri[1]) + " FOR ") + tri[2]) + " ms"));
								}
							}
						}
						else if (_tipo == IScriptEvent.CONTINUE_SCRIPT)
						{
							load_new = true;
						}
						else if (_tipo == IScriptEvent.SET_QUEST)
						{
							if (DEBUG)
							{
								if (VERBOSE)
								{
									Debug.Log("SETTING QUEST TO: " + tri[1]);
								}
							}
							// Reloads the data for level tri[1] mid-loop; this trigger's remaining
							// events still come from the list already held in allTriggers, and
							// later iterations read the newly loaded triggers.
							load(tri[1]);
							if (tri[1] > 1)
							{
								((PlayerController)PlayerController.getPlayer().GetComponent(typeof(PlayerController))).gameReport.CompleteQuest();
							}
						}
						else if (_tipo == IScriptEvent.INC_VAR)
						{
							script_var[tri[1]] = script_var[tri[1]] + 1;
							if (DEBUG)
							{
								debug("VAR");
								debugInt(tri[1]);
								debugInt(script_var[tri[1]]);
								debugSend();
							}
						}
						else if (_tipo == IScriptEvent.DEC_VAR)
						{
							script_var[tri[1]] = script_var[tri[1]] - 1;
							if (DEBUG)
							{
								debug("VAR");
								debugInt(tri[1]);
								debugInt(script_var[tri[1]]);
								debugSend();
							}
						}
						else if (_tipo == IScriptEvent.NOTHING)
						{
							continue;
						}
						else
						{
							scriptable.onScriptEvent(tri, scriptNumber);
						}
					}
					// Without CONTINUE_SCRIPT, at most one trigger fires per call.
					if (!load_new)
					{
						return;
					}
					load_new = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Operator codes: 0 is a &lt; b, 1 is a == b, 2 is a &gt; b, and anything else is a != b, so
	/// operatorThing(5, 3, 2) is true.
	/// </summary>
	public static bool operatorThing(int a, int b, int operation)
	{
		bool result = false;
		if (operation == 0)
		{
			result = a < b;
		}
		else if (operation == 1)
		{
			result = a == b;
		}
		else if (operation == 2)
		{
			result = a > b;
		}
		else
		{
			result = a != b;
		}
		return result;
	}
}
