/*
 * Turns good and bad marks that the user places on a figure with TapSparkles into a camera program
 * for the parent's BodyScanProgram. Awake disables that program so it does not run on its own.
 * Begin points TapSparkles at the program's figure, so taps only register after it runs.
 * playpainfulthoughts pairs the marks into steps and runs the program only when at least two steps
 * result.
 */
using UnityEngine;
using System.Collections.Generic;

public class PainfulThoughts : MonoBehaviour
{		
	public bool enabled;

	private BodyScanProgram pgm;
	
	private TapSparkles tapSparkles;
		
	public int stepDuration = 15;

	public List<BodyScanProgram.Step> eventualResult = new List<BodyScanProgram.Step>();
	
	private GameObject sparkle;
		
	private Transform lookDirectionHelper;
	
	void Awake ()
	{
		pgm = transform.parent.gameObject.GetComponent<BodyScanProgram>();
		tapSparkles = GetComponent<TapSparkles>();
		
		pgm.enabled = false;
			
		lookDirectionHelper = transform.FindChild("LookDirectionHelper");
	}
	
	void Start ()
	{
		tapSparkles.enabled = true;	
		
		Program.PlaceMe( this.gameObject );
	}
		
	public void Begin()
	{
		tapSparkles.female = pgm.thoughtfemale.transform;		
		sparkle = pgm.thoughtfemale.transform.FindChild("Sparkle").gameObject;
		sparkle.SetActive(false);					
		Camera.main.GetComponent<MouseOrbit>().UpdatePosition();
	}
	
	public void playpainfulthoughts()
	{					
		eventualResult.AddRange( CreateProgramFromSparkles() );

		// eventualResult is appended to, not replaced, so repeated calls add more steps.
		if( eventualResult.Count >= 2)
		{			
			tapSparkles.enabled = false;		
			pgm.exitWhenCompleted = false;
			pgm.Run( eventualResult );						
		}		
	}
	
	void Update () { }		
	
	private List<BodyScanProgram.Step> CreateProgramFromSparkles()
	{
		List<BodyScanProgram.Step> res = new List<BodyScanProgram.Step>();
		
		// Three rounds repeat the pairing, so each bad mark appears up to three times. Within a
		// round, each bad mark is followed by the next good mark after the last one used. For
		// marks bad,good,bad,good this gives pairs 0-1 and 2-3 per round, 12 steps in all.
		for(int round = 0; round < 3; round++)
		{
			int bad = 0;
			int nextGood = 0;
			for(; bad < tapSparkles.sparkles.Count; bad++)
			{
				if(tapSparkles.sparkles[bad].good)
				{
					continue;
				}
				
				bool paired = false;
				for(int pass = 0; pass < 2; pass++)
				{
					for(int candidate = nextGood; candidate < tapSparkles.sparkles.Count; candidate++)
					{
						if(tapSparkles.sparkles[candidate].good)
						{
							paired = true;
							nextGood = candidate;
							res.Add( MakeStep( bad ) );
							res.Add( MakeStep( nextGood ) );
							nextGood++;
							break;
						}
						
					}
					
					if(paired)
					{
						break;
					}
					
					// The second pass restarts the search at the first sparkle, so bad marks after
					// the last good one reuse earlier good ones.
					nextGood = 0;				
				}
			}		
		}
	
		return res;
	}
	
	private BodyScanProgram.Step MakeStep( int idx )
	{
		GameObject tmp = tapSparkles.sparkles[idx].sparkle;		
		Vector3 pos = tapSparkles.sparkles[idx].ZoomIn();				
		// The camera stands one unit out along the surface normal. The helper is turned toward the
		// sparkle to yield the Euler angles that the step should face.
		lookDirectionHelper.transform.position = pos;
		lookDirectionHelper.transform.LookAt( tmp.transform.position );								
							
		Vector3 lookAt = lookDirectionHelper.transform.eulerAngles;		
		Vector3 objective = tmp.transform.position;		
		
		// Every step gets the same 1.3 scale.
		Vector3 scale = new Vector3(1.3f, 1.3f, 1.3f);
		
		BodyScanProgram.Step step = new BodyScanProgram.Step(pos.x, pos.y, pos.z, lookAt.x, lookAt.y, lookAt.z, this.stepDuration, objective.x, objective.y, objective.z, scale.x, scale.y, scale.z);
				
		return step;
	}
}
