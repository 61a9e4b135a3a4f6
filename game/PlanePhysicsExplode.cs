/*
 * Sets off an explosion when the object starts: it slows time, lowers the building view distance
 * through BuildingOptimizationController, and pushes every rigidbody within radius of a point 10
 * units below. With a nonzero velocity, children with rigidbodies are first detached, and
 * non-kinematic bodies take that velocity plus a small fixed force; otherwise each body gets the
 * power force.
 */
using System;
using UnityEngine;
using System.Linq;
[Serializable]
public class PlanePhysicsExplode
	:
	MonoBehaviour
{
	public bool debug = false;

	public float radius = 100f;

	public float power = 500f;

	public float releaseRAMinXsecs = 2;

	public Vector3 velocity = Vector3.zero;

	public virtual void Start()
	{
		// Both are global time settings, so they stay changed after this object is gone.
		Time.fixedDeltaTime = 0.04f;
		Time.timeScale = 0.6f;
		if (BuildingOptimizationController.boc != null)
		{
			BuildingOptimizationController.SetDistance(2000);
		}
		Vector3 position = transform.position;
		position.y -= 10;
		// The explosion center sits 10 units below the object, and the 3f upward modifier lifts
		// bodies as if pushed from below.
		Collider[] colliders = Physics.OverlapSphere(position, radius);
		if (velocity != Vector3.zero)
		{
			Explode();
			Debug.Log("Using Plane's Original Velocity For Explosian!");
			foreach (Collider collider in colliders)
			{
				if (!collider)
				{
					continue;
				}
				if (collider.GetComponent(typeof(Rigidbody)) != null && !collider.rigidbody.isKinematic)
				{
					collider.rigidbody.velocity = velocity;
					collider.rigidbody.AddExplosionForce(250, position, radius, 3f);
				}
			}
		}
		else
		{
			Debug.Log("Using explosive velocity!");
			foreach (Collider collider in colliders)
			{
				if (!collider)
				{
					continue;
				}
				if (collider.GetComponent(typeof(Rigidbody)) != null)
				{
					collider.rigidbody.AddExplosionForce(power, position, radius, 3f);
				}
			}
		}
	}

	public virtual  void Explode()
	{
		// Children are copied to an array first because setting parent to null removes them from
		// the transform being enumerated.
		foreach (Transform child in transform.Cast<Transform>().ToArray())
		{
			if (child != null && child.GetComponent(typeof(Rigidbody)) != null)
			{
				child.parent = null;
			}
		}
	}
}
