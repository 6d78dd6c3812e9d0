/*
 * Drives the main menu. Start applies runtime settings, loads the saved exercise choices into
 * Program and shows them on three selector bars and the toggle buttons. Button messages sent
 * upward by ClickButton land in the public lowercase methods, which write Program's static
 * settings. Starting an exercise first shows the "how" help topic. When that help is closed, Play
 * reads the selectors, saves the choices and loads the scenery scene. Every frame MaybeUnlock
 * hides all objects named Lock and Trial once Program reports unlocked.
 */
using UnityEngine;
using System;

public class MainMenu : MonoBehaviour {

	private const float fps = 15f;
	
	private const string scanscenerycylindername = "scn";
	private const string scanprogramcylindername = "pgm";
	private const string scandurationcylindername = "dur";
	
	private ClickButton finnishb;		
	private ClickButton englishb;		

	private GameObject socialFrame;
	
	private GameObject helpsystem;
		
	private GameObject unlockbutton;
	private GameObject restorebutton;
	
	private UILabel unlockmessage;
	private UILabel restoremessage;
	
	public GameObject breakEffect = null;
	public AudioClip breakSound = null;
	
	Timer lockBreakTimer;

	private void UpdateView()
	{		
		GetSelector(scanscenerycylindername).SetSelection(Program.sceneryNumber);
		GetSelector(scanprogramcylindername).SetSelection(Program.scanProgramNumber);
		GetSelector(scandurationcylindername).SetSelection(Program.durationSelectionNumber);
		
		finnishb = GameObject.Find("fibutton").GetComponent<ClickButton>();
		englishb = GameObject.Find("enbutton").GetComponent<ClickButton>();
		unlockbutton = GameObject.Find("unlockbutton");
		restorebutton = GameObject.Find("restorebutton");
		
		// Only initiallyDown is set for the language buttons, which takes effect through
		// ClickButton.Start assigning it to IsDown.
		this.finnishb.initiallyDown = Program.languageCode.ToLower().Equals("fi");
		this.englishb.initiallyDown = Program.languageCode.ToLower().Equals("en");		
		
		MaybeUnlock();
		
		GameObject.Find("mutebutton").GetComponent<ClickButton>().IsDown = Program.mute;
		GameObject.Find("tingbutton").GetComponent<ClickButton>().IsDown = Program.ting;
		GameObject.Find("randombutton").GetComponent<ClickButton>().IsDown = Program.random;
	}

	private static bool firstStart = true;
	
	static void MaybeUnlock()
	{
		Program.Unlock();
		
		if(Program.Unlocked)		
		{					
			GameObject go = GameObject.Find("Lock");
			// GameObject.Find returns only active objects, so deactivating each match lets the
			// loop reach the next one until none are left.
			while( go != null )
			{
				go.SetActive( false );
				go = GameObject.Find("Lock");				
			}
			
			go = GameObject.Find("Trial");
			while( go != null )
			{
				go.SetActive( false );
				go = GameObject.Find("Trial");
			}
		}	
	}
	private void Start()
	{	
		this.gonnaPlay = false;
		this.helpsystem = GameObject.Find("helpsystem");
		this.helpsystem.SetActive(false);
		
		Program.SetRuntimeParams( fps );		
		Program.LoadLatestExercise();		

		this.UpdateView();		
		
		lockBreakTimer = new Timer(384, false);
			
		UnityEngine.Advertisements.Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);   				
	}
	
	public void Update()
	{
		MaybeUnlock();		
	}
	
	private void MaybeInstantiate( GameObject breakEffect, AudioClip breakSound, Vector3 position )
	{		
		if(breakEffect)
		{
			GameObject tmp = Instantiate(breakEffect) as GameObject;			
			tmp.transform.position = position;
		}
		
		if(breakSound)
		{
			AudioSource.PlayClipAtPoint(breakSound, position);
		}				
	}
	
	private SelectorBar GetSelector( string name )
	{
		GameObject go = GameObject.Find( name );
		return go.GetComponent<SelectorBar>();
	}
	
	public void tingting()
	{		
		// OnTouched changes IsDown before sending its message, so this reads the state after the
		// toggle.
		Program.ting = GameObject.Find("tingbutton").GetComponent<ClickButton>().IsDown;
		Debug.Log("Click and " + Program.ting );
	}
	
	public void mutemute()
	{
		Program.mute = GameObject.Find("mutebutton").GetComponent<ClickButton>().IsDown;		
	}
	
	public void english()
	{
		Program.languageCode = "EN";
	}
	
	public void finnish()
	{
		Program.languageCode = "FI";
	}
	
	public void openweb()
	{
		Application.OpenURL( "http://www.mindfulness-app.example/" + ( Program.languageCode.ToLower().Equals("fi") ? "fi/miten-sovellusta-on-oikein-tarkoitus-kayttaa/" : "how-am-i-supposed-to-use-the-app/" ) );
	}
		
	public void unlock()
	{
		// Pops the button back up at once instead of waiting for ClickButton's timer.
		this.unlockbutton.GetComponent<ClickButton>().IsDown = false;
		Debug.Log("Unlock clicked");		
	}
	
	public void restoretransactions()
	{
		this.restorebutton.GetComponent<ClickButton>().IsDown = false;
		Debug.Log("Restore clicked");
	}
	
	bool gonnaPlay;
	
	/// <summary>
	/// The exercise does not start here. This only sets gonnaPlay and opens help, and closehelp
	/// calls Play.
	/// </summary>
	public void getonthescene()
	{
        if(UnityEngine.Advertisements.Advertisement.isReady())
        {
            UnityEngine.Advertisements.Advertisement.Show();
        }
        this.gonnaPlay = true;
        help("how");
	}
	
	private void Play()
	{
		// The defaults 5, 1 and 3 match Program's initial values and apply when a selector has no
		// pressed button.
		Program.sceneryNumber = GetSelector(scanscenerycylindername).GetSelection(5);
		Program.scanProgramNumber = GetSelector(scanprogramcylindername).GetSelection(1);
		Program.durationSelectionNumber = GetSelector(scandurationcylindername).GetSelection(3);		
		
		Program.SaveLatestExercise();
		
		UserTouch.Reset();
		
		// sceneryNumber is used directly as the scene build index to load.
		Application.LoadLevel( Program.sceneryNumber );
	}
	
	public void help(string topic)
	{
		this.helpsystem.SetActive(true);
		this.helpsystem.GetComponent<Help>().Show( topic );
	}
	
	public void closehelp()
	{
		this.helpsystem.SetActive(false);
		
		if(this.gonnaPlay)
		{
			this.Play();	
		}
	}
	
	/// <summary>
	/// Only "random" is handled, and it flips the stored flag rather than reading the button's
	/// state.
	/// </summary>
	public void toggle( string param )
	{
		switch( param )
		{
			case "random":
				Program.random = !Program.random;
				break;
			default:
				break;
		}
	}
}
