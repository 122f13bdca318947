/*
 * Wraps the tower build menu Flash clip, whose eight entries are child clips keyed by each base
 * tower ID. ToggleTowerBuildMenu shows or hides the menu, stores the build slot, and sets every
 * entry's frame from stage limits and money when the menu opens. TouchTowerMenu works in two
 * steps: touching a new entry selects it, and touching the selected entry builds that tower at the
 * stored slot and closes the menu. While the menu is visible, Update frees entries that have
 * become affordable.
 */
using Scaleform;
using Scaleform.GFx;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Is itself the Flash clip Value, so GetMember and GetDisplayInfo act on the menu clip directly.
/// </summary>
public class Clip_TowerBuildMenu : Scaleform.GFx.Value
{
    /// <summary>
    /// Values are the frame numbers of each entry clip; GetMenuState reads currentFrame back as
    /// this enum.
    /// </summary>
    public enum TOWERMENUSTATE { UNLOCK = 1, SELECT = 2, LACKMONEY = 3, LOCK = 4 }; // lock: 재료 없음, lackmoney: 돈 없음
    // 전체 버튼 경로는 towerBuilder.js 상에 정의됨
    // fla 파일상에서 타워 버튼으로 이동하면 Scene 혹은 Core가 있는데 이쪽에서 버튼의 경로 확인이 가능함

    public const int ID_Sword = 111;
    public const int ID_Submachine = 211;
    public const int ID_Flame = 311;
    public const int ID_Mortar = 411;
    public const int ID_Antiair = 511;
    public const int ID_Laser = 611;
    public const int ID_Slow = 711;
    public const int ID_Barricade = 811;

    public const string STR_Sword = "sword";
    public const string STR_Submachine = "submachine";
    public const string STR_Flame = "flame";
    public const string STR_Mortar = "mortar";
    public const string STR_Antiair = "antiAir";
    public const string STR_Laser = "laser";
    public const string STR_Slow = "slow";
    public const string STR_Barricade = "barricade";

    private GameContext gc;
    private CStageBase m_Stage;
    private TowerConstructionManager m_tcm;
    /// <summary>
    /// Maps each base tower ID to the name of its child clip; only these eight IDs are valid for
    /// the lookups below.
    /// </summary>
    private Dictionary<int, string> m_towerNameLists = new Dictionary<int, string>();

    /// <summary>
    /// The selection starts at Submachine, so the first touch on Submachine builds at once because
    /// it already counts as selected.
    /// </summary>
    private int m_currentSelectedTowerMenu = ID_Submachine;
    public int currentTowerMenu { get { return m_currentSelectedTowerMenu; } }

    /// <summary>
    /// -1 until a slot is chosen; it is overwritten on every toggle and passed to BuildTower.
    /// </summary>
    private int buildPlaceidx = -1;

    /// <summary>
    /// Reused as the ref argument of every SetMember call.
    /// </summary>
    private Scaleform.GFx.Value valueForSet = new Scaleform.GFx.Value();

    public Clip_TowerBuildMenu(Scaleform.GFx.Value flashClip) : base(flashClip)
    {
        m_towerNameLists.Add(ID_Sword, STR_Sword);
        m_towerNameLists.Add(ID_Submachine, STR_Submachine);
        m_towerNameLists.Add(ID_Flame, STR_Flame);
        m_towerNameLists.Add(ID_Mortar, STR_Mortar);
        m_towerNameLists.Add(ID_Antiair, STR_Antiair);
        m_towerNameLists.Add(ID_Laser, STR_Laser);
        m_towerNameLists.Add(ID_Slow, STR_Slow);
        m_towerNameLists.Add(ID_Barricade, STR_Barricade);
        gc = GameContext.GetInstance;
        m_Stage = gc.stage;
        m_tcm = GameAssetManagers.GetInstance.towerConstructionManager;
    }

    /// <summary>
    /// Only raises LACKMONEY entries to UNLOCK once they are affordable. The opposite change
    /// happens only in SetTowerBuildMenuState when the menu next opens.
    /// </summary>
    public void Update()
    {
        // 만약 보이지 않는 상태면 업데이트 필요 없음
        SFDisplayInfo info = GetDisplayInfo();
        if ( info.Visible == false )
        {
            return;
        }

        foreach ( KeyValuePair<int, string> pair in m_towerNameLists )
        {
            Scaleform.GFx.Value _member = GetMember ( m_towerNameLists[pair.Key] );
            int currentFrame = _member.GetMember("currentFrame").GetInt();
            if ( currentFrame == (int)TOWERMENUSTATE.LACKMONEY ) // 재료에 따라 LOCK 상태 체크는 생략 이미 lock인지 체크했으니 그냥 현재 돈 상태가 클릭 가능인지만 체크
            {
                CTowerTemplate ctt = m_tcm.GetDefaultTowerInfoReference(pair.Key);
                if ( ctt.m_BuyValue <= gc.gameData.Money )
                {
                    _member.GotoAndStop((int)TOWERMENUSTATE.UNLOCK); // 돈 부족 상태 --> 선택가능 상태로 
                }
            }
        }
    }

