// A stand-in for the Unity engine: the input state, which the host sets before each frame; not the real one.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	public static class Input
	{
		private static bool wasHeld;
		private static bool wentDown;

		// Set by the host: whether mouse button 0 is held, the touches, the axes and the buttons down this frame.
		public static bool mouseHeld;
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static HashSet<string> buttonsDown = new HashSet<string>();

		public static Vector3 mousePosition { get; set; }
		public static Touch[] touches { get; set; } = new Touch[0];
		public static bool multiTouchEnabled { get; set; }
		public static bool simulateMouseWithTouches { get; set; }

		public static int touchCount
		{
			get { return touches.Length; }
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && mouseHeld;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && wentDown;
		}

		public static float GetAxis(string axisName)
		{
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		public static bool GetButtonDown(string buttonName)
		{
			return buttonsDown.Contains(buttonName);
		}

		internal static void NextFrame()
		{
			wentDown = mouseHeld && !wasHeld;
			wasHeld = mouseHeld;
		}
	}
}
