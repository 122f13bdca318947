using UnityEngine;
using Pathfinding;
using System;

[RequireComponent (typeof(Seeker))]
public class UnitwalkingMoverWithOffset : UnitwalkingMover
{
	protected override void Awake()
	{
		base.Awake();
		
		System.Random rnd		= GameAssetManagers.GetInstance._rndUnit;
		
		CStageBase stage	= GameContext.GetInstance.stage;
		if ( stage )
		{
			// offset to more separate movement per unit.
			walkingOffset = Convert.ToSingle(rnd.NextDouble())*0.3f;
			
			// offset can be -
			if ( rnd.NextDouble() < 0.5 )
				walkingOffset *= -1;
		}
	}
}
