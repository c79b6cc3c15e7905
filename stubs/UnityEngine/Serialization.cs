// Stand-in for the Unity engine (part of the plain stand-in in stubs/UnityEngine): serialized fields (defaults and Instantiate's deep copy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

// the flags [NonSerialized] and [Serializable] set are what Unity reads
#pragma warning disable SYSLIB0050

namespace UnityEngine
{
	internal static class Serialization
	{
		/// <summary>
		/// Copying and default-filling stop at this nesting depth in this stub, while Unity's
		/// serializer allows ten levels before it warns.
		/// </summary>
		const int MaxDepth = 7;

		// public or [SerializeField], not static, const, readonly or [NonSerialized]; from the type up to (excluding) the engine's base classes
		internal static List<FieldInfo> SerializedFields(Type type)
		{
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0)
					{
						continue;
					}
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
					{
						list.Add(f);
					}
				}
			}
			return list;
		}

		internal static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && t.Assembly != typeof(object).Assembly;
		}

		static bool IsList(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		static object NewInstance(Type t)
		{
			try
			{
				return Activator.CreateInstance(t, true);
			}
			catch (MissingMethodException)
			{
				return RuntimeHelpers.GetUninitializedObject(t);
			}
		}

		// what Unity's serializer leaves in a new script: "" for strings, empty lists and arrays, [Serializable] objects
		internal static void FillDefaults(object target)
		{
			if (target.GetType().Assembly == typeof(Object).Assembly)
			{
				return;
			}
			FillDefaults(target, 0);
		}

		static void FillDefaults(object target, int depth)
		{
			if (depth > MaxDepth)
			{
				return;
			}
			foreach (FieldInfo f in SerializedFields(target.GetType()))
			{
				if (f.GetValue(target) != null)
				{
					continue;
				}
				object v = DefaultFor(f.FieldType, depth);
				if (v != null)
				{
					f.SetValue(target, v);
				}
			}
		}

		static object DefaultFor(Type t, int depth)
		{
			if (t == typeof(string))
			{
				return "";
			}
			if (t.IsArray && t.GetArrayRank() == 1)
			{
				return Array.CreateInstance(t.GetElementType(), 0);
			}
			if (IsList(t))
			{
				return Activator.CreateInstance(t);
			}
			if (IsSerializableClass(t) && depth < MaxDepth)
			{
				object o = NewInstance(t);
				FillDefaults(o, depth + 1);
				return o;
			}
			return null;
		}

		// copies the serialized state of one component into another, pointing Object references through the map
		internal static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in SerializedFields(from.GetType()))
			{
				object v = f.GetValue(from);
				bool copied;
				object c = CopyValue(v, map, depth, out copied);
				if (copied)
				{
					f.SetValue(to, c);
				}
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth, out bool copied)
		{
			copied = true;
			if (v == null)
			{
				return null;
			}
			Object o = v as Object;
			if ((object)o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = v.GetType();
			// In this stub a struct is returned whole, so Object references inside a
			// [Serializable] struct are not pointed at the copies, and lists inside it are not
			// duplicated. Unity serializes such a struct field by field.
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType)
			{
				return v;
			}
			if (depth > MaxDepth)
			{
				copied = false;
				return null;
			}
			// Arrays and lists inside arrays or lists are copied here as well, though Unity's
			// serializer does not serialize a collection of collections.
			if (t.IsArray && t.GetArrayRank() == 1)
			{
				Array src = (Array)v;
				Array dst = Array.CreateInstance(t.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++)
				{
					bool ok;
					object e = CopyValue(src.GetValue(i), map, depth + 1, out ok);
					if (ok)
					{
						dst.SetValue(e, i);
					}
				}
				return dst;
			}
			if (IsList(t))
			{
				IList src = (IList)v;
				IList dst = (IList)Activator.CreateInstance(t);
				foreach (object item in src)
				{
					bool ok;
					object e = CopyValue(item, map, depth + 1, out ok);
					dst.Add(ok ? e : null);
				}
				return dst;
			}
			if (IsSerializableClass(t))
			{
				object dst = NewInstance(t);
				CopyFields(v, dst, map, depth + 1);
				return dst;
			}
			// not serialized by Unity: the copy keeps what its constructor made
			copied = false;
			return null;
		}
	}

	internal static class Cloner
	{
		// copies the object's hierarchy with its components' serialized fields; references into the hierarchy point at the copies
		internal static Object Instantiate(Object original)
		{
			if (!Object.IsAlive(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if ((object)comp != null)
			{
				go = comp.gameObject;
			}
			if ((object)go == null)
			{
				Object asset = original.CloneAsset();
				asset.name = original.name + "(Clone)";
				return asset;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<GameObject> sources = Engine.Subtree(go);
			// objects and components first, so that references can be mapped
			foreach (GameObject s in sources)
			{
				GameObject d = new GameObject(s.name, false);
				d.mActiveSelf = s.mActiveSelf;
				d.tag = s.tag;
				d.layer = s.layer;
				map[s] = d;
				map[s.transform] = d.transform;
				Transform sp = s.transform.parentInternal;
				if ((object)s != (object)go)
				{
					Transform dp = (Transform)map[sp];
					d.transform.parentInternal = dp;
					dp.children.Add(d.transform);
				}
				d.transform.mLocalPosition = s.transform.mLocalPosition;
				d.transform.mLocalRotation = s.transform.mLocalRotation;
				d.transform.mLocalScale = s.transform.mLocalScale;
				foreach (Component sc in s.components)
				{
					if (sc is Transform || sc.isDestroyed)
					{
						continue;
					}
					Component dc = (Component)Activator.CreateInstance(sc.GetType(), true);
					dc.mGameObject = d;
					d.components.Add(dc);
					if (dc is MonoBehaviour)
					{
						Engine.behaviours.Add((MonoBehaviour)dc);
					}
					map[sc] = dc;
				}
			}
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					Serialization.CopyFields(pair.Key, pair.Value, map, 0);
					Serialization.FillDefaults(pair.Value);
					Behaviour sb = pair.Key as Behaviour;
					if ((object)sb != null)
					{
						((Behaviour)pair.Value).m_Enabled = sb.m_Enabled;
					}
				}
			}
			GameObject root = (GameObject)map[go];
			root.name = go.name + "(Clone)";
			foreach (GameObject s in sources)
			{
				Engine.RefreshObject((GameObject)map[s]);
			}
			return (object)comp != null ? map[comp] : root;
		}
	}
}
