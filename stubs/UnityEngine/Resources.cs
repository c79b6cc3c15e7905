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

		internal TextAsset(byte[] bytes)
		{
			mBytes = bytes;
		}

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

	// files under the output folder's Resources/ (src/Resources is copied there)
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		internal static void Clear()
		{
			cache.Clear();
		}

		// the file for a path given without extension, or null
		static string FindFile(string path)
		{
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar));
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir))
			{
				return null;
			}
			string file = Path.GetFileName(full);
			foreach (string f in Directory.GetFiles(dir))
			{
				string n = Path.GetFileName(f);
				if (n == file || Path.GetFileNameWithoutExtension(n) == file)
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

		// a file becomes a TextAsset (any extension: .txt, .sql, .json ...); art the game has no data for is a blank
		// placeholder of the asked type named after the path (a prefab when no type is asked); a missing text is null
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
				Component c = new GameObject(name, true).AttachNew(type);
				Serialization.FillDefaults(c);
				return c;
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
	}

	// kept in the file PlayerPrefs.txt under Application.persistentDataPath, written on every change and by Save;
	// Host.Reset reads it again
	public static class PlayerPrefs
	{
		static Dictionary<string, int> values;

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
		}

		static Dictionary<string, int> Values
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

		// lines of "key<TAB>value", the key in base64
		internal static void Reload()
		{
			values = new Dictionary<string, int>();
			string file = FilePath;
			if (!File.Exists(file))
			{
				return;
			}
			foreach (string line in File.ReadAllLines(file))
			{
				string[] parts = line.Split('\t');
				if (parts.Length == 2)
				{
					values[Encoding.UTF8.GetString(Convert.FromBase64String(parts[0]))] = int.Parse(parts[1], CultureInfo.InvariantCulture);
				}
			}
		}

		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, int> pair in Values)
			{
				sb.Append(Convert.ToBase64String(Encoding.UTF8.GetBytes(pair.Key))).Append('\t').Append(pair.Value.ToString(CultureInfo.InvariantCulture)).Append('\n');
			}
			File.WriteAllText(FilePath, sb.ToString());
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			Save();
		}

		public static int GetInt(string key, int defaultValue)
		{
			int v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}
	}
}
