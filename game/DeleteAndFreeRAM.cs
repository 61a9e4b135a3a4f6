/*
 * Destroys every renderer under this object together with its material, optionally unloads unused
 * assets, then destroys the object itself, all in Start.
 */
using System;
using UnityEngine;
[Serializable]
public class DeleteAndFreeRAM
	:
	MonoBehaviour
{
	public bool freeRAM;

	public virtual  void Start()
	{
		Component[] renderers = gameObject.GetComponentsInChildren(typeof(Renderer));
		foreach (Renderer renderer in renderers)
		{
			if (renderer != null)
			{
				UnityEngine.Object.Destroy(renderer.material);
				UnityEngine.Object.Destroy(renderer);
			}
		}
		if (freeRAM)
		{
			Resources.UnloadUnusedAssets();
		}
		UnityEngine.Object.Destroy(gameObject);
	}
}
