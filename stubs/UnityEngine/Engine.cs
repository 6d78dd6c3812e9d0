// A stand-in for the Unity engine's own part: the scene, the levels that the host's builders make,
// the scripts' Awake, Start, Update, LateUpdate and OnGUI in Unity's order, messages and the frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Object> destroying = new List<Object>();
		internal static List<string> labels = new List<string>();
		internal static int levelToLoad = -1;
		private static Dictionary<int, Action> builders = new Dictionary<int, Action>();
		private static bool building;

		public static int level { get; private set; }

		// The scene's objects in the order they were made, and the GUI labels of the last frame.
		public static IEnumerable<GameObject> objects
		{
			get { return scene; }
		}

		public static IEnumerable<string> guiLabels
		{
			get { return labels; }
		}

		public static void Print(string line)
		{
			Console.WriteLine(line);
		}

		public static void RegisterLevel(int index, Action builder)
		{
			builders[index] = builder;
		}

		// The current scene's objects go, the level's builder makes the new ones, then they wake.
		public static void LoadLevel(int index)
		{
			foreach (GameObject g in scene.ToArray())
			{
				Gone(g);
			}
			scene.Clear();
			behaviours.Clear();
			destroying.Clear();
			level = index;
			building = true;
			builders[index]();
			building = false;
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				Wake(b);
			}
			Print("level: " + index);
		}

		// An object kept out of the scene, for Instantiate to copy.
		public static GameObject Prefab(string name)
		{
			GameObject g = new GameObject(name);
			scene.Remove(g);
			return g;
		}

		public static void Frame(float seconds)
		{
			Input.NextFrame();
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			MonoBehaviour[] now = behaviours.ToArray();
			foreach (MonoBehaviour b in now)
			{
				if (Runs(b) && !b.started)
				{
					b.started = true;
					Call(b, "Start");
				}
			}
			labels.Clear();
			// OnGUI runs once per frame here, whereas Unity calls it once per GUI event, so often
			// more than once per frame.
			foreach (string message in new[] { "Update", "LateUpdate", "OnGUI" })
			{
				foreach (MonoBehaviour b in now)
				{
					if (Runs(b) && b.started)
					{
						Call(b, message);
					}
				}
			}
			foreach (Object o in destroying.ToArray())
			{
				Gone(o);
			}
			destroying.Clear();
			if (levelToLoad >= 0)
			{
				int next = levelToLoad;
				levelToLoad = -1;
				LoadLevel(next);
			}
		}

		// Sends a message, such as OnApplicationFocus, to every script on an active object.
		public static void Broadcast(string methodName, object value)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (!b.destroyed && b.gameObject.activeInHierarchy)
				{
					Call(b, methodName, value);
				}
			}
		}

		static bool Runs(MonoBehaviour b)
		{
			return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy;
		}

		internal static void Wake(MonoBehaviour b)
		{
			if (!building && !b.awoken && b.gameObject.activeInHierarchy)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
		}

		internal static void WakeTree(GameObject g)
		{
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
			{
				Wake(b);
			}
			foreach (Transform child in g.transform)
			{
				WakeTree(child.gameObject);
			}
		}

		static void Gone(Object o)
		{
			o.destroyed = true;
			if (o is GameObject go)
			{
				scene.Remove(go);
				go.transform.parent = null;
				foreach (Component c in go.components)
				{
					c.destroyed = true;
					behaviours.Remove(c as MonoBehaviour);
				}
				foreach (Transform child in go.transform)
				{
					Gone(child.gameObject);
				}
			}
		}

		internal static GameObject Clone(Object original)
		{
			GameObject g = original as GameObject;
			if (g == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject copy = Copy(g);
			copy.name = g.name + "(Clone)";
			WakeTree(copy);
			return copy;
		}

		static GameObject Copy(GameObject g)
		{
			bool was = building;
			building = true;
			GameObject copy = new GameObject(g.name);
			copy.SetActive(g.activeSelf);
			copy.transform.localPosition = g.transform.localPosition;
			copy.transform.localRotation = g.transform.localRotation;
			copy.transform.localScale = g.transform.localScale;
			foreach (Component c in g.components.Where(c => !(c is Transform)))
			{
				copy.Attach(c.Copy());
			}
			foreach (Transform child in g.transform)
			{
				Copy(child.gameObject).transform.parent = copy.transform;
			}
			building = was;
			return copy;
		}

		internal static void Send(GameObject g, bool upwards, string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			while (g != null)
			{
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
				{
					received |= Call(b, methodName, value);
				}
				g = upwards && g.transform.parent != null ? g.transform.parent.gameObject : null;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Print("error: SendMessage " + methodName + " has no receiver!");
			}
		}

		// Calls the script's method of that name, private ones too; one with a parameter takes the value.
		static bool Call(MonoBehaviour b, string methodName, object value = null)
		{
			for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length <= 1);
				if (m != null)
				{
					try
					{
						m.Invoke(b, m.GetParameters().Length == 1 ? new[] { value } : null);
					}
					catch (TargetInvocationException e)
					{
						Print("exception: " + e.InnerException);
					}
					return true;
				}
			}
			return false;
		}
	}
}
