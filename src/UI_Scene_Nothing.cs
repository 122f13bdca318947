using UnityEngine;

public class UI_Scene_Nothing : MonoBehaviour
{

	void Start()
	{
		GameContext ctx = GameContext.GetInstance;

		SWF_UI_Broker.GetInstance.CreateSWF_UI(ctx.sceneMover.SWF2Load, false);
		// The half-second delay lets the SWF creation call finish before this helper object goes
		// away.
		Destroy(gameObject, 0.5f);
	}
	
	// Update is called once per frame
	void Update()
	{

	}
}
