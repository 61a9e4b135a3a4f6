// Stand-in for the Unity engine's serializer (UnityEngine): AddComponent and Instantiate fill and copy each serialized
// field (public or [SerializeField], not [NonSerialized]) the way Unity's serializer does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Serializer
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

		static IEnumerable<FieldInfo> SerializedFields(Type t)
		{
			for (; t != null && t != typeof(object) && !IsEngineType(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Declared))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
						&& !typeof(Delegate).IsAssignableFrom(f.FieldType))
						yield return f;
		}

		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t != typeof(string) && !t.IsArray && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t)
				&& t.GetConstructor(Type.EmptyTypes) != null;
		}

		static bool IsSerializable(Type t)
		{
			// Any struct and any array pass this check. Unity's serializer takes only
			// [Serializable] custom structs and does not serialize multidimensional or jagged
			// arrays.
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsArray || IsList(t) || IsSerializableClass(t);
		}

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		// A null string becomes "", a null array an empty one, a null List an empty list, a null [Serializable] class a new one.
		internal static void Fill(object o, int depth)
		{
			if (depth > 7 || IsEngineType(o.GetType())) return;
			foreach (FieldInfo f in SerializedFields(o.GetType()))
			{
				Type ft = f.FieldType;
				object v = f.GetValue(o);
				if (ft == typeof(string)) { if (v == null) f.SetValue(o, ""); }
				else if (ft.IsArray) { if (v == null) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0)); }
				else if (IsList(ft)) { if (v == null) f.SetValue(o, Activator.CreateInstance(ft)); }
				else if (IsSerializableClass(ft))
				{
					if (v == null) { v = Activator.CreateInstance(ft); f.SetValue(o, v); }
					Fill(v, depth + 1);
				}
			}
		}

		internal static Object Instantiate(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The thing you want to instantiate is null.");
			GameObject source = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (source == null) return original.Clone();

			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				Component from = pair.Key as Component;
				if (from == null || from is Transform) continue;
				CopyFields(from, (Component)pair.Value, map);
			}
			if (place)
			{
				copy.transform.position = position;
				copy.transform.rotation = rotation;
			}
			if (copy.activeInHierarchy) Engine.AwakeTree(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			map[source] = copy;
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.activeSelf = source.activeSelf;
			Transform t = copy.transform, st = source.transform;
			map[st] = t;
			t.m_Parent = parent;
			if (parent != null) parent.children.Add(t);
			t.m_LocalPosition = st.m_LocalPosition;
			t.m_LocalRotation = st.m_LocalRotation;
			t.m_LocalScale = st.m_LocalScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = copy;
				copy.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in st.children) CopyTree(child.gameObject, t, map);
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Declared))
				{
					if (f.IsInitOnly || f.Name == "awoken" || f.Name == "started") continue;
					bool engine = IsEngineType(t);
					if (!engine && (f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !IsSerializable(f.FieldType))) continue;
					f.SetValue(to, Copy(f.GetValue(from), map, 0, engine));
				}
			to.AfterClone();
		}

		static object Copy(object v, Dictionary<Object, Object> map, int depth, bool engine)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			Object o = v as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Array a = v as Array;
			if (a != null)
			{
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map, depth + 1, engine), i);
				return n;
			}
			if (IsList(v.GetType()))
			{
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) n.Add(Copy(e, map, depth + 1, engine));
				return n;
			}
			if (engine || !IsSerializableClass(v.GetType()) || depth > 7) return engine ? v : null;
			// The copy keeps the value's runtime type. Unity serializes a plain field by its
			// declared type, so a subclass instance held there comes back as the base class.
			object copy = Activator.CreateInstance(v.GetType());
			foreach (FieldInfo f in SerializedFields(v.GetType())) f.SetValue(copy, Copy(f.GetValue(v), map, depth + 1, false));
			return copy;
		}
	}
}
