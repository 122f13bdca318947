/*
 * Runs the tower encyclopedia screen. After the Flash movie registers, Init hides every tower
 * image, marks each of the eight tower type buttons locked or unlocked by whether its level-1
 * tower has been built, and preselects type 2, or else type 1. Choosing a type starts a coroutine
 * that rebuilds that type's upgrade tree, switches to the type's image, waits one frame and then
 * fills the detail panel; a tree button fills the panel directly. Tower ids hold the type in the
 * hundreds digit and the tree position in the last two digits, so 234 is type 2, position 34.
 */
using UnityEngine;
using System;
using System.Collections;
using Scaleform;
using Scaleform.GFx;

public class UI_Scene_TowerInfo : Movie
{
    /// <summary>
    /// The values of the first two enums are frame numbers: button frames 1 to 3 and effect
    /// indicator frames 1 to 4. TowerAtkArea only selects a case in SetTowerAtkArea.
    /// </summary>
    private enum TowerBtnState { Lock = 1, Unlock, Select }
    private enum TowerEffState { NoneATK = 1, NormalATK, EffATK, IneffATK }
    private enum TowerAtkArea { Air = 0, Ground, Both, None }

    private const string
        TOWER_DETAIL_INFO = "TowerDetailInfo",
        TOWER_SELECT_BTN = "TowerSelectBtn",
        TOWER_TREE = "TowerTree";

    /// <summary>
    /// Image clip of the tower type currently shown. It is hidden before another type's image
    /// replaces it, and SetTowerDetailInfo sets its frame.
    /// </summary>
    private Value
        selectTowerImg;
    
    private int
        selectedMainBtn;
    private bool initialized;

    /// <summary>
    /// Handle of the running detail coroutine, stopped and cleared when that coroutine finishes.
    /// </summary>
    private CoroutineHandler handler;
    /// <summary>
    /// Both arrays are indexed by tower type, the id divided by 100. Slot 0 is empty so that types
    /// 1 to 8 index directly; any other type is out of range.
    /// </summary>
    private string[] towerMainBtn = { string.Empty, "sword", "submachine", "flame", "mortar", "antiAir", "laser", "slow", "barricade" };

    private string[] towerImg = { string.Empty, "swordImg", "submachinerImg", "flameImg", "artilleryImg", "anti_airImg", "laserImg", "slowImg", "barricadeImg" };

    /// <summary>
    /// True when no detail coroutine is pending. OnClickedTowerMainButton clears it and
    /// ShowTowerInfoDelayed sets it again at its end, so main-button clicks during the one-frame
    /// wait are dropped.
    /// </summary>
    private bool isShowingTowerInfoByEachProcessed = true;

    /// <summary>
    /// Keeps the movie running while the game is paused and points the back key at
    /// btnarrow_clicked. The capacity of 4 covers the three entries added on registration plus one
    /// more, such as the "Root" key read elsewhere.
    /// </summary>
    public UI_Scene_TowerInfo(SFManager sfmgr, SFMovieCreationParams cp)
        : base(sfmgr, cp)
    {
        bAdvanceWhenGamePaused = true;
        valueDictionary = new System.Collections.Generic.Dictionary<string, Value>(4);
        GameContext.GetInstance.inputHandler.SetDelegateToBackKey(btnarrow_clicked);
    }

    /// <summary>
    /// Called from the Flash movie once its objects exist. Dictionary.Add throws on an existing
    /// key, so this must run only once per instance, and Init needs the entries stored first.
    /// </summary>
    public void OnRegisterTowerInfoCallback(Value flashValue)
	{
        RegisterRootMovie(flashValue);
        valueDictionary.Add(TOWER_SELECT_BTN, flashValue.GetMember("towerSelectMainBtn"));
        valueDictionary.Add(TOWER_DETAIL_INFO, flashValue.GetMember("towerDetailInfo"));
        valueDictionary.Add(TOWER_TREE, flashValue.GetMember("towertree"));

        if (ComponentSwitch.dratadexHub)
        {
            SetLocalString();
        }

        Init();
    }

