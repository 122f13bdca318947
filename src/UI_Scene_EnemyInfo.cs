/*
 * Drives the enemy encyclopedia screen. Once the Flash movie calls back, it caches the detail
 * panel, the enemy button strip and six type indicators in valueDictionary, optionally writes
 * localized labels, and marks each of the 19 enemy buttons locked or unlocked by whether the
 * player has seen that unit. A button click arrives as an id counted from 1. The id is mapped to a
 * unit template id, and that template fills the name, description, stat bars and type indicators;
 * id 0 clears them instead. The back key and the back button both destroy the movie and return
 * either to the info menu scene or to the paused battle.
 */
using UnityEngine;
using System;
using Scaleform;
using Scaleform.GFx;

public class UI_Scene_EnemyInfo : Movie
{
    /// <summary>
    /// The first OnEnemylist_Clicked call only sets this and plays no sound; every later call plays
    /// the OK sound. When the first enemy has been seen, that silent call is the automatic
    /// selection made in InitEnemyInfo.
    /// </summary>
    private bool		isInitialized;
    private GameContext gc;

    /// <summary>
    /// Unit template ids in button order, where the slot at index n belongs to button n+1. Entries
    /// above 1000 are the ids OnEnemylist_Clicked produces by adding 1000; for example, button 10
    /// at index 9 holds 1010.
    /// </summary>
    private int[] UnitidArray = new int[]
    {
        1, 2, 3, 4, 5, 6, 7, 8, 9, 1010,
        11, 1012, 1013, 1014, 15, 1016, 17, 1018, 19
    };

    /// <summary>
    /// Keys into valueDictionary. The six type keys also serve as the Flash member names read from
    /// the root movie.
    /// </summary>
    private const string 
        ENEMY_DETAIL_INFO = "EnemyDetailInfo",
        ENEMY_IMG_BTNS = "EnemyImgBtns",
        ENEMY_TYPE_BIO = "Eff_Enemy1",
        ENEMY_TYPE_MECH = "Eff_Enemy2",
        ENEMY_TYPE_LIGHT = "Ineff_Enemy1",
        ENEMY_TYPE_HEAVY = "Ineff_Enemy2",
        ENEMY_TYPE_AIR = "AtkArea1",
        ENEMY_TYPE_GROUND = "AtkArea2";

    /// <summary>
    /// Frame numbers for the type indicators: frame 2 marks the type as applying to the shown enemy
    /// and frame 1 as not. ResetDetailInfo uses frame 1 directly, which matches TYPE_DEACTIVE.
    /// </summary>
    private const int
        TYPE_ACTIVE = 2,
        TYPE_DEACTIVE = 1;

    /// <summary>
    /// Keeps the movie running while the game is paused and replaces any existing back-key handler
    /// with OneEbackBtn_Clicked. The capacity of 9 covers the eight entries added on registration
    /// plus one more, such as the "Root" key that SetLocalString reads and this class never adds
    /// itself.
    /// </summary>
    public UI_Scene_EnemyInfo(SFManager sfmgr, SFMovieCreationParams cp) : base(sfmgr, cp)
	{
        bAdvanceWhenGamePaused = true;
        gc = GameContext.GetInstance;
        valueDictionary = new System.Collections.Generic.Dictionary<string, Value>(9);
        GameContext.GetInstance.inputHandler.ClearBackKeyEvent();
        GameContext.GetInstance.inputHandler.SetDelegateToBackKey(OneEbackBtn_Clicked);
	}

    /// <summary>
    /// Called from the Flash movie once its objects exist, and every other method here depends on
    /// the entries it stores. Dictionary.Add throws on an existing key, so this must run only once
    /// per instance.
    /// </summary>
    public void OnRegisterEnemyInfoCallback(Value flashValue)
    {
        RegisterRootMovie(flashValue);
        valueDictionary.Add(ENEMY_DETAIL_INFO, flashValue.GetMember("enemyDetailInfo"));
        valueDictionary.Add(ENEMY_IMG_BTNS, flashValue.GetMember("enemy_BTN"));
        valueDictionary.Add(ENEMY_TYPE_BIO, flashValue.GetMember(ENEMY_TYPE_BIO));
        valueDictionary.Add(ENEMY_TYPE_MECH, flashValue.GetMember(ENEMY_TYPE_MECH));
        valueDictionary.Add(ENEMY_TYPE_LIGHT, flashValue.GetMember(ENEMY_TYPE_LIGHT));
        valueDictionary.Add(ENEMY_TYPE_HEAVY, flashValue.GetMember(ENEMY_TYPE_HEAVY));
        valueDictionary.Add(ENEMY_TYPE_AIR, flashValue.GetMember(ENEMY_TYPE_AIR));
        valueDictionary.Add(ENEMY_TYPE_GROUND, flashValue.GetMember(ENEMY_TYPE_GROUND));

        // The localized labels are applied only when ComponentSwitch.dratadexHub is set.
        if (ComponentSwitch.dratadexHub)
        {
            SetLocalString();
        }

        InitEnemyInfo();
    }

