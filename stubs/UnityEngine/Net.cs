// Stand-in for the Unity engine (part of the plain stand-in in stubs/UnityEngine): WWW, WWWForm, AssetBundle, Caching (real HTTP through HttpClient).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		public Dictionary<string, string> headers
		{
			get
			{
				Dictionary<string, string> h = new Dictionary<string, string>();
				h["Content-Type"] = "application/x-www-form-urlencoded";
				return h;
			}
		}

		// application/x-www-form-urlencoded
		public byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, string> f in fields)
				{
					if (sb.Length > 0)
					{
						sb.Append('&');
					}
					sb.Append(WebUtility.UrlEncode(f.Key)).Append('=').Append(WebUtility.UrlEncode(f.Value ?? ""));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
	}

	// the request runs in the background; isDone turns true when the whole answer is in
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();

		readonly object gate = new object();
		readonly string mUrl;
		bool mDone;
		byte[] mBytes = new byte[0];
		string mError;
		Dictionary<string, string> mHeaders = new Dictionary<string, string>();
		AssetBundle mBundle;
		string cacheKey;
		int cacheVersion;

		public WWW(string url) : this(url, null, null)
		{
		}

		public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
		{
		}

		public WWW(string url, byte[] postData) : this(url, postData, null)
		{
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			mUrl = url;
			Task.Run(() => Fetch(postData, headers));
		}

		async Task Fetch(byte[] postData, Dictionary<string, string> headers)
		{
			byte[] body = new byte[0];
			string error = null;
			Dictionary<string, string> responseHeaders = new Dictionary<string, string>();
			try
			{
				HttpRequestMessage req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, mUrl);
				if (postData != null)
				{
					req.Content = new ByteArrayContent(postData);
					req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				}
				if (headers != null)
				{
					foreach (KeyValuePair<string, string> h in headers)
					{
						if (req.Content != null && h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
						{
							req.Content.Headers.Remove("Content-Type");
							req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
						else
						{
							req.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
					}
				}
				using (HttpResponseMessage res = await client.SendAsync(req).ConfigureAwait(false))
				{
					body = await res.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					responseHeaders["STATUS"] = "HTTP/1.1 " + (int)res.StatusCode + " " + res.ReasonPhrase;
					foreach (KeyValuePair<string, IEnumerable<string>> h in res.Headers)
					{
						responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					}
					foreach (KeyValuePair<string, IEnumerable<string>> h in res.Content.Headers)
					{
						responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					}
					if (!res.IsSuccessStatusCode)
					{
						error = (int)res.StatusCode + " " + res.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				error = e is TaskCanceledException ? "Request timeout" : (e.InnerException ?? e).Message;
			}
			lock (gate)
			{
				mBytes = body;
				mError = error;
				mHeaders = responseHeaders;
				if (error == null && cacheKey != null)
				{
					lock (Caching.cached)
					{
						Caching.cached[cacheKey] = cacheVersion;
					}
				}
				mDone = true;
			}
		}

		public string url { get { return mUrl; } }

		public bool isDone
		{
			get { lock (gate) { return mDone; } }
		}

		public float progress
		{
			get { return isDone ? 1f : 0f; }
		}

		public string error
		{
			get { lock (gate) { return mError; } }
		}

		public byte[] bytes
		{
			get { lock (gate) { return mBytes; } }
		}

		public string text
		{
			get
			{
				string s = Encoding.UTF8.GetString(bytes);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}

		public Dictionary<string, string> responseHeaders
		{
			get { lock (gate) { return mHeaders; } }
		}

		public AssetBundle assetBundle
		{
			get
			{
				lock (gate)
				{
					if (!mDone || mError != null)
					{
						return null;
					}
					if ((object)mBundle == null)
					{
						mBundle = new AssetBundle();
						mBundle.name = mUrl.Substring(mUrl.LastIndexOf('/') + 1);
					}
					return mBundle;
				}
			}
		}

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			WWW w = new WWW(url, null, null, url, version);
			return w;
		}

		WWW(string url, byte[] postData, Dictionary<string, string> headers, string cacheKey, int version)
		{
			mUrl = url;
			this.cacheKey = cacheKey;
			cacheVersion = version;
			Task.Run(() => Fetch(postData, headers));
		}

		public static string EscapeURL(string s)
		{
			return WebUtility.UrlEncode(s);
		}

		public static string UnEscapeURL(string s)
		{
			return WebUtility.UrlDecode(s);
		}

		public void Dispose()
		{
		}
	}

	// a downloaded bundle: the stand-in cannot read Unity's format, so its assets are blank placeholders by name
	public class AssetBundle : Object
	{
		readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		bool unloaded;

		public Object LoadAsset(string name, Type type)
		{
			if (unloaded)
			{
				return null;
			}
			string key = type.FullName + ":" + name;
			Object o;
			if (!loaded.TryGetValue(key, out o))
			{
				o = Resources.Placeholder(type == typeof(Object) ? typeof(GameObject) : type, name);
				loaded[key] = o;
			}
			return o;
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return (T)LoadAsset(name, typeof(T));
		}

		public string[] GetAllAssetNames()
		{
			return new string[0];
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			unloaded = true;
			if (unloadAllLoadedObjects)
			{
				foreach (Object o in loaded.Values)
				{
					o.isDestroyed = true;
				}
			}
			loaded.Clear();
		}
	}

	public static class Caching
	{
		internal static readonly Dictionary<string, int> cached = new Dictionary<string, int>();

		public static bool IsVersionCached(string url, int version)
		{
			lock (cached)
			{
				int v;
				return cached.TryGetValue(url, out v) && v == version;
			}
		}

		public static bool CleanCache()
		{
			lock (cached)
			{
				cached.Clear();
			}
			return true;
		}

		internal static void Clear()
		{
			CleanCache();
		}
	}
}
