/*
 * Holds this object at the same world offset from the target that it had at Start, and ignores
 * rotation.
 */
using UnityEngine;

[System.Serializable]
public class PlaneLighting : MonoBehaviour
{
	public Transform target;
	private Vector3 offset;

	public virtual void Start()
	{
		// The parent is cleared before the offset is read, so the offset is measured in world
		// space.
		transform.parent = null;
		if (target != null)
		{
			offset = transform.position - target.position;
		}
	}

	public virtual void LateUpdate()
	{
		if (target != null)
		{
			transform.position = target.position + offset;
		}
	}
}
