// Stand-in for the game engine (UnityEngine): small core types (layers, time, application, resources, log, coroutines).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public partial struct LayerMask
	{
		static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", null, null, null,
			"Player", "Companions", "Neutrals", "Enemies", "CameraCollider", "Terrain" };
		int m_Mask;
		public int value { get { return m_Mask; } set { m_Mask = value; } }
		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m = default(LayerMask); m.m_Mask = intVal; return m; }
		/// <summary>Layer number of a layer name; -1 when there is no such layer.</summary>
		public static int NameToLayer(string layerName) { return Array.IndexOf(s_Names, layerName); }
	}

	public static partial class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		/// <summary>The step the frame loop advances each frame.</summary>
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		/// <summary>Unscaled time, advanced by one fixed step a frame (not the wall clock), so runs repeat.</summary>
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		public static int frameCount { get; internal set; }
		internal static float levelLoadTime;
	}

	public static partial class Application
	{
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get; set; }
		public static string dataPath { get; set; } = AppContext.BaseDirectory.TrimEnd('/', '\\');
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; }
		/// <summary>Where ExternalCall goes (the page stand-in sets this).</summary>
		public static Action<string, object[]> externalCallHandler;
		public static void ExternalCall(string functionName, params object[] args) { if (externalCallHandler != null) externalCallHandler(functionName, args); }
		/// <summary>The page stand-in runs no script.</summary>
		public static void ExternalEval(string script) { }
		// The web player streams its levels: one can load once its data (the scene bundle NAME.unity3d)
		// has been downloaded, and where the host has a builder for it.
		public static bool CanStreamedLevelBeLoaded(string levelName) { return levelName != null && Engine.LevelBuilders.ContainsKey(levelName) && s_StreamedLevels.Contains(levelName); }
		internal static System.Collections.Generic.HashSet<string> s_StreamedLevels = new System.Collections.Generic.HashSet<string>();
		/// <summary>Loads at the end of the current frame: destroys the scene (except DontDestroyOnLoad), runs the builder,
		/// sends OnLevelWasLoaded to active objects.</summary>
		public static void LoadLevel(string name) { Engine.RequestLevel(name, false); }
		/// <summary>Loads at the end of the current frame: runs the builder; nothing is destroyed and no message is sent.</summary>
		public static void LoadLevelAdditive(string name) { Engine.RequestLevel(name, true); }
	}

	public static partial class Resources
	{
		/// <summary>Reads a text file from the Resources folder beside the running assembly, as a TextAsset.</summary>
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			string root = Path.Combine(AppContext.BaseDirectory, "Resources");
			foreach (string ext in new[] { "", ".txt", ".bytes" })
			{
				string file = Path.Combine(root, path + ext);
				if (!File.Exists(file)) continue;
				TextAsset asset = new TextAsset();
				if (ext == ".bytes") asset.bytes = File.ReadAllBytes(file); else asset.text = File.ReadAllText(file);
				asset.name = Path.GetFileNameWithoutExtension(file);
				return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
			}
			return null;
		}
	}

	public static partial class Debug
	{
		public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Log(message); }
		public static void LogError(object message) { Log(message); }
		public static void Break() { }
	}

	public partial class YieldInstruction { }

	public partial class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	/// <summary>A running coroutine: the engine steps it each frame when what it waits for is done.</summary>
	public partial class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal Stack<System.Collections.IEnumerator> m_Routine = new Stack<System.Collections.IEnumerator>();
		internal object m_Wait;
		internal float m_ResumeAt;
		internal int m_LastFrame;
		internal bool m_Done;

		internal bool Due()
		{
			// a coroutine goes on at most once a frame
			if (m_LastFrame >= Time.frameCount) return false;
			if (m_Wait is WaitForSeconds) return Time.time >= m_ResumeAt - 1e-5f;
			if (m_Wait is Coroutine) return ((Coroutine)m_Wait).m_Done;
			// WWW (and any yielded object with a bool isDone): wait until it is done
			System.Reflection.PropertyInfo isDone = m_Wait == null ? null : m_Wait.GetType().GetProperty("isDone");
			if (isDone != null && isDone.PropertyType == typeof(bool)) return (bool)isDone.GetValue(m_Wait);
			return true;
		}

		/// <summary>Runs the routine to its next yield.</summary>
		internal void Step()
		{
			m_LastFrame = Time.frameCount;
			m_Wait = null;
			try
			{
				while (m_Routine.Count > 0)
				{
					System.Collections.IEnumerator top = m_Routine.Peek();
					if (!top.MoveNext()) { m_Routine.Pop(); continue; }
					object y = top.Current;
					// a yielded enumerator runs nested, as UnityScript's yield of a coroutine function
					if (y is System.Collections.IEnumerator) { m_Routine.Push((System.Collections.IEnumerator)y); continue; }
					m_Wait = y;
					if (y is WaitForSeconds) m_ResumeAt = Time.time + ((WaitForSeconds)y).m_Seconds;
					return;
				}
			}
			catch (Exception e) { Engine.LogException(e); }
			m_Done = true;
		}
	}

	public partial class Collision { }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
