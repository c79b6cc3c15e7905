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

		// application/x-www-form-urlencoded
		internal byte[] data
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

	// the request runs in the background; isDone turns true when the whole answer (or the failure) is in
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();

		readonly object gate = new object();
		readonly string url;
		readonly string cacheKey;
		readonly int cacheVersion;
		bool mDone;
		// the frame in which the answer was first seen: like Unity, a frame sees it from the next one on, so that
		// isDone and progress agree within a frame
		int doneFrame = -1;
		byte[] mBytes = new byte[0];
		string mError;
		AssetBundle mBundle;

		// a POST of the form's fields
		public WWW(string url, WWWForm form) : this(url, form.data, null, 0)
		{
		}

		WWW(string url, byte[] postData, string cacheKey, int cacheVersion)
		{
			this.url = url;
			this.cacheKey = cacheKey;
			this.cacheVersion = cacheVersion;
			Task.Run(() => Fetch(postData));
		}

		// a GET; once done without error the url counts as cached at that version, and is then read from the
		// cache without a download
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			if (Caching.IsVersionCached(url, version))
			{
				return new WWW(url);
			}
			return new WWW(url, null, url, version);
		}

		// done at once from the cache
		WWW(string url)
		{
			this.url = url;
			mDone = true;
		}

		async Task Fetch(byte[] postData)
		{
			byte[] body = new byte[0];
			string error = null;
			try
			{
				HttpRequestMessage req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
				if (postData != null)
				{
					req.Content = new ByteArrayContent(postData);
					req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				}
				using (HttpResponseMessage res = await client.SendAsync(req).ConfigureAwait(false))
				{
					body = await res.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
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
			if (error == null && cacheKey != null)
			{
				lock (Caching.cached)
				{
					Caching.cached[cacheKey] = cacheVersion;
				}
			}
			lock (gate)
			{
				mBytes = body;
				mError = error;
				mDone = true;
			}
		}

		public bool isDone
		{
			get
			{
				lock (gate)
				{
					if (mDone && doneFrame < 0)
					{
						doneFrame = Time.frameCount;
					}
					return mDone && doneFrame < Time.frameCount;
				}
			}
		}

		public float progress
		{
			get { return isDone ? 1f : 0f; }
		}

		public string error
		{
			get { lock (gate) { return mError; } }
		}

		public string text
		{
			get
			{
				byte[] b;
				lock (gate)
				{
					b = mBytes;
				}
				string s = Encoding.UTF8.GetString(b);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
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
						mBundle.name = url.Substring(url.LastIndexOf('/') + 1);
					}
					return mBundle;
				}
			}
		}

		// the answer is already read in full: nothing to release
		public void Dispose()
		{
		}
	}

	// a downloaded bundle: the stand-in cannot read Unity's format, so it lists one asset named after the bundle and gives blank placeholders by name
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

		// one asset, named after the bundle
		public string[] GetAllAssetNames()
		{
			return new string[] { name };
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			unloaded = true;
			if (unloadAllLoadedObjects)
			{
				foreach (Object o in loaded.Values)
				{
					if ((object)o != null)
					{
						o.isDestroyed = true;
					}
				}
			}
			loaded.Clear();
		}
	}

	// which urls LoadFromCacheOrDownload fetched, at which version (in memory)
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
	}
}
