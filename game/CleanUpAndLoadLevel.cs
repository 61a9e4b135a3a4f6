/*
 * Forces garbage collection and unloading of unused assets, then loads the scene named by
 * levelToLoad one second later.
 */
using System;
using UnityEngine;
[Serializable]
public class CleanUpAndLoadLevel
	:
	MonoBehaviour
{
	public string levelToLoad = "PlaneSelect";

	public virtual  void Start()
	{
		GC.Collect();
		Resources.UnloadUnusedAssets();
		Invoke("LoadLevel", 1);
	}

	public virtual  void LoadLevel()
	{
		Application.LoadLevel(levelToLoad);
	}
}
