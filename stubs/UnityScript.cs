// Stand-in for Unity's UnityScript runtime (UnityScript.Lang.Array), which the scripts converted from UnityScript call.
using System;
using System.Collections;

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
