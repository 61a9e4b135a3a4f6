// Stand-in for the Unity engine's physics (UnityEngine), plain: colliders are boxes, raycasts and overlaps test them, and
// the physics step integrates the forces on rigidbodies into their motion. There is no collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32,
		FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126,
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;

		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public Transform transform
		{
			get
			{
				Rigidbody body = rigidbody;
				return body != null ? body.transform : (collider != null ? collider.transform : null);
			}
		}
	}

	// A box: a unit cube under its transform, unless it is a BoxCollider.
	public class Collider : Component
	{
		public bool enabled = true;

		internal virtual Vector3 boxCenter { get { return Vector3.zero; } }
		internal virtual Vector3 boxSize { get { return Vector3.one; } }

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.gameObject.rigidbody != null) return t.gameObject.rigidbody;
				return null;
			}
		}

		public Bounds bounds
		{
			get
			{
				Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = boxCenter + Vector3.Scale(boxSize * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
					Vector3 p = transform.TransformPoint(corner);
					min = Vector3.Min(min, p);
					max = Vector3.Max(max, p);
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}

		internal bool live { get { return enabled && !destroyed && go.inScene && go.activeInHierarchy; } }

		// The ray's distance to the box, in the box's own space (the same parameter along the ray), or -1.
		internal float Intersect(Vector3 origin, Vector3 direction, float maxDistance, out Vector3 normal)
		{
			normal = Vector3.zero;
			Vector3 o = transform.InverseTransformPoint(origin) - boxCenter;
			Vector3 d = transform.InverseTransformPoint(origin + direction) - boxCenter - o;
			Vector3 h = boxSize * 0.5f;
			if (Math.Abs(o.x) <= h.x && Math.Abs(o.y) <= h.y && Math.Abs(o.z) <= h.z) return -1;
			float near = 0, far = maxDistance;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				float oi = i == 0 ? o.x : (i == 1 ? o.y : o.z), di = i == 0 ? d.x : (i == 1 ? d.y : d.z), hi = i == 0 ? h.x : (i == 1 ? h.y : h.z);
				if (Math.Abs(di) < 1e-9f) { if (Math.Abs(oi) > hi) return -1; continue; }
				float t1 = (-hi - oi) / di, t2 = (hi - oi) / di;
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > near) { near = t1; axis = i; }
				if (t2 < far) far = t2;
				if (near > far) return -1;
			}
			if (axis < 0) return -1;
			Vector3 n = axis == 0 ? Vector3.right : (axis == 1 ? Vector3.up : Vector3.forward);
			float sign = (axis == 0 ? d.x : (axis == 1 ? d.y : d.z)) > 0 ? -1 : 1;
			normal = transform.TransformDirection(n * sign).normalized;
			return near;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override Vector3 boxCenter { get { return center; } }
		internal override Vector3 boxSize { get { return size; } }
	}

	public class Rigidbody : Component
	{
		public float mass = 1;
		public float drag = 0;
		public float angularDrag = 0.05f;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;
		internal Vector3 force, torque;

		public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForceAtPosition(force, position, ForceMode.Force); }
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
		{
			if (isKinematic) return;
			Vector3 f = mode == ForceMode.Acceleration || mode == ForceMode.VelocityChange ? force * mass : force;
			Vector3 t = Vector3.Cross(position - transform.position, f);
			if (mode == ForceMode.Force || mode == ForceMode.Acceleration)
			{
				this.force += f;
				torque += t;
			}
			else
			{
				velocity += f / mass;
				angularVelocity += AngularAcceleration(t);
			}
		}

		// The force falls off with the distance from the explosion, whose centre sits upwardsModifier lower for the direction.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			Vector3 toBody = transform.position - explosionPosition;
			float distance = toBody.magnitude;
			if (distance > explosionRadius) return;
			Vector3 dir = (transform.position - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
			AddForceAtPosition(dir * (explosionForce * (1 - distance / explosionRadius)), transform.position, ForceMode.Force);
		}

		public Vector3 GetPointVelocity(Vector3 worldPoint) { return velocity + Vector3.Cross(angularVelocity, worldPoint - transform.position); }

		// A plain inertia: that of a solid box the size of the body's colliders, about its own axes.
		Vector3 AngularAcceleration(Vector3 worldTorque)
		{
			Vector3 size = Vector3.one;
			Collider c = collider;
			// The inertia comes from the body's own collider alone, as a solid box scaled by
			// lossyScale, or from a unit box when there is none. Unity computes the inertia tensor
			// from all colliders attached to the body, children included, and lets it be set
			// through Rigidbody.inertiaTensor.
			if (c != null) size = Vector3.Scale(c.boxSize, transform.lossyScale);
			Vector3 inertia = new Vector3(size.y * size.y + size.z * size.z, size.x * size.x + size.z * size.z, size.x * size.x + size.y * size.y) * (mass / 12f);
			Quaternion r = transform.rotation;
			Vector3 local = Quaternion.Inverse(r) * worldTorque;
			return r * new Vector3(local.x / Math.Max(inertia.x, 1e-4f), local.y / Math.Max(inertia.y, 1e-4f), local.z / Math.Max(inertia.z, 1e-4f));
		}

		internal void Step(float dt)
		{
			if (!isKinematic)
			{
				velocity += (force / mass + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
				angularVelocity += AngularAcceleration(torque) * dt;
				velocity *= 1f / (1f + drag * dt);
				angularVelocity *= 1f / (1f + angularDrag * dt);
				// The spin cap is fixed at 7 rad/s. Unity's Rigidbody.maxAngularVelocity also
				// starts at 7 but can be changed, and this stub has no such property.
				if (angularVelocity.magnitude > 7) angularVelocity = angularVelocity.normalized * 7;
				if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
				if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
				if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
				if ((constraints & RigidbodyConstraints.FreezeRotationX) != 0) angularVelocity.x = 0;
				if ((constraints & RigidbodyConstraints.FreezeRotationY) != 0) angularVelocity.y = 0;
				if ((constraints & RigidbodyConstraints.FreezeRotationZ) != 0) angularVelocity.z = 0;
				transform.position += velocity * dt;
				float angle = angularVelocity.magnitude * dt * Mathf.Rad2Deg;
				if (angle > 0) transform.rotation = Quaternion.AngleAxis(angle, angularVelocity) * transform.rotation;
			}
			force = torque = Vector3.zero;
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		internal static void Step(float dt)
		{
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (!go.inScene || !go.activeInHierarchy) continue;
				Rigidbody body = go.rigidbody;
				if (body != null) body.Step(dt);
			}
		}

		static List<Collider> Colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.objects.ToArray())
				foreach (Component c in go.components)
					if (c is Collider && ((Collider)c).live) list.Add((Collider)c);
			return list;
		}

		// The nearest collider on the layers of the mask that the ray meets within maxDistance; one that holds the origin is not met.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			direction = direction.normalized;
			float best = maxDistance;
			bool found = false;
			foreach (Collider c in Colliders())
			{
				if (((1 << c.gameObject.layer) & layerMask) == 0) continue;
				Vector3 normal;
				float t = c.Intersect(origin, direction, best, out normal);
				if (t < 0 || t > best) continue;
				best = t;
				found = true;
				hitInfo.collider = c;
				hitInfo.distance = t;
				hitInfo.point = origin + direction * t;
				hitInfo.normal = normal;
			}
			return found;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask); }

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Colliders())
				if ((c.bounds.ClosestPoint(position) - position).magnitude <= radius) found.Add(c);
			return found.ToArray();
		}
	}
}
