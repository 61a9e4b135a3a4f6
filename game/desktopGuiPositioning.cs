/*
 * Places its GUITexture once, on the first Update after Start, by moving the pixel inset into one
 * of nine screen cells chosen by location, spaced from the edges by spaceX and spaceY.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(GUITexture))]
public class desktopGuiPositioning : MonoBehaviour
{
	private GUITexture gui;
	private bool launched;

	public dguiLocations location;
	public int spaceX;
	public int spaceY;

	public void Start()
	{
		gui = (GUITexture)GetComponent(typeof(GUITexture));
	}

	public void Update()
	{
		if (!launched)
		{
			launched = true;
			Placement();
		}
	}

	// places the texture as GuitextPositioning.Placement() places a text: its size is its inset's
	public void Placement()
	{
		Rect inset = gui.pixelInset;
		// The location's value reads as a 3x3 grid: value 5 gives column 2 (right) and row 1
		// (middle).
		int column = (int)location % 3;
		int row = (int)location / 3;

		if (column == 0) inset.x = spaceX;
		else if (column == 1) inset.x = (Screen.width / 2 - inset.width / 2) + spaceX;
		else inset.x = (Screen.width - inset.width) - spaceX;

		// Row 0 sits spaceY below the top edge; in the middle row the left column subtracts spaceY
		// and the other columns add it.
		if (row == 0) inset.y = (Screen.height - inset.height) - spaceY;
		else if (row == 1) inset.y = (Screen.height / 2 - inset.height / 2) + (column == 0 ? -spaceY : spaceY);
		else inset.y = spaceY;

		gui.pixelInset = inset;
	}
}
