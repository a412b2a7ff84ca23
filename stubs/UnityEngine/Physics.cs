// Stand-in for the Unity engine (not the engine itself): colliders as axis-aligned boxes, rigidbodies
// that fall under Physics.gravity, trigger Enter/Stay/Exit messages and a plain CharacterController.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public struct Bounds {
		public Vector3 min, max;
		public Bounds(Vector3 center, Vector3 size) { min = center - size / 2; max = center + size / 2; }
		public void Encapsulate(Vector3 p) {
			min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
			max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
		}
		public bool Intersects(Bounds b) {
			return min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
		}
	}

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody r = t.gameObject.rigidbody;
					if (r != null) return r;
				}
				return null;
			}
		}
		protected virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		protected virtual Vector3 LocalSize { get { return Vector3.one; } }

		// The world box around the collider's corners.
		public Bounds bounds {
			get {
				Vector3 s = LocalSize / 2;
				Vector3 c = transform.position + transform.rotation * LocalCenter;
				Bounds b = new Bounds(c, Vector3.zero);
				for (int i = 0; i < 8; i++) {
					Vector3 corner = new Vector3((i & 1) == 0 ? -s.x : s.x, (i & 2) == 0 ? -s.y : s.y, (i & 4) == 0 ? -s.z : s.z);
					b.Encapsulate(c + transform.rotation * corner);
				}
				return b;
			}
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		protected override Vector3 LocalCenter { get { return center; } }
		protected override Vector3 LocalSize { get { return size; } }
	}

	/// <summary>
	/// The shape is a box of radius*2 by height by radius*2 in this stub, while Unity's
	/// CharacterController is a capsule.
	/// </summary>
	public class CharacterController : Collider {
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }
		protected override Vector3 LocalCenter { get { return center; } }
		protected override Vector3 LocalSize { get { return new Vector3(radius * 2, height, radius * 2); } }

		// Moves by motion; a downward move stops on the top of a solid collider below, and the
		// controller is then grounded.
		public void Move(Vector3 motion) {
			// Only downward motion is checked, against the tops of solid boxes. Unity's Move also
			// stops and slides against walls and ceilings.
			Vector3 start = transform.position;
			isGrounded = false;
			if (motion.y < 0) {
				Bounds me = bounds;
				foreach (Collider other in Physics.Solid()) {
					if (other == this) continue;
					Bounds b = other.bounds;
					bool over = me.max.x > b.min.x && me.min.x < b.max.x && me.max.z >= b.min.z && me.min.z <= b.max.z;
					if (over && me.min.y >= b.max.y - 1e-4f && me.min.y + motion.y <= b.max.y) {
						motion.y = b.max.y - me.min.y;
						isGrounded = true;
					}
				}
			}
			transform.position = start + motion;
			velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero;
		}

		// Moves along speed (its y ignored) for this frame, falling under gravity.
		public bool SimpleMove(Vector3 speed) {
			fall += Physics.gravity.y * Time.deltaTime;
			if (isGrounded && fall < 0) fall = Physics.gravity.y * Time.deltaTime;
			Move(new Vector3(speed.x, fall, speed.z) * Time.deltaTime);
			if (isGrounded) fall = 0;
			return isGrounded;
		}
		float fall;
	}

	public class Rigidbody : Component {
		public Vector3 velocity = Vector3.zero;
		public bool useGravity = true;
		public bool isKinematic;
		internal Vector3 moved;
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		internal static HashSet<KeyValuePair<Collider, Collider>> pairs = new HashSet<KeyValuePair<Collider, Collider>>();

		static List<Collider> Live() {
			return Engine.Live<Collider>().FindAll(c => c.enabled);
		}
		internal static List<Collider> Solid() { return Live().FindAll(c => !c.isTrigger); }

		// Bodies move, then triggers are found; a body's box reaches back over its own move, so a
		// fast body does not pass through a thin trigger between two steps.
		internal static void Step(float dt) {
			// Bodies here only fall and move by their velocity. Unlike Unity, they never stop on
			// or bounce off other colliders, and this step sends only trigger messages.
			foreach (Rigidbody r in Engine.Live<Rigidbody>()) {
				r.moved = Vector3.zero;
				if (r.isKinematic) continue;
				if (r.useGravity) r.velocity += gravity * dt;
				r.moved = r.velocity * dt;
				r.transform.position += r.moved;
			}

			List<Collider> all = Live();
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++) {
				for (int j = i + 1; j < all.Count; j++) {
					Collider a = all[i], b = all[j];
					if (!a.isTrigger && !b.isTrigger) continue;
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || ra == rb || a.gameObject == b.gameObject) continue;
					if (Swept(a).Intersects(Swept(b))) now.Add(new KeyValuePair<Collider, Collider>(a, b));
				}
			}
			foreach (KeyValuePair<Collider, Collider> p in now) {
				Tell(p, pairs.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
			}
			foreach (KeyValuePair<Collider, Collider> p in pairs) {
				if (now.Contains(p) || p.Key == null || p.Value == null) continue;
				if (!p.Key.gameObject.activeInHierarchy || !p.Value.gameObject.activeInHierarchy) continue;
				Tell(p, "OnTriggerExit");
			}
			pairs = now;
		}

		static Bounds Swept(Collider c) {
			Bounds b = c.bounds;
			Rigidbody r = c.attachedRigidbody;
			if (r != null) { b.Encapsulate(b.min - r.moved); b.Encapsulate(b.max - r.moved); }
			return b;
		}

		static void Tell(KeyValuePair<Collider, Collider> p, string message) {
			if (p.Key == null || p.Value == null) return;
			Engine.SendToLive(p.Key.gameObject, message, p.Value);
			if (p.Key == null || p.Value == null) return;
			Engine.SendToLive(p.Value.gameObject, message, p.Key);
		}
	}
}
