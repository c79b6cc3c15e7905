using System;
using System.Globalization;

namespace Cross
{
	/// <summary>
	/// The Cross layer's request maker: values may be any type (sent as invariant text).
	/// </summary>
	public static class JsonManager
	{
		public static JsonOperation Create(string url, Action<JsonOperation> onSuccess, Action<JsonOperation> onFailure, Action<JsonOperation> onFinally, params object[] keyValues)
		{
			keyValues = keyValues ?? new object[0];
			string[] texts = new string[keyValues.Length];
			for (int i = 0; i < keyValues.Length; i++)
			{
				texts[i] = keyValues[i] == null ? string.Empty : Convert.ToString(keyValues[i], CultureInfo.InvariantCulture);
			}
			return new JsonOperation(url, onSuccess, onFailure, onFinally, texts);
		}
	}
}
