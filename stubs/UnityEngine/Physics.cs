// Stand-in for the Unity engine (not Unity itself): plain physics, not a physics engine.
// Bodies fall with gravity and move by velocity and the forces gathered for the step; sphere,
// capsule and box colliders are tested for overlap; a body resting on a solid collider is pushed
// out of it, loses the velocity into it and the sideways part (ground friction); triggers and
// contacts send their messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool isKinematic, useGravity = true, freezeRotation;
		public float mass = 1f;
		internal Vector3? moveTo;
		// Forces gathered since the last physics step, as the change of velocity they make there.
		internal Vector3 forces;
		public Vector3 position { get { return transform.position; } }
		public void AddForce(Vector3 f, ForceMode mode)
		{
			if (mode == ForceMode.Acceleration) forces += f * Time.fixedDeltaTime;
			else if (mode == ForceMode.Force) forces += f * (Time.fixedDeltaTime / mass);
			else if (mode == ForceMode.Impulse) forces += f * (1f / mass);
			else forces += f;
		}
		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
		public void MovePosition(Vector3 p) { moveTo = p; }
	}

	public class Collider : Component
	{
		internal bool on = true;
		public bool enabled { get { return on; } set { on = value; } }
		public bool isTrigger;
		public Vector3 center;
		internal Rigidbody body { get { for (Transform t = transform; t != null; t = t.parent) { var r = t.gameObject.GetComponent<Rigidbody>(); if (r != null) return r; } return null; } }
		internal Vector3 worldCenter { get { return transform.position + transform.rotation * center; } }
		// Nearest point of the collider's solid to p.
		internal virtual Vector3 Closest(Vector3 p) { return worldCenter; }
		// The collider's core: a point or segment that its radius grows around.
		internal virtual void Core(out Vector3 a, out Vector3 b, out float r) { a = b = worldCenter; r = 0; }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override void Core(out Vector3 a, out Vector3 b, out float r) { a = b = worldCenter; r = radius; }
		internal override Vector3 Closest(Vector3 p) { Vector3 d = p - worldCenter; return d.magnitude <= radius ? p : worldCenter + d.normalized * radius; }
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f, height = 2f;
		internal override void Core(out Vector3 a, out Vector3 b, out float r)
		{
			r = radius;
			float half = Math.Max(0, height * 0.5f - radius);
			a = worldCenter - transform.up * half; b = worldCenter + transform.up * half;
		}
		internal override Vector3 Closest(Vector3 p)
		{
			Vector3 a, b; float r; Core(out a, out b, out r);
			Vector3 c = Physics.OnSegment(p, a, b), d = p - c;
			return d.magnitude <= r ? p : c + d.normalized * r;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 Closest(Vector3 p)
		{
			Quaternion q = transform.rotation;
			Vector3 l = Quaternion.Inverse(q) * (p - worldCenter);
			l = new Vector3(Mathf.Clamp(l.x, -size.x / 2, size.x / 2), Mathf.Clamp(l.y, -size.y / 2, size.y / 2), Mathf.Clamp(l.z, -size.z / 2, size.z / 2));
			return worldCenter + q * l;
		}
		internal float Top { get { return worldCenter.y + size.y / 2; } }
	}

	public struct ContactPoint
	{
		internal Vector3 p;
		public Vector3 point { get { return p; } }
	}

	public class Collision
	{
		internal Collider other;
		internal ContactPoint[] points;
		internal Vector3 impulse;
		public Collider collider { get { return other; } }
		public GameObject gameObject { get { return other.gameObject; } }
		public Transform transform { get { return other.transform; } }
		public ContactPoint[] contacts { get { return points; } }
		public Vector3 impactForceSum { get { return impulse; } }
	}

	public struct RaycastHit
	{
		internal Collider c;
		internal Vector3 p;
		public Collider collider { get { return c; } }
		public Vector3 point { get { return p; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public static float friction = 10f;
		// Colliders closer than this are in contact (as Unity's contact offset), so a body resting
		// on the ground keeps touching it.
		public static float contactOffset = 0.01f;
		static HashSet<string> ignored = new HashSet<string>();
		static Dictionary<string, KeyValuePair<Collider, Collider>> touching = new Dictionary<string, KeyValuePair<Collider, Collider>>();
		internal static void Reset() { ignored.Clear(); touching.Clear(); }

		static string Key(Collider a, Collider b) { return a.GetHashCode() + ":" + b.GetHashCode(); }
		public static void IgnoreCollision(Collider a, Collider b) { IgnoreCollision(a, b, true); }
		public static void IgnoreCollision(Collider a, Collider b, bool ignore)
		{
			if (a == null || b == null) return;
			foreach (string k in new[] { Key(a, b), Key(b, a) }) if (ignore) ignored.Add(k); else ignored.Remove(k);
		}

		internal static Vector3 OnSegment(Vector3 p, Vector3 a, Vector3 b)
		{
			Vector3 ab = b - a;
			float len = Vector3.Dot(ab, ab);
			return len < 1e-8f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / len);
		}

		static List<Collider> Live()
		{
			return Engine.SceneObjects().Where(g => g.self).SelectMany(g => g.components).OfType<Collider>().Where(c => c.on && !c.destroyed).ToList();
		}

		// How far a reaches into b, and the way out for a.
		static bool Overlap(Collider a, Collider b, out Vector3 normal, out float depth)
		{
			Vector3 a0, a1, b0, b1; float ra, rb;
			a.Core(out a0, out a1, out ra);
			normal = Vector3.up; depth = 0;
			Vector3 pa = a0, pb = b.Closest(pa);
			for (int i = 0; i < 3; i++) { pa = OnSegment(pb, a0, a1); pb = b.Closest(pa); }
			if (!(b is BoxCollider))
			{
				b.Core(out b0, out b1, out rb);
				Vector3 cb = OnSegment(pa, b0, b1);
				pa = OnSegment(cb, a0, a1);
				cb = OnSegment(pa, b0, b1);
				Vector3 d0 = pa - cb;
				float dist = d0.magnitude;
				depth = ra + rb - dist;
				normal = dist > 1e-5f ? d0 / dist : Vector3.up;
				return depth > -contactOffset;
			}
			Vector3 d = pa - pb;
			if (d.magnitude < 1e-5f) { normal = Vector3.up; depth = ((BoxCollider)b).Top - (pa.y - ra); return true; }
			depth = ra - d.magnitude;
			normal = d.normalized;
			return depth > -contactOffset;
		}

		internal static void Step()
		{
			float dt = Time.fixedDeltaTime;
			List<Collider> all = Live();
			foreach (Rigidbody rb in Engine.SceneObjects().Where(g => g.self).SelectMany(g => g.components).OfType<Rigidbody>().ToList())
			{
				if (rb.moveTo.HasValue) { rb.transform.position = rb.moveTo.Value; rb.moveTo = null; }
				Vector3 dv = rb.forces;
				rb.forces = Vector3.zero;
				if (rb.isKinematic) continue;
				rb.velocity += dv;
				if (rb.useGravity) rb.velocity += gravity * dt;
				rb.transform.position += rb.velocity * dt;
			}
			var now = new Dictionary<string, KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
				for (int j = 0; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (i == j || a.transform.root == b.transform.root) continue;
					Rigidbody ra = a.body, rb = b.body;
					if (ra == null || (rb != null && j < i && !a.isTrigger && !b.isTrigger)) continue;
					if (ignored.Contains(Key(a, b))) continue;
					Vector3 n; float depth;
					if (!Overlap(a, b, out n, out depth)) continue;
					now[Key(a, b)] = new KeyValuePair<Collider, Collider>(a, b);
					if (a.isTrigger || b.isTrigger || ra.isKinematic) continue;
					if (depth > 0) ra.transform.position += n * depth;
					float into = Vector3.Dot(ra.velocity, n);
					if (into < 0) ra.velocity -= n * into;
					if (n.y > 0.5f)
					{
						Vector3 side = ra.transform.right;
						float s = Vector3.Dot(ra.velocity, side);
						ra.velocity -= side * (s * Mathf.Clamp01(friction * dt));
					}
				}
			foreach (var pair in now)
				Notify(pair.Value.Key, pair.Value.Value, touching.ContainsKey(pair.Key) ? "Stay" : "Enter");
			foreach (var pair in touching)
				if (!now.ContainsKey(pair.Key)) Notify(pair.Value.Key, pair.Value.Value, "Exit");
			touching = now;
		}

		static void Notify(Collider a, Collider b, string phase)
		{
			if (a.destroyed || b.destroyed) return;
			bool trigger = a.isTrigger || b.isTrigger;
			foreach (var side in new[] { new[] { a, b }, new[] { b, a } })
			{
				Collider self = side[0], other = side[1];
				if (!trigger && self == b && a.body != null && b.body != null) continue;
				object arg = other;
				if (!trigger)
				{
					Vector3 p = other.Closest(self.worldCenter);
					arg = new Collision { other = other, points = new[] { new ContactPoint { p = p } }, impulse = self.body != null ? self.body.velocity : Vector3.zero };
				}
				var targets = new List<GameObject> { self.gameObject };
				if (self.body != null && self.body.gameObject != self.gameObject) targets.Add(self.body.gameObject);
				foreach (GameObject go in targets)
					foreach (Component c in go.components.ToList())
						if (c is MonoBehaviour && ((MonoBehaviour)c).enabled) Engine.Send(c, (trigger ? "OnTrigger" : "OnCollision") + phase, arg);
			}
		}

		public static bool Raycast(Vector3 origin, Vector3 dir, out RaycastHit hit) { return Raycast(origin, dir, out hit, float.PositiveInfinity); }
		public static bool Raycast(Vector3 origin, Vector3 dir, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			Vector3 d = dir.normalized;
			float best = float.PositiveInfinity;
			foreach (Collider c in Live())
			{
				// Rays are cut at 10000 units, so a longer or infinite ray misses anything beyond
				// that here, unlike Unity.
				float t = Cast(c, origin, d, Math.Min(distance, 1e4f));
				if (t >= 0 && t < best) { best = t; hit = new RaycastHit { c = c, p = origin + d * t }; }
			}
			return hit.c != null && best <= distance;
		}

		// Distance along the ray to the collider's surface, or -1.
		static float Cast(Collider c, Vector3 o, Vector3 d, float max)
		{
			var box = c as BoxCollider;
			if (box != null)
			{
				Quaternion inv = Quaternion.Inverse(c.transform.rotation);
				Vector3 lo = inv * (o - c.worldCenter), ld = inv * d, h = box.size * 0.5f;
				float t0 = 0, t1 = max;
				float[] oo = { lo.x, lo.y, lo.z }, dd = { ld.x, ld.y, ld.z }, hh = { h.x, h.y, h.z };
				for (int i = 0; i < 3; i++)
				{
					if (Math.Abs(dd[i]) < 1e-8f) { if (Math.Abs(oo[i]) > hh[i]) return -1; continue; }
					float a = (-hh[i] - oo[i]) / dd[i], b = (hh[i] - oo[i]) / dd[i];
					t0 = Math.Max(t0, Math.Min(a, b)); t1 = Math.Min(t1, Math.Max(a, b));
					if (t0 > t1) return -1;
				}
				// A ray that starts inside a box hits it at distance 0 here, whereas Unity's
				// Raycast does not report a collider the ray starts inside. The stepped test below
				// does the same for spheres and capsules.
				return t0;
			}
			Vector3 c0, c1; float r;
			c.Core(out c0, out c1, out r);
			// Spheres and capsules are found by stepping along the ray by the larger of 0.05 and a
			// quarter of the radius, unlike Unity's exact test. The distance and point can lie up
			// to one step past the surface (0.125 for the default radius 0.5), and a very thin
			// shape can be stepped over.
			for (float t = 0; t <= max; t += Math.Max(0.05f, r * 0.25f))
			{
				Vector3 p = o + d * t;
				if ((p - OnSegment(p, c0, c1)).magnitude <= r) return t;
			}
			return -1;
		}
	}
}
