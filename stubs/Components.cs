// Stand-in for the Unity engine's cameras, lights, renderers, assets, audio, animation and particles (UnityEngine):
// plain state that the scripts set and read; nothing is rendered or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;

		public Material() { }
		public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material m_Shared;
		bool m_Instanced;

		public Material sharedMaterial { get { return m_Shared; } set { m_Shared = value; m_Instanced = false; } }
		// The renderer's own copy of its material, made on first use.
		public Material material
		{
			get
			{
				if (!m_Instanced && m_Shared != null) { m_Shared = (Material)m_Shared.Clone(); m_Instanced = true; }
				return m_Shared;
			}
			set { m_Shared = value; m_Instanced = true; }
		}

		// The world box of a unit mesh under the renderer's transform.
		public Bounds bounds
		{
			get
			{
				// Every renderer is measured as a unit cube under its transform, while Unity uses
				// the box of the renderer's actual mesh.
				Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
				for (int i = 0; i < 8; i++)
				{
					Vector3 p = transform.TransformPoint(new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f));
					min = Vector3.Min(min, p);
					max = Vector3.Max(max, p);
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}

		internal override void AfterClone() { m_Instanced = false; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;
		public float[] layerCullDistances = new float[32];

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		// The enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.camera;
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3((l.x / (l.z * tan * aspect) + 1) * 0.5f * Screen.width, (l.y / (l.z * tan) + 1) * 0.5f * Screen.height, l.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 l = new Vector3((position.x / Screen.width * 2 - 1) * tan * aspect, (position.y / Screen.height * 2 - 1) * tan, 1);
			return new Ray(transform.position + transform.rotation * (l * nearClipPlane), transform.rotation * l);
		}
	}

	public class Light : Behaviour { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public float pitch = 1;
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// isPlaying stays true until Stop or Pause, even with no clip, while Unity turns it false
		/// when a non-looping clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}

	public class AnimationClip : Object { }

	public class AnimationState
	{
		public string name;
		public float speed = 1;
		public bool enabled;
		public AnimationClip clip;
	}

	// Clips by name; Play makes one the playing state. As in Unity, it enumerates its states.
	public class Animation : Behaviour, System.Collections.IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();

		public System.Collections.IEnumerator GetEnumerator() { return states.GetEnumerator(); }

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
		public bool isPlaying { get { return states.Exists(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = new AnimationState();
			s.name = newName;
			s.clip = clip;
			states.Add(s);
		}

		public bool Play(string animation)
		{
			AnimationState target = this[animation];
			if (target == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			// Nothing advances in time here, so no clip ever ends and isPlaying stays true until
			// another Play, while Unity stops a non-looping clip at its end.
			foreach (AnimationState s in states) s.enabled = s == target;
			return true;
		}

		internal override void AfterClone()
		{
			List<AnimationState> copies = new List<AnimationState>();
			foreach (AnimationState s in states) copies.Add(new AnimationState { name = s.name, speed = s.speed, enabled = s.enabled, clip = s.clip });
			states = copies;
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}
