/*
 * Creates the IngameEYE movie on start, then destroys its own object 0.5 seconds later.
 */
using UnityEngine;
using Scaleform.GFx;
using Scaleform;

public class PurchaseWindowCreator : MonoBehaviour {	
	void Start () 
	{
		SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_INGAME_EYE, false);		
		Destroy (gameObject, 0.5f);
	}
}
