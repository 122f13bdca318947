/*
 * Runs one button of the tower build UI, whose Flash clip frame number is the button state.
 * InitClip reads the tower's price and stage lock. OnEnable re-derives the frame from money each
 * time the button is shown, and Update swaps between unlocked and lacking money every 0.75 s.
 * OnTouch works in two steps: the first touch selects the tower and shows its info and attack
 * range, and the second runs the configured method by name and hides the button group. The sell
 * button (ID 0) skips pricing and instead shows the sell value of the tower picked for selling.
 */
using System.Collections.Generic;
using Scaleform.GFx;
using UnityEngine;

public class Clip_TowerBuildButton : UIClip
{
    // 전체 버튼 경로는 towerBuilder.js 상에 정의됨
    // fla 파일상에서 타워 버튼으로 이동하면 Scene 혹은 Core가 있는데 이쪽에서 버튼의 경로 확인이 가능함

    public enum BUTTON_STATE { UNLOCK = 1, SELECT = 2, LACKMONEY = 3, LOCK = 4, INVISIBLE = 5, NOT_READY = 6 };

    /// <summary>
    /// The hundreds digit picks the tower type (1 Sword through 8 Barricade) and the units digit
    /// the level. The tens digit is 1 for levels 1 and 2, 2 for the A branch and 3 for the B
    /// branch, so 324 is Flame level 4A.
    /// </summary>
    public const int ID_NONE = -1;
    public const int ID_Sell = 0;
    public const int ID_Sword_LV1 = 111;
    public const int ID_Submachine_LV1 = 211;
    public const int ID_Flame_LV1 = 311;
    public const int ID_Mortar_LV1 = 411;
    public const int ID_Antiair_LV1 = 511;
    public const int ID_Laser_LV1 = 611;
    public const int ID_Slow_LV1 = 711;
    public const int ID_Barricade = 811;
    public const int ID_Sword_LV2 = 112;
    public const int ID_Submachine_LV2 = 212;
    public const int ID_Flame_LV2 = 312;
    public const int ID_Mortar_LV2 = 412;
    public const int ID_Antiair_LV2 = 512;
    public const int ID_Laser_LV2 = 612;
    public const int ID_Slow_LV2 = 712;
    public const int ID_Sword_LV3A = 123;
    public const int ID_Submachine_LV3A = 223;
    public const int ID_Flame_LV3A = 323;
    public const int ID_Mortar_LV3A = 423;
    public const int ID_Antiair_LV3A = 523;
    public const int ID_Laser_LV3A = 623;
    public const int ID_Slow_LV3A = 723;
    public const int ID_Sword_LV3B = 133;
    public const int ID_Submachine_LV3B = 233;
    public const int ID_Flame_LV3B = 333;
    public const int ID_Mortar_LV3B = 433;
    public const int ID_Antiair_LV3B = 533;
    public const int ID_Laser_LV3B = 633;
    public const int ID_Slow_LV3B = 733;
    public const int ID_Sword_LV4A = 124;
    public const int ID_Submachine_LV4A = 224;
    public const int ID_Flame_LV4A = 324;
    public const int ID_Mortar_LV4A = 424;
    public const int ID_Antiair_LV4A = 524;
    public const int ID_Laser_LV4A = 624;
    public const int ID_Slow_LV4A = 724;
    public const int ID_Sword_LV4B = 134;
    public const int ID_Submachine_LV4B = 234;
    public const int ID_Flame_LV4B = 334;
    public const int ID_Mortar_LV4B = 434;
    public const int ID_Antiair_LV4B = 534;
    public const int ID_Laser_LV4B = 634;
    public const int ID_Slow_LV4B = 734;

    /// <summary>
    /// Not a tower; this button gets the invisible frame and is left out of the stage limit lookup.
    /// </summary>
    public const int ID_TowerDir = 100;

    /// <summary>
    /// Set per button; it picks the template read for the price and the entry looked up in the
    /// stage's tower limits.
    /// </summary>
    public int TowerID = 0;
    /// <summary>
    /// Called by name on scriptWithMethodToInvoke through MonoBehaviour.Invoke, so it must match a
    /// method name on that script.
    /// </summary>
    public string methodToInvoke = string.Empty;
    public string clipNameOfFlash = string.Empty;
    public MonoBehaviour scriptWithMethodToInvoke;
    public bool defaultSelectBtn = false;
    public GameObject towerInfoObj = null;
    private GameContext gc;
    private CStageBase m_Stage;
    /// <summary>
    /// Purchase price from the tower template. It stays 0 for the sell button, so money checks
    /// always pass for it.
    /// </summary>
    private int nPrice = 0;
	/// <summary>
	/// Records whether InitClip left the button usable, so OnEnable can choose between the lock
	/// frame and a money-based frame.
	/// </summary>
	private bool bUnLock = false;

