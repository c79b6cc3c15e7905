// Plain stand-in for the game's web server: what it keeps for one device (one device_id).
using System;
using System.Collections.Generic;

namespace GameServer
{
	public class Device
	{
		public string deviceId;
		// account ids the server issues when it first sees the device
		public string userId;
		public string resisteredId;
		public DateTime insertTime;

		// login bonus: the day the last bonus was given
		public DateTime? lastBonusDay;

		// post office
		public int iconId = 1;
		public List<PostItem> deliveries = new List<PostItem>();
		public List<PostItem> letters = new List<PostItem>();

		// invite codes
		public string invitedBy;
		public int inviteCount;

		// share counts per type
		public Dictionary<int, int> tweetCount = new Dictionary<int, int>();
		public Dictionary<int, int> lineCount = new Dictionary<int, int>();

		// logs (every field the request sent)
		public List<Dictionary<string, string>> userItems = new List<Dictionary<string, string>>();
		public List<Dictionary<string, string>> userActions = new List<Dictionary<string, string>>();
		public List<Dictionary<string, string>> userActions2 = new List<Dictionary<string, string>>();
		public List<Dictionary<string, string>> purchases = new List<Dictionary<string, string>>();

		// the device's save (SaveUserStatus) and its change code
		public string saveData;
		public string userName = "";
		public string changeCode;
		public DateTime changeCodeExpiration;
	}
}
