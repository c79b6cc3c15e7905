// Stand-in for the Unity engine (part of the plain stand-in in stubs/UnityEngine): Application and scene loads, Time, Screen, Debug.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class AsyncOperation
	{
		internal bool mDone;
		internal string sceneName;

		public bool isDone { get { return mDone; } }

		// false holds a scene load at 90% until set true again
		public bool allowSceneActivation { get; set; } = true;
	}

	public static class Application
	{
		static string mLoadedLevelName = "";
		static readonly List<AsyncOperation> pendingLoads = new List<AsyncOperation>();

		internal static void Clear()
		{
			mLoadedLevelName = "";
			pendingLoads.Clear();
		}

		public static bool isPlaying { get { return true; } }
		public static string loadedLevelName { get { return mLoadedLevelName; } }

		// env var GAME_DATA_DIR, else a folder under the system temp folder
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir))
				{
					dir = Path.Combine(Path.GetTempPath(), "game-data");
				}
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		// inside a Step the load happens at its end, outside at once
		public static void LoadLevel(string name)
		{
			AsyncOperation op = new AsyncOperation();
			op.sceneName = name;
			if (Engine.inStep)
			{
				pendingLoads.Add(op);
			}
			else
			{
				Load(op);
			}
		}

		// done at the end of the first Step in which allowSceneActivation is true
		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			op.sceneName = name;
			pendingLoads.Add(op);
			return op;
		}

		internal static void RunPendingLoads()
		{
			foreach (AsyncOperation op in pendingLoads.ToArray())
			{
				if (op.allowSceneActivation)
				{
					pendingLoads.Remove(op);
					Load(op);
				}
			}
		}

		// destroys what DontDestroyOnLoad did not keep, then runs the scene's builder if the host registered one
		static void Load(AsyncOperation op)
		{
			foreach (GameObject g in Engine.objects.ToArray())
			{
				if (!g.isDestroyed && (object)g.transform.parentInternal == null && !g.keepOnLoad)
				{
					Engine.DestroyNow(g);
				}
			}
			mLoadedLevelName = op.sceneName;
			Action build;
			if (Host.Scenes.TryGetValue(op.sceneName, out build))
			{
				build();
			}
			op.mDone = true;
		}
	}

	// stepped by Host, not read from the clock
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;

		internal static void Advance(float dt)
		{
			frameCount++;
			deltaTime = dt * timeScale;
			time += deltaTime;
			realtimeSinceStartup += dt;
		}

		internal static void Clear()
		{
			timeScale = 1f;
			deltaTime = 0f;
			time = 0f;
			realtimeSinceStartup = 0f;
			frameCount = 0;
		}
	}

	// a portrait phone screen (the game lays out for 480x800 portrait)
	public static class Screen
	{
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
	}

	// quiet unless the environment variable GAME_LOG is set (then to standard error)
	public static class Debug
	{
		static readonly bool enabled = !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_LOG"));

		internal static void Write(string kind, object message)
		{
			if (enabled)
			{
				Console.Error.WriteLine(kind + (message == null ? "Null" : message.ToString()));
			}
		}

		public static void Log(object message)
		{
			Write("", message);
		}

		public static void LogError(object message)
		{
			Write("Error: ", message);
		}
	}
}
