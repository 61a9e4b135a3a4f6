/*
 * Activates or deactivates each child of this object by its distance from the "Main Camera"
 * object, where each child's limit is distanceThreshold plus the bonusDistance of its Route
 * component. Start collects the children once; FixedUpdate then either checks one child per
 * physics step with a wrapping index or checks all of them after a cooldown. Children without a
 * Route are left untouched in both modes.
 */
using System;
using UnityEngine;
[Serializable]
public class RouteOptimizationController
	:
	MonoBehaviour
{
	private Transform cam;

	public float distanceThreshold = 2000;

	public float loopAfterHowManySeconds = 2;

	public float cooldown;

	public bool useLooperMethod = true;

	private Transform[] routes;

	public int looper;

	public virtual  void Start()
	{
		if (GameObject.Find("Main Camera") != null)
		{
			cam = GameObject.Find("Main Camera").transform;
		}
		cooldown = 0;
		UnityScript.Lang.Array list = new UnityScript.Lang.Array();
		list.Clear();
		foreach (Transform child in transform)
		{
			if (child != null)
			{
				list.Add(child);
			}
		}
		routes = (Transform[])list.ToBuiltin(typeof(Transform));
		looper = 0;
	}

	public virtual  void FixedUpdate()
	{
		if (useLooperMethod)
		{
			LooperMethod();
			return;
		}
		OriginalMethod();
	}

	public virtual  void LooperMethod()
	{
		if (routes.Length > 0 && routes[looper] != null && routes[looper].GetComponent(typeof(Route)) != null)
		{
			Route route = (Route)routes[looper].GetComponent(typeof(Route));
			// E.g. a route with bonusDistance 500 stays active up to 2500 units with the default
			// threshold of 2000.
			if (Vector3.Distance(routes[looper].position, cam.position) < distanceThreshold + route.bonusDistance)
			{
				if (!routes[looper].gameObject.active)
				{
					routes[looper].gameObject.SetActiveRecursively(true);
				}
			}
			else if (routes[looper].gameObject.active)
			{
				routes[looper].gameObject.SetActiveRecursively(false);
			}
		}
		// The index advances even for skipped entries, so a child without a Route still uses up a
		// step; a full cycle takes one physics step per child.
		looper++;
		if (looper > routes.Length - 1)
		{
			looper = 0;
		}
	}

	public virtual  void OriginalMethod()
	{
		if (cooldown <= 0)
		{
			cooldown = loopAfterHowManySeconds;
			if (cam != null)
			{
				foreach (Transform child in transform)
				{
					if (child.GetComponent(typeof(Route)) != null)
					{
						Route route = (Route)child.GetComponent(typeof(Route));
						if (Vector3.Distance(child.position, cam.position) < distanceThreshold + route.bonusDistance)
						{
							if (!child.gameObject.active)
							{
								child.gameObject.SetActiveRecursively(true);
							}
						}
						else if (child.gameObject.active)
						{
							child.gameObject.SetActiveRecursively(false);
						}
					}
				}
			}
		}
		else
		{
			// FixedUpdate drives this, so Time.deltaTime here is the fixed step length.
			cooldown -= Time.deltaTime;
		}
	}
}
