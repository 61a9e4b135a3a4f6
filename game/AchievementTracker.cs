/*
 * Sums the distance its object moves into this level's total and a lifetime total, in miles at
 * 1609.344 units each; Start loads the lifetime total from PlayerPrefs and every Update saves it
 * back.
 */
using UnityEngine;

[System.Serializable]
public class FlightMiles
{
	public float distanceThisLevel;
	public float totalFlightMiles;
}

[System.Serializable]
public class AchievementTracker : MonoBehaviour
{
	public FlightMiles flightMiles;
	private Vector3 lastPosition;

	public virtual void Start()
	{
		flightMiles.totalFlightMiles = PlayerPrefs.GetFloat("FULV.FLIGHTMILES", 0);
		// Seeding lastPosition here keeps the first Update from counting the distance from the
		// origin.
		lastPosition = transform.position;
	}

	public virtual void Update()
	{
		float miles = Vector3.Distance(transform.position, lastPosition) / 1609.344f;
		lastPosition = transform.position;
		flightMiles.distanceThisLevel += miles;
		flightMiles.totalFlightMiles += miles;
		PlayerPrefs.SetFloat("FULV.FLIGHTMILES", flightMiles.totalFlightMiles);
	}
}
