// Stand-in for the script runtime (Boo.Lang, Boo.Lang.Runtime): the types the game's scripts name.
namespace Boo.Lang
{
	[System.AttributeUsage(System.AttributeTargets.All)]
	public class DuckTypedAttribute : System.Attribute { }
}
namespace Boo.Lang.Runtime
{
	public static partial class RuntimeServices { }
}
