// Plain stand-in for the game's web server: HTTP on 127.0.0.1, one handler per endpoint that the
// game calls, state kept in memory per device_id. Answers are computed from what the request sends
// and what was stored before, in the shapes the game's reply classes read.
//
// Use: var server = GameServer.Server.Start(); then set GAME_SERVER_URL to server.Url; server.Stop().
// Requests: POST (form, url-encoded or multipart) or GET (query string); the reply is JSON.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace GameServer
{
	public class Server
	{
		// ---- settings a test may change ----

		// the server's clock (login bonus days, sale times, change code expiry)
		public Func<DateTime> Clock = () => DateTime.Now;
		// what a filled post office request pays the helper (in the thank-you letter)
		public int RequestRewardCoin = 100;
		public int RequestRewardDiamond = 0;
		// the sale list (made at the first LoadMstSale unless a test sets it)
		public List<Sale> Sales;
		// asset-bundle files served at any address holding "/AssetBundles/" (path after it -> bytes)
		public Dictionary<string, byte[]> AssetFiles = new Dictionary<string, byte[]>();

		// ---- state, read-only for tests ----

		public IReadOnlyDictionary<string, Device> Devices { get { return devices; } }
		// the post office board: every request inserted (helperDeviceId set once filled)
		public IReadOnlyList<PostItem> Requests { get { return requests; } }
		// every call received: endpoint name and the fields sent
		public IReadOnlyList<KeyValuePair<string, Dictionary<string, string>>> Calls { get { lock (sync) { return calls.ToList(); } } }

		public string Url { get; private set; }

		// how long an issued change code stays good
		static readonly TimeSpan ChangeCodeLifetime = TimeSpan.FromDays(7);
		// UtilFlags' roulette_haba_type (1 = equal percentages shown)
		const int RouletteHabaType = 1;
		// the server's own lists
		readonly List<InviteReward> InviteRewards;
		readonly List<WheelGameRow> WheelGames;

		readonly object sync = new object();
		readonly Dictionary<string, Device> devices = new Dictionary<string, Device>();
		readonly List<PostItem> requests = new List<PostItem>();
		readonly List<KeyValuePair<string, Dictionary<string, string>>> calls = new List<KeyValuePair<string, Dictionary<string, string>>>();
		readonly Dictionary<string, Func<Dictionary<string, string>, object>> handlers;
		readonly Random random = new Random(1);
		readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { IncludeFields = true };
		HttpListener listener;
		int nextUserId = 1;
		int nextRequestId = 1;

		public Server()
		{
			handlers = new Dictionary<string, Func<Dictionary<string, string>, object>>
			{
				{ "UtilFlags", UtilFlags },
				{ "LoadMstSale", LoadMstSale },
				{ "LoadInviteRewardList", LoadInviteRewardList },
				{ "SubmitInviteCode", SubmitInviteCode },
				{ "LoadWheelGameList", LoadWheelGameList },
				{ "InsertUserItems", InsertUserItems },
				{ "InsertUserAction", InsertUserAction },
				{ "InsertUserAction_2", InsertUserAction2 },
				{ "InsertRequest", InsertRequest },
				{ "GetRequestList", GetRequestList },
				{ "ExecuteRequest", ExecuteRequest },
				{ "CheckPost", CheckPost },
				{ "CheckRequest", CheckRequest },
				{ "CheckLetter", CheckLetter },
				{ "SetIconId", SetIconId },
				{ "Tweet", Tweet },
				{ "LineSendMessage", LineSendMessage },
				{ "SaveUserStatus", SaveUserStatus },
				{ "LoadUserStatus", LoadUserStatus },
				{ "DeviceLoadChangeCode", DeviceLoadChangeCode },
				{ "DeviceExecuteDeviceChange", DeviceExecuteDeviceChange },
				{ "Purchase", Purchase },
			};

			InviteRewards = new List<InviteReward>
			{
				new InviteReward { id = 1, invite_needed_num = 1, present_cat_id = 21, present_id = 0, present_volume = 10, description = "ダイヤ10個", description_en = "10 Diamonds" },
				new InviteReward { id = 2, invite_needed_num = 3, present_cat_id = 21, present_id = 0, present_volume = 30, description = "ダイヤ30個", description_en = "30 Diamonds" },
				new InviteReward { id = 3, invite_needed_num = 5, present_cat_id = 1, present_id = 0, present_volume = 10000, description = "コイン10000枚", description_en = "10000 Coins" },
			};
			// data: '_'-separated values by position (4th TargetNum, 5th BallNum; empty keeps the game's own)
			WheelGames = new List<WheelGameRow>
			{
				new WheelGameRow { id = 1, category = 1, data = "___3_6", time = "" },
				new WheelGameRow { id = 2, category = 2, data = "___4_5", time = "" },
				new WheelGameRow { id = 3, category = 3, data = "___5_4", time = "" },
			};
		}

		// the sale list served when no test set Sales: end times counted from the first request
		List<Sale> DefaultSales()
		{
			DateTime now = Now();
			return new List<Sale>
			{
				// first-purchase sale in the town: 24 h countdown per user, opens once by itself
				new Sale { id = 1, scene = 1, conditions_1 = 6, conditions_1_num = 0, conditions_2 = 0, conditions_2_num = 0, before = 100, after = 50, sales_img = 1, sale_time = 86400, end_time = now.AddDays(30), forcing = 1, item_info = "1_0_5000,11_0_3,12_0_3" },
				// stage sale for players who logged in 3 days or more, until its end time
				new Sale { id = 2, scene = 2, conditions_1 = 2, conditions_1_num = 3, conditions_2 = 0, conditions_2_num = 0, before = 50, after = 30, sales_img = 2, sale_time = 0, end_time = now.AddDays(7), forcing = 0, item_info = "5_0_5,3_0_1" },
			};
		}

		// Starts a server on 127.0.0.1; port 0 takes a free port.
		public static Server Start(int port = 0)
		{
			Server server = new Server();
			server.Listen(port);
			return server;
		}

		public void Stop()
		{
			HttpListener l = listener;
			listener = null;
			if (l != null)
			{
				l.Close();
			}
		}

		// Gives the device its account (user id, invite id) as the server does on first contact.
		public Device RegisterDevice(string deviceId)
		{
			lock (sync)
			{
				return Dev(deviceId);
			}
		}

		void Listen(int port)
		{
			for (int attempt = 0; ; attempt++)
			{
				int p = port;
				if (p == 0)
				{
					TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
					probe.Start();
					p = ((IPEndPoint)probe.LocalEndpoint).Port;
					probe.Stop();
				}
				HttpListener l = new HttpListener();
				l.Prefixes.Add("http://127.0.0.1:" + p + "/");
				try
				{
					l.Start();
				}
				catch (HttpListenerException)
				{
					l.Close();
					if (port != 0 || attempt >= 10)
					{
						throw;
					}
					continue;
				}
				listener = l;
				Url = "http://127.0.0.1:" + p + "/";
				break;
			}
			HttpListener running = listener;
			Task.Run(() => Loop(running));
		}

		async Task Loop(HttpListener l)
		{
			while (l.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = await l.GetContextAsync();
				}
				catch (Exception)
				{
					return;
				}
				try
				{
					Handle(context);
				}
				catch (Exception)
				{
					// the client sees a dropped request
				}
			}
		}

		void Handle(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			HttpListenerResponse response = context.Response;
			string path = Uri.UnescapeDataString(request.Url.AbsolutePath).Trim('/');
			byte[] body;
			int status = 200;
			string contentType = "application/json; charset=utf-8";

			int bundleAt = ("/" + path).IndexOf("/AssetBundles/", StringComparison.Ordinal);
			if (bundleAt >= 0)
			{
				body = AssetFile(path.Substring(bundleAt + "AssetBundles/".Length));
				contentType = "application/octet-stream";
				if (body == null)
				{
					status = 404;
					body = new byte[0];
				}
			}
			else
			{
				string name = path.Contains('/') ? path.Substring(path.LastIndexOf('/') + 1) : path;
				Dictionary<string, string> fields = ReadFields(request);
				Func<Dictionary<string, string>, object> handler;
				if (handlers.TryGetValue(name, out handler))
				{
					string json;
					lock (sync)
					{
						calls.Add(new KeyValuePair<string, Dictionary<string, string>>(name, fields));
						json = JsonSerializer.Serialize(handler(fields), jsonOptions);
					}
					body = Encoding.UTF8.GetBytes(json);
				}
				else
				{
					status = 404;
					body = Encoding.UTF8.GetBytes("{\"error\":\"unknown endpoint\"}");
				}
			}
			response.StatusCode = status;
			response.ContentType = contentType;
			response.ContentLength64 = body.Length;
			response.OutputStream.Write(body, 0, body.Length);
			response.OutputStream.Close();
		}

		byte[] AssetFile(string name)
		{
			lock (sync)
			{
				byte[] bytes;
				AssetFiles.TryGetValue(name, out bytes);
				return bytes;
			}
		}

		// ---- request fields: query string, then url-encoded or multipart body ----

		static Dictionary<string, string> ReadFields(HttpListenerRequest request)
		{
			Dictionary<string, string> fields = new Dictionary<string, string>();
			ParseUrlEncoded(request.Url.Query.TrimStart('?'), fields);
			if (!request.HasEntityBody)
			{
				return fields;
			}
			byte[] data;
			using (MemoryStream memory = new MemoryStream())
			{
				request.InputStream.CopyTo(memory);
				data = memory.ToArray();
			}
			string type = request.ContentType ?? "";
			if (type.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
			{
				ParseMultipart(data, type, fields);
			}
			else
			{
				ParseUrlEncoded(Encoding.UTF8.GetString(data), fields);
			}
			return fields;
		}

		static void ParseUrlEncoded(string text, Dictionary<string, string> fields)
		{
			if (string.IsNullOrEmpty(text))
			{
				return;
			}
			foreach (string pair in text.Split('&'))
			{
				if (pair.Length == 0)
				{
					continue;
				}
				int eq = pair.IndexOf('=');
				string key = eq < 0 ? pair : pair.Substring(0, eq);
				string value = eq < 0 ? "" : pair.Substring(eq + 1);
				fields[WebUtility.UrlDecode(key)] = WebUtility.UrlDecode(value);
			}
		}

		static void ParseMultipart(byte[] data, string contentType, Dictionary<string, string> fields)
		{
			int at = contentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
			if (at < 0)
			{
				return;
			}
			string boundary = contentType.Substring(at + "boundary=".Length).Split(';')[0].Trim().Trim('"');
			string text = Encoding.UTF8.GetString(data);
			foreach (string part in text.Split(new[] { "--" + boundary }, StringSplitOptions.None))
			{
				int headerEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
				if (headerEnd < 0)
				{
					continue;
				}
				string headers = part.Substring(0, headerEnd);
				int nameAt = headers.IndexOf("name=", StringComparison.OrdinalIgnoreCase);
				if (nameAt < 0)
				{
					continue;
				}
				nameAt += "name=".Length;
				string name = headers.Substring(nameAt).Split(';', '\r', '\n')[0].Trim().Trim('"');
				string value = part.Substring(headerEnd + 4);
				if (value.EndsWith("\r\n", StringComparison.Ordinal))
				{
					value = value.Substring(0, value.Length - 2);
				}
				fields[name] = value;
			}
		}

		// ---- helpers ----

		DateTime Now()
		{
			DateTime t = Clock();
			return new DateTime(t.Year, t.Month, t.Day, t.Hour, t.Minute, t.Second, DateTimeKind.Unspecified);
		}

		static string Get(Dictionary<string, string> f, string key)
		{
			string value;
			return f.TryGetValue(key, out value) && value != null ? value : "";
		}

		static int GetInt(Dictionary<string, string> f, string key)
		{
			int value;
			int.TryParse(Get(f, key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
			return value;
		}

		// the device's record, made (with its user id and invite id) on first contact
		Device Dev(string deviceId)
		{
			deviceId = deviceId ?? "";
			Device device;
			if (!devices.TryGetValue(deviceId, out device))
			{
				device = new Device();
				device.deviceId = deviceId;
				device.userId = (nextUserId++).ToString(CultureInfo.InvariantCulture);
				device.resisteredId = NewNumber(id => devices.Values.Any(d => d.resisteredId == id));
				device.insertTime = Now();
				devices[deviceId] = device;
			}
			return device;
		}

		// a fresh 9-digit number that taken() does not refuse
		string NewNumber(Func<string, bool> taken)
		{
			string number;
			do
			{
				number = random.Next(100000000, 1000000000).ToString(CultureInfo.InvariantCulture);
			}
			while (taken(number));
			return number;
		}

		static Dictionary<string, object> Row(PostItem item)
		{
			return new Dictionary<string, object>
			{
				{ "requestId", item.requestId },
				{ "mstId", item.mstId },
				{ "slotId", item.slotId },
				{ "diamond", item.diamond },
				{ "coin", item.coin },
				{ "userName", item.userName ?? "" },
				{ "iconId", item.iconId },
			};
		}

		static Dictionary<string, object> CheckList(IEnumerable<PostItem> request, IEnumerable<PostItem> letter, int result)
		{
			return new Dictionary<string, object>
			{
				{ "request", request.Select(Row).ToList() },
				{ "letter", letter.Select(Row).ToList() },
				{ "result", result },
			};
		}

		static Dictionary<string, string> Record(Dictionary<string, string> f)
		{
			return new Dictionary<string, string>(f);
		}

		// ---- handlers, one per endpoint ----

		// login bonus: due once a day per device; is_renzoku 1 when the last bonus was the day before
		object UtilFlags(Dictionary<string, string> f)
		{
			Device device = Dev(Get(f, "device_id"));
			DateTime today = Now().Date;
			int bonus = 0;
			int renzoku = 0;
			if (device.lastBonusDay != today)
			{
				bonus = 1;
				renzoku = device.lastBonusDay == today.AddDays(-1) ? 1 : 0;
				device.lastBonusDay = today;
			}
			return new Dictionary<string, object>
			{
				{ "bonus_flg", bonus },
				{ "is_renzoku", renzoku },
				{ "eof", true },
				{ "roulette_list", new List<object>() },
				{ "roulette_haba_type", RouletteHabaType },
			};
		}

		// the sale list, with the device's first-contact time and the server's time
		object LoadMstSale(Dictionary<string, string> f)
		{
			Device device = Dev(Get(f, "device_id"));
			return new Dictionary<string, object>
			{
				{ "mstSaleList", Sales ?? (Sales = DefaultSales()) },
				{ "insertTime", device.insertTime },
				{ "nowTime", Now() },
			};
		}

		// reward tiers and how many devices entered this device's invite code
		object LoadInviteRewardList(Dictionary<string, string> f)
		{
			Device device = Dev(Get(f, "device_id"));
			return new Dictionary<string, object>
			{
				{ "invite_num", device.inviteCount },
				{ "reward_list", InviteRewards },
			};
		}

		// error_code: 1 this device already entered a code, 2 no device has that code,
		// 3 the device's own code, 4 empty code; 0 accepted (counts for the inviter)
		object SubmitInviteCode(Dictionary<string, string> f)
		{
			Device device = Dev(Get(f, "device_id"));
			string code = Get(f, "invite_code").Trim();
			int error;
			if (device.invitedBy != null)
			{
				error = 1;
			}
			else if (code.Length == 0)
			{
				error = 4;
			}
			else if (code == device.resisteredId)
			{
				error = 3;
			}
			else
			{
				Device inviter = devices.Values.FirstOrDefault(d => d.resisteredId == code);
				if (inviter == null)
				{
					error = 2;
				}
				else
				{
					error = 0;
					device.invitedBy = code;
					inviter.inviteCount++;
				}
			}
			return new Dictionary<string, object> { { "error_code", error } };
		}

		object LoadWheelGameList(Dictionary<string, string> f)
		{
			Dev(Get(f, "device_id"));
			return new Dictionary<string, object> { { "wheel_game_list", WheelGames } };
		}

		object InsertUserItems(Dictionary<string, string> f)
		{
			Dev(Get(f, "device_id")).userItems.Add(Record(f));
			return new Dictionary<string, object>();
		}

		object InsertUserAction(Dictionary<string, string> f)
		{
			Dev(Get(f, "device_id")).userActions.Add(Record(f));
			return new Dictionary<string, object>();
		}

		object InsertUserAction2(Dictionary<string, string> f)
		{
			Dev(Get(f, "device_id")).userActions2.Add(Record(f));
			return new Dictionary<string, object>();
		}

		// post office: the device asks for an item in a slot (a new ask replaces its open ask there)
		object InsertRequest(Dictionary<string, string> f)
		{
			Device device = Dev(Get(f, "deviceId"));
			int slotId = GetInt(f, "slotId");
			requests.RemoveAll(r => r.deviceId == device.deviceId && r.slotId == slotId && r.helperDeviceId == null);
			PostItem item = new PostItem();
			item.requestId = nextRequestId++;
			item.deviceId = device.deviceId;
			item.mstId = GetInt(f, "mstId");
			item.slotId = slotId;
			item.coin = RequestRewardCoin;
			item.diamond = RequestRewardDiamond;
			requests.Add(item);
			return new Dictionary<string, object>();
		}

		// the open requests of other devices that this device can fill (its stock strings
		// "mstId_num,..." of fruit, vegetables and food hold the item), with the asker's name and icon
		object GetRequestList(Dictionary<string, string> f)
		{
			Device device = Dev(Get(f, "deviceId"));
			HashSet<int> owned = new HashSet<int>();
			foreach (string key in new[] { "fruit", "vegetables", "food" })
			{
				foreach (string entry in Get(f, key).Split(','))
				{
					string[] pair = entry.Split('_');
					int mstId;
					int num;
					if (pair.Length == 2 && int.TryParse(pair[0], out mstId) && int.TryParse(pair[1], out num) && num > 0)
					{
						owned.Add(mstId);
					}
				}
			}
			List<PostItem> open = new List<PostItem>();
			foreach (PostItem r in requests)
			{
				if (r.helperDeviceId != null || r.deviceId == device.deviceId || !owned.Contains(r.mstId))
				{
					continue;
				}
				Device asker = Dev(r.deviceId);
				r.userName = asker.userName;
				r.iconId = asker.iconId;
				open.Add(r);
			}
			return CheckList(open, new PostItem[0], 1);
		}

		// fills another device's request: the asker gets the item, the helper a thank-you letter;
		// result 1 done, 0 when the request is gone (filled, replaced, unknown or the device's own)
		object ExecuteRequest(Dictionary<string, string> f)
		{
			Device helper = Dev(Get(f, "deviceId"));
			int requestId = GetInt(f, "requestId");
			PostItem r = requests.FirstOrDefault(x => x.requestId == requestId);
			if (r == null || r.helperDeviceId != null || r.deviceId == helper.deviceId)
			{
				return CheckList(new PostItem[0], new PostItem[0], 0);
			}
			r.helperDeviceId = helper.deviceId;
			Device asker = Dev(r.deviceId);
			asker.deliveries.Add(new PostItem { requestId = r.requestId, mstId = r.mstId, slotId = r.slotId, userName = helper.userName, iconId = helper.iconId, deviceId = helper.deviceId });
			helper.letters.Add(new PostItem { requestId = r.requestId, mstId = r.mstId, slotId = r.slotId, coin = r.coin, diamond = r.diamond, userName = asker.userName, iconId = asker.iconId, deviceId = asker.deviceId });
			return CheckList(new PostItem[0], new PostItem[0], 1);
		}

		// what waits for the device: arrived items and letters (nothing is taken)
		object CheckPost(Dictionary<string, string> f)
		{
			Device device = Dev(Get(f, "deviceId"));
			return CheckList(device.deliveries, device.letters, 1);
		}

		// hands over the arrived items (the client grants them); letters stay waiting
		object CheckRequest(Dictionary<string, string> f)
		{
			Device device = Dev(Get(f, "deviceId"));
			object reply = CheckList(device.deliveries, device.letters, 1);
			device.deliveries.Clear();
			return reply;
		}

		// hands over the letters (the client credits them); arrived items stay waiting
		object CheckLetter(Dictionary<string, string> f)
		{
			Device device = Dev(Get(f, "deviceId"));
			object reply = CheckList(device.deliveries, device.letters, 1);
			device.letters.Clear();
			return reply;
		}

		object SetIconId(Dictionary<string, string> f)
		{
			Device device = Dev(Get(f, "deviceId"));
			device.iconId = GetInt(f, "iconId");
			return new Dictionary<string, object>();
		}

		// counts the device's posts per type
		object Tweet(Dictionary<string, string> f)
		{
			Device device = Dev(Get(f, "deviceId"));
			int type = GetInt(f, "type");
			int count;
			device.tweetCount.TryGetValue(type, out count);
			device.tweetCount[type] = ++count;
			return new Dictionary<string, object> { { "count", count } };
		}

		// counts the device's LINE sends per type
		object LineSendMessage(Dictionary<string, string> f)
		{
			Device device = Dev(Get(f, "deviceId"));
			int type = GetInt(f, "type");
			int count;
			device.lineCount.TryGetValue(type, out count);
			device.lineCount[type] = ++count;
			return new Dictionary<string, object> { { "count", count } };
		}

		// stores the device's save (save_data) and the player's name (user_name)
		object SaveUserStatus(Dictionary<string, string> f)
		{
			Device device = Dev(Get(f, "device_id"));
			device.saveData = Get(f, "save_data");
			device.userName = Get(f, "user_name");
			return new Dictionary<string, object>
			{
				{ "user_id", device.userId },
				{ "resisteredId", device.resisteredId },
			};
		}

		// gives back the device's stored save (after a device change, the save handed over)
		object LoadUserStatus(Dictionary<string, string> f)
		{
			Device device = Dev(Get(f, "device_id"));
			return new Dictionary<string, object>
			{
				{ "save_data", device.saveData ?? "" },
				{ "user_id", device.userId },
				{ "resisteredId", device.resisteredId },
			};
		}

		// issues a change code with an expiry for a device whose save is stored (else empty strings)
		object DeviceLoadChangeCode(Dictionary<string, string> f)
		{
			Device device = Dev(Get(f, "deviceId"));
			string code = "";
			string expiration = "";
			if (device.saveData != null)
			{
				device.changeCode = NewNumber(c => devices.Values.Any(d => d.changeCode == c));
				device.changeCodeExpiration = Now() + ChangeCodeLifetime;
				code = device.changeCode;
				expiration = device.changeCodeExpiration.ToString("yyyy/MM/dd HH:mm", CultureInfo.InvariantCulture);
			}
			return new Dictionary<string, object>
			{
				{ "newDeviceChangeCode", code },
				{ "expirationDatetime", expiration },
				{ "eof", true },
			};
		}

		// hands the old device's account and save to the calling device on a good invite id + change
		// code; errorCode 2 wrong pair, 3 expired code
		object DeviceExecuteDeviceChange(Dictionary<string, string> f)
		{
			string deviceId = Get(f, "deviceId");
			string invitationCode = Get(f, "invitationCode").Trim();
			string changeCode = Get(f, "changeCode").Trim();
			Device old = devices.Values.FirstOrDefault(d => d.resisteredId == invitationCode && d.changeCode != null && d.changeCode == changeCode);
			int error = 0;
			if (old == null)
			{
				error = 2;
			}
			else if (Now() > old.changeCodeExpiration)
			{
				error = 3;
			}
			else
			{
				old.changeCode = null;
				if (old.deviceId != deviceId)
				{
					// the account moves to the new device; the old device starts afresh when it comes back
					devices.Remove(old.deviceId);
					foreach (PostItem r in requests)
					{
						if (r.deviceId == old.deviceId)
						{
							r.deviceId = deviceId;
						}
						if (r.helperDeviceId == old.deviceId)
						{
							r.helperDeviceId = deviceId;
						}
					}
					old.deviceId = deviceId;
					devices[deviceId] = old;
				}
			}
			return new Dictionary<string, object>
			{
				{ "isComplete", error == 0 },
				{ "errorCode", error },
				{ "eof", true },
			};
		}

		// records a store purchase the billing layer reports (product, order, counts, yen)
		object Purchase(Dictionary<string, string> f)
		{
			Device device = Dev(Get(f, "device_id"));
			device.purchases.Add(Record(f));
			return new Dictionary<string, object>();
		}
	}
}
