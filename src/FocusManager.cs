/*
 * Freezes game time and pauses the body-scan exercise on this object when the app loses focus or
 * is paused, and resumes both when it returns.
 */
using UnityEngine;

public class FocusManager : MonoBehaviour {

	void OnApplicationFocus(bool gotit)
	{
		if(gotit)
		{
			Time.timeScale = 1f;
		}
		else
		{
			Time.timeScale = 0f;		
		}
		this.ChangeExerciseState( !gotit );
	}
	
	void OnApplicationPause(bool paused)
	{
		if(paused)
		{
			Time.timeScale = 0f;
		}
		else
		{
			Time.timeScale = 1f;					
		}
		this.ChangeExerciseState( paused );		
	}
	
	private void ChangeExerciseState( bool paused )
	{
		BodyScanProgram pgm = GetComponent<BodyScanProgram>();
		
		if( pgm )
		{
			pgm.PauseOrContinue(  paused );
		}	
	}
}
