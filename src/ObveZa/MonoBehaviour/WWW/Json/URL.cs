using System;

namespace ObveZa.MonoBehaviour.WWW.Json
{
	/// <summary>
	/// Address of each game server endpoint, built from the setting GAME_SERVER_URL (environment
	/// variable), else http://127.0.0.1:8765/. Read at each use, so a changed setting takes effect at once.
	/// </summary>
	public static class URL
	{
		const string DefaultServerUrl = "http://127.0.0.1:8765/";

		static string Address(string endpoint)
		{
			string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			// An empty variable counts as unset.
			if (string.IsNullOrEmpty(server))
			{
				server = DefaultServerUrl;
			}
			if (!server.EndsWith("/"))
			{
				server += "/";
			}
			return server + endpoint;
		}

		// ログ
		public static string InsertUserItems { get { return Address("InsertUserItems"); } }
		public static string InsertUserAction { get { return Address("InsertUserAction"); } }
		public static string InsertUserAction_2 { get { return Address("InsertUserAction_2"); } }

		// ログインボーナス・セール・ホイールゲーム
		public static string UtilFlags { get { return Address("UtilFlags"); } }
		public static string LoadMstSale { get { return Address("LoadMstSale"); } }
		public static string LoadWheelGameList { get { return Address("LoadWheelGameList"); } }

		// 招待
		public static string LoadInviteRewardList { get { return Address("LoadInviteRewardList"); } }
		public static string SubmitInviteCode { get { return Address("SubmitInviteCode"); } }

		// ポスト
		public static string InsertRequest { get { return Address("InsertRequest"); } }
		public static string GetRequestList { get { return Address("GetRequestList"); } }
		public static string ExecuteRequest { get { return Address("ExecuteRequest"); } }
		public static string CheckPost { get { return Address("CheckPost"); } }
		public static string CheckRequest { get { return Address("CheckRequest"); } }
		public static string CheckLetter { get { return Address("CheckLetter"); } }
		public static string SetIconId { get { return Address("SetIconId"); } }

		// Cross のサービス（シェア数・引き継ぎ・課金）
		public static string Tweet { get { return Address("Tweet"); } }
		public static string LineSendMessage { get { return Address("LineSendMessage"); } }
		public static string DeviceLoadChangeCode { get { return Address("DeviceLoadChangeCode"); } }
		public static string DeviceExecuteDeviceChange { get { return Address("DeviceExecuteDeviceChange"); } }
		public static string Purchase { get { return Address("Purchase"); } }

		// ユーザー登録・セーブデータ
		public static string SaveUserStatus { get { return Address("SaveUserStatus"); } }
		public static string LoadUserStatus { get { return Address("LoadUserStatus"); } }

		// アセットバンドル (the bundles are served from the same server)
		public static string AssetBundleBase { get { return Address(""); } }
	}
}
