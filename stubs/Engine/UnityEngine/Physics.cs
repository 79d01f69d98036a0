// Stand-in for the Unity engine (physics, kept plain): axis-aligned collider bounds (Box/Sphere/Capsule, scaled by lossy scale,
// rotation ignored), Physics.OverlapSphere/Raycast, trigger and collision messages, Rigidbody velocity and gravity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		internal bool enabledFlag = true;
		public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
		public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; }
				return null;
			}
		}
		internal bool Usable { get { return !destroyed && enabledFlag && go.activeInHierarchy; } }
		// World-space axis-aligned box: center and half extents.
		internal virtual void Bounds(out Vector3 center, out Vector3 extents) { center = transform.position; extents = Vector3.zero; }
		internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
		internal static float MaxAbs(Vector3 v) { return Math.Max(Math.Abs(v.x), Math.Max(Math.Abs(v.y), Math.Abs(v.z))); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override void Bounds(out Vector3 c, out Vector3 e)
		{
			c = transform.TransformPoint(center);
			e = Vector3.Scale(Abs(transform.lossyScale), size) * 0.5f;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		internal override void Bounds(out Vector3 c, out Vector3 e)
		{
			c = transform.TransformPoint(center);
			float r = radius * MaxAbs(transform.lossyScale);
			e = new Vector3(r, r, r);
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1;   // 0 = x, 1 = y, 2 = z
		internal override void Bounds(out Vector3 c, out Vector3 e)
		{
			c = transform.TransformPoint(center);
			Vector3 s = Abs(transform.lossyScale);
			float r = radius * Math.Max(direction == 0 ? s.y : s.x, direction == 2 ? s.y : s.z);
			float h = Math.Max(height * (direction == 0 ? s.x : direction == 1 ? s.y : s.z) * 0.5f, r);
			e = new Vector3(direction == 0 ? h : r, direction == 1 ? h : r, direction == 2 ? h : r);
		}
	}

	// velocity moves the object every fixed step unless isKinematic; useGravity pulls it down to a ground plane at y = 0 (an
	// invention of this stand-in: no level geometry exists), where vertical speed stops and friction (Unity's default 0.6) slows it.
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		/// <summary>
		/// Setting position here moves the transform at once, while in Unity a Rigidbody.position
		/// that is set reaches the transform only after the next physics step.
		/// </summary>
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		internal void Move(float dt)
		{
			if (isKinematic) return;
			Vector3 v = velocity;
			if (useGravity) v.y -= 9.81f * dt;
			Vector3 p = transform.position + v * dt;
			if (useGravity && p.y <= 0f)
			{
				p.y = 0f;
				if (v.y < 0) v.y = 0;
				float speed = (float)Math.Sqrt(v.x * v.x + v.z * v.z), slow = 0.6f * 9.81f * dt;
				float k = speed > slow ? (speed - slow) / speed : 0f;
				v.x *= k; v.z *= k;
			}
			velocity = v;
			if (p != transform.position) transform.position = p;
		}
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		/// <summary>
		/// This stub always gives the hit collider's own transform, and the next line does the same
		/// for gameObject. Unity gives those of the collider's attached Rigidbody when it has one,
		/// which differs for a collider on a child object.
		/// </summary>
		public Transform transform { get { return collider.transform; } }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		/// <summary>
		/// This stub returns the hit collider's own transform, while Unity returns the attached
		/// Rigidbody's transform when the hit collider has one.
		/// </summary>
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public static class Physics
	{
		// pairs overlapping in the last step: value true = trigger pair, false = collision pair
		static Dictionary<(Collider, Collider), bool> contacts = new Dictionary<(Collider, Collider), bool>();
		internal static void Clear() { contacts.Clear(); }

		static List<Collider> Colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (Collider c in Engine.colliders) if (c.Usable) list.Add(c);
			return list;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> hits = new List<Collider>();
			foreach (Collider c in Colliders())
			{
				Vector3 ce, ex;
				c.Bounds(out ce, out ex);
				Vector3 d = position - ce;
				float dx = Math.Max(Math.Abs(d.x) - ex.x, 0), dy = Math.Max(Math.Abs(d.y) - ex.y, 0), dz = Math.Max(Math.Abs(d.z) - ex.z, 0);
				if (dx * dx + dy * dy + dz * dz <= radius * radius) hits.Add(c);
			}
			return hits.ToArray();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return Cast(origin, direction, out hitInfo, maxDistance, ~(1 << 2));   // Unity's default: all but "Ignore Raycast"
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Cast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}

		// Nearest box the ray enters within maxDistance; a box containing the origin is not hit (as in Unity).
		static bool Cast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			if (dir.sqrMagnitude == 0) return false;
			float best = maxDistance;
			bool found = false;
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Vector3 ce, ex;
				c.Bounds(out ce, out ex);
				float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
				if (!Slab(origin.x, dir.x, ce.x - ex.x, ce.x + ex.x, ref tmin, ref tmax)) continue;
				if (!Slab(origin.y, dir.y, ce.y - ex.y, ce.y + ex.y, ref tmin, ref tmax)) continue;
				if (!Slab(origin.z, dir.z, ce.z - ex.z, ce.z + ex.z, ref tmin, ref tmax)) continue;
				if (tmin < 0 || tmin > best) continue;
				best = tmin; found = true;
				hitInfo = new RaycastHit { collider = c, distance = tmin, point = origin + dir * tmin };
			}
			return found;
		}
		static bool Slab(float o, float d, float lo, float hi, ref float tmin, ref float tmax)
		{
			if (Math.Abs(d) < 1e-9f) return o >= lo && o <= hi;
			float t1 = (lo - o) / d, t2 = (hi - o) / d;
			if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
			tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
			return tmin <= tmax;
		}

		static bool Overlap(Vector3 ca, Vector3 ea, Vector3 cb, Vector3 eb)
		{
			return Math.Abs(ca.x - cb.x) <= ea.x + eb.x && Math.Abs(ca.y - cb.y) <= ea.y + eb.y && Math.Abs(ca.z - cb.z) <= ea.z + eb.z;
		}

		// Fixed step: rigidbodies move, then every overlapping pair of usable colliders on different objects gets
		// OnTriggerEnter/Stay/Exit (at least one is a trigger) or OnCollisionEnter/Stay/Exit (neither is, one has a moving
		// Rigidbody), sent to the behaviours of both objects (and of the Rigidbody's object when that is a parent).
		internal static void Simulate(float dt)
		{
			foreach (Rigidbody rb in Engine.bodies.ToArray())
				if (!rb.destroyed && rb.gameObject.activeInHierarchy) rb.Move(dt);
			List<Collider> cs = Colliders();
			Vector3[] centers = new Vector3[cs.Count], extents = new Vector3[cs.Count];
			for (int i = 0; i < cs.Count; i++) cs[i].Bounds(out centers[i], out extents[i]);
			Dictionary<(Collider, Collider), bool> now = new Dictionary<(Collider, Collider), bool>();
			for (int i = 0; i < cs.Count; i++)
				for (int j = i + 1; j < cs.Count; j++)
				{
					Collider a = cs[i], b = cs[j];
					if (a.gameObject == b.gameObject || !Overlap(centers[i], extents[i], centers[j], extents[j])) continue;
					// Here any overlap that involves a trigger counts, even when neither object
					// has a Rigidbody. Unity sends trigger messages only when at least one of the
					// two colliders has an attached Rigidbody.
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger)
					{
						Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
						if ((ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
						if (ra != null && ra == rb) continue;
					}
					now[(a, b)] = trigger;
				}
			Dictionary<(Collider, Collider), bool> before = contacts;
			contacts = now;
			foreach (KeyValuePair<(Collider, Collider), bool> kv in now)
			{
				bool trigger = kv.Value;
				string phase = before.ContainsKey(kv.Key) ? "Stay" : "Enter";
				Notify(kv.Key.Item1, kv.Key.Item2, trigger, phase);
			}
			foreach (KeyValuePair<(Collider, Collider), bool> kv in before)
				if (!now.ContainsKey(kv.Key) && kv.Key.Item1.Usable && kv.Key.Item2.Usable) Notify(kv.Key.Item1, kv.Key.Item2, kv.Value, "Exit");
		}

		static void Notify(Collider a, Collider b, bool trigger, string phase)
		{
			Deliver(a, b, trigger, phase);
			Deliver(b, a, trigger, phase);
		}
		// Trigger and collision messages reach disabled behaviours too, as in Unity.
		static void Deliver(Collider self, Collider other, bool trigger, string phase)
		{
			if (self.destroyed || other.destroyed) return;
			object arg = trigger ? (object)other : new Collision { collider = other };
			object[] args = new object[] { arg };
			string method = (trigger ? "OnTrigger" : "OnCollision") + phase;
			Send(self.gameObject, method, args);
			Rigidbody rb = self.attachedRigidbody;
			if (rb != null && rb.gameObject != self.gameObject) Send(rb.gameObject, method, args);
		}
		static void Send(GameObject go, string method, object[] args)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) Engine.Send((MonoBehaviour)c, method, args);
		}
	}
}
