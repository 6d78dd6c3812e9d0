/*
 * Makes a scene object act as a pressable button. Awake records a rest position and a pressed
 * position, and the IsDown setter moves the object between them. A touch plays a refusal sound and
 * stops if an active child named "Lock" exists. Otherwise it presses or toggles the button, plays
 * a click and sends a message up the hierarchy. Non-sticky buttons pop back up in Update once
 * their Timer has fired, while sticky ones stay down until touched again or released by a selector
 * group.
 */
using System;
using UnityEngine;

public class ClickButton : MonoBehaviour
{	
	public string ClickMessageName = String.Empty;
	public string ToggleMessageName = String.Empty;
	public string group = String.Empty;
	public Vector3 clickDelta = Vector3.zero;
	public string Parameter = String.Empty;

	public bool StaysDown = false;
	private bool _isdown = false;
	public bool initiallyDown = false;

	private Vector3 up;
	private Vector3 down;
	private bool touched;
	private bool touchednow;
	
	float distance = float.MaxValue;

	Timer tmr;
	
	static AudioClip klik = null;
	static AudioClip bzzz;
			
	public bool IsDown
	{
		get
		{ 
			return _isdown;
		}
		set
		{ 
            _isdown = value;
            transform.localPosition = _isdown ? down : up;
		}
	}
	
	public float GetDistance()
	{
		return distance;
	}
	
	void Awake()
	{
		this.up = transform.localPosition;
		
		if(clickDelta != Vector3.zero)
		{
			// The pressed position is the rest position offset by clickDelta, e.g. rest (0,1,0)
			// with delta (0,-0.1,0) gives (0,0.9,0).
			this.down = new Vector3( transform.localPosition.x + clickDelta.x, transform.localPosition.y + clickDelta.y, transform.localPosition.z + clickDelta.z ); 
		}
		else
		{
			// With no delta, the object is moved 0.45 along its own forward axis (back times
			// -0.45) to measure the pressed position, then put back at rest.
			transform.Translate( Vector3.back * -0.45f );
			this.down = transform.localPosition;
			transform.localPosition = this.up;
		}
	}
	
	void Start()
	{
        this.IsDown = this.initiallyDown;
		this.tmr = new Timer(250, false);
		
		UserTouch.RegisterTouchable(this.gameObject);
	}

	void Update()
	{
		// A touched button that doesn't stay down, and that no selector group holds, pops back up once the timer fires.
		if( touchednow && IsDown && !StaysDown && group.Length == 0 && tmr.HasTriggered )
		{
			this.touchednow = false;
			this.IsDown = false;
		}
	}
						
	public void OnTouched()
	{		
		Transform locker = transform.FindChild("Lock");
		
		if(locker != null && locker.gameObject.activeInHierarchy)
		{
			if(bzzz == null)
			{
				bzzz = Resources.Load("bzzz") as AudioClip;
			}
			
			if(bzzz != null)
			{
				AudioSource.PlayClipAtPoint( bzzz, transform.position );
			}
			return;
		}
			
		this.touchednow = true;
		// Sticky buttons flip state; all others are forced down here.
		this.IsDown = ( StaysDown ? !IsDown : true ); 
		
		if(!StaysDown)
		{
			this.tmr.Reset();
		}
				
		if( IsDown && !StaysDown )
		{
			if(tmr.HasTriggered)
			{			
				this.IsDown = false;
			}
		}			
		
		if( klik == null )
		{
			klik = Resources.Load("klik") as AudioClip;
		}
		
		if(klik != null)
		{
			AudioSource.PlayClipAtPoint( klik, transform.position );
		}
				
		// ClickMessageName wins when both names are set. RequireReceiver makes a missing handler
		// up the hierarchy log an error.
		string message = ( ClickMessageName.Length == 0 ? ToggleMessageName : ClickMessageName );

		if( Parameter.Length > 0 )
		{
			this.SendMessageUpwards( message, Parameter, SendMessageOptions.RequireReceiver );
		}
		else
		{
			this.SendMessageUpwards( message, SendMessageOptions.RequireReceiver );
		}
	}
	
}
