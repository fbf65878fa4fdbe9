// Stand-in for the script runtime (UnityScript.Lang): the types the game's scripts name.
namespace UnityScript.Lang
{
	public partial class Array : System.Collections.CollectionBase { }
	public static partial class Extensions { }
	public static partial class UnityBuiltins { }
	public static partial class UnityRuntimeServices { }
}
