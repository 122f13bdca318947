/*
 * Homing missile that chases a unit looked up by id in UnitPool each frame, speeding up until it
 * comes within 0.2 units of the unit's center or touches any unit. SetProperty stores the target,
 * the damage, the effect source and the start position, and then calls Start to cache the
 * transform and the return position. Both on a hit and when the target has left the pool, the
 * missile deactivates its hierarchy and moves back to the start position instead of being
 * destroyed.
 */
using UnityEngine;

public class BulletMissile : MonoBehaviour 
{

	private UnitDamageFX DamageFX;
    /// <summary>
    /// Base speed in units per second, multiplied by accelerate.
    /// </summary>
    private float speed = 4.0f;
	/// <summary>
	/// Grows by 0.01 times GameSpeed each frame while it is at most 2, so it can end slightly above
	/// 2; at GameSpeed 1 this takes about 100 frames.
	/// </summary>
	private float accelerate = 1.0f;
	private GameObject fxObject;
	private int _targetUnitID;
	private float _attackDamage;
    private Transform _transtorm;
	//효과음 플레이
	private EffectSoundPlayer towerEffectSoundPlayer;
	private Vector3 BulletStartPos;

	public void SetProperty(int unitID, float bulletDamage, ref UnitDamageFX damFX, Vector3 startpos)
	{
		_targetUnitID = unitID;  
		_attackDamage = bulletDamage;
		DamageFX = damFX;
		transform.position = startpos;
        if (fxObject == null && null != DamageFX)
        {
            fxObject = DamageFX.PlayEffects(transform, -1, "1");
        }
		towerEffectSoundPlayer =  this.GetComponentInChildren<EffectSoundPlayer>();

		// Caches the transform and records startpos as the position to return to.
		Start();
	}

	void Start()
	{
		_transtorm = this.transform;
		BulletStartPos = this.transform.position;
	}

	// Update is called once per frame
	void Update()
	{
		Move(Time.deltaTime);
	}


	void OnTriggerEnter(Collider other)
	{
		UnitBase unit = other.GetComponent<UnitBase>();
		if (unit != null)
		{
			// Whatever unit is touched becomes the target, so Explosion damages that unit rather
			// than the one that was chased.
			this._targetUnitID = unit.id;
			if (!unit.IsUnitDie())
			{
				Explosion();
			}
		}
    }


    void Move(float deltaTime)
    {
        UnitPool Pool = UnitPool.GetInstance;
        UnitBase _target = Pool[_targetUnitID];

        if( _target != null )
        {
			//Vector3.SqrMagnitude(a)는 Vector3.Magnitude(a)*Vector3.Magnitude(a)와 같은값을 빠르게 연산하도록 최적화 시킴
			//거리는 제곱해서 값을 줄인상태로 비교하는것을 추천

			Vector3 targetDir = _target.getCenterWeight() - _transtorm.position;
	        
            targetDir.Normalize();
	        _transtorm.forward = targetDir;

	        if( accelerate <= 2.0f )
	        {
				accelerate +=  0.01f*GameContext.GetInstance.gameData.GameSpeed ;
			}
	        
	        targetDir = targetDir*deltaTime*speed*accelerate;
	        _transtorm.position += targetDir;

			if( Vector3.SqrMagnitude(_transtorm.position - _target.getCenterWeight()) <= 0.2f * 0.2f )		//0.2*0.2-> 유닛 포지션이 유닛 중앙에있으므로 유닛의 반지름만큼 0.2를 양쪽에 추가함
			{
				Explosion();
			}
	    }
        else
        {
            // The target is gone, so the missile plays an effect and resets without dealing
            // damage.
            if (DamageFX != null)
            {
                DamageFX.PlayEffect(transform, "-1");
            }
            Destroy(fxObject);
            transform.gameObject.SetActiveRecursively(false);
            transform.position = BulletStartPos;

        }
    }

    void Explosion()
    {
        UnitPool Pool = UnitPool.GetInstance;
        UnitBase unit = Pool[_targetUnitID];
		if( unit != null && !unit.IsUnitDie() )
		{
			IDamageReceiver unitReceiver = unit as IDamageReceiver;
			if( unitReceiver != null )
			{
				DamageProperty dp = new DamageProperty();
				dp.SetDamageProperty(_attackDamage, 511, unit.m_UnitTemplate.m_SizeType , unit.m_UnitTemplate.m_Shild, unit.m_UnitTemplate.m_ShellType);
					  unitReceiver.ApplyDamage(dp);
				if( DamageFX != null )
				{
					DamageFX.PlayEffect(unit.id);
				}
			}
		}
        // The boom sound plays only when a child sound player was found in SetProperty.
        if (towerEffectSoundPlayer)
        {
            towerEffectSoundPlayer.Play("SE_MISSILE_BOOM", "TowerSE", false);
        }
		if( towerEffectSoundPlayer != null )
		{
			towerEffectSoundPlayer.waitDestroy();
		}
		Destroy( fxObject );
		// Resets the missile in the same way as the lost-target path in Move.
		transform.gameObject.SetActiveRecursively( false );
		transform.position = BulletStartPos;

	}

        
        
	void DestroyEffect()
	{
		fxObject.transform.parent = null;
		ParticleEmitter[] emitter = fxObject.GetComponentsInChildren<ParticleEmitter>();
		foreach( ParticleEmitter emit in emitter)
		{
			if( emit != null )
			{
				emit.emit = false;
			}

            
		}
       Destroy( fxObject,3f );

	}

}
