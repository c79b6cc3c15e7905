// Stand-in for the Unity engine (part of the plain stand-in in stubs/UnityEngine): Resources, TextAsset, PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] mBytes = new byte[0];

		public TextAsset()
		{
		}

		public TextAsset(string text)
		{
			mBytes = Encoding.UTF8.GetBytes(text);
		}

		internal TextAsset(byte[] bytes)
		{
			mBytes = bytes;
		}

		public byte[] bytes { get { return mBytes; } }

		public string text
		{
			get
			{
				string s = Encoding.UTF8.GetString(mBytes);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}

		public override string ToString()
		{
			return text;
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		internal static void Clear()
		{
			cache.Clear();
		}

		static string Root
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		// the file for a path given without extension, or null
		static string FindFile(string path)
		{
			string full = Path.Combine(Root, path.Replace('/', Path.DirectorySeparatorChar));
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir))
			{
				return null;
			}
			string file = Path.GetFileName(full);
			foreach (string f in Directory.GetFiles(dir))
			{
				string n = Path.GetFileName(f);
				if (n == file || (Path.GetFileNameWithoutExtension(n) == file && !n.EndsWith(".meta")))
				{
					return f;
				}
			}
			return null;
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		// a text file becomes a TextAsset; art the game has no data for is a blank placeholder of the asked type named after the path
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.FullName + ":" + path;
			Object found;
			if (cache.TryGetValue(key, out found) && found)
			{
				return found;
			}
			string file = FindFile(path);
			Object result;
			if (file != null && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
			{
				result = new TextAsset(File.ReadAllBytes(file));
				result.name = Path.GetFileNameWithoutExtension(file);
			}
			else
			{
				result = Placeholder(systemTypeInstance == typeof(Object) ? typeof(GameObject) : systemTypeInstance, path);
			}
			cache[key] = result;
			return result;
		}

		internal static Object Placeholder(Type type, string path)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(TextAsset))
			{
				return null;
			}
			if (type == typeof(GameObject))
			{
				return new GameObject(name, true);
			}
			if (typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = new GameObject(name, true);
				Component c = go.AttachNew(type);
				Serialization.FillDefaults(c);
				return c;
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type))
			{
				Object so = ScriptableObject.CreateInstance(type);
				so.name = name;
				return so;
			}
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.mDone = true;
			return op;
		}

		// includes inactive objects; the array's runtime type is type[]
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			List<Object> found = Engine.FindAll(type, true);
			Array a = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
			{
				a.SetValue(found[i], i);
			}
			return (Object[])a;
		}

		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			return (T[])FindObjectsOfTypeAll(typeof(T));
		}
	}

	// kept in a file under Application.persistentDataPath, written on every change
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					Reload();
				}
				return values;
			}
		}

		internal static void Reload()
		{
			values = new Dictionary<string, object>();
			string file = FilePath;
			if (!File.Exists(file))
			{
				return;
			}
			foreach (string line in File.ReadAllLines(file))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3)
				{
					continue;
				}
				string key = Unescape(parts[1]);
				switch (parts[0])
				{
					case "i":
						values[key] = int.Parse(parts[2], CultureInfo.InvariantCulture);
						break;
					case "f":
						values[key] = float.Parse(parts[2], CultureInfo.InvariantCulture);
						break;
					default:
						values[key] = Unescape(parts[2]);
						break;
				}
			}
		}

		static string Escape(string s)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(s));
		}

		static string Unescape(string s)
		{
			return Encoding.UTF8.GetString(Convert.FromBase64String(s));
		}

		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in Values)
			{
				if (pair.Value is int)
				{
					sb.Append("i\t").Append(Escape(pair.Key)).Append('\t').Append(((int)pair.Value).ToString(CultureInfo.InvariantCulture));
				}
				else if (pair.Value is float)
				{
					sb.Append("f\t").Append(Escape(pair.Key)).Append('\t').Append(((float)pair.Value).ToString("R", CultureInfo.InvariantCulture));
				}
				else
				{
					sb.Append("s\t").Append(Escape(pair.Key)).Append('\t').Append(Escape((string)pair.Value));
				}
				sb.Append('\n');
			}
			File.WriteAllText(FilePath, sb.ToString());
		}

		static void Set(string key, object value)
		{
			Values[key] = value;
			Save();
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static float GetFloat(string key) { return GetFloat(key, 0f); }

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static string GetString(string key) { return GetString(key, ""); }

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			if (Values.Remove(key))
			{
				Save();
			}
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}
	}
}
