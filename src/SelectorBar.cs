/*
 * Ties the child ClickButtons of one group to a single Program setting, chosen by selects, so that
 * only one choice is active. A press reaches selectionClicked with the button's Parameter, which
 * is stored in Program and releases every other button of the group. SetSelection and GetSelection
 * copy the choice between Program and the buttons.
 */
using UnityEngine;
using System;

public class SelectorBar : MonoBehaviour
{		
	public enum SelectorFor
	{
		ScanProgram,
		ScanDuration,
		ScanScenery,
		NarrationLanguage
	}
	
	public SelectorFor selects = SelectorFor.ScanProgram;
	
	public string group = String.Empty;	

	public void selectionClicked(string param)
	{
		int n = 0;
		
		try
		{
			// A non-numeric parameter leaves n at 0; the language case uses param itself.
			n = int.Parse(param);	
		}
		catch(FormatException)
		{}
		
		switch(this.selects)
		{
			case SelectorFor.ScanDuration:
				Program.durationSelectionNumber = n;
				break;
			case SelectorFor.ScanProgram:
				Program.scanProgramNumber = n;
				break;	
			case SelectorFor.ScanScenery:
				Program.sceneryNumber = n;
				break;
			case SelectorFor.NarrationLanguage:
				Program.languageCode = param;
				break;			
		}
		
		ClickButton[] possibles = this.GetComponentsInChildren<ClickButton>();
		
		foreach(ClickButton clb in possibles)
		{
			if(this.BelongsToMyGroup( clb )  && !clb.Parameter.Equals(param))
			{
				clb.IsDown = false;			
			}
		}				
	}
	
	public bool BelongsToMyGroup(ClickButton clb)
	{
		// Buttons with an empty group never belong, and group names match ignoring case.
		if( !clb.group.Equals( String.Empty ) && clb.group.ToLower().Equals( this.group.ToLower() ) )
		{
			return true;
		}
		
		return false;
	}
	
	public void SetSelection( int n )
	{
		string p = n.ToString().ToLower();
		
		ClickButton[] possibles = this.GetComponentsInChildren<ClickButton>();
		
		foreach(ClickButton clb in possibles)
		{
			if(this.BelongsToMyGroup( clb ))
			{			
				if( !clb.Parameter.ToLower().Equals( p ) )
				{
					clb.IsDown = false;
				}
				else
				{
					clb.IsDown = true;				
				}
			}
		}			
	}
	
	public int GetSelection(int def)
	{
		string val = null;
		
		ClickButton[] possibles = this.GetComponentsInChildren<ClickButton>();
		
		foreach(ClickButton clb in possibles)
		{
			if(this.BelongsToMyGroup( clb ) && clb.IsDown)
			{			
				val = clb.Parameter;
				break;
			}			
		}	

		// With no pressed button in the group, def is used; otherwise the first pressed button
		// found wins, and a non-numeric Parameter makes int.Parse throw.
		if( val == null )
		{
			val = def.ToString();
		}
						
		return int.Parse( val );
	}	
}
