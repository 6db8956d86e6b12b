// A stand-in of the Unity engine API (not Unity's code): rigidbodies, box and sphere colliders with
// axis-aligned world bounds, raycasts and the trigger and collision messages. No motion is simulated.
using System.Collections.Generic;

namespace UnityEngine {
	public class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1;
		public float angularDrag = 0.05f;
		public bool isKinematic;

		Vector3 Change(Vector3 f, ForceMode mode) {
			if (mode == ForceMode.Force) return f / mass * Time.deltaTime;
			if (mode == ForceMode.Acceleration) return f * Time.deltaTime;
			if (mode == ForceMode.Impulse) return f / mass;
			return f;
		}

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) {
			if (!isKinematic) velocity += Change(force, mode);
		}

		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) {
			AddForce(transform.rotation * force, mode);
		}

		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) {
			if (!isKinematic) angularVelocity += Change(torque, mode);
		}

		public void AddTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) {
			AddTorque(new Vector3(x, y, z), mode);
		}

		public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) {
			AddTorque(transform.rotation * torque, mode);
		}

		/// <summary>Pushes away from the point, fading to nothing at the radius.</summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) {
			Vector3 away = transform.position - explosionPosition;
			float distance = away.magnitude;
			if (distance >= explosionRadius) return;
			AddForce(away.normalized * (explosionForce * (1 - distance / explosionRadius)));
		}

		/// <summary>
		/// Does nothing, as nothing in these classes ever puts a body to sleep.
		/// </summary>
		public void WakeUp() {
		}
	}

	public class Collider : Component {
		public bool isTrigger;

		internal virtual Vector3 Center() {
			return transform.position;
		}

		internal virtual Vector3 Extents() {
			return Vector3.zero;
		}

		internal Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody r = t.gameObject.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}

		internal static Vector3 Abs(Vector3 v) {
			return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Vector3 Center() {
			return transform.position + Vector3.Scale(transform.lossyScale, center);
		}

		internal override Vector3 Extents() {
			return Abs(Vector3.Scale(transform.lossyScale, size)) * 0.5f;
		}
	}

	public class SphereCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f;

		internal override Vector3 Center() {
			return transform.position + Vector3.Scale(transform.lossyScale, center);
		}

		internal override Vector3 Extents() {
			Vector3 s = Abs(transform.lossyScale);
			float r = radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z));
			return new Vector3(r, r, r);
		}
	}

	public class Collision {
		public GameObject gameObject;
	}

	public static class LayerMask {
		public static int NameToLayer(string layerName) {
			// Always 0 here, while Unity returns the named layer's index, or -1 for a name that is
			// not defined.
			return 0;
		}
	}

	public static class Physics {
		static HashSet<long> touching = new HashSet<long>();
		static Dictionary<long, Collider[]> pairs = new Dictionary<long, Collider[]>();

		/// <summary>
		/// Ignores its arguments, unlike Unity, where the two layers stop colliding; Step here
		/// pairs colliders regardless of layer.
		/// </summary>
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) {
		}

		internal static void Clear() {
			touching.Clear();
			pairs.Clear();
		}

		static List<Collider> Colliders() {
			List<Collider> all = new List<Collider>();
			foreach (GameObject g in Host.objects.ToArray()) {
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components) {
					if (c is Collider) all.Add((Collider)c);
				}
			}
			return all;
		}

		static bool Overlap(Collider a, Collider b) {
			Vector3 d = Collider.Abs(a.Center() - b.Center());
			Vector3 e = a.Extents() + b.Extents();
			return d.x <= e.x && d.y <= e.y && d.z <= e.z;
		}

		/// <summary>The physics pass: enter, stay and exit messages for overlapping colliders.</summary>
		internal static void Step() {
			List<Collider> all = Colliders();
			HashSet<long> now = new HashSet<long>();
			for (int i = 0; i < all.Count; i++) {
				for (int j = i + 1; j < all.Count; j++) {
					Collider a = all[i];
					Collider b = all[j];
					Rigidbody ra = a.attachedRigidbody;
					Rigidbody rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || ra == rb || !Overlap(a, b)) continue;
					long key = a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
					now.Add(key);
					pairs[key] = new Collider[] { a, b };
					Notify(a, b, touching.Contains(key) ? "Stay" : "Enter");
				}
			}
			foreach (long key in touching) {
				if (now.Contains(key)) continue;
				Collider[] pair = pairs[key];
				if (pair[0] && pair[1] && pair[0].gameObject.activeInHierarchy && pair[1].gameObject.activeInHierarchy) Notify(pair[0], pair[1], "Exit");
				pairs.Remove(key);
			}
			touching = now;
		}

		static void Notify(Collider a, Collider b, string phase) {
			if (a.isTrigger || b.isTrigger) {
				a.gameObject.SendMessage("OnTrigger" + phase, b);
				b.gameObject.SendMessage("OnTrigger" + phase, a);
			} else if (phase != "Stay") {
				a.gameObject.SendMessage("OnCollision" + phase, Contact(b));
				b.gameObject.SendMessage("OnCollision" + phase, Contact(a));
			}
		}

		static Collision Contact(Collider other) {
			Collision c = new Collision();
			c.gameObject = other.gameObject;
			return c;
		}

		/// <summary>The nearest collider whose bounds the ray enters within the distance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) {
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider c in Colliders()) {
				// A sphere is tested as its bounding cube, so a ray can hit near the cube's
				// corners where Unity's ray would miss the sphere.
				Vector3 min = c.Center() - c.Extents();
				Vector3 max = c.Center() + c.Extents();
				float enter;
				if (Enter(ray, min, max, out enter) && enter <= distance && (!found || enter < hitInfo.distance)) {
					found = true;
					hitInfo.distance = enter;
					hitInfo.point = ray.GetPoint(enter);
					hitInfo.collider = c;
				}
			}
			return found;
		}

		// Slab test; false when the ray starts inside the box or misses it.
		static bool Enter(Ray ray, Vector3 min, Vector3 max, out float enter) {
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
			float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { min.x, min.y, min.z };
			float[] hi = { max.x, max.y, max.z };
			float near = float.NegativeInfinity;
			float far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				if (d[i] == 0) {
					if (o[i] < lo[i] || o[i] > hi[i]) {
						enter = 0;
						return false;
					}
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i];
				float t2 = (hi[i] - o[i]) / d[i];
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			enter = near;
			return near > 0 && near <= far;
		}
	}
}