    /// <summary>
    /// Ids 10, 12, 13, 14, 16 and 18 are shifted later so that the template lookup matches
    /// UnitidArray. Any other non-zero id is used as is.
    /// </summary>
    public void OnEnemylist_Clicked(int id)
    {
        if (isInitialized)
        {
            GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
        }
        else { isInitialized = true; }

        if (id == 0)
        {
            ResetDetailInfo();
            return;
        }

        // If no template table has been loaded yet, one is created with the "Enemy" argument and
        // stored back on the shared asset manager, so later clicks reuse it.
        CUnitTemplateDatas templatedatas = GameAssetManagers.GetInstance.unitTemplates;
        if (templatedatas == null)
        {
            GameAssetManagers.GetInstance.unitTemplates = new CUnitTemplateDatas("Enemy");
            templatedatas = GameAssetManagers.GetInstance.unitTemplates;
        }

        // This remapping lines button ids up with UnitidArray: id 13 becomes 1013, matching index
        // 12, while id 11 stays 11, matching index 10.
        if (id == 10 || id == 12 || id == 13 || id == 14 || id == 16 || id == 18) id += 1000; 

        CUnitTemplate unitTemplate = templatedatas.GetUnitTemplateData(id);
        
        SetEnemyDetailInfo(unitTemplate);
    }

    /// <summary>
    /// Walks UnitidArray in order and passes the zero-based slot index and the seen flag to the
    /// Flash SetUnlockState function. For slot 0 it also tells Flash to select button 1, but it
    /// fills the detail panel only when that first unit has been seen; otherwise no details are
    /// written here.
    /// </summary>
    private void InitEnemyInfo()
    {
        Value _value = new Value();
        // The same two-element argument array is refilled before each Invoke instead of being
        // allocated per unit.
        Value[] _args = new Value[2];
        int num = 0;
        foreach (int id in UnitidArray)
        {
            bool isSawUnit = gc.gameData.IsSawUnit(id);
            _args[0] = new Value(num, valueDictionary[ENEMY_IMG_BTNS].MovieId);
            _args[1] = new Value(isSawUnit, valueDictionary[ENEMY_IMG_BTNS].MovieId);
            valueDictionary[ENEMY_IMG_BTNS].Invoke("SetUnlockState", _args, ref _value);
            if (num == 0)
            {
                Value[] _args2 = new Value[1];
                _args2[0] = new Value(1, valueDictionary[ENEMY_IMG_BTNS].MovieId);
                valueDictionary[ENEMY_IMG_BTNS].Invoke("OnClickEnemy", _args2, ref _value);
                if (isSawUnit) OnEnemylist_Clicked(1);
            }
            num++;
        }
    }

    /// <summary>
    /// Plays the sound and destroys this movie first. If a main menu movie still exists, the info
    /// menu scene is loaded additively. Otherwise the pause menu is made visible again and the
    /// battle HUD's clickablePause is set.
    /// </summary>
    public void OneEbackBtn_Clicked()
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
    /// Stat values are truncated to int and used as frame numbers of the bar clips, so an attack
    /// power of 3.8 shows frame 3. Shell type 0 lights the bio indicator and any other value lights
    /// the mech one. Size type 1 lights light, 2 lights heavy, and any other value lights neither.
    /// Model codes above 1000 light the air indicator and codes below 1000 light the ground one, so
    /// a code of exactly 1000 lights neither.
    /// </summary>
    private void SetEnemyDetailInfo(CUnitTemplate unitTemplate)
    {
        // Name
        valueDictionary[ENEMY_DETAIL_INFO].GetMember("Name").SetText(CUnitTemplate.GetEnemyLocalName(unitTemplate.m_ModelCode));

        // Description
        var _stringID = gc.localizedStringData.UnitInfoStrMatch[unitTemplate.m_ModelCode]; // local string ID

        valueDictionary[ENEMY_DETAIL_INFO].GetMember("Explain").SetText(gc.localizedStringData.GetString(_stringID));
        // Stats(Damage, Range, MoveSpeed)
        valueDictionary[ENEMY_DETAIL_INFO].GetMember("Damage").GotoAndStop((int)unitTemplate.GetAtkPower());
        valueDictionary[ENEMY_DETAIL_INFO].GetMember("MoveSpeed").GotoAndStop((int)unitTemplate.GetMoveSpeed());
        valueDictionary[ENEMY_DETAIL_INFO].GetMember("Range").GotoAndStop((int)unitTemplate.GetAttackRange());

        // Effetive/Inefftive enemies
        valueDictionary[ENEMY_TYPE_BIO].GotoAndStop(unitTemplate.m_ShellType == 0 ? TYPE_ACTIVE : TYPE_DEACTIVE);
        valueDictionary[ENEMY_TYPE_MECH].GotoAndStop(unitTemplate.m_ShellType != 0 ? TYPE_ACTIVE : TYPE_DEACTIVE);
        valueDictionary[ENEMY_TYPE_LIGHT].GotoAndStop(unitTemplate.m_SizeType == 1 ? TYPE_ACTIVE : TYPE_DEACTIVE);
        valueDictionary[ENEMY_TYPE_HEAVY].GotoAndStop(unitTemplate.m_SizeType == 2 ? TYPE_ACTIVE : TYPE_DEACTIVE);
        valueDictionary[ENEMY_TYPE_AIR].GotoAndStop(unitTemplate.m_ModelCode > 1000 ? TYPE_ACTIVE : TYPE_DEACTIVE);
        valueDictionary[ENEMY_TYPE_GROUND].GotoAndStop(unitTemplate.m_ModelCode < 1000 ? TYPE_ACTIVE : TYPE_DEACTIVE);
    }

