// Stand-in for the Unity engine (UnityEngine): axis-aligned box and sphere colliders, ray casts
// and trigger entry, written from the game's callers. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public Vector3 center;
		public bool isTrigger;

		/// <summary>
		/// Unlike Unity, which scales and rotates a collider's center and size with its transform,
		/// this stub only adds center to the position, so BoxCollider and SphereCollider ignore
		/// rotation and scale.
		/// </summary>
		internal Vector3 worldCenter { get { return transform.position + center; } }

		// The distance along a unit direction to the surface; a ray starting inside does not hit.
		internal abstract bool Cast(Vector3 origin, Vector3 direction, out float distance);
		internal abstract bool Overlaps(Vector3 sphereCenter, float sphereRadius);
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		internal override bool Cast(Vector3 origin, Vector3 direction, out float distance)
		{
			Vector3 min = worldCenter - size / 2, max = worldCenter + size / 2;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
			float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (d[i] == 0)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) near = float.PositiveInfinity;
					continue;
				}
				float a = (lo[i] - o[i]) / d[i], b = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(a, b));
				far = Math.Min(far, Math.Max(a, b));
			}
			distance = near;
			return near <= far && near >= 0;
		}

		internal override bool Overlaps(Vector3 sphereCenter, float sphereRadius)
		{
			Vector3 min = worldCenter - size / 2, max = worldCenter + size / 2;
			Vector3 closest = new Vector3(Mathf.Clamp(sphereCenter.x, min.x, max.x), Mathf.Clamp(sphereCenter.y, min.y, max.y), Mathf.Clamp(sphereCenter.z, min.z, max.z));
			return Vector3.Distance(closest, sphereCenter) < sphereRadius;
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		HashSet<Collider> touching = new HashSet<Collider>();

		internal override bool Cast(Vector3 origin, Vector3 direction, out float distance)
		{
			Vector3 oc = origin - worldCenter;
			float b = Vector3.Dot(oc, direction), c = Vector3.Dot(oc, oc) - radius * radius;
			float disc = b * b - c;
			distance = -b - (float)Math.Sqrt(Math.Max(disc, 0));
			return c > 0 && disc >= 0 && distance >= 0;
		}

		internal override bool Overlaps(Vector3 sphereCenter, float sphereRadius)
		{
			return Vector3.Distance(worldCenter, sphereCenter) < radius + sphereRadius;
		}

		// Sends OnTriggerEnter(other) to this object's scripts once, when an overlap starts.
		internal void CheckTriggers()
		{
			// Unity reports trigger entry only when a collider is a trigger and a Rigidbody takes
			// part, and it tells both objects; this loop checks neither and tells only this
			// sphere's own scripts.
			foreach (Collider other in Host.components.OfType<Collider>().ToArray())
			{
				if (other.gameObject == gameObject || !other.live) continue;
				if (!other.Overlaps(worldCenter, radius))
					touching.Remove(other);
				else if (touching.Add(other))
					foreach (MonoBehaviour b in gameObject.components.OfType<MonoBehaviour>().ToArray())
						if (b.runs) b.Send("OnTriggerEnter", other);
			}
		}
	}

	public static class Physics
	{
		// The nearest hit among the colliders of active objects whose layer is in the mask.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			direction = direction.normalized;
			if (direction == Vector3.zero) return false;
			foreach (Collider c in Host.components.OfType<Collider>())
			{
				float distance;
				if (c.live && (layerMask & 1 << c.gameObject.layer) != 0 && c.Cast(origin, direction, out distance)
					&& distance <= maxDistance && (hitInfo.collider == null || distance < hitInfo.distance))
				{
					hitInfo.point = origin + direction * distance;
					hitInfo.distance = distance;
					hitInfo.collider = c;
				}
			}
			return hitInfo.collider != null;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}

		public static bool Raycast(Ray ray, float maxDistance, int layerMask)
		{
			RaycastHit hitInfo;
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}
	}
}
