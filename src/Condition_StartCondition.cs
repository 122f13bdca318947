/*
 * Each of these three base conditions sets its process type in its constructor, and that type
 * decides how SubMission treats it: IMMEADIATE conditions get ProcessMessage for each matching
 * message, while ONGAMESTART and GAMERESULT conditions get Process when success is checked.
 */
using UnityEngine;

public class StartCondition : Condition {

	public StartCondition()
	{
		this.type = CONDITION_PROCESS_TYPE.ONGAMESTART;
	}
	public override void Process()
	{}
}


public class GameResultCondition : Condition{
	
	public GameResultCondition()
	{
		this.type = CONDITION_PROCESS_TYPE.GAMERESULT;
	}
	
	public override void Process ()
	{

	}
}


public class ImmeadiateCondition : Condition{

	public ImmeadiateCondition()
	{
		this.type = CONDITION_PROCESS_TYPE.IMMEADIATE;
	}

	public override void ProcessMessage (SubMissionArgs args)
	{
	}
}
