/*
 * Start and game-result conditions read game state once in Process. Immediate conditions update
 * their result from the ID and level values of each message. Most start as met and switch to
 * failed on a breaking message, while the ONLY restriction and the game-result checks start unmet
 * and become met. Once a result is final, conditionOpened is cleared, and SubMission then skips
 * later messages for that condition.
 */
using UnityEngine;
using System.Collections.Generic;

#region Start Conditions
// 1. When Card Equipped (Process Once)
public class Card_Equip_Condition : StartCondition
{
	// Succeeds only when no card is equipped.

	public Card_Equip_Condition()
	{
		conditionOpened = true;
		// It starts as met, so it fails only when Process finds one or more cards in the user's
		// card slot.
		isConditionMet = true;
	}

	public override void Process ()
	{
		CardBase[] cards = GameContext.GetInstance.gameData.UserCardSlot.GetCards();

		if(cards.Length > 0)
		{
			isConditionMet = false;
			conditionOpened = false;
		}
	}
}
#endregion

#region Game Result Conditions
// 1. Game Complete && Floor Of Money Remains (After the last wave all the unit killed process)
public class Check_Remained_Resources_Condition : GameResultCondition
{
	int floormoneyAmount;

	public Check_Remained_Resources_Condition(int floor_of_money_amount)
	{
		this.floormoneyAmount = floor_of_money_amount;
	}

	public override void Process ()
	{
		// It is met when money is at least the floor; otherwise the base default of false stays.
		if(GameContext.GetInstance.gameData.Money >= floormoneyAmount)
		{
			isConditionMet = true;
			conditionOpened = false;
		}
	}
}

// 2. Game SubCore Count (Game Result Check)
public class Check_SubCore_Count : GameResultCondition
{
	int subCoreCount;
	
	
	public Check_SubCore_Count(int count)
	{
		this.subCoreCount = count;
	}
	
	public override void Process ()
	{
		// It is met when the sub-core count reaches the required count, and an equal count passes.
		if(CorePool.GetInstance.GetSubCoreCount >= subCoreCount)
		{
			isConditionMet = true;
			conditionOpened = false;
		}
	}
}

// 3. Game Perfected(Main Core 100% && Ether not used)
public class Check_Game_Perfected_Condition : GameResultCondition
{
	public Check_Game_Perfected_Condition()
	{}

	public override void Process ()
	{
		// Ether must never have been used, and the scaled HP ratio is cast to int and compared
		// with exactly 100.
		if(CorePool.GetInstance.IsEtherUsedAtLeastOnce() == false 
		   && (int)((CorePool.GetInstance.GetMainCoreListCurrentTotalHP() / CorePool.GetInstance.MainCorestoalMaxHP) * 100) 
		   == 100
		)
		{
			isConditionMet = true;
			conditionOpened = false;
		}
	}
}

// 4. All the base used for cores or towers
public class Check_All_The_TowerBases_Used_Condition : GameResultCondition
{
	public Check_All_The_TowerBases_Used_Condition()
	{
		isConditionMet = false;
	}

	public override void Process ()
	{
		CMapTemplate mapData = GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate();

		// The tower pool's count must exactly equal the number of base slots on the current map.
		if(TowerPool.GetInstance.GetTowerCount() == mapData.BaseTower.Count)
		{
			isConditionMet = true;
			conditionOpened = false;
		}
	}}

// 5. All the cubes are collected.
public class Check_All_The_Cubes_Are_Collected : GameResultCondition
{

	public Check_All_The_Cubes_Are_Collected()
	{
		isConditionMet = false;
	}
	
	public override void Process ()
	{
		if(RewardObject.AllRewardsCollected) 
		{
			isConditionMet = true;
			conditionOpened = false;
		}
	}
}

// 6. Ether No usage
public class Check_No_Ether_Used : GameResultCondition
{
	public Check_No_Ether_Used()
	{
		isConditionMet = false;
	}

	public override void Process ()
	{
		// Unlike its siblings, this condition sets the result either way and always closes.
		isConditionMet = !CorePool.GetInstance.IsEtherUsedAtLeastOnce();
		conditionOpened = false;
	}
}
#endregion

