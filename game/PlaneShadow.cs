/*
 * Places a shadow quad under the AIRPLANE in FixedUpdate. It follows the plane's heading and drops
 * onto whatever a downward raycast hits. Over objects tagged WaterTop it can swap to a reflection
 * texture and offset. It is shown only while hide is false and the plane is at or below a height
 * of 700.
 */
using UnityEngine;

[System.Serializable]
public class PlaneShadow : MonoBehaviour
{
	public Transform thePlane;
	public Renderer theRenderer;
	public float heightOffset = 0.2f;
	public float reflectionOffset = 0.3f;
	public bool swapTexturesOnWater;
	public Texture2D shadowTexture;
	public Texture2D reflectionTexture;
	/// <summary>
	/// The value 4 selects layer 2. Start inverts it, so the raycast tests every layer except that
	/// one.
	/// </summary>
	private LayerMask layerMask = 4;
	private RaycastHit hit;
	private float yRotationCache;
	/// <summary>
	/// A static field is shared by every PlaneShadow, and each Start resets it to false.
	/// </summary>
	public static bool hide;

	public virtual void Start()
	{
		PlaneShadow.hide = false;
		if (GameObject.Find("AIRPLANE") != null)
		{
			thePlane = (Transform)GameObject.Find("AIRPLANE").GetComponent(typeof(Transform));
			Vector3 localPosition = theRenderer.transform.localPosition;
			localPosition.y = 0;
			theRenderer.transform.localPosition = localPosition;
		}
		else
		{
			Debug.Log("PLANESHADOW: Couldn't find AIRPLANE on Start()");
		}
		if (transform.parent != null)
		{
			transform.parent = null;
		}
		if (theRenderer != null && theRenderer.material != null)
		{
			// Gives this renderer its own material, so texture swaps below do not change other
			// objects that share the material.
			theRenderer.material = (Material)Instantiate(theRenderer.material);
		}
		layerMask = ~layerMask.value;
	}

	public virtual void FixedUpdate()
	{
		if (thePlane != null && !(PlaneShadow.hide))
		{
			if (thePlane.transform.position.y <= 700)
			{
				theRenderer.enabled = true;
				// If the raycast misses, the shadow stays at the plane's own position set here.
				transform.position = thePlane.position;
				transform.forward = thePlane.forward;
				Vector3 eulerAngles = transform.eulerAngles;
				eulerAngles.x = 0;
				transform.eulerAngles = eulerAngles;
				eulerAngles = transform.eulerAngles;
				eulerAngles.z = 0;
				transform.eulerAngles = eulerAngles;
				// The ray starts 2 units above the plane and reaches 10000 down. For example, with
				// the plane at y 50 and ground at y 10, the shadow is placed at 10.2 with the
				// default heightOffset.
				if (Physics.Raycast(thePlane.position + new Vector3(0, 2, 0), -Vector3.up, out hit, 10000, layerMask))
				{
					if (!swapTexturesOnWater)
					{
						Vector3 position = transform.position;
						position.y = hit.point.y + heightOffset;
						transform.position = position;
					}
					else if (swapTexturesOnWater)
					{
						// Any surface not tagged WaterTop gets the shadow texture and
						// heightOffset. A WaterTop surface gets the reflection texture and
						// reflectionOffset instead.
						if (hit.transform.tag != "WaterTop")
						{
							if (theRenderer.material.mainTexture != shadowTexture)
							{
								theRenderer.material.mainTexture = shadowTexture;
							}
							Vector3 position = transform.position;
							position.y = hit.point.y + heightOffset;
							transform.position = position;
						}
						else if (hit.transform.tag == "WaterTop")
						{
							if (theRenderer.material.mainTexture != reflectionTexture)
							{
								theRenderer.material.mainTexture = reflectionTexture;
							}
							Vector3 position = transform.position;
							position.y = hit.point.y + reflectionOffset;
							transform.position = position;
						}
					}
				}
				// Returning here keeps the renderer enabled for this step.
				return;
			}
		}
		if (!(PlaneShadow.hide))
		{
			if (thePlane != null && thePlane.transform.position.y <= 700)
			{
				return;
			}
		}
		// Reaching this line means hide is set, the plane is missing, or the plane is above 700,
		// so the shadow is turned off.
		theRenderer.enabled = false;
	}
}
