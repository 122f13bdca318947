using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Endless-mode waves, built while the game runs. The stage's wave file gives the events before the
/// first wave (the cores to switch on) and the enemies and spawn points to draw from; each new wave
/// then takes the next enemy of that list, more of them, with more HP, shield, reward and speed. A
/// wave is always waiting, so the endless stage can read the current wave at any time.
/// </summary>
public class WaveRuntimeBuilder : WaveControl
{
	/// <summary>
	/// Stage time of the first wave (the wave bar's endless entry sits at 20 s too), and the time
	/// between waves.
	/// </summary>
	public const float FIRST_WAVE_TIME = 20.0f;
	public const float WAVE_INTERVAL = 15.0f;
	
	public const int BASE_ENEMY_COUNT = 3;
	public const int MAX_ENEMY_COUNT = 20;
	public const float ENERGY_PER_WAVE = 20.0f;
	public const float SHIELD_PER_WAVE = 10.0f;
	public const float SPEED_PER_WAVE = 0.01f;
	public const float MAX_SPEED = 1.5f;
	
	protected List<WaveProperty> enemyPool = new List<WaveProperty>();
	protected int builtWaves;
	protected float nextWaveTime;
	
	public WaveRuntimeBuilder()
	{
	}
	
	public override void SetWave(string stageName)
	{
		waves.Clear();
		enemyPool.Clear();
		waveCount = 0;
		builtWaves = 0;
		nextWaveTime = FIRST_WAVE_TIME;
		m_currentEnemyWave = 0;
		
		string[] files = CFileManager.GetFileListInDirectory(FileConstants.WaveDirectory, stageName, FileConstants.CSVfileExt);
		if(files.Length > 0) {
			CSVLoader loader = new CSVLoader(FileConstants.WaveDirectory + files[0] + FileConstants.CSVfileExt);
			for(int i = 0; i < loader.LineMaxNum; i++) {
				WaveProperty row = new WaveProperty(loader);
				loader.NextLine();
				
				if(row.m_Type == (int)EVENT_PRESET.SPAWN_UNIT) {
					if(!enemyPool.Exists(w => w.m_EnemyID == row.m_EnemyID && w.m_Location == row.m_Location)) {
						enemyPool.Add(row);
					}
				} else if(row.m_Type == (int)EVENT_PRESET.CORE_ON && enemyPool.Count == 0) {
					waves.Add(row);
				}
			}
		}
		
		BuildWaves();
		
		TimedEventHandler.GetInstance.UnRegisterEvent(TimedEventHandler.TIMEEVENT_TYPE.TIME_STOP, AddWaveTime);
		TimedEventHandler.GetInstance.RegisterEvent(TimedEventHandler.TIMEEVENT_TYPE.TIME_STOP, AddWaveTime);
	}
	
	/// <summary>
	/// Builds waves until the current one and the one after it exist.
	/// </summary>
	protected void BuildWaves()
	{
		if(enemyPool.Count == 0) {
			return;
		}
		
		while(waves.Count < waveCount + 2) {
			waves.Add(BuildWave(builtWaves + 1, nextWaveTime));
			builtWaves++;
			nextWaveTime += WAVE_INTERVAL;
		}
	}
	
	/// <summary>
	/// Wave number n (from 1) at the given stage time.
	/// </summary>
	protected WavePropertyForEndless BuildWave(int n, float time)
	{
		WaveProperty enemy = enemyPool[(n - 1) % enemyPool.Count];
		
		WavePropertyForEndless wave = new WavePropertyForEndless();
		wave.m_Type = (int)EVENT_PRESET.SPAWN_UNIT;
		wave.m_Time = time;
		wave.m_Index = n;
		wave.m_Location = enemy.m_Location;
		wave.m_EnemyID = enemy.m_EnemyID;
		wave.m_EnemyMaxCount = Mathf.Min(MAX_ENEMY_COUNT, BASE_ENEMY_COUNT + (n - 1) / 2);
		wave.m_EnemyAddMoney = (n - 1) / 5;
		wave.m_EnmeyAddShild = (n - 1) * SHIELD_PER_WAVE;
		wave.m_EnemyAddEnergy = (n - 1) * ENERGY_PER_WAVE;
		wave.m_EnemySpeed = Mathf.Min(MAX_SPEED, 1.0f + (n - 1) * SPEED_PER_WAVE);
		
		return wave;
	}
	
	/// <summary>
	/// The next wave is number start; endless waves have no end.
	/// </summary>
	public override void TryWaves(int start, int end)
	{
		waves.RemoveRange(waveCount, waves.Count - waveCount);
		builtWaves = Mathf.Max(0, start - 1);
		nextWaveTime = GameContext.GetInstance.gameData.StageTime + WAVE_INTERVAL;
		BuildWaves();
	}
	
	/// <summary>
	/// Drops the waves waiting; the next one comes WAVE_INTERVAL after the current stage time.
	/// </summary>
	public override void ClearAllWaves()
	{
		int waiting = waves.Count - waveCount;
		waves.RemoveRange(waveCount, waiting);
		builtWaves -= waiting;
		nextWaveTime = GameContext.GetInstance.gameData.StageTime + WAVE_INTERVAL;
		BuildWaves();
	}
	
	/// <summary>
	/// There is no last wave.
	/// </summary>
	public override int GetEndWaveNumber()
	{
		return 0;
	}
	
	public override void AddWaveCount()
	{
		waveCount++;
		BuildWaves();
	}
	
	public override void SetWaveCount(int count)
	{
		waveCount = Mathf.Max(0, count);
		BuildWaves();
	}
	
	/// <summary>
	/// HP added to the enemies of the waves built so far: none to the first, the most to the last.
	/// </summary>
	public override float EnemyMinHP()
	{
		return 0;
	}
	
	public override float EnemyMaxHP()
	{
		return builtWaves > 0 ? (builtWaves - 1) * ENERGY_PER_WAVE : 0;
	}
	
	protected override void AddWaveTime(EventArgs arg)
	{
		base.AddWaveTime(arg);
		
		TimedEventHandler.TimedEventArgs timeArg = arg as TimedEventHandler.TimedEventArgs;
		if(timeArg != null) {
			nextWaveTime += (int)timeArg.time;
		}
	}
}
