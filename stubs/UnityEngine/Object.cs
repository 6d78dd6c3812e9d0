// A stand-in for the Unity engine: objects, components and game objects, not the real ones.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// This stub's enum has only RequireReceiver, while Unity's SendMessageOptions also has
	/// DontRequireReceiver.
	/// </summary>
	public enum SendMessageOptions
	{
		RequireReceiver
	}

	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static Object Instantiate(Object original)
		{
			return Engine.Clone(original);
		}

		/// <summary>
		/// This stub gives back the cloned GameObject even when the original is a component, while
		/// Unity returns a clone of the original's own type.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = Engine.Clone(original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public static void Destroy(Object obj)
		{
			if (obj)
			{
				Engine.destroying.Add(obj);
			}
		}

		static bool Gone(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static implicit operator bool(Object o)
		{
			return !Gone(o);
		}

		public static bool operator ==(Object a, Object b)
		{
			if (Gone(a) || Gone(b))
			{
				return Gone(a) && Gone(b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return this == other as Object;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		internal Component Copy()
		{
			return (Component)MemberwiseClone();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			Collect(gameObject, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> found) where T : Component
		{
			if (!go.activeInHierarchy)
			{
				return;
			}
			found.AddRange(go.components.OfType<T>());
			foreach (Transform child in go.transform)
			{
				Collect(child.gameObject, found);
			}
		}

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			Engine.Send(gameObject, true, methodName, value, options);
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options)
		{
			Engine.Send(gameObject, true, methodName, null, options);
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// In this stub enabled is a plain flag, while in Unity setting it on a MonoBehaviour also
		/// calls OnEnable or OnDisable.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		private bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.scene.Add(this);
		}

		public Transform transform { get; private set; }

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (!was && activeInHierarchy)
			{
				Engine.WakeTree(this);
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Attach(c);
			return c;
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b)
			{
				b.awoken = b.started = false;
				Engine.behaviours.Add(b);
				Engine.Wake(b);
			}
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public void SendMessage(string methodName)
		{
			Engine.Send(this, false, methodName, null, SendMessageOptions.RequireReceiver);
		}

		public static GameObject Find(string name)
		{
			return Engine.scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
	}
}
