/*
 * Hangs itself under the "Main Camera" object and offers parameterless handlers that turn UI
 * actions into game calls. Every Construct and UpgradeTo handler only passes a fixed tower ID to
 * ConstructTower. That method updates the tutorial flow, builds at the currently targeted slot,
 * closes the tower info window and resets the input mode. Several Load and GoTo handlers have
 * empty bodies.
 */
using UnityEngine;
using System.Collections;


public class UIWorker : MonoBehaviour {
	
	// Use this for initialization
	void Start () 
	{
		// GameObject.Find returns null when no object has this name, and reading .transform then
		// throws.
		GameObject parent = GameObject.Find("Main Camera");
		transform.parent = parent.transform;
	}
	
	/// <summary>
	/// The handlers from here down differ only in the tower ID they pass. Upgrades take the same
	/// path as new construction, building the given ID at the targeted index.
	/// </summary>
	void ConstructEmp()
	{
		ConstructTower(711);
	}
	
	void ConstructFlame()
	{
		ConstructTower(311);
	}
	
	void ConstructGun()
	{
		ConstructTower(211);
	}
	
	void ConstructLaser()
	{
		ConstructTower(611);
	}
	
	void ConstructMelee()
	{
		ConstructTower(111);
	}
	
	void ConstructMissile()
	{
		ConstructTower(511);
	}
	
	void ConstructMortar()
	{
		ConstructTower(411);
	}
	
	void ConstructDummy()
	{
		ConstructTower(811);
	}
	
	void UpgradeTo0112()
	{
		ConstructTower(112);
	}
	
	void UpgradeTo0123()
	{
		ConstructTower(123);
	}
	
	void UpgradeTo0133()
	{
		ConstructTower(133);
	}
	
	void UpgradeTo0124()
	{
		ConstructTower(124);
	}
	
	void UpgradeTo0134()
	{
		ConstructTower(134);
	}
	
	void UpgradeTo0212()
	{
		ConstructTower(212);
	}
	
	void UpgradeTo0223()
	{
		ConstructTower(223);
	}
	
	void UpgradeTo0233()
	{
		ConstructTower(233);
	}
	
	void UpgradeTo0224()
	{
		ConstructTower(224);
	}
	
	void UpgradeTo0234()
	{
		ConstructTower(234);
	}
	
	void UpgradeTo0312()
	{
		ConstructTower(312);
	}
	
	void UpgradeTo0323()
	{
		ConstructTower(323);
	}
	
	void UpgradeTo0333()
	{
		ConstructTower(333);
	}
	
	void UpgradeTo0324()
	{
		ConstructTower(324);
	}
	
	
	void UpgradeTo0334()
	{
		ConstructTower(334);
	}
	
	void UpgradeTo0412()
	{
		ConstructTower(412);
	}
	
	
	void UpgradeTo0423()
	{
		ConstructTower(423);
	}
	
	
	void UpgradeTo0433()
	{
		ConstructTower(433);
	}
	
	void UpgradeTo0424()
	{
		ConstructTower(424);
	}
	
	void UpgradeTo0434()
	{
		ConstructTower(434);
	}
	
	void UpgradeTo0512()
	{
		ConstructTower(512);
	}
	
	void UpgradeTo0523()
	{
		ConstructTower(523);
	}
	
	void UpgradeTo0533()
	{
		ConstructTower(533);
	}
	
	void UpgradeTo0534()
	{
		ConstructTower(534);
	}
	
	void UpgradeTo0524()
	{
		ConstructTower(524);
	}
	
	void UpgradeTo0612()
	{
		ConstructTower(612);
	}
	
	void UpgradeTo0623()
	{
		ConstructTower(623);
	}
	
	void UpgradeTo0633()
	{
		ConstructTower(633);
	}
	
	void UpgradeTo0624()
	{
		ConstructTower(624);
	}
	
	void UpgradeTo0634()
	{
		ConstructTower(634);
	}
	
	void UpgradeTo0712()
	{
		ConstructTower(712);
	}
	
	void UpgradeTo0723()
	{
		ConstructTower(723);
	}
	
	void UpgradeTo0733()
	{
		ConstructTower(733);
	}
	
	void UpgradeTo0724()
	{
		ConstructTower(724);
	}
	
	void UpgradeTo0734()
	{
		ConstructTower(734);
	}
	
	void ExitApplication()
	{
		Application.Quit();
	}
	
	void SetAngleObject()
	{
		AngleSetter setter = AngleSetter.CreateAngleSetter();
		
		// The implicit bool check on a Unity object is false for null or destroyed objects, so
		// SetAngleObject runs only when a setter exists.
		if(setter)
		{
			setter.SetAngleObject();
		}
	}
	
