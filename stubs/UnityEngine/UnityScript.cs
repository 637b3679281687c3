// Stand-in for the UnityScript and Boo runtime libraries that ship with Unity, as far as the
// decompiled UnityScript scripts use them.
namespace UnityScript.Lang
{
	public static class Extensions
	{
		public static int get_length(System.Array a) { return a.Length; }
	}
}

namespace Boo.Lang
{
	public static class Builtins { }
}
