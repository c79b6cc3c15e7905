using System;
using ObveZa.MonoBehaviour.WWW.Json;

namespace Cross
{
	/// <summary>
	/// Tells the game server that this device sent a LINE message; the reply (UtilityJsonObject) holds
	/// the device's send count for the type.
	/// </summary>
	public static class LineService
	{
		public static void SendMessage(string deviceId, int type, Action<JsonOperation> onSuccess, Action<JsonOperation> onFailure, Action<JsonOperation> onFinally)
		{
			JsonManager.Create(URL.LineSendMessage, onSuccess, onFailure, onFinally, "deviceId", deviceId, "type", type).Start();
		}
	}
}
