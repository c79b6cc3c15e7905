// Stand-in for the Unity engine (part of the plain stand-in in stubs/UnityEngine): Input, as set by Host like a touch device.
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

	/// <summary>
	/// This stub's Touch carries only fingerId, position and phase, while Unity's Touch also has
	/// deltaPosition, deltaTime, tapCount and other fields.
	/// </summary>
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly List<Touch> current = new List<Touch>();
		internal static Vector3 mousePositionValue;

		public static int touchCount { get { return current.Count; } }
		public static Touch[] touches { get { return current.ToArray(); } }
		public static Vector3 mousePosition { get { return mousePositionValue; } }

		public static Touch GetTouch(int index)
		{
			return current[index];
		}

		internal static void SetTouch(int fingerId, Vector2? position, TouchPhase phase)
		{
			int i = current.FindIndex(t => t.fingerId == fingerId);
			Touch touch = i >= 0 ? current[i] : new Touch();
			touch.fingerId = fingerId;
			touch.position = position ?? touch.position;
			touch.phase = phase;
			if (i >= 0)
			{
				current[i] = touch;
			}
			else
			{
				current.Add(touch);
			}
			mousePositionValue = touch.position;
		}

		// after a frame: Began/Moved hold still, Ended goes away
		internal static void EndFrame()
		{
			for (int i = current.Count - 1; i >= 0; i--)
			{
				Touch t = current[i];
				if (t.phase == TouchPhase.Ended)
				{
					current.RemoveAt(i);
					continue;
				}
				t.phase = TouchPhase.Stationary;
				current[i] = t;
			}
		}

		internal static void Clear()
		{
			current.Clear();
			mousePositionValue = Vector3.zero;
		}
	}
}