    public void TouchTowerMenu(int towerID)
    {
        if (m_currentSelectedTowerMenu == towerID)
        {
            // 이미 선택되어 있는 타워일 경우 고려할 사항
            //  1. 빌드
            if (m_Stage) // 방어 투어 씬에서만 작동
            {
                // Builds only when m_Stage tests true, and pays through a new PayByResource.
                m_tcm.BuildTower(buildPlaceidx, towerID, new PayByResource());

                // Passing -1 hides the menu, since it was visible, and clears the stored slot.
                ToggleTowerBuildMenu(-1);
            }
        }
        else
        {
            // 선택되어 있지 않은 타워일 경우 선택 타워 변경
            Scaleform.GFx.Value _member = GetMember(m_towerNameLists[towerID]);
            TOWERMENUSTATE _stat = GetMenuState(towerID);
            // Locked or unaffordable entries ignore the touch, and the current selection stays as
            // it is.
            if (_stat == TOWERMENUSTATE.LOCK || _stat == TOWERMENUSTATE.LACKMONEY)
            {
                return;
            }
            _member.GotoAndStop((int)TOWERMENUSTATE.SELECT); // 선택가능상태 --> 선택상태로 
            // The earlier selection goes back to frame 1 if it shows as selected, even though it
            // may no longer be affordable.
            _member = GetMember(m_towerNameLists[m_currentSelectedTowerMenu]);
            if (GetMenuState(m_currentSelectedTowerMenu) == TOWERMENUSTATE.SELECT)
            {
                _member.GotoAndStop((int)TOWERMENUSTATE.UNLOCK); // 선택상태 --> 선택가능 상태로
            }
            m_currentSelectedTowerMenu = towerID;
        }
    }

    /// <summary>
    /// Throws for any ID not among the eight keys in m_towerNameLists.
    /// </summary>
    public TOWERMENUSTATE GetMenuState(int towerID)
    {
        Scaleform.GFx.Value _member = GetMember(m_towerNameLists[towerID]);

        int currentFrame = _member.GetMember("currentFrame").GetInt();

        return (TOWERMENUSTATE)currentFrame;
    }

    /// <summary>
    /// Each call flips visibility and overwrites the slot, even when hiding. States are rebuilt
    /// only on the way to visible.
    /// </summary>
    public void ToggleTowerBuildMenu(int buildPlaceindex)
    {
        SFDisplayInfo info = GetDisplayInfo();

        info.Visible = !info.Visible;

        SetDisplayInfo(info);

        buildPlaceidx = buildPlaceindex;

        if (info.Visible)
        {
            SetTowerBuildMenuState();
        }
    }

    private void SetTowerBuildMenuState()
    {
        CStageBase stage = GameContext.GetInstance.stage;
        SortedDictionary<int, bool> towerLimit = stage.StageTowerLimit;
        foreach ( KeyValuePair<int, string> pair in m_towerNameLists )
        {
            // Each of the eight IDs must be a key in StageTowerLimit, or the indexer throws.
            bool isCanBuyTower = towerLimit[pair.Key];
            Scaleform.GFx.Value _member = GetMember(pair.Value);

            if (isCanBuyTower)
            {
                CTowerTemplate ctt = m_tcm.GetDefaultTowerInfoReference(pair.Key);

                _member.SetMember ( "towerCost", ctt.m_BuyValue, ref valueForSet );

                // Example: a cost of 120 with 100 money gives LACKMONEY. With 150 money, the
                // selected entry gets SELECT and the others get UNLOCK.
                if (ctt.m_BuyValue <= gc.gameData.Money)
                {
                    if ( pair.Key == m_currentSelectedTowerMenu )
                    {
                        _member.GotoAndStop((int)TOWERMENUSTATE.SELECT); // 선택상태
                    }
                    else
                    {
                        _member.GotoAndStop((int)TOWERMENUSTATE.UNLOCK); // 선택가능상태
                    }
                }
                else
                {
                    _member.GotoAndStop((int)TOWERMENUSTATE.LACKMONEY); // 돈 부족해서 못 사는 상태
                }
            }
            else
            {
                _member.GotoAndStop((int)TOWERMENUSTATE.LOCK); // 언락이 안되어 사용할 수 없는 상태
            }
        }
    }
}
