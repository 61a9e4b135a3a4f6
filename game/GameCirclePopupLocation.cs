using UnityEngine;


/// <summary>
/// Location where popup makes on the screen.
/// </summary>
public enum GameCirclePopupLocation
{
	/// <summary>
	/// The bottom left.
	/// </summary>
	BOTTOM_LEFT,

	/// <summary>
	/// The bottom center.
	/// </summary>
	BOTTOM_CENTER,

	/// <summary>
	/// The bottom right.
	/// </summary>
	BOTTOM_RIGHT,

	/// <summary>
	/// The top left.
	/// </summary>
	TOP_LEFT,

	/// <summary>
	/// The top center.
	/// </summary>
	TOP_CENTER,

	/// <summary>
	/// The top right.
	/// </summary>
	TOP_RIGHT
}
