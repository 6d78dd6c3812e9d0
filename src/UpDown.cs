/*
 * Bobs the object's local height between 0 and 2 each frame, easing toward whichever end it is
 * heading for.
 */
using UnityEngine;

public class UpDown : MonoBehaviour {
	
	bool up=true;
	
	// Use this for initialization
	void Start () {
		transform.localPosition= new Vector3(0,0,0);
	}
	
	// Update is called once per frame
	void Update () {
		float height = transform.localPosition.y;
		if(up)
		{
			height= Mathf.Lerp(height, 2f, (Time.deltaTime*1.5f));
		}
		else
		{
			height= Mathf.Lerp(height, 0f, (Time.deltaTime*1.5f));
		}
		
		// Lerp only closes a fraction of the gap each frame and never quite reaches 2 or 0, so
		// these margins are what flip the direction.
		if(height>1.99){
			up=false;
		}
		if(height<.01){
			up=true;
		}
		transform.localPosition= new Vector3(transform.localPosition.x,height,transform.localPosition.z  );
	}
}