    private float fUpdateCycle = 0f;

    /// <summary>
    /// m_Stage is taken here, so if InitClip runs before Start, the price, cost label and lock
    /// check are all skipped.
    /// </summary>
    void Start()
    {
        gc = GameContext.GetInstance;
        m_Stage = gc.stage;
    }

    public override void InitClip(Value clip) // localization을 위한 버튼 안 글자 기록위해 상속
    {
        base.InitClip(clip);

        // The sell button shows 0 as its cost until SetTowerSellPrice fills in the real sell value
        // when the button is enabled.
        if(TowerID == ID_Sell) // 회수버튼일 때
        {
            SetButtonState(BUTTON_STATE.UNLOCK); // unlock 상태
			bUnLock = true;
            Scaleform.GFx.Value _cost = clip.GetMember("cost");
            if ( _cost != null )
            {
                _cost.SetText("0"); // 가격 안보이게
            }
            return;
        }

        if(TowerID == ID_TowerDir)
        {
            SetButtonState(BUTTON_STATE.INVISIBLE);
        }

        // 타워 버튼일 때
        if ( m_Stage != null )
        {
            CTowerTemplate ctt = GameAssetManagers.GetInstance.towerConstructionManager.GetDefaultTowerInfoReference(TowerID);

            if ( ctt != null )
            {
                nPrice = ctt.m_BuyValue;
                Scaleform.GFx.Value _cost = clip.GetMember("cost");
                if ( _cost != null )
                {
                    _cost.SetText(ctt.m_BuyValue.ToString()); // ctt.m_towerBuyValue는 원래 int형
                }
            }

            SetButtonState(BUTTON_STATE.UNLOCK); // 사용가능하도록 unlock
            bUnLock = true;

            // The indexer throws if the stage has no entry for this TowerID, so every tower
            // button's ID must be a key in StageTowerLimit.
            SortedDictionary<int, bool> towerLimit = m_Stage.StageTowerLimit; // 타워 사용제한
            if(TowerID != ID_TowerDir && !towerLimit[TowerID]) // 스테이지에서 사용가능한 타워가 아니라면
            {
                SetButtonState(BUTTON_STATE.LOCK); // lock
                bUnLock = false;
            }
        }
    }
    
    protected override void OnEnable()
    {
        base.OnEnable();

        if(bUnLock)
        {
            // Example: a price of 150 with 100 money gives LACKMONEY. The sell button's price is
            // 0, so it always unlocks and refreshes its sell value.
            if ( gc.gameData.Money >= nPrice)
            {
                SetButtonState(BUTTON_STATE.UNLOCK); // unlock 상태 ~ 평상시
                SetTowerSellPrice(); // 회수금액 표시
            }
            else
            {
                SetButtonState(BUTTON_STATE.LACKMONEY); // lock 상태 ~ 돈없는 상태
            }
        }
        else
        {
            SetButtonState(BUTTON_STATE.LOCK); // 사용금지 상태
        }

        
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Expects a ConstructHelper on the same object and turns its range display off whenever
        // the button is hidden.
        ConstructHelper CH = gameObject.GetComponent<ConstructHelper>();
        CH.AttackRangeOff();
    }

    /// <summary>
    /// Acts only for the sell button: it shows the sell value of the template for the tower ID the
    /// UI controller has marked for selling.
    /// </summary>
    private void SetTowerSellPrice()
    {
        if(TowerID == ID_Sell)
        {
            int sellID = GameContext.GetInstance.uiController.SellTowerId;
            CTowerTemplate ctt = GameAssetManagers.GetInstance.towerConstructionManager.GetDefaultTowerInfoReference(sellID);
            Scaleform.GFx.Value _cost = flashclip.GetMember("cost");
            if ( _cost != null )
            {
                _cost.SetText(ctt.m_SellValue.ToString());
            }
        }
    }
    
    public void SetButtonState(BUTTON_STATE state)
    {
        if (flashclip == null)
        {
            return;
        }

        // 버튼의 상태만 관리
        bool b = flashclip.GotoAndStop ( (int)state );
    }

