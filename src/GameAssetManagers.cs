using UnityEngine;

/// <summary>
/// Holds the managers of the battle being played. Init builds them for a stage; UnLoad drops them
/// when the battle is left. Outside a battle the instance exists with every manager null.
/// </summary>
public class GameAssetManagers
{
	public IngameUI ingameUI;
	public IngameMapManager ingameMapManager;
	public TowerConstructionManager towerConstructionManager;
	public TutorialEventControl EventTutorial;
	public WaveControlBase waveControl;
	public UnitSpawnManager unitSpawnManager;
	public CPropFactory propFactory;
	public CEffectFactory effectFactory;
	public CruiserControl cruiserControl;
	public SubMissionEventCollector subMissionEventCollector;
	public CUnitShadowEmitter unitShadowEmitter;
	public CUnitShieldEmitter unitShieldEmitter;
	public System.Random _rndUnit;
	// Enemy stat table, loaded by whoever needs it first (UI_Scene_EnemyInfo).
	public CUnitTemplateDatas unitTemplates;

	private GameAssetManagers()
	{
	}

	public static GameAssetManagers GetInstance
	{
		get
		{
			return Singleton<GameAssetManagers>.GetInstance;
		}
	}

	/// <summary>
	/// Order matters: the map reads the prop/effect factories, an endless map change reads the tower
	/// manager, the in-game UI reads the map's factory, and the spawn queues are sized from the map.
	/// </summary>
	public void Init(string stageName, bool isEndless)
	{
		GameContext context = GameContext.GetInstance;
		context.gameData.gameScore = new GameScore();
		_rndUnit = new System.Random();

		propFactory = Object.FindObjectOfType(typeof(CPropFactory)) as CPropFactory;
		effectFactory = Object.FindObjectOfType(typeof(CEffectFactory)) as CEffectFactory;
		unitShadowEmitter = Object.FindObjectOfType(typeof(CUnitShadowEmitter)) as CUnitShadowEmitter;
		unitShieldEmitter = Object.FindObjectOfType(typeof(CUnitShieldEmitter)) as CUnitShieldEmitter;

		towerConstructionManager = TowerConstructionManager.CreateTowerConstructionManager();
		towerConstructionManager.SetStageTower(stageName);

		ingameMapManager = new IngameMapManager();
		ingameMapManager.Init(stageName);

		ingameUI = new IngameUI();
		ingameUI.Init(stageName);

		unitSpawnManager = UnitSpawnManager.CreateUnitSpawnManager(isEndless);
		unitSpawnManager.NewUnitQueue();

		waveControl = WaveControlBase.CreateWaveControl(isEndless);
		waveControl.SetWave(stageName);

		EventTutorial = new TutorialEventControl();

		subMissionEventCollector = new SubMissionEventCollector();
		subMissionEventCollector.Init(context.StageNum);

		cruiserControl = isEndless ? null : CruiserControl.CreateCruiserControl(stageName);
	}

	public void UnLoad()
	{
		ingameUI = null;
		ingameMapManager = null;
		towerConstructionManager = null;
		EventTutorial = null;
		waveControl = null;
		unitSpawnManager = null;
		propFactory = null;
		effectFactory = null;
		cruiserControl = null;
		subMissionEventCollector = null;
		unitShadowEmitter = null;
		unitShieldEmitter = null;
	}
}
