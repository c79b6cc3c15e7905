using System;
using System.Collections;

namespace ObveZa.MonoBehaviour.WWW.Json
{
	/// <summary>
	/// Makes game server requests and runs them: a hidden object kept across scenes polls each
	/// request once per frame.
	/// </summary>
	public class JsonManager : global::UnityEngine.MonoBehaviour
	{
		private static JsonManager instance;

		/// <summary>
		/// Request without callbacks (the reply is not read).
		/// </summary>
		public static JsonOperation Create(string url, params string[] keyValues)
		{
			return new JsonOperation(url, null, null, null, keyValues);
		}

		public static JsonOperation Create(string url, Action<JsonOperation> onSuccess, Action<JsonOperation> onFailure, Action<JsonOperation> onFinally, params string[] keyValues)
		{
			return new JsonOperation(url, onSuccess, onFailure, onFinally, keyValues);
		}

		internal static void Run(IEnumerator routine)
		{
			if (instance == null)
			{
				global::UnityEngine.GameObject managerObject = new global::UnityEngine.GameObject("JsonManager");
				DontDestroyOnLoad(managerObject);
				instance = managerObject.AddComponent<JsonManager>();
			}
			instance.StartCoroutine(routine);
		}
	}
}
