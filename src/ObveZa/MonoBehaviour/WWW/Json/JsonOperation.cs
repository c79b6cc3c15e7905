using System;
using System.Collections;
using System.Text.Json;

namespace ObveZa.MonoBehaviour.WWW.Json
{
	/// <summary>
	/// One request to the game server: a POST of key/value pairs, sent by Start() and polled each frame
	/// by JsonManager; then onSuccess (no transport error) or onFailure, then onFinally.
	/// </summary>
	public class JsonOperation
	{
		static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { IncludeFields = true };

		private string url;
		private string[] keyValues;
		private Action<JsonOperation> onSuccess;
		private Action<JsonOperation> onFailure;
		private Action<JsonOperation> onFinally;
		private global::UnityEngine.WWW www;

		public JsonOperation(string url, Action<JsonOperation> onSuccess, Action<JsonOperation> onFailure, Action<JsonOperation> onFinally, string[] keyValues)
		{
			this.url = url;
			this.onSuccess = onSuccess;
			this.onFailure = onFailure;
			this.onFinally = onFinally;
			this.keyValues = keyValues ?? new string[0];
		}

		/// <summary>
		/// 送信（非同期）
		/// </summary>
		public void Start()
		{
			JsonManager.Run(Send());
		}

		IEnumerator Send()
		{
			global::UnityEngine.WWWForm form = new global::UnityEngine.WWWForm();
			for (int i = 0; i + 1 < keyValues.Length; i += 2)
			{
				form.AddField(keyValues[i], keyValues[i + 1] ?? string.Empty);
			}
			www = new global::UnityEngine.WWW(url, form);
			while (!www.isDone)
			{
				yield return null;
			}

			if (string.IsNullOrEmpty(www.error))
			{
				if (onSuccess != null)
				{
					onSuccess(this);
				}
			}
			else
			{
				global::UnityEngine.Debug.Log("通信失敗 " + url + " : " + www.error);
				if (onFailure != null)
				{
					onFailure(this);
				}
			}
			if (onFinally != null)
			{
				onFinally(this);
			}
		}

		/// <summary>
		/// Reply JSON onto the public fields of T by exact name (lists and dates included); null when
		/// there is no reply or it does not parse.
		/// </summary>
		public T GetJson<T>()
		{
			if (www == null || !www.isDone || string.IsNullOrEmpty(www.text))
			{
				return default(T);
			}
			try
			{
				return JsonSerializer.Deserialize<T>(www.text, jsonOptions);
			}
			catch (Exception e)
			{
				global::UnityEngine.Debug.Log("JSON解析失敗 " + url + " : " + e.Message);
				return default(T);
			}
		}
	}
}
