/*
 * Registers the builders that Engine calls on LoadLevel: level 0 makes the menu, and levels 1 to 5
 * share one scenery builder. Each builder makes objects with Make, adds components and sets the
 * fields the scripts read. The engine holds back Awake until the builder returns, so every object
 * exists before any script wakes. Within a builder, order still matters: GameObject.Find only
 * finds objects that earlier lines have already made.
 */
using UnityEngine;

namespace Example
{
	// Makes each level's objects and components, in place of Unity's scene files.
	public static class Scenes
	{
		public static void Register()
		{
			Engine.RegisterLevel(0, BuildMenu);
			// 1 to 5 inclusive; no other index gets a builder.
			for (int level = 1; level <= 5; level++)
			{
				Engine.RegisterLevel(level, BuildScenery);
			}
		}

		static GameObject Make(string name, Transform parent, float x, float y, float z)
		{
			GameObject go = new GameObject(name);
			// The parent is set before localPosition, so x, y and z are relative to the parent, or
			// to the world when parent is null.
			go.transform.parent = parent;
			go.transform.localPosition = new Vector3(x, y, z);
			return go;
		}

		static ClickButton Button(string name, Transform parent, float x, float y, string message, string parameter = "")
		{
			GameObject go = Make(name, parent, x, y, 0);
			// Gives Click's Sees test something to raycast against.
			go.AddComponent<SphereCollider>().radius = 0.5f;
			ClickButton button = go.AddComponent<ClickButton>();
			button.ClickMessageName = message;
			button.Parameter = parameter;
			return button;
		}

		/// <summary>
		/// Adds a SelectorBar and one button per number, named name + number (for example "pgm10"),
		/// with the number as its parameter. Buttons are 1.5 apart from x = -3.75: i = 0 gives (0 -
		/// 2.5) × 1.5 = -3.75, and i = 5 gives 3.75. The bar and its buttons share the group name.
		/// </summary>
		static void Selector(string name, Transform parent, float y, SelectorBar.SelectorFor selects, params int[] numbers)
		{
			GameObject bar = Make(name, parent, 0, y, 0);
			SelectorBar selector = bar.AddComponent<SelectorBar>();
			selector.selects = selects;
			selector.group = name;
			for (int i = 0; i < numbers.Length; i++)
			{
				Button(name + numbers[i], bar.transform, (i - 2.5f) * 1.5f, 0, "selectionClicked", numbers[i].ToString()).group = name;
			}
		}

		/// <summary>
		/// Puts a Help object 2 units nearer the menu camera. Each topic becomes a child page,
		/// named by the topic so Help.Show can match it, holding a close button at (4, 3.5).
		/// </summary>
		static void HelpSystem(Transform parent, params string[] topics)
		{
			GameObject help = Make("helpsystem", parent, 0, 0, -2);
			help.AddComponent<Help>();
			foreach (string topic in topics)
			{
				Button("close" + topic, Make(topic, help.transform, 0, 0, 0).transform, 4, 3.5f, "closehelp");
			}
		}

		static void BuildMenu()
		{
			// A menu camera 10 units back on z, with no rotation set.
			Make("camera", null, 0, 0, -10).AddComponent<Camera>();
			GameObject root = Make("menu", null, 0, 0, 0);
			root.AddComponent<Program>();
			// Prefab gives an object kept out of the scene.
			root.AddComponent<UserInput>().touchEffect = Engine.Prefab("toucheffect");
			Selector("scn", root.transform, 3f, SelectorBar.SelectorFor.ScanScenery, 1, 2, 3, 4, 5);
			Selector("pgm", root.transform, 1.5f, SelectorBar.SelectorFor.ScanProgram, 1, 2, 3, 4, 5, 10);
			Selector("dur", root.transform, 0f, SelectorBar.SelectorFor.ScanDuration, 1, 2, 3, 4, 5);
			Button("fibutton", root.transform, -1, -1.5f, "finnish");
			Button("enbutton", root.transform, 1, -1.5f, "english");
			// These three buttons stay down after a click.
			Button("mutebutton", root.transform, -2, -3, "mutemute").StaysDown = true;
			Button("tingbutton", root.transform, 0, -3, "tingting").StaysDown = true;
			Button("randombutton", root.transform, 2, -3, "toggle", "random").StaysDown = true;
			Button("webbutton", root.transform, -5, -4.5f, "openweb");
			Button("unlockbutton", root.transform, -3, -4.5f, "unlock");
			Button("restorebutton", root.transform, -1, -4.5f, "restoretransactions");
			Button("helpbutton", root.transform, 1, -4.5f, "help", "what");
			Button("startbutton", root.transform, 3, -4.5f, "getonthescene");
			HelpSystem(root.transform, "how", "what");
			// Only works after the Selector calls above have made pgm10 and dur4. The marks sit
			// 0.6 above those buttons.
			Make("Lock", GameObject.Find("pgm10").transform, 0, 0.6f, 0);
			Make("Trial", GameObject.Find("dur4").transform, 0, 0.6f, 0);
			Make("bobber", Make("decoration", null, 6, -1.5f, 0).transform, 0, 0, 0).AddComponent<UpDown>();
			root.AddComponent<MainMenu>();
		}

