/*
 * Moves a mortar-style projectile in two phases toward a unit taken from UnitPool: first a rising
 * ballistic arc, then a homing flight that speeds up and turns toward the unit's current center
 * point. SetProperty stores the target, damage and start position and calls Init, which reads the
 * target and works out the arc timing. Start calls Init again and hides the trail and fire effects
 * until the homing phase. Update advances a scaled clock each frame. On reaching the target it
 * calls BulletExplosion to apply damage and play effects, then deactivates the object. If the
 * target is lost, it returns the bullet to its start position and deactivates it.
 */
using UnityEngine;


public class BulletMortarLead : MonoBehaviour
{
	private Transform tailEffect;
	private ParticleEmitter fire;
	private Animation _GuideCannonAnimation;
	private float m_MoveDistance = 3.0f; // 이동 거리

	private Vector3 m_FrontDirection;
	private Vector3 m_UpDirection;
	private Vector3 m_MoveDirection;

	/// <summary>
	/// m_Gravity and m_DistancePerTime shape the arc; Init assigns these same values again, so
	/// changing them here alone has no effect.
	/// </summary>
	private float m_Gravity = 2.45f; // 중력가속도
	private float m_DistancePerTime = 1.0f; // 시간 당 이동거리
	private float m_EndTime;
	private float m_CurrenteTime;
	/// <summary>
	/// m_V0 is the initial vertical speed. m_PreHeight keeps last frame's arc height, so Update
	/// moves by the height difference instead of setting an absolute height.
	/// </summary>
	private float m_V0;
	private float m_PreHeight;

	/// <summary>
	/// Update compares this value squared with the squared distance, so 0.2 means a hit within 0.04
	/// squared units.
	/// </summary>
	private float bombDiatance = 0.2f; // 폭발 거리
	private float m_Accelerate = 3;

	private float m_AttackDamage;

	private Vector3 BulletStartPos;

	private int m_TargetUnitID;
	private int m_TowerID;
	private Vector3 m_TargetPoint = new Vector3();
	private UnitDamageFX DamageFX;
	
	private GameObject BulletFX;

	
	EffectSoundPlayer towerEffectSoundPlayer;

	private Transform MotarLeadTransform;
	

	public void SetProperty(int towerid, int unitID, float bulletDamage, ref UnitDamageFX damfx, Vector3 StartPos)
	{
		m_TowerID = towerid;
		m_TargetUnitID = unitID;
		m_AttackDamage = bulletDamage;
		DamageFX = damfx;
		transform.position = StartPos;
		Init();
	}

	// Use this for initialization

	void Start()
	{
		Init();
		
		Transform fireTransform = transform.FindChild("fx_cannon_02_fire_cir");
		fire = fireTransform.GetComponent<ParticleEmitter>();
		
		tailEffect = transform.FindChild("fx_trail_line_Guided");
		if(tailEffect && tailEffect.gameObject.active == true)
		{
			tailEffect.gameObject.active = false;
		}
		
		if(fire && fire.particleEmitter.emit == true)
		{
			fire.particleEmitter.emit = false;
		}

		towerEffectSoundPlayer = GetComponentInChildren<EffectSoundPlayer>();
	}

