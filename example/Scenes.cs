// The scenes that the example (and the tests) build: each public method of Scenes without parameters builds the scene
// of its name, with only the objects, components, tags, names and settings that the scripts look up or that their
// inspector fields need. Art is blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	static IEnumerable<MethodInfo> Builders()
	{
		return typeof(Scenes).GetMethods(BindingFlags.Public | BindingFlags.Static).Where(m => m.GetParameters().Length == 0 && m.ReturnType == typeof(void));
	}

	public static IEnumerable<string> Names { get { return Builders().Select(m => m.Name); } }
	public static bool Known(string level) { return Names.Contains(level); }

	// Builds the scene of that level, if it is one of these.
	public static bool Load(string level)
	{
		MethodInfo build = Builders().FirstOrDefault(m => m.Name == level);
		if (build == null) return false;
		Engine.Build(level, () => build.Invoke(null, null));
		return true;
	}

	// An object in the scene, under a parent if one is given, at a local position.
	static GameObject Make(string name, Transform parent, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		return go;
	}
	static GameObject Make(string name) { return Make(name, null, Vector3.zero); }

	// A blank placeholder for missing art.
	static Texture2D Blank(string name, int width, int height)
	{
		Texture2D t = new Texture2D(width, height);
		t.name = name;
		return t;
	}

	// A skin with that many custom styles.
	static GUISkin Skin(string name, int customStyles)
	{
		GUISkin skin = new GUISkin();
		skin.name = name;
		skin.customStyles = new GUIStyle[customStyles];
		for (int i = 0; i < customStyles; i++) skin.customStyles[i] = new GUIStyle();
		return skin;
	}

	static GameObject MainCamera(Transform parent, Vector3 localPosition)
	{
		GameObject go = Make("Main Camera", parent, localPosition);
		go.tag = "MainCamera";
		go.AddComponent<Camera>();
		return go;
	}

	// The first aircraft choice: the left half of the screen picks the Cessna, the right half the Challenger.
	public static void PlaneSelectClassic()
	{
		MainCamera(null, Vector3.zero);
		Make("PlaneSelect").AddComponent<PlaneSelect>();
	}
}
