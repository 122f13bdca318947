/*
 * Creates the movie named in SWF_FileName on start, then destroys its own object after 0.5
 * seconds.
 */
using UnityEngine;
using Scaleform.GFx;
using Scaleform;

public class SWFCreator : MonoBehaviour
{
	
	public string SWF_FileName;
	// Use this for initialization
	void Start ()
	{		
		if (!ComponentSwitch.dratadexHub) 
		{
			// When the hub switch is off, main menu and stage select names get "_LG" appended, so
			// the _LG movie is loaded.
			if(SWF_UI_Broker.IsLGFileName(SWF_FileName))
				SWF_FileName += "_LG";
		}
		
		SWF_UI_Broker.GetInstance.CreateSWF_UI (SWF_FileName, false);
		
		Destroy (gameObject, 0.5f);
	}
}
