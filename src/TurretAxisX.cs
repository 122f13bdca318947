using UnityEngine;

public class TurretAxisX : MonoBehaviour {

	private float m_RotSpeed = 30;			
	private float m_RotateAngleX=0;				
	private Vector3 m_TargetPosition;

	private Transform localTransform;	
	
	private TowerBase _tower;
	private bool _isRotate = true;

	public void SetRotateSpeed(float speed){
		if(speed>0){
			m_RotSpeed = speed;			
		}
		else
		{
			m_RotSpeed = 0;
		}
	}			

	private TowerBase tower {
		get {
			if(_tower==null)
				_tower = transform.root.GetComponentInChildren<TowerBase>();
			return _tower;
		}
	}

	// Use this for initialization
	void Start () {
		localTransform = transform;
	}
	

	void Update () {
		
		if(tower.IsAim() == true)
		{
			NodeRotate(tower.LookUnit);
		}
	}

	/// <summary>
	/// 해당 타워에 지정된 유닛을 바라본다. 
	/// </summary>
	/// <param name="unitID">유닛 ID</param>
	public void NodeRotate(int unitID){
		UnitBase lookUnit = UnitPool.GetInstance[unitID];

		if(lookUnit != null){
			Vector3 basevector = Vector3.forward;

			Vector3 LookAtVector;
			// Recomputes only while still turning or when the target's position changes, so the
			// pitch freezes once aligned.
			if(m_TargetPosition != lookUnit.getCenterWeight() || _isRotate){
				m_TargetPosition = lookUnit.getCenterWeight();

				LookAtVector = localTransform.InverseTransformDirection(m_TargetPosition - localTransform.position);
				// Zeroing x keeps only the pitch component in local space.
				LookAtVector.x = 0;
				m_RotateAngleX = Vector3.Angle(basevector, LookAtVector);
				_isRotate = true;

				if(m_RotateAngleX != 0)
				{
					//방향에 따른 각도 회전 속도 일정유지를 위해 사용				
					float Rspeed = m_RotSpeed * Time.deltaTime / m_RotateAngleX;
					Rspeed = Mathf.Clamp(Rspeed, 0, 1);					
					
					if(Rspeed != 0){
						localTransform.localRotation *= Quaternion.LookRotation(Vector3.Slerp (basevector, LookAtVector, Rspeed));
						
					}else if(Rspeed == 1){
						localTransform.localRotation *= Quaternion.LookRotation(LookAtVector);
					}
				}else
				{
					_isRotate = false;
				}
			}
		}
	}

}
