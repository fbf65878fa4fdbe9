// Stand-in for the game engine (UnityEngine): GameObject, Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal bool m_Active = true;
		internal bool m_DontDestroyOnLoad;
		internal bool m_IsAsset;
		/// <summary>
		/// Any string can be stored here, unlike Unity, where assigning a tag that is not defined
		/// in the project gives an error.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// No range check is made here, unlike Unity, where a layer outside 0 to 31 is refused with
		/// an error.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool unused)
		{
			m_Name = name;
			Attach(new Transform());
			Engine.s_Objects.Add(this);
		}

		internal void Attach(Component c)
		{
			c.m_GameObject = this;
			m_Components.Add(c);
			if (c is MonoBehaviour) Engine.s_Behaviours.Add((MonoBehaviour)c);
		}

		public Transform transform { get { return (Transform)m_Components[0]; } }
		public GameObject gameObject { get { return this; } }

		/// <summary>The object's own active flag; its behaviours run only when it and its parents are active.</summary>
		public bool active
		{
			get { return m_Active; }
			set { m_Active = value; Engine.ActivateTree(this); }
		}

		public void SetActive(bool value) { active = value; }

		public void SetActiveRecursively(bool state)
		{
			SetActiveFlags(state);
			Engine.ActivateTree(this);
		}
		void SetActiveFlags(bool state)
		{
			m_Active = state;
			foreach (Transform child in transform.m_Children) child.m_GameObject.SetActiveFlags(state);
		}

		// The engine the game was made for runs an object on its own flag: an inactive parent does not
		// stop its children (hence SetActiveRecursively).
		internal bool activeInHierarchy
		{
			get { return m_Active; }
		}
		internal bool inScene { get { return !m_Destroyed && !transform.root.m_GameObject.m_IsAsset; } }

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (req.m_Type0 != null && GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			if (c is MonoBehaviour) Engine.Refresh((MonoBehaviour)c);
			return c;
		}
		public Component AddComponent(string className) { return AddComponent(Engine.FindType(className)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components) if (c.GetType().Name == type) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component[] GetComponents(Type type) { return m_Components.FindAll(c => type.IsInstanceOfType(c)).ToArray(); }

		public Component GetComponentInChildren(Type type)
		{
			Component[] all = GetComponentsInChildren(type);
			return all.Length > 0 ? all[0] : null;
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

		/// <summary>Components of this object and its descendants, depth first; inactive objects only if asked.</summary>
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			var list = new List<Component>();
			CollectComponents(type, includeInactive, list);
			return list.ToArray();
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			Component[] all = GetComponentsInChildren(typeof(T), includeInactive);
			T[] result = new T[all.Length];
			for (int i = 0; i < all.Length; i++) result[i] = (T)(object)all[i];
			return result;
		}
		void CollectComponents(Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !m_Active) return;
			foreach (Component c in m_Components) if (type.IsInstanceOfType(c)) list.Add(c);
			foreach (Transform child in transform.m_Children) child.m_GameObject.CollectComponents(type, includeInactive, list);
		}

		/// <summary>Calls the method of that name (0 or 1 parameter, any access) on every behaviour of this object.</summary>
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in m_Components.ToArray())
				if (c is MonoBehaviour && !c.m_Destroyed) received |= Engine.CallMessage((MonoBehaviour)c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>Finds an active object by name, or by a path "a/b" from a root object.</summary>
		public static GameObject Find(string name)
		{
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject go in Engine.s_Objects)
			{
				// The path must lead up to a root object even without a leading slash, whereas
				// Unity ties a path to a root only when it starts with one.
				if (go.m_Destroyed || !go.inScene || go.m_Name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
				if (parts.Length == 1) return go;
				Transform t = go.transform.m_Parent;
				int i = parts.Length - 2;
				for (; i >= 0 && t != null && t.m_GameObject.m_Name == parts[i]; i--) t = t.m_Parent;
				if (i < 0 && t == null) return go;
			}
			return null;
		}

		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }
		public AudioSource audio { get { return (AudioSource)GetComponent(typeof(AudioSource)); } }
		public Animation animation { get { return (Animation)GetComponent(typeof(Animation)); } }
		public Light light { get { return (Light)GetComponent(typeof(Light)); } }
		public Camera camera { get { return (Camera)GetComponent(typeof(Camera)); } }
		public Collider collider { get { return (Collider)GetComponent(typeof(Collider)); } }
		public GUITexture guiTexture { get { return (GUITexture)GetComponent(typeof(GUITexture)); } }
		public GUIText guiText { get { return (GUIText)GetComponent(typeof(GUIText)); } }
	}

	public partial class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		/// <summary>The old engine's Component.active: its game object's active flag.</summary>
		public bool active { get { return m_GameObject.active; } set { m_GameObject.active = value; } }

		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public Component[] GetComponents(Type type) { return m_GameObject.GetComponents(type); }
		public Component GetComponentInChildren(Type type) { return m_GameObject.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type type) { return m_GameObject.GetComponentsInChildren(type); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return m_GameObject.GetComponentsInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }

		public Renderer renderer { get { return m_GameObject.renderer; } }
		public AudioSource audio { get { return m_GameObject.audio; } }
		public Animation animation { get { return m_GameObject.animation; } }
		public Light light { get { return m_GameObject.light; } }
		public Camera camera { get { return m_GameObject.camera; } }
		public Collider collider { get { return m_GameObject.collider; } }
		public GUITexture guiTexture { get { return m_GameObject.guiTexture; } }
		public GUIText guiText { get { return m_GameObject.guiText; } }
	}

	public partial class Behaviour : Component
	{
		internal bool m_Enabled = true;
		/// <summary>Enabling or disabling a script calls its OnEnable / OnDisable.</summary>
		public bool enabled
		{
			get { return m_Enabled; }
			set { if (m_Enabled == value) return; m_Enabled = value; if (this is MonoBehaviour) Engine.Refresh((MonoBehaviour)this); }
		}
	}

	public partial class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_On, m_Started;

		public static void print(object message) { Debug.Log(message); }

		/// <summary>
		/// The coroutine starts even when the game object is inactive, unlike Unity, which logs an
		/// error and does not start it.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine();
			c.m_Owner = this;
			c.m_Routine.Push(routine);
			Engine.s_Coroutines.Add(c);
			c.Step();
			return c;
		}
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
	}
}
