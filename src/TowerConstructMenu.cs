/*
 * Coordinates the tower build buttons under this menu so that one button at a time is in its
 * touched state. Awake caches the child buttons. OnEnable refreshes the sell text and pauses game
 * time during the tower-build tutorial. OnTouch routes each touch by tower id, either to the
 * button already touched or to a newly matched one.
 */
using UnityEngine;

public class TowerConstructMenu : MonoBehaviour
{
	public string SellText;
	Clip_TowerBuildButton[] ConstructButtons;
	Clip_TowerBuildButton touchedButton;

	void Awake()
	{
		ConstructButtons = transform.GetComponentsInChildren<Clip_TowerBuildButton>();
	}

	void OnEnable()
	{
		// Re-enables all children each time the menu is shown.
		gameObject.SetActiveRecursively(true);

		CStageBase currStage = GameContext.GetInstance.stage;
		if (currStage == null)
			return;

        // The template is looked up before the SellTowerId check below.
        CTowerTemplate temp = GameAssetManagers.GetInstance.towerConstructionManager.GetDefaultTowerInfoReference(GameContext.GetInstance.uiController.SellTowerId);

        // The sell value is written only when a sell tower id is set and SellText is not null.
        if (GameContext.GetInstance.uiController.SellTowerId != 0 && SellText != null)
            SellText = temp.m_SellValue.ToString();

		// 적 타워 건설 튜토리얼 일시정지 처리
		if (GameAssetManagers.GetInstance.EventTutorial.IsTowerBuildTutorialOn)
			GameContext.GetInstance.gameData.PauseGameTime();
	}

	/// <summary>
	/// 타워를 건설'모드'(버튼이 확대되면서 해당 타워를 순환하는 모드)에 진입할 수 있다.
	/// 해당 모드에서는 건설할 타워의 종류를 순환하는 버튼만 존재한다.
	/// 이 버튼 매니저는 지역별 순환모드에 들어간 버튼들을 서로 조정해서, 하나의 순환모드 버튼만 true를 반환하게 만드는 메서드이다. 
	/// </summary>
	/// <param name="touchTowerID"></param>
	public void OnTouch(int touchTowerID)
	{

		// A different tower was touched. If the new button is INVISIBLE, the tower build movie is
		// turned off and the current selection is kept.
		if (touchedButton != null && touchedButton.TowerID != touchTowerID)
		{
			foreach (Clip_TowerBuildButton btn in ConstructButtons)
			{
				if (btn.TowerID == touchTowerID)
				{
                    Clip_TowerBuildButton.BUTTON_STATE btnState = btn.GetButtonState();
                    if (btnState == Clip_TowerBuildButton.BUTTON_STATE.INVISIBLE)
                    {
                        UI_Scene_TowerBuild CreationMovie = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_TOWERBUILD_UI) as UI_Scene_TowerBuild;
                        if (CreationMovie != null)
                            CreationMovie.TurnOff();
                        break;
                    }

					// The previous button goes back from SELECT to UNLOCK and its range indicator
					// is hidden before the selection moves.
					if (touchedButton.GetButtonState() == Clip_TowerBuildButton.BUTTON_STATE.SELECT)
						touchedButton.SetButtonState(Clip_TowerBuildButton.BUTTON_STATE.UNLOCK);
					ConstructHelper cHelper = touchedButton.gameObject.GetComponent<ConstructHelper>();
					cHelper.AttackRangeOff();
					touchedButton = btn;
					btn.OnTouch();
					break;
				}
			}
		}
		else if (touchedButton != null && touchedButton.TowerID == touchTowerID)
		{
			// Touching the same tower again forwards the touch to the same button.
			touchedButton.OnTouch();
		}
		else
		{
			// With no selection, every button with the id is touched, and the last match becomes
			// touchedButton.
			foreach (Clip_TowerBuildButton btn in ConstructButtons)
			{
				if (btn.TowerID == touchTowerID)
				{
					touchedButton = btn;
					btn.OnTouch();
				}
			}
		}
	}
}
