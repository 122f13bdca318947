using System;
using System.Collections.Generic;
using UnityEngine;
using Scaleform;
using Scaleform.GFx;

public class UI_Scene_StageSelect : Movie
{
	/// <summary>
	/// 스테이지 선택 화면 종류. 
	/// </summary>
	public enum SELECTED_MODE
	{
		CAMPAIGN = 1,
		HELL,
		ENDLESS
	}

	// stageSelect에서 stage mode 버튼의 상태. MC클립 frame 값으로 chage.
	public enum STAGE_MODE_BTN
	{
		DEACTIVE = 1,	// 예) stage1 일때 1-1, 1-2, 1-3의  hell / endless 버튼의 경우.
		ACTIVE,			
		LOCK,				//hell / endless 버튼이 잠겨 있을때.
		DISABLE,			// endless의 경우 세팅 없음.
	}

	// 로컬스트링을 Setting할 영역을 구분
	private enum LOCAL_AREA
	{
		SELECT = 0,
		DETAILINFO,
		STARTBTN
	}

	// UI 보정치로 넣은 구역의 키 값.
	private const string STAGESELECT = "STAGESELECT";
	private const string SIDEBTNS = "SIDEBTNS";
	private const string STAGEINFO = "STAGEINFO";

	// 스테이지 상세 정보 영역(스테이지05)
	private Value clipStageDetailText;
	private Value clipStageSubMSText;
	private Value clipCampaignMode;
	private Value clipHellMode;
	private Value clipEndlessMode;
	private Value clipDetailStageInfo;

	private Value stageWaveTxt;
	private Value stageCompleteTxt;

	// 선택된 스테이지 모드.
	private STAGEMODE selectedMode;
	private int[] stageClearModeList;

	// 선택된 스테이지 번호.
	private int selectStageNum;

	// Wave 갯수.
	private List<int> waveCntList = new List<int>();

	//. 스테이지 모두 활성상태.
	private bool allStagesUnlocked = false;
	public bool AllStageUnlock
	{
		get { return allStagesUnlocked; }
		set { allStagesUnlocked = value; }
	}

	public UI_Scene_StageSelect(SFManager sfmgr, SFMovieCreationParams cp) : base(sfmgr, cp)
	{
		// 스테이지에 설정되어 있는 wave 수 파싱.
		InitWaveCntOfStages();

		DebugModeControl.Init();
		allStagesUnlocked = DebugModeControl.IsAllStageUnlocked;
		GameContext.GetInstance.inputHandler.SetDelegateToBackKey(OnBack_StageSelectClicked);

		valueDictionary = new Dictionary<string, Value>(3);
	}

	public void StartStage_Clicked(int stageNum)
	{
		DebugModeControl.Release();

		// delete StageSelect SWF UI
		SWF_UI_Broker.GetInstance.RemoveSWF_UI(SWF_UI_Broker.SWF_STAGESELECT);

		// GameContext를 통해 해당 스테이지의 game data 할당 및 처리(for multiple usage)
		GameContext context = GameContext.GetInstance;
		context.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
		context.gameData.StageMode = this.selectedMode;
		context.sceneMover.GotoBattlefieldStage(stageNum);

		// StageSelect배경 destroy
		GameObject bg = GameObject.Find("BackGround(Clone)");
		GameObject.DestroyObject(bg);
	}

	public void OnRegisterStageSelectCallback(Value flashValue, Value flashValue2)
	{
		// Dictionary.Add throws if the callback fires twice for the same movie instance.
		valueDictionary.Add(STAGESELECT, flashValue);
		valueDictionary.Add(SIDEBTNS, flashValue2);

		stageWaveTxt = flashValue.GetMember("StageField").GetMember("waveTEXT");
		stageCompleteTxt = flashValue.GetMember("StageField").GetMember("Complete").GetMember("complete_text");

		if (ComponentSwitch.dratadexHub)
		{
			SetLocalString(LOCAL_AREA.SELECT);
		}
	}

