/*
 * Keeps the game's runtime state (gold, crystals, stage time, speed, weather, per-stage counters)
 * and fronts a UserData store, through which stage unlocks, clear results, tutorial state,
 * checkpoints and the card inventory are read and written by data type and index. Reads and writes
 * of gold, user id, name and crystals call CompareChecksum first and SaveChecksum after, so the
 * CRC32 over id, gold and crystals must be regenerated after every change made through this class,
 * or the next checked read quits the application. Load fills the store, rebuilds the card pocket
 * from it and seeds the checksum. InitStageRealTimeData then fills per-stage caches of discovered
 * units and built towers from the CSV tables. Checkpoints are strings from the tower, core and
 * unit pools plus ExportToString, and LoadCheckpointData reads the stage string back in the same
 * field order.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Collections;
using System;
using JsonFx.Json;
using System.Security.Cryptography;
public class GameData : MonoBehaviour
{
    /// <summary>
    /// Stage indices run from 1 to MAXSTAGECNT inclusive in every per-stage loop here, and
    /// UnlockStage and SetClearMode ignore larger indices.
    /// </summary>
    public const int MAXSTAGECNT = 20;

	// 게임 데이터
	private	UserPocket userPocket = UserPocket.CreateUserPocket(1000, null, null);	// userPocket 객체 초기 값 설정
	/// <summary>
	/// Both are set only by a successful CrystalTransaction, so they describe the last accepted
	/// change and never a refused one.
	/// </summary>
	private int latestAmountOfCrystalObtained = 0;
	private TRANSACTION_TYPE latestCrystalTransactionType = TRANSACTION_TYPE.NONE;
    public GameScore gameScore = new GameScore();
    
    private STAGEMODE stageMode;
	private Weather currentWeather = Weather.Sunny;
	/// <summary>
	/// Holds the hex CRC32 from GenerateChecksum. It is null until the first SaveChecksum, and
	/// CompareChecksum treats null as a pass and seeds it.
	/// </summary>
	private string checksumData;
	private int money;											// 골드

	/// <summary>
	/// These lifetime counters are loaded from the store in InitStageRealTimeData and written back
	/// on each increment. towerDestroyed is the exception: it counts within a stage only and is
	/// reset to 0 there.
	/// </summary>
	private int unitDestroyed;
	private int towerBuildCount;
	private int towerSellCount;
	private int endlessWaveCount;
	private int towerDestroyed = 0;

	private float stageTime;
	private bool isgameStart = false;
	
	public	bool	resourceUnder1000 = false;

	/// <summary>
	/// Maps the first integer of each achievementCrystal CSV row to the second. Dictionary.Add
	/// throws if a key repeats in the file.
	/// </summary>
	public Dictionary<int, int> AchievementCrystal = new Dictionary<int, int>();

	public int tutorialCurrentState = 1;
	public int NewUnitListIndex = 0;

	/// <summary>
	/// Creates the save store and IO helper, and creates GMS data only when
	/// ComponentSwitch.GMSEnabled is set at this moment, then reads the achievement crystal table.
	/// gmsData otherwise stays null, which is why every GMS_ wrapper checks it.
	/// </summary>
	public GameData()
    {
		saveData = new UserData();
		dataio = new DataIO();
        if (ComponentSwitch.GMSEnabled)
        {
            gmsData = new GMSData();
        }
        
		string filepath = FileConstants.ETC + "/" + "achievementCrystal" + FileConstants.CSVfileExt;
		CSVLoader loader = new CSVLoader(filepath, null);
		// Each row is read as key then value, and NextLine moves to the next row.
		for (int i = 0; i <= loader.LineMaxNum; i++)
		{
			AchievementCrystal.Add(loader.GetInt(), loader.GetInt());
			loader.NextLine();
		}
	}
    

    /// <summary>
    /// Verifies the checksum before both reading and writing. On set it clamps negatives to 0 (for
    /// example -50 becomes 0), then re-seeds the checksum, because gold is part of the hashed data.
    /// </summary>
    public int Money {
        get { 
			CompareChecksum();
            return money; 
        }
        set {
			CompareChecksum();
            money = value;
            if (money < 0) {
                money = 0;
            }
            if (money < 1000)
            {
                resourceUnder1000 = false;
            }
			SaveChecksum();
        }
    }

    public float StageTime {
        get { return stageTime; }
        set {stageTime = value;}
    }
	
	public void ResetStageTime() {
        stageTime = 0f;
	}

	private float gameSpeed = 1.0f;

	/// <summary>
	/// Clamps to the range 1 to 2 and mirrors the result into Time.timeScale: 0.5 becomes 1, 3
	/// becomes 2, and 1.5 stays. PauseGameTime sets timeScale to 0 directly, outside this clamp.
	/// </summary>
	public float GameSpeed {
		get {
			return gameSpeed;
		}
		set {
			if(value > 2.0f) {
				Time.timeScale = gameSpeed = 2.0f;
			} else if(value < 1.0f) {
				Time.timeScale = gameSpeed = 1.0f;
			} else {
				Time.timeScale = gameSpeed = value;
			}
		}
	}

	public bool isGameStart {
		get { return isgameStart; }
		set { isgameStart = value; }
	}

    public Weather CurrentWeather
    {
		get {
			return currentWeather;
		}
		set {
			currentWeather = value;
		}
	}

    public STAGEMODE StageMode {
        get {return stageMode;}
        set {stageMode = value; }
    }

	private int currentAStarFactor = 1;

	public int CurrentAStarFactor {
		get { return currentAStarFactor; }
		set { currentAStarFactor = value; }
	}

    /// <summary>
    /// Besides updating the checksummed field, the setter writes the name to the store under
    /// PLAYER_NAME. The UserID setter writes nothing to the store.
    /// </summary>
    public string UserName {
		get {
			CompareChecksum ();
			return username;
		}
		set {
			CompareChecksum ();
			username = value;
			saveData.SetString (UserData.DATATYPE.PLAYER_NAME, value);
			SaveChecksum ();
		}
    }

    public string UserID {
		get {
			CompareChecksum ();
			return userid;
		}
		set {
			CompareChecksum ();
			userid = value;
			SaveChecksum ();
		}
    }
	
	/// <summary>
	/// The crystal count is part of the checksum, so reads are verified first.
	/// </summary>
	public int GetUserCrystal {
		get {
			CompareChecksum ();
			return userPocket.UserCrystal;
		}
	}

	/// <summary>
	/// Returns userPocket.Clone() rather than the field. SetUserPocket likewise stores a clone of
	/// what it is given, while UserCardSlot returns the pocket's own slot.
	/// </summary>
	public UserPocket GetPocket {
		get { return (UserPocket) (userPocket.Clone()); }
	}

	public CardSlot UserCardSlot {
		get { return userPocket.GetCardSlot; }
	}

	public TRANSACTION_TYPE LatestCrystalTransactionType {
		get	{	return latestCrystalTransactionType;	}
	}

	public int LatestAmountOfCrystalObjtained {
		get {return latestAmountOfCrystalObtained;}
	}

	/// <summary>
	/// userid is the first part of the checksum input. These defaults hold until a setter runs.
	/// </summary>
	private string userid = "00000000";
    private string username = "Guest";
	/// <summary>
	/// These per-stage caches are keyed by id and filled by InitStageRealTimeData. A key is absent
	/// when its id was not taken from the CSV table read there.
	/// </summary>
	private SortedDictionary <int, bool> unitDiscovered = new SortedDictionary<int, bool>();
	private SortedDictionary <int, bool> builtTower = new SortedDictionary<int, bool>();
	/// <summary>
	/// BuildTowerAtFirstTime enqueues ids here. GetNewTowerList and GetNewUnitList return these
	/// same queues, so callers dequeue from them directly.
	/// </summary>
	private Queue<int> StageNewTowerList = new Queue<int>();
	private Queue<int> StageNewUnitList = new Queue<int>();

	/// <summary>
	/// Remembers the current scale only when it is above zero, so pausing twice does not overwrite
	/// the saved speed with 0. ResumeGameTime restores that value.
	/// </summary>
	public void PauseGameTime() {
		if(Time.timeScale > 0.0f) {
			lastTime = Time.timeScale;
		}
		Time.timeScale = 0.0f;
	}

	/// <summary>
	/// MonoBehaviour.Invoke finds the method by its name string, so renaming PauseGameTime breaks
	/// this call. The delay counts scaled game time.
	/// </summary>
	public void DelayPauseGame(float delaytime) {
		Invoke("PauseGameTime", delaytime);
	}

	/// <summary>
	/// Acts only while time is paused (scale approximately 0). It restores the remembered scale,
	/// sets lastTime to 0, and re-enables the HUD pause button and in-game input. The cast result
	/// is used without a check, so the in-game HUD movie must be loaded when this runs.
	/// </summary>
	public void ResumeGameTime() {
		if(Mathf.Approximately(Time.timeScale, 0.0f)) {
			Time.timeScale = lastTime;
			lastTime = 0.0f;
			
			UI_Scene_BattleField _battleField = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
			_battleField.clickablePause = true;
			GameAssetManagers.GetInstance.ingameUI.enableInput = true;
		}
	}

	/// <summary>
	/// Starts at 1 and is set back to 0 after each resume.
	/// </summary>
	private float lastTime = 1.0f;
	
	private UserData	    saveData;
	private GMSData			gmsData;

	public DataIO dataio;

	public void LoadCloud(GalrarexWrapper.CallbackFunction CompleteCB = null, GalrarexWrapper.CallbackFunction FailCB = null) {
		saveData.LoadCloud(CompleteCB, FailCB);
	}

	public void SaveCloud(GalrarexWrapper.CallbackFunction SuccessCB = null, GalrarexWrapper.CallbackFunction FailCB = null) {
		saveData.SaveCloud(SuccessCB, FailCB);
	}

	/// <summary>
	/// The order matters. The store is reinitialised and the card inventory cleared before
	/// LoadSpecialUpgradeInfo rebuilds the pocket from the default store, and Save then writes the
	/// result.
	/// </summary>
	public void ResetSaveData () {
		saveData.InitData();
		CardSystemManager.GetInstance.ClearInventory();
		LoadSpecialUpgradeInfo();
		Save();
	}

	/// <summary>
	/// Options are copied into player prefs before the store is written. LoadSystemData does the
	/// reverse: it loads first, then applies.
	/// </summary>
	public void SaveSystemData () {
		saveData.SetOptionToPlayerPref();
		saveData.Save();
	}

	public void LoadSystemData () {
		saveData.Load();
		saveData.ApplyOption();
	}

	public void Save() {
        saveData.Save();
    }
	
	/// <summary>
	/// Loads GMS data first when it exists, then the store, then the card pocket. SaveChecksum runs
	/// last, so the checksum covers the crystals just loaded together with the current gold and id.
	/// </summary>
	public void Load () {
        if (ComponentSwitch.GMSEnabled)
        {
            gmsData.Load();
        }
        saveData.Load();
        GameContext.GetInstance.gameData.LoadSpecialUpgradeInfo();
		SaveChecksum();
	}

	//stage locked or not
	public List<bool> GetLockedStageList() {
		List<bool> stageUnlockList = new List<bool>();
		for(int i = 1; i <= MAXSTAGECNT; i++) {
			if(saveData.GetData(UserData.DATATYPE.STAGEUNLOCK, i) == 0) {
                stageUnlockList.Add(true);
            } else {
                stageUnlockList.Add(false);
            }
		}
		return stageUnlockList;
	}

	/// <summary>
	/// The stage number comes from GameContext at the moment of the call.
	/// </summary>
	public void SetSubMissionValue(int value) {
		saveData.SetData(UserData.DATATYPE.SUBMISSION, value, GameContext.GetInstance.StageNum);
	}

	public int GetSubMissionValue() {
		return saveData.GetData(UserData.DATATYPE.SUBMISSION, GameContext.GetInstance.StageNum);
	}

	public int GetSubMissionValue(int stageIndex) {
		return saveData.GetData(UserData.DATATYPE.SUBMISSION, stageIndex);
	}

	/// <summary>
	/// Any positive stored value counts as used.
	/// </summary>
	public bool IsSilverEyeUsed() {
		int _use = saveData.GetData(UserData.DATATYPE.SILVEREYEUSED, GameContext.GetInstance.StageNum);
		return _use > 0 ? true : false;
	}

	public void SetSilverEyeUsed() {
		saveData.SetData(UserData.DATATYPE.SILVEREYEUSED, 1, GameContext.GetInstance.StageNum);
	}

	/**
	 * 클리어 정보 리스트를 반환한다. Normal, Hell, Endless, 순서.
	 */
	public List<int> GetModeClearInfoList() {
		// Each entry is the raw packed value: mode flags in the low byte and the star count from
		// bit 8 upward, as written by SetClearMode and SetClearResultStarCnt.
		List<int> modeClearInfoList = new List<int>();
		for(int i = 1; i <= MAXSTAGECNT; i++) {
			modeClearInfoList.Add(saveData.GetData(UserData.DATATYPE.MODECLEARINFO, i));
		}
		return modeClearInfoList;
	}

	public List<int> GetEndlessOverWaveList() {
		List<int> endlessOverWaveList = new List<int>();
		for(int i = 1; i <= MAXSTAGECNT; i++) {
			endlessOverWaveList.Add(saveData.GetData(UserData.DATATYPE.ENDLESS_OVER_WAVE, i));
		}
		return endlessOverWaveList;
	}

	public int GetCrystalUnlockLastStage() {
		return 1;
	}

	public void SetCrystalUnlockLastStage(int lastStage) {
	}

	/// <summary>
	/// Marks the stage, then scans every stage. Only when none of them reads 0 does it call
	/// UnlockAchievement(31).
	/// </summary>
	public void HellClear(int stageNum) {
		saveData.SetData(UserData.DATATYPE.HELLCLEAR, 1, stageNum);

		bool _isAllHellCleared = true;
		for(int i = 1; i <= MAXSTAGECNT; i++) {
			if(saveData.GetData(UserData.DATATYPE.HELLCLEAR, i) == 0) {
				_isAllHellCleared = false;
				break;
			}
		}
		if(_isAllHellCleared) {
			UnlockAchievement(31);
		}
	}
	public void PrefectClear(int stageNum) {
		saveData.SetData(UserData.DATATYPE.PERFECTCLEAR, 1, stageNum);
		for(int i = 1; i <= MAXSTAGECNT; i++) {
			if(saveData.GetData(UserData.DATATYPE.PERFECTCLEAR, i) == 0) {
				break;
			}
		}
	}

	/// <summary>
	/// Indices above MAXSTAGECNT are ignored; there is no lower-bound check.
	/// </summary>
	public void UnlockStage(int stageIndex) {
		if(stageIndex > MAXSTAGECNT) {
			return;
		}
		saveData.SetData(UserData.DATATYPE.STAGEUNLOCK, 1, stageIndex);
	}

	public void SetTutorialStateNum(int StateNum)
	{
		// Single values in this class are written with index -1 and read back with index 1, as
		// here and in GetTutorialStateNum.
		saveData.SetData(UserData.DATATYPE.TUTORIAL_STATENUM, StateNum, -1);
	}
	public void SetTutorialStateNum()
	{
		saveData.SetData(UserData.DATATYPE.TUTORIAL_STATENUM, tutorialCurrentState, -1);
	}
	public int GetTutorialStateNum()
	{
		return saveData.GetData(UserData.DATATYPE.TUTORIAL_STATENUM, 1);
	}

	/// <summary>
	/// Returns only the low byte of the packed value, where SetClearMode keeps the flags 0x04 for
	/// normal, 0x02 for hell and 0x01 for other modes.
	/// </summary>
	public int GetClearMode(int stageIndex) {
		int modeClearInfo = saveData.GetData(UserData.DATATYPE.MODECLEARINFO, stageIndex);
		return modeClearInfo & 0xff;
	}

	/// <summary>
	/// ORs the flag for the current stageMode into the stored value, so clears in other modes are
	/// kept. For example, 0x304 (3 stars, normal) cleared in hell becomes 0x306.
	/// </summary>
	public void SetClearMode(int stageIndex) {
		if(stageIndex > MAXSTAGECNT) {
			return;
		}

		int modeClearInfo = saveData.GetData(UserData.DATATYPE.MODECLEARINFO, stageIndex);
		if(stageMode == STAGEMODE.NORMAL) {
			modeClearInfo |= 0x04;
		} else if(stageMode == STAGEMODE.HELL) {
			modeClearInfo |= 0x02;
		} else {
			modeClearInfo |= 0x01;
		}
		saveData.SetData(UserData.DATATYPE.MODECLEARINFO, modeClearInfo, stageIndex);
	}

	/// <summary>
	/// Keeps only the best result. Counts outside 1 to 6, or not above the stored count (value
	/// &gt;&gt; 8), are ignored. Otherwise the mode byte is kept and the new count placed above it:
	/// a stored 0x205 with count 4 gives 0x405.
	/// </summary>
	public void SetClearResultStarCnt(int stageIndex, int count) {
		int starCnt = count;
		if(starCnt < 1 || 6 < starCnt) {
			return;
		}

		int modeClearInfo = saveData.GetData(UserData.DATATYPE.MODECLEARINFO, stageIndex);
		int prevCnt = modeClearInfo >> 8;
		if(starCnt <= prevCnt) {
			return;
		}

		int temp = modeClearInfo & 0xff;
		temp |= (starCnt << 8);
		saveData.SetData(UserData.DATATYPE.MODECLEARINFO, temp, stageIndex);
	}

	public int GetClearResultStarCnt(int stageIndex) {
		int modeClearInfo = saveData.GetData(UserData.DATATYPE.MODECLEARINFO, stageIndex);
		return modeClearInfo >> 8;
	}

	public void SetEndlessOverWaveCount(int stage, int overWave) {
		saveData.SetData(UserData.DATATYPE.ENDLESS_OVER_WAVE, overWave, stage);
	}

	public int GetEndlessOverWaveCount(int stage) {
		return saveData.GetData(UserData.DATATYPE.ENDLESS_OVER_WAVE, stage);
	}

	/// <summary>
	/// Reloads the lifetime counters from the store and rebuilds both caches from the enemy and
	/// tower CSV tables. Run it before relying on IsSawUnit or IsTowerBuiltinStage for a stage.
	/// </summary>
	public void InitStageRealTimeData () {
		unitDestroyed = saveData.GetData(UserData.DATATYPE.UNITDESTROYED, 1);
		towerBuildCount = saveData.GetData(UserData.DATATYPE.TOWERBUILDCOUNT, 1);
		towerSellCount = saveData.GetData(UserData.DATATYPE.TOWERSELLCOUNT, 1);
		endlessWaveCount = saveData.GetData(UserData.DATATYPE.MAXENDLESSWAVECOUNT, 1);
		towerDestroyed = 0;

		CSVLoader monsterCSVLoader = new CSVLoader("unit/Enemy.upd", null);
		unitDiscovered.Clear();
		for(int i = 0; i < monsterCSVLoader.LineMaxNum; ++i) {
			int monsterId = monsterCSVLoader.GetInt();
			// Only enemy ids whose value mod 1000 is below 100 enter the cache. For example, 2005
			// does and 2150 does not.
			if(monsterId % 1000 < 100) {
				if(saveData.GetData(UserData.DATATYPE.UNITDISCOVERED, monsterId) == 1) {
					unitDiscovered.Add(monsterId, true);
				} else {
					unitDiscovered.Add(monsterId, false);
				}
			}
			monsterCSVLoader.NextLine();
		}

		buildTowerType.Clear();

		CSVLoader towerCSVLoader = new CSVLoader("tower/Tower.tpd", null);
		builtTower.Clear();
		for(int i = 0; i < towerCSVLoader.LineMaxNum; ++i) {
			int unitId = towerCSVLoader.GetInt();
			// SortedDictionary.Add throws if the tower table repeats an id.
			builtTower.Add(unitId, saveData.GetData(UserData.DATATYPE.TOWERBUILT, unitId) == 1);
			towerCSVLoader.NextLine();
		}
		
		resourceUnder1000 = false;		

	}

	/// <summary>
	/// Uses the cache for ids in it and falls back to the store for ids filtered out above or
	/// absent from the table.
	/// </summary>
	public bool IsSawUnit(int unitID) {
		if(unitDiscovered.ContainsKey(unitID)) {
			return unitDiscovered[unitID];
		}
		int _saw = saveData.GetData(UserData.DATATYPE.UNITDISCOVERED, unitID);
        return _saw == 1 ? true : false;
	}

	/// <summary>
	/// Unlike IsTowerBuilt, this consults only the cache, so ids not in the tower table read false.
	/// </summary>
	public bool IsTowerBuiltinStage(int towerID) {
		if(builtTower.ContainsKey(towerID)) {
			return builtTower[towerID];
		}
		return false;
	}

	public bool IsTowerBuilt(int towerID) {
		int _saw = saveData.GetData(UserData.DATATYPE.TOWERBUILT, towerID);
		return _saw == 1 ? true : false;
	}

	public Queue<int> GetNewTowerList() {
		return StageNewTowerList;
	}

	public Queue<int> GetNewUnitList()
	{
		return StageNewUnitList;
	}

	/// <summary>
	/// Writes both the cache and the store. The achievement check looks only at cached values, so
	/// it passes once no cached enemy is still false.
	/// </summary>
	public void SetSawUnit(int unitID, bool isSaw) {
		//To reduce database access, save new unit in local database temporarily
		unitDiscovered[unitID] = isSaw;
		saveData.SetData(UserData.DATATYPE.UNITDISCOVERED, isSaw ? 1 : 0, unitID);
		if(!unitDiscovered.ContainsValue(false)) {
			UnlockAchievement(32);
		}
	}

	/// <summary>
	/// Marks the tower in the cache and the store, and queues the id for GetNewTowerList.
	/// </summary>
	public void BuildTowerAtFirstTime(int towerID) {
		builtTower[towerID] = true;
		saveData.SetData(UserData.DATATYPE.TOWERBUILT, 1, towerID);
		StageNewTowerList.Enqueue(towerID);
	}

	public void SetSawTower(int towerID, bool isSaw) {
		saveData.SetData(UserData.DATATYPE.TOWERBUILT, 1, towerID);
	}

	private List<int> buildTowerType = new List<int>();

	/// <summary>
	/// Starts the game on the first build and records each tower type once in buildTowerType.
	/// BinarySearch is valid there because the list is re-sorted after each insert. TOWERBUILT is
	/// stored only for a cached tower that is still false, so ids missing from the cache are never
	/// written. Unlike BuildTowerAtFirstTime, this does not queue the id.
	/// </summary>
	public void BuildTower(int towerID) {
		if(!isGameStart) {
			isGameStart = true;
		}

		if(buildTowerType.BinarySearch(towerID) < 0) {
			buildTowerType.Add(towerID);
			buildTowerType.Sort();
		}

		bool _isBuilt = true;
		if(builtTower.TryGetValue(towerID, out _isBuilt) && _isBuilt == false) {

			builtTower[towerID] = true;
			saveData.SetData(UserData.DATATYPE.TOWERBUILT, 1, towerID);
		}
	}

	/// <summary>
	/// Copies the keys first, because assigning through the indexer while enumerating Keys would
	/// invalidate the enumerator. Only the cache is reset; stored values stay.
	/// </summary>
	public void ResetTowerBuilt() {
		foreach(var key in new List<int>(builtTower.Keys)) {
			builtTower[key] = false;
		}
	}

	public int GetFeatureUnlockState() {
        return saveData.GetData(UserData.DATATYPE.FEATURE, 1);
    }

	public void SetFeatureUnlockState(int state) {
        saveData.SetData(UserData.DATATYPE.FEATURE, state, -1);
    }

    /// <summary>
    /// Returns the count after the increment: a stored 4 returns 5.
    /// </summary>
    public int AddPlayCount() {
        int _playedCount = saveData.GetData(UserData.DATATYPE.STAGEPLAYED, 1);
		saveData.SetData(UserData.DATATYPE.STAGEPLAYED, ++_playedCount, -1);
		return _playedCount;
	}

	public bool IsStoreReviewed() {
		return saveData.GetData(UserData.DATATYPE.STOREREVIEWED, 1) == 1;
	}

	public void StoreReviewed() {
		saveData.SetData(UserData.DATATYPE.STOREREVIEWED, 1, -1);
	}

	
	/// <summary>
	/// Refuses, returning false and changing nothing, when the result would fall below zero, for
	/// example 30 crystals with amount -50. Otherwise it records the type and amount, updates the
	/// pocket and store, and re-seeds the checksum. It then saves: card purchase and sell go
	/// through SaveSpecialUpgradeInfo, which writes the inventory before saving.
	/// </summary>
	public bool CrystalTransaction(TRANSACTION_TYPE type, int amount) {
		CompareChecksum ();
		if(userPocket.UserCrystal + amount < 0) {
			return false;
		} else  {
			// 지역 변수들 설정
			latestCrystalTransactionType = type;
			latestAmountOfCrystalObtained = amount;
			
			userPocket.UserCrystal = userPocket.UserCrystal + amount;
			saveData.SetData(UserData.DATATYPE.CRYSTALPOINT, userPocket.UserCrystal, -1);
		}
		SaveChecksum ();

		if(type == TRANSACTION_TYPE.CARD_SYSTEM_PURCHASE || type == TRANSACTION_TYPE.CARD_SYSTEM_SELL) {
			SaveSpecialUpgradeInfo();
		} else {
			Save();
		}
		return true;
	}
	
	public void SetOptionToSaveData() {
		saveData.SetOptionToPlayerPref();
	}

	public void GetOptionFromSaveData() {
		saveData.ApplyOption();
	}
	
	/// <summary>
	/// Returns the stage number recorded by SaveCheckpoint, or 0 after DeleteCheckpoint.
	/// </summary>
	public int CheckpointAvailable() {
		return saveData.GetData(UserData.DATATYPE.CHECKPOINTSAVED, 1);
	}
	
	public void DeleteCheckpoint() {
		saveData.SetData(UserData.DATATYPE.CHECKPOINTSAVED, 0, -1);
	}
	
	/// <summary>
	/// Gathers each pool's string and this class's stage string, records them with the current
	/// stage number as the availability value, then writes the store.
	/// </summary>
	public void SaveCheckpoint() {
		SaveCheckpoint(TowerPool.GetInstance.ExportToString(),
		               ExportToString(),
		               CorePool.GetInstance.ExportToString(),
		               UnitPool.GetInstance.ExportToString());
		Save();
	}

	private void SaveCheckpoint (string towerData, string stageData, string coreData, string enemyData) {
		saveData.SetData(UserData.DATATYPE.CHECKPOINTSAVED, GameContext.GetInstance.StageNum, -1);
		saveData.SetString(UserData.DATATYPE.CHECKPOINTTOWER, towerData);
		saveData.SetString(UserData.DATATYPE.CHECKPOINTSTAGE, stageData);
		saveData.SetString(UserData.DATATYPE.CHECKPOINTCORE, coreData);
		saveData.SetString(UserData.DATATYPE.CHECKPOINTENEMY, enemyData);
	}

	public string LoadStringData(UserData.DATATYPE dataType) {
		return saveData.GetString(dataType);
	}
	
	/// <summary>
	/// Only starts the scene move. The checkpoint strings are applied later by LoadCheckpointData
	/// and the pools.
	/// </summary>
	public void LoadCheckpoint() {
		GameContext gameContext = GameContext.GetInstance;
		int _playStage = gameContext.gameData.CheckpointAvailable ();
		if(_playStage > 0) {
			gameContext.sceneMover.ResumeCheckpoint = true;
			gameContext.sceneMover.GotoBattlefieldStage(_playStage);
		}
	}

	/*****************************************
	 * 체크포인트 저장 / 로드 방식
	 * 
	 * 저장될 정보 메소드 팁
	 * waveNumber , money , levelTime, weather           towerID:towerLevel:towerX:towerZ     towerID:towerLevel:towerX:towerZ . . .    
	 * ************************************/
	public string ExportToString() {
		string temp = string.Empty;
		
		// The fields are wave count, gold, stage time, weather as an int, map index and core
		// ether, in the order LoadCheckpointData reads them. Gold is read from the field, so no
		// checksum comparison runs here.
		string delimeter = ": ";
		temp += GameAssetManagers.GetInstance.waveControl.GetWaveCount().ToString() + delimeter;
		temp += money.ToString() + delimeter;
		temp += stageTime.ToString() + delimeter;
		temp += ((int)currentWeather).ToString () + delimeter;
		temp += GameAssetManagers.GetInstance.ingameMapManager.m_MapIndex.ToString () + delimeter;
		temp += CorePool.GetInstance.CurrentEtherCount;
		return temp;
	}
	
	/// <summary>
	/// Parses the stage string field by field in ExportToString order, so a reorder on either side
	/// must be mirrored on the other. Gold goes through the Money setter, which re-seeds the
	/// checksum with the restored value. With a null string nothing is restored, but the resume
	/// flag is still cleared and the unit pool still restored.
	/// </summary>
	public void LoadCheckpointData() {
		GameContext gameContext = GameContext.GetInstance;
		string stageData = gameContext.gameData.LoadStringData(UserData.DATATYPE.CHECKPOINTSTAGE);
		if(stageData != null) {
			string [] lineDelimeter = new []{"|"} ;
			string [] delimeters = new[] {":"};
			CSVLoader mapInfo = new CSVLoader(stageData, true, delimeters, lineDelimeter); 
			
			if(mapInfo == null) {
				return;
			}
			GameAssetManagers.GetInstance.waveControl.SetWaveCount(mapInfo.GetInt());
			Money = mapInfo.GetInt();
			StageTime = mapInfo.GetFloat();
			int weatherValue = mapInfo.GetInt();
			WeatherChange.GetInstance.ChangeWeather(weatherValue);
			int indexOfMap = mapInfo.GetInt();
			GameAssetManagers.GetInstance.ingameMapManager.setMapToIndex(indexOfMap);	
			// The FindObjectOfType result is used without a null check, so a SpawnNavi must be in
			// the scene.
			SpawnNavi navi = FindObjectOfType(typeof(SpawnNavi)) as SpawnNavi;
			navi.setWaveCount = GameAssetManagers.GetInstance.waveControl.GetWaveCount();
			int coreEther = mapInfo.GetInt ();
			CorePool.GetInstance.CurrentEtherCount = coreEther;
		}
		
		gameContext.sceneMover.ResumeCheckpoint = false;
		
		GameAssetManagers.GetInstance.EventTutorial.IsResumTutorial = true;
		// A wave count above 1 means play had already started, so the start flag is set.
		if(GameAssetManagers.GetInstance.waveControl.GetWaveCount() > 1) {
			isGameStart = true;
		}
		UnitPool.GetInstance.RestoreFromString();
	}

	/// <summary>
	/// Serialises the card inventory from CardSystemManager and the upgrade tutorial flag into the
	/// store, then saves.
	/// </summary>
	public void SaveSpecialUpgradeInfo() {
        CardSystemManager _manager = CardSystemManager.GetInstance; /* singleton */

        saveData.SetString(UserData.DATATYPE.CARDINVENTORY, _manager.ExportToString_Inven());
		saveData.SetData(UserData.DATATYPE.UPGRADETUTORSEE, SU_TutorialView.sawTutor, -1);

        Save();
      
    }

	/// <summary>
	/// Clears the slot and inventory, takes crystals from the store and re-seeds the checksum, then
	/// rebuilds cards from the CARDINVENTORY string. Returns false when there is no inventory
	/// string or no loader, and true after all rows are read.
	/// </summary>
	public bool LoadSpecialUpgradeInfo() {
		// clean
		userPocket.GetCardSlot.ClearSlot();
		userPocket.GetCardInventory.Clear(); 

		//load from saveData (cryatal, many)
		UnityEngine.Debug.Log (saveData.GetData (UserData.DATATYPE.CRYSTALPOINT, 1));
		UnityEngine.Debug.Log(saveData.GetData (UserData.DATATYPE.CARDINVENTORY, 1));
		userPocket.UserCrystal = saveData.GetData (UserData.DATATYPE.CRYSTALPOINT, 1);
		SaveChecksum ();
		SU_TutorialView.sawTutor = saveData.GetData(UserData.DATATYPE.UPGRADETUTORSEE, 1);

        // load inventory
		string upgradeCardInvenData = saveData.GetString(UserData.DATATYPE.CARDINVENTORY);
		if (!string.IsNullOrEmpty (upgradeCardInvenData)) {
			//카드의 정보를 로드하고 =========================											
			string [] lineDelimeter = new []{"|"} ;									
			string [] delimeters = new[] {":"};

			CSVLoader data = new CSVLoader(upgradeCardInvenData, 
			                               true, 
			                               delimeters, 
			                               lineDelimeter);
			if(data == null) {
				return false;
			}
			int cardID = 1;
			int crystalCost = 0;
			CardType type = CardType.NormalTower;
			int towerKeyID = 0;
			TowerCardType towerType = TowerCardType.None;
			bool slot = false;
			// Each row split on '|' holds id and type; then, for NormalTower only, a key id and a
			// tower card type; then the slot flag (1 means equipped) and the crystal cost. Rows
			// with type None, tower card type None or a failed card creation are skipped.
			for(int i = 0; i < data.LineMaxNum; i++) {
				cardID = data.GetInt();												// ID 로드
				type = (CardType)(data.GetInt ());									// CardType 로드
				switch (type) {														// CardType 이 타워 라면 타워 로드
				case CardType.NormalTower:	
					towerKeyID = data.GetInt();
					towerType = (TowerCardType)data.GetInt();
					if ( towerType == TowerCardType.None) 
					{
						data.NextLine (); 
						continue;													// TowerCardType 로드, Reserved 된 타워 ID 체크하여 문제 있으면 continue.
					}
					break;
				// This skip advances the loader with NextLine before moving on.
				case CardType.None:													// CardType 이 None 일경우 skip
					data.NextLine ();
					continue;
				}

				slot = data.GetInt() == 1? true : false;							// Slot 에 장착 여부 및 가격 로드.

				crystalCost = data.GetInt();

				CardBase card = CardSystemManager.GetInstance.CreateCardFixedValue(cardID, 			// 카드 인스턴스 생성
				                                             type,
				                                             towerKeyID,
				                                             towerType,
				                                             slot,
				                                             crystalCost);
				if (card == null) {													// 인스턴스 생성 실패 시 next.
					data.NextLine (); 
					continue;	
				}
				CardInventory inven = userPocket.GetCardInventory;					// 인벤토리에 삽입
				inven.AddCard(card);		
				
				if (slot) {															// 슬롯에 장창 여부가 true 이면 카드 슬롯에 장착
					CardSlot cardSlot = userPocket.GetCardSlot;
					cardSlot.EquipCardOnSlot(card);
				}
				data.NextLine ();													// Next Line.
			}
			return true;															// 정상적으로 끝에 도달하면 True
		} 
		return false;																// 카드 정보를 로드 하지 못하였으면 False, 단 에러는 아님.
	}

	/// <summary>
	/// Writes s with StreamWriter's default UTF-8 encoding and rewinds to position 0, so the hash
	/// reads the data from the start.
	/// </summary>
	public System.IO.Stream GenerateStreamFromString (string s) {
		System.IO.MemoryStream stream = new System.IO.MemoryStream();
		System.IO.StreamWriter writer = new System.IO.StreamWriter(stream);
		writer.Write(s);
		writer.Flush();
		
		stream.Position = 0;
		return stream;
	}

	/// <summary>
	/// A null checksum is seeded and passes. Otherwise a mismatch with a fresh hash logs and calls
	/// Application.Quit, which has no effect in the editor, so the caller carries on and receives
	/// false.
	/// </summary>
	public bool CompareChecksum () {
		if (checksumData == null) {
			SaveChecksum();
			return true;
		}
		if (checksumData.Equals (GenerateChecksum ())) {
			return true;
		} else {
			Debug.Log("Checksum compare failed. Hack detected.");
			Application.Quit();
			return false;
		}
	}

	private void SaveChecksum () {
		checksumData = GenerateChecksum ();
	}

	/// <summary>
	/// Concatenates id, gold and crystals with no separator ("00000000", 500 and 20 give
	/// "0000000050020"), CRC32-hashes the bytes and writes each hash byte as two lowercase hex
	/// digits. It reads the fields rather than Money, which would compare the checksum again.
	/// </summary>
	private string GenerateChecksum () {
		string data = userid + money.ToString () + userPocket.UserCrystal.ToString ();
		Crc32 crc32 = new Crc32();
		String hash = String.Empty;
		
		System.IO.Stream dataStream = GenerateStreamFromString (data);
		
		foreach (byte b in crc32.ComputeHash(dataStream)) {
			hash += b.ToString ("x2").ToLower();
		}
		return hash;
	}

	/// <summary>
	/// Stores only a new maximum; lower waves are ignored.
	/// </summary>
	public void MaxEndlessWaveCount(int currentWave) {
		if(currentWave > endlessWaveCount) {
			endlessWaveCount = currentWave;
			saveData.SetData(UserData.DATATYPE.MAXENDLESSWAVECOUNT, endlessWaveCount, -1);
        }
	}

	/// <summary>
	/// Counts within the stage only and is never saved; the achievement call fires from the third
	/// destroy onward.
	/// </summary>
	public void AddDestroyCount() {
		towerDestroyed++;
		if(towerDestroyed > 2) {
            UnlockAchievement(34);
        }
    }	

	/// <summary>
	/// Saved on every call. Above 1000 only achievement 8 is requested; from 101 to 1000 only
	/// achievement 7.
	/// </summary>
	public void AddBuildCount() {
		towerBuildCount++;
		saveData.SetData(UserData.DATATYPE.TOWERBUILDCOUNT, towerBuildCount, -1);
		
		if(towerBuildCount > 1000) {
            UnlockAchievement(8);
        } else if(towerBuildCount > 100) {
            UnlockAchievement(7);
        }
    }

	/// <summary>
	/// Saved on every call. Above 100 only achievement 9 is requested; from 11 to 100 only
	/// achievement 10.
	/// </summary>
	public void AddSellCount() {
		towerSellCount++;
		saveData.SetData(UserData.DATATYPE.TOWERSELLCOUNT, towerSellCount, -1);
		
		if(towerSellCount > 100) {
			UnlockAchievement(9);
		} else if(towerSellCount > 10) {
			UnlockAchievement(10);
		}
    }

	public void ReportLeaderboard() {
		if(gmsData != null) {
			gmsData.SendRankRecord();
		}
    }

	/// <summary>
	/// Saved on every call. Above 1000 only achievement 2 is requested; from the second kill up to
	/// 1000 only achievement 1.
	/// </summary>
	public void AddKillCount() {
		unitDestroyed++;
		saveData.SetData(UserData.DATATYPE.UNITDESTROYED, unitDestroyed, -1);
		
		if(unitDestroyed > 1000) {
			UnlockAchievement(2);
        } else if(unitDestroyed > 1) {
            UnlockAchievement(1);
        }
    }

	/// <summary>
	/// Reads the store, which matches the counter because AddKillCount writes on every increment.
	/// </summary>
	public int GetKillCount() {
		return saveData.GetData(UserData.DATATYPE.UNITDESTROYED, 1);
    }

	public int GetMaxEndlessWave() {
		return saveData.GetData(UserData.DATATYPE.MAXENDLESSWAVECOUNT, 1); 
    }

	public bool IsAchievementUnlocked(int num) {
		return saveData.GetData(UserData.DATATYPE.ACHIEVEMENT, num) == 1;
	}

	public bool UnlockAchievement(int num) {
      return false;
    }

	// GMS
	public void GMS_AddData(int actionID, int itemID, int amountPrev, int amountVar) {
		if(gmsData != null) {
			gmsData.AddData(actionID, itemID, amountPrev, amountVar);
		}
	}

	public void GMS_SendLogInfo() {
		if(gmsData != null) {
			gmsData.SendLoginInfo();
		}
	}

	public void GMS_LOAD() {
		if(gmsData != null) {
			gmsData.Load();
		}
	}

	public List<GMSData.LeaderboardPlayerInfo> GMS_GetLeaderboardList(int rankType, int rank, int count) {
		if(gmsData != null) {
			return gmsData.GetLeaderboardList(rankType, rank, count);
		}
		return new List<GMSData.LeaderboardPlayerInfo>();
	}

	public void GMS_SendAssetVarLog() {
		if(gmsData != null) {
			gmsData.SendAssetVarLog();
		}
	}
	
	public List<GMSData.GiftItem> GMS_GetGiftList() {
		if(gmsData != null) {
			return gmsData.GetGiftList();
		}
		return new List<GMSData.GiftItem>();
	}

	public List<GMSData.NoticeItem> GMS_GetNoticeList()
	{
		if(gmsData != null) {
			return gmsData.GetNoticeList();
		}
		return new List<GMSData.NoticeItem>();
	}
	
	public bool GMS_GiftReceiveConfirm(int giftNo) {
		if(gmsData != null) {
			return gmsData.GiftReceiveConfirm(giftNo);
		}
		return false;
	}
	
	public bool GMS_CheckFirstPlay() {
		if(gmsData != null) {
			return gmsData.CheckFirstPlay();
		}
		return false;
	}
	
	public bool GMS_CheckFirstPurchase() {
		if(gmsData != null) {
			return gmsData.CheckFirstPurchase();
		}
		return false;
	}
	
	public void GMS_SendFirstPurchase() {
		if(gmsData != null) {
			gmsData.SendFirstPurchase();
		}
	}
	
	public int GetLangType() {
		return saveData.GetData(UserData.DATATYPE.LANGUAGE, 1);
	}

	public bool IsShowNaviLine() {
		return saveData.GetData(UserData.DATATYPE.SHOWNAVILINE, 1) == 1;
	}

    public void SetUserPocket(UserPocket pocket)
    {
        userPocket = (UserPocket)pocket.Clone();
    }

	/// <summary>
	/// Does nothing when the slot tests false; otherwise installs it and logs its contents.
	/// </summary>
	public void SetCardSlot(CardSlot slot) {
        if(!slot) {
            return;
        }
        userPocket.SetCardSlot(slot);
        userPocket.GetCardSlot.PrintSlotInfo ();
	}

	public void PrintUserPocket() {
		userPocket.Print();
	}

	public bool IsExistSaveFile() {
		return saveData.IsExistSaveFile();
    }

	//state machine of tutorial
	public int TutorialCurrentState
	{
		get{return tutorialCurrentState; }
		// Setting the property also writes the state to the store. Assigning the public field
		// tutorialCurrentState directly skips that write.
		set
		{
			tutorialCurrentState = value; 
			this.SetTutorialStateNum();
		}
	}
}
