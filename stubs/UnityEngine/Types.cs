// Stand-in for the game engine (UnityEngine): the types the game's scripts name.
// Members live in the other files of this folder; nothing is rendered or played.
namespace UnityEngine
{
	public partial class Object { }
	public partial class GameObject : Object { }
	public partial class Component : Object { }
	public partial class Transform : Component { }
	public partial class Behaviour : Component { }
	public partial class MonoBehaviour : Behaviour { }
	public partial class Camera : Behaviour { }
	public partial class Animation : Behaviour { }
	public partial class AudioSource : Behaviour { }
	public partial class AudioListener : Behaviour { }
	public partial class Light : Behaviour { }
	public partial class Collider : Component { }
	public partial class BoxCollider : Collider { }
	public partial class SphereCollider : Collider { }
	public partial class CapsuleCollider : Collider { }
	public partial class MeshCollider : Collider { }
	public partial class CharacterController : Collider { }
	public partial class Renderer : Component { }
	public partial class MeshRenderer : Renderer { }
	public partial class SkinnedMeshRenderer : Renderer { }
	public partial class ParticleRenderer : Renderer { }
	public partial class MeshFilter : Component { }
	public partial class TextMesh : Component { }
	public partial class ParticleEmitter : Component { }
	public partial class Rigidbody : Component { }
	public partial class Material : Object { }
	public partial class Shader : Object { }
	public partial class Texture : Object { }
	public partial class Texture2D : Texture { }
	public partial class RenderTexture : Texture { }
	public partial class MovieTexture : Texture { }
	public partial class Mesh : Object { }
	public partial class AudioClip : Object { }
	public partial class Font : Object { }
	public partial class TextAsset : Object { }
	public partial class AssetBundle : Object { }
	public partial class AnimationClip : Object { }
	public partial class AnimationState { }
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
	public partial struct LayerMask { }
	public static partial class Mathf { }
	public static partial class Random { }
	public static partial class Time { }
	public static partial class Input { }
	public static partial class Screen { }
	public static partial class GUI { }
	public static partial class Physics { }
	public static partial class Application { }
	public static partial class Resources { }
	public static partial class Debug { }
	public static partial class QualitySettings { }
	public partial class GUIStyle { }
	public partial class GUIContent { }
	public partial class WWW { }
	public partial class WWWForm { }
	public partial class Coroutine { }
	public partial class YieldInstruction { }
	public partial class WaitForSeconds : YieldInstruction { }
	public partial class Collision { }
	public enum KeyCode { None }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum QualityLevel { Fastest, Fast, Simple, Good, Beautiful, Fantastic }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	[System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : System.Attribute
	{
		public System.Type m_Type0;
		public RequireComponent(System.Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
