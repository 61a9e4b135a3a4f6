// Stand-in for the Unity engine's player loop (UnityEngine): the scene, the frame loop that calls the scripts, time,
// input, screen, levels, prefs, resources and the log. Engine is the host's handle on it: the example and the tests
// build scenes, feed input and run frames through it.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static List<KeyValuePair<MonoBehaviour, KeyValuePair<string, float>>> invokes = new List<KeyValuePair<MonoBehaviour, KeyValuePair<string, float>>>();
		internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static string pendingLevel;
		internal static int pendingLevelIndex;
		internal static bool building;
		static float fixedAccumulator;
		static Collider pressedCollider;

		// Every Debug.Log / print line and every logged exception.
		public static event Action<string> Log;
		// Called after a level load emptied the scene, with the level's name (or its index): the host may build it.
		public static Action<string> LevelLoaded;
		// What OnGUI drew in the last frame.
		public static List<GUI.Item> Drawn = new List<GUI.Item>();

		internal static void Write(string line) { if (Log != null) Log(line); }

		// A new start: no objects, time, input, prefs or resources.
		public static void Reset()
		{
			ClearScene();
			destroyQueue.Clear();
			invokes.Clear();
			resources.Clear();
			pendingLevel = null;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.DeleteAll();
			Screen.SetResolution(960, 640, true);
			Application.loadedLevel = 0;
			Application.loadedLevelName = "";
			Random.rng = new System.Random(1);
			Drawn.Clear();
			fixedAccumulator = 0;
			pressedCollider = null;
		}

		// Builds the level's scene as Unity loads one: every object and its fields first, then Awake on each active script.
		public static void Build(string level, Action scene)
		{
			Application.loadedLevelName = level;
			Time.timeSinceLevelLoad = 0;
			building = true;
			try { scene(); }
			finally { building = false; }
			foreach (GameObject go in objects.ToArray())
				if (go.inScene && go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour && !c.destroyed) Awake((MonoBehaviour)c);
		}

		// Every object in the scene, active or not, in the order they were made.
		public static List<GameObject> SceneObjects() { return objects.FindAll(go => go.inScene); }

		// A prefab template: kept out of the scene, so it gets no calls until it is instantiated.
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.isPrefab = true;
			return go;
		}

		// An asset that Resources.Load finds under its path.
		public static void AddResource(string path, Object asset) { resources[path] = asset; }

		// The finger (which also drives the mouse, as on iOS) and the device's tilt.
		public static void Touch(float x, float y) { Input.Press(new Vector2(x, y)); }
		public static void Drag(float x, float y) { Input.Move(new Vector2(x, y)); }
		public static void Release() { Input.Lift(); }
		public static void Tilt(Vector3 acceleration) { Input.acceleration = acceleration; }

		public static void Frames(int count) { for (int i = 0; i < count; i++) Frame(); }

		// One frame of 1/60 s: Start, FixedUpdate and the physics step, mouse events, Update, Invoke, LateUpdate, OnGUI,
		// then the destruction of what was destroyed and the level load.
		public static void Frame()
		{
			Input.NextFrame();
			// Each frame is a fixed 1/60 s whatever Application.targetFrameRate holds, while
			// Unity's deltaTime follows the real time between frames.
			Time.Advance(FrameTime);
			StartAll();
			fixedAccumulator += FrameTime * Time.timeScale;
			while (Time.timeScale > 0 && fixedAccumulator >= Time.fixedDeltaTime)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				CallAll("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Time.inFixedStep = false;
				StartAll();
			}
			MouseEvents();
			CallAll("Update");
			RunInvokes();
			CallAll("LateUpdate");
			Drawn.Clear();
			GUI.BeginFrame();
			foreach (MonoBehaviour mb in Behaviours())
			{
				MethodInfo m = FindMessage(mb.GetType(), "OnGUI", 0);
				if (m == null) continue;
				GUI.ResetState();
				Call(mb, m, null);
			}
			EndOfFrame();
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.inScene || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.destroyed && mb.enabled) list.Add(mb);
				}
			}
			return list;
		}

		static void StartAll()
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.awoken && !mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
				{
					mb.started = true;
					MethodInfo m = FindMessage(mb.GetType(), "Start", 0);
					if (m != null) Call(mb, m, null);
				}
		}

		static void CallAll(string message)
		{
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (!mb.started || mb.destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
				MethodInfo m = FindMessage(mb.GetType(), message, 0);
				if (m != null) Call(mb, m, null);
			}
		}

		internal static void Awake(MonoBehaviour mb)
		{
			if (mb.awoken) return;
			mb.awoken = true;
			MethodInfo m = FindMessage(mb.GetType(), "Awake", 0);
			if (m != null) Call(mb, m, null);
		}

		internal static void AwakeTree(GameObject go)
		{
			if (building || !go.inScene || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) Awake((MonoBehaviour)c);
			foreach (Transform child in go.transform.children.ToArray()) AwakeTree(child.gameObject);
		}

		static void RunInvokes()
		{
			foreach (var inv in invokes.ToArray())
			{
				if (inv.Value.Value > Time.time) continue;
				invokes.Remove(inv);
				MonoBehaviour mb = inv.Key;
				if (mb == null) continue;
				MethodInfo m = FindMessage(mb.GetType(), inv.Value.Key, 0);
				if (m != null) Call(mb, m, null);
			}
		}

		// OnMouseUpAsButton on the collider under a press that is released over it.
		static void MouseEvents()
		{
			// Only OnMouseUpAsButton is sent, and only for button 0, while Unity also sends
			// OnMouseDown, OnMouseUp, OnMouseEnter, OnMouseExit, OnMouseOver and OnMouseDrag.
			if (!Input.GetMouseButtonDown(0) && !Input.GetMouseButtonUp(0)) return;
			Camera cam = Camera.main;
			RaycastHit hit;
			Collider under = cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, Physics.DefaultRaycastLayers) ? hit.collider : null;
			if (Input.GetMouseButtonDown(0)) { pressedCollider = under; return; }
			if (under != null && under == pressedCollider)
				foreach (Component c in under.gameObject.components.ToArray())
				{
					MethodInfo m = c is MonoBehaviour && !c.destroyed ? FindMessage(c.GetType(), "OnMouseUpAsButton", 0) : null;
					if (m != null) Call(c, m, null);
				}
			pressedCollider = null;
		}

		static void EndOfFrame()
		{
			foreach (var entry in destroyQueue.ToArray())
			{
				if (entry.Value > Time.time) continue;
				destroyQueue.Remove(entry);
				DestroyNow(entry.Key);
			}
			if (pendingLevel == null) return;
			string level = pendingLevel;
			pendingLevel = null;
			ClearScene();
			Application.loadedLevelName = level;
			Application.loadedLevel = pendingLevelIndex;
			Time.timeSinceLevelLoad = 0;
			if (LevelLoaded != null) LevelLoaded(level);
		}

		static void ClearScene()
		{
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			objects.Clear();
		}

		static void DestroyNow(Object obj)
		{
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				if (go.transform.m_Parent != null) go.transform.m_Parent.children.Remove(go.transform);
				foreach (Component part in go.components) part.destroyed = true;
				objects.Remove(go);
			}
			else if (c != null && !(c is Transform))
				c.gameObject.components.Remove(c);
			obj.destroyed = true;
		}

		static Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

		// The script's method of that name: with that many parameters, else without any.
		internal static MethodInfo FindMessage(Type type, string name, int parameters)
		{
			string key = type.FullName + ":" + name + ":" + parameters;
			MethodInfo found;
			if (messages.TryGetValue(key, out found)) return found;
			MethodInfo none = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					int count = m.GetParameters().Length;
					if (count == parameters) { found = m; break; }
					if (count == 0 && none == null) none = m;
				}
			return messages[key] = found ?? none;
		}

		// A script's exception is logged, as Unity does, and the frame goes on.
		internal static void Call(object target, MethodInfo m, object[] args)
		{
			try
			{
				m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Exception inner = e.InnerException;
				string where = inner.TargetSite != null ? inner.TargetSite.DeclaringType.Name + "." + inner.TargetSite.Name : m.Name;
				Write(inner.GetType().Name + ": " + inner.Message + " (in " + where + ", from " + m.DeclaringType.Name + "." + m.Name + ")");
			}
		}
	}

	public static class Time
	{
		static float frameDelta;
		static float fixedDelta = 0.02f;
		static float scale = 1;
		internal static bool inFixedStep;

		public static float time { get; private set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float deltaTime { get { return inFixedStep ? fixedDelta : frameDelta; } }
		public static float fixedDeltaTime { get { return fixedDelta; } set { fixedDelta = value; } }
		public static float timeScale { get { return scale; } set { scale = value; } }

		internal static void Advance(float real)
		{
			frameDelta = real * scale;
			time += frameDelta;
			timeSinceLevelLoad += frameDelta;
		}

		internal static void Reset()
		{
			time = timeSinceLevelLoad = frameDelta = 0;
			fixedDelta = 0.02f;
			scale = 1;
		}
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		static Vector2 finger, lastFinger;
		static bool held, pressPending, liftPending, down, up;
		static Touch[] current = new Touch[0];

		public static Vector3 acceleration { get; internal set; }
		public static Vector3 mousePosition { get { return finger; } }
		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static int touchCount { get { return current.Length; } }
		public static Touch GetTouch(int index) { return current[index]; }
		/// <summary>
		/// Only button 0 exists here, driven by the single finger, so buttons 1 and 2 always read
		/// false, while Unity reads the real mouse buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

		internal static void Press(Vector2 p) { finger = p; pressPending = true; }
		internal static void Move(Vector2 p) { finger = p; }
		internal static void Lift() { liftPending = true; }

		internal static void NextFrame()
		{
			down = up = false;
			Touch t = new Touch();
			t.position = finger;
			t.deltaPosition = finger - lastFinger;
			if (pressPending)
			{
				pressPending = false;
				held = down = true;
				t.phase = TouchPhase.Began;
				t.deltaPosition = Vector2.zero;
			}
			else if (liftPending && held)
			{
				liftPending = false;
				held = false;
				up = true;
				t.phase = TouchPhase.Ended;
			}
			else
			{
				liftPending = false;
				t.phase = t.deltaPosition == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
			}
			current = held || up ? new[] { t } : new Touch[0];
			lastFinger = finger;
		}

		internal static void Reset()
		{
			finger = lastFinger = Vector2.zero;
			held = pressPending = liftPending = down = up = false;
			current = new Touch[0];
			acceleration = new Vector3(0, 0, -1); // a device lying at rest, face up, as Unity reads it
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static int sleepTimeout;

		static Screen() { SetResolution(960, 640, true); }
		/// <summary>
		/// The fullscreen argument is ignored here, while Unity applies it to the display as well
		/// as the size.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, XBOX360 = 10, PS3 = 9,
		Android = 11, WiiPlayer = 12,
	}

	public static class Application
	{
		/// <summary>
		/// Always reports IPhonePlayer, and isEditor is always false, while Unity reports the
		/// platform the game actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.IPhonePlayer; } }
		public static bool isEditor { get { return false; } }
		public static int targetFrameRate;
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }

		// The load happens at the end of the frame, as in Unity.
		public static void LoadLevel(string name) { Engine.pendingLevel = name; Engine.pendingLevelIndex = -1; }
		public static void LoadLevel(int index) { Engine.pendingLevel = index.ToString(); Engine.pendingLevelIndex = index; }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Prefs live only in memory and Engine.Reset wipes them, while Unity stores them on the
		/// device so they outlast a run.
		/// </summary>
		static Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { prefs.Remove(key); }
		public static void DeleteAll() { prefs.Clear(); }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
	}

	public static class Resources
	{
		public static Object Load(string path) { Object o; return Engine.resources.TryGetValue(path, out o) ? o : null; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o = Load(path);
			return o != null && systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}
		/// <summary>
		/// Does nothing here, while in Unity it frees assets that nothing references any more.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Write(message == null ? "Null" : message.ToString()); }
		/// <summary>
		/// Warnings and errors reach the same Log event as plain lines, with no level attached,
		/// while Unity marks each with its severity.
		/// </summary>
		public static void LogWarning(object message) { Log(message); }
		public static void LogError(object message) { Log(message); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	// Editor drawing: nothing is drawn here.
	public static class Gizmos
	{
		public static Color color;
		public static Matrix4x4 matrix;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	public static class Handheld
	{
		public static void StopActivityIndicator() { }
	}
}