#region Immeadiate Condition

// 1. Restricted Tower Type : Only / Exclude
// Process Type : Immeadiate. 
public class Tower_Type_Restricted_Condition : ImmeadiateCondition
{
	public enum RESTRICTION_TYPE
	{
		ONLY,
		EXCLUDE,
	}

	protected RESTRICTION_TYPE restriction;
	protected List<int > restrictedTowerIDList = new List<int>();
	
	public Tower_Type_Restricted_Condition(RESTRICTION_TYPE type = RESTRICTION_TYPE.ONLY, params int [] towerIDs)
	{
		foreach(int id in towerIDs)
		{
			// Only the family part of each ID is kept, since dividing by 100 turns 342 into 3.
			restrictedTowerIDList.Add(id / 100);
		}

		this.restriction = type;

		// ONLY starts unmet and needs a matching tower, while EXCLUDE starts met and needs none.
		if(this.restriction.Equals(RESTRICTION_TYPE.ONLY))
		{
			isConditionMet = false;
		}
		else
		{
			isConditionMet = true;
		}
	}
	
	public override void ProcessMessage(SubMissionArgs args)
	{
		// A missing ID reads as 0, so it matches family 0 only.
		int upgradedID = args.GetData<int>("ID") / 100;
		
		
		// Under ONLY, a match marks the condition met but leaves it open, so a later non-matching
		// tower still fails and closes it. Under EXCLUDE, a match fails and closes it, and
		// non-matches change nothing.
		if(restrictedTowerIDList.Contains(upgradedID) == true)
		{
			if(restriction.Equals(RESTRICTION_TYPE.ONLY))
			{
				isConditionMet = true;
			}
			else
			{

				isConditionMet = false;
				conditionOpened = false;
			}
		}
		else
		{
			if(restriction.Equals(RESTRICTION_TYPE.ONLY))
			{
				isConditionMet = false;
				conditionOpened = false;
			}
		}
	}
}
#region Tower Summon Limit Restrictions

// 1. Tower Count Restricted
// Process Type : Immeadiate. So, we need additional check for success.
public class Tower_Count_Restricted_Condition : ImmeadiateCondition
{
	// 제한 타워갯수
	private int towerCount;
	// 실제 발동된 타워갯수
	private int currentTowerCount;

	public Tower_Count_Restricted_Condition(int towerLimit)
	{
		this.towerCount = towerLimit;
		isConditionMet = true;
	}
	
	public override void ProcessMessage (SubMissionArgs args)
	{
		// The counter is incremented before the comparison, so with a limit of 3 the fourth
		// message fails the condition and exactly three still pass.
		if(++currentTowerCount > towerCount)
		{
			this.isConditionMet = false;
			conditionOpened = false;	
		}
	}

	
}

// 2. Tower Level Restricted

// Process Type : Immeadiate. So, we need additional check for success.
public class Tower_Level_Restricted_Condition : ImmeadiateCondition
{
	public enum RESTRICTION_TYPE
	{
		GREATER_THAN,
		GREATER_EQUAL,
		EQUAL,
		LESS_EQAUL,
		LESS_THAN,
	}

	private int levelLimit;
	private RESTRICTION_TYPE restriction = RESTRICTION_TYPE.EQUAL;
	
	public Tower_Level_Restricted_Condition(int level, RESTRICTION_TYPE type = RESTRICTION_TYPE.EQUAL)
	{
		this.levelLimit = level;
		isConditionMet = true;
		restriction = type;
	}
	
