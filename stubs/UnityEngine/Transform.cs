// A stand-in for the Unity engine: the transform hierarchy, not the real one.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		private Transform _parent;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; } = Vector3.zero;
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

		public Transform parent
		{
			get { return _parent; }
			set
			{
				if (_parent != null)
				{
					_parent.children.Remove(this);
				}
				// Re-parenting here keeps the local values, so the world position moves, while
				// Unity's parent setter keeps the world position.
				_parent = value;
				if (value != null)
				{
					value.children.Add(this);
				}
			}
		}

		public Vector3 position
		{
			// World position here ignores every parent's localScale, while Unity also scales the
			// local offset by it.
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Transform FindChild(string name)
		{
			return children.Find(c => c.name == name);
		}

		public void Translate(Vector3 translation)
		{
			position = position + rotation * translation;
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 f = (worldPosition - position).normalized;
			rotation = Quaternion.Euler(Mathf.Rad2Deg * (float)Math.Asin(-f.y), Mathf.Rad2Deg * (float)Math.Atan2(f.x, f.z), 0);
		}

		public bool IsChildOf(Transform other)
		{
			for (Transform t = this; t != null; t = t.parent)
			{
				if (t == other)
				{
					return true;
				}
			}
			return false;
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}
	}
}
