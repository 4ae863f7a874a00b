// Stand-in for the Unity engine (UnityEngine): colliders, rigidbodies, the character controller, raycasts and contact messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 angularVelocity;
		/// <summary>
		/// Force and Acceleration both scale by the fixed step alone, with no mass or inertia,
		/// where Unity divides a Force torque by the body's inertia tensor.
		/// </summary>
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => angularVelocity += mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? torque : torque * Time.fixedDeltaTime;
	}

	public struct RaycastHit {
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform => collider.transform;
	}

	public struct ContactPoint {
		public Vector3 point, normal;
	}

	public class Collision {
		public Collider collider;
		public ContactPoint[] contacts;
	}

	// A world-space oriented box (centre c, rotation q, half extents h) or sphere (centre c, radius r).
	internal struct Shape {
		public Vector3 c, h;
		public Quaternion q;
		public float r;
		public bool box;
		public static Shape Box(Transform t, Vector3 center, Vector3 size) {
			Vector3 s = Vector3.Mul(size, t.lossyScale) * 0.5f;
			return new Shape { box = true, c = t.TransformPoint(center), q = t.rotation, h = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) };
		}
		Vector3 Local(Vector3 p) => Quaternion.Inverse(q) * (p - c);
		public Vector3 Axis(int i) => q * (i == 0 ? Vector3.right : i == 1 ? Vector3.up : Vector3.forward);
		public Vector3 Closest(Vector3 p) {
			if (!box) return (p - c).magnitude <= r ? p : c + (p - c).normalized * r;
			Vector3 l = Local(p);
			return c + q * new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z));
		}
		// Distance along the unit direction d to where the ray enters the shape; false when it misses or starts inside.
		public bool Ray(Vector3 o, Vector3 d, out float t, out Vector3 n) {
			t = 0;
			n = Vector3.up;
			if (!box) {
				Vector3 oc = o - c;
				float b = Vector3.Dot(oc, d), cc = oc.sqrMagnitude - r * r, disc = b * b - cc;
				if (cc < 0 || disc < 0) return false;
				t = -b - MathF.Sqrt(disc);
				n = (o + d * t - c).normalized;
				return t >= 0;
			}
			Vector3 lo = Local(o), ld = Quaternion.Inverse(q) * d;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				if (MathF.Abs(ld[i]) < 1e-8f) {
					if (MathF.Abs(lo[i]) > h[i]) return false;
					continue;
				}
				float t1 = (-h[i] - lo[i]) / ld[i], t2 = (h[i] - lo[i]) / ld[i];
				if (t1 > t2) (t1, t2) = (t2, t1);
				if (t1 > tmin) {
					tmin = t1;
					n = Axis(i) * (ld[i] > 0 ? -1 : 1);
				}
				tmax = MathF.Min(tmax, t2);
			}
			t = tmin;
			return tmin >= 0 && tmin <= tmax;
		}
		// Overlap test; n points from a to b (SAT for two boxes).
		public static bool Overlap(Shape a, Shape b, out Vector3 n) {
			n = (b.c - a.c).normalized;
			if (!a.box && !b.box) return (b.c - a.c).magnitude < a.r + b.r;
			if (!a.box || !b.box) {
				Shape s = a.box ? b : a, x = a.box ? a : b;
				Vector3 d = s.c - x.Closest(s.c);
				if (d.sqrMagnitude > 1e-10f) n = a.box ? d.normalized : -d.normalized;
				return d.magnitude < s.r;
			}
			var axes = new List<Vector3>();
			for (int i = 0; i < 3; i++) {
				axes.Add(a.Axis(i));
				axes.Add(b.Axis(i));
				for (int j = 0; j < 3; j++) axes.Add(Vector3.Cross(a.Axis(i), b.Axis(j)));
			}
			float best = float.PositiveInfinity;
			foreach (Vector3 axis in axes) {
				if (axis.sqrMagnitude < 1e-6f) continue;
				Vector3 l = axis.normalized;
				float ra = 0, rb = 0, dist = Vector3.Dot(b.c - a.c, l);
				for (int i = 0; i < 3; i++) {
					ra += MathF.Abs(Vector3.Dot(a.Axis(i), l)) * a.h[i];
					rb += MathF.Abs(Vector3.Dot(b.Axis(i), l)) * b.h[i];
				}
				float pen = ra + rb - MathF.Abs(dist);
				if (pen <= 1e-4f) return false;
				if (pen < best) {
					best = pen;
					n = dist < 0 ? -l : l;
				}
			}
			return true;
		}
	}

	public abstract class Collider : Component {
		public bool isTrigger;
		public bool enabled = true;
		internal abstract Shape Shape();
		internal bool Live => enabled && !destroyed && go.activeInHierarchy;
		internal Rigidbody Body => GetComponentInParent<Rigidbody>();
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Shape Shape() => UnityEngine.Shape.Box(transform, center, size);
	}

	public class SphereCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f;
		internal override Shape Shape() {
			Vector3 s = transform.lossyScale;
			return new Shape { c = transform.TransformPoint(center), r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))) };
		}
	}

	// For raycasts and overlaps a box radius x height x radius; the ground is the plane y = 0.
	public class CharacterController : Collider {
		public float radius = 0.5f, height = 2;
		public Vector3 center;
		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }
		internal override Shape Shape() => UnityEngine.Shape.Box(transform, center, new Vector3(radius, height, radius));
		/// <summary>
		/// Motion is applied in full straight through any collider, where Unity's controller stops
		/// and slides against colliders and can stand on them.
		/// </summary>
		public void Move(Vector3 motion) {
			Vector3 from = transform.position, to = from + motion;
			isGrounded = to.y <= 0;
			if (isGrounded) to.y = 0;
			transform.position = to;
			velocity = (to - from) / Time.deltaTime;
		}
	}

	public static class Physics {
		internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = -5) => Cast(origin, direction, maxDistance, layerMask, out _);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -5) => Cast(origin, direction, maxDistance, layerMask, out hitInfo);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -5) => Cast(ray.origin, ray.direction, maxDistance, layerMask, out hitInfo);
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = -5) => Cast(start, end - start, (end - start).magnitude, layerMask, out hitInfo);

		static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, out RaycastHit hit) {
			hit = new RaycastHit { distance = float.PositiveInfinity };
			Vector3 d = direction.normalized;
			if (d.sqrMagnitude == 0) return false;
			foreach (Collider c in EngineLoop.all.OfType<Collider>())
				if (c.Live && (layerMask & (1 << c.go.layer)) != 0 && c.Shape().Ray(origin, d, out float t, out Vector3 n) && t <= maxDistance && t < hit.distance)
					hit = new RaycastHit { point = origin + d * t, normal = n, distance = t, collider = c };
			return !(hit.collider is null);
		}

		// The fixed step: rigidbodies move, then overlapping pairs get trigger and collision messages.
		internal static void Step() {
			float dt = Time.fixedDeltaTime;
			// Bodies move only by their own velocities: no gravity, drag or collision response is
			// applied, unlike Unity, where gravity is on by default and overlapping solid bodies
			// are pushed apart.
			foreach (Rigidbody rb in EngineLoop.all.OfType<Rigidbody>().Where(r => !r.destroyed && r.go.activeInHierarchy)) {
				Transform t = rb.transform;
				t.position += rb.velocity * dt;
				if (rb.angularVelocity.sqrMagnitude > 0) t.rotation = Quaternion.AngleAxis(rb.angularVelocity.magnitude * dt, rb.angularVelocity) * t.rotation;
			}
			List<Collider> cols = EngineLoop.all.OfType<Collider>().Where(c => c.Live).ToList();
			List<Shape> shapes = cols.Select(c => c.Shape()).ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++) {
					Collider a = cols[i], b = cols[j];
					Rigidbody ra = a.Body, rb = b.Body;
					bool trigger = a.isTrigger || b.isTrigger;
					// A trigger pair with no rigidbody on either side still gets its messages
					// here, where Unity sends trigger messages only when at least one side has a
					// rigidbody.
					if (a.go == b.go || !(ra is null) && ra == rb || !trigger && ra is null && rb is null) continue;
					if (!Shape.Overlap(shapes[i], shapes[j], out Vector3 n)) continue;
					now.Add((a, b));
					if (!touching.Add((a, b))) continue;
					if (trigger) {
						Send(a, "OnTriggerEnter", b);
						Send(b, "OnTriggerEnter", a);
					} else {
						Vector3 p = (shapes[i].Closest(shapes[j].c) + shapes[j].Closest(shapes[i].c)) * 0.5f;
						Send(a, "OnCollisionEnter", new Collision { collider = b, contacts = new[] { new ContactPoint { point = p, normal = -n } } });
						Send(b, "OnCollisionEnter", new Collision { collider = a, contacts = new[] { new ContactPoint { point = p, normal = n } } });
					}
				}
			foreach (var (a, b) in touching)
				if (!now.Contains((a, b)) && a.Live && b.Live && (a.isTrigger || b.isTrigger)) {
					Send(a, "OnTriggerExit", b);
					Send(b, "OnTriggerExit", a);
				}
			touching = now;
		}

		// To the collider's object and, if another, the object of its rigidbody.
		static void Send(Collider to, string message, object arg) {
			var targets = new List<GameObject> { to.go };
			Rigidbody body = to.Body;
			if (!(body is null) && body.go != to.go) targets.Add(body.go);
			foreach (GameObject g in targets)
				foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>()) EngineLoop.Call(b, message, arg);
		}
	}
}