		/// <summary>
		/// A root with a Sparkle child and four body parts from head to legs, each with a 0.2
		/// sphere collider that a raycast can hit.
		/// </summary>
		static GameObject Figure(string name)
		{
			GameObject figure = Make(name, null, 0, 0, 0);
			Make("Sparkle", figure.transform, 0, 0, 0);
			string[] parts = { "head", "chest", "belly", "legs" };
			float[] heights = { 0.7f, 0.35f, 0f, -0.5f };
			for (int i = 0; i < parts.Length; i++)
			{
				Make(parts[i], figure.transform, 0, heights[i], 0).AddComponent<SphereCollider>().radius = 0.2f;
			}
			return figure;
		}

		static void BuildScenery()
		{
			GameObject main = Make("maincamera", null, 0, 0.5f, 3);
			main.AddComponent<Camera>();
			main.AddComponent<AudioSource>();
			// Its target is set at the end to ThoughtFemale.
			MouseOrbit orbit = main.AddComponent<MouseOrbit>();
			// Placed at x = 100 like Scan below, so the scan buttons face this camera, away from
			// the figures at the origin. Click then picks this camera as the nearest one that sees
			// them.
			Make("buttoncamera", null, 100, 0, -10).AddComponent<Camera>();
			Make("scene", null, 0, 0, 0).AddComponent<AudioSource>();

			GameObject scan = Make("Scan", null, 100, 0, 0);
			scan.AddComponent<BodyScanProgram>();
			scan.AddComponent<FocusManager>();
			scan.AddComponent<TeknoData>();
			// A blank placeholder for the ting sound, which does not ship.
			scan.AddComponent<AudioSource>().clip = new AudioClip("ting", 1f);
			Button("goback", Make("gobackbackpanel", scan.transform, -6, -4.5f, 0).transform, 0, 0, "goback");
			Transform playandpause = Make("playandpausepanel", scan.transform, -4, -4.5f, 0).transform;
			Button("pause", playandpause, 0, 0, "stay");
			Make("loopindicator", playandpause, 0, 1.2f, 0).AddComponent<PauseIndicator>().islooping = true;
			Button("goforwards", Make("goforwardsbackpanel", scan.transform, -2, -4.5f, 0).transform, 0, 0, "goforwards");
			// The quit button carries its own AudioSource.
			Button("quitbutton", Make("quitbuttonbackpanel", scan.transform, 6, -4.5f, 0).transform, 0, 0, "quit").gameObject.AddComponent<AudioSource>();
			Button("playbutton", Make("playbuttonbackpanel", scan.transform, 4, -4.5f, 0).transform, 0, 0, "playpainfulthoughts");
			GameObject thoughts = Make("PainfulThoughts", scan.transform, 0, 0, 0);
			thoughts.AddComponent<PainfulThoughts>();
			TapSparkles sparkles = thoughts.AddComponent<TapSparkles>();
			sparkles.goodSparkle = Engine.Prefab("goodsparkle");
			sparkles.badSparkle = Engine.Prefab("badsparkle");
			Make("LookDirectionHelper", thoughts.transform, 0, 0, 0);
			Button("helpbutton", scan.transform, 6, 4.5f, "help", "exercise");
			HelpSystem(scan.transform, "exercise");

			Figure("BodyScanFemale");
			// The target is set only once the figure exists.
			orbit.target = Figure("ThoughtFemale").transform;
			Make("input", null, 0, 0, 0).AddComponent<UserInput>().touchEffect = Engine.Prefab("toucheffect");
		}
	}
}