    /// <summary>
    /// Sets every text to empty and every bar and indicator to frame 1, the same frame
    /// TYPE_DEACTIVE uses.
    /// </summary>
    private void ResetDetailInfo()
    {
        // Name
        valueDictionary[ENEMY_DETAIL_INFO].GetMember("Name").SetText(string.Empty);
        // Description
        valueDictionary[ENEMY_DETAIL_INFO].GetMember("Explain").SetText(string.Empty);
        // Stats(Damage, Range, MoveSpeed)
        valueDictionary[ENEMY_DETAIL_INFO].GetMember("Damage").GotoAndStop(1);
        valueDictionary[ENEMY_DETAIL_INFO].GetMember("MoveSpeed").GotoAndStop(1);
        valueDictionary[ENEMY_DETAIL_INFO].GetMember("Range").GotoAndStop(1);
        // Effetive/Inefftive enemies
        valueDictionary[ENEMY_TYPE_BIO].GotoAndStop(1);
        valueDictionary[ENEMY_TYPE_MECH].GotoAndStop(1);
        valueDictionary[ENEMY_TYPE_LIGHT].GotoAndStop(1);
        valueDictionary[ENEMY_TYPE_HEAVY].GotoAndStop(1);
        valueDictionary[ENEMY_TYPE_AIR].GotoAndStop(1);
        valueDictionary[ENEMY_TYPE_GROUND].GotoAndStop(1);
    }

    /// <summary>
    /// The title and indicator captions are reached through the root movie, and the stat captions
    /// through the detail panel.
    /// </summary>
    private void SetLocalString()
    {
        LocalizedStringData _localizedStringData = GameContext.GetInstance.localizedStringData;
        valueDictionary["Root"].GetMember("Title_layout").GetMember("title1").GetMember("Text_ENEMYINFORMATION").SetText(_localizedStringData.GetString(2410));
        valueDictionary[ENEMY_DETAIL_INFO].GetMember("EnemyStatus_txt").SetText(_localizedStringData.GetString(2469));
        valueDictionary[ENEMY_DETAIL_INFO].GetMember("Damage_txt").SetText(_localizedStringData.GetString(2416));
        valueDictionary[ENEMY_DETAIL_INFO].GetMember("Movespeed_txt").SetText(_localizedStringData.GetString(2470));
        valueDictionary[ENEMY_DETAIL_INFO].GetMember("Range_txt").SetText(_localizedStringData.GetString(2418));
        valueDictionary["Root"].GetMember(ENEMY_TYPE_BIO).GetMember("bio_txt").SetText(_localizedStringData.GetString(2420));
        valueDictionary["Root"].GetMember(ENEMY_TYPE_MECH).GetMember("mechanic_txt").SetText(_localizedStringData.GetString(2421));
        valueDictionary["Root"].GetMember(ENEMY_TYPE_LIGHT).GetMember("light_txt").SetText(_localizedStringData.GetString(2422));
        valueDictionary["Root"].GetMember(ENEMY_TYPE_HEAVY).GetMember("heavy_txt").SetText(_localizedStringData.GetString(2423));
        valueDictionary["Root"].GetMember(ENEMY_TYPE_AIR).GetMember("alr_txt").SetText(_localizedStringData.GetString(2424));
        valueDictionary["Root"].GetMember(ENEMY_TYPE_GROUND).GetMember("ground_txt").SetText(_localizedStringData.GetString(2425));
    }
}
