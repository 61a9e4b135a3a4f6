/*
 * Turns the renderers of objects tagged "SmallProps" on within distanceThreshold of the "Main
 * Camera" object and off beyond it. Start collects those renderers and hides them all; Update then
 * checks propsPerFrame of them each frame, walking a wrapping index. The static spoc field points
 * at the last started instance so SetDistance can change the threshold from elsewhere.
 */
using System;
using UnityEngine;
[Serializable]
public class SmallPropOptimizationController
	:
	MonoBehaviour
{
	private Transform cam;

	public float distanceThreshold = 2000;

	public float loopAfterHowManySeconds = 2;

	public float cooldown;

	public int propsPerFrame = 10;

	private Renderer[] props;

	public int looper;

	[NonSerialized]
	public static SmallPropOptimizationController spoc;

	public static  void SetDistance(float newDistance)
	{
		if (spoc != null)
		{
			spoc.distanceThreshold = newDistance;
		}
	}

	public virtual  void Start()
	{
		spoc = this;
		if (GameObject.Find("Main Camera") != null)
		{
			cam = GameObject.Find("Main Camera").transform;
		}
		cooldown = 0;
		GameObject[] propObjects = GameObject.FindGameObjectsWithTag("SmallProps");
		UnityScript.Lang.Array list = new UnityScript.Lang.Array();
		list.Clear();
		for (int i = 0; i < propObjects.Length; i++)
		{
			if (propObjects[i] != null && propObjects[i].renderer != null)
			{
				list.Add(propObjects[i].renderer);
				// Hidden at first so only props the loop finds near the camera are drawn.
				propObjects[i].renderer.enabled = false;
			}
		}
		props = (Renderer[])list.ToBuiltin(typeof(Renderer));
		looper = 0;
	}

	public virtual  void Update()
	{
		// E.g. 50 props at 10 per frame are each rechecked every 5 frames; with fewer props than
		// propsPerFrame the index wraps and some are checked twice in one frame.
		for (int i = 0; i < propsPerFrame; i++)
		{
			if (props.Length > 0 && props[looper] != null && props[looper].renderer != null && Vector3.Distance(props[looper].transform.position, cam.position) < distanceThreshold)
			{
				props[looper].renderer.enabled = true;
			}
			else if (props.Length > 0 && props[looper] != null && props[looper].renderer != null)
			{
				props[looper].renderer.enabled = false;
			}
			looper++;
			if (looper > props.Length - 1)
			{
				looper = 0;
			}
		}
	}
}
