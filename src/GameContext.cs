/*
 * Acts as the shared hub for game-wide state and services, reached through GetInstance. The
 * private constructor creates the worker and BGM objects, the input and UI controllers, and a
 * GameData component kept across scene loads. It loads stage high scores from a CSV and subscribes
 * a PlayInfoCollector to the start, new-wave and end events. Update advances stage time and the
 * current stage each frame, then polls input. While damage logging is on, per-wave HP and shield
 * values are buffered, and they are sent to TCPLogger when logging is switched off.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

public class GameContext
{
	/// <summary>
	/// Carries the free-text description passed to StartEvent and EndEvent subscribers.
	/// </summary>
	public class StringEventArgs : EventArgs
	{
		public string eventInfo;
		
		public StringEventArgs(string info){
			this.eventInfo = info;
		}
	}
	
	public class WaveEventArgs : EventArgs
	{
		public int wave;
		public int HP;
		public int unitCount;
		
		public WaveEventArgs(int wave, int HP, int unitCount){
			this.wave = wave;
			this.HP = HP;
			this.unitCount = unitCount;
		}
	}

	/// <summary>
	/// Holds the HP values added by AddDamageLog for each wave, in call order; entry i here and
	/// entry i in DamageShieldLog come from the same call.
	/// </summary>
	private Dictionary<int, List<float>> DamageHPLog = new Dictionary<int, List<float>>();
	private Dictionary<int, List<float>> DamageShieldLog = new Dictionary<int, List<float>>();
	
	private bool _damageLogMode;
	
	public TowerLimitTemplate		limitTowerTemplate = new TowerLimitTemplate();
	
	// Static Singleton Instance
	public static GameContext GetInstance
	{
		get
		{
			return Singleton<GameContext>.GetInstance;
		}
	}
	
	// Private object for locking game state
	private object lockThis = new object();
	private CStageBase _stage = null;

	public CStageBase stage
	{
		get
		{
			return _stage;
		}
		set
		{
			lock(lockThis)
			{
				_stage = value;
			}
		}
	}

	// Control Debug Info Visibility
	private bool _showDebugInfo = true;

	public bool ShowDebugInfo
	{
		get
		{
			return _showDebugInfo;
		}
		set
		{
			lock(lockThis)
			{
				_showDebugInfo = value;
			}
		}
	}

	public LocalizedStringData		localizedStringData;
	public KeywordManager			keywordManager;
	public UIController				uiController;

	public bool						isStageSelect=false;
	public InputManager				_input;
	private bool					loadComplete = false;
	
	private bool					isPaused = false;
	
	public bool						isEndlessMode = false;
	
	private bool					isTutorialMode = false;

	private GameContext(){
		// File logging is hooked up only in debug Windows player builds, not in the editor, so
		// every Unity log message there goes to HandleLog.
		if(!Application.isEditor
			&& Application.platform == RuntimePlatform.WindowsPlayer
			&& Debug.isDebugBuild)
		{
			Application.RegisterLogCallback(new Application.LogCallback(HandleLog));
		}
		
		this.workerObject = new GameObject("GameContextWorker");
		this.workerObject.AddComponent<GameContextWorker>();
		
		GameObject playerObj = new GameObject("BGM Player");
		this.bgmPlayer = playerObj.AddComponent<BGMPlayer>();
		
		this._input = new InputManager();
		this.uiController = new UIController();
		
		GameObject userDataObj = new GameObject("UserDataManager");
		// Marking the GameData object DontDestroyOnLoad keeps its data alive across scene changes.
		UnityEngine.Object.DontDestroyOnLoad(userDataObj);
		gameData = userDataObj.AddComponent<GameData>();
		// Runs in the constructor, so StageHighScore is filled before any GetStageHighScore call.
		SetStageHighScoreData();
		
		this.collector = new PlayInfoCollector("PlayInfo.txt");
		
		this.startEvent += this.collector.StartEventHandler;
		this.newWaveEvent += this.collector.NewWaveEventHandler;
		
		// The Windows end handler is attached for both player and editor. The Flurry handler below
		// is added on its own condition, so both may receive the same end event.
		switch(Application.platform){
		case RuntimePlatform.WindowsPlayer:
		case RuntimePlatform.WindowsEditor:
			this.endEvent += this.collector.EndEventHandlerForWindows;
			break;
		}
		
		if (ComponentSwitch.flurryForOptimusG)
			this.endEvent += this.collector.EndEventHandlerForFlurry;
	}
	
	public int[] StageNumData =new int[] {21,
				1,
				2,
				3,
				22,
				5,
				6,
				8,
				9,
				7,
				10,
				11,
				12,
				13,
				17,
				14,
				4,
				15,
				18,
				19,
				27,
				23,
				28,
				24,
				29,
				30,
				31,
				32,
				33,
				34,
				35,
				36,
				37,
				25,
				38,
				26
			};
	
	public Dictionary<int, int> StageHighScore = new Dictionary<int, int>();
	
	public string DebugText = string.Empty;
	private string errorMsg = string.Empty;
	
	public uint ActivePlayer = 1;
	
	public SoundData soundManager = new SoundData();
	
	public BattleFieldMain		battleFieldMain;
	
	public bool dontPause = false;
	
	public int StageMapNum = 21;
	public int StageNum = 1;
	public int lastSelectedStage = 1;
	public SceneMover sceneMover = new SceneMover();
	public StageReward stageReward = new StageReward();
	
	public EffectSoundPlayer uiSoundPlayer;
	public VoicePlayer voicePlayer;
	public BGMPlayer bgmPlayer;
	
	public string pauseMenuName;

	public PlayInfoCollector collector;
	
	public InputHandler inputHandler = new InputHandler();
	
	public event EventHandler startEvent;
	public event EventHandler endEvent;
	public event EventHandler newWaveEvent;
	
	private GameObject workerObject;
	
	/// <summary>
	/// Keeps the first non-empty message. For example, setting "A" and then "B" leaves "A", while
	/// setting "", then "B", yields "B".
	/// </summary>
	public string ErrorMSG
	{
		get
		{
			return errorMsg;
		}
		set
		{
			if(value == string.Empty)
				errorMsg = string.Empty;
			else
			{
				if(errorMsg.Length == 0)
					errorMsg = value;
			}
		}
	}
	
	private GameObject	loadObject;
	public bool IsStorageActive = false;
	
	/// <summary>
	/// The LoadRing prefab is created only once. Passing false only clears the flag and leaves the
	/// ring and its reference in place, so a later true does not create another.
	/// </summary>
	public void ActiveLoadingState(bool state){
		IsStorageActive = state;
		if(state)
		{
			if(loadObject == null)
			{
				loadObject = UnityEngine.Object.Instantiate(Resources.Load("LoadRing")) as GameObject;
			}
		}
	}
	
	public void SetActiveUser(uint player)
	{
		ActivePlayer = player;
	}
	
	public GameData		gameData;
	public bool GenieSummoned = false;
	
	/// <summary>
	/// Stage time grows only while gameData.isGameStart is set, and it is added before
	/// stage.Update. The input handler is updated on every call, even with no stage.
	/// </summary>
	public void Update(float delta){
		if(stage)
		{
			if(gameData.isGameStart)
				gameData.StageTime += delta;
			
			stage.Update(delta);
		}
		
		inputHandler.Update();
	}
	
	public void InitUISound()
	{
		// A second call does nothing once the player exists. If the prefab fails to load, both
		// players stay null and the next call tries again.
		if(uiSoundPlayer == null)
		{
			GameObject UISoundObj = UnityEngine.Object.Instantiate(Resources.Load("UISound")) as GameObject;
			
			if(UISoundObj)
			{
				UnityEngine.Object.DontDestroyOnLoad(UISoundObj);
				uiSoundPlayer = UISoundObj.GetComponent<EffectSoundPlayer>();
				voicePlayer = UISoundObj.AddComponent<VoicePlayer>();
			}
			else
			{
				Debug.Log("Can't find UISound object");
			}
		}
	}
	
	/// <summary>
	/// Must run before InitIngame and SetToSystemLanguage, which both use localizedStringData.
	/// </summary>
	public void InitString(){
		this.keywordManager = new KeywordManager();
		this.keywordManager.LoadKeyword();
		this.localizedStringData = new LocalizedStringData();
	}
	
	public void InitIngame(){
		this.localizedStringData.SetDefaultFontData();
		gameData.GameSpeed = 1.0f;
		gameData.ResetStageTime();
		
		gameData.InitStageRealTimeData();
	}
	
	public void SetToSystemLanguage()
	{
		switch(Application.systemLanguage)
		{
		case SystemLanguage.Korean:
			this.localizedStringData.LoadString(1);
			break;
		case SystemLanguage.English:
			this.localizedStringData.LoadString(2);
			break;
		case SystemLanguage.Japanese:
			this.localizedStringData.LoadString(3);
			break;
		case SystemLanguage.French:
			this.localizedStringData.LoadString(4);
			break;
		case SystemLanguage.Spanish:
			this.localizedStringData.LoadString(5);
			break;
		case SystemLanguage.Chinese:
			this.localizedStringData.LoadString(6);
			break;
		case SystemLanguage.German:
			this.localizedStringData.LoadString(8);
			break;
		// Any language not listed loads the same table as English.
		default :
			this.localizedStringData.LoadString(2);
			break;
		}
	}
	
	public int GetStageHighScore(int stage){
		// Throws KeyNotFoundException for a stage that has no row in the high-score CSV.
		return StageHighScore[stage];
	}
	
	private void SetStageHighScoreData(){		
		CSVLoader loader = new CSVLoader(FileConstants.HighScoreDataPath);		
		StageHighScore.Clear();		
		
		// Each line is read as a stage number followed by a high score. A repeated stage number
		// makes Add throw.
		for(int i=0; i<loader.LineMaxNum; ++i)
		{			
			int stageNum = loader.GetInt();			
			int highScore = loader.GetInt();			
			StageHighScore.Add(stageNum, highScore);			
			loader.NextLine();		
		}	
	}
	
	private void HandleLog(String logString, String stackTrace, LogType type)
	{
		// Appends to one file per day, such as DT20240105.log, in the working directory. Each
		// entry is three lines: type, message and stack trace.
		using(FileStream fs = File.Open("DT" + DateTime.Now.ToString("yyyyMMdd") + ".log", FileMode.Append, FileAccess.Write))
		using(TextWriter writer = new StreamWriter(fs))
		{
			writer.WriteLine(type);
			writer.WriteLine(logString);
			writer.WriteLine(stackTrace);
		}
	}
	
	public bool DamageLogMode
	{
		set
		{
			// Switching from on to off sends one line per wave and then clears the buffers. For
			// example, wave 3 with HP values 10 and 12.5 becomes "#3, 10, 12.5\r\n". Setting the
			// current value again only reassigns the field.
			if(_damageLogMode && !value)
			{
				TCPLogger.Log("\r\nDamageLog-----------------------------------");
				
				foreach(int wave in DamageHPLog.Keys)
				{
					string logStr = "#"+wave;
					List<float> damageList = DamageHPLog[wave];
					
					foreach(float damage in damageList)
					{
						logStr += ", " + damage;
					}
					
					logStr += "\r\n";
					
					TCPLogger.Log(logStr);
				}
				
				DamageHPLog.Clear();
				
				TCPLogger.Log("\r\nShieldLog----------------------------------- ");
				
				foreach(int wave in DamageShieldLog.Keys)
				{
					string logStr = "#" + wave;
					List<float> damageList = DamageShieldLog[wave];
					
					foreach(float damage in damageList)
					{
						logStr += ", " + damage;
					}
					
					logStr += "\r\n";
					
					TCPLogger.Log(logStr);
				}
				
				DamageShieldLog.Clear();
			}
			
			// Switching from off to on drops values gathered since the last flush, so a new
			// session starts empty.
			if(!_damageLogMode && value)
			{
				DamageHPLog.Clear();
				DamageShieldLog.Clear();
			}
			
			_damageLogMode = value;
		}
		
		get
		{
			return _damageLogMode;
		}
	}
	
	public bool IsPaused
	{
		get
		{
			return this.isPaused;
		}
	}
	
	public void CallPauseMenu(){
		if(!this.loadComplete || this.isPaused || this.stage.IsStageOver() || this.stage.IsStageClear())
			return;
	}
	
	
	public void RestartStage(){
		// The end event fires before the scene change, so collector handlers record the restart
		// while the current stage data is still in place.
		this.EndEvent("Restart Stage");
		this.sceneMover.GotoBattlefieldStage(StageNum);
	}
	
	/// <summary>
	/// Forces a collection and unloads unused assets before play continues.
	/// </summary>
	public void Resume(){
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
		
		// The time scale comes from gameData.GameSpeed rather than 1, so a chosen game speed
		// survives a pause.
		Time.timeScale = gameData.GameSpeed;
		isPaused = false;
	}
	
	/// <summary>
	/// Values are appended whether or not DamageLogMode is on. Only turning the mode off sends them
	/// to TCPLogger, and turning it on clears them.
	/// </summary>
	public void AddDamageLog(int wave, float hp, float shield)
	{
		if(!DamageHPLog.ContainsKey(wave))
		{
			DamageHPLog.Add(wave, new List<float>());
		}
		
		DamageHPLog[wave].Add(hp);
		
		if(!DamageShieldLog.ContainsKey(wave))
		{
			DamageShieldLog.Add(wave, new List<float>());
		}
		
		DamageShieldLog[wave].Add(shield);
	}
	
	public void ShowStore(){
	}

	public void StartEvent(string info){
		// With no subscribers the event is null, so the check skips raising it. NewWaveEvent and
		// EndEvent follow the same pattern.
		if(this.startEvent != null){
			this.startEvent(this, new StringEventArgs(info));
		}
	}
	
	public void EndEvent(string info){
		if(this.endEvent != null){
			this.endEvent(this, new StringEventArgs(info));
		}
	}
	
	public void NewWaveEvent(int wave, int HP, int unitCount){
		if(this.newWaveEvent != null){
			this.newWaveEvent(this, new WaveEventArgs(wave, HP, unitCount));
		}
	}

	public bool	IsTutorialMode
	{
		get
		{
			return isTutorialMode;
		}
		set
		{
			isTutorialMode = value;
		}
	}
}