	/// <summary>
	/// Resets all flight state so the bullet can fly again after SetActiveRecursively(false). It
	/// caches the transform before PlayGuideCannonAnimation reads MotarLeadTransform.
	/// </summary>
	void Init()
	{
		MotarLeadTransform = transform;
		BulletStartPos = transform.position;
		m_CurrenteTime = 0.0f;
		m_PreHeight = 0.0f;
		m_V0 = 0.0f;
		m_EndTime = 0.0f;
		m_MoveDistance = 3.0f; // 이동 거리
		m_Gravity = 2.45f; // 중력가속도
		m_DistancePerTime = 1.0f; // 시간 당 이동거리
		bombDiatance = 0.2f; // 폭발 거리
		m_Accelerate = 3;

		// If the unit is missing, m_EndTime stays 0, so Update skips the arc and goes straight to
		// homing, where the missing target deactivates the bullet.
		UnitPool unitPool = UnitPool.GetInstance;
		UnitBase unit = unitPool[m_TargetUnitID];
		if(unit != null)
		{
			m_TargetPoint = unit.getCenterWeight();	// 타겟 위치
			
			m_FrontDirection = m_TargetPoint - transform.position; // 앞쪽으로 가는 방향
			// Setting y to 0 keeps forward motion horizontal; only the arc supplies vertical
			// motion.
			m_FrontDirection.y = 0.0f;
			m_FrontDirection.Normalize();
			
			// With the defaults, m_EndTime = 3 / 1 = 3 and m_V0 = 0.5 * 2.45 * 3 = 3.675. The
			// height V0*t - g*t²/2 then peaks at t = V0/g = 1.5, which is exactly m_EndTime / 2.
			m_EndTime = m_MoveDistance / m_DistancePerTime;
			m_V0 = 0.5f * m_Gravity * m_EndTime;
			PlayGuideCannonAnimation("ani0");
		}
	}

	// Update is called once per frame
	void Update()
	{
		// The clock runs at 1.5 times real time, so with the defaults the arc phase (clock below
		// 1.5) lasts about one real second.
		m_CurrenteTime += (Time.deltaTime * 1.5f); 
		
		if(m_CurrenteTime < m_EndTime / 2)
		{ // 날라가는 과정

			// The forward step is Time.deltaTime * (3 / 3) and is not scaled by 1.5, so the bullet
			// travels about one unit horizontally during the rising half.
			Vector3 moveForward = m_FrontDirection * (Time.deltaTime / m_EndTime * m_MoveDistance);
			
			// 포물선
			float nowHeight;
			// At the apex the height is 3.675*1.5 - 1.225*2.25, about 2.76. The difference from
			// m_PreHeight becomes this frame's vertical step.
			nowHeight = m_UpDirection.y = m_V0 * m_CurrenteTime - 0.5f * m_Gravity * m_CurrenteTime * m_CurrenteTime;
			m_UpDirection.y = m_UpDirection.y - m_PreHeight;
			m_PreHeight = nowHeight;
			
			m_MoveDirection = m_UpDirection + moveForward;
			
			MotarLeadTransform.position += m_MoveDirection;
		}
		else
		{ // 유도가 되는 과정
			// The trail and fire, switched off in Start, come on once the homing phase begins.
			if(tailEffect && tailEffect.gameObject.active == false)
				tailEffect.gameObject.active = true;

			if(fire && fire.particleEmitter.emit == false)
				fire.particleEmitter.Emit();

			if (m_TargetUnitID != 0)
			{
				UnitPool unitPool = UnitPool.GetInstance;
				UnitBase unit = unitPool[m_TargetUnitID];
				if(unit != null)
				{
					m_TargetPoint = unit.getCenterWeight();
					
					// 타겟 방향 벡터 표시
					m_MoveDirection = m_TargetPoint - MotarLeadTransform.position;
					m_MoveDirection.Normalize();
					
					Vector3 frontDirection = MotarLeadTransform.forward;
					
					float angleTable = Vector3.Angle(frontDirection, m_MoveDirection);
					
					//거리 비교용 타겟과 로켓의 거리 
					float distance = Vector3.SqrMagnitude( MotarLeadTransform.position - m_TargetPoint );
					
					// The bullet detonates within bombDiatance, or when the target lies 90 degrees
					// or more off the nose, meaning it has flown past. Position snaps to the
					// target first so the effects play there.
					if((distance <= bombDiatance * bombDiatance) || (angleTable >= 90))
					{ // 폭발
						MotarLeadTransform.position = m_TargetPoint;
						
						BulletExplosion();
						
						if(null != DamageFX)
							DamageFX.DestroyBullet();
						 
						Destroy(BulletFX); 
						transform.gameObject.SetActiveRecursively(false);
					}
					else
					{ // 폭발 아님
						m_Accelerate = m_Accelerate + 0.45f;
						
						// m_Accelerate grows by 0.45 every homing frame whatever the frame time,
						// so the speed multiplier depends on frame count.
						MotarLeadTransform.position += m_MoveDirection * Time.deltaTime * m_Accelerate;
						
						if (angleTable > 5)
						{
							// The turn fraction shrinks as the angle grows. At 60 degrees and
							// deltaTime 0.02 it is 120*0.02/60 = 0.04; the clamp keeps the Lerp
							// factor within 0 to 1.
							float maxRot = 120.0f * Time.deltaTime / angleTable;
							maxRot = Mathf.Clamp(maxRot, 0, 1);

							Quaternion frontRot = Quaternion.LookRotation(frontDirection);
							Quaternion moveRot = Quaternion.LookRotation(m_MoveDirection);
							Quaternion rotResult = Quaternion.Lerp(frontRot, moveRot, maxRot);
							
							// Adds an extra horizontal push toward the target while turning.
							Vector3 yUpVector = m_MoveDirection;
							yUpVector.y = 0;
							MotarLeadTransform.position = MotarLeadTransform.position + (yUpVector * Time.deltaTime);
							MotarLeadTransform.forward = frontDirection + (rotResult * Vector3.forward);
						}
					}
				}
				else
				{//유닛이 죽음
					// Clearing the ID sends any later Update into the no-target branch.
					m_TargetUnitID = 0;
					transform.position = BulletStartPos;
					
					Destroy(BulletFX); 
					transform.gameObject.SetActiveRecursively(false);
				}
			}
			else
			{//유닛이 죽음
				transform.position = BulletStartPos;
				
				Destroy(BulletFX); 
				transform.gameObject.SetActiveRecursively(false);
			}
		}
		
		// 로켓 헤드 방향 고정 
		if (m_MoveDirection.Equals(Vector3.zero) == false)
		{
			// When m_MoveDirection is nonzero, this sets the nose along it and replaces the
			// forward set during turning in the same frame.
			MotarLeadTransform.forward = m_MoveDirection;
		}
	}

