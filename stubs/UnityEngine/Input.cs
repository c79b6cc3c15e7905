// Stand-in for the Unity engine (part of the plain stand-in in stubs/UnityEngine): Input, as set by Host like a device.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Menu = 319,
		Mouse0 = 323,
		Mouse1 = 324,
		Mouse2 = 325
	}

	public static class Input
	{
		static readonly List<Touch> current = new List<Touch>();
		internal static Vector3 mousePositionValue;
		static readonly bool[] mouseHeld = new bool[3];
		static readonly bool[] mouseDown = new bool[3];
		static readonly bool[] mouseUp = new bool[3];
		static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

		public static int touchCount { get { return current.Count; } }
		public static Touch[] touches { get { return current.ToArray(); } }
		public static bool touchSupported { get { return true; } }
		public static bool multiTouchEnabled { get; set; } = true;
		public static Vector3 mousePosition { get { return mousePositionValue; } }

		public static Touch GetTouch(int index)
		{
			return current[index];
		}

		public static bool GetMouseButton(int button) { return mouseHeld[button]; }
		public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return mouseUp[button]; }
		public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }

		internal static void SetTouch(int fingerId, Vector2? position, TouchPhase phase)
		{
			int i = current.FindIndex(t => t.fingerId == fingerId);
			Touch touch = i >= 0 ? current[i] : new Touch();
			touch.fingerId = fingerId;
			Vector2 p = position ?? touch.position;
			touch.deltaPosition = i >= 0 && phase == TouchPhase.Moved ? p - touch.position : Vector2.zero;
			touch.position = p;
			touch.phase = phase;
			touch.tapCount = 1;
			touch.deltaTime = Time.unscaledDeltaTime;
			if (i >= 0)
			{
				current[i] = touch;
			}
			else
			{
				current.Add(touch);
			}
			mousePositionValue = p;
		}

		internal static void SetTouches(Touch[] touches)
		{
			current.Clear();
			current.AddRange(touches);
			if (touches.Length > 0)
			{
				mousePositionValue = touches[0].position;
			}
		}

		internal static void SetMouse(int button, bool held)
		{
			if (held && !mouseHeld[button])
			{
				mouseDown[button] = true;
			}
			if (!held && mouseHeld[button])
			{
				mouseUp[button] = true;
			}
			mouseHeld[button] = held;
		}

		internal static void SetKey(KeyCode key, bool held)
		{
			if (held && keysHeld.Add(key))
			{
				keysDown.Add(key);
			}
			if (!held && keysHeld.Remove(key))
			{
				keysUp.Add(key);
			}
		}

		// after a frame: Began/Moved hold still, Ended/Canceled go away, Down/Up flags clear
		internal static void EndFrame()
		{
			for (int i = current.Count - 1; i >= 0; i--)
			{
				Touch t = current[i];
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
				{
					current.RemoveAt(i);
					continue;
				}
				t.phase = TouchPhase.Stationary;
				t.deltaPosition = Vector2.zero;
				current[i] = t;
			}
			for (int b = 0; b < 3; b++)
			{
				mouseDown[b] = false;
				mouseUp[b] = false;
			}
			keysDown.Clear();
			keysUp.Clear();
		}

		internal static void Clear()
		{
			current.Clear();
			mousePositionValue = Vector3.zero;
			for (int b = 0; b < 3; b++)
			{
				mouseHeld[b] = false;
			}
			keysHeld.Clear();
			EndFrame();
		}
	}
}
