/*
 * Serializable data holders for UI state: a button with two textures, flap slider values, a
 * countdown timer and a waypoint navigation indicator. They carry fields and defaults only, with
 * no methods.
 */
using UnityEngine;

[System.Serializable]
public class UIButton
{
	public Texture2D off;
	public Texture2D on;
	
	public bool disabled;
	public bool toggled;
	
	public float rollover;
	
	public Rect rect;
}

[System.Serializable]
public class Flaps
{	
	public float flapSlider;
	public float oldFlapValue;
	
	public bool flapsAllignedL = true;
	public bool flapsAllignedR = true;
	
	public Rect rect;
}

[System.Serializable]
public class UI_Countdown
{
	public bool enable;
	public float timer; //in seconds
	public System.TimeSpan ts;
	public string label = "Countdown:";
	public string formattedString;
	public float opacity;
	public bool blowUpPlaneWhenOnZero;
	
	public GameObject createWhenOnZero;
	/// <summary>
	/// NonSerialized keeps Unity from saving this flag, so it starts false on each load instead of
	/// keeping an inspector value.
	/// </summary>
	[System.NonSerialized] public bool created;
}

[System.Serializable]
public class UI_Navigation
{
	public bool enable;
	public float opacity;
	public Texture2D leftArrow;
	public Texture2D rightArrow;
	public Texture2D downArrow;
	public Transform wayPoint;
	public string wayPointLabel;
	public float leftOrRight;
	public float frontSpace = 50;
	public bool facingTarget;
	public bool wayPointOnScreen;
}
