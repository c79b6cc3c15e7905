using System;
using ObveZa.MonoBehaviour.WWW.Json;

namespace Cross
{
	/// <summary>
	/// Device change (引き継ぎ) requests to the game server.
	/// </summary>
	public static class Service
	{
		/// <summary>
		/// Asks for a change code (and its expiry) for this device's saved data.
		/// </summary>
		public static void DeviceLoadChangeCode(Action<ObveZa.MonoBehaviour.WWW.Json.JsonOperation> onSuccess, Action<ObveZa.MonoBehaviour.WWW.Json.JsonOperation> onFailure, Action<ObveZa.MonoBehaviour.WWW.Json.JsonOperation> onFinally, string deviceId)
		{
			ObveZa.MonoBehaviour.WWW.Json.JsonManager.Create(URL.DeviceLoadChangeCode, onSuccess, onFailure, onFinally,
				"deviceId", deviceId).Start();
		}

		/// <summary>
		/// Takes over the data of the device that issued changeCode, named by its invitation code.
		/// </summary>
		public static void DeviceExecuteDeviceChange(Action<ObveZa.MonoBehaviour.WWW.Json.JsonOperation> onSuccess, Action<ObveZa.MonoBehaviour.WWW.Json.JsonOperation> onFailure, Action<ObveZa.MonoBehaviour.WWW.Json.JsonOperation> onFinally, string deviceId, string invitationCode, string changeCode)
		{
			ObveZa.MonoBehaviour.WWW.Json.JsonManager.Create(URL.DeviceExecuteDeviceChange, onSuccess, onFailure, onFinally,
				"deviceId", deviceId, "invitationCode", invitationCode, "changeCode", changeCode).Start();
		}
	}
}
