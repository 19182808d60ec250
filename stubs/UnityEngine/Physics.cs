// Stand-in for the Unity engine's physics: box colliders, rigidbodies moved by gravity and velocity,
// OnTriggerEnter when a trigger begins to overlap another collider and one of the two has a Rigidbody,
// and Physics.Raycast against collider boxes.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Rigidbodies only fall and drift by their velocity, and no collision response is computed, so
	/// solid colliders pass through each other, unlike Unity; only OnTriggerEnter is sent, never
	/// OnTriggerStay or OnTriggerExit.
	/// </summary>
	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Matrix4x4 m = transform.localToWorldMatrix;
				Vector3 e = size * 0.5f;
				Bounds b = new Bounds(m.MultiplyPoint3x4(center - e), Vector3.zero);
				for (int i = 1; i < 8; i++)
				{
					b.Encapsulate(m.MultiplyPoint3x4(center + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
				}
				return b;
			}
		}
	}

	public sealed class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero;
		public bool useGravity = true;
		public bool isKinematic;
		public float mass = 1f;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		static readonly Vector3 s_gravity = new Vector3(0f, -9.81f, 0f);
		static HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();

		internal static void Reset()
		{
			s_touching.Clear();
		}

		static List<Collider> ActiveColliders()
		{
			List<Collider> result = new List<Collider>();
			foreach (GameObject go in Engine.Objects())
			{
				if (go.activeInHierarchy)
				{
					foreach (Component c in go.m_components)
					{
						if (c is Collider && ((Collider)c).enabled && !c.m_destroyed)
						{
							result.Add((Collider)c);
						}
					}
				}
			}
			return result;
		}

		internal static void Simulate(float a_deltaTime)
		{
			foreach (GameObject go in Engine.Objects().ToArray())
			{
				Rigidbody rb = go.activeInHierarchy ? go.rigidbody : null;
				if (rb != null && !rb.isKinematic)
				{
					if (rb.useGravity)
					{
						rb.velocity += s_gravity * a_deltaTime;
					}
					go.transform.position += rb.velocity * a_deltaTime;
				}
			}

			List<Collider> colliders = ActiveColliders();
			Bounds[] bounds = new Bounds[colliders.Count];
			bool[] hasBody = new bool[colliders.Count];
			for (int i = 0; i < colliders.Count; i++)
			{
				bounds[i] = colliders[i].bounds;
				hasBody[i] = colliders[i].gameObject.GetComponent<Rigidbody>() != null;
			}
			HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if ((a.isTrigger || b.isTrigger) && (hasBody[i] || hasBody[j]) && a.gameObject != b.gameObject && bounds[i].Intersects(bounds[j]))
					{
						touching.Add((a, b));
						if (!s_touching.Contains((a, b)))
						{
							entered.Add((a, b));
						}
					}
				}
			}
			s_touching = touching;
			foreach ((Collider a, Collider b) in entered)
			{
				Send(a, b);
				Send(b, a);
			}
		}

		static void Send(Collider a_to, Collider a_other)
		{
			if (a_to.m_destroyed || a_other.m_destroyed)
			{
				return;
			}
			foreach (Component c in a_to.gameObject.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.m_live)
				{
					Engine.InvokeWith(mb, "OnTriggerEnter", a_other);
				}
			}
		}

		public static bool Raycast(Ray a_ray, out RaycastHit a_hit, float a_distance, int a_layerMask)
		{
			a_hit = new RaycastHit();
			float best = a_distance;
			foreach (Collider c in ActiveColliders())
			{
				float d;
				// The ray is tested against the world axis-aligned bounds, so a rotated
				// BoxCollider is hit as its enclosing box rather than as the oriented box Unity
				// tests.
				if ((a_layerMask & (1 << c.gameObject.layer)) != 0 && c.bounds.IntersectRay(a_ray, out d) && d <= best)
				{
					best = d;
					a_hit = new RaycastHit { point = a_ray.GetPoint(d), distance = d, collider = c };
				}
			}
			return a_hit.collider != null;
		}
	}
}
