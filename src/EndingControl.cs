/*
 * Runs the ending scene. Start reloads localized strings and starts background track 2020. Update
 * counts elapsed time and loads the logo scene once after 50 seconds, while the active player's
 * Start button jumps to the title scene.
 */
using UnityEngine;

public class EndingControl : MonoBehaviour {
	
	float EndingTime = 0.0f;
	
	bool EndingEnd = false;
	
	// Use this for initialization
	void Start () 
	{
		GameContext instance = GameContext.GetInstance;
		instance.localizedStringData.LoadString(instance.localizedStringData.LocalizeState);
		instance.bgmPlayer.Play(2020, false);
	}
	
	// Update is called once per frame
	void Update () 
	{
		EndingTime += Time.deltaTime;
		
		// EndingEnd makes sure the 50-second scene load is requested only once.
		if(false == EndingEnd && EndingTime >= 50.0f)
		{
			Application.LoadLevel("LogoMotionCFK");
			EndingEnd = true;
		}
		
		GameContext con = GameContext.GetInstance;
		if( con._input.GetButtonDown( con.ActivePlayer, InputManager.InputButton.X360_Start ) )
		{
			Application.LoadLevel("Title");
		}
	}
}
