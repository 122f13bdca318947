/*
 * Turns a node about its local Y axis toward the tower's aimed unit, or back toward world forward
 * while the tower is destroyed. It also reports whether a unit lies inside the attack arc. The
 * owning TowerBase is found lazily on the root object. The yaw error left in m_RotateAngleY is
 * what the parameterless IsAttackAngle reads.
 */
using UnityEngine;

public class TurretAxisY : MonoBehaviour {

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

	/// <summary>
	/// Spins by delta degrees per second times this frame's delta time. Update passes an int, which
	/// binds to the private RotateNode(int) overload instead.
	/// </summary>
	public Quaternion RotateNode(float delta){
	    Quaternion spin = Quaternion.AngleAxis(delta*Time.deltaTime, Vector3.up);	    
	    localTransform.localRotation *= spin;
		return spin;
	}
	
	public bool IsAttackAngle(){		
		if(tower.TargetUnit==0)
			return false;
			
		// m_RotateAngleY comes from Vector3.Angle and is never negative, so this passes while the
		// yaw error is below m_AttackPosibbleAngle.
		if(-m_AttackPosibbleAngle<m_RotateAngleY && m_RotateAngleY<m_AttackPosibbleAngle)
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
		
		// Flattening both vectors ignores height and compares yaw only.
		vec1.y=vec2.y=0;
		
		_angle = Vector3.Angle(vec1,vec2);
		
		if(-m_AttackPosibbleAngle<_angle && _angle<m_AttackPosibbleAngle)
		{			
			return true;			
		}		
		return false;
	}

	void Start () {
		// Starting at the arc limit makes the parameterless check fail until an aim frame measures
		// a real angle.
		m_RotateAngleY = m_AttackPosibbleAngle;
		localTransform = transform;
	}

	void Update () {
		if(tower.IsAim() == true)
		{
			RotateNode(tower.LookUnit);

		}else if(tower.IsTowerDestroy())
		{
			RotateNormalBody();
		}		
	}
	
	private void RotateNode(int unitID){
		UnitBase i_lookUnit = UnitPool.GetInstance[unitID];
		
		if(i_lookUnit != null)
		{
			Vector3 basevector = Vector3.forward;
			Vector3 LookAtVector = localTransform.InverseTransformDirection(i_lookUnit.getCenterWeight() - localTransform.position);
			
			
			LookAtVector.y = 0;				
			m_RotateAngleY = Vector3.Angle(basevector, LookAtVector);						
			
			if(m_RotateAngleY != 0)
			{
				//방향에 따른 각도 회전 속도 일정유지를 위해 사용				
				float Rspeed = m_RotSpeed * Time.deltaTime / m_RotateAngleY;
				Rspeed = Mathf.Clamp(Rspeed, 0, 1);					
				
				if(Rspeed != 0){
					localTransform.localRotation *= Quaternion.LookRotation(Vector3.Slerp (basevector, LookAtVector, Rspeed));
				}else if(Rspeed == 1){
					localTransform.localRotation *= Quaternion.LookRotation(LookAtVector);							
				}
			}		
		}
	}//RotateNode

	//노말상태시 앞으로 보게 시킴
	private void RotateNormalBody()
	{
		Vector3 basevector = Vector3.forward;
		// World forward in local space gives the yaw offset to remove with the same per-frame
		// step.
		Vector3 LookAtVector = localTransform.InverseTransformDirection(Vector3.forward);
		
		LookAtVector.y = 0;				
		m_RotateAngleY = Vector3.Angle(basevector, LookAtVector);						
		
		if(m_RotateAngleY != 0)
		{
			//방향에 따른 각도 회전 속도 일정유지를 위해 사용				
			float Rspeed = m_RotSpeed * Time.deltaTime / m_RotateAngleY;
			Rspeed = Mathf.Clamp(Rspeed, 0, 1);					
			
			if(Rspeed != 0){
				localTransform.localRotation *= Quaternion.LookRotation(Vector3.Slerp (basevector, LookAtVector, Rspeed));
			}else if(Rspeed == 1){
				localTransform.localRotation *= Quaternion.LookRotation(LookAtVector);							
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
