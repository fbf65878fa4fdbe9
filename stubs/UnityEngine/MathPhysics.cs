// Stand-in for the game engine (UnityEngine): colliders as boxes, Physics queries, CharacterController and Camera.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Collider
	{
		// Every collider ever made; destroyed ones are skipped and dropped while enumerating.
		internal static readonly List<Collider> all = new List<Collider>();
		public Collider() { all.Add(this); }

		public bool enabled { get; set; } = true;

		// The collider's box in its transform's local space (before scale).
		internal virtual void LocalBox(out Vector3 center, out Vector3 half) { center = Vector3.zero; half = new Vector3(0.5f, 0.5f, 0.5f); }

		// The world box, kept until the local box or a transform above it changes.
		int m_Changed = -1;
		Vector3 m_Local, m_LocalHalf, m_Center, m_Half;
		Quaternion m_Rotation;

		internal void WorldBox(out Vector3 center, out Quaternion rot, out Vector3 half)
		{
			Vector3 c, h;
			LocalBox(out c, out h);
			int changed = 0;
			for (Transform t = transform; t != null; t = t.m_Parent) changed = Math.Max(changed, t.m_Changed);
			if (changed != m_Changed || c != m_Local || h != m_LocalHalf)
			{
				Vector3 p, s;
				transform.WorldPose(out p, out m_Rotation, out s);
				m_Center = p + m_Rotation * Vector3.Scale(c, s);
				Vector3 hs = Vector3.Scale(h, s);
				m_Half = new Vector3(Math.Abs(hs.x), Math.Abs(hs.y), Math.Abs(hs.z));
				m_Changed = changed;
				m_Local = c;
				m_LocalHalf = h;
			}
			center = m_Center;
			rot = m_Rotation;
			half = m_Half;
		}

		public Bounds bounds
		{
			get
			{
				Vector3 c, h; Quaternion r;
				WorldBox(out c, out r, out h);
				Vector3 ax = r * new Vector3(h.x, 0, 0), ay = r * new Vector3(0, h.y, 0), az = r * new Vector3(0, 0, h.z);
				Vector3 e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
				return new Bounds(c, e * 2f);
			}
		}

		// Live: not destroyed, enabled, in the scene (not a prefab asset) and active with its parents.
		internal bool Live { get { return this != null && enabled && gameObject != null && gameObject.inScene && gameObject.activeInHierarchy; } }

		internal static List<Collider> LiveColliders(int layerMask)
		{
			all.RemoveAll(c => c == null);
			List<Collider> list = new List<Collider>();
			foreach (Collider c in all)
				if (c.Live && (layerMask & (1 << c.gameObject.layer)) != 0) list.Add(c);
			return list;
		}

		// Ray against the box; a ray starting inside does not hit it.
		internal bool RayBox(Vector3 origin, Vector3 dir, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Vector3 c, h; Quaternion r;
			WorldBox(out c, out r, out h);
			Quaternion inv = Quaternion.Inverse(r);
			Vector3 o = inv * (origin - c), d = inv * dir;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1;
			float sign = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1E-9f)
				{
					if (o[i] < -h[i] || o[i] > h[i]) return false;
					continue;
				}
				float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
				float near = Math.Min(t1, t2), far = Math.Max(t1, t2);
				if (near > tmin) { tmin = near; axis = i; sign = d[i] > 0 ? -1f : 1f; }
				if (far < tmax) tmax = far;
			}
			if (axis < 0 || tmin > tmax || tmin < 0 || tmin > maxDistance) return false;
			Vector3 n = Vector3.zero;
			n[axis] = sign;
			hit.point = origin + dir * tmin;
			hit.distance = tmin;
			hit.normal = r * n;
			hit.collider = this;
			return true;
		}

		internal bool SphereBox(Vector3 p, float radius)
		{
			return Distance(p) <= radius;
		}

		// The distance from p to the box (0 inside it).
		internal float Distance(Vector3 p)
		{
			Vector3 c, h; Quaternion r;
			WorldBox(out c, out r, out h);
			Vector3 o = Quaternion.Inverse(r) * (p - c);
			Vector3 q = new Vector3(Mathf.Clamp(o.x, -h.x, h.x), Mathf.Clamp(o.y, -h.y, h.y), Mathf.Clamp(o.z, -h.z, h.z));
			return (o - q).magnitude;
		}
	}

	public partial class BoxCollider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		internal override void LocalBox(out Vector3 c, out Vector3 h) { c = center; h = size * 0.5f; }
	}

	public partial class SphereCollider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		internal override void LocalBox(out Vector3 c, out Vector3 h) { c = center; h = new Vector3(radius, radius, radius); }
	}

	public partial class CapsuleCollider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;
		internal override void LocalBox(out Vector3 c, out Vector3 h)
		{
			c = center;
			h = new Vector3(radius, radius, radius);
			h[direction] = Math.Max(height * 0.5f, radius);
		}
	}

	// Meshes are plain data here: a mesh collider is the unit box of its transform.
	public partial class MeshCollider
	{
	}

	public partial class CharacterController
	{
		public float height = 2f;
		public float radius = 0.5f;
		public Vector3 center = Vector3.zero;
		public float stepOffset = 0.3f;
		public float slopeLimit = 45f;
		public bool detectCollisions = true;
		public bool isGrounded { get; private set; }

		internal override void LocalBox(out Vector3 c, out Vector3 h)
		{
			c = center;
			h = new Vector3(radius, Math.Max(height * 0.5f, radius), radius);
		}

		// Moves the transform; after the horizontal move it casts down from a step above the feet
		// and sets the feet on the highest collider top found there (other controllers and this
		// object's own hierarchy are not ground). The horizontal move does not go into a collider
		// that rises above the step: it slides along that box's side, or stops; nor into another
		// controller (see PastControllers).
		public void Move(Vector3 motion)
		{
			Transform t = transform;
			Vector3 s = t.lossyScale;
			float sy = Math.Abs(s.y);
			List<Collider> live = LiveColliders(-1);
			Vector3 flat = Flat(motion), slide = Vector3.zero;
			Collider wall = flat == Vector3.zero ? null : Wall(flat, live);
			if (wall != null)
			{
				foreach (Vector3 axis in new[] { wall.transform.right, wall.transform.up, wall.transform.forward })
				{
					Vector3 side = Flat(axis);
					if (side.sqrMagnitude < 0.01f) continue;
					side = side.normalized * Vector3.Dot(flat, side.normalized);
					if (side.sqrMagnitude > slide.sqrMagnitude && Wall(side, live) == null) slide = side;
				}
				motion += slide - flat;
			}
			float feetOffset = center.y * s.y - Math.Max(height * 0.5f, radius) * sy;
			Vector3 pos = PastControllers(t.position + motion, feetOffset, live);
			float oldFeet = t.position.y + feetOffset, newFeet = pos.y + feetOffset;
			float start = Math.Max(oldFeet, newFeet) + stepOffset * sy;
			Vector3 from = new Vector3(pos.x, start, pos.z);
			float best = float.NegativeInfinity;
			bool found = false;
			foreach (Collider c in live)
			{
				if (c is CharacterController || IsOwn(c)) continue;
				RaycastHit hit;
				if (c.RayBox(from, Vector3.down, start - newFeet + 0.001f, out hit) && hit.point.y > best)
				{
					best = hit.point.y;
					found = true;
				}
			}
			if (found) pos.y += best - newFeet;
			isGrounded = found;
			t.position = pos;
		}

		// The first collider the move by flat enters or goes deeper into: after the move, a sphere of the
		// radius between a step above the feet and the top is nearer to it than the radius and than before.
		Collider Wall(Vector3 flat, List<Collider> live)
		{
			Vector3 s = transform.lossyScale, p = transform.position;
			float r = Radius();
			Vector3 reach = new Vector3(1, 0, 1) * (flat.magnitude + r);
			foreach (Collider c in live)
			{
				if (c is CharacterController || IsOwn(c)) continue;
				Bounds b = c.bounds;
				b.extents += reach + Vector3.up * height * Math.Abs(s.y);
				if (b.Contains(p) && Nearest(c, p + flat, r) < Math.Min(r, Nearest(c, p, r) - 1e-4f)) return c;
			}
			return null;
		}

		float Nearest(Collider c, Vector3 p, float r)
		{
			Vector3 s = transform.lossyScale;
			float sy = Math.Abs(s.y), nearest = float.PositiveInfinity;
			float feet = p.y + center.y * s.y - Math.Max(height * 0.5f, radius) * sy, top = feet + height * sy - r;
			float from = feet + stepOffset * sy + r, step = Math.Max(r, 0.1f);
			for (int i = 0, n = Math.Max(0, (int)Math.Ceiling((top - from) / step)); i <= n; i++)
				nearest = Math.Min(nearest, c.Distance(new Vector3(p.x, Math.Min(from + i * step, top), p.z)));
			return nearest;
		}

		// Two controllers do not overlap: a move that ends nearer to another one, at its height, than
		// their two radii and a skin ends on that circle round it instead, which slides it round the
		// other; when that still leaves it deeper in one of them than before, or takes it into a wall,
		// it does not move across.
		Vector3 PastControllers(Vector3 pos, float feetOffset, List<Collider> live)
		{
			Vector3 moved = pos;
			float feet = pos.y + feetOffset, top = feet + height * Math.Abs(transform.lossyScale.y);
			List<CharacterController> near = new List<CharacterController>();
			foreach (Collider c in live)
			{
				CharacterController o = c as CharacterController;
				if (o != null && o != this && o.detectCollisions && !IsOwn(c) && c.bounds.max.y > feet && c.bounds.min.y < top) near.Add(o);
			}
			Vector3 was = transform.position;
			foreach (CharacterController o in near)
			{
				Vector3 d = Flat(pos - o.transform.position);
				float min = Apart(o);
				if (d.sqrMagnitude >= min * min) continue;
				if (d.sqrMagnitude < 1e-8f) d = Flat(was - o.transform.position);
				if (d.sqrMagnitude < 1e-8f) continue;
				pos = o.transform.position + d.normalized * min + Vector3.up * (pos.y - o.transform.position.y);
			}
			foreach (CharacterController o in near)
			{
				float min = Apart(o), now = Flat(pos - o.transform.position).magnitude;
				if (now < min - 1e-4f && now < Flat(was - o.transform.position).magnitude) return new Vector3(was.x, pos.y, was.z);
			}
			return pos == moved || Wall(Flat(pos - was), live) == null ? pos : new Vector3(was.x, pos.y, was.z);
		}

		// How near another controller's middle this one's may come: their two radii and a skin.
		float Apart(CharacterController o) { return Radius() + o.Radius() + 0.08f; }

		static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0, v.z); }

		float Radius() { return radius * Math.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.z)); }

		bool IsOwn(Collider c)
		{
			for (Transform p = c.transform; p != null; p = p.parent)
				if (p == transform) return true;
			return false;
		}
	}

	public static partial class Physics
	{
		public const int DefaultRaycastLayers = ~4;

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(new Ray(origin, direction), out hit, distance, layerMask);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			bool any = false;
			Vector3 dir = ray.direction;
			if (dir.sqrMagnitude == 0) return false;
			foreach (Collider c in Collider.LiveColliders(layerMask))
			{
				RaycastHit h;
				if (c.RayBox(ray.origin, dir, distance, out h) && (!any || h.distance < hitInfo.distance))
				{
					hitInfo = h;
					any = true;
				}
			}
			return any;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
		{
			return Collider.LiveColliders(layerMask).FindAll(c => c.SphereBox(position, radius)).ToArray();
		}

		public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
		{
			return OverlapSphere(position, radius, layerMask).Length > 0;
		}
	}

	public partial class Camera
	{
		internal static readonly List<Camera> all = new List<Camera>();
		public Camera() { all.Add(this); }

		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public RenderTexture targetTexture;

		float m_aspect = -1f;
		public float aspect
		{
			get { return m_aspect > 0 ? m_aspect : (float)Screen.width / Screen.height; }
			set { m_aspect = value; }
		}

		bool customProjection;
		Matrix4x4 m_projection;
		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (customProjection) return m_projection;
				if (orthographic)
				{
					float h = orthographicSize, w = h * aspect;
					return Matrix4x4.Ortho(-w, w, -h, h, nearClipPlane, farClipPlane);
				}
				return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
			}
			set { m_projection = value; customProjection = true; }
		}

		// Camera space looks down -z: the transform's inverse with z flipped.
		public Matrix4x4 worldToCameraMatrix
		{
			get { return Matrix4x4.Scale(new Vector3(1, 1, -1)) * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse; }
		}

		public float pixelWidth { get { return Screen.width; } }
		public float pixelHeight { get { return Screen.height; } }

		// The enabled camera tagged MainCamera, else the first live camera.
		public static Camera main
		{
			get
			{
				all.RemoveAll(c => c == null);
				Camera first = null;
				foreach (Camera c in all)
				{
					if (!c.enabled || !c.gameObject.inScene || !c.gameObject.activeInHierarchy) continue;
					if (c.gameObject.tag == "MainCamera") return c;
					if (first == null) first = c;
				}
				return first;
			}
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 v = worldToCameraMatrix.MultiplyPoint3x4(p);
			Vector4 clip = projectionMatrix * new Vector4(v.x, v.y, v.z, 1f);
			float w = clip.w == 0 ? 1f : clip.w;
			return new Vector3((clip.x / w + 1f) * 0.5f, (clip.y / w + 1f) * 0.5f, -v.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		}

		public Ray ViewportPointToRay(Vector3 p)
		{
			Matrix4x4 inv = (projectionMatrix * worldToCameraMatrix).inverse;
			float nx = p.x * 2f - 1f, ny = p.y * 2f - 1f;
			Vector3 near = inv.MultiplyPoint(new Vector3(nx, ny, -1f)), far = inv.MultiplyPoint(new Vector3(nx, ny, 1f));
			return new Ray(near, far - near);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			return ViewportPointToRay(new Vector3(p.x / pixelWidth, p.y / pixelHeight, 0));
		}
	}
}