	public override void ProcessMessage (SubMissionArgs args)
	{
		// Each case fails when the message's level breaks the relation to the limit. With a limit
		// of 5, GREATER_EQUAL fails on level 4 and GREATER_THAN on level 5. A missing level reads
		// as 0.
		switch(this.restriction)
		{
			case RESTRICTION_TYPE.EQUAL :
				if(levelLimit != args.GetData<int >("level"))
				{
					this.isConditionMet = false;
					conditionOpened = false;	
				}
			break;
			
			
			case RESTRICTION_TYPE.GREATER_EQUAL :
				if(levelLimit > args.GetData<int >("level"))
				{
					this.isConditionMet = false;
					conditionOpened = false;	
				}
			break;
			
			
			case RESTRICTION_TYPE.GREATER_THAN :
				if(levelLimit >= args.GetData<int >("level"))
				{
					this.isConditionMet = false;
					conditionOpened = false;	
				}
			break;
			
			
			case RESTRICTION_TYPE.LESS_EQAUL :
				if(levelLimit < args.GetData<int >("level"))
				{
					this.isConditionMet = false;
					conditionOpened = false;	
				}
			break;
			
			
			case RESTRICTION_TYPE.LESS_THAN :
				if(levelLimit <= args.GetData<int >("level"))
				{
					this.isConditionMet = false;
					conditionOpened = false;	
				}
			break;
		}
	}
}


// 3. Tower type Count Restricted(In type)| Tree | Specific

// Process Type : Immeadiate. So, we need additional check for success.
public class Tower_Type_Count_Restricted_Condition : ImmeadiateCondition
{

	public enum RESTRICTION_TYPE
	{
		TYPE,
		TREE,
		SPECIFIC,
	}
	
	private int limit_Count;
	private int current_Tower_Count = 0;
	
	private int restriced_TowerID;
	private RESTRICTION_TYPE restrictionType;

	public Tower_Type_Count_Restricted_Condition(int count, int towerID, RESTRICTION_TYPE type = RESTRICTION_TYPE.TYPE)
	{
		this.limit_Count = count;
		
		// TYPE compares the ID divided by 100, TREE the ID divided by 10, and SPECIFIC the whole
		// ID, so for 342 these give 3, 34 and 342.
		if(type == RESTRICTION_TYPE.TYPE)
		{
			this.restriced_TowerID = towerID / 100;
		}
		else if(type == RESTRICTION_TYPE.TREE)
		{
			this.restriced_TowerID = towerID / 10;
		}
		else
		{
			this.restriced_TowerID = towerID;
		}

		this.restrictionType = type;

		isConditionMet = true;
	}

	public override void ProcessMessage(SubMissionArgs args)
	{
		int upgradedID = 0;

		switch(this.restrictionType)
		{
			case RESTRICTION_TYPE.TYPE :
				upgradedID = args.GetData<int>("ID") / 100;
			break;

			case RESTRICTION_TYPE.TREE :
				upgradedID = args.GetData<int>("ID") / 10;
			break;

			case RESTRICTION_TYPE.SPECIFIC :
				upgradedID = args.GetData<int>("ID");
			break;
		}
		
		
		if(restriced_TowerID == upgradedID)
		{
			// With a limit of 2, the second matching message sets met and closes the condition,
			// and fewer matches leave the starting true unchanged.
			if(++ current_Tower_Count >= limit_Count)
			{
				this.isConditionMet = true;
				conditionOpened = false;	
			}
		}
	}
}

// 4. Tower Level Type Restricted(ID / 100) e.g. 511 / 100 = 5.
// 타워계열(ID/100)만 판정한다.

// Process Type : Immeadiate. So, we need additional check for success.
public class Tower_Level_Type_Restricted_Condition : ImmeadiateCondition
{
	private int level_Limit;

	private int restricted_towerID;

	public Tower_Level_Type_Restricted_Condition(int towerLevelLimit, int towerID)
	{
		this.level_Limit = towerLevelLimit;
		
		this.restricted_towerID = towerID / 100;

		isConditionMet = true;
	}
	
	public override void ProcessMessage (SubMissionArgs args)
	{
		// It fails once a tower of the same family reaches or passes the limit, so with a limit of
		// 3 a level-3 tower of that family fails it.
		if(args.GetData<int>("ID") / 100 == this.restricted_towerID 
		   && args.GetData<int>("level") >= level_Limit)
		{
			isConditionMet = false;
			conditionOpened = false;
		}
		
	}
}
#endregion

#endregion
