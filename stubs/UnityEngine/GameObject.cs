// Stand-in for the Unity engine (part of the plain stand-in in stubs/UnityEngine): GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform mTransform;
		internal bool mActiveSelf = true;
		internal bool keepOnLoad;
		// a prefab or loaded asset: not in the scene, no lifecycle
		internal bool isAsset;
		string mTag = "Untagged";
		int mLayer;

		public GameObject(string name) : this(name, false)
		{
		}

		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			mTransform = new Transform();
			mTransform.mGameObject = this;
			components.Add(mTransform);
			if (!asset)
			{
				Engine.Register(this);
			}
		}

		public Transform transform { get { return mTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return mActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (!mActiveSelf || isAsset || isDestroyed)
				{
					return false;
				}
				Transform p = mTransform.parentInternal;
				return (object)p == null || p.gameObject.activeInHierarchy;
			}
		}

		public string tag
		{
			get { return mTag; }
			// Any string is stored here, while Unity throws a UnityException when the tag is not
			// in the project's tag list.
			set { mTag = value; }
		}

		public int layer
		{
			get { return mLayer; }
			// Any int is stored here, while Unity accepts only layers 0 to 31 and logs an error
			// for a value outside that range.
			set { mLayer = value; }
		}

		public void SetActive(bool value)
		{
			if (mActiveSelf == value)
			{
				return;
			}
			List<GameObject> subtree = Engine.Subtree(this);
			List<bool> before = new List<bool>();
			foreach (GameObject g in subtree)
			{
				before.Add(g.activeInHierarchy);
			}
			mActiveSelf = value;
			for (int i = 0; i < subtree.Count; i++)
			{
				if (subtree[i].activeInHierarchy != before[i])
				{
					Engine.RefreshObject(subtree[i]);
				}
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			Component c = AttachNew(componentType);
			Serialization.FillDefaults(c);
			Engine.Refresh(c);
			return c;
		}

		// creates and attaches a component without any lifecycle call
		internal Component AttachNew(Type componentType)
		{
			foreach (object a in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				Type t = ((RequireComponent)a).requiredType;
				if ((object)GetComponent(t) == null)
				{
					AddComponent(t);
				}
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.mGameObject = this;
			components.Add(c);
			if (c is MonoBehaviour && !isAsset)
			{
				Engine.behaviours.Add((MonoBehaviour)c);
			}
			return c;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (!c.isDestroyed && type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
			{
				if (!c.isDestroyed && c is T)
				{
					list.Add((T)(object)c);
				}
			}
			return list.ToArray();
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in components)
			{
				if (!c.isDestroyed && type.IsInstanceOfType(c))
				{
					list.Add(c);
				}
			}
			return list.ToArray();
		}

		// inactive objects too when includeInactive is set
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			foreach (Component c in Engine.ComponentsInChildren(this, typeof(T), includeInactive))
			{
				list.Add((T)(object)c);
			}
			return list.ToArray();
		}

		// active objects only (any in a prefab)
		public T GetComponentInParent<T>()
		{
			Type type = typeof(T);
			for (Transform t = mTransform; (object)t != null; t = t.parentInternal)
			{
				if (!t.gameObject.activeInHierarchy && !isAsset)
				{
					continue;
				}
				Component c = t.gameObject.GetComponent(type);
				if ((object)c != null)
				{
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public void SendMessage(string methodName)
		{
			Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			Messages.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Messages.Send(this, methodName, value, true, options);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			Messages.Send(this, methodName, null, false, options);
		}

		// active objects only; "a/b/c" walks a path from an object named "a"
		public static GameObject Find(string name)
		{
			string[] parts = name.Split('/');
			bool rootOnly = name.StartsWith("/");
			int first = rootOnly ? 1 : 0;
			foreach (GameObject g in Engine.objects)
			{
				if (!g.activeInHierarchy || g.name != parts[first])
				{
					continue;
				}
				if (rootOnly && (object)g.transform.parentInternal != null)
				{
					continue;
				}
				Transform t = g.transform;
				for (int i = first + 1; i < parts.Length && (object)t != null; i++)
				{
					t = t.Find(parts[i]);
				}
				if ((object)t != null && t.gameObject.activeInHierarchy)
				{
					return t.gameObject;
				}
			}
			return null;
		}

	}

	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}
}