    public BUTTON_STATE GetButtonState ()
    {
        if ( flashclip == null )
        {
            return BUTTON_STATE.NOT_READY;
        }

        int currentFrame = flashclip.GetMember("currentFrame").GetInt();

        return (BUTTON_STATE)currentFrame;
    }
    
    void Update()
    {
        if(flashclip == null)
        {
            return;
        }

        fUpdateCycle += Time.deltaTime;
        // Only UNLOCK and LACKMONEY swap here. SELECT and LOCK frames are left as they are, so a
        // selected button stays selected even when money drops below the price.
        if (fUpdateCycle > 0.75f)
        {
            fUpdateCycle = 0f;
            // 같은 색상 최적화위해 update에서 돈 충당여부 체크
            BUTTON_STATE bs = GetButtonState();

            if (bs == BUTTON_STATE.UNLOCK && gc.gameData.Money < nPrice)
            {
                SetButtonState(BUTTON_STATE.LACKMONEY); // lock 상태 ~ 돈없는 상태
            }
            else if (bs == BUTTON_STATE.LACKMONEY && gc.gameData.Money >= nPrice)
            {
                SetButtonState(BUTTON_STATE.UNLOCK); // unlock 상태 ~ 평상시
            }
        }
    }

    /// <summary>
    /// Checks money again before calling the configured method, then sets the frame back to UNLOCK
    /// and hides the range indicator. With no target script, nothing happens.
    /// </summary>
    public void RunInvoke()
    {
        //  돈 확인
        if ( gc.gameData.Money < nPrice )
        {
            return;
        }

        if(scriptWithMethodToInvoke)
        {
            // UI Button 사운드 재생
            gc.uiSoundPlayer.EffectSoundPlay( EffectSoundPlayer.UI_SOUND.ON, true ); 
            scriptWithMethodToInvoke.Invoke(methodToInvoke, 0f);
            SetButtonState(BUTTON_STATE.UNLOCK);
            gameObject.GetComponent<ConstructHelper>().AttackRangeUI.gameObject.active = false;
        }
    }

    /// <summary>
    /// The frame read here decides the step: LOCK or LACKMONEY plays the error sound, SELECT
    /// confirms, and any other frame selects.
    /// </summary>
    public void OnTouch()
    {
        int currentFrame = flashclip.GetMember("currentFrame").GetInt();
        if (currentFrame == (int)BUTTON_STATE.LOCK || currentFrame == (int)BUTTON_STATE.LACKMONEY) // 잠겼거나 돈 없는 버튼일 경우
        {
            gc.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.ERROR, true);
            return;
        }

        if (currentFrame == (int)BUTTON_STATE.SELECT)
        {
            // Confirm step: runs the action, closes the info window and the tower build scene,
            // then hides the whole group.
            RunInvoke();

            if ( towerInfoObj != null )
            {
                Clip_TowerInfo clipTowerInfo = towerInfoObj.GetComponent<Clip_TowerInfo>();
                clipTowerInfo.DisableTowerInfoWIndow();

				UI_Scene_TowerBuild uiTowerBuild = SWF_UI_Broker.GetInstance.GetSWFMovie ( SWF_UI_Broker.SWF_TOWERBUILD_UI ) as UI_Scene_TowerBuild;
				if ( uiTowerBuild != null )
				{
					uiTowerBuild.TurnOff();
				}
            }
            
            // Deactivates the parent and all its children, which hides every button in the group
            // and runs OnDisable on each one.
            gameObject.transform.parent.gameObject.SetActiveRecursively(false);
            
        }
        else
        {
            // Select step: marks this button and fills the info window with this tower's stats.
            flashclip.GotoAndStop((int)BUTTON_STATE.SELECT);

            if( towerInfoObj != null )
            {
                towerInfoObj.active = true;

                Clip_TowerInfo clipTowerInfo = towerInfoObj.GetComponent<Clip_TowerInfo>();
                clipTowerInfo.SetTowerInfo(TowerID);

                ConstructHelper CH = gameObject.GetComponent<ConstructHelper>();
    			UI_Scene_TowerBuild uiTowerBuild = SWF_UI_Broker.GetInstance.GetSWFMovie ( SWF_UI_Broker.SWF_TOWERBUILD_UI ) as UI_Scene_TowerBuild;
				if ( uiTowerBuild != null )
				{
					// The range preview is placed at the build slot the tower build scene is
					// currently targeting.
					CH.AttackRange ( TowerID, uiTowerBuild.TargetBaseIndex );
				}
            }
            
        }
    }
}
