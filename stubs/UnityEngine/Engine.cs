// Stand-in for the Unity engine (part of the plain stand-in in stubs/UnityEngine): the player loop's bookkeeping (objects, lifecycle, messages, coroutines).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		// every scene GameObject (children included), in creation order
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Object> destroys = new List<Object>();
		internal static bool inStep;

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		internal static void Clear()
		{
			objects.Clear();
			behaviours.Clear();
			destroys.Clear();
			Coroutines.all.Clear();
			inStep = false;
		}

		// the object and all its descendants, parents first
		internal static List<GameObject> Subtree(GameObject root)
		{
			List<GameObject> list = new List<GameObject>();
			list.Add(root);
			for (int i = 0; i < list.Count; i++)
			{
				foreach (Transform c in list[i].transform.children)
				{
					list.Add(c.gameObject);
				}
			}
			return list;
		}

		internal static List<Component> ComponentsInChildren(GameObject root, Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			Collect(root, type, includeInactive, list);
			return list;
		}

		static void Collect(GameObject go, Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !go.activeInHierarchy && !go.isAsset)
			{
				return;
			}
			if (go.isAsset && !includeInactive && !go.activeSelf)
			{
				return;
			}
			list.AddRange(go.GetComponents(type));
			foreach (Transform c in go.transform.children)
			{
				Collect(c.gameObject, type, includeInactive, list);
			}
		}

		internal static List<Object> FindAll(Type type, bool includeInactive)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject g in objects.ToArray())
			{
				if (g.isDestroyed || (!includeInactive && !g.activeInHierarchy))
				{
					continue;
				}
				if (type.IsInstanceOfType(g))
				{
					list.Add(g);
				}
				foreach (Component c in g.components)
				{
					if (c.isDestroyed || !type.IsInstanceOfType(c))
					{
						continue;
					}
					list.Add(c);
				}
			}
			return list;
		}

		// ---- lifecycle ----

		internal static void RefreshObject(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				Refresh(c);
			}
		}

		// brings a component's Awake/OnEnable/OnDisable state in line with its object
		internal static void Refresh(Component c)
		{
			if (c is ParticleSystem)
			{
				((ParticleSystem)c).ActiveChanged(c.gameObject.activeInHierarchy);
				return;
			}
			MonoBehaviour b = c as MonoBehaviour;
			if ((object)b == null || b.isDestroyed || b.gameObject.isAsset)
			{
				return;
			}
			bool activeObject = b.gameObject.activeInHierarchy;
			if (!b.awoken && activeObject)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			bool shouldBeLive = activeObject && b.m_Enabled && !b.isDestroyed;
			if (shouldBeLive && !b.live)
			{
				b.live = true;
				Call(b, "OnEnable");
			}
			else if (!shouldBeLive && b.live)
			{
				b.live = false;
				Call(b, "OnDisable");
			}
			if (!b.gameObject.activeInHierarchy)
			{
				Coroutines.Stop(b, co => true);
			}
		}

		static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();

		// a parameterless instance method of that name; the most-derived class wins
		internal static MethodInfo FindLifecycle(Type type, string name)
		{
			(Type, string) key = (type, name);
			MethodInfo found;
			if (messageCache.TryGetValue(key, out found))
			{
				return found;
			}
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length == 0 && !m.IsAbstract)
					{
						found = m;
						break;
					}
				}
				if (found != null)
				{
					break;
				}
			}
			messageCache[key] = found;
			return found;
		}

		internal static void Call(MonoBehaviour b, string name)
		{
			MethodInfo m = FindLifecycle(b.GetType(), name);
			if (m != null)
			{
				Invoke(b, m, new object[0]);
			}
		}

		// runs a method as the engine would: an exception is logged, not thrown
		internal static object Invoke(MonoBehaviour b, MethodInfo m, object[] args)
		{
			object result = null;
			try
			{
				result = m.Invoke(b, args);
			}
			catch (TargetInvocationException e)
			{
				Host.ReportError(e.InnerException ?? e);
				return null;
			}
			IEnumerator routine = result as IEnumerator;
			if (routine != null && m.ReturnType == typeof(IEnumerator))
			{
				Coroutines.Start(b, routine);
			}
			return result;
		}

		static bool Runs(MonoBehaviour b)
		{
			return !b.isDestroyed && b.live && b.gameObject.activeInHierarchy;
		}

		internal static void RunStarts()
		{
			bool more = true;
			while (more)
			{
				more = false;
				foreach (MonoBehaviour b in behaviours.ToArray())
				{
					if (!b.started && Runs(b))
					{
						b.started = true;
						more = true;
						Call(b, "Start");
					}
				}
			}
		}

		internal static void RunUpdates(string name)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.started && Runs(b))
				{
					Call(b, name);
				}
			}
		}

		// ---- destroy ----

		internal static void QueueDestroy(Object obj)
		{
			if (!obj.destroyQueued)
			{
				obj.destroyQueued = true;
				destroys.Add(obj);
			}
		}

		internal static void RunDestroys()
		{
			while (destroys.Count > 0)
			{
				Object o = destroys[0];
				destroys.RemoveAt(0);
				if (!o.isDestroyed)
				{
					DestroyNow(o);
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if ((object)go != null)
			{
				List<GameObject> subtree = Subtree(go);
				foreach (GameObject g in subtree)
				{
					g.mActiveSelf = false;
				}
				// OnDisable everywhere, then OnDestroy
				foreach (GameObject g in subtree)
				{
					foreach (Component comp in g.components.ToArray())
					{
						MonoBehaviour b = comp as MonoBehaviour;
						if ((object)b != null && b.live)
						{
							b.live = false;
							Call(b, "OnDisable");
						}
					}
				}
				foreach (GameObject g in subtree)
				{
					foreach (Component comp in g.components.ToArray())
					{
						MonoBehaviour b = comp as MonoBehaviour;
						if ((object)b != null && b.awoken)
						{
							Call(b, "OnDestroy");
						}
					}
				}
				foreach (GameObject g in subtree)
				{
					foreach (Component comp in g.components)
					{
						Forget(comp);
					}
					g.isDestroyed = true;
					objects.Remove(g);
				}
				Transform p = go.transform.parentInternal;
				if ((object)p != null)
				{
					p.children.Remove(go.transform);
				}
				return;
			}
			if ((object)c != null)
			{
				if (c is Transform)
				{
					Debug.LogError("Can't destroy Transform component.");
					return;
				}
				MonoBehaviour b = c as MonoBehaviour;
				if ((object)b != null)
				{
					if (b.live)
					{
						b.live = false;
						Call(b, "OnDisable");
					}
					if (b.awoken)
					{
						Call(b, "OnDestroy");
					}
				}
				Forget(c);
				if ((object)c.mGameObject != null)
				{
					c.mGameObject.components.Remove(c);
				}
				return;
			}
			obj.isDestroyed = true;
		}

		static void Forget(Component c)
		{
			c.isDestroyed = true;
			MonoBehaviour b = c as MonoBehaviour;
			if ((object)b != null)
			{
				behaviours.Remove(b);
				Coroutines.Stop(b, co => true);
			}
		}
	}

	internal static class Messages
	{
		// a method of that name taking the value (or nothing); overridden or hidden ones: most-derived wins
		internal static MethodInfo FindMethod(Type type, string name, object value, bool hasValue)
		{
			List<MethodInfo> candidates = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && !m.IsAbstract && !m.ContainsGenericParameters && m.GetParameters().Length <= 1)
					{
						candidates.Add(m);
					}
				}
			}
			if (hasValue && value != null)
			{
				foreach (MethodInfo m in candidates)
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(value))
					{
						return m;
					}
				}
			}
			foreach (MethodInfo m in candidates)
			{
				if (m.GetParameters().Length == 0)
				{
					return m;
				}
			}
			if (value == null)
			{
				foreach (MethodInfo m in candidates)
				{
					Type pt = m.GetParameters()[0].ParameterType;
					if (!pt.IsValueType || Nullable.GetUnderlyingType(pt) != null)
					{
						return m;
					}
				}
			}
			return null;
		}

		// calls the method on every MonoBehaviour of an active object; true when one received it
		internal static bool Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			if (go.activeInHierarchy)
			{
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if ((object)b == null || b.isDestroyed)
					{
						continue;
					}
					MethodInfo m = FindMethod(b.GetType(), name, value, hasValue);
					if (m == null)
					{
						continue;
					}
					received = true;
					Engine.Invoke(b, m, m.GetParameters().Length == 1 ? new object[] { value } : new object[0]);
				}
			}
			CheckReceiver(received, name, go, options);
			return received;
		}

		internal static void CheckReceiver(bool received, string name, GameObject go, SendMessageOptions options)
		{
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Host.ReportError(new MissingMethodException("SendMessage " + name + " has no receiver! (" + go.name + ")"));
			}
		}
	}

	internal static class Coroutines
	{
		internal static readonly List<Coroutine> all = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
			{
				return null;
			}
			if (!owner.gameObject.activeInHierarchy)
			{
				Host.ReportError(new InvalidOperationException("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!"));
				return null;
			}
			Coroutine c = new Coroutine();
			c.owner = owner;
			c.routine = routine;
			all.Add(c);
			Advance(c);
			return c;
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in all.ToArray())
			{
				if (c.owner == (object)owner && match(c))
				{
					c.done = true;
					all.Remove(c);
				}
			}
		}

		static void Advance(Coroutine c)
		{
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Host.ReportError(e);
				more = false;
			}
			if (!more)
			{
				c.done = true;
				all.Remove(c);
				return;
			}
			object y = c.routine.Current;
			c.waitFor = y;
			c.waitFrame = Time.frameCount;
			if (y is WaitForSeconds)
			{
				c.waitUntil = Time.time + ((WaitForSeconds)y).seconds;
			}
		}

		// WaitForSeconds: scaled time; anything else (null): the next frame
		static bool Ready(Coroutine c)
		{
			if (c.waitFor is WaitForSeconds)
			{
				return Time.time >= c.waitUntil;
			}
			// Any other yield, a Coroutine or WWW included, resumes on the next frame in this
			// stub, unlike Unity, which waits for the nested routine or download to finish.
			return Time.frameCount > c.waitFrame;
		}

		internal static void Run()
		{
			foreach (Coroutine c in all.ToArray())
			{
				if (c.done || !all.Contains(c))
				{
					continue;
				}
				if (Ready(c))
				{
					Advance(c);
				}
			}
		}
	}
}
