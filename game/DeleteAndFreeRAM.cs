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
		Component[] componentsInChildren = gameObject.GetComponentsInChildren(typeof(Renderer));
		Component[] array = componentsInChildren;
		for (int i = 0; i < array.Length; i++)
		{
			Renderer renderer = (Renderer)array[i];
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
