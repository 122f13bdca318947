/*
 * Moves between the title menus, battle stages, endless mode and the ending. Each move resets
 * shared GameContext state, records the destination in Stage2Load and loads the Empty_Scaleform
 * scene. The title-side moves share GotoTitleMenu, which also keeps one persistent BackGround
 * object alive across loads, while stage moves destroy it. Most moves end by removing the in-game
 * Scaleform panels through RemoveInGameUI.
 */
using UnityEngine;
using System;

public class SceneMover
{
	public GameObject backGround;
	public bool LoadOn;
	public bool ResumeCheckpoint = false;
	public String Stage2Load = String.Empty;
	public String SWF2Load = String.Empty;

	public String CurrentSceneName = String.Empty;
	public SceneMover(){}
	public void BringinMainMenu(){}
	public void BringinBackMenu(){}
	public void GotoTitle()
	{
		GotoTitleMenu(SWF_UI_Broker.SWF_TITLE);
	}
	public void GotoTitleScene(){
		// Passing true forces the scene reload even when no stage is active.
		GotoTitleMenu(SWF_UI_Broker.SWF_TITLE, true);
	}
	public void GotoStageSelect()
	{
		GotoTitleMenu(SWF_UI_Broker.SWF_STAGESELECT);
	}
	public void GotoMainMenu()
	{
		// Clears pending back-key events and restores the Optimal tier's engine graphics before
		// showing the menu.
		GameContext.GetInstance.inputHandler.ClearBackKeyEvent();
		OptimizationeManager.Instance.SetGraphicQualityToOptimal();
		GotoTitleMenu(SWF_UI_Broker.SWF_MAINMENU);
	}
	public void GotoSpecialUpgrade(){
		GotoTitleMenu(SWF_UI_Broker.SWF_SPECIALUPGRADE);
	}

	private void GotoTitleMenu(string nextSceneName, bool forceLoadLevel = false)
	{
		GameContext ctx = GameContext.GetInstance;

		ScaleformCamera.loadingInfo.createLoading = true;
		ScaleformCamera.loadingInfo.showBG = true;
		ctx.gameData.GameSpeed = 1.0f;
		ctx.gameData.isGameStart = false;
		LoadOn = true;

		CStageBase stage = ctx.stage;
		Stage2Load = "Title_Scaleform";
		SWF_UI_Broker.GetInstance.nextSWF = nextSceneName;
		CurrentSceneName = "Title : " + nextSceneName;

		// With an active stage, the stage event is ended, the stage is dropped, assets are
		// unloaded and Empty_Scaleform loads synchronously. With no stage and no force flag, no
		// scene loads: only the flags and nextSWF change.
		if (stage)
		{
			ctx.EndEvent("Go to Title");
			ctx.stage = null;
			GameAssetManagers.GetInstance.UnLoad();
			Application.LoadLevel("Empty_Scaleform");

		}
		else if (forceLoadLevel)
		{
			ctx.stage = null;
			GameAssetManagers.GetInstance.UnLoad();
			Application.LoadLevel("Empty_Scaleform");
		}

		// The old background is destroyed before a new one is made, so only one exists.
		// DontDestroyOnLoad keeps it through the Empty_Scaleform load.
		if( backGround != null )
			GameObject.Destroy( backGround );
		backGround = GameObject.Instantiate( Resources.Load("BackGround") ) as GameObject;
		backGround.name = "BackGround";
		UnityEngine.Object.DontDestroyOnLoad(backGround);

		//UIが残るので終了時に削除
		RemoveInGameUI();
	}

