/*
 * Draws the BodyScanProgram step, found on the "Scan" object, as a label while enabled.
 */
using UnityEngine;

public class TeknoData : MonoBehaviour
{
	private BodyScanProgram pgm;
	public bool enabled = true;

	void Start()
	{
		// Requires a "Scan" object with BodyScanProgram at start.
		pgm = GameObject.Find("Scan").GetComponent<BodyScanProgram>();
	}

	void Update()
	{
	}

	void OnGUI()
	{
		if (enabled)
		{
			GUI.Label(new Rect(10, Screen.height - 50, 100, 50), "Step:" + pgm.step);
		}
	}
}
