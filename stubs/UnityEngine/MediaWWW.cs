// Stand-in for the game engine (UnityEngine): WWW, WWWForm and AssetBundle reading files from disk (file:// URLs and plain paths; no network).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>Reads the whole file at construction, so isDone is true at once; error is set (and text empty) when the file is missing or the URL is remote.</summary>
	public partial class WWW : IDisposable
	{
		byte[] m_Bytes = new byte[0];
		AssetBundle m_Bundle;

		public string url { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }

		public WWW(string url) { this.url = url; Read(); }
		public WWW(string url, WWWForm form) : this(url) { }
		public WWW(string url, byte[] postData) : this(url) { }

		void Read()
		{
			string path = url ?? "";
			if (path.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || path.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
			{
				error = "no network";
				return;
			}
			if (path.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) path = Uri.UnescapeDataString(path.Substring(7));
			int query = path.IndexOf('?');
			if (query >= 0) path = path.Substring(0, query);
			if (!File.Exists(path)) { error = "Couldn't open file " + path; return; }
			m_Bytes = File.ReadAllBytes(path);
		}

		public byte[] bytes { get { return m_Bytes; } }
		public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }

		/// <summary>A texture of the image's size (PNG/JPG header), 1x1 for other data.</summary>
		public Texture2D texture { get { Texture2D t = new Texture2D(1, 1); t.LoadImage(m_Bytes); return t; } }
		public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(m_Bytes); }

		/// <summary>A clip with the length of WAV or Ogg Vorbis data (no samples for anything else).</summary>
		public AudioClip GetAudioClip(bool threeD) { return GetAudioClip(threeD, false); }
		public AudioClip GetAudioClip(bool threeD, bool stream)
		{
			AudioClip clip = new AudioClip { name = Path.GetFileNameWithoutExtension(url ?? "") };
			MediaFiles.AudioLength(m_Bytes, clip);
			return clip;
		}

		/// <summary>No movie when the file could not be read.</summary>
		public MovieTexture movie { get { return error != null ? null : new MovieTexture { audioClip = GetAudioClip(false) }; } }

		public AssetBundle assetBundle
		{
			get
			{
				if (m_Bundle == null && error == null)
				{
					m_Bundle = new AssetBundle { name = Path.GetFileNameWithoutExtension(url ?? ""), bytes = m_Bytes };
					if ((url ?? "").EndsWith(".unity3d")) Application.s_StreamedLevels.Add(m_Bundle.name);
				}
				return m_Bundle;
			}
		}

		public void Dispose() { m_Bytes = new byte[0]; }
	}

	public partial class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

		/// <summary>The fields url-encoded: a=1&amp;b=2.</summary>
		public byte[] data
		{
			get
			{
				var parts = m_Fields.ConvertAll(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value));
				return Encoding.UTF8.GetBytes(string.Join("&", parts));
			}
		}
	}

	/// <summary>The file's bytes are kept, not unpacked: mainAsset is a placeholder prefab named after the file holding a MeshFilter with an empty mesh.</summary>
	public partial class AssetBundle : Object
	{
		internal byte[] bytes;
		GameObject m_Main;

		public Object mainAsset
		{
			get
			{
				if (m_Main == null)
				{
					m_Main = Engine.Prefab(new GameObject(name));
					((MeshFilter)m_Main.AddComponent(typeof(MeshFilter))).mesh = new Mesh { name = name };
				}
				return m_Main;
			}
		}
	}

	/// <summary>Sizes read from file headers: image width/height, audio sample count and rate.</summary>
	internal static class MediaFiles
	{
		static int BE16(byte[] b, int i) { return b[i] << 8 | b[i + 1]; }
		static int BE32(byte[] b, int i) { return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]; }

		internal static bool ImageSize(byte[] b, out int width, out int height)
		{
			width = height = 0;
			if (b == null) return false;
			// PNG: signature, then the IHDR chunk with width and height
			if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
			{
				width = BE32(b, 16); height = BE32(b, 20);
				return true;
			}
			// JPG: walk the segments to a start-of-frame marker
			if (b.Length >= 4 && b[0] == 0xFF && b[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < b.Length && b[i] == 0xFF)
				{
					int marker = b[i + 1];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						height = BE16(b, i + 5); width = BE16(b, i + 7);
						return true;
					}
					i += 2 + BE16(b, i + 2);
				}
			}
			return false;
		}

		internal static void AudioLength(byte[] b, AudioClip clip)
		{
			// WAV: the fmt chunk gives channels, rate and bits; the data chunk's size the samples
			if (b.Length >= 12 && Encoding.ASCII.GetString(b, 0, 4) == "RIFF" && Encoding.ASCII.GetString(b, 8, 4) == "WAVE")
			{
				int bytesPerFrame = 0;
				for (int i = 12; i + 8 <= b.Length; )
				{
					string id = Encoding.ASCII.GetString(b, i, 4);
					int size = BitConverter.ToInt32(b, i + 4);
					if (id == "fmt " && i + 24 <= b.Length)
					{
						clip.channels = BitConverter.ToInt16(b, i + 10);
						clip.frequency = BitConverter.ToInt32(b, i + 12);
						bytesPerFrame = BitConverter.ToInt16(b, i + 20);
					}
					if (id == "data" && bytesPerFrame > 0) { clip.samples = Math.Min(size, b.Length - i - 8) / bytesPerFrame; return; }
					i += 8 + size + (size & 1);
				}
				return;
			}
			// Ogg Vorbis: the identification header gives channels and rate; the last page's granule position the samples
			if (b.Length >= 4 && Encoding.ASCII.GetString(b, 0, 4) == "OggS")
			{
				int id = IndexOf(b, Encoding.ASCII.GetBytes("\u0001vorbis"), 0);
				if (id < 0 || id + 16 > b.Length) return;
				clip.channels = b[id + 11];
				clip.frequency = BitConverter.ToInt32(b, id + 12);
				int last = -1;
				for (int i = IndexOf(b, Encoding.ASCII.GetBytes("OggS"), 0); i >= 0; i = IndexOf(b, Encoding.ASCII.GetBytes("OggS"), i + 4)) last = i;
				if (last >= 0 && last + 14 <= b.Length) clip.samples = (int)Math.Max(0L, BitConverter.ToInt64(b, last + 6));
			}
		}

		static int IndexOf(byte[] b, byte[] what, int from)
		{
			for (int i = from; i + what.Length <= b.Length; i++)
			{
				int j = 0;
				while (j < what.Length && b[i + j] == what[j]) j++;
				if (j == what.Length) return i;
			}
			return -1;
		}
	}
}
