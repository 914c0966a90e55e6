// Stand-in for the Unity engine (not Unity itself): colliders, raycasts and overlaps computed
// from the scene's shapes. There are no rigid-body dynamics: nothing falls or bounces.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;

		public Transform transform
		{
			get { return collider.attachedRigidbody ? collider.attachedRigidbody.transform : collider.transform; }
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t; t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body) return body;
				}
				return null;
			}
		}

		/// <summary>The local box that this collider fills (an upright box for capsules).</summary>
		internal virtual void LocalBox(out Vector3 center, out Vector3 size) { center = Vector3.zero; size = Vector3.one; }

		public virtual Bounds bounds
		{
			get { Vector3 c, s; LocalBox(out c, out s); return Bounds.Through(transform, c, s); }
		}

		/// <summary>Distance along a normalized ray to this collider, or -1 for a miss or a ray that
		/// starts inside it.</summary>
		internal virtual float Intersect(Vector3 origin, Vector3 direction)
		{
			Vector3 c, s;
			LocalBox(out c, out s);
			Vector3 o = transform.InverseTransformPoint(origin);
			Vector3 d = transform.InverseTransformPoint(origin + direction) - o;
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, lo = { c.x - s.x / 2, c.y - s.y / 2, c.z - s.z / 2 }, hi = { c.x + s.x / 2, c.y + s.y / 2, c.z + s.z / 2 };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-9f)
				{
					if (os[i] < lo[i] || os[i] > hi[i]) return -1;
					continue;
				}
				float t1 = (lo[i] - os[i]) / ds[i], t2 = (hi[i] - os[i]) / ds[i];
				enter = Math.Max(enter, Math.Min(t1, t2));
				exit = Math.Min(exit, Math.Max(t1, t2));
			}
			return enter > 0 && enter <= exit ? enter : -1;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = size; }
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f;
		public float height = 2f;
		internal override void LocalBox(out Vector3 c, out Vector3 s) { c = Vector3.zero; s = new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2); }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		float WorldRadius
		{
			get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
		}

		public override Bounds bounds
		{
			get { return new Bounds(transform.TransformPoint(center), Vector3.one * WorldRadius * 2); }
		}

		internal override float Intersect(Vector3 origin, Vector3 direction)
		{
			Vector3 m = origin - transform.TransformPoint(center);
			float r = WorldRadius, b = Vector3.Dot(m, direction), c = Vector3.Dot(m, m) - r * r;
			if (c <= 0 || b > 0) return -1;
			float disc = b * b - c;
			return disc < 0 ? -1 : -b - (float)Math.Sqrt(disc);
		}
	}

	public class CharacterController : Collider
	{
		public float radius = 0.5f;
		public float height = 2f;
		internal override void LocalBox(out Vector3 c, out Vector3 s) { c = Vector3.zero; s = new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2); }

		/// <summary>Moves across the ground at speed units a second and settles onto the collider
		/// below.</summary>
		public bool SimpleMove(Vector3 speed)
		{
			// Unlike Unity, movement is never blocked by walls and there is no gravity. The
			// controller moves flat, then snaps its base onto the first non-trigger collider
			// below. The result is always true, where Unity reports whether the controller is
			// grounded.
			transform.position += new Vector3(speed.x, 0, speed.z) * Time.deltaTime;
			RaycastHit hit;
			if (Physics.Cast(transform.position, -Vector3.up, out hit, 1000f, Physics.DefaultRaycastLayers, false))
			{
				Vector3 p = transform.position;
				transform.position = new Vector3(p.x, hit.point.y + height / 2 * transform.lossyScale.y, p.z);
			}
			return true;
		}
	}

	public class Rigidbody : Component
	{
		/// <summary>
		/// Stored only: no forces act on bodies here, so drag and centerOfMass change nothing,
		/// unlike in Unity.
		/// </summary>
		public float drag;
		public Vector3 centerOfMass;
		[NonSerialized] internal Vector3 lastPosition;
		[NonSerialized] internal int steps;
		[NonSerialized] internal bool sleeping;

		/// <summary>True once the body has not moved between two physics steps.</summary>
		public bool IsSleeping() { return sleeping; }
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Collider thisCollider, otherCollider;
	}

	public class Collision
	{
		public GameObject gameObject;
		public Collider collider;
		public ContactPoint[] contacts;
		public Transform transform { get { return gameObject.transform; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Cast(origin, direction, out hitInfo, maxDistance, layerMask, true);
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
		{
			return RaycastAll(origin, direction, maxDistance, DefaultRaycastLayers);
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			return Hits(origin, direction, maxDistance, layerMask, true).ToArray();
		}

		/// <summary>The nearest hit within the distance among enabled colliders of scene objects.</summary>
		internal static bool Cast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, bool triggers)
		{
			hitInfo = new RaycastHit();
			foreach (RaycastHit hit in Hits(origin, direction, maxDistance, layerMask, triggers))
				if ((object)hitInfo.collider == null || hit.distance <= hitInfo.distance) hitInfo = hit;
			return (object)hitInfo.collider != null;
		}

		/// <summary>Every hit within the distance among enabled colliders of scene objects.</summary>
		static List<RaycastHit> Hits(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, bool triggers)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 dir = direction.normalized;
			if (dir == Vector3.zero) return hits;
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || (c.isTrigger && !triggers)) continue;
				float t = c.Intersect(origin, dir);
				if (t >= 0 && t <= maxDistance) hits.Add(new RaycastHit { point = origin + dir * t, distance = t, collider = c });
			}
			return hits;
		}

		internal static List<Collider> Colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Host.objects)
			{
				foreach (Component c in go.components)
				{
					if (c is Collider && c.enabled) list.Add((Collider)c);
				}
			}
			return list;
		}

		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

		internal static void Reset() { touching.Clear(); }

		/// <summary>Whether two colliders overlap: by their bounds, and within a sphere's world radius
		/// of its centre (the other's nearest bounds point, or the sum of two radii).</summary>
		static bool Touches(Collider a, Bounds ba, Collider b, Bounds bb)
		{
			if (!ba.Intersects(bb)) return false;
			if (b is SphereCollider && !(a is SphereCollider)) return Touches(b, bb, a, ba);
			if (!(a is SphereCollider)) return true;
			if (b is SphereCollider) return Vector3.Distance(ba.center, bb.center) <= ba.extents.x + bb.extents.x;
			return Vector3.Distance(bb.ClosestPoint(ba.center), ba.center) <= ba.extents.x;
		}

		/// <summary>Sends trigger and collision messages for every pair of overlapping colliders with
		/// a rigidbody between them; objects made in this frame join the next step.</summary>
		internal static void Step()
		{
			// Unity also sends OnTriggerStay to overlapping triggers every step; this stub sends
			// only enter and exit for triggers, and stay only for collisions.
			List<Collider> cs = Colliders().FindAll(c => c.gameObject.bornFrame != Host.frame);
			Bounds[] bounds = cs.ConvertAll(c => c.bounds).ToArray();
			Rigidbody[] bodies = cs.ConvertAll(c => c.attachedRigidbody).ToArray();
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			List<Action> messages = new List<Action>();
			for (int i = 0; i < cs.Count; i++)
			{
				for (int j = i + 1; j < cs.Count; j++)
				{
					if ((!bodies[i] && !bodies[j]) || bodies[i] == bodies[j] || !Touches(cs[i], bounds[i], cs[j], bounds[j])) continue;
					Tuple<Collider, Collider> pair = Tuple.Create(cs[i], cs[j]);
					now.Add(pair);
					bool trigger = cs[i].isTrigger || cs[j].isTrigger;
					if (!touching.Contains(pair)) messages.Add(() => Send(pair, trigger ? "OnTriggerEnter" : "OnCollisionEnter"));
					else if (!trigger) messages.Add(() => Send(pair, "OnCollisionStay"));
				}
			}
			foreach (Tuple<Collider, Collider> pair in touching)
			{
				if (!now.Contains(pair) && pair.Item1 && pair.Item2)
				{
					bool trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
					messages.Add(() => Send(pair, trigger ? "OnTriggerExit" : "OnCollisionExit"));
				}
			}
			touching = now;
			foreach (Action send in messages) send();
			foreach (GameObject go in Host.objects)
			{
				Rigidbody body = go.GetComponent<Rigidbody>();
				if (!body) continue;
				body.sleeping = body.steps++ > 0 && body.lastPosition == go.transform.position;
				body.lastPosition = go.transform.position;
			}
		}

		static void Send(Tuple<Collider, Collider> pair, string message)
		{
			SendTo(pair.Item1, pair.Item2, message);
			SendTo(pair.Item2, pair.Item1, message);
		}

		static void SendTo(Collider self, Collider other, string message)
		{
			Rigidbody body = self.attachedRigidbody;
			if (message.StartsWith("OnTrigger"))
			{
				Host.Deliver(self.gameObject, message, other);
				if (body && body.gameObject != self.gameObject) Host.Deliver(body.gameObject, message, other);
				return;
			}
			Rigidbody otherBody = other.attachedRigidbody;
			// Unity passes the real contact points; here there is one point, the closest point of
			// the other's bounds to this collider's bounds centre.
			Collision collision = new Collision
			{
				gameObject = otherBody ? otherBody.gameObject : other.gameObject,
				collider = other,
				contacts = new ContactPoint[] { new ContactPoint { point = other.bounds.ClosestPoint(self.bounds.center), thisCollider = self, otherCollider = other } }
			};
			Host.Deliver(body ? body.gameObject : self.gameObject, message, collision);
		}
	}

	public class NavMeshPath
	{
		public Vector3[] corners = new Vector3[0];
	}

	/// <summary>No nav mesh is baked here: a path is its two ends.</summary>
	public static class NavMesh
	{
		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
		{
			// areaMask is ignored and the result is always true, where Unity gives false when no
			// path can be found.
			path.corners = new Vector3[] { sourcePosition, targetPosition };
			return true;
		}
	}
}
