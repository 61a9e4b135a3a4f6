/*
 * Fades the renderer's material from transparent to opaque, raising alpha by half a unit per
 * second, so the fade takes about two seconds.
 */
using System;
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(Renderer))]
public class CoolTextureFade : MonoBehaviour
{	
	private Material mat;
	
	public void Start () 
	{
		// A shared material, so every renderer using it fades at the same time.
		mat = renderer.sharedMaterial;
				
		Color color = mat.color;
		color.a = 0;
		mat.color = color;
	}
	
	public void Update () 
	{
		if(mat.color.a < 1)
		{			
			Color color = mat.color;
			color.a = mat.color.a + Time.deltaTime / 2;
			mat.color = color;
		}
	}
}
