// Stand-in for the game engine (UnityEngine): Transform (hierarchy, local and world pose).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Transform : Component, IEnumerable
	{
		internal Vector3 m_LocalPosition = Vector3.zero;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();
		// Set from one counter whenever the local pose or the parent changes: a collider keeps its world box
		// while no transform above it has changed.
		internal static int s_Changes;
		internal int m_Changed;

		static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
		static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z); }

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; m_Changed = ++s_Changes; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; m_Changed = ++s_Changes; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; m_Changed = ++s_Changes; } }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return m_Parent != null ? m_Parent.TransformPoint(m_LocalPosition) : m_LocalPosition; }
			set { localPosition = m_Parent != null ? m_Parent.InverseTransformPoint(value) : value; }
		}
		public Quaternion rotation
		{
			get { return m_Parent != null ? m_Parent.rotation * m_LocalRotation : m_LocalRotation; }
			set { localRotation = m_Parent != null ? Inverse(m_Parent.rotation) * value : value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		/// <summary>World scale as the product of the scales up the hierarchy.</summary>
		public Vector3 lossyScale { get { return m_Parent != null ? Mul(m_Parent.lossyScale, m_LocalScale) : m_LocalScale; } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		/// <summary>World position, rotation and scale in one walk up the hierarchy.</summary>
		internal void WorldPose(out Vector3 pos, out Quaternion rot, out Vector3 scale)
		{
			pos = m_LocalPosition; rot = m_LocalRotation; scale = m_LocalScale;
			for (Transform p = m_Parent; p != null; p = p.m_Parent)
			{
				pos = p.m_LocalPosition + p.m_LocalRotation * Mul(p.m_LocalScale, pos);
				rot = p.m_LocalRotation * rot;
				scale = Mul(p.m_LocalScale, scale);
			}
		}

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 p = m_LocalPosition + m_LocalRotation * Mul(m_LocalScale, position);
			return m_Parent != null ? m_Parent.TransformPoint(p) : p;
		}
		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 p = m_Parent != null ? m_Parent.InverseTransformPoint(position) : position;
			return Div(Inverse(m_LocalRotation) * (p - m_LocalPosition), m_LocalScale);
		}

		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.x != 0 || d.y != 0 || d.z != 0) rotation = Quaternion.LookRotation(d, worldUp);
		}

		/// <summary>Setting the parent keeps the world pose.</summary>
		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				if (value == this || value == m_Parent) return;
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				if (m_Parent != null) m_Parent.m_Children.Remove(this);
				m_Parent = value;
				if (value != null) value.m_Children.Add(this);
				rotation = rot;
				position = pos;
				localScale = value != null ? Div(scale, value.lossyScale) : scale;
				Engine.ActivateTree(m_GameObject);
			}
		}
		public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
		public int childCount { get { return m_Children.Count; } }
		/// <summary>
		/// The children are copied before enumerating, so adding, removing or reparenting children
		/// inside the loop does not change it, whereas Unity's enumerator reads the live child list
		/// by index.
		/// </summary>
		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }

		/// <summary>Child by name, or descendant by path "a/b" (inactive ones too).</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.m_Children) if (c.m_GameObject.m_Name == part && !c.m_Destroyed) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }
	}
}
