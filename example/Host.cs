/*
 * Runs the game's scripts from the console. Main builds a Host, which registers the level
 * builders, and loads level 0. A background thread then queues each line read from standard input,
 * while the main thread runs one queued command or, when none is waiting, steps one frame.
 * Commands such as click, drag and pinch set the Input state and step frames so that scripts read
 * it during Update. Each frame goes through Frame, which keeps pace with the wall clock when
 * realTime is set. Main returns on quit, or once input has closed and the queue is empty.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;

namespace Example
{
	// Does Unity's part for the game's scripts: loads the levels, runs the frames and feeds them the user's input.
	public class Host
	{
		/// <summary>
		/// When true, Frame sleeps to keep the target rate and passes on the time that really
		/// passed; when false, each frame counts exactly 1/rate seconds and runs without waiting.
		/// </summary>
		public bool realTime = true;
		/// <summary>
		/// Wall-clock end of the previous frame. It starts at construction, so the first real-time
		/// frame also counts the time spent loading level 0.
		/// </summary>
		private DateTime last = DateTime.Now;

		public Host()
		{
			// Must come before Start, because LoadLevel looks up the builder registered for level
			// 0.
			Scenes.Register();
		}

		public static void Main()
		{
			Host host = new Host();
			host.Start();
			BlockingCollection<string> lines = new BlockingCollection<string>();
			// ReadLine blocks, so it runs on its own thread and frames keep advancing while no
			// command is typed.
			Thread reader = new Thread(() =>
			{
				string line;
				while ((line = Console.ReadLine()) != null)
				{
					lines.Add(line);
				}
				lines.CompleteAdding();
			});
			// A background thread still blocked in ReadLine does not keep the process alive after
			// quit returns.
			reader.IsBackground = true;
			reader.Start();
			while (!lines.IsCompleted)
			{
				string line;
				// TryTake without a timeout returns at once, so an empty queue means one more
				// frame.
				if (lines.TryTake(out line))
				{
					if (!host.Run(line))
					{
						return;
					}
				}
				else
				{
					host.Frame();
				}
			}
		}

		public void Start()
		{
			Engine.LoadLevel(0);
		}

		// Runs one frame at Application.targetFrameRate and gives back its length in seconds.
		public float Frame()
		{
			// A rate of 0 or less counts as 60, giving 1/60 ≈ 0.0167 s.
			float seconds = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
			if (realTime)
			{
				// Example at 60: if 5 ms have passed since the last frame, left is about 11.7 ms
				// of sleep; if more than 16.7 ms have passed, there is no sleep and the longer
				// measured time is used.
				TimeSpan left = last.AddSeconds(seconds) - DateTime.Now;
				if (left > TimeSpan.Zero)
				{
					Thread.Sleep(left);
				}
				seconds = (float)(DateTime.Now - last).TotalSeconds;
				last = DateTime.Now;
			}
			Engine.Frame(seconds);
			return seconds;
		}

		public bool Run(string line)
		{
			// An empty line does nothing. An unknown word, a missing argument or an unparsable
			// number prints the usage and keeps running; only quit returns false.
			string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			try
			{
				switch (words.Length == 0 ? string.Empty : words[0])
				{
					case "":
						break;
					case "click":
						// TAPS is parsed in the current culture and defaults to 1.
						Click(words[1], words.Length > 2 ? int.Parse(words[2]) : 1);
						break;
					case "drag":
						Drag(Number(words[1]), Number(words[2]));
						break;
					case "pinch":
						Pinch(Number(words[1]));
						break;
					case "wait":
						Wait(Number(words[1]));
						break;
					case "pause":
						Engine.Broadcast("OnApplicationFocus", false);
						break;
					case "resume":
						Engine.Broadcast("OnApplicationFocus", true);
						break;
					case "look":
						Look();
						break;
					case "quit":
						return false;
					default:
						throw new FormatException();
				}
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("commands: click NAME [TAPS], drag DX DY, pinch D, wait SECONDS, pause, resume, look, quit");
			}
			return true;
		}

		static float Number(string word)
		{
			// Invariant culture, so "0.5" parses whatever the machine's locale.
			return float.Parse(word, CultureInfo.InvariantCulture);
		}

		public void Wait(float seconds)
		{
			// Sums the actual frame lengths. A fixed 60 fps wait of 1 second runs about 60 frames,
			// and 0 or less runs none.
			for (float t = 0; t < seconds; t += Frame())
			{
			}
		}

		// Clicks the object through the nearest camera that sees it, TAPS quick clicks, then lets the touch end.
		public void Click(string name, int taps)
		{
			GameObject target = GameObject.Find(name);
			// A name that is not found gives a null camera and the message below. Among the
			// cameras that see the target, the nearest one wins.
			Camera camera = target == null ? null : Camera.allCameras.Where(c => Sees(c, target))
				.OrderBy(c => Vector3.Distance(c.transform.position, target.transform.position)).FirstOrDefault();
			if (camera == null)
			{
				Console.WriteLine("no camera sees " + name);
				return;
			}
			Vector3 point = camera.WorldToScreenPoint(target.transform.position);
			Input.mousePosition = new Vector3(point.x, point.y, 0);
			// Each tap is held for one frame and released for one, so GetMouseButtonDown is true
			// once per tap.
			for (int i = 0; i < taps; i++)
			{
				Input.mouseHeld = true;
				Frame();
				Input.mouseHeld = false;
				Frame();
			}
			Wait(0.6f);
		}

		static bool Sees(Camera camera, GameObject target)
		{
			Vector3 point = camera.WorldToScreenPoint(target.transform.position);
			Collider collider = target.GetComponent<Collider>();
			RaycastHit hit;
			// The target's screen point must lie in front of the camera and inside the screen. If
			// the target has a collider, the ray through that point must hit it within 1000 units;
			// without one, being on screen is enough.
			return point.z > 0 && point.x >= 0 && point.x < Screen.width && point.y >= 0 && point.y < Screen.height
				&& (collider == null || collider.Raycast(camera.ScreenPointToRay(point), out hit, 1000f));
		}

		// Drags the mouse from the screen's centre, over ten frames.
		public void Drag(float dx, float dy)
		{
			// Integer halves: 800×600 gives (400, 300).
			Vector3 centre = new Vector3(Screen.width / 2, Screen.height / 2, 0);
			Input.mousePosition = centre;
			Input.mouseHeld = true;
			// One held frame at the centre comes before any movement, so the press registers where
			// the drag starts.
			Frame();
			for (int i = 1; i <= 10; i++)
			{
				// Steps of 10% up to 100%, ending at centre + (dx, dy).
				Input.mousePosition = centre + new Vector3(dx, dy, 0) * (i / 10f);
				Frame();
			}
			Input.mouseHeld = false;
			Frame();
		}

		// Moves two fingers, 100 pixels apart at the screen's centre, D pixels farther apart over ten frames.
		public void Pinch(float distance)
		{
			for (int i = 0; i <= 11; i++)
			{
				// With D = 40, i = 0 gives half = 50 and i = 10 gives 70, so the fingers end 140
				// pixels apart. i = 11 keeps 70 and sends Ended.
				float half = 50 + distance / 2 * Math.Min(i, 10) / 10;
				TouchPhase phase = i == 0 ? TouchPhase.Began : (i == 11 ? TouchPhase.Ended : TouchPhase.Moved);
				Input.touches = new[] { Finger(0, -half, phase), Finger(1, half, phase) };
				Frame();
			}
			// No touch is left lying over into later frames.
			Input.touches = new Touch[0];
			Frame();
		}

		static Touch Finger(int id, float x, TouchPhase phase)
		{
			return new Touch { fingerId = id, position = new Vector2(Screen.width / 2 + x, Screen.height / 2), phase = phase };
		}

		// Prints what the screen would show.
		public void Look()
		{
			Console.WriteLine("level: " + Engine.level);
			Console.WriteLine("camera: " + Camera.main.transform.position + " " + Camera.main.transform.eulerAngles);
			// Roots only; Show walks the children. ToArray takes a snapshot of the list first.
			foreach (GameObject g in Engine.objects.Where(g => g.transform.parent == null).ToArray())
			{
				Show(g, string.Empty);
			}
			foreach (string label in Engine.guiLabels)
			{
				Console.WriteLine("label: " + label);
			}
		}

		static void Show(GameObject g, string indent)
		{
			// An inactive object hides its whole subtree.
			if (g.activeInHierarchy)
			{
				ClickButton button = g.GetComponent<ClickButton>();
				Console.WriteLine(indent + g.name + " " + g.transform.position + (button != null && button.IsDown ? " down" : string.Empty));
				foreach (Transform child in g.transform)
				{
					Show(child.gameObject, indent + "  ");
				}
			}
		}
	}
}
