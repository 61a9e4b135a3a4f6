/*
 * Tints this object's GUIText material with the chosen color once, at start.
 */
using UnityEngine;
using System;

[System.Serializable]
public class SetGUITextColor : MonoBehaviour {
	public Color color;
	
	// Use this for initialization
	public void Start () {
		if(guiText != null)
			guiText.material.color = color;
	}
}
