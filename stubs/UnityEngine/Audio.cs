// A stand-in for the Unity engine: sound clips read from Resources/ and sources that play them in game time, not the real ones.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public float length { get; private set; }
	}

	public class AudioSource : Behaviour
	{
		private AudioClip playing;
		private float startedAt;
		private float pausedAt = -1f;

		public AudioClip clip { get; set; }
		public bool mute { get; set; }

		public bool isPlaying
		{
			get { return enabled && playing != null && pausedAt < 0 && Time.time - startedAt < playing.length; }
		}

		public void Play()
		{
			if (clip != null)
			{
				playing = clip;
				startedAt = Time.time;
				pausedAt = -1f;
				Engine.Print("audio: " + clip.name);
			}
		}

		public void Stop()
		{
			playing = null;
		}

		// A paused clip goes on from where it was.
		public void Pause()
		{
			if (pausedAt < 0)
			{
				pausedAt = Time.time;
			}
		}

		public void UnPause()
		{
			if (pausedAt >= 0)
			{
				startedAt += Time.time - pausedAt;
				pausedAt = -1f;
			}
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			Engine.Print("audio: " + clip.name);
		}
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			string folder = Path.Combine("Resources", Path.GetDirectoryName(path));
			if (Directory.Exists(folder))
			{
				foreach (string file in Directory.GetFiles(folder))
				{
					if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(path))
					{
						return new AudioClip(Path.GetFileName(path), WavLength(File.ReadAllBytes(file)));
					}
				}
			}
			return null;
		}

		// Seconds of sound in a PCM WAV file: the data chunk's size over the header's bytes a second.
		static float WavLength(byte[] wav)
		{
			if (wav.Length < 44)
			{
				return 0f;
			}
			int bytesPerSecond = BitConverter.ToInt32(wav, 28);
			for (int i = 12; i + 8 <= wav.Length && bytesPerSecond > 0; i += 8 + BitConverter.ToInt32(wav, i + 4))
			{
				if (Encoding.ASCII.GetString(wav, i, 4) == "data")
				{
					return (float)BitConverter.ToInt32(wav, i + 4) / bytesPerSecond;
				}
			}
			return 0f;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
		}
	}
}
