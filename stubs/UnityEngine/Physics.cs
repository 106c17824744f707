// Stand-in for Unity's physics and navigation (Physics, colliders, CharacterController, Rigidbody, NavMesh): no simulation.
// A ray is tested against the active colliders (a box's bounds, a character controller's upright capsule) on the layers
// of its mask, nearest first, not counting a collider the ray starts inside (as Unity); the ground is flat at y = 0.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum CollisionFlags { None = 0, CollidedSides = 1, CollidedAbove = 2, CollidedBelow = 4 }

	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
		public static bool Raycast(Ray ray, float distance, int layerMask) => Raycast(ray, out _, distance, layerMask);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
			hitInfo = hits.Length > 0 ? hits.OrderBy(h => h.distance).First() : default;
			return hits.Length > 0;
		}
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			var hits = new List<RaycastHit>();
			foreach (GameObject go in PlayerLoop.objects)
				if (!go.destroyed && go.activeInHierarchy && (layerMask & 1 << go.layer) != 0)
					foreach (Component c in go.components)
						if (c is Collider col && col.enabled && col.Hit(ray, out float t, out Vector3 normal) && t <= distance)
							hits.Add(new RaycastHit { collider = col, distance = t, point = ray.origin + ray.direction * t, normal = normal });
			return hits.ToArray();
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		// The distance along the ray to where it enters the shape, and the surface normal there.
		internal virtual bool Hit(Ray ray, out float t, out Vector3 normal) { t = 0f; normal = Vector3.zero; return false; }
	}
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override bool Hit(Ray ray, out float t, out Vector3 normal)
		{
			// The box is axis-aligned at its position and ignores the object's rotation and scale,
			// unlike Unity, where a box collider turns and scales with its transform.
			Vector3 min = transform.position + center - size * 0.5f, max = min + size;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int axis = 0;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i];
				if (Math.Abs(d) < 1e-7f) { if (o < min[i] || o > max[i]) far = -1f; continue; }
				float t1 = (min[i] - o) / d, t2 = (max[i] - o) / d;
				if (Math.Min(t1, t2) > near) { near = Math.Min(t1, t2); axis = i; }
				far = Math.Min(far, Math.Max(t1, t2));
			}
			t = near;
			normal = Vector3.zero;
			normal[axis] = ray.direction[axis] > 0f ? -1f : 1f;
			return near > 0f && near <= far;
		}
	}
	public class Rigidbody : Component
	{
		/// <summary>
		/// Does nothing, unlike Unity, where the force changes the body's velocity.
		/// </summary>
		public void AddForce(Vector3 force) { }
	}

	public class CharacterController : Collider
	{
		const float radius = 0.5f, height = 2f;	// Unity's default capsule, centred on the object

		// Nothing collides but the ground: the move is applied in full, and a move down stops on y = 0.
		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 p = transform.position + motion;
			bool ground = motion.y < 0f && p.y <= 0f;
			if (ground) p.y = 0f;
			transform.position = p;
			return ground ? CollisionFlags.CollidedBelow : CollisionFlags.None;
		}

		// The capsule stands upright: a cylinder between two half-spheres.
		internal override bool Hit(Ray ray, out float t, out Vector3 normal)
		{
			Vector3 c = transform.position, up = Vector3.up * Math.Max(height * 0.5f - radius, 0f);
			t = float.PositiveInfinity;
			normal = Vector3.zero;
			Vector3 o = ray.origin - c, d = ray.direction;
			if (Vector3.Distance(ray.origin, c + up * Mathf.Clamp(o.y / Math.Max(up.y, 1e-5f), -1f, 1f)) < radius) return false;
			float a = d.x * d.x + d.z * d.z, b = o.x * d.x + o.z * d.z, disc = b * b - a * (o.x * o.x + o.z * o.z - radius * radius);
			if (a > 1e-7f && disc >= 0f)
			{
				float side = (-b - (float)Math.Sqrt(disc)) / a;
				if (side > 0f && Math.Abs(o.y + side * d.y) <= up.y) { t = side; normal = new Vector3(o.x + side * d.x, 0f, o.z + side * d.z) / radius; }
			}
			foreach (Vector3 end in new[] { up, -up })
			{
				Vector3 m = o - end;
				float mb = Vector3.Dot(m, d), md = mb * mb - (m.sqrMagnitude - radius * radius);
				float cap = md < 0f ? -1f : -mb - (float)Math.Sqrt(md);
				if (cap > 0f && cap < t) { t = cap; normal = (m + d * cap) / radius; }
			}
			return !float.IsPositiveInfinity(t);
		}
	}

	public enum NavMeshPathStatus { PathComplete, PathInvalid }
	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
	}
	public class NavMeshPath
	{
		public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
	}

	// No baked navigation mesh: every point counts as walkable, every path as straight and complete.
	public static class NavMesh
	{
		public const int AllAreas = -1;
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask) { hit = new NavMeshHit { position = sourcePosition }; return true; }
		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path) { path.status = NavMeshPathStatus.PathComplete; return true; }
		public static int GetNavMeshLayerFromName(string layerName) => layerName == "Default" ? 0 : LayerMask.NameToLayer(layerName);
	}

	public class NavMeshAgent : Behaviour
	{
		public float speed { get; set; } = 3.5f;
		public float acceleration { get; set; } = 8f;
		public float angularSpeed { get; set; } = 120f;
		public int avoidancePriority { get; set; } = 50;
		public int walkableMask { get; set; } = -1;
		public Vector3 velocity { get; set; }
		public Vector3 destination { get; private set; }
		public bool hasPath => hasDestination && !stopped;
		public bool SetDestination(Vector3 target) { destination = target; hasDestination = true; return true; }
		public void Stop() { velocity = Vector3.zero; stopped = true; }
		public void Stop(bool stopUpdates) => Stop();
		public void Resume() => stopped = false;

		// Host code: each frame an agent walks straight toward its destination at its speed (no baked mesh).
		bool hasDestination, stopped;
		internal static void StepAll()
		{
			foreach (GameObject go in PlayerLoop.objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is NavMeshAgent a && a.enabled) a.Step(Time.deltaTime);
		}
		void Step(float dt)
		{
			Vector3 to = destination - transform.position;
			to.y = 0f;
			float d = to.magnitude;
			if (!hasDestination || stopped || d < 0.01f) { velocity = Vector3.zero; return; }
			velocity = to / d * speed;
			transform.position += to / d * System.Math.Min(d, speed * dt);
		}
	}
}