	public void OnRegisterStageInfoCallback(Value flashValue)
	{
		valueDictionary.Add(STAGEINFO, flashValue);

		// set clip in stageInfo
		Value stageLock = flashValue.GetMember("stageLock");		// 스테이지 버튼의 lock이미지
		Value isClear = flashValue.GetMember("stageCom");			// 스테이지 버튼의 clear이미지
		Value stgWave = flashValue.GetMember("stageWave");			// 스테이지 버튼의 wave text
		Value starNum = flashValue.GetMember("starNum");			// 스테이지 버튼의 star Num 텍스트 

		// get current state from game context for overwriting UI part settings
		GameContext ctx = GameContext.GetInstance;
		bool[] stageLockList = ctx.gameData.GetLockedStageList().ToArray();
		stageClearModeList = ctx.gameData.GetModeClearInfoList().ToArray();
		int[] waveCntList = this.waveCntList.ToArray();

		// The loop runs over the lock list, so the clear-mode list and the wave-count list must
		// hold at least as many entries, or indexing throws.
		for (uint i = 0; i < stageLockList.Length; i++)
		{
			bool lockInfo;
			// In a dominicaBuild, every stage from index 4 on (the fifth stage onward) shows as
			// locked, whatever the save data or debug unlock says.
			if (ComponentSwitch.dominicaBuild == true && i > 3)		// dominica는 4개 스테이지만 ok:false 
			{
				lockInfo = true;
			}
			else
				lockInfo = allStagesUnlocked ? false : stageLockList[i];		// for DebugMode
			stageLock.SetElement(i, new Value(lockInfo, flashValue.MovieId));

			// Bit 4 of the per-stage clear mask means the stage is cleared; e.g. a mask of 6 has
			// it set, a mask of 2 does not.
			bool complete = (stageClearModeList[i] & 4) > 0;
			isClear.SetElement(i, new Value(complete, flashValue.MovieId));

			// waveCntList only gets entries for stages whose wave file was found and counted above
			// zero, so a missing file shifts every later stage's count and can run the list short.
			stgWave.SetElement(i, new Value(waveCntList[i], flashValue.MovieId));

			// The star count is written only for cleared stages with at least one star; other
			// elements keep whatever the Flash side already holds.
			if (complete)
			{
				// The star query takes a 1-based stage number, hence i + 1.
				int totalStarCnt = ctx.gameData.GetClearResultStarCnt((int)(i + 1));
				if (totalStarCnt > 0)
				{
					starNum.SetElement(i, new Value(totalStarCnt, starNum.MovieId));
				}
			}
		}
	}

	public void OnRegisterStageFieldCallback(Value flashValue)
	{
		clipDetailStageInfo = flashValue;
		clipStageDetailText = flashValue.GetMember("stageExTEXT");
		clipStageDetailText.SetMember("selectable", false);
		clipStageSubMSText = flashValue.GetMember("subExTEXT");
		clipStageSubMSText.SetMember("selectable", false);
		clipCampaignMode = flashValue.GetMember("MODE_campaign");
		clipHellMode = flashValue.GetMember("MODE_hell");
		clipEndlessMode = flashValue.GetMember("MODE_endless");

		if (ComponentSwitch.dratadexHub)
		{
			SetLocalString(LOCAL_AREA.DETAILINFO);
		}

		// 마지막으로 선택한 스테이지의 탭 frame으로 이동.
		StartSelectFrame(GameContext.GetInstance.lastSelectedStage);
	}

	public void OnBtnStageS(int stageNum)
	{
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);

		// 선택한 스테이지 넘버를 저장
		selectStageNum = stageNum;

		// GameContext에 색이 있는 버튼이 어떤 건지 알려줌
		GameContext context = GameContext.GetInstance;
		context.lastSelectedStage = stageNum;

		// Detail Info 스테이지 번호 String 
		int stageInfoStrNum = context.localizedStringData.StageInfoStrMatch[stageNum];
		clipStageDetailText.SetText(context.localizedStringData.GetString(stageInfoStrNum));

		// 복사하여 넣을 부대 string
		if (!ComponentSwitch.dratadexHub)
			clipStageSubMSText.SetText(string.Empty);
		else
		{
			clipStageSubMSText.SetText("Coming Soon!!!!!!");
		}

		// 4. Mode 선택 버튼 Setting
		//	(1) similar to ChangeStageMode()
		clipCampaignMode.GotoAndStop((int)STAGE_MODE_BTN.ACTIVE);

		//	(2) overall active setting - hell & endless
		if ((stageClearModeList[stageNum - 1] & 4) > 0)
			clipDetailStageInfo.GetMember("Complete").visible = true;
		else
			clipDetailStageInfo.GetMember("Complete").visible = false;

