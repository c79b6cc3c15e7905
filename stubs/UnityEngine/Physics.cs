// Stand-in for the Unity engine (part of the plain stand-in in stubs/UnityEngine): colliders, rigidbodies, raycasts and 2D contact messages from world bounds and shapes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		[SerializeField]
		bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		// world axis-aligned box around the collider
		internal virtual Bounds WorldBounds()
		{
			return WorldBox(transform, Vector3.zero, Vector3.zero);
		}

		internal static Bounds WorldBox(Transform t, Vector3 center, Vector3 size)
		{
			Vector3 h = size * 0.5f;
			Bounds b = new Bounds(t.TransformPoint(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z);
				b.Encapsulate(t.TransformPoint(center + corner));
			}
			return b;
		}
	}

	public class BoxCollider : Collider
	{
		[field: SerializeField]
		public Vector3 size { get; set; } = Vector3.one;

		internal override Bounds WorldBounds()
		{
			return WorldBox(transform, Vector3.zero, size);
		}
	}

	public class SphereCollider : Collider
	{
		[field: SerializeField]
		public float radius { get; set; } = 0.5f;

		internal override Bounds WorldBounds()
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			return new Bounds(transform.position, new Vector3(r * 2f, r * 2f, r * 2f));
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		internal float distance;
	}

	public static class Physics
	{
		// nearest enabled collider of an active object, not on layer 2 ("Ignore Raycast"), whose world box the ray crosses
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			bool any = false;
			foreach (Object o in Engine.FindAll(typeof(Collider), false))
			{
				Collider c = (Collider)o;
				float d;
				if (!c.enabled || c.gameObject.layer == 2 || !c.WorldBounds().IntersectRay(ray, out d))
				{
					continue;
				}
				if (!any || d < hitInfo.distance)
				{
					hitInfo.collider = c;
					hitInfo.distance = d;
					any = true;
				}
			}
			return any;
		}
	}

	public enum RigidbodyConstraints2D
	{
		None = 0,
		FreezePositionX = 1,
		FreezePositionY = 2,
		FreezePosition = 3,
		FreezeAll = 7
	}

	// no simulation of motion: the body decides which contacts send messages, and a dynamic one is pushed out of what it hits
	public class Rigidbody2D : Component
	{
		[field: SerializeField]
		public bool isKinematic { get; set; }
		[field: SerializeField]
		public RigidbodyConstraints2D constraints { get; set; }
	}

	public class Collider2D : Behaviour
	{
		[field: SerializeField]
		public bool isTrigger { get; set; }

		internal Rigidbody2D attachedRigidbody
		{
			get { return GetComponentInParent<Rigidbody2D>(); }
		}

		// world box of the collider's shape (x and y count)
		internal virtual Bounds WorldBounds()
		{
			return Collider.WorldBox(transform, Vector3.zero, Vector3.zero);
		}

		// corners of the collider's (convex) shape in world space
		internal virtual Vector2[] WorldPoints()
		{
			return new Vector2[] { transform.position };
		}

		internal Vector2[] ToWorld(Vector2[] points)
		{
			Vector2[] world = new Vector2[points.Length];
			for (int i = 0; i < points.Length; i++)
			{
				world[i] = transform.TransformPoint(points[i]);
			}
			return world;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		[field: SerializeField]
		public Vector2 size { get; set; } = new Vector2(1f, 1f);

		internal override Bounds WorldBounds()
		{
			return Collider.WorldBox(transform, Vector3.zero, size);
		}

		internal override Vector2[] WorldPoints()
		{
			float x = size.x * 0.5f, y = size.y * 0.5f;
			return ToWorld(new Vector2[] { new Vector2(-x, -y), new Vector2(x, -y), new Vector2(x, y), new Vector2(-x, y) });
		}
	}

	public class PolygonCollider2D : Collider2D
	{
		[SerializeField]
		Vector2[] mPoints = new Vector2[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

		public Vector2[] points
		{
			get { return (Vector2[])mPoints.Clone(); }
			set { mPoints = (Vector2[])value.Clone(); }
		}

		internal override Bounds WorldBounds()
		{
			if (mPoints.Length == 0)
			{
				return new Bounds(transform.position, Vector3.zero);
			}
			Bounds b = new Bounds(transform.TransformPoint(mPoints[0]), Vector3.zero);
			foreach (Vector2 p in mPoints)
			{
				b.Encapsulate(transform.TransformPoint(p));
			}
			return b;
		}

		internal override Vector2[] WorldPoints()
		{
			return ToWorld(mPoints);
		}
	}

	public class Collision2D
	{
		// the other collider
		internal Collider2D mCollider;

		public Rigidbody2D rigidbody { get { return mCollider.attachedRigidbody; } }
	}

	internal static class Physics2D
	{
		sealed class Contact
		{
			internal Collider2D a;
			internal Collider2D b;
			internal bool trigger;
		}

		static readonly List<Contact> contacts = new List<Contact>();

		internal static void Clear()
		{
			contacts.Clear();
		}

		// the world boxes, then the shapes themselves, as Unity reports contact only where the shapes overlap
		static bool Overlaps(Collider2D a, Collider2D b)
		{
			Bounds x = a.WorldBounds(), y = b.WorldBounds();
			if (!(x.min.x <= y.max.x && x.max.x >= y.min.x && x.min.y <= y.max.y && x.max.y >= y.min.y))
			{
				return false;
			}
			Vector2[] p = a.WorldPoints(), q = b.WorldPoints();
			return !Separated(p, q) && !Separated(q, p);
		}

		// separating-axis test: an edge of p whose normal keeps the projections of p and q apart
		static bool Separated(Vector2[] p, Vector2[] q)
		{
			for (int i = 0; i < p.Length; i++)
			{
				Vector2 edge = p[(i + 1) % p.Length] - p[i];
				Vector2 axis = new Vector2(-edge.y, edge.x);
				float pMin, pMax, qMin, qMax;
				Project(p, axis, out pMin, out pMax);
				Project(q, axis, out qMin, out qMax);
				if (pMax < qMin || qMax < pMin)
				{
					return true;
				}
			}
			return false;
		}

		static void Project(Vector2[] points, Vector2 axis, out float min, out float max)
		{
			min = float.MaxValue;
			max = float.MinValue;
			foreach (Vector2 point in points)
			{
				float d = point.x * axis.x + point.y * axis.y;
				min = Math.Min(min, d);
				max = Math.Max(max, d);
			}
		}

		// Unity's rules: a trigger pair needs a body on one side, a collision pair a dynamic (not kinematic) body on one side
		static bool Reports(Collider2D a, Collider2D b, out bool trigger)
		{
			Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
			trigger = a.isTrigger || b.isTrigger;
			if ((object)ra != null && (object)ra == (object)rb)
			{
				return false;
			}
			if (trigger)
			{
				return (object)ra != null || (object)rb != null;
			}
			return ((object)ra != null && !ra.isKinematic) || ((object)rb != null && !rb.isKinematic);
		}

		// once per Host.Step: Enter/Stay/Exit messages for the pairs whose world boxes overlap
		internal static void Simulate()
		{
			List<Collider2D> live = new List<Collider2D>();
			foreach (Object o in Engine.FindAll(typeof(Collider2D), false))
			{
				if (((Collider2D)o).enabled)
				{
					live.Add((Collider2D)o);
				}
			}
			List<Contact> now = new List<Contact>();
			for (int i = 0; i < live.Count; i++)
			{
				for (int j = i + 1; j < live.Count; j++)
				{
					bool trigger;
					if (Reports(live[i], live[j], out trigger) && Overlaps(live[i], live[j]))
					{
						Contact c = new Contact();
						c.a = live[i];
						c.b = live[j];
						c.trigger = trigger;
						now.Add(c);
					}
				}
			}
			List<Contact> before = new List<Contact>(contacts);
			contacts.Clear();
			contacts.AddRange(now);
			foreach (Contact c in now)
			{
				if (!c.trigger)
				{
					PushOut(c.a, c.b);
				}
				bool existed = before.Exists(o => o.a == (object)c.a && o.b == (object)c.b && o.trigger == c.trigger);
				Notify(c, existed ? "Stay" : "Enter");
			}
			foreach (Contact old in before)
			{
				if (!now.Exists(c => c.a == (object)old.a && c.b == (object)old.b && c.trigger == old.trigger) && !old.a.isDestroyed && !old.b.isDestroyed)
				{
					Notify(old, "Exit");
				}
			}
		}

		// a dynamic body free to move is pushed out of a collider that cannot move, the shorter way along x or y, as the solver would
		static void PushOut(Collider2D a, Collider2D b)
		{
			if (!Movable(a.attachedRigidbody))
			{
				Collider2D t = a;
				a = b;
				b = t;
			}
			Rigidbody2D body = a.attachedRigidbody;
			if (!Movable(body) || Movable(b.attachedRigidbody))
			{
				return;
			}
			Bounds x = a.WorldBounds(), y = b.WorldBounds();
			float right = y.max.x - x.min.x, left = x.max.x - y.min.x, up = y.max.y - x.min.y, down = x.max.y - y.min.y;
			bool alongX = (body.constraints & RigidbodyConstraints2D.FreezePositionX) == 0;
			bool alongY = (body.constraints & RigidbodyConstraints2D.FreezePositionY) == 0;
			if (alongX && (!alongY || Math.Min(right, left) < Math.Min(up, down)))
			{
				body.transform.position += new Vector3(right < left ? right : -left, 0f, 0f);
			}
			else if (alongY)
			{
				body.transform.position += new Vector3(0f, up < down ? up : -down, 0f);
			}
		}

		static bool Movable(Rigidbody2D body)
		{
			return (object)body != null && !body.isKinematic && (body.constraints & RigidbodyConstraints2D.FreezePosition) != RigidbodyConstraints2D.FreezePosition;
		}

		static void Notify(Contact c, string when)
		{
			if (c.trigger)
			{
				Deliver(c.a, "OnTrigger" + when + "2D", c.b);
				Deliver(c.b, "OnTrigger" + when + "2D", c.a);
			}
			else
			{
				Collision2D ab = new Collision2D();
				ab.mCollider = c.b;
				Collision2D ba = new Collision2D();
				ba.mCollider = c.a;
				Deliver(c.a, "OnCollision" + when + "2D", ab);
				Deliver(c.b, "OnCollision" + when + "2D", ba);
			}
		}

		// to the collider's object, and to its body's object when that is another one
		static void Deliver(Collider2D self, string message, object arg)
		{
			if (self.isDestroyed)
			{
				return;
			}
			Messages.Send(self.gameObject, message, arg, true, SendMessageOptions.DontRequireReceiver);
			Rigidbody2D rb = self.attachedRigidbody;
			if ((object)rb != null && (object)rb.gameObject != (object)self.gameObject)
			{
				Messages.Send(rb.gameObject, message, arg, true, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