	/// <summary>
	/// This and the other empty handlers do nothing when called.
	/// </summary>
	void LoadStageSelect()
	{
	}
	
	void LoadControls()
	{
	}
	
	void LoadHowToPlay()
	{
	}
	
	
	void LoadAchievement()
	{
	}
	
	void LoadLeaderBoard()
	{
	}
	
	void LoadCredit()
	{
	}

	void LoadStore()
	{
		GameContext.GetInstance.ShowStore();
	}
	
	void LoadUpsell()
	{
		Application.LoadLevel("Upsell");
	}
	
	/// <summary>
	/// This is an iterator: it has effect only when started with StartCoroutine. It waits until the
	/// additive load of the "OptionMenu" scene completes, then for the end of that frame.
	/// </summary>
	IEnumerator GoToOptionMenu()
	{
		AsyncOperation OpTionUILoader = Application.LoadLevelAdditiveAsync("OptionMenu");
		yield return OpTionUILoader;
		
		yield return new WaitForEndOfFrame();
	}
	
	void GoToSettingMenu()
	{
	}
	
	void GoToMain_OptionMenu()
	{
	}
	
	void GoToTowerInfo()
	{
	}
	
	void GotoTowerInfo_BattleField()
	{
	}
	
	void GoToEnemyInfo()
	{
	}
	
	void GotoEnemyInfo_BattleField()
	{
	}
	
	void RestartStage()
	{
	}
	
	void GoToMainMenuFromBattle()
	{
	}
	
	void GoToExitGame()
	{
	}
	
	void GoToStageSelectFromBattle()
	{
	}
	
	void ConstructTower( int towerID )
	{
		CStageBase stageCls = GameContext.GetInstance.stage;
		// A null or destroyed stage skips the whole method, so no tutorial step advances and
		// nothing is built.
		if(stageCls)
		{
			GameAssetManagers gameAM = GameAssetManagers.GetInstance;

			// During a tutorial camera event, state 26 only clears the flag; every other state
			// advances the tutorial by one step before the build.
			if(gameAM.EventTutorial.IsTutorialCamreraEvent)
			{
				if(GameContext.GetInstance.gameData.TutorialCurrentState == 26)
				{
					// SilverEye 
					gameAM.EventTutorial.IsTutorialCamreraEvent = false;
				}
				else
				{
					gameAM.EventTutorial.NextTutoWork();
				}
			}

			// Builds at the slot index the construction manager currently targets, paid for with
			// resources.
			gameAM.towerConstructionManager.BuildTower(GameAssetManagers.GetInstance.towerConstructionManager.targetBuildTowerIndex, towerID, new PayByResource());

			gameAM.ingameUI.DisableTowerInfoWinObj();
			// For IDs 623 and 624 the input method is left as it was. For every other ID it
			// returns to the default, or to tutorial input while the tower-build tutorial is on.
			if (towerID != 623 && towerID != 624)
			{
				if(gameAM.EventTutorial.IsTowerBuildTutorialOn == false)
				{
					GameAssetManagers.GetInstance.ingameUI.ChangeInputMethod(IngameUI.eINPUTMETHOD.DEFAULT);
				}
				else
				{
					GameAssetManagers.GetInstance.ingameUI.ChangeInputMethod(IngameUI.eINPUTMETHOD.TUTORIAL_INPUT);
				}
			}
		}
	}
	
	void SellTower()
	{
		CStageBase stageCls = GameContext.GetInstance.stage;
		if(stageCls)
		{
			GameAssetManagers gameAM = GameAssetManagers.GetInstance;

			// SellTower mirrors ConstructTower. During a camera event it always advances the
			// tutorial, with no exception for state 26, and it then restores default input
			// unconditionally.
			if(gameAM.EventTutorial.IsTutorialCamreraEvent)
			{
				gameAM.EventTutorial.NextTutoWork();
			}

			gameAM.ingameUI.DisableTowerInfoWinObj();
			// Destroys the tower at the same targeted slot index that ConstructTower builds on.
			gameAM.towerConstructionManager.DestoryTower(GameAssetManagers.GetInstance.towerConstructionManager.targetBuildTowerIndex, true);
			gameAM.ingameUI.ChangeInputMethod(IngameUI.eINPUTMETHOD.DEFAULT);
		}
	}
	
	void ResumeGame()
	{
		GameContext gc = GameContext.GetInstance;
		CStageBase stage = gc.stage;
		if(stage != null)
		{
			stage.Resume();
		}
	}
}
