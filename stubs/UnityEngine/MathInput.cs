// Stand-in for the game engine (UnityEngine): Input, Screen and QualitySettings, all set by the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static Vector3 m_mousePosition;
		static string m_inputString = "";

		// The engine's key names: "a", "1", "escape", "return", "left shift", "up", "f1", "mouse 0"...
		internal static KeyCode KeyOf(string name)
		{
			string n = name.Trim().ToLowerInvariant();
			if (n.Length == 1 && n[0] >= '0' && n[0] <= '9') return KeyCode.Alpha0 + (n[0] - '0');
			switch (n)
			{
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "enter": return KeyCode.Return;
			}
			KeyCode k;
			if (Enum.TryParse(n.Replace(" ", ""), true, out k) && !int.TryParse(n, out _)) return k;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		// Host side.
		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed && held.Add(key)) down.Add(key);
			if (!pressed && held.Remove(key)) up.Add(key);
		}
		public static void SetKey(string name, bool pressed) { SetKey(KeyOf(name), pressed); }
		public static void SetMouseButton(int button, bool pressed) { SetKey(KeyCode.Mouse0 + button, pressed); }
		public static void SetMousePosition(Vector3 position) { m_mousePosition = position; }
		public static void SetAxis(string name, float value) { axes[name] = value; }
		public static void AddInputString(string text) { m_inputString += text; }
		internal static void Clear() { held.Clear(); down.Clear(); up.Clear(); axes.Clear(); m_mousePosition = Vector3.zero; m_inputString = ""; }

		// Called once at the end of each frame: presses and releases of this frame are over,
		// typed text and mouse axes (deltas) go back to nothing.
		public static void EndFrame()
		{
			down.Clear();
			up.Clear();
			m_inputString = "";
			foreach (string k in new List<string>(axes.Keys))
				if (k.StartsWith("Mouse")) axes[k] = 0f;
		}

		// Game side.
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetKey(string name) { return GetKey(KeyOf(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(KeyOf(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(KeyOf(name)); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		public static Vector3 mousePosition { get { return m_mousePosition; } }
		/// <summary>
		/// An axis name never set gives 0 here, while Unity throws an ArgumentException for an axis
		/// that is not set up.
		/// </summary>
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
		/// <summary>
		/// This returns the same value as GetAxis, while in Unity GetAxis smooths keyboard and
		/// joystick input and GetAxisRaw does not.
		/// </summary>
		public static float GetAxisRaw(string name) { return GetAxis(name); }
		public static bool anyKeyDown { get { return down.Count > 0; } }
		public static string inputString { get { return m_inputString; } }
	}

	public partial struct Resolution
	{
		public int width, height, refreshRate;
		public Resolution(int width, int height) { this.width = width; this.height = height; refreshRate = 60; }
		public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
	}

	public static partial class Screen
	{
		static int m_width = 1024, m_height = 768;
		public static int width { get { return m_width; } }
		public static int height { get { return m_height; } }
		public static bool fullScreen { get; set; }
		public static bool showCursor { get; set; } = true;

		// The desktop's size, which the full screen modes use; kept as values the host may change.
		public static Resolution desktopResolution = new Resolution(1024, 768);
		public static Resolution[] availableResolutions = { new Resolution(800, 600), new Resolution(1024, 768), new Resolution(1280, 720), new Resolution(1280, 1024), new Resolution(1920, 1080) };

		public static Resolution currentResolution { get { return fullScreen ? new Resolution(m_width, m_height) : desktopResolution; } }
		/// <summary>
		/// This is a copy of the fixed availableResolutions list, not the monitor's supported modes
		/// as in Unity.
		/// </summary>
		public static Resolution[] resolutions { get { return (Resolution[])availableResolutions.Clone(); } }

		// Host side: the window's size.
		public static void SetSize(int w, int h) { m_width = w; m_height = h; }

		/// <summary>
		/// The change takes effect at once, while Unity applies a resolution change only when the
		/// current frame ends.
		/// </summary>
		public static void SetResolution(int w, int h, bool full)
		{
			m_width = w;
			m_height = h;
			fullScreen = full;
		}
	}

	public static partial class QualitySettings
	{
		public static QualityLevel currentLevel { get; set; } = QualityLevel.Good;
	}
}
