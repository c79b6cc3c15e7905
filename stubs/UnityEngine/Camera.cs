// Stand-in for the Unity engine (part of the plain stand-in in stubs/UnityEngine): Camera (screen/world conversions, no rendering).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		Color = 2,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}

	public class Camera : Behaviour
	{
		[field: SerializeField]
		public bool orthographic { get; set; } = true;
		[field: SerializeField]
		public float orthographicSize { get; set; } = 5f;
		[field: SerializeField]
		public float fieldOfView { get; set; } = 60f;
		[field: SerializeField]
		public float nearClipPlane { get; set; } = 0.3f;
		[field: SerializeField]
		public float farClipPlane { get; set; } = 1000f;
		[field: SerializeField]
		public float depth { get; set; }
		[field: SerializeField]
		public int cullingMask { get; set; } = -1;
		[field: SerializeField]
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		[field: SerializeField]
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		// normalized viewport
		[field: SerializeField]
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		public Rect pixelRect
		{
			get
			{
				Rect r = rect;
				return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height);
			}
		}

		public int pixelWidth { get { return (int)pixelRect.width; } }
		public int pixelHeight { get { return (int)pixelRect.height; } }
		public float aspect { get { Rect p = pixelRect; return p.height == 0f ? 1f : p.width / p.height; } }

		// enabled camera of an active object tagged "MainCamera"
		public static Camera main
		{
			get
			{
				foreach (Camera c in allCameras)
				{
					if (c.CompareTag("MainCamera"))
					{
						return c;
					}
				}
				return null;
			}
		}

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (Object o in Engine.FindAll(typeof(Camera), false))
				{
					if (((Camera)o).enabled)
					{
						list.Add((Camera)o);
					}
				}
				return list.ToArray();
			}
		}

		public static int allCamerasCount { get { return allCameras.Length; } }

		// half-height of the view at distance z in front of the camera
		float HalfHeight(float z)
		{
			return orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = HalfHeight(v.z);
			Vector3 local = new Vector3((v.x - 0.5f) * 2f * h * aspect, (v.y - 0.5f) * 2f * h, v.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			float h = HalfHeight(local.z);
			if (h == 0f)
			{
				return new Vector3(0.5f, 0.5f, local.z);
			}
			return new Vector3(local.x / (2f * h * aspect) + 0.5f, local.y / (2f * h) + 0.5f, local.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 s)
		{
			Rect p = pixelRect;
			return new Vector3((s.x - p.x) / p.width, (s.y - p.y) / p.height, s.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 v)
		{
			Rect p = pixelRect;
			return new Vector3(v.x * p.width + p.x, v.y * p.height + p.y, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(s));
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(w));
		}

		public Ray ViewportPointToRay(Vector3 v)
		{
			Vector3 near = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			if (orthographic)
			{
				return new Ray(near, transform.forward);
			}
			return new Ray(transform.position, near - transform.position);
		}

		public Ray ScreenPointToRay(Vector3 s)
		{
			return ViewportPointToRay(ScreenToViewportPoint(s));
		}
	}
}
