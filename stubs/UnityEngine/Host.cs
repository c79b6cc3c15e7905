// Stand-in for the Unity engine (part of the plain stand-in in stubs/UnityEngine): Host drives the stand-in as Unity's player loop and a device would (stand-in only, not a Unity API).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		const float FrameTime = 1f / 30f;

		// scene builders by name, run by Application.LoadLevel / LoadLevelAsync
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

		// exceptions the engine caught (and Unity would have logged) while running scripts
		public static readonly List<Exception> Errors = new List<Exception>();

		internal static void ReportError(Exception e)
		{
			Errors.Add(e);
			Debug.Write("Exception: ", e);
		}

		// one frame: destroys asked for between frames, Start, 2D contact messages, Update, coroutines, LateUpdate,
		// destroys, scene loads
		public static void Step(float deltaTime)
		{
			Engine.inStep = true;
			try
			{
				Engine.RunDestroys();
				Time.Advance(deltaTime);
				Engine.RunStarts();
				Physics2D.Simulate();
				Engine.RunUpdates("Update");
				Coroutines.Run();
				Engine.RunUpdates("LateUpdate");
				Engine.RunDestroys();
				Application.RunPendingLoads();
			}
			finally
			{
				Engine.inStep = false;
				Input.EndFrame();
			}
		}

		public static void Step()
		{
			Step(FrameTime);
		}

		// steps at 1/30 s until the given (unscaled) time has passed
		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
			for (int i = 0; i < frames; i++)
			{
				Step(FrameTime);
			}
		}

		// steps 1/30 s frames, letting real time pass for background requests (WWW), until done() is true or
		// timeoutSeconds of real time have passed; returns done()
		public static bool RunUntil(Func<bool> done, float timeoutSeconds)
		{
			System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
			while (!done())
			{
				if (clock.Elapsed.TotalSeconds > timeoutSeconds)
				{
					return false;
				}
				Step(FrameTime);
				System.Threading.Thread.Sleep(1);
			}
			return true;
		}

		public static bool RunUntil(Func<bool> done)
		{
			return RunUntil(done, 10f);
		}

		// destroys every object and clears the stand-in's static state (PlayerPrefs are re-read from their file)
		public static void Reset()
		{
			foreach (GameObject g in Engine.objects.ToArray())
			{
				if (!g.isDestroyed && (object)g.transform.parentInternal == null)
				{
					Engine.DestroyNow(g);
				}
			}
			Engine.Clear();
			Scenes.Clear();
			Errors.Clear();
			Time.Clear();
			Input.Clear();
			Application.Clear();
			PlayerPrefs.Reload();
			Resources.Clear();
			Caching.CleanCache();
			Physics2D.Clear();
		}

		// ---- touches: a change is seen by the next Step; Began/Moved become Stationary, Ended goes away after it ----

		public static void TouchBegin(int fingerId, Vector2 position)
		{
			Input.SetTouch(fingerId, position, TouchPhase.Began);
		}

		public static void TouchMove(int fingerId, Vector2 position)
		{
			Input.SetTouch(fingerId, position, TouchPhase.Moved);
		}

		public static void TouchEnd(int fingerId)
		{
			Input.SetTouch(fingerId, null, TouchPhase.Ended);
		}

		// finger down, one Step, finger up, one Step
		public static void Tap(Vector2 position)
		{
			TouchBegin(0, position);
			Step();
			TouchEnd(0);
			Step();
		}

		// ---- device ----

		// where Input.mousePosition points (touches move it too, as on a phone)
		public static Vector3 MousePosition
		{
			set { Input.mousePositionValue = value; }
		}
	}
}
