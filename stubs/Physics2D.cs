// Stand-in for the Unity engine's 2D physics (Rigidbody2D, colliders, collisions, hinge joints,
// Physics2D, LayerMask): plain. Bodies fall and take forces, solid colliders with no body stop them,
// and overlapping colliders send the collision and trigger messages. No joint is solved.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float angularVelocity;
		public float mass = 1f;
		public float gravityScale = 1f;
		public bool isKinematic;
		internal Vector2 force;
		internal float torque;

		// As in Unity, a force or torque added while the body's object is inactive is dropped.
		public void AddForce(Vector2 f) {
			if (gameObject.activeInHierarchy) {
				force += f;
			}
		}
		public void AddTorque(float t) {
			if (gameObject.activeInHierarchy) {
				torque += t;
			}
		}
	}

	public class Collider2D : Behaviour {
		public bool isTrigger;

		public Rigidbody2D attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
					if (rb != null) {
						return rb;
					}
				}
				return null;
			}
		}
	}

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1);
	}

	public struct ContactPoint2D {
		public Vector2 point;
	}

	// What one side of a collision is told about the other.
	public class Collision2D {
		public Collider2D collider;
		public ContactPoint2D[] contacts;
		public GameObject gameObject {
			get { return collider.gameObject; }
		}
		public Transform transform {
			get { return collider.transform; }
		}
	}

	public struct JointAngleLimits2D {
		public float min;
		public float max;
	}

	public class HingeJoint2D : Behaviour {
		public Rigidbody2D connectedBody;
		public Vector2 anchor;
		public Vector2 connectedAnchor;
		public bool useLimits;
		public JointAngleLimits2D limits;
	}

	public static class LayerMask {
		static string[] names;

		static string[] Names {
			get {
				if (names == null) {
					names = new string[32];
					foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Layers.txt"))) {
						int space = line.IndexOf(' ');
						names[int.Parse(line.Substring(0, space))] = line.Substring(space + 1).Trim();
					}
				}
				return names;
			}
		}
		public static int NameToLayer(string layerName) {
			return Array.IndexOf(Names, layerName);
		}
		public static string LayerToName(int layer) {
			return Names[layer] ?? "";
		}
	}

	public static class Physics2D {
		public static Vector2 gravity = new Vector2(0, -9.81f);
		const float Touching = 0.01f;
		static readonly bool[,] ignoredLayers = new bool[32, 32];
		static readonly HashSet<(Collider2D, Collider2D)> ignoredPairs = new HashSet<(Collider2D, Collider2D)>();
		static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
		static readonly List<(Collider2D, Collider2D)> parted = new List<(Collider2D, Collider2D)>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) {
			if (layer1 < 0 || layer2 < 0) {
				return;
			}
			ignoredLayers[layer1, layer2] = ignore;
			ignoredLayers[layer2, layer1] = ignore;
		}
		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true) {
			if (ignore) {
				ignoredPairs.Add((collider1, collider2));
				ignoredPairs.Add((collider2, collider1));
			}
			else {
				ignoredPairs.Remove((collider1, collider2));
				ignoredPairs.Remove((collider2, collider1));
			}
		}

		internal static void Reset() {
			Array.Clear(ignoredLayers, 0, ignoredLayers.Length);
			ignoredPairs.Clear();
			contacts.Clear();
			parted.Clear();
			gravity = new Vector2(0, -9.81f);
		}

		// An object switched off leaves the world: its contacts end at the next step, and begin anew
		// once it is back, even within the same frame.
		internal static void SwitchedOff() {
			foreach ((Collider2D, Collider2D) pair in contacts.Where(p => !p.Item1.gameObject.activeInHierarchy || !p.Item2.gameObject.activeInHierarchy).ToList()) {
				contacts.Remove(pair);
				parted.Add(pair);
			}
		}

		static bool Ignored(Collider2D a, Collider2D b) {
			return ignoredLayers[a.gameObject.layer, b.gameObject.layer] || ignoredPairs.Contains((a, b));
		}

		/// <summary>
		/// Only solid colliders without a body stop a body, so two bodies that meet pass through
		/// each other, unlike Unity, which separates them. No stay messages and no
		/// OnCollisionExit2D are sent, while Unity sends OnCollisionStay2D, OnTriggerStay2D and
		/// OnCollisionExit2D.
		/// </summary>
		internal static void Step(float dt) {
			List<Rigidbody2D> bodies = Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody2D>()).ToList();
			foreach (Rigidbody2D rb in bodies) {
				if (!rb.isKinematic) {
					rb.velocity += (gravity * rb.gravityScale + rb.force / rb.mass) * dt;
					// Angular speed grows by torque over mass here, while Unity divides torque by
					// the body's rotational inertia.
					rb.angularVelocity += rb.torque / rb.mass * dt;
				}
				rb.force = Vector2.zero;
				rb.torque = 0;
				rb.transform.position += (Vector3)(rb.velocity * dt);
				if (rb.angularVelocity != 0) {
					rb.transform.rotation = rb.transform.rotation * Quaternion.AngleAxis(rb.angularVelocity * dt, Vector3.forward);
				}
			}

			List<Collider2D> colliders = Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider2D>())
				.Where(c => c.enabled).ToList();
			Dictionary<Collider2D, Rigidbody2D> owner = colliders.ToDictionary(c => c, c => c.attachedRigidbody);

			// A moving body stops at the surface of a solid collider that has no body of its own.
			foreach (Collider2D a in colliders) {
				Rigidbody2D rb = owner[a];
				if (rb == null || rb.isKinematic || a.isTrigger) {
					continue;
				}
				foreach (Collider2D b in colliders) {
					if (owner[b] != null || b.isTrigger || Ignored(a, b)) {
						continue;
					}
					Vector2 push = Penetration(a, b);
					if (push.magnitude > 0) {
						rb.transform.position += (Vector3)push;
						Vector2 n = push.normalized;
						float into = rb.velocity.x * n.x + rb.velocity.y * n.y;
						if (into < 0) {
							rb.velocity -= n * into;
						}
					}
				}
			}

			List<(Collider2D, Collider2D)> began = new List<(Collider2D, Collider2D)>();
			List<(Collider2D, Collider2D)> ended = contacts.Where(p => !colliders.Contains(p.Item1) || !colliders.Contains(p.Item2)).Concat(parted).ToList();
			parted.Clear();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider2D a = colliders[i];
					Collider2D b = colliders[j];
					if ((owner[a] == null && owner[b] == null) || owner[a] == owner[b] || Ignored(a, b)) {
						continue;
					}
					bool touching = Overlap(a, b);
					bool was = contacts.Contains((a, b));
					if (touching && !was) {
						began.Add((a, b));
					}
					else if (!touching && was) {
						ended.Add((a, b));
					}
				}
			}
			foreach ((Collider2D a, Collider2D b) in ended) {
				contacts.Remove((a, b));
				if (a.isTrigger || b.isTrigger) {
					Tell(a, "OnTriggerExit2D", b);
					Tell(b, "OnTriggerExit2D", a);
				}
			}
			foreach ((Collider2D a, Collider2D b) in began) {
				contacts.Add((a, b));
				if (a.isTrigger || b.isTrigger) {
					Tell(a, "OnTriggerEnter2D", b);
					Tell(b, "OnTriggerEnter2D", a);
				}
				else {
					Tell(a, "OnCollisionEnter2D", Collision(b, a));
					Tell(b, "OnCollisionEnter2D", Collision(a, b));
				}
			}
		}

		static Collision2D Collision(Collider2D other, Collider2D self) {
			// Each collision carries one contact point: the other collider's point nearest this
			// collider's centre. Unity reports the points where the shapes actually touch.
			return new Collision2D { collider = other, contacts = new[] { new ContactPoint2D { point = Closest(other, self.transform.position) } } };
		}

		// The scripts on the collider's object and, where it differs, on its body's object.
		static void Tell(Collider2D c, string message, object arg) {
			if (!c.gameObject.activeInHierarchy) {
				return;
			}
			List<GameObject> targets = new List<GameObject> { c.gameObject };
			Rigidbody2D rb = c.attachedRigidbody;
			if (rb != null && rb.gameObject != c.gameObject) {
				targets.Add(rb.gameObject);
			}
			foreach (GameObject g in targets) {
				foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>()) {
					// Disabled scripts get nothing here, unlike Unity, which also sends collision
					// and trigger messages to disabled MonoBehaviours.
					if (mb.enabled && g.activeInHierarchy) {
						Engine.Call(mb, message, arg);
					}
				}
			}
		}

		static Vector2 Centre(Collider2D c) {
			return c.transform.position;
		}

		// The point of c nearest to p.
		static Vector2 Closest(Collider2D c, Vector2 p) {
			Vector2 centre = Centre(c);
			if (c is CircleCollider2D circle) {
				Vector2 d = p - centre;
				return d.magnitude <= circle.radius ? p : centre + d.normalized * circle.radius;
			}
			Vector2 half = ((BoxCollider2D)c).size / 2;
			return new Vector2(Mathf.Clamp(p.x, centre.x - half.x, centre.x + half.x), Mathf.Clamp(p.y, centre.y - half.y, centre.y + half.y));
		}

		/// <summary>
		/// Boxes are axis-aligned at the transform's position, with its rotation and scale ignored,
		/// unlike Unity's colliders, which turn and scale with the transform.
		/// </summary>
		static bool Overlap(Collider2D a, Collider2D b) {
			if (a is BoxCollider2D ba && b is BoxCollider2D bb) {
				Vector2 d = Centre(a) - Centre(b);
				Vector2 reach = (ba.size + bb.size) / 2;
				return Math.Abs(d.x) <= reach.x + Touching && Math.Abs(d.y) <= reach.y + Touching;
			}
			if (a is BoxCollider2D) {
				return Overlap(b, a);
			}
			float r = ((CircleCollider2D)a).radius;
			return Vector2.Distance(Centre(a), Closest(b, Centre(a))) <= r + Touching;
		}

		// How far a must move to leave b; zero when they don't overlap.
		static Vector2 Penetration(Collider2D a, Collider2D b) {
			Vector2 ca = Centre(a);
			Vector2 cb = Centre(b);
			if (a is CircleCollider2D circle && b is CircleCollider2D other) {
				Vector2 d = ca - cb;
				float depth = circle.radius + other.radius - d.magnitude;
				return depth > 0 ? (d.magnitude > 0 ? d.normalized : new Vector2(0, 1)) * depth : Vector2.zero;
			}
			Vector2 half = Half(a) + Half(b);
			Vector2 gap = ca - cb;
			float dx = half.x - Math.Abs(gap.x);
			float dy = half.y - Math.Abs(gap.y);
			if (a is CircleCollider2D round) {
				Vector2 p = Closest(b, ca);
				Vector2 d = ca - p;
				if (d.magnitude > 0) {
					return d.magnitude < round.radius ? d.normalized * (round.radius - d.magnitude) : Vector2.zero;
				}
			}
			else if (b is CircleCollider2D round2) {
				Vector2 p = Closest(a, cb);
				Vector2 d = p - cb;
				if (d.magnitude > 0) {
					return d.magnitude < round2.radius ? d.normalized * (round2.radius - d.magnitude) : Vector2.zero;
				}
			}
			if (dx <= 0 || dy <= 0) {
				return Vector2.zero;
			}
			return dy <= dx ? new Vector2(0, gap.y >= 0 ? dy : -dy) : new Vector2(gap.x >= 0 ? dx : -dx, 0);
		}

		static Vector2 Half(Collider2D c) {
			return c is CircleCollider2D circle ? new Vector2(circle.radius, circle.radius) : ((BoxCollider2D)c).size / 2;
		}
	}
}
