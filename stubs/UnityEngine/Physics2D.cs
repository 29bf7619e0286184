// Stand-in for the engine's (Unity's) 2D physics: bodies integrated each fixed step, box and circle
// colliders treated as boxes, trigger messages to both sides, solid colliders that stop a body
// (enough to stand, land and be blocked), and raycasts that return the nearest hit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1;
		public bool isKinematic;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		internal virtual Vector2 Extents { get { return new Vector2(0.5f, 0.5f); } }

		/// <summary>
		/// The offset is added unscaled and HalfSize uses only the local scale, while Unity scales
		/// offset and size by the transform's full world scale.
		/// </summary>
		internal Vector2 Center { get { return (Vector2)transform.position + offset; } }

		internal Vector2 HalfSize
		{
			get
			{
				Vector3 s = transform.localScale;
				return new Vector2(Extents.x * Math.Abs(s.x), Extents.y * Math.Abs(s.y));
			}
		}

		internal bool Live { get { return IsEnabled && !destroyed && gameObject.activeInHierarchy; } }

		internal Rigidbody2D Body
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody2D body = t.GetComponent<Rigidbody2D>();
					if (body != null)
					{
						return body;
					}
				}
				return null;
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		internal override Vector2 Extents { get { return new Vector2(size.x / 2, size.y / 2); } }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		/// <summary>
		/// The circle is tested as its bounding square, so a hit near a corner counts here but
		/// would miss Unity's circle.
		/// </summary>
		internal override Vector2 Extents { get { return new Vector2(radius, radius); } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public float distance;
	}

	public static class Physics2D
	{
		const float Skin = 1e-4f;
		static readonly HashSet<KeyValuePair<Collider2D, Collider2D>> touching = new HashSet<KeyValuePair<Collider2D, Collider2D>>();

		static List<Collider2D> Colliders()
		{
			List<Collider2D> found = new List<Collider2D>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				foreach (Collider2D c in go.GetComponents<Collider2D>())
				{
					if (c.Live)
					{
						found.Add(c);
					}
				}
			}
			return found;
		}

		static bool Overlap(Collider2D a, Collider2D b)
		{
			Vector2 d = a.Center - b.Center;
			Vector2 h = a.HalfSize + b.HalfSize;
			return Math.Abs(d.x) < h.x - Skin && Math.Abs(d.y) < h.y - Skin;
		}

		internal static void Step(float dt)
		{
			List<Collider2D> colliders = Colliders();
			foreach (GameObject go in Engine.SceneObjects())
			{
				Rigidbody2D body = go.GetComponent<Rigidbody2D>();
				if (body == null || !go.activeInHierarchy)
				{
					continue;
				}
				// A kinematic body is moved only by the scripts.
				if (body.isKinematic)
				{
					// Unity still moves a kinematic body by its velocity each step; here its
					// velocity is ignored.
					continue;
				}
				body.velocity.y += -9.81f * body.gravityScale * dt;
				List<Collider2D> own = colliders.FindAll(c => c.Body == body && !c.isTrigger);
				Move(body, own, colliders, new Vector2(body.velocity.x * dt, 0));
				Move(body, own, colliders, new Vector2(0, body.velocity.y * dt));
			}
			Triggers(colliders);
		}

		/// <summary>Moves the body along one axis and stops it at the face of a solid collider in the way.</summary>
		static void Move(Rigidbody2D body, List<Collider2D> own, List<Collider2D> colliders, Vector2 delta)
		{
			Transform t = body.transform;
			t.position += (Vector3)delta;
			foreach (Collider2D mine in own)
			{
				foreach (Collider2D other in colliders)
				{
					if (other.isTrigger || other.Body == body || !Overlap(mine, other))
					{
						continue;
					}
					Vector2 h = mine.HalfSize + other.HalfSize;
					if (delta.x != 0)
					{
						float x = delta.x > 0 ? other.Center.x - h.x : other.Center.x + h.x;
						t.position += new Vector3(x - mine.Center.x, 0, 0);
						body.velocity.x = 0;
					}
					else if (delta.y != 0)
					{
						float y = delta.y > 0 ? other.Center.y - h.y : other.Center.y + h.y;
						t.position += new Vector3(0, y - mine.Center.y, 0);
						body.velocity.y = 0;
					}
				}
			}
		}

		/// <summary>OnTriggerEnter2D on a new overlap, OnTriggerStay2D while it lasts, to both sides.</summary>
		static void Triggers(List<Collider2D> colliders)
		{
			HashSet<KeyValuePair<Collider2D, Collider2D>> now = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
			foreach (Collider2D a in colliders)
			{
				if (a.Body == null)
				{
					continue;
				}
				foreach (Collider2D b in colliders)
				{
					if (a == b || a.Body == b.Body || !(a.isTrigger || b.isTrigger) || !Overlap(a, b))
					{
						continue;
					}
					if (b.Body != null && now.Contains(new KeyValuePair<Collider2D, Collider2D>(b, a)))
					{
						continue;
					}
					now.Add(new KeyValuePair<Collider2D, Collider2D>(a, b));
				}
			}
			foreach (KeyValuePair<Collider2D, Collider2D> pair in now)
			{
				string message = touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
				if (pair.Key.Live && pair.Value.Live)
				{
					pair.Value.gameObject.SendMessage(message, pair.Key, SendMessageOptions.DontRequireReceiver);
					pair.Key.gameObject.SendMessage(message, pair.Value, SendMessageOptions.DontRequireReceiver);
				}
			}
			// Pairs that stopped overlapping are dropped without an OnTriggerExit2D, which Unity
			// would send.
			touching.Clear();
			touching.UnionWith(now);
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			// The mask -1 includes every layer, Ignore Raycast too, whereas Unity's default mask
			// leaves that layer out.
			return Raycast(origin, direction, float.PositiveInfinity, -1);
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
		{
			return Raycast(origin, direction, distance, -1);
		}

		/// <summary>
		/// The nearest collider on the ray (triggers too); a ray starting inside a collider hits it at
		/// distance 0, and a zero direction tests the origin point itself.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			RaycastHit2D best = new RaycastHit2D { distance = float.PositiveInfinity };
			float length = direction.magnitude;
			Vector2 dir = length > 0 ? direction * (1 / length) : Vector2.zero;
			foreach (Collider2D c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0)
				{
					continue;
				}
				Vector2 min = c.Center - c.HalfSize;
				Vector2 max = c.Center + c.HalfSize;
				float enter = 0, exit = float.PositiveInfinity;
				if (!Slab(origin.x, dir.x, min.x, max.x, ref enter, ref exit) || !Slab(origin.y, dir.y, min.y, max.y, ref enter, ref exit))
				{
					continue;
				}
				if (enter <= distance && enter < best.distance)
				{
					best = new RaycastHit2D { collider = c, distance = enter, point = origin + dir * enter };
				}
			}
			if (best.collider == null)
			{
				best.distance = 0;
			}
			return best;
		}

		static bool Slab(float o, float d, float min, float max, ref float enter, ref float exit)
		{
			if (Math.Abs(d) < 1e-9f)
			{
				return o >= min && o <= max;
			}
			float t1 = (min - o) / d;
			float t2 = (max - o) / d;
			enter = Math.Max(enter, Math.Min(t1, t2));
			exit = Math.Min(exit, Math.Max(t1, t2));
			return enter <= exit;
		}

		internal static void Reset()
		{
			touching.Clear();
		}
	}
}
