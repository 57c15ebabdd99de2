// Stand-in for the Unity engine (host): 2D bodies and colliders. Bodies are integrated each fixed step
// (no gravity, no collision response); overlapping colliders get Unity's enter and exit messages.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Rigidbody2D gathers force through AddForce. Physics2D.Step moves each non-kinematic body,
	/// clears its force, and tests the enabled colliders as boxes. It then compares the overlapping
	/// pairs with the previous step's set to send enter and exit messages.
	/// </summary>
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public bool isKinematic;
		public float mass = 1;
		public float drag;
		internal Vector2 force;

		public void AddForce(Vector2 f) { force = force + f; }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		/// <summary>The body on this object or the nearest parent.</summary>
		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
					if (rb) return rb;
				}
				return null;
			}
		}
		internal virtual Vector2 HalfSize { get { return new Vector2(0.5f, 0.5f); } }
		internal virtual Vector2 Offset { get { return new Vector2(0, 0); } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public Vector2 center;
		internal override Vector2 HalfSize { get { return size * 0.5f; } }
		internal override Vector2 Offset { get { return center; } }
	}

	public class Collision2D
	{
		public Collider2D collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Vector2 relativeVelocity;
	}

	internal static class Physics2D
	{
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		internal static void Clear() { touching.Clear(); }

		internal static void Step(float dt)
		{
			List<Collider2D> colliders = new List<Collider2D>();
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
				{
					Rigidbody2D rb = c as Rigidbody2D;
					if (rb != null && !rb.isKinematic)
					{
						rb.velocity = rb.velocity + rb.force * (dt / rb.mass);
						rb.velocity = rb.velocity * Mathf.Clamp01(1 - rb.drag * dt);
						rb.transform.position = rb.transform.position + (Vector3)(rb.velocity * dt);
					}
					if (rb != null) rb.force = new Vector2(0, 0);
					Collider2D col = c as Collider2D;
					if (col != null && col.enabled) colliders.Add(col);
				}
			}
			// Events need a body on at least one side, and two colliders of one body never meet.
			Rigidbody2D[] bodies = colliders.ConvertAll(c => c.attachedRigidbody).ToArray();
			Vector2[] min = new Vector2[colliders.Count], max = new Vector2[colliders.Count];
			for (int i = 0; i < colliders.Count; i++)
			{
				Transform t = colliders[i].transform;
				Vector3 s = t.lossyScale;
				Vector2 h = colliders[i].HalfSize, o = colliders[i].Offset;
				Vector2 c = (Vector2)t.TransformPoint(new Vector3(o.x, o.y, 0));
				// Rotation is ignored, so each box stays axis-aligned, whereas Unity's colliders
				// turn with the transform.
				Vector2 half = new Vector2(Mathf.Abs(h.x * s.x), Mathf.Abs(h.y * s.y));
				min[i] = c - half;
				max[i] = c + half;
			}
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				if (bodies[i] == null) continue;
				for (int j = 0; j < colliders.Count; j++)
				{
					if (i == j || (bodies[j] != null && (j < i || bodies[j] == bodies[i]))) continue;
					if (min[i].x > max[j].x || min[j].x > max[i].x || min[i].y > max[j].y || min[j].y > max[i].y) continue;
					var pair = (colliders[i], colliders[j]);
					now.Add(pair);
					if (!touching.Contains(pair)) entered.Add(pair);
				}
			}
			List<(Collider2D, Collider2D)> left = new List<(Collider2D, Collider2D)>();
			foreach (var pair in touching)
				if (!now.Contains(pair) && pair.Item1 && pair.Item2) left.Add(pair);
			touching = now;
			foreach (var (a, b) in entered)
			{
				if (a.isTrigger || b.isTrigger)
				{
					Send(a, "OnTriggerEnter2D", b);
					Send(b, "OnTriggerEnter2D", a);
				}
				else
				{
					Vector2 va = a.attachedRigidbody ? a.attachedRigidbody.velocity : new Vector2(0, 0);
					Vector2 vb = b.attachedRigidbody ? b.attachedRigidbody.velocity : new Vector2(0, 0);
					Send(a, "OnCollisionEnter2D", new Collision2D { collider = b, relativeVelocity = va - vb });
					Send(b, "OnCollisionEnter2D", new Collision2D { collider = a, relativeVelocity = vb - va });
				}
			}
			foreach (var (a, b) in left)
			{
				// Solid pairs that separate get no message here, whereas Unity sends
				// OnCollisionExit2D.
				if (!a.isTrigger && !b.isTrigger) continue;
				Send(a, "OnTriggerExit2D", b);
				Send(b, "OnTriggerExit2D", a);
			}
		}

		static void Send(Collider2D to, string message, object arg)
		{
			if (to && to.gameObject.activeInHierarchy) to.gameObject.SendMessage(message, arg, false);
		}
	}
}