	float Accelerate
	{
		get { return m_Accelerate; }
		set { if ((Time.deltaTime * value) <= bombDiatance) m_Accelerate = value; }
	}

	/// <summary>
	/// Damage goes only to a living unit that implements IDamageReceiver, using size, shield and
	/// shell type from its template. The hit effect and explosion sound play afterwards.
	/// </summary>
	void BulletExplosion()
	{
		if (m_TargetUnitID == 0)
		{
			Destroy(BulletFX);
			return;
		}

		UnitPool unitPool = UnitPool.GetInstance;
		UnitBase unit = unitPool[m_TargetUnitID];
		if(unit != null && !unit.IsUnitDie())
		{
			IDamageReceiver unitcon = unit as IDamageReceiver;
			if (null != unitcon)
			{
				DamageProperty damageProperty = new DamageProperty();
				damageProperty.SetDamageProperty(
					m_AttackDamage,
					m_TowerID,
					unit.m_UnitTemplate.m_SizeType,
					unit.m_UnitTemplate.m_Shild,
					unit.m_UnitTemplate.m_ShellType);
				unitcon.ApplyDamage(damageProperty);
			}
		}

		if (null != DamageFX)
		{
			DamageFX.PlayEffect(unit.id);
		}

		if (towerEffectSoundPlayer)
		{
			towerEffectSoundPlayer.Play("SE_MISSILE_BOOM", "TowerSE", false);
		}
		if (null != towerEffectSoundPlayer)
		{
			towerEffectSoundPlayer.waitDestroy();
		}
		
		Destroy(BulletFX);
	}
	// ===============================================================

	protected void PlayGuideCannonAnimation(string aniname)
	{
		// Depends on MotarLeadTransform having been set by Init.
		_GuideCannonAnimation = MotarLeadTransform.animation;
		_GuideCannonAnimation.clip = _GuideCannonAnimation.GetClip(aniname);
		_GuideCannonAnimation.Play();
	}
	// ===============================================================
}
