using UnityEngine;

public class UpDown : MonoBehaviour {
	
	bool up=true;
	
	// Use this for initialization
	void Start () {
		transform.localPosition= new Vector3(0,0,0);
	}
	
	// Update is called once per frame
	void Update () {
		float i = transform.localPosition.y;
		if(up)
		{
			// Each frame closes 1.5*deltaTime of the remaining gap.
			i= Mathf.Lerp(i, 2f, (Time.deltaTime*1.5f));
		}
		else
		{
			i= Mathf.Lerp(i, 0f, (Time.deltaTime*1.5f));
		}
		
		// Easing only approaches 0 and 2, so direction flips just inside them.
		if(i>1.99){
			up=false;
		}
		if(i<.01){
			up=true;
		}
		transform.localPosition= new Vector3(transform.localPosition.x,i,transform.localPosition.z  );
	}
}
