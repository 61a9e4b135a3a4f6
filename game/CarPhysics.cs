/*
 * Pushes the rigidbody recorded by Setup with an impulse along the given direction at the hit
 * point, plus a small upward impulse, on each physics step for ten steps.
 */
using System;
using UnityEngine;
[Serializable]
public class CarPhysics
	:
	MonoBehaviour
{
	[NonSerialized]
	public static int repeat;

	[NonSerialized]
	public static RaycastHit hit;

	[NonSerialized]
	public static Vector3 dir;

	[NonSerialized]
	public static Rigidbody body;

	[NonSerialized]
	public static bool debug = true;

	public static void Setup(RaycastHit theHit, Vector3 direction)
	{
		// The fields are static, so every CarPhysics instance applies and counts down the same
		// push; with two instances the ten impulses finish in five steps.
		hit = theHit;
		dir = direction;
		body = theHit.rigidbody;
		repeat = 10;
	}

	public virtual void FixedUpdate()
	{
		if (repeat > 0)
		{
			if (debug)
			{
				Debug.Log("CAR PHYSICS - Repeating Force: " + repeat);
			}
			repeat--;
			body.AddForceAtPosition(dir, hit.point, ForceMode.Impulse);
			body.AddForceAtPosition(Vector3.up, body.transform.position, ForceMode.Impulse);
		}
	}
}
