/*
 * Tests the menu, level 0. It loads saved choices and falls back to the system language when none
 * is saved. The selector, toggle and language buttons write Program's static choices. The web and
 * help buttons work, and the start button shows an ad and the how-to help, then on closing saves
 * to PlayerPrefs and loads the scenery. The unlock and restore buttons pop back up, and the bobber
 * moves between its heights.
 */
using System;
using UnityEngine;
using Xunit;

public class MenuTests : IDisposable
{
	private Game game = new Game();

	public void Dispose()
	{
		game.Dispose();
	}

	[Fact]
	public void MenuOpensWithTheChoicesLastSaved()
	{
		Program.sceneryNumber = 2;
		Program.scanProgramNumber = 10;
		Program.durationSelectionNumber = 5;
		Program.ting = Program.random = true;
		Program.languageCode = "FI";
		// The saved values are then overwritten in memory, so the asserts after Start show that
		// loading the menu restores 2, FI and the toggles from the save.
		Program.SaveLatestExercise();
		Program.sceneryNumber = 5;
		Program.ting = Program.random = false;

		game.Start(0);

		Assert.Equal(2, Program.sceneryNumber);
		Assert.Equal("FI", Program.languageCode);
		Assert.True(Game.Down("scn2") && Game.Down("pgm10") && Game.Down("dur5"));
		Assert.False(Game.Down("scn5") || Game.Down("pgm1") || Game.Down("dur3"));
		Assert.True(Game.Down("tingbutton") && Game.Down("randombutton"));
		Assert.False(Game.Down("mutebutton"));
		Assert.Null(GameObject.Find("Lock"));
		Assert.Null(GameObject.Find("Trial"));
	}

	[Fact]
	public void LanguageComesFromTheSystemWhenNoneIsSaved()
	{
		Environment.SetEnvironmentVariable("LANG", "fi_FI.UTF-8");
		game.Start(0);
		Assert.Equal("FI", Program.languageCode);
	}

	[Fact]
	public void SelectorButtonSetsItsNumberAndRaisesTheOthers()
	{
		game.Start(0);
		// The click sets the number and raises pgm1 in the same bar only, leaving dur3 down in the
		// other bar.
		game.host.Run("click pgm3");
		Assert.Equal(3, Program.scanProgramNumber);
		Assert.True(Game.Down("pgm3"));
		Assert.False(Game.Down("pgm1"));
		Assert.True(Game.Down("dur3"));
	}

	[Fact]
	public void LanguageButtonsSetTheNarrationLanguage()
	{
		game.Start(0);
		game.host.Run("click fibutton");
		Assert.Equal("FI", Program.languageCode);
		game.host.Run("click enbutton");
		Assert.Equal("EN", Program.languageCode);
	}

	[Fact]
	public void ToggleButtonsTurnTheirSettingOnAndOff()
	{
		game.Start(0);
		// One click each turns all three on, and a second click on random and mute turns just
		// those off.
		foreach (string name in new[] { "mutebutton", "tingbutton", "randombutton" })
		{
			game.host.Run("click " + name);
		}
		Assert.True(Program.mute && Program.ting && Program.random);
		game.host.Run("click randombutton");
		game.host.Run("click mutebutton");
		Assert.False(Program.random || Program.mute);
		Assert.True(Program.ting);
	}

	[Fact]
	public void WebGuideOpensThePageOfTheLanguage()
	{
		game.Start(0);
		game.host.Run("click webbutton");
		// The page is chosen at click time from languageCode, so one click gives the English page
		// and the next the Finnish one.
		Program.languageCode = "FI";
		game.host.Run("click webbutton");
		Assert.Contains("url: http://www.mindfulness-app.example/how-am-i-supposed-to-use-the-app/", game.Output);
		Assert.Contains("url: http://www.mindfulness-app.example/fi/miten-sovellusta-on-oikein-tarkoitus-kayttaa/", game.Output);
	}

	[Fact]
	public void HelpShowsItsTopicAndCloses()
	{
		game.Start(0);
		game.host.Run("click helpbutton");
		Assert.NotNull(GameObject.Find("what"));
		Assert.Null(GameObject.Find("how"));
		game.host.Run("click closewhat");
		Assert.Null(GameObject.Find("helpsystem"));
		Assert.Equal(0, Engine.level);
	}

	[Fact]
	public void StartShowsAnAdAndHelpThenClosingItSavesAndLoadsTheScenery()
	{
		game.Start(0);
		game.host.Run("click scn2");
		game.host.Run("click tingbutton");
		// Start only shows the ad and the how-to help, staying in level 0. Closing the help loads
		// scenery 2 and saves its number, with ting stored as 1.
		game.host.Run("click startbutton");
		Assert.Contains("ad: shown", game.Output);
		Assert.NotNull(GameObject.Find("how"));
		Assert.Equal(0, Engine.level);
		game.host.Run("click closehow");
		Assert.Equal(2, Engine.level);
		Assert.Equal(2, PlayerPrefs.GetInt("sceneryNumber", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("ting", 0));
	}

	[Fact]
	public void UnlockAndRestoreButtonsPopBackUp()
	{
		game.Start(0);
		game.host.Run("click unlockbutton");
		game.host.Run("click restorebutton");
		Assert.False(Game.Down("unlockbutton") || Game.Down("restorebutton"));
		Assert.Contains("Unlock clicked", game.Output);
		Assert.Contains("Restore clicked", game.Output);
	}

	[Fact]
	public void UpDownBobsBetweenTheHeights()
	{
		game.Start(0);
		Transform bobber = GameObject.Find("bobber").transform;
		// Lowest starts at 2 and follows the bobber only once highest has passed 1.9, so the 150
		// frames must show it rising near 2 and then dropping near 0.
		float highest = 0;
		float lowest = 2;
		for (int frame = 0; frame < 150; frame++)
		{
			game.host.Frame();
			highest = Math.Max(highest, bobber.localPosition.y);
			lowest = highest > 1.9f ? Math.Min(lowest, bobber.localPosition.y) : lowest;
		}
		Assert.InRange(highest, 1.9f, 2f);
		Assert.InRange(lowest, 0f, 0.1f);
	}
}
