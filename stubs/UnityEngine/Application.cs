// A stand-in for the Unity engine: time, screen, application, storage and output, not the real ones.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public enum ScreenOrientation
	{
		Unknown,
		LandscapeLeft
	}

	public static class Screen
	{
		public static int width { get; set; } = 800;
		public static int height { get; set; } = 600;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static ScreenOrientation orientation { get; set; }
	}

	public enum SystemLanguage
	{
		English,
		Finnish,
		Unknown
	}

	public static class Application
	{
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; }

		public static SystemLanguage systemLanguage
		{
			get
			{
				// The language comes from the LANG environment variable, not from the operating
				// system's setting as in Unity; anything but fi or en gives Unknown.
				string lang = (Environment.GetEnvironmentVariable("LANG") ?? string.Empty).ToLower();
				return lang.StartsWith("fi") ? SystemLanguage.Finnish : (lang.StartsWith("en") ? SystemLanguage.English : SystemLanguage.Unknown);
			}
		}

		public static void OpenURL(string url)
		{
			// Prints the URL instead of opening it, as Unity would.
			Engine.Print("url: " + url);
		}

		public static void LoadLevel(int index)
		{
			Engine.levelToLoad = index;
		}
	}

	public static class PlayerPrefs
	{
		// Kept in a plain file, a key and its value on each line.
		public static string path = "playerprefs.txt";

		static Dictionary<string, string> Read()
		{
			Dictionary<string, string> prefs = new Dictionary<string, string>();
			if (File.Exists(path))
			{
				foreach (string[] pair in File.ReadAllLines(path).Select(l => l.Split('\t')).Where(p => p.Length == 2))
				{
					prefs[pair[0]] = pair[1];
				}
			}
			return prefs;
		}

		static void Write(string key, string value)
		{
			Dictionary<string, string> prefs = Read();
			prefs[key] = value;
			File.WriteAllLines(path, prefs.Select(p => p.Key + "\t" + p.Value));
		}

		public static int GetInt(string key, int defaultValue)
		{
			string value;
			int i;
			return Read().TryGetValue(key, out value) && int.TryParse(value, out i) ? i : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return Read().TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Write(key, value.ToString());
		}

		public static void SetString(string key, string value)
		{
			Write(key, value);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Engine.Print(message == null ? "Null" : message.ToString());
		}
	}

	public static class GUI
	{
		public static void Label(Rect position, string text)
		{
			// Records the text for Look instead of drawing it.
			Engine.labels.Add(text + " at " + position);
		}
	}
}
