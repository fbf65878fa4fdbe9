// Stand-in for the game engine (UnityEngine): the base Object (null when destroyed, Destroy, Instantiate with copied fields).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public partial class Object
	{
		internal string m_Name = "";
		internal bool m_Destroyed;
		internal static int s_NextInstanceID;
		readonly int m_InstanceID = ++s_NextInstanceID;

		// As the engine: an object hashes by its instance ID, so hashed collections of objects keep
		// the same order from one run to the next.
		public int GetInstanceID() { return m_InstanceID; }
		public override int GetHashCode() { return m_InstanceID; }

		public string name
		{
			get { Component c = this as Component; return c != null && (object)c.m_GameObject != null ? c.m_GameObject.m_Name : m_Name; }
			set { Component c = this as Component; if (c != null && (object)c.m_GameObject != null) c.m_GameObject.m_Name = value; else m_Name = value; }
		}

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		/// <summary>False when null or destroyed.</summary>
		public static implicit operator bool(Object exists) { return (object)exists != null && !exists.m_Destroyed; }

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = (object)x == null || x.m_Destroyed, yNull = (object)y == null || y.m_Destroyed;
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }

		/// <summary>Destroys at the end of the frame (or t seconds later).</summary>
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj) Engine.ScheduleDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (obj) Engine.DestroyNow(obj); }

		/// <summary>Every live component of that type in the scene (for the host; prefabs left out).</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			// Components on inactive objects are included, and a GameObject is never matched,
			// unlike Unity, which leaves inactive objects out and can return GameObjects when
			// asked for that type.
			var found = new System.Collections.Generic.List<Object>();
			foreach (GameObject go in Engine.s_Objects)
				if (go.inScene) foreach (Component c in go.m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) found.Add(c);
			return found.ToArray();
		}

		/// <summary>Keeps the object's root alive through Application.LoadLevel.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).m_GameObject : null);
			if (go != null) go.m_DontDestroyOnLoad = true;
		}

		public static Object Instantiate(Object original)
		{
			if (original is GameObject || original is Component)
			{
				Transform t = original is GameObject ? ((GameObject)original).transform : ((Component)original).transform;
				return Cloner.Clone(original, t.position, t.rotation);
			}
			// The copy is shallow and keeps the original's instance ID and hash code, whereas
			// Unity gives each instantiated object a new ID.
			Object copy = (Object)original.MemberwiseClone();
			copy.m_Name = original.m_Name + "(Clone)";
			return copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (original is GameObject || original is Component) return Cloner.Clone(original, position, rotation);
			return Instantiate(original);
		}
	}

	/// <summary>Copies a GameObject hierarchy: components by type, fields by reflection, references into the hierarchy remapped.</summary>
	internal static class Cloner
	{
		static readonly object Skip = new object();
		static readonly Dictionary<(Type, bool), FieldInfo[]> s_Fields = new Dictionary<(Type, bool), FieldInfo[]>();

		internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject src = original as GameObject ?? ((Component)original).m_GameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CopyObjects(src, null, map, pairs);
			foreach (var p in pairs) CopyFields(p.Key, p.Value, p.Key is MonoBehaviour ? false : true, map, 0);
			root.m_Name = src.m_Name + "(Clone)";
			root.transform.localScale = src.transform.m_LocalScale;
			root.transform.position = position;
			root.transform.rotation = rotation;
			Engine.ActivateTree(root);
			return original is GameObject ? root : (Object)map[original];
		}

		static GameObject CopyObjects(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = new GameObject(src.m_Name, true);
			go.tag = src.tag;
			go.layer = src.layer;
			go.m_Active = src.m_Active;
			Transform st = src.transform, t = go.transform;
			t.m_LocalPosition = st.m_LocalPosition;
			t.m_LocalRotation = st.m_LocalRotation;
			t.m_LocalScale = st.m_LocalScale;
			if (parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
			map[src] = go;
			map[st] = t;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(copy);
				if (c is Behaviour) ((Behaviour)copy).m_Enabled = ((Behaviour)c).m_Enabled;
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in st.m_Children) CopyObjects(child.m_GameObject, t, map, pairs);
			return go;
		}

		/// <summary>Scripts: public fields not [NonSerialized]; engine components (all = true): every field.</summary>
		static FieldInfo[] Fields(Type type, bool all)
		{
			FieldInfo[] result;
			if (s_Fields.TryGetValue((type, all), out result)) return result;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				// For scripts, private fields marked [SerializeField] are left out here, unlike
				// Unity, which copies them along with public fields when instantiating.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (all || (f.IsPublic && !f.IsNotSerialized && !f.IsInitOnly)) list.Add(f);
			}
			result = list.ToArray();
			s_Fields[(type, all)] = result;
			return result;
		}

		static void CopyFields(object from, object to, bool all, Dictionary<object, object> map, int depth)
		{
			foreach (FieldInfo f in Fields(from.GetType(), all))
			{
				object v = Copy(f.GetValue(from), all, map, depth);
				if (v != Skip) f.SetValue(to, v);
			}
		}

		static bool IsSystem(Assembly a)
		{
			string n = a.GetName().Name;
			return a == typeof(object).Assembly || n.StartsWith("System") || n.StartsWith("Boo") || n.StartsWith("UnityScript");
		}

		static object Copy(object v, bool all, Dictionary<object, object> map, int depth)
		{
			if (v == null) return null;
			object done;
			if (v is Object) return map.TryGetValue(v, out done) ? done : v;
			Type t = v.GetType();
			if (t.IsValueType || v is string || v is Type || v is Delegate) return v;
			// An object reached twice through a script's fields gets one shared copy, whereas
			// Unity copies plain serializable classes by value, so shared references become
			// separate objects in the clone.
			if (map.TryGetValue(v, out done)) return done;
			if (depth > 8) return Skip;
			if (t.IsArray && t.GetArrayRank() == 1)
			{
				Array a = (Array)v, c = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = c;
				for (int i = 0; i < a.Length; i++) { object e = Copy(a.GetValue(i), all, map, depth + 1); c.SetValue(e == Skip ? a.GetValue(i) : e, i); }
				return c;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)v, c = (IList)Activator.CreateInstance(t);
				map[v] = c;
				foreach (object x in l) { object e = Copy(x, all, map, depth + 1); c.Add(e == Skip ? x : e); }
				return c;
			}
			bool engineClass = t.Assembly == typeof(Object).Assembly;
			if (all && v is IDictionary && IsSystem(t.Assembly))
			{
				IDictionary d = (IDictionary)v, c = (IDictionary)Activator.CreateInstance(t);
				map[v] = c;
				foreach (DictionaryEntry e in d) { object k = Copy(e.Key, all, map, depth + 1), x = Copy(e.Value, all, map, depth + 1); c[k == Skip ? e.Key : k] = x == Skip ? e.Value : x; }
				return c;
			}
			if (engineClass || (!all && t.IsSerializable && !IsSystem(t.Assembly)))
			{
				object c = engineClass || t.GetConstructor(Type.EmptyTypes) == null
					? System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t) : Activator.CreateInstance(t);
				map[v] = c;
				CopyFields(v, c, engineClass, map, depth + 1);
				return c;
			}
			return all ? v : Skip;
		}
	}
}
