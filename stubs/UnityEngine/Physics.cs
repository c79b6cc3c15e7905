// Stand-in for the Unity engine (part of the plain stand-in in stubs/UnityEngine): colliders, rigidbodies, raycasts and 2D contact messages from world bounds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		[SerializeField]
		bool m_Enabled = true;
		[field: SerializeField]
		public bool isTrigger { get; set; }

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		// world axis-aligned box around the collider
		public virtual Bounds bounds
		{
			get { return WorldBox(transform, Vector3.zero, Vector3.zero); }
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

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float d;
			if (!bounds.IntersectRay(ray, out d) || d > maxDistance)
			{
				return false;
			}
			hitInfo.collider = this;
			hitInfo.distance = d;
			hitInfo.point = ray.GetPoint(d);
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		[field: SerializeField]
		public Vector3 center { get; set; }
		[field: SerializeField]
		public Vector3 size { get; set; } = Vector3.one;

		public override Bounds bounds
		{
			get { return WorldBox(transform, center, size); }
		}
	}

	public class SphereCollider : Collider
	{
		[field: SerializeField]
		public Vector3 center { get; set; }
		[field: SerializeField]
		public float radius { get; set; } = 0.5f;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
				return new Bounds(transform.TransformPoint(center), new Vector3(r * 2f, r * 2f, r * 2f));
			}
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; set; }
		public Vector3 point { get; set; }
		public float distance { get; set; }
		public Transform transform { get { return (object)collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		// nearest enabled collider of an active object whose world box the ray crosses
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool any = false;
			foreach (Object o in Engine.FindAll(typeof(Collider), false))
			{
				Collider c = (Collider)o;
				RaycastHit h;
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0 || !c.Raycast(ray, out h, maxDistance))
				{
					continue;
				}
				if (!any || h.distance < hitInfo.distance)
				{
					hitInfo = h;
					any = true;
				}
			}
			return any;
		}

		public static RaycastHit[] RaycastAll(Ray ray)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Object o in Engine.FindAll(typeof(Collider), false))
			{
				Collider c = (Collider)o;
				RaycastHit h;
				if (c.enabled && (DefaultRaycastLayers & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out h, float.PositiveInfinity))
				{
					hits.Add(h);
				}
			}
			return hits.ToArray();
		}
	}

	public enum RigidbodyConstraints2D
	{
		None = 0,
		FreezePositionX = 1,
		FreezePositionY = 2,
		FreezePosition = 3,
		FreezeRotation = 4,
		FreezeAll = 7
	}

	public enum RigidbodyType2D
	{
		Dynamic = 0,
		Kinematic = 1,
		Static = 2
	}

	// no simulation of motion: the body only decides which contacts send messages
	public class Rigidbody2D : Component
	{
		[field: SerializeField]
		public RigidbodyType2D bodyType { get; set; }
		[field: SerializeField]
		public RigidbodyConstraints2D constraints { get; set; }
		[field: SerializeField]
		public float gravityScale { get; set; } = 1f;
		[field: SerializeField]
		public bool simulated { get; set; } = true;
		public Vector2 velocity { get; set; }

		public bool isKinematic
		{
			get { return bodyType == RigidbodyType2D.Kinematic; }
			set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
		}
	}

	public class Collider2D : Behaviour
	{
		[field: SerializeField]
		public bool isTrigger { get; set; }
		[field: SerializeField]
		public Vector2 offset { get; set; }

		public Rigidbody2D attachedRigidbody
		{
			get { return GetComponentInParent<Rigidbody2D>(); }
		}

		// world box of the collider's own shape (x and y)
		internal virtual Bounds WorldBounds()
		{
			return Collider.WorldBox(transform, offset, Vector3.zero);
		}

		public Bounds bounds
		{
			get { return WorldBounds(); }
		}

		public bool OverlapPoint(Vector2 point)
		{
			Bounds b = WorldBounds();
			return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		[field: SerializeField]
		public Vector2 size { get; set; } = Vector2.one;

		internal override Bounds WorldBounds()
		{
			return Collider.WorldBox(transform, offset, size);
		}
	}

	public class CircleCollider2D : Collider2D
	{
		[field: SerializeField]
		public float radius { get; set; } = 0.5f;

		internal override Bounds WorldBounds()
		{
			return Collider.WorldBox(transform, offset, new Vector3(radius * 2f, radius * 2f, 0f));
		}
	}

	public class PolygonCollider2D : Collider2D
	{
		[SerializeField]
		List<Vector2[]> paths = new List<Vector2[]> { new Vector2[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) } };

		public Vector2[] points
		{
			get { return (Vector2[])paths[0].Clone(); }
			set { paths[0] = (Vector2[])value.Clone(); }
		}

		public int pathCount
		{
			get { return paths.Count; }
			set
			{
				while (paths.Count < value)
				{
					paths.Add(new Vector2[0]);
				}
				if (paths.Count > value)
				{
					paths.RemoveRange(value, paths.Count - value);
				}
			}
		}

		public Vector2[] GetPath(int index)
		{
			return (Vector2[])paths[index].Clone();
		}

		public void SetPath(int index, Vector2[] points)
		{
			paths[index] = (Vector2[])points.Clone();
		}

		internal override Bounds WorldBounds()
		{
			bool first = true;
			Bounds b = new Bounds();
			foreach (Vector2[] path in paths)
			{
				foreach (Vector2 p in path)
				{
					Vector3 w = transform.TransformPoint(new Vector3(p.x + offset.x, p.y + offset.y, 0f));
					if (first)
					{
						b = new Bounds(w, Vector3.zero);
						first = false;
					}
					else
					{
						b.Encapsulate(w);
					}
				}
			}
			return first ? new Bounds(transform.position, Vector3.zero) : b;
		}
	}

	public struct ContactPoint2D
	{
		public Vector2 point { get; set; }
		public Collider2D collider { get; set; }
		public Collider2D otherCollider { get; set; }
	}

	public class Collision2D
	{
		internal Collider2D mCollider;
		internal Collider2D mOtherCollider;

		// the other one
		public Collider2D collider { get { return mCollider; } }
		// this one
		public Collider2D otherCollider { get { return mOtherCollider; } }
		public Rigidbody2D rigidbody { get { return mCollider.attachedRigidbody; } }
		public Rigidbody2D otherRigidbody { get { return mOtherCollider.attachedRigidbody; } }
		public GameObject gameObject { get { return mCollider.gameObject; } }
		public Transform transform { get { return mCollider.transform; } }
		public Vector2 relativeVelocity { get { return Vector2.zero; } }

		public ContactPoint2D[] contacts
		{
			get
			{
				ContactPoint2D c = new ContactPoint2D();
				c.point = mCollider.bounds.center;
				c.collider = mCollider;
				c.otherCollider = mOtherCollider;
				return new ContactPoint2D[] { c };
			}
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; set; }
		public Vector2 point { get; set; }
		public float distance { get; set; }
		public Transform transform { get { return (object)collider == null ? null : collider.transform; } }

		public static implicit operator bool(RaycastHit2D hit)
		{
			return (object)hit.collider != null;
		}
	}

	public static class Physics2D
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

		static List<Collider2D> Live()
		{
			List<Collider2D> list = new List<Collider2D>();
			foreach (Object o in Engine.FindAll(typeof(Collider2D), false))
			{
				Collider2D c = (Collider2D)o;
				Rigidbody2D rb = c.attachedRigidbody;
				if (c.enabled && ((object)rb == null || rb.simulated))
				{
					list.Add(c);
				}
			}
			return list;
		}

		public static Collider2D OverlapPoint(Vector2 point)
		{
			foreach (Collider2D c in Live())
			{
				if (c.OverlapPoint(point))
				{
					return c;
				}
			}
			return null;
		}

		public static Collider2D[] OverlapPointAll(Vector2 point)
		{
			return Live().FindAll(c => c.OverlapPoint(point)).ToArray();
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			return Raycast(origin, direction, float.PositiveInfinity);
		}

		// nearest collider whose world box the ray (in x and y) crosses
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
		{
			RaycastHit2D best = new RaycastHit2D();
			Ray ray = new Ray(new Vector3(origin.x, origin.y, 0f), new Vector3(direction.x, direction.y, 0f));
			foreach (Collider2D c in Live())
			{
				Bounds b = c.bounds;
				b.extents = new Vector3(b.extents.x, b.extents.y, 1f);
				b.center = new Vector3(b.center.x, b.center.y, 0f);
				float d;
				if (b.IntersectRay(ray, out d) && d <= distance && ((object)best.collider == null || d < best.distance))
				{
					best.collider = c;
					best.distance = d;
					best.point = ray.GetPoint(d);
				}
			}
			return best;
		}

		static bool Overlaps(Collider2D a, Collider2D b)
		{
			Bounds x = a.bounds, y = b.bounds;
			return x.min.x <= y.max.x && x.max.x >= y.min.x && x.min.y <= y.max.y && x.max.y >= y.min.y;
		}

		static bool IsDynamic(Rigidbody2D rb)
		{
			return (object)rb != null && rb.bodyType == RigidbodyType2D.Dynamic;
		}

		// Unity's rules: a trigger pair needs a body on one side, a collision pair a dynamic body on one side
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
			return IsDynamic(ra) || IsDynamic(rb);
		}

		// once per Host.Step: Enter/Stay/Exit messages for the pairs whose world boxes overlap
		internal static void Simulate()
		{
			List<Collider2D> live = Live();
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
				Contact old = before.Find(o => o.a == (object)c.a && o.b == (object)c.b && o.trigger == c.trigger);
				Notify(c, old == null ? "Enter" : "Stay");
			}
			foreach (Contact old in before)
			{
				if (!now.Exists(c => c.a == (object)old.a && c.b == (object)old.b && c.trigger == old.trigger) && !old.a.isDestroyed && !old.b.isDestroyed)
				{
					Notify(old, "Exit");
				}
			}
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
				ab.mOtherCollider = c.a;
				Collision2D ba = new Collision2D();
				ba.mCollider = c.a;
				ba.mOtherCollider = c.b;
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
