// Stand-in for the Unity engine (part of the plain stand-in in stubs/UnityEngine): UnityEngine.Object.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int nextInstanceId;

		int instanceId = ++nextInstanceId;
		string objectName = "";
		internal bool isDestroyed;
		internal bool destroyQueued;

		public string name
		{
			// For a destroyed object, this base GetObjectName still returns the stored name,
			// whereas Unity throws MissingReferenceException when a destroyed object's name is
			// read.
			get { return GetObjectName(); }
			set { SetObjectName(value); }
		}

		internal virtual string GetObjectName()
		{
			return objectName;
		}

		internal virtual void SetObjectName(string value)
		{
			objectName = value;
		}

		internal static bool IsAlive(Object o)
		{
			return (object)o != null && !o.isDestroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = !IsAlive(x);
			bool yNull = !IsAlive(y);
			if (xNull || yNull)
			{
				return xNull && yNull;
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object exists)
		{
			return IsAlive(exists);
		}

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if ((object)o == null && other != null)
			{
				return false;
			}
			return this == o;
		}

		public override int GetHashCode()
		{
			return instanceId;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		// copy of a plain asset (sprite, material ...) for Instantiate
		internal virtual Object CloneAsset()
		{
			Object copy = (Object)MemberwiseClone();
			copy.instanceId = ++nextInstanceId;
			copy.isDestroyed = false;
			copy.destroyQueued = false;
			return copy;
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Instantiate(original);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Instantiate(original);
		}

		// takes effect at the end of the current Host.Step (between steps: at the start of the next)
		public static void Destroy(Object obj)
		{
			if (!IsAlive(obj))
			{
				return;
			}
			Engine.QueueDestroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			Component c = target as Component;
			if ((object)c != null)
			{
				go = c.gameObject;
			}
			if ((object)go != null)
			{
				go.transform.root.gameObject.keepOnLoad = true;
			}
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Engine.FindAll(type, false))
			{
				return o;
			}
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return (T[])FindObjectsOfType(typeof(T));
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = Engine.FindAll(type, false);
			Array a = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
			{
				a.SetValue(found[i], i);
			}
			return (Object[])a;
		}
	}
}
