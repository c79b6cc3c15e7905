// Stand-in for the Unity engine (part of the plain stand-in in stubs/UnityEngine): Transform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 mLocalPosition = Vector3.zero;
		internal Quaternion mLocalRotation = Quaternion.identity;
		internal Vector3 mLocalScale = Vector3.one;
		internal Transform parentInternal;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
		public Quaternion localRotation { get { return mLocalRotation; } set { mLocalRotation = value; } }
		public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }

		public Vector3 localEulerAngles
		{
			get { return mLocalRotation.eulerAngles; }
			set { mLocalRotation = Quaternion.Euler(value); }
		}

		public Vector3 position
		{
			get { return (object)parentInternal == null ? mLocalPosition : parentInternal.TransformPoint(mLocalPosition); }
			set { mLocalPosition = (object)parentInternal == null ? value : parentInternal.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return (object)parentInternal == null ? mLocalRotation : parentInternal.rotation * mLocalRotation; }
			set { mLocalRotation = (object)parentInternal == null ? value : Quaternion.Inverse(parentInternal.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		internal Vector3 lossyScale
		{
			get { return (object)parentInternal == null ? mLocalScale : Vector3.Scale(parentInternal.lossyScale, mLocalScale); }
		}

		internal Vector3 forward { get { return rotation * Vector3.forward; } }

		// local point to world: own scale, rotation and position, then the parent's
		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = mLocalPosition + mLocalRotation * Vector3.Scale(mLocalScale, p);
			return (object)parentInternal == null ? local : parentInternal.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = (object)parentInternal == null ? p : parentInternal.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(mLocalRotation) * (inParent - mLocalPosition);
			return new Vector3(Div(v.x, mLocalScale.x), Div(v.y, mLocalScale.y), Div(v.z, mLocalScale.z));
		}

		static float Div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		public Transform parent
		{
			get { return parentInternal; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform p)
		{
			SetParent(p, true);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if ((object)p == (object)parentInternal)
			{
				return;
			}
			Vector3 worldPos = position;
			Quaternion worldRot = rotation;
			Vector3 worldScale = lossyScale;
			List<GameObject> subtree = Engine.Subtree(gameObject);
			List<bool> before = new List<bool>();
			foreach (GameObject g in subtree)
			{
				before.Add(g.activeInHierarchy);
			}
			if ((object)parentInternal != null)
			{
				parentInternal.children.Remove(this);
			}
			parentInternal = p;
			if ((object)p != null)
			{
				p.children.Add(this);
			}
			if (worldPositionStays)
			{
				position = worldPos;
				rotation = worldRot;
				Vector3 ps = (object)p == null ? Vector3.one : p.lossyScale;
				mLocalScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
			}
			for (int i = 0; i < subtree.Count; i++)
			{
				if (subtree[i].activeInHierarchy != before[i])
				{
					Engine.RefreshObject(subtree[i]);
				}
			}
		}

		internal Transform root
		{
			get
			{
				Transform t = this;
				while ((object)t.parentInternal != null)
				{
					t = t.parentInternal;
				}
				return t;
			}
		}

		// direct children, "a/b" walks down; inactive children included
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children)
				{
					if (c.name == part)
					{
						next = c;
						break;
					}
				}
				if ((object)next == null)
				{
					return null;
				}
				t = next;
			}
			return t;
		}

		public IEnumerator GetEnumerator()
		{
			// This walks a snapshot of the children, so reparenting them inside a foreach still
			// visits each one. Unity's enumerator reads the live child list by index, so it can
			// skip children that are detached during the loop.
			return children.ToArray().GetEnumerator();
		}
	}
}
