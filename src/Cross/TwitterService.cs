using System;
using ObveZa.MonoBehaviour.WWW.Json;

namespace Cross
{
	/// <summary>
	/// Tells the game server that this device posted a tweet; the reply (UtilityJsonObject) holds the
	/// device's post count for the type.
	/// </summary>
	public static class TwitterService
	{
		public static void Tweet(string deviceId, int type, Action<JsonOperation> onSuccess, Action<JsonOperation> onFailure, Action<JsonOperation> onFinally)
		{
			JsonManager.Create(URL.Tweet, onSuccess, onFailure, onFinally, "deviceId", deviceId, "type", type).Start();
		}
	}
}
