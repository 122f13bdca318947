/*
 * Abstract contract for wave progression: loading a stage's waves, stepping through and querying
 * the current, previous and next waves, counting waves and scoring. A factory picks the endless or
 * normal implementation.
 */
using System;
using UnityEngine;
using Debugs;

public abstract class WaveControlBase
{
	public int m_currentEnemyWave;
	
	public abstract void SetWave(string stageName);

	public abstract void TryWaves(int start, int end);
	public abstract void ClearAllWaves();
	public abstract bool IsWaveComplete();
	
	public abstract WaveProperty GetCurrentWaveProperty();
	public abstract WaveProperty GetPrevWaveProperty();
	public abstract WaveProperty GetNextWaveProperty();

	public abstract bool Update();
	public abstract int GetEndWaveNumber();
	public abstract void SetWaveCountForSkipTutorial();
	
	public abstract void AddWaveCount();
	public abstract void SubtractWaveCount();
	public abstract int GetWaveCount();
	public abstract int GetResourceScore(int scoreModifier);
	
	public abstract void SetWaveCount(int count);
	
	public abstract float EnemyMinHP();
	public abstract float EnemyMaxHP();
	
	protected abstract void AddWaveTime(System.EventArgs arg);
	
	/// <summary>
	/// Endless mode gets WaveRuntimeBuilder and other modes get WaveControl; both are returned as
	/// this base type.
	/// </summary>
	public static WaveControlBase CreateWaveControl(bool isEndless)
	{
		if(isEndless) {
			return new WaveRuntimeBuilder();
		}
		
		return new WaveControl();
	}
}
