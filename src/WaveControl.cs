using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Normal-mode waves: the events of wave/StageNN.pdt, fired in file order once stage time reaches
/// each event's time. The wave count is the index of the next event to fire, the same index that
/// SpawnNavi and the checkpoint use.
/// </summary>
public class WaveControl : WaveControlBase
{
	protected List<WaveProperty> waves = new List<WaveProperty>();
	protected int waveCount;
	
	public WaveControl()
	{
	}
	
	/// <summary>
	/// Loads the first wave file named after the stage and listens for time stops, which push the
	/// events still to come.
	/// </summary>
	public override void SetWave(string stageName)
	{
		ClearAllWaves();
		m_currentEnemyWave = 0;
		
		string[] files = CFileManager.GetFileListInDirectory(FileConstants.WaveDirectory, stageName, FileConstants.CSVfileExt);
		if(files.Length > 0) {
			CSVLoader loader = new CSVLoader(FileConstants.WaveDirectory + files[0] + FileConstants.CSVfileExt);
			for(int i = 0; i < loader.LineMaxNum; i++) {
				waves.Add(new WaveProperty(loader));
				loader.NextLine();
			}
		}
		
		TimedEventHandler.GetInstance.UnRegisterEvent(TimedEventHandler.TIMEEVENT_TYPE.TIME_STOP, AddWaveTime);
		TimedEventHandler.GetInstance.RegisterEvent(TimedEventHandler.TIMEEVENT_TYPE.TIME_STOP, AddWaveTime);
	}
	
	/// <summary>
	/// Keeps only the waves numbered start to end (and the events outside waves), from the first
	/// event on.
	/// </summary>
	public override void TryWaves(int start, int end)
	{
		waves = waves.FindAll(w => w.m_Index == 0 || (w.m_Index >= start && w.m_Index <= end));
		waveCount = 0;
	}
	
	public override void ClearAllWaves()
	{
		waves.Clear();
		waveCount = 0;
	}
	
	public override bool IsWaveComplete()
	{
		return waveCount >= waves.Count;
	}
	
	public override WaveProperty GetCurrentWaveProperty()
	{
		return GetWave(waveCount);
	}
	
	public override WaveProperty GetPrevWaveProperty()
	{
		return GetWave(waveCount - 1);
	}
	
	public override WaveProperty GetNextWaveProperty()
	{
		return GetWave(waveCount + 1);
	}
	
	protected WaveProperty GetWave(int index)
	{
		if(index < 0 || index >= waves.Count) {
			return null;
		}
		
		return waves[index];
	}
	
	/// <summary>
	/// True when the current event is due: the game has started and stage time has reached it.
	/// </summary>
	public override bool Update()
	{
		GameData gameData = GameContext.GetInstance.gameData;
		WaveProperty current = GetCurrentWaveProperty();
		
		return current != null && gameData.isGameStart && current.m_Time <= gameData.StageTime;
	}
	
	/// <summary>
	/// The number of the last wave.
	/// </summary>
	public override int GetEndWaveNumber()
	{
		int end = 0;
		foreach(WaveProperty w in waves) {
			end = Mathf.Max(end, w.m_Index);
		}
		
		return end;
	}
	
	/// <summary>
	/// Skipping the tutorial makes the next event due at once.
	/// </summary>
	public override void SetWaveCountForSkipTutorial()
	{
		WaveProperty current = GetCurrentWaveProperty();
		if(current != null) {
			GameContext.GetInstance.gameData.StageTime = Mathf.Max(GameContext.GetInstance.gameData.StageTime, current.m_Time);
		}
	}
	
	public override void AddWaveCount()
	{
		waveCount++;
	}
	
	public override void SubtractWaveCount()
	{
		if(waveCount > 0) {
			waveCount--;
		}
	}
	
	public override int GetWaveCount()
	{
		return waveCount;
	}
	
	/// <summary>
	/// Score for the enemy waves reached.
	/// </summary>
	public override int GetResourceScore(int scoreModifier)
	{
		return m_currentEnemyWave * scoreModifier;
	}
	
	public override void SetWaveCount(int count)
	{
		waveCount = Mathf.Clamp(count, 0, waves.Count);
	}
	
	/// <summary>
	/// The least HP the waves add to their enemies.
	/// </summary>
	public override float EnemyMinHP()
	{
		float min = float.MaxValue;
		foreach(WaveProperty w in waves) {
			if(w.m_Type == (int)EVENT_PRESET.SPAWN_UNIT) {
				min = Mathf.Min(min, w.m_EnemyAddEnergy);
			}
		}
		
		return min == float.MaxValue ? 0 : min;
	}
	
	/// <summary>
	/// The most HP the waves add to their enemies.
	/// </summary>
	public override float EnemyMaxHP()
	{
		float max = 0;
		foreach(WaveProperty w in waves) {
			if(w.m_Type == (int)EVENT_PRESET.SPAWN_UNIT) {
				max = Mathf.Max(max, w.m_EnemyAddEnergy);
			}
		}
		
		return max;
	}
	
	/// <summary>
	/// A time stop pushes every event still to come later by its whole seconds, as SpawnNavi and the
	/// wave bar do.
	/// </summary>
	protected override void AddWaveTime(EventArgs arg)
	{
		TimedEventHandler.TimedEventArgs timeArg = arg as TimedEventHandler.TimedEventArgs;
		if(timeArg == null) {
			return;
		}
		
		for(int i = waveCount; i < waves.Count; i++) {
			waves[i].m_Time += (int)timeArg.time;
		}
	}
}
