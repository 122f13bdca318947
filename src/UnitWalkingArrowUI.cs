using UnityEngine;

/// <summary>
/// Path-arrow preview: it only walks and never attacks, dies or takes part in targeting.
/// </summary>
public class UnitWalkingArrowUI : UnitWalking {
	protected override void Awake() {
		// Skips base Awake, so no repath hook is set and Unitransform is left unassigned.
		mover = transform.root.GetComponent<UnitwalkingMover>();
	}
	
	protected override void Start () {
		// arrowUI의 경우 이동속도에 영향을 받지 않기 때문에
		// 따로 SecondState를 할당하지 않고 필요한 SecondState만 할당.
		// 또한 arrow 표시를 위한 유닛이기 때문에 AttackedSecondState도 사용하지않음.
		m_SecondState = new SecondState[UNITBASE_CONSTANTS.SECOND_STATUS_MAX_COUNT];
		m_SecondState[UNITBASE_CONSTANTS.SECOND_STATUS_BURN] = new SecondStateBurn();
		m_SecondState[UNITBASE_CONSTANTS.SECOND_STATUS_DOWNSPEED] = new SecondStateDownSpeed();
		m_SecondState[UNITBASE_CONSTANTS.SECOND_STATUS_INVALITYSHILD] = new SecondStateInvalidityShild();
	}
	
	protected override void Update () {
		float deltaTime = Time.deltaTime;
		
		DoAction(deltaTime);
	}
	
	protected override void DoAction(float deltaTime) {
		float downSpeedWeight = 0.0f;
		
		downSpeedWeight = m_SecondState[UNITBASE_CONSTANTS.SECOND_STATUS_DOWNSPEED].StateValue;
		
		deltaTime *= downSpeedWeight;
		
		// A unit with id 100 stays in place.
		if(id != 100) {
			mover.Walk();
		}
	}
}
