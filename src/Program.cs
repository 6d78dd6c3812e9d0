/*
 * Holds the app's settings as static fields shared by the menu, selector and exercise scripts, and
 * stores them in PlayerPrefs under fixed keys. Helpers cover runtime setup, vector comparison,
 * rotation interpolation and English-to-Finnish text lookup. Awake publishes the instance and
 * takes the language from PlayerPrefs, falling back to the system language. Thingy is an abstract
 * component whose subclasses must implement SyncWithSettings.
 */
using UnityEngine;

public abstract class Thingy : MonoBehaviour
{
	public abstract void SyncWithSettings( bool read );
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

public class Program : MonoBehaviour
{		
	private const string billingPublicKey = "YOUR_BILLING_PUBLIC_KEY";
	
	/// <summary>
	/// Set in Awake, so it stays null until a Program component has woken.
	/// </summary>
	public static Program Instance;

	System.DateTime starttime = System.DateTime.Now;
	
	public static bool exitedToSocialAction = false;
	
	public static bool fail = false;

	public static bool Unlocked
	{
		get;
		set;
	}

	public static int sceneryNumber = 5;
	
	public static int scanProgramNumber = 1;
	
	public static int durationSelectionNumber = 3;

	public static bool returnedFromSocialAction = false;
	
	public static string languageCode = "EN";		
	
	public static bool random = false;
	
	public static bool ting = false;	

	public static bool mute = false;
	
	public static void LoadLatestExercise()
	{
		// Each current value is passed as the default, so a missing key leaves the field as it
		// was. Booleans are stored as 1 or 0.
		sceneryNumber = PlayerPrefs.GetInt("sceneryNumber", sceneryNumber);
		scanProgramNumber = PlayerPrefs.GetInt("scanProgramNumber", scanProgramNumber);
		durationSelectionNumber = PlayerPrefs.GetInt("durationSelectionNumber", durationSelectionNumber);
		random = PlayerPrefs.GetInt("random", random ? 1 : 0) == 1;
		ting = PlayerPrefs.GetInt("ting", ting ? 1 : 0) == 1;
		mute = PlayerPrefs.GetInt("mute", mute ? 1 : 0) == 1;
		languageCode = PlayerPrefs.GetString("languageCode", languageCode);
	}
	
	public GameObject avatar;
	
	void Awake()
	{	
		Instance = this;
			
		// LoadLatestExercise reads the same key again when the menu starts.
		languageCode = PlayerPrefs.GetString("languageCode", Program.IsFinnish ? "FI" : "EN" );
	}
	
	private static bool connected = false;
	
	public static void SetRuntimeParams( float s )
	{
		// A positive s becomes the target frame rate, e.g. 15 from the menu. Zero or less sets the
		// target to 0 and freezes game time.
		if( s > 0)
		{				
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			Application.runInBackground = true;
			Application.targetFrameRate = (int)s;
			Time.timeScale = 1;
		}
		else
		{
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			Application.runInBackground = true;
			Application.targetFrameRate = 0;
			Time.timeScale = 0;
		}
	}
	
	void Update ()
	{
	}
			
	public static void SaveLatestExercise()
	{		
		// These keys match LoadLatestExercise one for one.
		PlayerPrefs.SetInt("sceneryNumber", sceneryNumber);
		PlayerPrefs.SetInt("scanProgramNumber", scanProgramNumber);
		PlayerPrefs.SetInt("durationSelectionNumber", durationSelectionNumber);
		PlayerPrefs.SetInt("random", random ? 1 : 0);		
		PlayerPrefs.SetInt("ting", ting ? 1 : 0);		
		PlayerPrefs.SetInt("mute", mute ? 1 : 0);		
		PlayerPrefs.SetString("languageCode", languageCode);
	}
	
	public static bool PaidFor = false;
	
	public static void OnApplicationQuit()
	{
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}
	
	public static void Begin(System.Type type)
	{}
	
	public static void End(System.Type type)
	{}

	void Start ()
	{		
		Input.simulateMouseWithTouches = true;
	}
	
	public static void PlaceMe( GameObject gameObject )
	{	
	}
	
	internal static bool CloseEnough( Vector3 a, Vector3 b)
	{
		if( Approximately( a.x, b.x ) && Approximately( a.y, b.y ) && Approximately( a.z, b.z ) )
		{
			return true;
		}
		
		return false;			
	}
			
	/// <summary>
	/// Compares two values by rounding both to three decimals as text, so 1.0004 and 1.0001 match,
	/// but 1.0004 and 1.0006 do not despite being closer than 0.001.
	/// </summary>
	static bool Approximately( float a, float b)
	{
		string format = "#0.000";
		
		string sa = a.ToString( format );
		string sb = b.ToString( format );
		
		return sa.Equals( sb );		
	}
	
	/// <summary>
	/// LerpAngle takes the shorter way round, e.g. from 350 to 10 with t 0.5 it gives 360 rather
	/// than 180.
	/// </summary>
	internal static Vector3 LerpRotation( Transform transform, Vector3 objective, float t)
	{
		Vector3 current = transform.localRotation.eulerAngles;
		
		float x = Mathf.LerpAngle( current.x, objective.x, t);
		float y = Mathf.LerpAngle( current.y, objective.y, t);
		float z = Mathf.LerpAngle( current.z, objective.z, t);
		
		return new Vector3(x, y, z);
	}

	public static bool IsFinnish
	{
		get
		{
		
			// The systemLanguage enum name is lowercased, so only the Finnish value matches.
			string lang = Application.systemLanguage.ToString().ToLower();

			if(lang.Equals("finnish"))
			{
				return true;
			}
			
			return false;
		}
	}
	
	/// <summary>
	/// Returns the Finnish text only for the listed English keys and only on a Finnish system; any
	/// other input returns t unchanged. It checks the system language, not languageCode.
	/// </summary>
	public static string _E(string t)
	{
		string result = t;
		
		bool Finnish = IsFinnish;		
		
		switch(t)
		{
		    case "Mindfulness exercise":
		        if(Finnish)
		        {
		            result = "Tietoisuustaitoharjoitus";
		        }
		        break;
		    case "Exercising my mind too!":
		        if(Finnish)
		        {
		            result = "Treenataan kropan lisäksi myös mieltä!";
		        }
		        break;
		    
		    case "An interesting and relaxing app...":
		        if(Finnish)
		        {
		            result = "Mielenkiintoinen ja rentouttava sovellus...";
		        }
		        break;
		    
		    case "Exercising mindfulness":
		        if(Finnish)
		        {
		            result = "Mielitreenit menossa!";
		        }
		        break;
		    
		    case "Exercising my mind with a weird but effective app (www.melmebex.biz/mindfulness)":
		        if(Finnish)
		        {
		            result = "Treenaan mieltäni oudolla mutta vaikuttavalla sovelluksella (www.melmebex.biz/mindfulness)";                    
		        }
		        break;
		    
		    case "Waiting for approval...":
		        if(Finnish)
		        {
		            result = "Odota hyväksyntää...";
		        }
		        break;                    
		}
		
		return result;
	}	
	
	/// <summary>
	/// Sets Unlocked without any condition, so MainMenu's per-frame MaybeUnlock always sees it
	/// true.
	/// </summary>
	public static void Unlock()
	{
		Unlocked = true;
	}
}
