// Stand-in for UnityEngine physics: Collider, BoxCollider, Rigidbody and its enums, and Physics. Nothing is simulated:
// components keep their settings, a Rigidbody keeps what is set on it (forces only change its velocity as the force
// mode says), and Physics casts test the ray against each active collider's world bounds. Trigger contacts are given:
// each fixed step, OnTriggerEnter/Stay/Exit go to both objects (and a collider's Rigidbody object) while two enabled
// colliders' world bounds start, keep and stop overlapping, one of them a trigger and one with a Rigidbody.
namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
	public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds { get { return Renderer.WorldBounds(transform, new Bounds(center, size)); } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public bool isKinematic;
		public CollisionDetectionMode collisionDetectionMode;
		public RigidbodyInterpolation interpolation;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }


		// One physics step's worth of velocity change; a kinematic body ignores forces.
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			switch (mode)
			{
				case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		public const int DefaultRaycastLayers = -5;

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) { RaycastHit hit; return Raycast(origin, direction, out hit, maxDistance, layerMask); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default(RaycastHit);
			bool found = false;
			foreach (RaycastHit hit in Cast(origin, direction, maxDistance, layerMask, 0f))
			{
				if (!found || hit.distance < hitInfo.distance) hitInfo = hit;
				found = true;
			}
			return found;
		}
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) { return Cast(origin, direction, maxDistance, layerMask, 0f).ToArray(); }
		// the capsule as its middle point, each collider's bounds grown by the capsule's half length and radius
		public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast((point1 + point2) * 0.5f, direction, maxDistance, layerMask, radius + Vector3.Distance(point1, point2) * 0.5f).ToArray();
		}

		static System.Collections.Generic.List<Collider[]> s_Contacts = new System.Collections.Generic.List<Collider[]>();
		static Physics() { EngineHost.OnReset += s_Contacts.Clear; }

		// after each fixed step's FixedUpdate, as the physics step reports trigger contacts
		internal static void SendTriggerContacts()
		{
			System.Collections.Generic.List<Collider> all = new System.Collections.Generic.List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>()) if (c.enabled) all.Add(c);
			Bounds[] bounds = new Bounds[all.Count];
			Rigidbody[] bodies = new Rigidbody[all.Count];
			for (int i = 0; i < all.Count; i++) { bounds[i] = all[i].bounds; bodies[i] = all[i].GetComponentInParent<Rigidbody>(); }
			System.Collections.Generic.List<Collider[]> now = new System.Collections.Generic.List<Collider[]>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					if (!all[i].isTrigger && !all[j].isTrigger || bodies[i] == null && bodies[j] == null || bodies[i] == bodies[j]) continue;
					if (bounds[i].Intersects(bounds[j])) now.Add(new[] { all[i], all[j] });
				}
			foreach (Collider[] pair in s_Contacts.ToArray())
				if (pair[0] != null && pair[1] != null && pair[0].enabled && pair[1].enabled && pair[0].gameObject.activeInHierarchy && pair[1].gameObject.activeInHierarchy
					&& !now.Exists(p => p[0] == pair[0] && p[1] == pair[1]))
					Send("OnTriggerExit", pair);
			foreach (Collider[] pair in now)
				Send(s_Contacts.Exists(p => p[0] == pair[0] && p[1] == pair[1]) ? "OnTriggerStay" : "OnTriggerEnter", pair);
			s_Contacts = now;
		}

		static void Send(string message, Collider[] pair)
		{
			for (int k = 0; k < 2; k++)
			{
				Collider self = pair[k], other = pair[1 - k];
				if (self == null || other == null || !self.gameObject.activeInHierarchy) continue;
				EngineWorld.SendMessage(self.gameObject, message, other);
				Rigidbody body = self.GetComponentInParent<Rigidbody>();
				if (body != null && body.gameObject != self.gameObject) EngineWorld.SendMessage(body.gameObject, message, other);
			}
		}

		static System.Collections.Generic.List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, float grow)
		{
			System.Collections.Generic.List<RaycastHit> hits = new System.Collections.Generic.List<RaycastHit>();
			Vector3 dir = direction.normalized;
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.enabled || ((1 << c.gameObject.layer) & layerMask) == 0) continue;
				Bounds b = c.bounds;
				if (b.size == Vector3.zero) continue;
				b.Expand(grow * 2f);
				float enter;
				Vector3 normal;
				if (!Enter(b, origin, dir, out enter, out normal) || enter > maxDistance) continue;
				hits.Add(new RaycastHit { m_Collider = c, point = origin + dir * enter, normal = normal, distance = enter });
			}
			return hits;
		}

		// the slab test: where the ray enters the box (0 when it starts inside) and the face it enters by
		static bool Enter(Bounds b, Vector3 origin, Vector3 dir, out float enter, out Vector3 normal)
		{
			enter = 0f;
			float exit = float.PositiveInfinity;
			normal = -dir;
			for (int axis = 0; axis < 3; axis++)
			{
				if (Mathf.Abs(dir[axis]) < 1e-8f)
				{
					if (origin[axis] < b.min[axis] || origin[axis] > b.max[axis]) return false;
					continue;
				}
				float t1 = (b.min[axis] - origin[axis]) / dir[axis], t2 = (b.max[axis] - origin[axis]) / dir[axis];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > enter) { enter = t1; normal = Vector3.zero; normal[axis] = dir[axis] > 0f ? -1f : 1f; }
				exit = Mathf.Min(exit, t2);
				if (enter > exit) return false;
			}
			return true;
		}
	}
}
