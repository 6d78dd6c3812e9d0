/*
 * Spins its object about the local Y axis at 200 degrees per second while islooping is set.
 */
using UnityEngine;

public class PauseIndicator : MonoBehaviour {

	public bool islooping = false;

	void Start ()
	{	
	
	}
	
	void Update ()
	{		
		if( islooping )
		{
			Vector3 euler = transform.localEulerAngles;
			euler.y -= Time.deltaTime * 200;
			euler.y = ( euler.y < -360 ? euler.y + 360 : euler.y);
			transform.localEulerAngles = euler;			
		}
	}
}
