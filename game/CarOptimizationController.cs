/*
 * Shows or hides the cars tagged "Car" that carry a MovingCars component, by their distance from
 * the "Main Camera" object, rechecking in FixedUpdate. Start builds the cars array once; the
 * looper mode then visits one or more cars per physics step through a wrapping index, while the
 * other mode checks all cars after a cooldown. With one car per step, and in the timed mode unless
 * useLegacyRoutine is set, only the renderer and collider are toggled; otherwise the whole object
 * is activated or deactivated.
 */
using System;
using UnityEngine;
[Serializable]
public class CarOptimizationController
	:
	MonoBehaviour
{
	private Transform cam;

	public MovingCars[] cars;

	public float distanceThreshold = 1000;

	public float loopAfterHowManySeconds = 2;

	public float cooldown;

	public bool useLegacyRoutine;

	public bool useLooperMethod = true;

	public int carsPerFrame = 1;

	public int looper;

	public virtual  void Start()
	{
		if (GameObject.Find("Main Camera") != null)
		{
			cam = GameObject.Find("Main Camera").transform;
		}
		cooldown = 0;
		GameObject[] carObjects = GameObject.FindGameObjectsWithTag("Car");
		// With no tagged cars the array is not rebuilt, so cars keeps whatever value it had before
		// Start.
		if (carObjects.Length > 0)
		{
			UnityScript.Lang.Array list = new UnityScript.Lang.Array(new object[]
			{
				typeof(MovingCars)
			});
			list.Clear();
			for (int i = 0; i < carObjects.Length; i++)
			{
				if (carObjects[i].GetComponent(typeof(MovingCars)) != null)
				{
					list.Add((MovingCars)carObjects[i].GetComponent(typeof(MovingCars)));
				}
			}
			// Only tagged objects that have a MovingCars component end up in the array.
			cars = (MovingCars[])list.ToBuiltin(typeof(MovingCars));
		}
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
		// The one-car path toggles only renderer and collider, so the car object stays active; a
		// carsPerFrame of 0 or less also takes this path and still checks one car.
		if (carsPerFrame <= 1)
		{
			if (cars.Length > 0 && cars[looper] != null && Vector3.Distance(cars[looper].transform.position, cam.position) < distanceThreshold)
			{
				if (cars[looper].theRenderer != null)
				{
					cars[looper].theRenderer.enabled = true;
				}
				if (cars[looper].theCollider != null)
				{
					cars[looper].theCollider.enabled = true;
				}
			}
			else if (cars.Length > 0 && cars[looper] != null)
			{
				if (cars[looper].theRenderer != null)
				{
					cars[looper].theRenderer.enabled = false;
				}
				if (cars[looper].theCollider != null)
				{
					cars[looper].theCollider.enabled = false;
				}
			}
			looper++;
			if (looper > cars.Length - 1)
			{
				looper = 0;
			}
		}
		else
		{
			// Several cars per step switch whole objects, e.g. 10 cars at 2 per step are all
			// checked every 5 physics steps.
			for (int i = 0; i < carsPerFrame; i++)
			{
				if (cars.Length > 0 && cars[looper] != null && Vector3.Distance(cars[looper].transform.position, cam.position) < distanceThreshold)
				{
					if (!cars[looper].gameObject.active)
					{
						cars[looper].gameObject.SetActiveRecursively(true);
					}
				}
				else if (cars.Length > 0 && cars[looper] != null && cars[looper].gameObject.active)
				{
					cars[looper].gameObject.SetActiveRecursively(false);
				}
				looper++;
				if (looper > cars.Length - 1)
				{
					looper = 0;
				}
			}
		}
	}

	public virtual  void OriginalMethod()
	{
		if (cooldown <= 0)
		{
			// The timer restarts before the camera check, so even without a camera the next pass
			// waits the full interval.
			cooldown = loopAfterHowManySeconds;
			if (cam != null)
			{
				foreach (MovingCars movingCars in cars)
				{
					if (Vector3.Distance(movingCars.transform.position, cam.position) < distanceThreshold)
					{
						if (!useLegacyRoutine)
						{
							if (movingCars.theRenderer != null)
							{
								movingCars.theRenderer.enabled = true;
							}
							if (movingCars.theCollider != null)
							{
								movingCars.theCollider.enabled = true;
							}
						}
						else if (!movingCars.gameObject.active)
						{
							movingCars.gameObject.SetActiveRecursively(true);
						}
					}
					else if (!useLegacyRoutine)
					{
						if (movingCars.theRenderer != null)
						{
							movingCars.theRenderer.enabled = false;
						}
						if (movingCars.theCollider != null)
						{
							movingCars.theCollider.enabled = false;
						}
					}
					else if (movingCars.gameObject.active)
					{
						movingCars.gameObject.SetActiveRecursively(false);
					}
				}
			}
		}
		else
		{
			// FixedUpdate calls this, and inside FixedUpdate Time.deltaTime equals the fixed step
			// length.
			cooldown -= Time.deltaTime;
		}
	}
}
