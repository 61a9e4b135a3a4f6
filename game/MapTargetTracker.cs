/*
 * Copies the AIRPLANE's position each LateUpdate and ignores its rotation. It destroys itself once
 * no AIRPLANE can be found.
 */
using UnityEngine;

[System.Serializable]
public class MapTargetTracker : MonoBehaviour
{
	private Transform thePlane;

	public virtual void Start()
	{
		if (GameObject.Find("AIRPLANE") != null)
		{
			thePlane = (Transform)GameObject.Find("AIRPLANE").GetComponent(typeof(Transform));
		}
	}

	public virtual void LateUpdate()
	{
		// Looks up the plane again so that one created after Start is still picked up.
		if (thePlane == null && GameObject.Find("AIRPLANE") != null)
		{
			thePlane = (Transform)GameObject.Find("AIRPLANE").GetComponent(typeof(Transform));
		}
		else if(thePlane == null && GameObject.Find("AIRPLANE") == null)
		{
			// Destroy is deferred, and thePlane is still null, so the position copy below is
			// skipped this frame.
			Destroy(gameObject);
		}

		if (thePlane != null)
		{
			transform.position = thePlane.position;
		}
	}
}
