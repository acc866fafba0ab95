// Stand-in for the Unity engine's physics, plain: colliders with world bounds, raycasts against
// those bounds, a Rigidbody that keeps its velocity, drag and the forces of the current step, and
// joints that keep their settings. Nothing is simulated.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
	}

	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		/// <summary>Hits the nearest enabled collider, on the mask's layers, whose world bounds the ray crosses.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
		{
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			var ray = new Ray(origin, direction);
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (c.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore) continue;
				if (c.bounds.IntersectRay(ray, out float d) && d <= maxDistance && d < best)
				{
					best = d;
					hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = c };
				}
			}
			return best < float.MaxValue;
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
		public virtual Vector3 ClosestPoint(Vector3 position) => bounds.ClosestPoint(position);

		/// <summary>The world bounds of a local box.</summary>
		protected Bounds WorldBounds(Bounds local)
		{
			Bounds world = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
			for (int i = 0; i < 8; i++)
			{
				Vector3 e = local.extents;
				world.Encapsulate(transform.TransformPoint(local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
			}
			return world;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 center { get; set; }
		public override Bounds bounds => WorldBounds(new Bounds(center, size));
		public override Vector3 ClosestPoint(Vector3 position)
		{
			Vector3 local = transform.InverseTransformPoint(position);
			return transform.TransformPoint(new Bounds(center, size).ClosestPoint(local));
		}
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
		public bool convex { get; set; }
		public override Bounds bounds => sharedMesh == null ? base.bounds : WorldBounds(sharedMesh.bounds);
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		/// <summary>The forces added in the current physics step and where their sum acts.</summary>
		public Vector3 force { get; private set; }
		public Vector3 forcePosition { get; private set; }

		public void AddForceAtPosition(Vector3 addedForce, Vector3 position)
		{
			force += addedForce;
			forcePosition = position;
		}

		internal static void ClearForces()
		{
			foreach (Rigidbody body in Player.s_objects.OfType<Rigidbody>()) body.force = Vector3.zero;
		}
	}

	public class FixedJoint : Component
	{
		public Rigidbody connectedBody { get; set; }
		public float breakForce { get; set; } = float.PositiveInfinity;
		public float breakTorque { get; set; } = float.PositiveInfinity;
	}

	/// <summary>What a collision message carries; the host makes it.</summary>
	public class Collision
	{
		public Collider collider { get; set; }
	}
}
