using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Collects sub-mission events; everything but Clear is an empty body here.
/// </summary>
public class SubMissionEventCollector
{
	/// <summary>
	/// The flag value for determining submission complete status.
	/// </summary>
	int currentSubMissionFlag;
	/// <summary>
	/// The flag value constants. Each submission can have only one bit.
	/// </summary>
	static readonly int[] submission_flag_constants = {
		1,
		1 << 4,
		1 << 8
	};

	/// <summary>
	/// Submission's cleared information. Not used in current product.
	/// </summary>
	/// <param name="submissionIndex">Submission index.</param>
	public bool SubmissionCleared(int submissionIndex)
	{
		return false;
	}
	/// <summary>
	/// Submission's cleared information. Not used in current product.
	/// </summary>
	/// <param name="stageIndex">Stage index.</param>
	/// <param name="submissionIndex">Submission index.</param>
	public bool SubmissionCleared(int stageIndex, int submissionIndex)
	{
		return false;
	}

	/// <summary>
	/// Reads the sub mission flag from game data. Not used in current product.
	/// </summary>
	void ReadSubMissionFlagFromGameData()
	{
	}

	List<SubMission> SubMissionList = new List<SubMission> ();

	// 미션 이벤트 큐 관련 
	Queue<KeyValuePair<CONDITION_TYPE, SubMissionArgs>> subMissionArgs_Queue = new Queue<KeyValuePair<CONDITION_TYPE, SubMissionArgs>>();


	int stageIndex = -1;

	public void Init(int stageNum)
	{
	}

	void SetupSubmissionList(int stageNum)
	{
	}


	public void ReceiveMessageArgs(CONDITION_TYPE type, SubMissionArgs args)
	{
	}

	public void Update()
	{
	}

	/// <summary>
	/// Drops all sub-missions and any events still queued.
	/// </summary>
	public void Clear()
	{
		SubMissionList.Clear();
		subMissionArgs_Queue.Clear();
	}

	public void Validate_Submissions()
	{
	}
}
