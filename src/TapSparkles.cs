/*
 * Lets the user mark points on the figure set in female by tapping: one tap places a good sparkle,
 * two taps a bad one, and three clear nearby marks. Each frame it reads one touch from UserTouch,
 * casts a ray through it and keeps the closest hit on the figure. Marks are stored in sparkles
 * together with the surface normal, so other code can place a camera in front of each one.
 */
using UnityEngine;
using System.Collections.Generic;

public class TapSparkles : MonoBehaviour
{	
	public Transform female;
	
	public GameObject goodSparkle;
	public GameObject badSparkle;

	private string tripletapid = string.Empty;
	private string doubletapid = string.Empty;
	private string singletapid = string.Empty;

	public class Sparkle
	{
		public GameObject sparkle;
		
		public bool good = true;
				
		public Vector3 cameraPos;
		
		public Vector3 normal;
		
		/// <summary>
		/// Returns a point one unit out from the sparkle along the surface normal of the hit.
		/// </summary>
		public Vector3 ZoomIn()
		{
			
			Vector3 lookAt = sparkle.transform.position;
			
			lookAt += normal * 1f;
					
			return lookAt;
		}		
	}

	public List<Sparkle> sparkles = new List<Sparkle>();

	void Start ()
	{		
	}
	
	void Update ()
	{
		if(enabled && female != null)
		{
			UserTouch t = UserTouch.GetAny();
			
			if(t == null)
			{
				return;
			}
			
			bool tripletap = t.tapCount == 3;
			bool doubletap = t.tapCount == 2;
			bool singletap = t.tapCount == 1;						
						
			Vector3 hitPoint = Vector3.zero;
			RaycastHit whereIn = new RaycastHit();
			
			if( tripletap || doubletap || singletap )
			{
				Ray ray = Camera.main.ScreenPointToRay(t.screenPosition);
				RaycastHit[] hits = Physics.RaycastAll(ray, 1000f );
				
				float closeness = float.MaxValue;
				for(int i = 0; i < hits.Length; i++)
				{
					Vector3 point = hits[i].point;
					Transform hitTransform = hits[i].transform;
				
					// Only hits on the figure or its children count, and the one nearest the main
					// camera wins.
					if( hitTransform.IsChildOf( this.female ))
					{																				
						float dist = Vector3.Distance( Camera.main.transform.position, point );
						
						if(dist < closeness)
						{
							closeness = dist;
							hitPoint = point;
							whereIn = hits[i];
						}
					}					
				}						
			}

			// A zero hit point means there was no tap, or the tap missed the figure.
			if( hitPoint != Vector3.zero)
			{
				if(tripletap)
				{
					this.ClearSparkles( hitPoint, 0.1f, true, true );
				}
				else if(doubletap)
				{									
					this.AddSparkles( this.badSparkle, whereIn, false );								
				}			
				else if(singletap)
				{											
					this.AddSparkles( this.goodSparkle, whereIn, true );								
				}					
			}						
		}		
	}
	
	private void ClearSparkles( Vector3 hitPoint, float range, bool good, bool bad )
	{						
		bool removed = false;
		// Removing from a List while iterating it throws. Each removal therefore breaks out of the
		// loop, and the do-while rescans until a full pass removes nothing.
		do
		{
			removed = false;		
			foreach(Sparkle sparkle in this.sparkles)
			{
				if( Vector3.Distance( sparkle.sparkle.transform.position, hitPoint ) < range )
				{
					this.sparkles.Remove( sparkle );
					GameObject.Destroy( sparkle.sparkle );
					removed = true;
					break;
				}
			}							
		}
		while( removed );	
	}
		
	private void AddSparkles( GameObject prefab, RaycastHit hit, bool good )
	{					
		// Marks within 0.1 of the tap are removed before the new one is placed, so tapping the
		// same spot replaces its mark.
		ClearSparkles( hit.point, 0.1f, !good, good );
		
		GameObject sparkle = GameObject.Instantiate(prefab, hit.point, Quaternion.identity) as GameObject;		
		
		Sparkle sp = new Sparkle();
		sp.sparkle = sparkle;
		sp.good = good;
		sp.cameraPos = Camera.main.transform.position;
		sp.normal = hit.normal;
		this.sparkles.Add( sp );
	}
}
