/*
 * Keeps the required MegaModifyObject off until the object named "AIRPLANE" comes within distance,
 * rechecking every loopEveryXsecs seconds and switching it off again once the plane is farther
 * away.
 */
using System;
using UnityEngine;
[RequireComponent(typeof(MegaModifyObject)), Serializable]
public class MegaOptimiser
	:
	MonoBehaviour
{
	public float distance = 500;

	public float loopEveryXsecs = 3.334f;

	private float cacheDistance;

	private Transform plane;

	private MegaModifyObject mega;

	private float countDown;

	public virtual  void Start()
	{
		mega = (MegaModifyObject)gameObject.GetComponent(typeof(MegaModifyObject));
		mega.enabled = false;
		if (GameObject.Find("AIRPLANE") != null)
		{
			plane = GameObject.Find("AIRPLANE").transform;
		}
	}

	public virtual  void Update()
	{
		// If no plane was found in Start, countDown is never reset and the modifier stays
		// disabled.
		if (countDown <= 0)
		{
			if (plane != null)
			{
				countDown = loopEveryXsecs;
				cacheDistance = Vector3.Distance(mega.transform.position, plane.transform.position);
				// A distance equal to the limit counts as near, e.g. exactly 500 units enables it.
				if (cacheDistance <= distance && !mega.enabled)
				{
					mega.enabled = true;
				}
				else if (cacheDistance > distance && mega.enabled)
				{
					mega.enabled = false;
				}
			}
		}
		else
		{
			countDown -= Time.deltaTime;
		}
	}
}