    /// <summary>
    /// Destroys this movie first. It then loads the info menu scene if a main menu movie exists, or
    /// else shows the pause menu again and re-enables the battle HUD's pause button.
    /// </summary>
    public void btnarrow_clicked()
    {
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
        sfMgr.DestroyMovie(this);
        
        var _mainMenu = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_MAINMENU);
        if (_mainMenu != null)
            Application.LoadLevelAdditive("InfoMenu_SF");
        else
        {
            _mainMenu = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_PAUSEMENU);
            _mainMenu.SetMovieVisible(true);
            _mainMenu = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI);
            (_mainMenu as UI_Scene_BattleField).clickablePause = true;
        }
    }

    /// <summary>
    /// tower main button building.
    /// </summary>
    public void OnClickedTowerMainButton(int towerID)
    {
        // The first accepted click only sets initialized and plays no sound. When Init preselects
        // a tower, that call is the silent one.
        if (isShowingTowerInfoByEachProcessed)
        {
            if (initialized)
            {
                GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
            }
            else { initialized = true; }

            isShowingTowerInfoByEachProcessed = false;

            handler = CoroutineHandler.Start_Coroutine(ShowTowerInfoDelayed(towerID));
        }
    }

    /// <summary>
    /// The tree is set, the previous image is hidden and the new image is reset to frame 1. One
    /// frame then passes before the new image is shown and the panel is filled, which also sets the
    /// image frame for the tree position. The flag is restored only after that.
    /// </summary>
    private IEnumerator ShowTowerInfoDelayed(int towerID)
    {
        SetTowerTreeState(towerID);

        // For example, towerID 211 gives type 2, which selects the "submachinerImg" clip.
        int type = towerID / 100;

        if (selectTowerImg != null)
        {
            selectTowerImg.visible = false;
        }

        selectTowerImg = valueDictionary["Root"].GetMember(towerImg[type]);

        selectTowerImg.GotoAndStop(1);

        yield return new WaitForEndOfFrame();

        selectTowerImg.visible = true;

        var _info = TowerConstructionManager.GetTowerInformation(towerID);

        SetTowerDetailInfo(_info);

        isShowingTowerInfoByEachProcessed = true;

        if (handler != null)
        {
            handler.Stop();
            handler = null;
        }
    }

    /// <summary>
    /// tower tree detail button building.
    /// </summary>
    public void OnClickedTowerTreeButton(int towerID)
    {
        CTowerTemplate _info = TowerConstructionManager.GetTowerInformation(towerID);
        // A tree click whose id has no template is ignored before any sound plays.
        if (_info == null) 
        {
            return;
        }
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
        SetTowerDetailInfo(_info);
    }

    /// <summary>
    /// Builds the six-slot tree for the type of the given level-1 id. The offsets are added to that
    /// id, so 211 yields 211, 212, 223, 233, 224 and 234, and each slot gets 1 if that tower has
    /// been built and 0 otherwise. The states and the ids are each passed to Flash as six separate
    /// arguments.
    /// </summary>
    private void SetTowerTreeState(int towerLV1_id)
    {
        int type = towerLV1_id / 100;

        var _tower_tree = valueDictionary[TOWER_TREE].GetMember("towerTree" + type);

        _tower_tree.GetMember("BtnLV1").GotoAndPlay(3);

        var _arg = new Value();
        var _tower_state = new Value[6];
        var _tower_id = new Value[6];

        var _context = GameContext.GetInstance;
        int[] _tower_type = new int[] { 0, 1, 12, 22, 13, 23 };

        for (int i = 0; i < 6; i++)
        {
            var _id = towerLV1_id + _tower_type[i];
            var _state = _context.gameData.IsTowerBuilt(_id) ? 1 : 0;
            _tower_state[i] = new Value(_state, _tower_tree.MovieId);
            _tower_id[i] = new Value(_id, _tower_tree.MovieId);
        }

        _tower_tree.Invoke("SetTowerTreeState", _tower_state, ref _arg);
        _tower_tree.Invoke("SetTowerTreeID", _tower_id, ref _arg);

        _tower_state = null;
        _tower_id = null;
        _arg = null;
    }

    private void SetTowerDetailInfo(CTowerTemplate towerTemplate)
    {
        var _context = GameContext.GetInstance;

        // LV
        string _lv = "LEVEL 0" + ((towerTemplate.m_ModelID - 100) % 10);
        // The level text above takes the last digit after subtracting 100: 234 gives 134 % 10 = 4,
        // so "LEVEL 04". The last two digits choose the image frame. Positions 11, 12, 23 and 24
        // use their units digit (frames 1 to 4), and 33 and 34 add 2 (frames 5 and 6), so the six
        // tree positions cover frames 1 to 6. Any other value leaves the frame unchanged.
        int _towerType = towerTemplate.m_ModelID % 100;

        switch (_towerType)
        {
            case 11:
            case 12:
            case 23:
            case 24:
                selectTowerImg.GotoAndStop(_towerType % 10);    
                break;
            case 33:
            case 34:
                selectTowerImg.GotoAndStop((_towerType % 10) + 2);
                break;
        }
        valueDictionary[TOWER_DETAIL_INFO].GetMember("LV").SetText(_lv);
        // Name
        valueDictionary[TOWER_DETAIL_INFO].GetMember("Name").SetText(CTowerTemplate.GetTowerLocalName(towerTemplate.m_ModelID));
        // Description
        var _stringID = _context.localizedStringData.TowerInfoStrMatch[towerTemplate.m_ModelID]; // local string ID
        valueDictionary[TOWER_DETAIL_INFO].GetMember("Explain").SetText(_context.localizedStringData.GetString(_stringID));
        // Build cost
        valueDictionary[TOWER_DETAIL_INFO].GetMember("Cost").SetText(towerTemplate.m_BuyValue.ToString());
        // Stats(Damage, FireRate, Range)
        valueDictionary[TOWER_DETAIL_INFO].GetMember("Damage").GotoAndStop((int)towerTemplate.GetAtkPower());

        // Like damage, fire rate and range are truncated to int and used as bar frame numbers, so
        // 2.9 shows frame 2.
        float _fireRate = towerTemplate.GetFireRate();
        valueDictionary[TOWER_DETAIL_INFO].GetMember("FireRate").GotoAndStop((int)_fireRate);

        float _range = towerTemplate.GetAttackRange();
        valueDictionary[TOWER_DETAIL_INFO].GetMember("Range").GotoAndStop((int)_range);

        // Effective/Inefftive enemies
        SetTower_Eff_Ineff_Enemy(towerTemplate.m_ModelID);
        // Attack area (Air, Ground, Both)
        SetTowerAtkArea(GetTowerAtkArea(towerTemplate.m_ModelID));
    }

    /// <summary>
    /// The multipliers are looked up by the id as a string, such as "811". For Bionic, a value
    /// above 1 marks Eff_Enemy1 effective (frame 3) and Eff_Enemy2 ineffective (frame 4), and a
    /// value strictly between 0 and 1 reverses them. A value of 0 on tower 811 shows no attack
    /// (frame 1) on both, and anything else, such as exactly 1, shows the normal frame 2 on both.
    /// SizeBig follows the same cases with the two frames swapped, so a value above 1 marks
    /// Ineff_Enemy2 effective.
    /// </summary>
    private void SetTower_Eff_Ineff_Enemy(int towerid)
    {
        // Effective / Inefective Enemy
        float _bionic = TowerRelationData.RelationData[towerid.ToString()].Bionic;
        if (_bionic > 1.0f)
        {
            valueDictionary[TOWER_DETAIL_INFO].GetMember("Eff_Enemy1").GotoAndStop((int)TowerEffState.EffATK);
            valueDictionary[TOWER_DETAIL_INFO].GetMember("Eff_Enemy2").GotoAndStop((int)TowerEffState.IneffATK);
        }
        else if (0.0f < _bionic && _bionic < 1.0f)
        {
            valueDictionary[TOWER_DETAIL_INFO].GetMember("Eff_Enemy1").GotoAndStop((int)TowerEffState.IneffATK);
            valueDictionary[TOWER_DETAIL_INFO].GetMember("Eff_Enemy2").GotoAndStop((int)TowerEffState.EffATK);
        }
        else if (_bionic == 0.0f && towerid == 811)
        {
            valueDictionary[TOWER_DETAIL_INFO].GetMember("Eff_Enemy1").GotoAndStop((int)TowerEffState.NoneATK);
            valueDictionary[TOWER_DETAIL_INFO].GetMember("Eff_Enemy2").GotoAndStop((int)TowerEffState.NoneATK);
        }
        else
        {
            valueDictionary[TOWER_DETAIL_INFO].GetMember("Eff_Enemy1").GotoAndStop((int)TowerEffState.NormalATK);
            valueDictionary[TOWER_DETAIL_INFO].GetMember("Eff_Enemy2").GotoAndStop((int)TowerEffState.NormalATK);
        }

        float _bigSize = TowerRelationData.RelationData[towerid.ToString()].SizeBig;
        if (_bigSize > 1.0f)
        {
            valueDictionary[TOWER_DETAIL_INFO].GetMember("Ineff_Enemy1").GotoAndStop((int)TowerEffState.IneffATK);
            valueDictionary[TOWER_DETAIL_INFO].GetMember("Ineff_Enemy2").GotoAndStop((int)TowerEffState.EffATK);
        }
        else if (0.0f < _bigSize && _bigSize < 1.0f)
        {
            valueDictionary[TOWER_DETAIL_INFO].GetMember("Ineff_Enemy1").GotoAndStop((int)TowerEffState.EffATK);
            valueDictionary[TOWER_DETAIL_INFO].GetMember("Ineff_Enemy2").GotoAndStop((int)TowerEffState.IneffATK);
        }
        else if (_bigSize == 0.0f && towerid == 811)
        {
            valueDictionary[TOWER_DETAIL_INFO].GetMember("Ineff_Enemy1").GotoAndStop((int)TowerEffState.NoneATK);
            valueDictionary[TOWER_DETAIL_INFO].GetMember("Ineff_Enemy2").GotoAndStop((int)TowerEffState.NoneATK);
        }
        else
        {
            valueDictionary[TOWER_DETAIL_INFO].GetMember("Ineff_Enemy1").GotoAndStop((int)TowerEffState.NormalATK);
            valueDictionary[TOWER_DETAIL_INFO].GetMember("Ineff_Enemy2").GotoAndStop((int)TowerEffState.NormalATK);
        }
    }

    /// <summary>
    /// Maps the hundreds digit to an attack area: types 1, 3, 4, 6 and 7 give Ground, 2 gives Both,
    /// 5 gives Air, and 8 or any other value gives None.
    /// </summary>
    private TowerAtkArea GetTowerAtkArea(int towerid)
    {
        int type = towerid / 100;
        switch (type)
        {
            case 1: // tower 100
            case 3:
            case 4:
            case 6:
                return TowerAtkArea.Ground;
            case 2:
                return TowerAtkArea.Both;
            case 5:
                return TowerAtkArea.Air;
            case 7:
                return TowerAtkArea.Ground;
            case 8:
                return TowerAtkArea.None;
            default:
                return TowerAtkArea.None;
        }
    }

    /// <summary>
    /// AtkArea1 carries the air caption and AtkArea2 the ground caption, as written in
    /// SetLocalString. Each is set to frame 2 when the tower covers that area and to frame 1 when
    /// it does not.
    /// </summary>
    private void SetTowerAtkArea(TowerAtkArea area)
    {
        switch (area)
        {
            case TowerAtkArea.Air:
                valueDictionary[TOWER_DETAIL_INFO].GetMember("AtkArea1").GotoAndStop((int)TowerEffState.NormalATK);
                valueDictionary[TOWER_DETAIL_INFO].GetMember("AtkArea2").GotoAndStop((int)TowerEffState.NoneATK);
                break;
            case TowerAtkArea.Ground:
                valueDictionary[TOWER_DETAIL_INFO].GetMember("AtkArea1").GotoAndStop((int)TowerEffState.NoneATK);
                valueDictionary[TOWER_DETAIL_INFO].GetMember("AtkArea2").GotoAndStop((int)TowerEffState.NormalATK);
                break;
            case TowerAtkArea.Both:
                valueDictionary[TOWER_DETAIL_INFO].GetMember("AtkArea1").GotoAndStop((int)TowerEffState.NormalATK);
                valueDictionary[TOWER_DETAIL_INFO].GetMember("AtkArea2").GotoAndStop((int)TowerEffState.NormalATK);
                break;
            case TowerAtkArea.None:
                valueDictionary[TOWER_DETAIL_INFO].GetMember("AtkArea1").GotoAndStop((int)TowerEffState.NoneATK);
                valueDictionary[TOWER_DETAIL_INFO].GetMember("AtkArea2").GotoAndStop((int)TowerEffState.NoneATK);
                break;
        }
    }

    /// <summary>
    /// Writes captions over the title and the detail panel labels, including the label inside each
    /// effect and attack area indicator.
    /// </summary>
    private void SetLocalString()
    {
        var _localizedStringData = GameContext.GetInstance.localizedStringData;
        valueDictionary["Root"].GetMember("Title_layout").GetMember("title1").GetMember("Text_TOWERINFORMATION").SetText(_localizedStringData.GetString(2409));
        valueDictionary[TOWER_DETAIL_INFO].GetMember("Cost_txt").SetText(_localizedStringData.GetString(2415));
        valueDictionary[TOWER_DETAIL_INFO].GetMember("Damage_txt").SetText(_localizedStringData.GetString(2416));
        valueDictionary[TOWER_DETAIL_INFO].GetMember("FireRate_txt").SetText(_localizedStringData.GetString(2417));
        valueDictionary[TOWER_DETAIL_INFO].GetMember("Range_txt").SetText(_localizedStringData.GetString(2418));
        valueDictionary[TOWER_DETAIL_INFO].GetMember("EffectiveEnemies_txt").SetText(_localizedStringData.GetString(2419));
        valueDictionary[TOWER_DETAIL_INFO].GetMember("Eff_Enemy1").GetMember("bio_txt").SetText(_localizedStringData.GetString(2420));
        valueDictionary[TOWER_DETAIL_INFO].GetMember("Eff_Enemy2").GetMember("mechanic_txt").SetText(_localizedStringData.GetString(2421));
        valueDictionary[TOWER_DETAIL_INFO].GetMember("Ineff_Enemy1").GetMember("light_txt").SetText(_localizedStringData.GetString(2422));
        valueDictionary[TOWER_DETAIL_INFO].GetMember("Ineff_Enemy2").GetMember("heavy_txt").SetText(_localizedStringData.GetString(2423));
        valueDictionary[TOWER_DETAIL_INFO].GetMember("AtkArea1").GetMember("alr_txt").SetText(_localizedStringData.GetString(2424));
        valueDictionary[TOWER_DETAIL_INFO].GetMember("AtkArea2").GetMember("ground_txt").SetText(_localizedStringData.GetString(2425));
    }

    /// <summary>
    /// For types 1 to 8 the level-1 id is type * 100 + 11, for example 311. Each type's image is
    /// hidden and its button is set to Lock or Unlock by whether that tower has been built. Type 2
    /// is then preselected if 211 is built, or else type 1 if 111 is; with neither, nothing is
    /// selected. SetTowerTreeState is also called directly after the coroutine is started, and the
    /// coroutine calls it as well.
    /// </summary>
    private void Init()
    {
        for (int i = 1; i <= 8; i++)
        {
            int towerID = i * 100 + 11;
            valueDictionary["Root"].GetMember(towerImg[i]).visible = false;
            if (!GameContext.GetInstance.gameData.IsTowerBuilt(towerID))
            {
                valueDictionary[TOWER_SELECT_BTN].GetMember(towerMainBtn[i]).GotoAndStop((int)TowerBtnState.Lock);
            }
            else
            {
                valueDictionary[TOWER_SELECT_BTN].GetMember(towerMainBtn[i]).GotoAndStop((int)TowerBtnState.Unlock);
            }
        }

        if (GameContext.GetInstance.gameData.IsTowerBuilt(211))
        {
            valueDictionary[TOWER_SELECT_BTN].GetMember("submachine").GotoAndStop((int)TowerBtnState.Select);
            OnClickedTowerMainButton(211);
            SetTowerTreeState(211);
        }
        else if (GameContext.GetInstance.gameData.IsTowerBuilt(111))
        {
            valueDictionary[TOWER_SELECT_BTN].GetMember("sword").GotoAndStop((int)TowerBtnState.Select);
            OnClickedTowerMainButton(111);
            SetTowerTreeState(111);
        }
    }
}
