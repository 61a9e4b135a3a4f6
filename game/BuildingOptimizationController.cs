/*
 * Hides and shows the child objects of this object by their distance from the object named "Main
 * Camera". When camera layers are used and a camera is found, Start hands culling to the camera's
 * per-layer cull distances and removes this component. Otherwise Start gathers the children,
 * switches them off and runs one full pass, and Update then rechecks them either a few per frame
 * with a wrapping index or all at once on a timer. The static boc field holds the last started
 * instance so other scripts can change the threshold through SetDistance.
 */
using System;
using UnityEngine;
[Serializable]
public class BuildingOptimizationController
	:
	MonoBehaviour
{
	public bool useCameraLayers = true;

	private Transform cam;

	public float distanceThreshold = 4450;

	public float loopAfterHowManySeconds = 2;

	public float cooldown;

	public bool useLooperMethod = true;

	public int buildingsPerFrame = 3;

	private Transform[] buildings;

	public int looper;

	[NonSerialized]
	public static BuildingOptimizationController boc;

	/// <summary>
	/// Does nothing before some instance has run Start; in layer mode a later change does not reach
	/// the camera, whose distances were copied once in Start.
	/// </summary>
	public static  void SetDistance(float newDistance)
	{
		if (boc != null)
		{
			boc.distanceThreshold = newDistance;
		}
	}

	public virtual  void Start()
	{
		boc = this;
		if (GameObject.Find("Main Camera") != null)
		{
			cam = GameObject.Find("Main Camera").transform;
		}
		if (cam != null && cam.camera != null && useCameraLayers)
		{
			// One entry per Unity layer; each starts at the threshold, then layers 12 to 15 get
			// their own fixed distances, e.g. objects on layer 12 stay drawn up to 15000 units.
			float[] distances = new float[32];
			for (int i = 0; i < distances.Length; i++)
			{
				distances[i] = distanceThreshold;
			}
			distances[11] = distanceThreshold;
			distances[12] = 15000f;
			distances[13] = 10000f;
			distances[14] = 4000f;
			distances[15] = 10000f;
			cam.camera.layerCullDistances = distances;
			// With culling handed to the camera this component removes itself, so the per-building
			// loop never runs in this mode.
			UnityEngine.Object.Destroy(this);
		}
		else
		{
			cooldown = 0;
			UnityScript.Lang.Array list = new UnityScript.Lang.Array();
			list.Clear();
			foreach (Transform child in transform)
			{
				if (child != null)
				{
					list.Add(child);
				}
				child.gameObject.active = false;
			}
			// The order of children here fixes the order in which LooperMethod visits them.
			buildings = (Transform[])list.ToBuiltin(typeof(Transform));
			looper = 0;
			CalculateAtStart();
		}
	}

	public virtual  void Update()
	{
		if (!useCameraLayers || (cam != null && buildings != null))
		{
			if (useLooperMethod)
			{
				LooperMethod();
			}
			else
			{
				OriginalMethod();
			}
		}
	}

	/// <summary>
	/// One immediate full pass so nearby buildings appear on the first frame instead of waiting for
	/// the looper to reach them; the count covers only buildings switched on here.
	/// </summary>
	public virtual  void CalculateAtStart()
	{
		if (cam != null)
		{
			MonoBehaviour.print("running loop");
			int activated = 0;
			foreach (Transform child in transform)
			{
				if (Vector3.Distance(child.position, cam.position) < distanceThreshold)
				{
					if (!child.gameObject.active)
					{
						child.gameObject.SetActiveRecursively(true);
						activated++;
					}
				}
				else if (child.gameObject.active)
				{
					child.gameObject.SetActiveRecursively(false);
				}
			}
			MonoBehaviour.print("activated " + activated + " buildings");
		}
	}

	/// <summary>
	/// Checks buildingsPerFrame entries per call and wraps looper to 0 past the end, e.g. 9
	/// buildings at 3 per frame are all visited every 3 frames.
	/// </summary>
	public virtual  void LooperMethod()
	{
		for (int i = 0; i < buildingsPerFrame; i++)
		{
			if (buildings.Length > 0 && buildings[looper] != null && Vector3.Distance(buildings[looper].position, cam.position) < distanceThreshold)
			{
				if (!buildings[looper].gameObject.active)
				{
					buildings[looper].gameObject.active = true;
				}
			}
			else if (buildings.Length > 0 && buildings[looper] != null && buildings[looper].gameObject.active)
			{
				buildings[looper].gameObject.active = false;
			}
			looper++;
			if (looper > buildings.Length - 1)
			{
				looper = 0;
			}
		}
	}

	/// <summary>
	/// Checks every child at once, then waits loopAfterHowManySeconds, counting cooldown down by
	/// frame time, before the next pass.
	/// </summary>
	public virtual  void OriginalMethod()
	{
		if (cooldown <= 0)
		{
			cooldown = loopAfterHowManySeconds;
			if (cam != null)
			{
				foreach (Transform child in transform)
				{
					if (Vector3.Distance(child.position, cam.position) < distanceThreshold)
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
		else
		{
			cooldown -= Time.deltaTime;
		}
	}
}
