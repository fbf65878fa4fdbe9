// Stand-in for the game engine (UnityEngine): renderers, materials, textures, meshes, particles, lights and texts as plain data.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public partial class Renderer : Component
	{
		public bool enabled = true;
		Material[] m_Materials = new Material[0];
		// renderers whose materials are already their own copies (kept outside the fields, so a copied renderer copies again)
		static readonly ConditionalWeakTable<Renderer, object> s_Instanced = new ConditionalWeakTable<Renderer, object>();

		public Material[] sharedMaterials { get { return m_Materials; } set { m_Materials = value ?? new Material[0]; } }
		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
		}

		/// <summary>The renderer's own copies of its materials, made on first use (a renderer without any gets one default material).</summary>
		public Material[] materials
		{
			get
			{
				object unused;
				if (!s_Instanced.TryGetValue(this, out unused))
				{
					if (m_Materials.Length == 0) m_Materials = new[] { new Material((Shader)null) { name = "Default-Diffuse" } };
					m_Materials = Array.ConvertAll(m_Materials, m => m == null ? null : new Material(m));
					s_Instanced.AddOrUpdate(this, this);
				}
				return m_Materials;
			}
			set { sharedMaterials = value; s_Instanced.AddOrUpdate(this, this); }
		}
		public Material material
		{
			get { return materials[0]; }
			set { sharedMaterial = value; s_Instanced.AddOrUpdate(this, this); }
		}

		/// <summary>Enabled, its object active, and its transform's unit box seen by the main camera.</summary>
		public bool isVisible
		{
			get
			{
				// Unity counts a renderer as visible to any camera, scene views included, using
				// its real bounds. This stub checks only Camera.main against the transform's unit
				// cube, and ignores corners behind the camera or past its far plane.
				Camera cam = Camera.main;
				if (!enabled || !gameObject.active || cam == null) return false;
				float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
				bool inFront = false;
				for (int i = 0; i < 8; i++)
				{
					Vector3 v = cam.WorldToViewportPoint(transform.TransformPoint(new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f)));
					if (v.z <= 0 || v.z > cam.farClipPlane) continue;
					inFront = true;
					minX = Math.Min(minX, v.x); maxX = Math.Max(maxX, v.x);
					minY = Math.Min(minY, v.y); maxY = Math.Max(maxY, v.y);
				}
				return inFront && maxX >= 0 && minX <= 1 && maxY >= 0 && minY <= 1;
			}
		}
	}

	public partial class MeshRenderer : Renderer { }
	public partial class ParticleRenderer : Renderer { }

	public partial class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
	}

	public partial class MeshFilter : Component
	{
		public Mesh mesh;
		public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
	}

	public partial class Mesh : Object { }

	public partial class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

		/// <summary>The shader of that name (one object per name).</summary>
		public static Shader Find(string name)
		{
			Shader s;
			// Unity gives null for a shader name it cannot find. This stub makes and keeps a new
			// shader for any non-null name, so Find does not return null here.
			if (!s_Shaders.TryGetValue(name, out s)) s_Shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public partial class Material : Object
	{
		public Shader shader;
		Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
		Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; name = source.name; CopyPropertiesFromMaterial(source); }

		public void CopyPropertiesFromMaterial(Material mat)
		{
			m_Colors = new Dictionary<string, Color>(mat.m_Colors);
			m_Textures = new Dictionary<string, Texture>(mat.m_Textures);
			m_Offsets = new Dictionary<string, Vector2>(mat.m_Offsets);
			m_Scales = new Dictionary<string, Vector2>(mat.m_Scales);
		}

		public void SetColor(string propertyName, Color color) { m_Colors[propertyName] = color; }
		public Color GetColor(string propertyName) { Color c; return m_Colors.TryGetValue(propertyName, out c) ? c : new Color(1f, 1f, 1f, 1f); }
		public void SetTexture(string propertyName, Texture texture) { m_Textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { Texture t; return m_Textures.TryGetValue(propertyName, out t) ? t : null; }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Vector2 mainTextureOffset
		{
			get { Vector2 v; return m_Offsets.TryGetValue("_MainTex", out v) ? v : new Vector2(0f, 0f); }
			set { m_Offsets["_MainTex"] = value; }
		}
		public Vector2 mainTextureScale
		{
			get { Vector2 v; return m_Scales.TryGetValue("_MainTex", out v) ? v : new Vector2(1f, 1f); }
			set { m_Scales["_MainTex"] = value; }
		}
	}

	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, DXT5 = 12 }

	public partial class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public partial class Texture2D : Texture
	{
		public TextureFormat format = TextureFormat.ARGB32;
		Color[] m_Pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			this.format = format;
		}

		public Color[] GetPixels()
		{
			if (m_Pixels == null || m_Pixels.Length != width * height) m_Pixels = new Color[width * height];
			return (Color[])m_Pixels.Clone();
		}
		public void SetPixels(Color[] colors) { m_Pixels = (Color[])colors.Clone(); }
		/// <summary>
		/// Both Apply overloads do nothing here, whereas Unity uploads pixel changes to the GPU.
		/// GetPixels reads the stored array directly.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		/// <summary>
		/// Unity compresses to DXT1 when the texture has no alpha and to DXT5 when it has. This
		/// stub always sets DXT5 and leaves the stored pixels unchanged.
		/// </summary>
		public void Compress(bool highQuality) { format = TextureFormat.DXT5; }

		/// <summary>Takes the size from PNG or JPG bytes (pixels are not decoded); false and 1x1 for anything else.</summary>
		public bool LoadImage(byte[] data)
		{
			int w, h;
			bool ok = MediaFiles.ImageSize(data, out w, out h);
			width = ok ? w : 1;
			height = ok ? h : 1;
			m_Pixels = null;
			return ok;
		}
	}

	public partial class RenderTexture : Texture
	{
		public int depth;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
	}

	/// <summary>A movie that is ready at once and lasts no time: Play ends it at once.</summary>
	public partial class MovieTexture : Texture
	{
		public bool loop;
		public AudioClip audioClip;
		public bool isReadyToPlay { get { return true; } }
		public bool isPlaying { get { return false; } }
		public void Play() { }
		public void Stop() { }
	}

	public partial class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
	}

	public partial class GUIText : Behaviour
	{
		public string text = "";
	}

	public partial class TextMesh : Component
	{
		public string text = "";
	}

	public partial class Font : Object { }

	public partial class TextAsset : Object
	{
		byte[] m_Bytes = new byte[0];
		public string text { get { return System.Text.Encoding.UTF8.GetString(m_Bytes); } set { m_Bytes = System.Text.Encoding.UTF8.GetBytes(value ?? ""); } }
		public byte[] bytes { get { return m_Bytes; } set { m_Bytes = value ?? new byte[0]; } }
	}

	public partial class Light : Behaviour
	{
		public float range = 10f;
		public float intensity = 1f;
		public Color color = new Color(1f, 1f, 1f, 1f);
	}

	public struct Particle
	{
		public Vector3 position;
		public float energy;
	}

	/// <summary>Particles as counts with lifetimes: emit gives a stream of minEmission..maxEmission a second, Emit(n) a burst; each lives maxEnergy seconds.</summary>
	public partial class ParticleEmitter : Component
	{
		public bool enabled = true;
		public float minEmission = 50f, maxEmission = 50f;
		public float minEnergy = 3f, maxEnergy = 3f;
		bool m_Emit = true;
		float m_EmitStart, m_EmitStop = float.NegativeInfinity;
		float[] m_BurstDeaths = new float[0];

		public bool emit
		{
			get { return m_Emit; }
			set
			{
				if (value == m_Emit) return;
				m_Emit = value;
				if (value) m_EmitStart = Time.time; else m_EmitStop = Time.time;
			}
		}

		public void Emit(int count)
		{
			if (count <= 0) return;
			var deaths = new List<float>(Array.FindAll(m_BurstDeaths, d => d > Time.time));
			for (int i = 0; i < count; i++) deaths.Add(Time.time + maxEnergy);
			m_BurstDeaths = deaths.ToArray();
		}

		/// <summary>The particles alive now.</summary>
		public Particle[] particles
		{
			get
			{
				int count = Array.FindAll(m_BurstDeaths, d => d > Time.time).Length;
				bool streaming = m_Emit && enabled;
				float from = Math.Max(m_EmitStart, Time.time - maxEnergy), to = streaming ? Time.time : m_EmitStop;
				if (to > from) count += (int)Math.Ceiling((minEmission + maxEmission) * 0.5f * (to - from));
				var result = new Particle[count];
				for (int i = 0; i < count; i++) { result[i].position = transform.position; result[i].energy = maxEnergy; }
				return result;
			}
		}
	}
}
