/*
 * Defines the lifecycle every stage mode implements: Init, per-frame Update, clear and over
 * checks, pause and restart. It also holds shared frame-count, load and tower-limit state, plus a
 * factory that picks the concrete stage by mode.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class CStageBase
{
    public int frameCount = 0;

    public string m_StageName;
    public bool loadComplete = false;
    public bool isFirstCleared = false;
    public abstract void Init(string stageName);
    public abstract void Update(float delta);

    
    public abstract bool IsStageOver();
    public abstract bool IsStageClear();
    public abstract void Resume();
    public abstract void RestartStage();
	public abstract bool IsPause();
    public abstract void CallPauseMenu();
	public SortedDictionary<int, bool> StageTowerLimit = new SortedDictionary<int, bool>();



    /// <summary>
    /// NORMAL and HELL both get a CNormalStage, passed "Stage" plus the two-digit map number, so
    /// map 3 gives "Stage03". ENDLESS gets a CEndlessStage, and other modes log an error and return
    /// null.
    /// </summary>
    public static CStageBase CreateStage(STAGEMODE stageType)
    {
        switch (stageType)
        {
            case STAGEMODE.NORMAL:
            case STAGEMODE.HELL:
                return new CNormalStage("Stage" + GameContext.GetInstance.StageMapNum.ToString("00"));
            case STAGEMODE.ENDLESS:
                return new CEndlessStage();
            default:
                Debug.LogError("잘못된 스테이지 타입");
                return null;
        }
    }

    public static implicit operator Boolean(CStageBase s)
    {
        return !object.ReferenceEquals(s, null);
    }
}
