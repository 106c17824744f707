// Stand-in for Unity's physics and navigation (Physics, colliders, CharacterController, Rigidbody, NavMesh): no physics, nothing is ever hit.
using System.Linq;

namespace UnityEngine
{
	public enum CollisionFlags { None = 0, CollidedSides = 1, CollidedAbove = 2, CollidedBelow = 4 }

	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
		public static bool Raycast(Ray ray, float distance, int layerMask) => false;
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { hitInfo = default; return false; }
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask) => new RaycastHit[0];
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}
	public class Rigidbody : Component
	{
		public void AddForce(Vector3 force) { }
	}

	public class CharacterController : Collider
	{
		// Nothing collides: the move is applied in full.
		public CollisionFlags Move(Vector3 motion) { transform.position += motion; return CollisionFlags.None; }
	}

	public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }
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
