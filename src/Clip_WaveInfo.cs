/*
 * Schedules wave icons along a Scaleform wave bar and keeps the "current / max" wave counter text
 * up to date. Initialize loads the stage's wave UI table into wave, and Update turns entries into
 * icons a fixed lead time before they are due. Update also retires icons whose time has passed and
 * raises the counter from their wave index. In endless mode the table is not used; a new icon is
 * made each time the wave control's wave count changes. Time-stop events shift the pending table
 * times and pause Update's processing until time resumes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Scaleform;
using Scaleform.GFx;

public class Clip_WaveInfo : MonoBehaviour
{
	Value waveInfoTextClip;
	Value waveStartPoint;
	Value waveEndPoint;

	string waveFolderName;

	int preWaveCount;
	/// <summary>
	/// Pending wave table entries, consumed from the front as icons are created; null means it has
	/// not been loaded yet, and Update then retries Initialize.
	/// </summary>
	List<WavePropertyUI> wave;

	public Clip_WaveInfoUnitIcon[] icons;

	/// <summary>
	/// Live icons in creation order, so the front one is always the next to expire.
	/// </summary>
	LinkedList<UIWavebarEntity_SF> currentIcons = new LinkedList<UIWavebarEntity_SF>();

	/// <summary>
	/// Maps an enemy id to the suffix of an icon prefab name, looked up as "WaveClip_" + value in
	/// icons.
	/// </summary>
	public Dictionary<int, string> UnitAttribute = new Dictionary<int, string>();

	SpawnNavi navi;

	#region Non-Stop Mode

    	/// <summary>
    	/// Set in Start from the wave control; until then it is 0, so a counter text written
    	/// earlier shows "1 / 0".
    	/// </summary>
    	int WaveMaxCount;
    	int currentWave;

	#endregion

	/// <summary>
	/// Cleared by the time-stop event and set again on resume; while false, Update neither retires
	/// nor creates icons.
	/// </summary>
	bool isWorking = true;

	/// <summary>
	/// Enemy id to display rank; CreateNewIcon orders a wave's ids from highest rank to lowest.
	/// </summary>
	Dictionary<int, int> SortEnemyID = new Dictionary<int, int>();

	/// <summary>
	/// Does nothing while the stage is missing, cleared, over or paused, and returns before
	/// clearing anything if no wave file exists, leaving wave null.
	/// </summary>
	public void Initialize()
	{
		GameContext context = GameContext.GetInstance;
		CStageBase currStage = context.stage;

        // 스테이지가 클리어, 오버, 퍼즈 상태면 작동하지 않는다.
        if (currStage && !currStage.IsStageClear() && !currStage.IsStageOver() && !currStage.IsPause())
        {
            // Only the first file found is used.
            string[] fileList = CFileManager.GetFileListInDirectory("waveui", "Stage" + context.StageMapNum.ToString("00"), ".pdt");

            if (fileList.Length <= 0)
                return;

            // Clears old icons and the old table first, so a reload never mixes two stages.
            DestoryAll();
            wave = SetWaveUIPropertyList(fileList[0]);

            currentWave = 0;

            // Registered on each successful Initialize.
            TimedEventHandler.GetInstance.RegisterEvent(TimedEventHandler.TIMEEVENT_TYPE.TIME_STOP, TimeStopEventReceiver);
            TimedEventHandler.GetInstance.RegisterEvent(TimedEventHandler.TIMEEVENT_TYPE.TIME_RESUME, TimeResumeEventReceiver);
        }
	}

	//웨이브 UI 프로퍼티리스트 셋
	public List<WavePropertyUI> SetWaveUIPropertyList(string fileName)
	{
		// The directory and extension come from FileConstants, not from the listing call in
		// Initialize.
		string filePathName = FileConstants.WaveUIDirectory + fileName + FileConstants.CSVfileExt;
		CSVLoader loader = new CSVLoader(filePathName);
		WavePropertyUI newWaveProperty = null;

		List<WavePropertyUI> waveProperties = new List<WavePropertyUI>();

		if (!GameContext.GetInstance.isEndlessMode)
        {
			// One WavePropertyUI per CSV line; each constructor reads the current line before
			// NextLine advances.
			for (int i = 0 ; i < loader.LineMaxNum ; ++i)
            {
				newWaveProperty = new WavePropertyUI(loader);
                waveProperties.Add(newWaveProperty);
                loader.NextLine();
            }
        }
        else
        {
            // Endless mode gets a single entry with enemy id 1, index 0 and time 20.
            newWaveProperty = new WavePropertyUI();
            newWaveProperty.m_EnemyID.Add(1);
            newWaveProperty.m_Index = 0;
            newWaveProperty.m_Time = 20;

            waveProperties.Add(newWaveProperty);
        }
		return waveProperties;
	}

	/// <summary>
	/// Scaleform의 텍스트를 컨트롤 할 수 있도록 Value를 받아옴
	/// </summary>
	/// <param name="clip"></param>
	public void SetValueClip(Value clip, bool visible = true)
	{
		waveInfoTextClip = clip;
		gameObject.active = visible;

		if (waveInfoTextClip != null)
		{
			// Before Start has run, WaveMaxCount is still 0.
			string waveInfoText = "1 / " + WaveMaxCount;

			if (GameContext.GetInstance.isEndlessMode)
			{
				waveInfoText = "1";
			}
			// Scaleform 개체의 텍스트에 문자열 설정
			waveInfoTextClip.SetText(waveInfoText);
		}
	}

	/// <summary>
	/// Destroys each icon's GameObject and empties the list; clearing wave makes Update run
	/// Initialize again on its next frame.
	/// </summary>
	public void DestoryAll()
	{
		// Destroy all icons
		while (currentIcons.Count > 0)
		{
			if (currentIcons.First.Value != null)
				Destroy(currentIcons.First.Value.gameObject);
			currentIcons.RemoveFirst();
		}

		if (wave != null)
		{
			wave.Clear();
			wave = null;
		}
	}

	public void SetWavePointValue(Value start, Value end)
	{
		waveStartPoint = start;
		waveEndPoint = end;
	}

	void Start()
	{
		SetUnitIDSort();
		SetUnitAttribute();

		// The total wave count comes from the wave control.
		WaveMaxCount = GameAssetManagers.GetInstance.waveControl.GetEndWaveNumber();
	}

	void Update()
	{
		GameContext context = GameContext.GetInstance;

		if (!context.stage)
		{
			DestoryAll();
		}

		// A null table with a live stage triggers a reload; the rest of this frame is skipped.
		if (wave == null && context.stage && !context.isEndlessMode)
		{
			Initialize();
			return;
		}

		if (!navi)
		{
			navi = FindObjectOfType(typeof(SpawnNavi)) as SpawnNavi;
		}

        // 스테이지에 따라 제호출 오류가 날 수 있기때문에 (ex: 지리 스테이지)
        // 스테이지의 상태이상을 체크하여 * 몇프레임 이후에도 오류가나기 때문에....
        CStageBase currStage = context.stage;

		if (context.gameData.isGameStart && currStage && !currStage.IsPause() && !currStage.IsStageClear() && !currStage.IsStageOver() && isWorking)
		{
			if (!context.isEndlessMode)
			{
				// Removes at most one expired icon per frame because of the break. The counter
				// only rises, taking the largest wave index seen so far.
				while (currentIcons.Count > 0 && currentIcons.First.Value.time < context.gameData.StageTime)
				{
					if (currentIcons.First.Value != null)
					{
						if (currentIcons.First.Value.index > currentWave)
						{
							currentWave = currentIcons.First.Value.index;
							if (waveInfoTextClip != null)
							{
								string _update = currentWave + " / " + WaveMaxCount;
								// Scaleform 개체의 텍스트에 문자열 설정
								waveInfoTextClip.SetText(_update);
							}
						}
						Destroy(currentIcons.First.Value.gameObject);
					}
					currentIcons.RemoveFirst();
					break;
				}

				if (waveInfoTextClip == null)
				    return;

				// Icons are created ahead of time: an entry is made into an icon once its time is
				// earlier than StageTime + TimePeriod + 12. CreateNewIcon reads wave[0], so the
				// entry is removed only after the icon exists.
				while (wave.Count > 0 && wave[0].m_Time < context.gameData.StageTime + UIWavebarEntity_SF.TimePeriod + 12f)
				{
                    CreateNewIcon(wave[0].m_EnemyID);
					wave.RemoveAt(0);
				}
			}
			else
            {
                WaveControlBase wc = GameAssetManagers.GetInstance.waveControl;
                int waveCount = wc.GetWaveCount();

                // At most one expired icon is removed per frame.
                if (currentIcons.Count > 0)
                {
                    if (currentIcons.First.Value != null)
                    {
                        if (currentIcons.First.Value.time < context.gameData.StageTime)
                        {
                            Destroy(currentIcons.First.Value.gameObject);
                            currentIcons.RemoveFirst();
                        }
                    }
                }

                // preWaveCount starts at 0, so the first nonzero wave count also creates an icon
                // and starts the navi coroutine.
                if (waveCount != preWaveCount)
                {
                    if (waveInfoTextClip != null)
                        waveInfoTextClip.SetText(waveCount.ToString());

                    WaveProperty wp = wc.GetCurrentWaveProperty();
                    CreateNewIcon(wp);
                    navi.StartNaviCoro(wp);
                    preWaveCount = waveCount;
                }
            }
		}
	}

    /// <summary>
    /// 몬스터의 소팅을 정의함
    /// </summary>
	void SetUnitIDSort()
	{
		// Level1
        SortEnemyID.Add(19, 19);

		// Level2
        SortEnemyID.Add(1018, 18);
        SortEnemyID.Add(17, 17);

		// Level3
        SortEnemyID.Add(1016, 16);
        SortEnemyID.Add(15, 15);

		// Level4
        SortEnemyID.Add(1014, 14);
        SortEnemyID.Add(1013, 13);

        SortEnemyID.Add(1012, 12);

        SortEnemyID.Add(1010, 11);
        SortEnemyID.Add(11, 10);

        SortEnemyID.Add(9, 9);
        SortEnemyID.Add(8, 8);

        SortEnemyID.Add(7, 7);
        SortEnemyID.Add(6, 6);
        SortEnemyID.Add(5, 5);
        SortEnemyID.Add(4, 4);

        SortEnemyID.Add(3, 3);
        SortEnemyID.Add(2, 2);
        SortEnemyID.Add(1, 1);
	}

    /// <summary>
    /// 몬스터 별 UI속성을 정의함
    /// </summary>
	void SetUnitAttribute()
	{
		UnitAttribute.Add(1, "bio_light");

		UnitAttribute.Add(2, "bio_heavy");
		UnitAttribute.Add(3, "bio_heavy");

		UnitAttribute.Add(4, "bio_light");

		UnitAttribute.Add(5, "mechanic_light");
		UnitAttribute.Add(6, "mechanic_light");

		UnitAttribute.Add(7, "mechanic_heavy");
		UnitAttribute.Add(8, "mechanic_heavy");
		UnitAttribute.Add(9, "mechanic_heavy");

		UnitAttribute.Add(11, "mechanic_light");

		UnitAttribute.Add(1010, "air_light");

		UnitAttribute.Add(1012, "air_light");

		UnitAttribute.Add(1013, "air_heavy");
		UnitAttribute.Add(1014, "air_heavy");

		UnitAttribute.Add(15, "boss");

		UnitAttribute.Add(1016, "boss");

		UnitAttribute.Add(17, "boss");

		UnitAttribute.Add(1018, "boss");

		UnitAttribute.Add(19, "boss");
		UnitAttribute.Add(9999, "mapchange");
	}

	void OnDestroy()
	{
		DestoryAll();
	}

	public void CreateNewIcon(List<int> UnitID)
	{
		// The loop below is a selection sort that puts the highest SortEnemyID rank first. A pair
		// is compared only when both ids have a rank. Every id must be a key of UnitAttribute, or
		// the lookup throws KeyNotFoundException.
		int changeValueIndex;
		int temp;

		//소팅 정렬 루틴

		for (int i=0; i<UnitID.Count -1; i++)
		{
			changeValueIndex = i;
			for (int j = i+1; j < UnitID.Count; j++)
			{
				if(SortEnemyID.ContainsKey(UnitID[j]) && SortEnemyID.ContainsKey(UnitID[changeValueIndex]))
				{
					if(SortEnemyID[UnitID[j]] > SortEnemyID[UnitID[changeValueIndex]])
						changeValueIndex = j;
				}
			}

			temp = UnitID[i];
			UnitID[i] = UnitID[changeValueIndex];
			UnitID[changeValueIndex] = temp;
		}
		// Counts matched prefabs across all ids of this wave; it staggers their times and makes
		// their Flash instance names unique.
		int attrCount = 0;

		foreach(int id in UnitID)
		{
			foreach(Clip_WaveInfoUnitIcon icon in icons)
			{
				// Each id is checked against every prefab, so several prefabs with the same name
				// would each produce an icon.
				string originIconName = "WaveClip_" + UnitAttribute[id];
				if(icon.name == originIconName)
				{
					attrCount++;

					GameObject iconObject = Instantiate(icon.gameObject) as GameObject;

					Clip_WaveInfoUnitIcon newIconClip = iconObject.GetComponent<Clip_WaveInfoUnitIcon>();

					if(newIconClip.flashclip == null)
						newIconClip.flashclip = new Value();

					// Attach this new waveicon from flash movieclip
					waveStartPoint.AttachMovie(ref newIconClip.flashclip, newIconClip.icon_clipName, originIconName + attrCount, 4);

					iconObject.layer = LayerMask.NameToLayer("UI");
					iconObject.transform.parent = transform;
					iconObject.transform.localRotation = Quaternion.identity;

					UIWavebarEntity_SF newIconWB = iconObject.AddComponent<UIWavebarEntity_SF>();
					// The first argument is wave[0].m_Time - 8 + attrCount. For m_Time 30 and
					// three matches, the icons get 23, 24 and 25.
					newIconWB.SetWaveFactor(wave[0].m_Time - 8f + attrCount, wave[0].m_Index);
					newIconWB.SetWavePoint(waveStartPoint, waveEndPoint);
                    
					currentIcons.AddLast(newIconWB);

					// Recomputes offsets over all live icons. The offset grows by one whenever an
					// icon's time is within 0.1 after the previous one's, and it never resets. For
					// times 5, 5.05 and 9 this gives 0, 1 and 1.
					int curroffset = 0;
					float prevtime = 0;

					foreach(UIWavebarEntity_SF unit in currentIcons)
					{
						if(unit.time <= prevtime + 0.1f)
							curroffset += 1;
							
						unit.offset = curroffset;
						prevtime = unit.time;
					}
				}
			}
		}
	}

	/// <summary>
	/// Endless-mode variant. It returns after the first matching prefab, so attrCount is always 1
	/// and the time is wp.m_Time - 7. It returns null when no prefab name matches.
	/// </summary>
	public GameObject CreateNewIcon(WaveProperty wp)
	{
		int attrCount = 0;

		foreach(Clip_WaveInfoUnitIcon icon in icons)
		{
            string originIconName = "WaveClip_" + UnitAttribute[wp.m_EnemyID];
            if (icon.name == originIconName)
			{
				attrCount++;

                GameObject iconObject = (GameObject)Instantiate(icon.gameObject);
				Clip_WaveInfoUnitIcon newIconClip = iconObject.GetComponent<Clip_WaveInfoUnitIcon>();

				if(newIconClip.flashclip == null)
					newIconClip.flashclip = new Value();

				// Attach this new waveicon from flash movieclip
				waveStartPoint.AttachMovie(ref newIconClip.flashclip, newIconClip.icon_clipName, originIconName, 4);

				iconObject.layer = LayerMask.NameToLayer("UI");
				iconObject.transform.parent = transform;
				iconObject.transform.localRotation = Quaternion.identity;

				UIWavebarEntity_SF newIconWB = iconObject.AddComponent<UIWavebarEntity_SF>();
				newIconWB.SetWaveFactor(wp.m_Time - 8f + attrCount, wp.m_Index);
				newIconWB.SetWavePoint(waveStartPoint, waveEndPoint);
                    
				currentIcons.AddLast(newIconWB);

				int curroffset = 0;
				float prevtime = 0;

				foreach(UIWavebarEntity_SF unit in currentIcons)
				{
					if(unit.time <= prevtime + 0.1f)
						curroffset += 1;
							
					unit.offset = curroffset;
					prevtime = unit.time;
				}

                return iconObject;
			}
		}

        return null;
	}

	/// <summary>
	/// TimeStop 관련 이벤트 핸들러이다.
	/// </summary>
	/// <param name="args"></param>
	void TimeStopEventReceiver(EventArgs args)
	{
		// Moves every pending entry later by the stop duration, truncated to whole units, so icons
		// are not created during the stop.
		TimedEventHandler.TimedEventArgs args2 = args as TimedEventHandler.TimedEventArgs;

		for (int i = 0; i < wave.Count; ++i)
		{
			wave[i].m_Time += (int)args2.time;
		}
		isWorking = false;
	}

	/// <summary>
	/// TimeResume 관련 이벤트 핸들러이다.
	/// </summary>
	/// <param name="args"></param>
	void TimeResumeEventReceiver(EventArgs args)
	{
		isWorking = true;
	}
}
