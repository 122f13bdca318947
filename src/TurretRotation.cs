/*
 * Turns a node toward the tower's aimed unit at a fixed angular speed, and snaps it to world
 * forward while the tower is destroyed. It also answers the same arc checks, against a 10 degree
 * limit.
 */
using UnityEngine;

public class TurretRotation : MonoBehaviour {

	private float m_RotSpeed = 60;

	private float m_RotateAngleY = 10;
	private float m_AttackPosibbleAngle = 10;

	private TowerBase _tower;

	private Vector3 vec1;
	private Vector3 vec2;
	private float _angle;

	private Transform localTransform;
	private UnitBase IsAttackAngleunit;

	public void SetRotateSpeed(float speed){
		if(speed>0){
			m_RotSpeed = speed;			
		}else{
			m_RotSpeed = 0;			
		}
	}	

	public bool IsAttackAngle(){		
		if(tower.TargetUnit==0)
			return false;

		if(-m_AttackPosibbleAngle < m_RotateAngleY && m_RotateAngleY < m_AttackPosibbleAngle)
			return true;

		return false;
	}

	//각도안에 들어오는 체크
	public bool IsAttackAngle(int unitID){

		IsAttackAngleunit = UnitPool.GetInstance[unitID];	
		if( IsAttackAngleunit==null || IsAttackAngleunit.IsUnitDie() ){			
			return false;
		}

		vec1 = IsAttackAngleunit.transform.position - localTransform.position;
		vec2 = localTransform.forward;
		
		vec1.y=vec2.y=0;
		
		_angle = Vector3.Angle(vec1,vec2);

		if(-m_AttackPosibbleAngle<_angle && _angle<m_AttackPosibbleAngle)
		{			
			return true;			
		}
		return false;
	}

	void Start () {
		// Starting at the arc limit keeps the parameterless IsAttackAngle false until the first
		// aim frame.
		m_RotateAngleY = m_AttackPosibbleAngle;
		localTransform = transform;
	}
	
	void Update () {
	 
		if(tower.IsAim() == true)
		{
			RotateNode(tower.LookUnit);
			
		}else if(tower.IsTowerDestroy()){
			transform.forward = Vector3.forward;
		}
	}

	private void RotateNode(int unitID){
		UnitBase lookUnit = UnitPool.GetInstance[unitID];
		if(lookUnit != null){

			// Works in world space without flattening, so the node pitches as well as yaws toward
			// the target's center.
			Vector3 LookAtVector = (lookUnit.getCenterWeight() - localTransform.position).normalized;
			m_RotateAngleY = Vector3.Angle(localTransform.forward, LookAtVector);						

			if(m_RotateAngleY>0){
				// Rspeed is left unclamped; Vector3.Slerp clamps t to 1, so a step larger than the
				// remaining angle lands on the target.
				float Rspeed = m_RotSpeed * Time.deltaTime / m_RotateAngleY;
				localTransform.forward = Vector3.Slerp (localTransform.forward, LookAtVector, Rspeed);
			}
		}
	}

	
	private TowerBase tower{
		get {
			if(_tower==null)
				_tower = transform.root.GetComponentInChildren<TowerBase>();
			return _tower;
		}
	}
}
