// Stand-in for the game engine (UnityEngine): math, camera, physics, input, screen and GUI.
namespace UnityEngine
{
	public partial class Camera : Behaviour { }
	public partial class Collider : Component { }
	public partial class BoxCollider : Collider { }
	public partial class SphereCollider : Collider { }
	public partial class CapsuleCollider : Collider { }
	public partial class MeshCollider : Collider { }
	public partial class CharacterController : Collider { }
	public partial class Rigidbody : Component { }
	public partial struct Vector2 { }
	public partial struct Vector3 { }
	public partial struct Vector4 { }
	public partial struct Quaternion { }
	public partial struct Matrix4x4 { }
	public partial struct Color { }
	public partial struct Rect { }
	public partial struct Ray { }
	public partial struct RaycastHit { }
	public partial struct Bounds { }
	public static partial class Mathf { }
	public static partial class Random { }
	public static partial class Input { }
	public static partial class Screen { }
	public static partial class GUI { }
	public static partial class Physics { }
	public static partial class QualitySettings { }
	public partial class GUIStyle { }
	public partial class GUIContent { }
	public partial struct Resolution { }
	public partial class GUIStyleState { }
	/// <summary>
	/// Only some of Unity's key codes are here, so the names of the others make Input.KeyOf throw.
	/// </summary>
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
	}
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public enum QualityLevel { Fastest, Fast, Simple, Good, Beautiful, Fantastic }
}
