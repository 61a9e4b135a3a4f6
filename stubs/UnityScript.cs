// Stand-in for Unity's UnityScript runtime (Boo.Lang.Runtime.RuntimeServices, UnityScript.Lang.Array), which the scripts
// converted from UnityScript call.
using System;
using System.Collections;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string lhs, object rhs) { return lhs + rhs; }
		public static IEnumerator GetEnumerator(object enumerable) { return ((IEnumerable)enumerable).GetEnumerator(); }
		public static object Coerce(object value, Type toType) { return toType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, toType); }
	}
}

namespace UnityScript.Lang
{
	public class Array
	{
		ArrayList items = new ArrayList();

		public Array() { }
		public Array(params object[] items) { this.items.AddRange(items); }

		public void Add(object value) { items.Add(value); }
		public void Clear() { items.Clear(); }
		public System.Array ToBuiltin(Type type) { return items.ToArray(type); }
	}
}