		if (allStagesUnlocked)
		{
			clipHellMode.GotoAndStop((int)STAGE_MODE_BTN.DEACTIVE);
			if (clipEndlessMode != null)
			{
				// for debugMode
				if (stageNum == 6)
					clipEndlessMode.GotoAndStop((int)STAGE_MODE_BTN.DISABLE);
				else
					clipEndlessMode.GotoAndStop((int)STAGE_MODE_BTN.DEACTIVE);
			}
		}
		else
		{
			// Hell unlocks only once the campaign of this stage is cleared (bit 4).
			STAGE_MODE_BTN currentState = ((stageClearModeList[stageNum - 1] & 4) == 0)
				? STAGE_MODE_BTN.LOCK : STAGE_MODE_BTN.DEACTIVE;
			clipHellMode.GotoAndStop((int)currentState);
			if (clipEndlessMode != null)
			{
				// stage 6에서만 endless btn disable
				if (stageNum == 6)
					clipEndlessMode.GotoAndStop((int)STAGE_MODE_BTN.DISABLE);
				else
				{
					// With dratadexHub, endless unlocks on bit 2 instead of the campaign-clear bit
					// 4.
					if (ComponentSwitch.dratadexHub)
						currentState = ((stageClearModeList[stageNum - 1] & 2) == 0)
						? STAGE_MODE_BTN.LOCK : STAGE_MODE_BTN.DEACTIVE;
					else
						currentState = ((stageClearModeList[stageNum - 1] & 4) == 0)
						? STAGE_MODE_BTN.LOCK : STAGE_MODE_BTN.DEACTIVE;

					clipEndlessMode.GotoAndStop((int)currentState);
				}
			}
		}

		// Selected Mode 저장 
		selectedMode = STAGEMODE.NORMAL;
		GameContext.GetInstance.isEndlessMode = false;

		if (ComponentSwitch.dratadexHub)
		{
			int[] waveCntList = this.waveCntList.ToArray();
			SetWaveText(waveCntList[selectStageNum - 1]);
		}

		// 스테이지별 타워 사용 가능 여부 반영
		SetEnableTowerIcon(stageNum);


		if (ComponentSwitch.dratadexHub)
		{
			SetLocalString(LOCAL_AREA.STARTBTN);
		}

