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
		Time.fixedDeltaTime = 0.04f;
		Time.timeScale = 0.6f;
		if (BuildingOptimizationController.boc != null)
		{
			BuildingOptimizationController.SetDistance(2000);
		}
		Vector3 position = transform.position;
		position.y -= 10;
		Collider[] array = Physics.OverlapSphere(position, radius);
		if (velocity != Vector3.zero)
		{
			Explode();
			Debug.Log("Using Plane's Original Velocity For Explosian!");
			Collider[] array2 = array;
			for (int i = 0; i < array2.Length; i++)
			{
				Collider collider = array2[i];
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
			Collider[] array3 = array;
			for (int j = 0; j < array3.Length; j++)
			{
				Collider collider2 = array3[j];
				if (!collider2)
				{
					continue;
				}
				if (collider2.GetComponent(typeof(Rigidbody)) != null)
				{
					collider2.rigidbody.AddExplosionForce(power, position, radius, 3f);
				}
			}
		}
	}

	public virtual  void Explode()
	{
		foreach (Transform child in transform.Cast<Transform>().ToArray())
		{
			if (child != null && child.GetComponent(typeof(Rigidbody)) != null)
			{
				child.parent = null;
			}
		}
	}
}