	public void GotoBattlefieldStage( int stageNum )
	{
		ScaleformCamera.loadingInfo.createLoading = true;
		ScaleformCamera.loadingInfo.showBG = true;
		GameContext ctx = GameContext.GetInstance;
		ctx.stage = null;
		ctx.gameData.isGameStart = false;
		ctx.ShowDebugInfo = ctx.gameData.IsShowNaviLine();
		ctx.StageNum = stageNum;
		// stageNum is 1-based: stageNum 3 reads StageNumData[2]. A map number of 7 gives
		// FileConstants.Stage + "07".
		ctx.StageMapNum = ctx.StageNumData[ctx.StageNum-1];
		int mapNum = ctx.StageMapNum;
		Stage2Load = FileConstants.Stage + mapNum.ToString("00");
		// Unlike the other moves, this loads asynchronously and does not unload assets.
		Application.LoadLevelAsync("Empty_Scaleform");
		CurrentSceneName = "Stage : " + ctx.StageNum;

		if( backGround != null )
			GameObject.Destroy( backGround );

		//UIが残るので終了時に削除
		RemoveInGameUI();
	}

	// 難易度選択のあれやこれやのためのメソッド
	public void GoToEndlessStage()
	{
		ScaleformCamera.loadingInfo.createLoading = true;
		ScaleformCamera.loadingInfo.showBG = true;
		GameContext ctx = GameContext.GetInstance;
		ctx.stage = null;
		ctx.gameData.isGameStart = false;
		ctx.ShowDebugInfo = ctx.gameData.IsShowNaviLine();

		// When ads are enabled, the Upsell scene replaces the stage. Otherwise play starts on
		// stage 1.
		if (ComponentSwitch.AdEnabled)
		{
			ctx.gameData.GameSpeed = 1.0f;
			Stage2Load = "Upsell";
			Application.LoadLevel("Empty_Scaleform");
		}
		else
		{
			ctx.StageNum = 1;
			ctx.StageMapNum = ctx.StageNumData[ctx.StageNum-1];
			int mapNum = ctx.StageMapNum;
			Stage2Load = FileConstants.Stage + mapNum.ToString("00");
			Application.LoadLevel("Empty_Scaleform");
		}
	}

	public void GoToEnding()
	{
		ScaleformCamera.loadingInfo.createLoading = true;
		ScaleformCamera.loadingInfo.showBG = true;
		GameContext ctx = GameContext.GetInstance;
		ctx.gameData.GameSpeed = 1.0f;
		ctx.gameData.isGameStart = false;

		Stage2Load = "Ending_SF";
		SWF_UI_Broker.GetInstance.nextSWF = SWF_UI_Broker.SWF_ENDING;
		CurrentSceneName = "SWF SCENE MENU - ENDING";

		// The ending always unloads assets and reloads, whether or not a stage is active.
		ctx.stage = null;
		GameAssetManagers.GetInstance.UnLoad();
		Application.LoadLevel("Empty_Scaleform");

		//UIが残るので終了時に削除
		RemoveInGameUI();
	}

	/// @brief	未使用
	/// Emptyシーン中は背景が全部消えるので一時的に影の見えたままのEmptyシーンを表示させておき、背景を再構築する時間を稼ぐ
	public void ChangeEmptySWFScene( string Current, string Next )
	{
		// Removes the current panel and loads the Nothing scene, then records Next in SWF2Load.
		CurrentSceneName = "SWF SCENE MENU - " + Next;
		SWF_UI_Broker.GetInstance.RemoveSWF_UI(Current);
		Application.LoadLevel("Nothing");
		SWF2Load = Next;
	}

	/// InGame中に出すUIを削除します。
	private void RemoveInGameUI()
	{
		SWF_UI_Broker.GetInstance.RemoveSWF_UI(SWF_UI_Broker.SWF_INGAMEHUD_UI);
		SWF_UI_Broker.GetInstance.RemoveSWF_UI(SWF_UI_Broker.SWF_TOWERBUILD_UI);
		SWF_UI_Broker.GetInstance.RemoveSWF_UI(SWF_UI_Broker.SWF_MSGTEXT);
		SWF_UI_Broker.GetInstance.RemoveSWF_UI(SWF_UI_Broker.SWF_TUTORIAL);
		SWF_UI_Broker.GetInstance.RemoveSWF_UI(SWF_UI_Broker.SWF_CHECKBUTTON);
		SWF_UI_Broker.GetInstance.RemoveSWF_UI(SWF_UI_Broker.SWF_INGAME_EYE);
	}

}
