/*
 * Shows spawn-warning icons ahead of enemy waves. In normal mode, Start reads the stage's wave
 * list from CSV, and each frame the wave cursor setWaveCount moves on once stage time comes within
 * 7 seconds of the next wave's time. Icons sit in SpawnObjectList, age through elapseTime, and are
 * destroyed after 7 seconds of aging. In endless mode, icons come from SetSpawnNavi(string) or the
 * 13-second coroutine, and each starts aging once stage time passes its timerStartTime. Time-stop
 * events push pending wave times later and wind back icon ages.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpawnNavi : MonoBehaviour {

	/// <summary>
	/// One live icon. elapseTime is how many seconds it has aged, and it is destroyed once that
	/// reaches 7.
	/// </summary>
	public class SpawnIconProperty
	{
		public GameObject 	IconObject;
		
		public float		elapseTime;
		
		public int			Location;
		
		public float		timerStartTime;
	}
	
	/// <summary>
	/// Static so the time-stop handler can lengthen a running coroutine countdown.
	/// </summary>
	public static float naviCreateTimeForEndless = 0;
	
	/// <summary>
	/// Index into wave of the entry OnNormalStageUpdate checks next.
	/// </summary>
	public int 			setWaveCount;

	public bool 		TimerStart = false;
	
	private int 		spawncount;
	
	private List<SpawnIconProperty> SpawnObjectList = new List<SpawnIconProperty>();
	
	private float 		PreWaveTime;
	
	private Clip_WaveInfo 		wavebar;
	
	private SpawnBody_SF 		SpawnNaviBody;

	private List<WaveProperty> 	wave = new List<WaveProperty>();
	
	void Awake() 
	{
		// Registered in Awake, so the handlers are in place before any Start runs.
		TimedEventHandler.GetInstance.RegisterEvent( TimedEventHandler.TIMEEVENT_TYPE.TIME_STOP, TimeStopEventReceiver );
		TimedEventHandler.GetInstance.RegisterEvent( TimedEventHandler.TIMEEVENT_TYPE.TIME_RESUME, TimeResumeEventReceiver );
	}

	void Start () 
	{
		GameContext context = GameContext.GetInstance;
	
		CStageBase stageField = context.stage;

		wavebar = GameObject.Find ("SF_UI").transform.GetComponentInChildren<Clip_WaveInfo>();

		if( false == context.isEndlessMode )
		{
			if (!stageField.IsStageClear() && !stageField.IsStageOver())
			{
				string[] fileContents = CFileManager.GetFileListInDirectory("wave", "Stage" + context.StageMapNum.ToString("00"), ".pdt");
				// Only the first matching file is used. With no file, wave stays empty and
				// setWaveCount stays 0.
				if (fileContents.Length <= 0) return;
				wave = SetWaveNaviPropertyList(fileContents[0]);
			}
			
			// Counts the leading entries that have a nonzero type or index 1, and stops at the
			// first type-0 entry with any other index.
			foreach(WaveProperty w in wave)
			{
				if ( w.m_Type != 0 ) {
					setWaveCount++;
				}
				else if (w.m_Index == 1) {
					if( false == context.sceneMover.ResumeCheckpoint )
					{
						CreativeNavi();
					}
					setWaveCount++;
				}
				else {
					break;				
				}
			}
			
			// Example: for types [1, 0 (index 1), 0 (index 2)], the loop ends at 2 and this makes
			// it 1. The first update then reaches the index-1 entry and only starts its icon
			// timer.
			setWaveCount--;
		}
	}
	
	public List<WaveProperty> SetWaveNaviPropertyList(string fileName)
	{
		string filePath = FileConstants.WaveDirectory + fileName + FileConstants.CSVfileExt;
		
		CSVLoader waveCSVLoader = new CSVLoader(filePath);
		
		WaveProperty waveProperty = null;
		
		List<WaveProperty> WavePropertyList = new List<WaveProperty>();
		
		for(var i = 0; i < waveCSVLoader.LineMaxNum; i++)
		{
			// The constructor reads the loader's current line, and NextLine then moves on, giving
			// one WaveProperty per line.
			waveProperty = new WaveProperty(waveCSVLoader);
			
			WavePropertyList.Add(waveProperty);
			
			waveCSVLoader.NextLine();
		}
		
		return WavePropertyList;
	}
	
	void Update() 
	{
		CStageBase stageField = GameContext.GetInstance.stage;

		if (!GameContext.GetInstance.isEndlessMode) {
			OnNormalStageUpdate(stageField);
		} else {
			if (SpawnObjectList.Count >0)
			{
				// Runs backwards so that Remove does not shift unvisited items.
				for( int i = SpawnObjectList.Count-1; i >= 0; i-- )
				{
					if (SpawnObjectList[i].timerStartTime < GameContext.GetInstance.gameData.StageTime )
					{
						TimerStart = true;
						SpawnObjectList[i].elapseTime += Time.deltaTime;
					}

					if (SpawnObjectList[i].elapseTime > 7.0f)
					{
						Destroy(SpawnObjectList[i].IconObject);
						
						SpawnObjectList.Remove(SpawnObjectList[i]);
						
						TimerStart = false;
					}
				}
			}
		}
	}
	
	void OnNormalStageUpdate(CStageBase field) {
		if (field != null && !field.IsPause() )
		{
			// Fires when stage time reaches 7 seconds before the wave time.
			if (setWaveCount < wave.Count
					&& GameContext.GetInstance.gameData.StageTime >= wave[setWaveCount].m_Time - 7.0f)
			{	
				if (wave[setWaveCount].m_Type == 0)
				{
					// When the timer is off, this wave only starts it. Otherwise, a type-0 entry
					// with index above 1 requests a new icon.
					if (false == TimerStart)
					{
						TimerStart = true;
					}
					else if(setWaveCount > 0 && wave[setWaveCount].m_Index > 1)
					{
						CreativeNavi();
					}
				}
				
				if (setWaveCount <= wave.Count)
				{
					setWaveCount++;			
					spawncount = 0;			
				}
			}
		}
			
		for( int i = 0; i < SpawnObjectList.Count; i++ )
		{
			// TimerStart is one flag for all icons, so they all age together or not at all.
			if (TimerStart)
			{
				SpawnObjectList[i].elapseTime += Time.deltaTime;
			}	
					
			if (SpawnObjectList[i].elapseTime >= 7.0f)
			{
				Destroy(SpawnObjectList[i].IconObject);
				SpawnObjectList.Remove(SpawnObjectList[i]);
				// Steps back so the item moved into slot i is still checked.
				i--;
			}
		}
	}
	
	public void CreateNavi (WaveProperty prop)
	{
		string navitype = "NaviClip_" + wavebar.UnitAttribute[prop.m_EnemyID];
						
		GameObject navi = Instantiate( (Resources.Load(navitype)), new Vector3(0,0,0), Quaternion.identity ) as GameObject;

		SpawnBody_SF Body = navi.transform.GetComponent<SpawnBody_SF>();
		
		SpawnTimer_SF SpawnTimer = navi.GetComponent<SpawnTimer_SF>();
		if( SpawnTimer )
		{
			SpawnTimer.Init(this);
		}
		
		Body.Location = prop.m_Location;
		Body.EnemyID = prop.m_EnemyID;
		Body.SpawnNum = spawncount;
				
		SpawnIconProperty spawnIcon = new SpawnIconProperty();
		spawnIcon.IconObject = navi;
		spawnIcon.Location = prop.m_Location;
		// Example: with m_Time 30, aging starts at stage time 23, so removal comes just after
		// stage time 30 unless time stops shift it.
		spawnIcon.timerStartTime = prop.m_Time - 7.0f;
								
		SpawnObjectList.Add( spawnIcon ); 
	
		TimerStart = false;
	}
	
	public void StartNaviCoro (WaveProperty prop)
	{
		StartCoroutine(CreateNavi_Coro(prop));
	}
	
	IEnumerator CreateNavi_Coro (WaveProperty prop)
	{
		naviCreateTimeForEndless = 13.0f;
		
		// Counts down frame time. Time stops add to the remaining value through the static field.
		while (naviCreateTimeForEndless > 0.0f)
		{
			naviCreateTimeForEndless -= Time.deltaTime;
			
			yield return new WaitForEndOfFrame();
		}
		
		CreateNavi (prop);
	}
	
	public SpawnBody_SF SetSpawnNavi (string unitType)
	{
		WaveProperty prop = GameAssetManagers.GetInstance.waveControl.GetNextWaveProperty();
		
		// Returns null when waveControl has no further wave.
		if( null == prop )
		{
			return null;
		}
		
		string navitype = "NaviClip_" + unitType;
						
		GameObject navi = Instantiate( (Resources.Load(navitype)), new Vector3(0,0,1), Quaternion.identity ) as GameObject;

		SpawnBody_SF Body = navi.transform.GetComponent<SpawnBody_SF>();
		
		SpawnTimer_SF SpawnTimer = navi.GetComponent<SpawnTimer_SF>();
		if( SpawnTimer )
		{
			SpawnTimer.Init(this);
		}
		
		Body.Location = prop.m_Location;
		Body.EnemyID = prop.m_EnemyID;
		Body.SpawnNum = spawncount;
		
		SpawnIconProperty spawnIcon = new SpawnIconProperty();
		spawnIcon.IconObject = navi;
		spawnIcon.Location = prop.m_Location;
										
		// timerStartTime stays 0, so in endless Update this icon starts aging as soon as stage
		// time passes 0.
		SpawnObjectList.Add( spawnIcon ); 
		
		return Body;	
	}
	
	public SpawnBody_SF SetSpawnNavi ()
	{
		string navitype = "NaviClip_" + wavebar.UnitAttribute[wave[setWaveCount].m_EnemyID];
						
		GameObject navi = Instantiate( (Resources.Load(navitype)), new Vector3(0,0,1), Quaternion.identity ) as GameObject;
		
		// Searches child objects too, unlike the other two creation methods.
		SpawnBody_SF Body = navi.transform.GetComponentInChildren<SpawnBody_SF>();
		
		SpawnTimer_SF SpawnTimer = navi.GetComponent<SpawnTimer_SF>();
		if( SpawnTimer )
		{
			SpawnTimer.Init(this);
		}

		Body.Location = wave[setWaveCount].m_Location;
		Body.EnemyID = wave[setWaveCount].m_EnemyID;
		Body.SpawnNum = 0;
		
		 SpawnIconProperty spawnIcon = new SpawnIconProperty();
		 spawnIcon.IconObject = navi;
		 spawnIcon.Location = wave[setWaveCount].m_Location;
										
		 SpawnObjectList.Add( spawnIcon ); 
		
		return Body;
	}

	private void CreativeNavi()
	{
		// The gap is measured from 0 when this is the first entry or when the previous entry has
		// index 0.
		if(setWaveCount == 0 || wave[setWaveCount - 1].m_Index == 0 )
		{
			PreWaveTime = 0.0f;
		}
		else
		{
			PreWaveTime = wave[setWaveCount - 1].m_Time;
		}
			
		// A new icon is made only while no body is stored. Later calls only update spawncount.
		if(SpawnNaviBody == null)
		{
			SpawnNaviBody = SetSpawnNavi();
			spawncount = 0;
		}
				
		// Example: previous time 20 and current time 25 give a gap of 5, which is under 7. If both
		// locations map to the same base index, spawncount becomes 1.
		if(Mathf.Abs(wave[setWaveCount].m_Time - PreWaveTime) < 7.0f )
		{
			int preposition = GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate().GetLocationToBaseIndex(wave[setWaveCount].m_Location);
			int currentPosition = GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate().GetLocationToBaseIndex(SpawnNaviBody.Location);
			
			if(preposition == currentPosition)
			{
				spawncount++;
			}
		}
	}
	
	void TimeStopEventReceiver( System.EventArgs args )
	{
		TimedEventHandler.TimedEventArgs argsNonParse = args as TimedEventHandler.TimedEventArgs;
		
		if( true == GameContext.GetInstance.isEndlessMode )
		{
			for( int i = 0; i < SpawnObjectList.Count; i++ )
			{
				// The stop time is cut to a whole number here, but added in full to the countdown.
				// For example, a stop of 3.5 moves icon ages back by 3 and the countdown forward
				// by 3.5.
				SpawnObjectList[i].elapseTime -= (int)argsNonParse.time;
			}
			
			naviCreateTimeForEndless += argsNonParse.time;
		}
		else
		{
			// Only waves not yet reached by the cursor are pushed later.
			for( int i = setWaveCount; i < wave.Count; i++)
			{
				wave[i].m_Time += (int)argsNonParse.time;
			}
			
			for( int i = 0; i < SpawnObjectList.Count; i++ )
			{
				SpawnObjectList[i].elapseTime -= (int)argsNonParse.time;
			}
		}
	}
	
	void TimeResumeEventReceiver( System.EventArgs args )
	{
		
	}
}
