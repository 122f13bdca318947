using UnityEngine;

public class UnitFlyingArrowUI : UnitFlying
{
	override protected void Awake()
	{
	}

	// Use this for initialization
	override protected void Start () 
	{
		//start를 비우는것이 정신건강에 좋을듯...
	}
			
	// Update is called once per frame
	override protected void Update () {
		float deltaTime = Time.deltaTime;
		DoAction(deltaTime);
	}


	override protected void DoAction(float deltaTime)
	{
		// Until movement is ready, nothing moves and nothing is destroyed.
		if(!_MovementUnitFlying) return;

		//T(N) -> T(N+A)
		UpdateAllFlyObj_Movements(deltaTime); //Flying Handle Update...


		// Removes the whole root object, not just this component.
		if(reachTheDestination)
		{
			Destroy(this.transform.root.gameObject);
		}
	}

	override protected void SetUnitAnimation(){
		// Dummy
	}

}
