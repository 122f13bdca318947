/*
 * Loads the tower, unit and effect factory scenes additively once, then moves to the main menu.
 * InitializeFactoryLoader checks for each factory object. If any is missing, it creates a
 * persistent object with this component, whose coroutine loads the three scenes in turn with 0.3
 * second pauses, switches to the main menu and destroys itself. Otherwise it switches from the
 * loading screen to the main menu at once.
 */
using System.Collections;
using UnityEngine;

public class FactoryLoader : MonoBehaviour
{
	private void Awake()
	{
		StartCoroutine(LoadLevelAsync());
	}
		
	IEnumerator LoadLevelAsync()
	{
		DontDestroyOnLoad(gameObject);
		yield return new WaitForSeconds(0.3f);
		// Yielding the async operation waits until this scene has fully loaded before the next
		// pause.
		yield return Application.LoadLevelAdditiveAsync("TowerFactory");
		yield return new WaitForSeconds(0.3f);
		yield return Application.LoadLevelAdditiveAsync("UnitFactory");
		yield return new WaitForSeconds(0.3f);
		yield return Application.LoadLevelAdditiveAsync("EffectFactory");
		yield return new WaitForSeconds(0.3f);
		GameContext.GetInstance.sceneMover.ChangeEmptySWFScene("none", SWF_UI_Broker.SWF_MAINMENU);
		Destroy(gameObject);
	}
	
	void LoadLevel()
	{
		DontDestroyOnLoad(gameObject);
		Application.LoadLevelAdditive("TowerFactory");
		Application.LoadLevelAdditive("UnitFactory");
		Application.LoadLevelAdditive("EffectFactory");
		Destroy(gameObject);
	}
	
	IEnumerator LoadLevelAsyncByTime()
	{
		DontDestroyOnLoad(gameObject);
		yield return new WaitForSeconds(0.3f);
		Application.LoadLevelAdditive("TowerFactory");
		yield return new WaitForSeconds(0.3f);
		Application.LoadLevelAdditive("EffectFactory");
		yield return new WaitForSeconds(0.3f);
		Application.LoadLevelAdditive("UnitFactory");
		yield return new WaitForSeconds(0.3f);
		Destroy(gameObject);
	}
	
	public static void InitializeFactoryLoader()
	{
		if ( NeedToInstantiate() )
		{
			GameObject gameObj = new GameObject("FactoryLoader");
			gameObj.AddComponent<FactoryLoader>();
		}
		else
		{
			GameContext.GetInstance.sceneMover.ChangeEmptySWFScene(SWF_UI_Broker.SWF_LOADING, SWF_UI_Broker.SWF_MAINMENU);
		}
	}
		
	/// <summary>
	/// Returns true if any of the three factories is missing, and IsLoadingDone returns the
	/// opposite.
	/// </summary>
	private static bool NeedToInstantiate()
	{
		Object obj = FindObjectOfType(typeof(CTowerFactory));
		if (!obj)
		    return true;
		
		obj = FindObjectOfType(typeof(CEffectFactory));
		if (!obj)
		    return true;
		
		obj = FindObjectOfType(typeof(CUnitFactory));
		if (!obj)
		    return true;
		
		return false;
	}
	
	public static bool IsLoadingDone()
	{
		return !NeedToInstantiate();
	}
}