		DebugModeControl.Release();
	}

	public void OnBack_StageSelectClicked()
	{
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
		SWF_UI_Broker.GetInstance.RemoveSWF_UI(SWF_UI_Broker.SWF_CHECKBUTTON);
		GameContext.GetInstance.sceneMover.ChangeEmptySWFScene(SWF_UI_Broker.SWF_STAGESELECT, SWF_UI_Broker.SWF_MAINMENU);

		DebugModeControl.Release();
	}

	public void OnBack_StageDetailInfo()
	{
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
		if (ComponentSwitch.dratadexHub)
		{
			SetLocalString(LOCAL_AREA.SELECT);
		}
	}

	public void OnSpecialUpgrade_StageSelect()
	{
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);

		VisibleStageSelect(false);
		Application.LoadLevelAdditive("SpecialUpgrade_Scaleform");

		DebugModeControl.Release();
	}

	public void VisibleStageSelect(bool visible)
	{
		valueDictionary[STAGESELECT].visible = visible;
		valueDictionary[SIDEBTNS].visible = visible;
	}

	public void OnModeCampaign()
	{
		//.. hell에서 endless로 mode변경 이후 campaign으로 바꿨을때 타워 표시 해제.
		if (selectedMode == STAGEMODE.ENDLESS)
			SetEnableTowerIcon(selectStageNum, false);

		// clip visual state #2: campaign scene
		if (ChangeStageMode(clipCampaignMode, clipEndlessMode, clipHellMode))
		{
			// selected Mode 저장
			GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
			selectedMode = STAGEMODE.NORMAL;
		}
		else
			GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.CANCEL);
		GameContext.GetInstance.isEndlessMode = false;

		if (ComponentSwitch.dratadexHub)
		{
			int[] waveCntList = this.waveCntList.ToArray();
			SetWaveText(waveCntList[selectStageNum - 1]);
			SetCompleteText();
		}
	}

	public void OnModeHell()
	{
		// clip visual state #3: hell scene
		if (ChangeStageMode(clipHellMode, clipEndlessMode, clipCampaignMode))
		{
			//.. hell에서 endless로 mode변경 이후 campaign으로 바꿨을때 타워 표시 해제.
			if (selectedMode == STAGEMODE.ENDLESS)
				SetEnableTowerIcon(selectStageNum, false);

			// selected Mode 저장
			GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
			selectedMode = STAGEMODE.HELL;
		}
		else
		{
			// A refused change keeps the selected mode, and with it the endless flag and labels.
			GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.CANCEL);
			return;
		}
		GameContext.GetInstance.isEndlessMode = false;

		if (ComponentSwitch.dratadexHub)
		{
			int[] waveCntList = this.waveCntList.ToArray();
			SetWaveText(waveCntList[selectStageNum - 1]);
			SetCompleteText();
		}
	}

	public void OnModeEndless()
	{
		// clip visual state #4: endless scene
		if (ChangeStageMode(clipEndlessMode, clipCampaignMode, clipHellMode))
		{
			GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);

			// Tower icons are recomputed only on entering endless, not on reselecting it.
			if (selectedMode != STAGEMODE.ENDLESS)
				SetEnableTowerIcon(selectStageNum, true);

			selectedMode = STAGEMODE.ENDLESS;
			GameContext.GetInstance.isEndlessMode = true;
			
			if (ComponentSwitch.dratadexHub)
			{
				SetCompleteText(true);
				// Passing 0 makes SetWaveText show the endless label instead of a count.
				SetWaveText(0);
			}
		}
		else
			GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.CANCEL);
	}

	// rightBtn, leftBtn ...
	public void OnArrowTouched()
	{
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
	}

	// stageSelect clip에 wave text 업데이트.
	private void SetWaveText(int waveCnt)
	{
		if (waveCnt > 0)
		{
			string stageWave = waveCnt + "  " + GameContext.GetInstance.localizedStringData.GetString(2496);
			stageWaveTxt.SetText(stageWave);
		}
		else
		{
			// for Endless
			stageWaveTxt.SetText(GameContext.GetInstance.localizedStringData.GetString(2495));
		}
	}

	private void SetCompleteText(bool endless = false)
	{
		if (endless)
		{
			int totalCount = GameContext.GetInstance.gameData.GetEndlessOverWaveCount(selectStageNum);
			string clearWaveNumber = totalCount + " " + GameContext.GetInstance.localizedStringData.GetString(2496);
			stageCompleteTxt.SetText(clearWaveNumber);
		}
		else
		{
			stageCompleteTxt.SetText("COMPLETE!");
		}
	}

	private bool ChangeStageMode(Value activeMode, Value deactiveMode1, Value deactiveMode2)
	{
		//. 잠겨 있거나 비활성인 모드는 선택 불가.
		if (activeMode.CurrentFrame == (int)STAGE_MODE_BTN.LOCK)			//LOCK
			return false;
		if (activeMode.CurrentFrame == (int)STAGE_MODE_BTN.DISABLE)			//DISABLE
			return false;

		activeMode.GotoAndStop((int)STAGE_MODE_BTN.ACTIVE);

		// Only a button currently showing ACTIVE is dropped to DEACTIVE, so LOCK or DISABLE frames
		// on the other buttons stay as they are.
		if (deactiveMode1 != null && deactiveMode1.GetMember("currentFrame").GetInt() == (int)STAGE_MODE_BTN.ACTIVE)
			deactiveMode1.GotoAndStop((int)STAGE_MODE_BTN.DEACTIVE);
		if (deactiveMode2 != null && deactiveMode2.GetMember("currentFrame").GetInt() == (int)STAGE_MODE_BTN.ACTIVE)
			deactiveMode2.GotoAndStop((int)STAGE_MODE_BTN.DEACTIVE);

		return true;
	}

	private void SetEnableTowerIcon(int stageNum, bool endless = false)
	{
		//.. 토글된 타워 소스
		if (GameContext.GetInstance.limitTowerTemplate != null)
		{
			//stageNum부터 stageIndex로 스테이지 인덱스 얻기
			int stageIndex = GameContext.GetInstance.StageNumData[stageNum - 1];
			Dictionary<int, bool> towerIlluWhether = TowerLimitTemplate.ConstructionOfTheLV1TowerLimited(stageIndex, endless);

			//.. null 체크
			if ((object)towerIlluWhether == null)
				return;

			string[] nameList = { "melee", "gun", "flame", "mortar", "antiAir", "laser", "special", "barricade" };
			// 타워 종류별로 key가 숫자로 귀결 됨: 타워 종류(1~8) * 100 + 11
			for (int i = 0; i < nameList.Length; i++)
			{
				int towerKey = (i + 1) * 100 + 11;

				// Frame 1 marks an allowed tower and frame 2 a restricted one; a key missing from
				// the dictionary throws.
				int modeBit = towerIlluWhether[towerKey] == true ? 1 : 2;
				Value flashValue = clipDetailStageInfo.GetMember(nameList[i]);
				flashValue.GotoAndStop(modeBit);
			}
		}
	}

	public void OnSubmission01()
	{
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
		clipStageSubMSText.SetText("Coming Soon!!!!!!");
	}

	public void OnSubmission02()
	{
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
		clipStageSubMSText.SetText("Coming Soon!!!!!!");
	}

	public void OnSubmission03()
	{
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
		clipStageSubMSText.SetText("Coming Soon!!!!!!");
	}

	// 파일명에서 wave 텍스트 파일 wave 갯수 읽어오기(UIsetting/wave파일 폴더)
	private void InitWaveCntOfStages()
	{
		// waveUI 에 있는 웨이브 Data 파일 이름 리스트 얻어 오기. 
		string[] DataList = CFileManager.GetFileListInDirectory("waveui", "Stage", ".pdt");

		// With no wave files the list stays empty, and any later index into it throws.
		if (DataList.Length <= 0)
			return;

		// Stage 별 Wave 데이타 붙이기.
		int[] stageNumList = GameContext.GetInstance.StageNumData;
		string searchedFileName = string.Empty;
		foreach (int stageNum in stageNumList)
		{
			// Matches the first file whose name contains the two-digit stage number, e.g. stage 3
			// -> "03". A name that merely contains those digits elsewhere can match too.
			searchedFileName = Array.Find<string>(DataList, file => file.Contains(stageNum.ToString("00")));
			if (searchedFileName != null)
			{
				int waveCnt = GetWaveCntFromFile(searchedFileName);
				if (waveCnt > 0)
				{
					waveCntList.Add(waveCnt);
				}
			}
		}
	}

	private int GetWaveCntFromFile(string fileName)
	{
		string wholeFileDir = FileConstants.WaveUIDirectory + fileName + FileConstants.CSVfileExt;
		CSVLoader loder = new CSVLoader(wholeFileDir);

		// The wave count is taken as the CSV line count, so each line is one wave.
		return loder.LineMaxNum;
	}

	/// <summary>
	/// 스테이지 셀렉 씬 로컬라이즈 작업 부분 분리
	/// 지역별로 간단히 플래그만 바꿔 준다면 오버로딩 없이 원하는 부분만 string을 설정할 수 있다.
	/// </summary>
	private void SetLocalString(LOCAL_AREA area)
	{
		LocalizedStringData lsd = GameContext.GetInstance.localizedStringData;

		if (area == LOCAL_AREA.SELECT)
		{
			//. select
			valueDictionary[STAGESELECT].GetMember("Title_layout").GetMember("title1")
				.GetMember("Text_STAGESELECT").SetText(lsd.GetString(2509));
		}
		else if (area == LOCAL_AREA.DETAILINFO)
		{
			//. detail info
			valueDictionary[STAGEINFO].SetMember("strStage", lsd.GetString(2490));
			valueDictionary[STAGEINFO].SetMember("strWave", lsd.GetString(2496));
			valueDictionary[STAGEINFO].SetMember("strSubmission", lsd.GetString(2491));
			clipDetailStageInfo.GetMember("modeSelect_text").SetText(lsd.GetString(2492));
			clipCampaignMode.GetMember("campaign_text").SetText(lsd.GetString(2493));
			clipHellMode.GetMember("hell_text").SetText(lsd.GetString(2494));
			clipEndlessMode.GetMember("endless_text").SetText(lsd.GetString(2495));
			clipDetailStageInfo.GetMember("stageEx_text").SetText(lsd.GetString(2510));
		}
		else if (area == LOCAL_AREA.STARTBTN)
		{
			//. startbtn
			valueDictionary[STAGESELECT].GetMember("StartGame").GetMember("Start_txt").SetText(lsd.GetString(2497));
		}
	}

	/// <summary>
	/// GotoAndPlay를 할 frame번호를 저장한 배열을 통하여 SetFrame.
	/// </summary>
	/// <param name="lastStageNum">마지막 선택 스테이지 버튼 넘버</param>
	private void StartSelectFrame(int lastStageNum)
	{
		int[] selectFrameList = new int[] { 09, 24, 38, 52 };
		// Six stages per tab: stages 1-6 go to frame 9, 7-12 to 24, and so on; anything past stage
		// 24 runs off the four-entry frame table.
		int currentTabCategory = (lastStageNum - 1) / 6;

		Value stageSelect = valueDictionary[STAGESELECT];
		stageSelect.GotoAndPlay(selectFrameList[currentTabCategory]);
	}
}
