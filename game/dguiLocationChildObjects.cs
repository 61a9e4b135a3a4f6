/*
 * Holds a GUI texture and text with a pixel offset; no methods.
 */
using UnityEngine;

[System.Serializable]
public class dguiLocationChildObjects
{
	public GUITexture theGUITexture;
	public GUIText theGUIText;
	public int offsetX;
	public int offsetY;
}
