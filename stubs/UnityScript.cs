// Stand-in for the UnityScript/Boo runtime (Boo.Lang.Runtime, UnityScript.Lang), which no
// registry serves: the few calls that the converted scripts make.
namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static int UnboxInt32(object o) => System.Convert.ToInt32(o);
		public static bool ToBool(object o) => o is bool b ? b : o != null;
		public static bool EqualityOperator(object lhs, object rhs) => Equals(lhs, rhs);
	}
}

namespace UnityScript.Lang
{
	public class Array
	{
		readonly object[] items;

		Array(System.Array source)
		{
			items = new object[source.Length];
			source.CopyTo(items, 0);
		}

		public static explicit operator Array(System.Array source) => new Array(source);
		public int length => items.Length;
		public object this[int index] => items[index];
	}
}
