/*
 * Turns this part about its local y or x axis in proportion to the rudderSlider value on the
 * AIRPLANE's FlightUI.
 */
using UnityEngine;

[System.Serializable]
public class RudderMovement : MonoBehaviour
{
	public FlightUI ui;
	public bool useYaxis;
	public bool invertValue;

	public virtual void Start()
	{
		// If there is no AIRPLANE or no FlightUI on it, ui keeps whatever was assigned in the
		// Inspector.
		if (GameObject.Find("AIRPLANE") != null && (FlightUI)GameObject.Find("AIRPLANE").GetComponent(typeof(FlightUI)) != null)
		{
			ui = (FlightUI)GameObject.Find("AIRPLANE").GetComponent(typeof(FlightUI));
		}
	}

	public virtual void Update()
	{
		// Unity's bool test on an object is false for both null and destroyed objects, so rotation
		// stops if the UI goes away.
		if (ui)
		{
			if (useYaxis)
			{
				// The slider is scaled by 25 and negated unless invertValue is set. For example, a
				// value of 0.4 gives -10 degrees, or 10 when inverted.
				float angle = !(invertValue) ? ((ui.rudderSlider * 25) * -1) : (ui.rudderSlider * 25);
				Vector3 localEulerAngles = transform.localEulerAngles;
				localEulerAngles.y = angle;
				transform.localEulerAngles = localEulerAngles;
			}
			else
			{
				float angle = !(invertValue) ? ((ui.rudderSlider * 25) * -1) : (ui.rudderSlider * 25);
				Vector3 localEulerAngles = transform.localEulerAngles;
				localEulerAngles.x = angle;
				transform.localEulerAngles = localEulerAngles;
			}
		}
	}
}
