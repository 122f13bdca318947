using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sub mission.
/// 서브미션 생성 순서는 GAMENOTIFY / TOWERSUMMON / TOWERUPGRADE / CONTENTINIT 의 역순으로 클래스 생성한다.
/// </summary>
public class SubMission
{
	// 서브미션이 열려있는지 확인(true 체크) -> 클리어 여부에 상관없이 서브미션의 실시간 진행 상황임.
	protected bool isSubmissionOpened = true;
	public bool IsSubmissionOpened
	{
		get {
			return isSubmissionOpened;
		}
	}

	// 각 서브미션의 종료 여부 결과
	protected bool isSubmissionSucceeded = false;
	public bool IsSubmissionSucceeded 
	{
		get {
			return (isSubmissionSucceeded);
		}
	}

	Dictionary<CONDITION_TYPE, List<Condition>> conditionMap = new Dictionary<CONDITION_TYPE, List<Condition>>();

	/// <summary>
	/// Create the sub mission.
	/// </summary>
	/// <returns>The sub mission.</returns>
	/// <param name="args">arg_1 = Condition Type, arg_2 = Condition Class, arg_3 = Condition type ... </param>
	public static SubMission CreateSubMission(params object[] args)
	{
		// Arguments come as type/condition pairs; an odd count returns null instead of a partial
		// mission.
		if(args.Length % 2 == 0)
		{
			SubMission mission = new SubMission();

			for(int i = 0; i < args.Length; i += 2)
			{
				// Several conditions can share one type; they go into the same list in argument
				// order.
				CONDITION_TYPE flagType = (CONDITION_TYPE)((int) args[i]);

				if(mission.conditionMap.ContainsKey(flagType) == false)
				{
					mission.conditionMap.Add(flagType, new List<Condition>());
				}

				mission.conditionMap[flagType].Add ((Condition)args[i + 1]);
			}

			return mission;
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// Types are matched as bit flags, and only the first key sharing a bit is used, so an event
	/// overlapping several keys reaches just one list.
	/// </summary>
	CONDITION_TYPE IsTypeMatch(CONDITION_TYPE type)
	{
		foreach(CONDITION_TYPE key in conditionMap.Keys)
		{
			if((key & type) != 0)
			{
				return key;
			}
		}
		
		return CONDITION_TYPE.NONE;
	}

	public void MessgeProcess(CONDITION_TYPE type, SubMissionArgs args)
	{
		CONDITION_TYPE matchedType = IsTypeMatch(type);
		
		if(matchedType.Equals(CONDITION_TYPE.NONE) == false)
		{
			foreach(Condition condition in conditionMap[matchedType])
			{
				// Only IMMEADIATE conditions react to messages; the others run in
				// CheckIsSucceeded.
				if(condition.ConditionType == Condition.CONDITION_PROCESS_TYPE.IMMEADIATE)
				{
					ImmeadiateCondition cond = (ImmeadiateCondition)condition;
					
					if(cond.conditionOpened == true)
					{
						cond.ProcessMessage(args);
					}
					else
					{
						// 오픈되지 않았을 경우, 처리하지 않음.
					}
				}
				else
				{
					// this type will not be set on the MessageProcess() function.
				}
			}
		}

		// 처리하지 못한 타입의 메세지는 처리하지 않는다.
		// 처리하지 못한 메세지는 특정한 이벤트에서 처리될 것임.
	}


	/// <summary>
	/// Runs end-of-game and start checks, then fails the mission on the first unmet condition.
	/// </summary>
	public void CheckIsSucceeded()
	{
			bool succeeded = true;
			foreach(CONDITION_TYPE key in conditionMap.Keys)
			{
				foreach(Condition condition in conditionMap[key])
				{
					if(condition.ConditionType.Equals(Condition.CONDITION_PROCESS_TYPE.GAMERESULT) 
					   || condition.ConditionType.Equals(Condition.CONDITION_PROCESS_TYPE.ONGAMESTART)
					)
					{					
						condition.Process();
					}

					if(condition.IsConditionMet == false)
					{
						succeeded = false;
						// The break leaves only the current list; other types are still processed.
						break;
					}
				}
			}
		// The map is emptied, so a second call finds no conditions and reports success.
		conditionMap.Clear();
		 isSubmissionSucceeded = succeeded;
	}
}
