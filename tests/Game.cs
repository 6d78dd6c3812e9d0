/*
 * Gives each test a scene of its own: the constructor makes a random temp folder the current
 * directory, resets Program's static choices, the input and the time scale, and sends the console
 * into a StringWriter. Start loads a level and runs one frame, and Dispose restores the console
 * and deletes the folder. Because these are process-wide statics, the assembly attribute runs
 * tests one at a time.
 */
using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game from the example's builders, in a folder of its own, with frames that take no real time.
public class Game : IDisposable
{
	public Host host = new Host { realTime = false };
	private StringWriter output = new StringWriter();
	private TextWriter console = Console.Out;
	private string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

	public Game()
	{
		Directory.CreateDirectory(folder);
		Directory.SetCurrentDirectory(folder);
		Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
		Program.sceneryNumber = 5;
		Program.scanProgramNumber = 1;
		Program.durationSelectionNumber = 3;
		Program.random = Program.ting = Program.mute = false;
		Program.languageCode = "EN";
		// Tests begin behind the lock, which only the menu's own code lifts.
		Program.Unlocked = false;
		UserTouch.Reset();
		Input.mouseHeld = false;
		Input.touches = new Touch[0];
		Time.timeScale = 1;
		Console.SetOut(output);
	}

	public string Output
	{
		get { return output.ToString(); }
	}

	public void Start(int level)
	{
		Engine.LoadLevel(level);
		host.Frame();
	}

	/// <summary>
	/// Throws if no active object has that name or it has no ClickButton.
	/// </summary>
	public static bool Down(string name)
	{
		return GameObject.Find(name).GetComponent<ClickButton>().IsDown;
	}

	/// <summary>
	/// Writes a mono 8-bit PCM WAV of silence at 8000 Hz, so one byte is one sample. For example,
	/// 0.5 s gives 4000 data bytes, a RIFF size of 4036, and byte rate and block align of 8000 and
	/// 1.
	/// </summary>
	public static void Clip(string path, float seconds)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		int rate = 8000;
		int size = (int)(rate * seconds);
		using (BinaryWriter w = new BinaryWriter(File.Create(path)))
		{
			w.Write("RIFF"u8);
			w.Write(36 + size);
			w.Write("WAVEfmt "u8);
			w.Write(16);
			w.Write((short)1);
			w.Write((short)1);
			w.Write(rate);
			w.Write(rate);
			w.Write((short)1);
			w.Write((short)8);
			w.Write("data"u8);
			w.Write(size);
			w.Write(new byte[size]);
		}
	}

	public void Dispose()
	{
		Console.SetOut(console);
		// Leaves the folder first so it is no longer the current directory when it is deleted.
		Directory.SetCurrentDirectory(Path.GetTempPath());
		Directory.Delete(folder, true);
	}
}
