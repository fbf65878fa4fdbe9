// Stand-in for the game engine (UnityEngine): the frame loop the host and tests drive (lifecycle calls, coroutines, destroys, level loads).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Scene builders by scene name, run by Application.LoadLevel / LoadLevelAdditive.</summary>
		public static Dictionary<string, Action> LevelBuilders = new Dictionary<string, Action>();

		internal static List<GameObject> s_Objects = new List<GameObject>();
		internal static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> s_Coroutines = new List<Coroutine>();
		static List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
		static double s_Time, s_RealTime;
		static string s_PendingLevel;
		static bool s_PendingAdditive;
		static Dictionary<(Type, string), MethodInfo[]> s_Methods = new Dictionary<(Type, string), MethodInfo[]>();
		static Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

		/// <summary>Runs one frame: time advances one fixed step; Start/Main; FixedUpdate; Update; Start/Main of
		/// what Update added (the engine's delayed calls) and coroutines; LateUpdate; OnGUI; input rolls over;
		/// pending destroys; a requested level load.</summary>
		public static void Frame()
		{
			Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
			s_Time += Time.deltaTime;
			s_RealTime += Time.fixedDeltaTime;
			Time.time = (float)s_Time;
			Time.realtimeSinceStartup = (float)s_RealTime;
			Time.frameCount++;
			StartPending();
			CallAll("FixedUpdate", true);
			CallAll("Update", true);
			StartPending();
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.m_Done) continue;
				MonoBehaviour o = c.m_Owner;
				if (o.m_Destroyed || !o.m_GameObject.activeInHierarchy) { c.m_Done = true; continue; }
				if (c.Due()) c.Step();
			}
			CallAll("LateUpdate", true);
			GUI.BeginFrame();
			CallAll("OnGUI", false);
			Input.EndFrame();
			foreach (var p in s_PendingDestroy.ToArray())
				if (p.Value <= Time.time) { s_PendingDestroy.Remove(p); DestroyNow(p.Key); }
			if (s_PendingLevel != null) LoadLevelNow();
			Cleanup();
		}

		/// <summary>Drops every object (no callbacks) and resets time and the loaded level (for tests).</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_Objects) { go.m_Destroyed = true; foreach (Component c in go.m_Components) c.m_Destroyed = true; }
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_Coroutines.Clear();
			s_PendingDestroy.Clear();
			s_PendingLevel = null;
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = Time.levelLoadTime = 0f;
			s_Time = s_RealTime = 0;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.02f;
			Application.loadedLevelName = "";
			Application.s_StreamedLevels.Clear();
			// A new start of the program: the engine's own settings and input as at launch.
			Random.seed = 12345;
			Object.s_NextInstanceID = 0;
			Input.Clear();
			Screen.SetResolution(1024, 768, false);
			QualitySettings.currentLevel = QualityLevel.Good;
			Application.loadedLevel = 0;
		}

		/// <summary>Sends OnApplicationQuit to every behaviour.</summary>
		public static void Quit()
		{
			foreach (MonoBehaviour b in s_Behaviours.ToArray()) if (b.m_Awoken && !b.m_Destroyed) Call(b, "OnApplicationQuit");
		}

		/// <summary>Makes an object a prefab: not part of the scene (no lifecycle calls, not found, kept on level load),
		/// only a source for Instantiate. Call it before adding scripts so their Awake does not run.</summary>
		public static GameObject Prefab(GameObject go)
		{
			go.m_IsAsset = true;
			ActivateTree(go);
			return go;
		}

		internal static void RequestLevel(string name, bool additive) { s_PendingLevel = name; s_PendingAdditive = additive; }

		static void LoadLevelNow()
		{
			string name = s_PendingLevel;
			s_PendingLevel = null;
			if (!s_PendingAdditive)
				foreach (GameObject go in s_Objects.ToArray())
					if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_IsAsset && !go.m_DontDestroyOnLoad) DestroyNow(go);
			Cleanup();
			Action builder;
			if (!LevelBuilders.TryGetValue(name, out builder)) { Debug.LogError("Level '" + name + "' couldn't be loaded"); return; }
			int index = new List<string>(LevelBuilders.Keys).IndexOf(name);
			Application.loadedLevelName = name;
			Application.loadedLevel = index;
			Time.levelLoadTime = Time.time;
			builder();
			// The engine sends OnLevelWasLoaded after LoadLevel only, to active objects; an additive load sends none.
			if (!s_PendingAdditive)
				foreach (MonoBehaviour b in s_Behaviours.ToArray())
					if (b.m_Awoken && !b.m_Destroyed && b.m_GameObject.activeInHierarchy) CallMessage(b, "OnLevelWasLoaded", index);
		}

		static void Cleanup()
		{
			s_Objects.RemoveAll(o => o.m_Destroyed);
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		static void CallAll(string method, bool started)
		{
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
				if (b.m_On && !b.m_Destroyed && (b.m_Started || !started)) Call(b, method);
		}

		static void StartPending()
		{
			for (bool any = true; any;)
			{
				any = false;
				foreach (MonoBehaviour b in s_Behaviours.ToArray())
				{
					if (!b.m_On || b.m_Started || b.m_Destroyed) continue;
					any = b.m_Started = true;
					RunStart(b, "Start");
					RunStart(b, "Main");
				}
			}
		}

		static void RunStart(MonoBehaviour b, string method)
		{
			System.Collections.IEnumerator routine = Call(b, method) as System.Collections.IEnumerator;
			if (routine != null && !b.m_Destroyed) b.StartCoroutine(routine);
		}

		/// <summary>Awake when the object first becomes active in the scene; OnEnable/OnDisable when the script turns on/off.</summary>
		internal static void Refresh(MonoBehaviour b)
		{
			GameObject go = b.m_GameObject;
			if (!b.m_Destroyed && !b.m_Awoken && go.inScene && go.activeInHierarchy) { b.m_Awoken = true; Call(b, "Awake"); }
			bool on = b.m_Awoken && b.m_Enabled && !b.m_Destroyed && go.inScene && go.activeInHierarchy;
			if (on == b.m_On) return;
			b.m_On = on;
			Call(b, on ? "OnEnable" : "OnDisable");
		}

		internal static void ActivateTree(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray()) if (c is MonoBehaviour) Refresh((MonoBehaviour)c);
			foreach (Transform child in go.transform.m_Children.ToArray()) ActivateTree(child.m_GameObject);
		}

		internal static void ScheduleDestroy(Object obj, float t) { s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.m_Children.ToArray()) DestroyNow(child.m_GameObject);
				foreach (Component c in go.m_Components.ToArray()) if (!(c is Transform)) DestroyNow(c);
				go.m_Destroyed = go.transform.m_Destroyed = true;
				if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
				return;
			}
			if (obj is Transform) return;
			MonoBehaviour b = obj as MonoBehaviour;
			if (b != null)
			{
				if (b.m_On) { b.m_On = false; Call(b, "OnDisable"); }
				if (b.m_Awoken) Call(b, "OnDestroy");
			}
			obj.m_Destroyed = true;
			if (obj is Component) ((Component)obj).m_GameObject.m_Components.Remove((Component)obj);
		}

		/// <summary>Methods of that name with 0 or 1 parameter, any access, most derived first.</summary>
		static MethodInfo[] Methods(Type type, string name)
		{
			MethodInfo[] result;
			if (s_Methods.TryGetValue((type, name), out result)) return result;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) list.Add(m);
			result = list.ToArray();
			s_Methods[(type, name)] = result;
			return result;
		}

		/// <summary>Calls the parameterless method of that name, if any; returns what it returned.</summary>
		internal static object Call(MonoBehaviour b, string name)
		{
			foreach (MethodInfo m in Methods(b.GetType(), name))
				if (m.GetParameters().Length == 0) return Invoke(m, b, null);
			return null;
		}

		/// <summary>SendMessage's call: the 1-parameter method taking the value, else the parameterless one.</summary>
		internal static bool CallMessage(MonoBehaviour b, string name, object value)
		{
			MethodInfo none = null;
			foreach (MethodInfo m in Methods(b.GetType(), name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { if (none == null) none = m; continue; }
				Type pt = ps[0].ParameterType;
				object arg = value;
				if (value == null ? pt.IsValueType : !pt.IsInstanceOfType(value))
				{
					if (!(value is IConvertible) || !typeof(IConvertible).IsAssignableFrom(pt)) continue;
					try { arg = Convert.ChangeType(value, pt); } catch (Exception) { continue; }
				}
				Invoke(m, b, new[] { arg });
				return true;
			}
			if (none == null) return false;
			Invoke(none, b, null);
			return true;
		}

		static object Invoke(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			return null;
		}

		/// <summary>As the engine does, a script's exception is logged and the frame goes on.</summary>
		internal static void LogException(Exception e) { Debug.LogError(e.ToString()); }

		internal static Type FindType(string name)
		{
			Type found;
			if (s_Types.TryGetValue(name, out found)) return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				foreach (Type t in a.GetTypes())
					if (t.Name == name && typeof(Component).IsAssignableFrom(t)) found = t;
			s_Types[name] = found;
			return found;
		}
	}
}
