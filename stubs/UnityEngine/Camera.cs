// Stand-in for the Unity engine (part of the plain stand-in in stubs/UnityEngine): Camera (screen/world conversions, no rendering).
using System;

namespace UnityEngine
{
	// orthographic; looks along its transform's forward
	public class Camera : Behaviour
	{
		[field: SerializeField]
		public float orthographicSize { get; set; } = 5f;
		// normalized viewport
		[field: SerializeField]
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		Rect PixelRect
		{
			get
			{
				Rect r = rect;
				return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height);
			}
		}

		float Aspect
		{
			get
			{
				Rect p = PixelRect;
				return p.height == 0f ? 1f : p.width / p.height;
			}
		}

		// the first enabled camera of an active object tagged "MainCamera"
		public static Camera main
		{
			get
			{
				foreach (Object o in Engine.FindAll(typeof(Camera), false))
				{
					Camera c = (Camera)o;
					if (c.enabled && c.gameObject.tag == "MainCamera")
					{
						return c;
					}
				}
				return null;
			}
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = orthographicSize;
			Vector3 local = new Vector3((v.x - 0.5f) * 2f * h * Aspect, (v.y - 0.5f) * 2f * h, v.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			float h = orthographicSize;
			if (h == 0f)
			{
				return new Vector3(0.5f, 0.5f, local.z);
			}
			return new Vector3(local.x / (2f * h * Aspect) + 0.5f, local.y / (2f * h) + 0.5f, local.z);
		}

		Vector3 ScreenToViewport(Vector3 s)
		{
			Rect p = PixelRect;
			return new Vector3((s.x - p.x) / p.width, (s.y - p.y) / p.height, s.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			return ViewportToWorldPoint(ScreenToViewport(s));
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 v = WorldToViewportPoint(w);
			Rect p = PixelRect;
			return new Vector3(v.x * p.width + p.x, v.y * p.height + p.y, v.z);
		}

		// from the screen point on the camera's plane, along its forward
		public Ray ScreenPointToRay(Vector3 s)
		{
			Vector3 v = ScreenToViewport(s);
			return new Ray(ViewportToWorldPoint(new Vector3(v.x, v.y, 0f)), transform.forward);
		}
	}
}
