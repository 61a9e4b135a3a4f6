/*
 * Places a GUIText at a screen anchor and carries the listed GUITexture and GUIText children along
 * with it. Setup records each child's pixel distance from this text, then clears this text's
 * offset. Placement then adds the anchor and margins, and each child is restored at the same
 * distance from the new spot.
 */
using System;
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(GUIText))]
public class GuitextPositioning : MonoBehaviour
{	
	private bool isActive;
	private GUIText gui;
	
	public int guiSizeX = 150;
	public int guiSizeY = 70;
	
	private bool launched;
	
	public dguiLocations location;
	public int spaceX;
	public int spaceY;
	
	public dguiLocationChildObjects[] childObjects;
	
	public void Start()
	{		
		gui = (GUIText)GetComponent(typeof(GUIText));
	}
	
	public void Update() 
	{
		// The launched flag makes Setup run once, on the first frame, after Start has fetched gui.
		if(!launched)
		{
			launched = true;
			Setup();
		}
	}
	
	public void Setup()
	{
		// World position and scale are zeroed, but local z is put back, keeping this element's
		// draw order among the other GUI elements.
		float cache = transform.localPosition.z;
		transform.position = Vector3.zero;
		transform.localScale = Vector3.zero;
		Vector3 localPosition = transform.localPosition;
		localPosition.z = cache;
		transform.localPosition = localPosition;

		//set offset value for children
		if(childObjects.Length > 0)
		{
			for(int i = 0; i < childObjects.Length; i++)
			{
				if(childObjects[i].theGUITexture != null)
				{
					// The stored offset is the child minus this text; for example, text at 10 and
					// a child inset at 40 gives 30. A child with both a texture and a text keeps
					// the text's offset, since it is set second.
					childObjects[i].offsetX = (int)((gui.pixelOffset.x - childObjects[i].theGUITexture.pixelInset.x) * -1);
					childObjects[i].offsetY = (int)((gui.pixelOffset.y - childObjects[i].theGUITexture.pixelInset.y) * -1);
				}
				
				if(childObjects[i].theGUIText != null)
				{
					childObjects[i].offsetX = (int)((gui.pixelOffset.x - childObjects[i].theGUIText.pixelOffset.x) * -1);
					childObjects[i].offsetY = (int)((gui.pixelOffset.y - childObjects[i].theGUIText.pixelOffset.y) * -1);
				}
			}
		}
		
		// Cleared because Placement adds to the current offset, so it must start from zero.
		gui.pixelOffset = new Vector2(0, 0);

		Placement();
		
		if(childObjects.Length > 0)
		{
			//set correct positions for child object
			for(int j = 0; j < childObjects.Length; j++)
			{
				if(childObjects[j].theGUITexture != null)
				{
					Rect inset = childObjects[j].theGUITexture.pixelInset;
					// Each child goes back at its recorded distance from the new position,
					// truncated to whole pixels.
					inset.x = (int)(gui.pixelOffset.x + childObjects[j].offsetX);
					inset.y = (int)(gui.pixelOffset.y + childObjects[j].offsetY);
					childObjects[j].theGUITexture.pixelInset = inset;
				}
				
				if(childObjects[j].theGUIText != null)
				{
					Vector2 childOffset = childObjects[j].theGUIText.pixelOffset;
					childOffset.x = (int)(gui.pixelOffset.x + childObjects[j].offsetX);
					childOffset.y = (int)(gui.pixelOffset.y + childObjects[j].offsetY);
					childObjects[j].theGUIText.pixelOffset = childOffset;
				}
			}
		}
	}
	
	public void Placement()
	{
		// For x, the column base is 0, screen centre minus half of guiSizeX, or screen width minus
		// guiSizeX. spaceX is added on the left and centre and subtracted on the right. For y, the
		// row base is height minus guiSizeY, centre, or 0. spaceY is subtracted for the top row
		// and Left, and added elsewhere. An unmatched location leaves the offset unchanged.
		if(location == dguiLocations.Top_Left)
		{
			gui.pixelOffset = new Vector2(gui.pixelOffset.x + 0 + spaceX,
				gui.pixelOffset.y + (Screen.height - guiSizeY) - spaceY);
		}
		else if(location == dguiLocations.Top)
		{
			// On a 1024x768 screen with a 150x70 size and no spacing, Top gives x 437 and y 698.
			gui.pixelOffset = new Vector2(gui.pixelOffset.x + (Screen.width/2 - guiSizeX/2) + spaceX,
				gui.pixelOffset.y + (Screen.height - guiSizeY) - spaceY);
		}
		else if(location == dguiLocations.Top_Right)
		{
			gui.pixelOffset = new Vector2(gui.pixelOffset.x + (Screen.width - guiSizeX) - spaceX,
				gui.pixelOffset.y + (Screen.height - guiSizeY) - spaceY);
		}
		else if(location == dguiLocations.Left)
		{
			gui.pixelOffset = new Vector2(gui.pixelOffset.x + 0 + spaceX,
				gui.pixelOffset.y + (Screen.height/2 - guiSizeY/2) - spaceY);
		}
		else if(location == dguiLocations.Middle)
		{
			gui.pixelOffset = new Vector2(gui.pixelOffset.x + (Screen.width/2 - guiSizeX/2) + spaceX,
				gui.pixelOffset.y + (Screen.height/2 - guiSizeY/2) + spaceY);
		}
		else if(location == dguiLocations.Right)
		{
			gui.pixelOffset = new Vector2(gui.pixelOffset.x + (Screen.width - guiSizeX) - spaceX,
				gui.pixelOffset.y + (Screen.height/2 - guiSizeY/2) + spaceY);
		}
		else if(location == dguiLocations.Bottom_Left)
		{
			gui.pixelOffset = new Vector2(gui.pixelOffset.x + spaceX,
				gui.pixelOffset.y + spaceY);
		}
		else if(location == dguiLocations.Bottom)
		{
			gui.pixelOffset = new Vector2(gui.pixelOffset.x + (Screen.width/2 - guiSizeX/2) + spaceX,
				gui.pixelOffset.y + spaceY);
		}
		else if(location == dguiLocations.Bottom_Right)
		{
			gui.pixelOffset = new Vector2(gui.pixelOffset.x + (Screen.width - guiSizeX) - spaceX,
				gui.pixelOffset.y + spaceY);
		}
	}
	
}
