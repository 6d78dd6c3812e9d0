/*
 * Drives the exercise level, mostly level 5, through a fresh Game per test. Each test first sets
 * Program's static choices, then calls game.Start to load the level and run one frame. It then
 * sends clicks and other commands through game.host.Run, or runs frames and real sleeps. The
 * checks read the captured console output, objects found by name, the single GUI label, the
 * narration AudioSource and Engine.level.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

public class ExerciseTests : IDisposable
{
	private Game game = new Game();

	public void Dispose()
	{
		game.Dispose();
	}

	/// <summary>
	/// The narration AudioSource lives on the object named quitbutton. GameObject.Find skips
	/// inactive objects, so this getter throws if that object is missing or inactive.
	/// </summary>
	static AudioSource Narration
	{
		get { return GameObject.Find("quitbutton").GetComponent<AudioSource>(); }
	}

	/// <summary>
	/// Single throws unless exactly one GUI label was drawn, so every use expects the one step
	/// label.
	/// </summary>
	static string Label
	{
		get { return Engine.guiLabels.Single(); }
	}

	/// <summary>
	/// The program number must be set before Start, because the level reads it while loading. The
	/// step duration can only be set after the first frame has created PainfulThoughts.
	/// </summary>
	void StartPainfulThoughtsWithAGoodSparkle(int stepDuration)
	{
		Program.scanProgramNumber = 10;
		game.Start(5);
		GameObject.Find("PainfulThoughts").GetComponent<PainfulThoughts>().stepDuration = stepDuration;
		game.host.Run("click chest");
	}

	[Fact]
	public void BodyScanPlaysTingAndWaitsForTheNarrationOfItsStep()
	{
		Program.ting = true;
		// Writes a silent 0.5 s clip for step 1, so the 0.6 s wait below runs past its end and the
		// narration clip is cleared.
		Game.Clip("Resources/1/bodyscannarrationEN/1.wav", 0.5f);
		game.Start(5);
		Assert.Contains("audio: ting", game.Output);
		Assert.Contains("1/bodyscannarrationEN/1", game.Output);
		Assert.Contains("audio: 1", game.Output);
		Assert.True(Narration.isPlaying);
		game.host.Wait(0.6f);
		Assert.Null(Narration.clip);
	}

	[Fact]
	public void MutedBodyScanPlaysNoSound()
	{
		// The chained assignment turns both ting and mute on, yet no audio line may appear and the
		// scene's AudioSource must be disabled.
		Program.ting = Program.mute = true;
		Game.Clip("Resources/1/bodyscannarrationEN/1.wav", 0.5f);
		game.Start(5);
		Assert.DoesNotContain("audio:", game.Output);
		Assert.False(GameObject.Find("scene").GetComponent<AudioSource>().enabled);
	}

	[Fact]
	public void CameraAndSparkleMoveToTheStepsPlace()
	{
		game.Start(5);
		// Each position check allows 0.001 of drift, first at step 0's place and then, after one
		// goforwards, at step 1's place.
		Assert.True(Vector3.Distance(Camera.main.transform.position, new Vector3(-0.998224f, 2.319432f, 5.060069f)) < 0.001f);
		Assert.True(Vector3.Distance(GameObject.Find("Sparkle").transform.position, new Vector3(0.01f, 1.19f, -0.055f)) < 0.001f);
		game.host.Run("click goforwards");
		Assert.True(Vector3.Distance(Camera.main.transform.position, new Vector3(-0.5506183f, 0.2542916f, 0.5533258f)) < 0.001f);
		Assert.True(Vector3.Distance(GameObject.Find("Sparkle").transform.position, new Vector3(0.1235426f, 0.0299209f, 0.2188762f)) < 0.001f);
	}

	[Fact]
	public void RandomOrderShufflesTheSteps()
	{
		Program.random = true;
		game.Start(5);
		// The first step plus four forward clicks gives five narration paths in the output, whose
		// numbers must not come out in the plain order 1 to 5.
		for (int i = 0; i < 4; i++)
		{
			game.host.Run("click goforwards");
		}
		string[] order = Regex.Matches(game.Output, "bodyscannarrationEN/(\\d+)").Select(m => m.Groups[1].Value).ToArray();
		Assert.Equal(5, order.Length);
		Assert.NotEqual("1 2 3 4 5", string.Join(" ", order));
	}

	[Fact]
	public void AfterTheLastStepsTimeTheScanReturnsToTheMenu()
	{
		// Level 0 is the menu. Closing the how-to help loads scenery 5 set by Game, and 56 forward
		// clicks reach the last step.
		game.Start(0);
		game.host.Run("click startbutton");
		game.host.Run("click closehow");
		for (int i = 0; i < 56; i++)
		{
			game.host.Run("click goforwards");
		}
		Assert.StartsWith("Step:56", Label);
		game.host.Run("click pause");
		// Time is real here. After 9 s the scan is still in level 5, and after 10.5 s in all it is
		// back in the menu, level 0.
		Thread.Sleep(9000);
		game.host.Frame();
		Assert.Equal(5, Engine.level);
		Thread.Sleep(1500);
		game.host.Frame();
		Assert.Equal(0, Engine.level);
	}

	[Fact]
	public void ControlsStepPauseAndQuit()
	{
		game.Start(5);
		Assert.Null(GameObject.Find("loopindicator"));
		game.host.Run("click goforwards");
		Assert.StartsWith("Step:1 at (x:10, y:550", Label);
		// After 300 ms and one frame the goforwards button has popped back up.
		Thread.Sleep(300);
		game.host.Frame();
		Assert.False(Game.Down("goforwards"));
		// Two successive frames must give the loop indicator different rotations, so it spins
		// while a step plays. Pausing removes it and going back shows it again.
		Quaternion turn = GameObject.Find("loopindicator").transform.localRotation;
		game.host.Frame();
		Assert.NotEqual(turn.eulerAngles, GameObject.Find("loopindicator").transform.localRotation.eulerAngles);
		game.host.Run("click pause");
		Assert.Null(GameObject.Find("loopindicator"));
		game.host.Run("click goback");
		Assert.StartsWith("Step:0", Label);
		Assert.NotNull(GameObject.Find("loopindicator"));
		game.host.Run("click quitbutton");
		Assert.Equal(0, Engine.level);
	}

	[Fact]
	public void PauseHoldsTheStepsTimeAndItsNarration()
	{
		StartPainfulThoughtsWithAGoodSparkle(1);
		game.host.Run("click legs 2");
		game.host.Run("click playbutton");
		game.host.Run("click pause");
		// The 1.2 s spent paused is longer than the 1 s step, yet the label stays at step 0, so
		// paused time does not count.
		Thread.Sleep(1200);
		game.host.Run("click pause");
		Assert.StartsWith("Step:0", Label);
		// A 5 s clip keeps step 2's narration going across the pause clicks below. The test
		// expects no narration after the two clicks that follow goforwards and narration after a
		// third.
		Game.Clip("Resources/10/painfulthoughtsEN/2.wav", 5f);
		game.host.Run("click goforwards");
		game.host.Run("click pause");
		game.host.Run("click pause");
		Assert.False(Narration.isPlaying);
		game.host.Run("click pause");
		Assert.True(Narration.isPlaying);
	}

	[Fact]
	public void HelpInTheExerciseShowsAndCloses()
	{
		game.Start(5);
		game.host.Run("click helpbutton");
		Assert.NotNull(GameObject.Find("exercise"));
		game.host.Run("click closeexercise");
		Assert.Null(GameObject.Find("helpsystem"));
	}

	[Fact]
	public void PausingStopsGameTimeAndSilencesTheNarration()
	{
		Game.Clip("Resources/1/bodyscannarrationEN/1.wav", 5f);
		game.Start(5);
		// These are host commands, not clicks. Pausing drops the frame rate to 1 and freezes
		// Time.time, and resuming restores 30 and the narration clip.
		game.host.Run("pause");
		Assert.Equal(1, Application.targetFrameRate);
		Assert.False(Narration.isPlaying);
		float time = Time.time;
		game.host.Frame();
		Assert.Equal(time, Time.time);
		game.host.Run("resume");
		Assert.Equal(30, Application.targetFrameRate);
		Assert.True(Narration.enabled);
		Assert.NotNull(Narration.clip);
		game.host.Frame();
		Assert.True(Time.time > time);
	}

	[Fact]
	public void PainfulThoughtsOrbitsAndZooms()
	{
		Program.scanProgramNumber = 10;
		game.Start(5);
		Transform camera = Camera.main.transform;
		Vector3 before = camera.position;
		game.host.Run("drag 100 0");
		Assert.NotEqual(before, camera.position);
		// A horizontal drag must orbit, keeping the distance to the origin to three decimals. A
		// pinch must bring the camera more than 0.1 closer.
		Assert.Equal(Vector3.Distance(before, Vector3.zero), Vector3.Distance(camera.position, Vector3.zero), 3);
		game.host.Run("pinch 100");
		Assert.True(Vector3.Distance(camera.position, Vector3.zero) < Vector3.Distance(before, Vector3.zero) - 0.1f);
	}

	[Fact]
	public void PainfulThoughtsPlaysStepsBuiltFromTheSparkles()
	{
		// With a step duration of 0, the first playbutton click removes goback and the body-part
		// clicks make one good and one bad sparkle clone. The second click plays steps that
		// include narration 1 at least twice and narration 6.
		StartPainfulThoughtsWithAGoodSparkle(0);
		game.host.Run("click playbutton");
		Assert.Null(GameObject.Find("goback"));
		game.host.Run("click belly 3");
		game.host.Run("click legs 2");
		Assert.NotNull(GameObject.Find("goodsparkle(Clone)"));
		Assert.NotNull(GameObject.Find("badsparkle(Clone)"));
		Assert.Equal(2, Engine.objects.Count(g => g.name.EndsWith("sparkle(Clone)")));
		game.host.Run("click playbutton");
		Assert.NotNull(GameObject.Find("goback"));
		Assert.True(Regex.Matches(game.Output, "painfulthoughtsEN/1\\n").Count >= 2);
		Assert.Contains("painfulthoughtsEN/6", game.Output);
	}
}
