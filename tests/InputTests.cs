/*
 * Registers level 9, a camera at z -10 looking at two sphere buttons under a Receiver, and tests
 * touch and click handling on it. The mouse is driven through Input.mouseHeld and
 * Input.mousePosition, and the fingers through Input.touches. Each Engine.Frame advances 0.1 s, so
 * frame counts read as tenths of a second. RulesTests at the end checks the selector fallback and
 * the Finnish share texts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// hit is private and is reached only by name: the buttons below get "hit" as their
/// ClickMessageName and their own name as its argument.
/// </summary>
public class Receiver : MonoBehaviour
{
	public List<string> heard = new List<string>();

	void hit(string name)
	{
		heard.Add(name);
	}
}

// Two buttons on one line of sight, "near" before "far", under a Receiver.
public class InputTests : IDisposable
{
	private Game game = new Game();
	private Receiver receiver;

	public InputTests()
	{
		Engine.RegisterLevel(9, () =>
		{
			new GameObject("camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
			new GameObject("input").AddComponent<UserInput>().touchEffect = Engine.Prefab("effect");
			receiver = new GameObject("receiver").AddComponent<Receiver>();
			foreach (string name in new[] { "near", "far" })
			{
				GameObject button = new GameObject(name);
				button.transform.parent = receiver.transform;
				// Near sits at z -5 and far at z 0, both on the ray from a camera at z -10 through
				// the screen centre.
				button.transform.localPosition = new Vector3(0, 0, name == "near" ? -5 : 0);
				button.AddComponent<SphereCollider>();
				ClickButton click = button.AddComponent<ClickButton>();
				click.ClickMessageName = "hit";
				click.Parameter = name;
			}
		});
		game.Start(9);
		Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
	}

	public void Dispose()
	{
		game.Dispose();
	}

	/// <summary>
	/// Sets the held state, then advances the given number of 0.1 s frames.
	/// </summary>
	static void Press(bool held, int frames = 1)
	{
		Input.mouseHeld = held;
		for (int i = 0; i < frames; i++)
		{
			Engine.Frame(0.1f);
		}
	}

	[Fact]
	public void TouchSendsOnTouchedOnceToTheNearestTouchable()
	{
		// The second press comes 0.1 s after the first release and still belongs to the same
		// touch, so only one near is heard. After 0.7 s released the touch is over, and a new
		// press is heard again.
		Press(true, 5);
		Press(false);
		Press(true);
		Press(false, 7);
		Assert.Equal(new[] { "near" }, receiver.heard);
		Press(true);
		Assert.Equal(new[] { "near", "near" }, receiver.heard);
	}

	[Fact]
	public void QuickClicksCountTapsAndTheTouchEndsHalfASecondAfterTheLastPress()
	{
		// Two presses in one touch count as 2 taps. The touch is still there after 0.4 s released
		// and gone after 0.6 s, matching its half-second end.
		Press(true);
		Press(false);
		Press(true);
		Press(false, 4);
		Assert.Equal(2, UserTouch.GetAny().Taps());
		Press(false, 2);
		Assert.Null(UserTouch.GetAny());
	}

	[Fact]
	public void TouchEffectFollowsAMovingTouchAndGoesWithIt()
	{
		// Holding still for two frames makes no effect. A 5 pixel move makes one, and the release
		// removes it.
		Press(true, 2);
		Assert.Null(GameObject.Find("effect(Clone)"));
		Input.mousePosition = new Vector3(Screen.width / 2 + 5, Screen.height / 2, 0);
		Press(true, 2);
		Assert.NotNull(GameObject.Find("effect(Clone)"));
		Press(false);
		Assert.Null(GameObject.Find("effect(Clone)"));
	}

	[Fact]
	public void ZoomDeltaIsPositiveWhenFingersCloseAndNegativeWhenTheyPart()
	{
		float[] zoom = new float[3];
		for (int i = 0; i < 3; i++)
		{
			// Half gaps of 100, 80 and 60 put the fingers at 300 and 500, then 320 and 480, then
			// 340 and 460, closing in. The jump to 100 and 700 parts them.
			float half = 100 - 20 * i;
			Input.touches = new[] { Finger(0, 400 - half, i), Finger(1, 400 + half, i) };
			Engine.Frame(0.1f);
			zoom[i] = UserTouch.GetZoomDelta();
		}
		Assert.True(zoom[2] > 0);
		Input.touches = new[] { Finger(0, 100, 3), Finger(1, 700, 3) };
		Engine.Frame(0.1f);
		Engine.Frame(0.1f);
		Assert.True(UserTouch.GetZoomDelta() < 0);
	}

	static Touch Finger(int id, float x, int frame)
	{
		// Finger 0 and 1 stay on y 300, with the Began phase only on frame 0.
		return new Touch { fingerId = id, position = new Vector2(x, 300), phase = frame == 0 ? TouchPhase.Began : TouchPhase.Moved };
	}

	[Fact]
	public void ExcludedAreaIgnoresATouch()
	{
		// The excluded rect spans x 300 to 500 and y 200 to 400, so a press there neither reaches
		// a button nor starts a touch.
		UserTouch.ExcludeScreenArea(new Rect(300, 200, 200, 200));
		Press(true);
		Press(false);
		Assert.Empty(receiver.heard);
		Assert.Null(UserTouch.GetAny());
	}

	[Fact]
	public void OldInputFindsTheTouchedColliderByMouseAndTouch()
	{
		RaycastHit where;
		float distance;
		MonoBehaviour far = GameObject.Find("far").GetComponent<ClickButton>();
		Assert.False(OldMelmebexInput.UserTouched(far, out where, out distance));
		Press(true);
		Assert.True(OldMelmebexInput.UserTouched(far, out where, out distance));
		// Camera at z -10 and far's centre at z 0 give 10. A distance of 9.5 matches a hit on the
		// sphere's surface 0.5 in front.
		Assert.Equal(9.5, distance, 3);
		Press(false);
		Input.touches = new[] { new Touch { position = new Vector2(400, 300) } };
		Assert.True(OldMelmebexInput.UserTouched(far, out where, out distance));
		Input.touches = new[] { new Touch { position = new Vector2(10, 10) } };
		Assert.False(OldMelmebexInput.UserTouched(far, out where, out distance));
	}

	[Fact]
	public void OldInputAxesAndButtonsComeFromTouchesOrInput()
	{
		Input.axes["Horizontal"] = 0.5f;
		Input.buttonsDown.Add("Fire1");
		Assert.Equal(0.5f, OldMelmebexInput.GetAxisRaw("Horizontal"));
		Assert.True(OldMelmebexInput.GetButtonDown("Fire1"));
		Input.buttonsDown.Add("Jump");
		Assert.True(OldMelmebexInput.GetButtonDown("Jump"));
		// The touch outranks the Horizontal axis of 0.5 set above, and the axes take the sign of
		// its delta of -3 and 2, giving -1 and 1.
		Input.touches = new[] { new Touch { deltaPosition = new Vector2(-3, 2) } };
		Assert.Equal(-1f, OldMelmebexInput.GetAxisRaw("Horizontal"));
		Assert.Equal(1f, OldMelmebexInput.GetAxisRaw("Vertical"));
		Input.axes.Clear();
		Input.buttonsDown.Clear();
		Assert.False(OldMelmebexInput.GetButtonDown("Fire1"));
		new GameObject("old").AddComponent<OldMelmebexInput>();
		Input.touches = new Touch[0];
		// With no touches, a held mouse moved by -20 and 10 between frames gives the same signs
		// once an OldMelmebexInput object exists.
		Press(true);
		Input.mousePosition += new Vector3(-20, 10, 0);
		Press(true);
		Assert.Equal(-1f, OldMelmebexInput.GetAxisRaw("Horizontal"));
		Assert.Equal(1f, OldMelmebexInput.GetAxisRaw("Vertical"));
	}
}

public class RulesTests : IDisposable
{
	private Game game = new Game();

	public void Dispose()
	{
		game.Dispose();
	}

	[Fact]
	public void SelectionFallsBackToTheDefaultWhenNoButtonIsDown()
	{
		game.Start(0);
		SelectorBar bar = GameObject.Find("dur").GetComponent<SelectorBar>();
		// A selection of 2 comes back as 2. A selection of 9 comes back as the given default of 4,
		// as no button 9 is down.
		bar.SetSelection(2);
		Assert.Equal(2, bar.GetSelection(4));
		bar.SetSelection(9);
		Assert.Equal(4, bar.GetSelection(4));
	}

	[Fact]
	public void ShareTextsAreFinnishWhenTheSystemIs()
	{
		// Game sets LANG to en_US, so texts stay English. After fi_FI they are translated, and
		// unknown texts come back unchanged.
		Assert.False(Program.IsFinnish);
		Assert.Equal("Mindfulness exercise", Program._E("Mindfulness exercise"));
		Environment.SetEnvironmentVariable("LANG", "fi_FI.UTF-8");
		Assert.True(Program.IsFinnish);
		Assert.Equal("Tietoisuustaitoharjoitus", Program._E("Mindfulness exercise"));
		Assert.Equal("Odota hyväksyntää...", Program._E("Waiting for approval..."));
		Assert.Equal("Something else", Program._E("Something else"));
	}
}
