using UnityEngine;

// Orbits the camera around its target: a drag turns it, a pinch moves it nearer or farther.

public class MouseOrbit : MonoBehaviour
{
	public Transform target;
	
	public bool functioning = true;
	
	public float distance = 3f;
	public float minDistance = 0.5f;
	public float maxDistance = 10f;
	
	public float xSpeed = 0.25f;
	public float ySpeed = 0.25f;
	public float zoomSpeed = 0.005f;
	
	// Degrees around the target's vertical axis and above its horizon.
	public float x = 180f;
	public float y = 10f;
	
	void LateUpdate()
	{
		if(!functioning || target == null)
		{
			return;
		}
		
		float zoom = UserTouch.GetZoomDelta();
		UserTouch t = UserTouch.GetAny();
		
		if(zoom != 0)
		{
			// Fingers moving apart give a negative delta, and bring the camera nearer.
			distance = Mathf.Clamp( distance + zoom * zoomSpeed, minDistance, maxDistance );
		}
		else if(t != null && t.phase == TouchPhase.Moved)
		{
			x += t.deltaScreenPosition.x * xSpeed;
			y -= t.deltaScreenPosition.y * ySpeed;
		}
		else
		{
			return;
		}
		
		UpdatePosition();
	}
	
	public void UpdatePosition()
	{
		transform.rotation = Quaternion.Euler( y, x, 0 );
		transform.position = transform.rotation * new Vector3( 0, 0, -distance ) + target.position;
	}
}
