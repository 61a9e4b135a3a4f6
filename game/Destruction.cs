/*
 * Stops a car's MovingCars component and, if it has a rigidbody, lets physics move it.
 */
using UnityEngine;

[System.Serializable]
public class Destruction
{
	public static void Car(Transform car)
	{
		MovingCars driver = (MovingCars)car.GetComponent(typeof(MovingCars));
		if (driver != null)
		{
			driver.enabled = false;
		}
		if (car.rigidbody != null)
		{
			car.rigidbody.isKinematic = false;
		}
	}
}
