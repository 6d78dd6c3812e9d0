/*
 * Lets mouse drags and touches stand in for axes and buttons, and tests whether a screen point
 * hits a given object. Update remembers where the left mouse button was pressed. AnalyzeInput
 * compares the pointer, or each touch's movement, with that point and reduces it to -1, 0 or 1 per
 * axis. GetAxisRaw and GetButtonDown start from the standard input value and replace or extend it
 * with that result. UserTouched tries each touch and the mouse through CheckForTouch against every
 * camera.
 */
using UnityEngine;

public class OldMelmebexInput : MonoBehaviour
{
	private static Vector2 previousMousePosition = new Vector2(0,0);
	
	void Start ()
	{		
		Input.simulateMouseWithTouches = true;	
	}
	
	void Update ()
	{
			if(Input.GetMouseButtonDown(0))
			{	
				previousMousePosition = new Vector2( Input.mousePosition.x, Input.mousePosition.y);
			}				
	}	
		
	public static float GetAxisRaw( string direction )
	{
		float result = Input.GetAxis( direction );
		
		bool touch = false;
		bool jump;
		
		Vector2 v2 = AnalyzeInput( out touch, out jump );
		
		// For other directions, or when nothing is pressed or touching, the standard axis value is
		// returned unchanged.
		switch( direction.ToLower() )
		{
			case "horizontal":
				if(touch)
				{
					result = v2.x;
				}				
				break;
			case "vertical":
				if(touch)
				{
					result = v2.y;
				}
				break;	
			default:
				break;				
		}
		
		return result;
	}
	
	public static bool GetButtonDown( string which )
	{
		bool result = Input.GetButtonDown(which);
		
		bool movementtouches = false;
		bool jump = false;
		
		AnalyzeInput( out movementtouches, out jump );
		
		switch(which.ToLower())
		{
			case "jump":
				result = result || jump;
				break;	
			default:
				break;
		}

		return result;
	}
	
	public static bool UserTouched( MonoBehaviour who, out RaycastHit where, out float distance )
	{
		distance = float.MaxValue;
		bool result = false;
		where = new RaycastHit();		
		
		foreach(Touch t in Input.touches)
		{
			if( OldMelmebexInput.CheckForTouch( who, new Vector3( t.position.x, t.position.y, 0 ), out where, out distance ) )
			{
				result = true;
				break;
			}
		}
					
		if(Input.GetMouseButton(0))
		{	
			// The mouse is tested after the touches and overwrites where and distance whenever it
			// hits.
			if( OldMelmebexInput.CheckForTouch( who, new Vector3( Input.mousePosition.x, Input.mousePosition.y, 0 ), out where, out distance ) )
			{
				result = true;
			}
		}
		
		return result;	
	}
	
	private static bool CheckForTouch( MonoBehaviour who, Vector3 position, out RaycastHit hit, out float distance )
	{
		distance = float.MaxValue;
		bool result = false;
		
		hit = new RaycastHit();
		
		GUITexture guiTexture = who.GetComponent<GUITexture>();
		
		if( guiTexture != null )
		{
			for(int i = 0; i < Camera.allCameras.Length; i++)
			{
				// The assignment inside the condition leaves result true for the camera that hit,
				// and distance runs from that camera to the texture.
				if((result = guiTexture.HitTest( position, Camera.allCameras[i] )))
				{						
					distance = Mathf.Abs( Vector3.Distance( Camera.allCameras[i].transform.position, guiTexture.transform.position ) );			
					break;
				}
			}		
		}
		else
		{	
			for(int i = 0; i < Camera.allCameras.Length; i++)
			{
				// Each camera casts a ray through the point against this object's own collider
				// only, up to 1000 units. The first camera that hits sets hit and distance.
				Ray ray = Camera.allCameras[i].ScreenPointToRay( position );
				
				if(who.GetComponent<Collider>().Raycast( ray, out hit, 1000f ))
				{
					result = true;
					distance = Mathf.Abs( Vector3.Distance( Camera.allCameras[i].transform.position, hit.point ) );
					break;
				}
			}
		}
		
		return result;
	}
	
	private static Vector2 AnalyzeInput(out bool movementtouches, out bool jump)
	{
		jump = false;
		float xvalue = 0f;
		float yvalue = 0f;
		
		movementtouches = false;		
		
		if(Input.GetMouseButton(0))
		{			
			movementtouches = true;
		
			Vector2 delta = new Vector2( Input.mousePosition.x - previousMousePosition.x, Input.mousePosition.y - previousMousePosition.y);
			
			// Only the sign of the drag is kept, e.g. a press at x 100 gives 1 with the pointer at
			// 130 and 0 while it stays at 100.
			xvalue = delta.x < 0 ? -1 : (delta.x > 0 ? 1 : 0);
			yvalue = delta.y < 0 ? -1 : (delta.y > 0 ? 1 : 0);
		}
				
		// Touches are read after the mouse, so when any finger is down, the last touch's
		// deltaPosition decides the result.
		foreach(Touch finger in Input.touches)
		{
			movementtouches = true;
					
			Vector2 pos = finger.deltaPosition;
		
			xvalue = pos.x < 0 ? -1 : (pos.x > 0 ? 1 : 0);
			yvalue = pos.y < 0 ? -1 : (pos.y > 0 ? 1 : 0);
		}		
		
		return new Vector2( xvalue, yvalue );
	}				
}
