// Stand-in for the Unity engine (part of the plain stand-in in stubs/UnityEngine): Application, scenes, Time, Screen, Debug.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal bool mDone;
		internal string sceneName;
		bool mAllow = true;

		public bool isDone { get { return mDone; } }
		public float progress { get { return mDone ? 1f : 0.9f; } }
		public int priority { get; set; }

		// false holds a scene load at 90% until set true again
		public bool allowSceneActivation
		{
			get { return mAllow; }
			set { mAllow = value; }
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public enum SystemLanguage
	{
		Afrikaans = 0,
		Arabic = 1,
		Basque = 2,
		Belarusian = 3,
		Bulgarian = 4,
		Catalan = 5,
		Chinese = 6,
		Czech = 7,
		Danish = 8,
		Dutch = 9,
		English = 10,
		Estonian = 11,
		Faroese = 12,
		Finnish = 13,
		French = 14,
		German = 15,
		Greek = 16,
		Hebrew = 17,
		Icelandic = 19,
		Indonesian = 20,
		Italian = 21,
		Japanese = 22,
		Korean = 23,
		Latvian = 24,
		Lithuanian = 25,
		Norwegian = 26,
		Polish = 27,
		Portuguese = 28,
		Romanian = 29,
		Russian = 30,
		SerboCroatian = 31,
		Slovak = 32,
		Slovenian = 33,
		Spanish = 34,
		Swedish = 35,
		Thai = 36,
		Turkish = 37,
		Ukrainian = 38,
		Vietnamese = 39,
		ChineseSimplified = 40,
		ChineseTraditional = 41,
		Unknown = 42,
		Hungarian = 18
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	public static class Application
	{
		static string mLoadedLevelName = "";
		static int mLoadedLevel;
		static readonly List<AsyncOperation> pendingLoads = new List<AsyncOperation>();
		internal static RuntimePlatform mPlatform = RuntimePlatform.Android;
		internal static SystemLanguage mLanguage = SystemLanguage.Japanese;
		internal static bool quitRequested;

		internal static void Clear()
		{
			mLoadedLevelName = "";
			mLoadedLevel = 0;
			pendingLoads.Clear();
			mPlatform = RuntimePlatform.Android;
			mLanguage = SystemLanguage.Japanese;
			quitRequested = false;
			targetFrameRate = -1;
		}

		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return mPlatform == RuntimePlatform.Android || mPlatform == RuntimePlatform.IPhonePlayer; } }
		public static RuntimePlatform platform { get { return mPlatform; } }
		public static SystemLanguage systemLanguage { get { return mLanguage; } }
		public static string version { get { return "1.0"; } }
		public static string loadedLevelName { get { return mLoadedLevelName; } }
		public static int loadedLevel { get { return mLoadedLevel; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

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

		public static string temporaryCachePath
		{
			get
			{
				string dir = Path.Combine(persistentDataPath, "cache");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

		public static void OpenURL(string url)
		{
			Host.OpenedUrls.Add(url);
		}

		public static void Quit()
		{
			quitRequested = true;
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
			mLoadedLevel++;
			Time.levelLoadTime = Time.time;
			Action build;
			if (Host.Scenes.TryGetValue(op.sceneName, out build))
			{
				build();
			}
			op.mDone = true;
		}
	}

	public static class Time
	{
		static float mTimeScale = 1f;
		internal static float levelLoadTime;

		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }

		public static float timeScale
		{
			get { return mTimeScale; }
			set { mTimeScale = value; }
		}

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			deltaTime = dt * mTimeScale;
			time += deltaTime;
			unscaledTime += dt;
			realtimeSinceStartup += dt;
		}

		internal static void Clear()
		{
			mTimeScale = 1f;
			deltaTime = 0f;
			unscaledDeltaTime = 0f;
			time = 0f;
			unscaledTime = 0f;
			realtimeSinceStartup = 0f;
			frameCount = 0;
			levelLoadTime = 0f;
		}
	}

	public enum ScreenOrientation
	{
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		LandscapeRight = 4,
		AutoRotation = 5
	}

	public static class Screen
	{
		// a portrait phone screen (the game's layout is 480x800 portrait)
		internal static int mWidth = 720;
		internal static int mHeight = 1280;

		public static int width { get { return mWidth; } }
		public static int height { get { return mHeight; } }
		public static float dpi { get { return 320f; } }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
		public static int sleepTimeout { get; set; }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			mWidth = width;
			mHeight = height;
		}

		internal static void Clear()
		{
			mWidth = 720;
			mHeight = 1280;
		}
	}

	public static class Debug
	{
		static readonly bool enabled = !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_LOG"));

		public static bool isDebugBuild { get { return false; } }

		static void Write(string kind, object message)
		{
			if (enabled)
			{
				Console.Error.WriteLine(kind + (message == null ? "Null" : message.ToString()));
			}
		}

		public static void Log(object message) { Write("", message); }
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		public static void LogException(Exception exception) { Write("Exception: ", exception); }
		public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
		public static void LogWarningFormat(string format, params object[] args) { Write("Warning: ", string.Format(format, args)); }
		public static void LogErrorFormat(string format, params object[] args) { Write("Error: ", string.Format(format, args)); }
	}
}
