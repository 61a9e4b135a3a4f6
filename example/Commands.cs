// The example's commands, one a line: frames N, touch X Y, drag X Y, release, tilt X Y Z, gui, show NAME, playing NAME.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Commands
{
	static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

	// Runs one command line and returns what it prints (log lines go to Engine.Log as they happen).
	public static string Run(string line)
	{
		string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return "";
		float[] n = new float[w.Length - 1];
		bool numbers = true;
		for (int i = 1; i < w.Length; i++) numbers &= float.TryParse(w[i], NumberStyles.Float, Invariant, out n[i - 1]);
		switch (w[0])
		{
			case "frames":
				if (n.Length != 1 || !numbers) break;
				Engine.Frames((int)n[0]);
				return "";
			case "touch":
				if (n.Length != 2 || !numbers) break;
				Engine.Touch(n[0], n[1]);
				return "";
			case "drag":
				if (n.Length != 2 || !numbers) break;
				Engine.Drag(n[0], n[1]);
				return "";
			case "release":
				if (n.Length != 0) break;
				Engine.Release();
				return "";
			case "tilt":
				if (n.Length != 3 || !numbers) break;
				Engine.Tilt(new Vector3(n[0], n[1], n[2]));
				return "";
			case "gui":
				if (n.Length != 0) break;
				return Gui();
			case "show":
				if (w.Length < 2) break;
				return Show(line.Trim().Substring(4).Trim());
			case "playing":
				if (w.Length < 2) break;
				return Playing(line.Trim().Substring(7).Trim());
		}
		return "can't read: " + line + "\n";
	}

	// What an object's Animation, AudioSource and ParticleSystem play: the playing clip, the sound's clip, the particles.
	public static string Playing(string name)
	{
		GameObject go = GameObject.Find(name) ?? Engine.SceneObjects().Find(o => o.name == name);
		if (go == null) return name + ": not found\n";
		StringBuilder s = new StringBuilder(name + ":");
		Animation animation = go.GetComponent<Animation>();
		if (animation != null) foreach (AnimationState state in animation) if (state.enabled) s.Append(" animation ").Append(state.name);
		AudioSource audio = go.GetComponent<AudioSource>();
		if (audio != null && audio.isPlaying) s.Append(" audio ").Append(audio.clip == null ? "(none)" : audio.clip.name);
		ParticleSystem particles = go.GetComponent<ParticleSystem>();
		if (particles != null) s.Append(particles.isPlaying ? " particles playing" : " particles stopped");
		return s.Append('\n').ToString();
	}

	// What the screen showed in the last frame: OnGUI's drawing, then each enabled GUIText and GUITexture.
	public static string Gui()
	{
		StringBuilder s = new StringBuilder();
		foreach (GUI.Item item in Engine.Drawn) s.Append(item).Append('\n');
		foreach (GameObject go in Engine.SceneObjects())
		{
			GUIText text = go.guiText;
			if (!go.activeInHierarchy) continue;
			if (text != null && text.enabled) s.AppendFormat("GUIText \"{0}\" {1} on {2}\n", text.text.Replace("\n", "\\n"), text.pixelOffset, go.name);
			GUITexture tex = go.guiTexture;
			if (tex != null && tex.enabled) s.AppendFormat("GUITexture {0} {1} on {2}\n", tex.texture == null ? "(none)" : tex.texture.name, tex.pixelInset, go.name);
		}
		return s.ToString();
	}

	// An object's world position, euler angles, whether it is active, its renderer's enabled state and its GUITexture's.
	public static string Show(string name)
	{
		GameObject go = GameObject.Find(name) ?? Engine.SceneObjects().Find(o => o.name == name);
		if (go == null) return name + ": not found\n";
		Renderer r = go.renderer;
		GUITexture t = go.guiTexture;
		return String.Format(Invariant, "{0}: position {1} euler {2} active {3} renderer {4}{5}\n", name, go.transform.position,
			go.transform.eulerAngles, go.activeInHierarchy, r == null ? "none" : (r.enabled ? "on" : "off"),
			t == null ? "" : String.Format(Invariant, " GUITexture {0} {1}", t.enabled ? "on" : "off", t.pixelInset));
	}
}
