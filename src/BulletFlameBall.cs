/*
 * Throws a fireball along an arc to a target point, where it explodes with damage that falls off
 * with distance and leaves a burning area until the inferno time runs out. SetProperty must run
 * before Start, because InitBullet derives the flight time and the launch speed from the target
 * and the current position. While elapsed time is within the flight time, Update moves along the
 * arc. After that, if the ball is still above the target's height, Update snaps it to the target,
 * widens its sphere trigger to the blast radius and calls BulletExplosion. Later frames at exactly
 * the target's height call InfernoDamage. The trigger callbacks, the explosion and the inferno
 * ticks all share attacklist, and they check it before adding an id.
 */
using UnityEngine;
using System.Collections.Generic;

public class BulletFlameBall : MonoBehaviour
{
    protected Vector3 m_NormalDir;
    protected Vector3 m_DirectMoveDir;
    protected Vector3 m_UpMoveDir;
    protected Vector3 m_MoveDir;
	
    private Vector3 m_TargetPoint = new Vector3();
    protected float m_Gravity = 9.8f;
    /// <summary>
    /// Speed along the straight line from launch to target, which sets the flight time.
    /// </summary>
    protected float m_DistancePerTime = 2.5f;
    protected float m_EndTime;
    protected float m_CurrenteTime;
    protected float m_MoveDistance;
    protected float m_PreHeight;
    /// <summary>
    /// Initial vertical speed, chosen so that the arc's height offset returns to zero at m_EndTime.
    /// </summary>
    protected float m_V0;
    protected float m_RotateTime;
    private float m_ExplosionDamage;
    private float m_ExplosionRadius;
    private float m_InfernoDamage;
    /// <summary>
    /// Total time spent in the inferno phase, compared against infernoContinuousTime.
    /// </summary>
    private float infernoCurrentTime;
    /// <summary>
    /// Time since the last burn refresh; it is compared against infernoDamageTerm.
    /// </summary>
    private float infernoDamageTime;

    /// <summary>
    /// Default inferno duration in seconds; SetProperty overwrites it.
    /// </summary>
    private float infernoContinuousTime = 2.0f;
    private float infernoDamageTerm = 1f;
    List<int> attacklist = new List<int>();
    private UnitDamageFX DamageFX;
    private GameObject BulletFX;
    private CTowerTemplate m_TowerTemplate;
    private EffectSoundPlayer towerEffectSoundPlayer;
    private Transform BulletFrameTransform;

    public void SetProperty(Vector3 targetPoint, float bulletDamage, float ExplosionRadius, float infernoDamage, float infrnoTime, ref UnitDamageFX damfx, CTowerTemplate towerTemplate)
    {
        m_TargetPoint = targetPoint;
        m_ExplosionDamage = bulletDamage;
        m_ExplosionRadius = ExplosionRadius;
        m_InfernoDamage = infernoDamage;
        infernoContinuousTime = infrnoTime;
        DamageFX = damfx;
        m_TowerTemplate = towerTemplate;
    }


    void Start()
    {
        BulletFrameTransform = this.transform;
        InitBullet();
        if (DamageFX != null)
        {
            BulletFX = DamageFX.PlayEffects(transform, -1, "1");
        }
        // Taken from this object; Update moves the player's object onto the bullet every frame.
        towerEffectSoundPlayer = GetComponent<EffectSoundPlayer>();
    }

    void Update()
    {
        float deltaTime = Time.deltaTime;
        m_CurrenteTime += deltaTime;

        // Straight-line step for this frame: the frame's share of the flight time times the total
        // distance, so over m_EndTime the steps add up to m_MoveDistance.
        m_DirectMoveDir = m_NormalDir * (deltaTime / m_EndTime * m_MoveDistance);
        towerEffectSoundPlayer.gameObject.transform.position = BulletFrameTransform.position;


        if (m_CurrenteTime <= m_EndTime)
        {

            float currentHeight = 0f;
            // Height of the parabola at the current time; only its change from m_PreHeight is
            // added, so position accumulates the arc frame by frame.
            m_UpMoveDir.y = currentHeight = m_V0 * m_CurrenteTime - 0.5f * m_Gravity * m_CurrenteTime * m_CurrenteTime;

            m_UpMoveDir.y = m_UpMoveDir.y - m_PreHeight;
            m_PreHeight = currentHeight;
            m_MoveDir = m_UpMoveDir + m_DirectMoveDir;

            BulletFrameTransform.position += m_MoveDir;



        }
        else if (BulletFrameTransform.position.y > m_TargetPoint.y)
        {



            // Setting the position to exactly the target makes the equality branch true on later
            // frames, which starts the inferno.
            BulletFrameTransform.position = m_TargetPoint;
            SphereCollider collider = BulletFrameTransform.GetComponent<SphereCollider>();
            // With the trigger widened, units that walk into the blast area afterwards are caught
            // by OnTriggerEnter.
            collider.radius = m_ExplosionRadius;
            if (DamageFX != null)
            {
                DamageFX.PlayEffect(BulletFrameTransform, "b");
                DamageFX.DestroyBullet();
                DamageFX.DestroyEffect();
            }
			PlayFlameBallSoundEffect(m_TowerTemplate);
            Destroy(BulletFX);
            BulletExplosion();
        }
        else if (BulletFrameTransform.position.y == m_TargetPoint.y)
        {
            InfernoDamage(deltaTime);
        }
    }



    /// <summary>
    /// This also runs during flight, while the trigger still has its original radius. A new unit
    /// gets burn for the inferno time that remains, which is the full duration before the inferno
    /// begins.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        UnitWalking unit = other.GetComponent<UnitWalking>();
        if (unit != null)
        {
            if (!attacklist.Contains(unit.id))
            {
                attacklist.Add(unit.id);
                unit.SetSecondState(UnitBase.SECOND_STATE.BURN, m_InfernoDamage, infernoContinuousTime - infernoCurrentTime);
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        UnitWalking unit = other.GetComponent<UnitWalking>();
        if (unit != null)
        {

            attacklist.Remove(unit.id);
            unit.ClearSecondState(UnitBase.SECOND_STATE.BURN);
            if (null != DamageFX)
            {
                DamageFX.DestroyEffect();

            }
        }
    }
    protected void BulletExplosion()
    {
        UnitBase unit;

        LayerMask mask = 1 << LayerMask.NameToLayer("UnitNavi");
        Collider[] cols = Physics.OverlapSphere(BulletFrameTransform.position, m_ExplosionRadius, mask);

        IDamageReceiver unitReceiver = null;
        foreach (Collider col in cols)
        {
            // Looks on the collider's own transform, not its root.
            unit = col.transform.GetComponent<UnitWalking>();
            if (unit != null && !unit.IsUnitDie())
            {
                unitReceiver = unit as IDamageReceiver;
                if (unitReceiver != null)
                {
                    DamageProperty dp = new DamageProperty();
                    //폭발반경 내에 있는 크리웹까지의 거리를 계산해서 중심부로 갈 수록 데미지가 들어가도록 
                    float damage = m_ExplosionDamage * (1 - ((BulletFrameTransform.position - col.transform.position).sqrMagnitude / (m_ExplosionRadius * m_ExplosionRadius)));
                    if (damage > 0)
                    {
                        dp.SetDamageProperty(damage, m_TowerTemplate.m_ModelID, unit.m_UnitTemplate.m_SizeType, unit.m_UnitTemplate.m_Shild, unit.m_UnitTemplate.m_ShellType);
                        unitReceiver.ApplyDamage(dp);
                    }
                    Destroy(BulletFX);
                }
                // Units already listed by OnTriggerEnter are not given burn a second time.
                if (!attacklist.Contains(unit.id))
                {
                    unit.SetSecondState(UnitBase.SECOND_STATE.BURN, m_InfernoDamage, infernoContinuousTime);
                    attacklist.Add(unit.id);
                }
            }
        }
    }
    protected void InfernoDamage(float deltaTime)
    {
        UnitBase unit;
        UnitPool Pool = UnitPool.GetInstance;
        infernoCurrentTime += deltaTime;
        infernoDamageTime += deltaTime;
        if (infernoCurrentTime <= infernoContinuousTime)
        {
            // Refreshes burn on each listed unit once per infernoDamageTerm, each time with the
            // time that remains; with a term of 1 and a duration of 2, this happens at about 1 s
            // and about 2 s.
            if (infernoDamageTerm <= infernoDamageTime)
            {
                foreach (int id in attacklist)
                {
                    unit = Pool[id];
                    if (unit != null && !unit.IsUnitDie())
                    {
                        unit.SetSecondState(UnitBase.SECOND_STATE.BURN, m_InfernoDamage, infernoContinuousTime - infernoCurrentTime);
                    }
                }
                // Subtracting instead of resetting carries any extra frame time into the next
                // interval.
                infernoDamageTime -= infernoDamageTerm;
            }
        }
        else
        {
            // Once the duration has passed, burn is cleared from the living units and the
            // fireball, its effect and its sound object are destroyed.
            foreach (int id in attacklist)
            {
                unit = Pool[id];
                if (unit != null && !unit.IsUnitDie())
                {
                    unit.ClearSecondState(UnitBase.SECOND_STATE.BURN);
                }

            }
            Destroy(gameObject);
            Destroy(BulletFX);
            if (towerEffectSoundPlayer != null)
            {
                towerEffectSoundPlayer.waitDestroy();
                Destroy(towerEffectSoundPlayer.gameObject);
                Destroy(towerEffectSoundPlayer);
            }
        }
    }

    protected void InitBullet()
    {
        // Direction and distance are measured from the current position, so the bullet must
        // already sit at its launch point.
        m_NormalDir = m_TargetPoint - BulletFrameTransform.position;
        m_NormalDir = Vector3.Normalize(m_NormalDir);
        m_MoveDistance = Vector3.Distance(m_TargetPoint, BulletFrameTransform.position);
        m_EndTime = m_MoveDistance / m_DistancePerTime;
        // From v0*T - 0.5*g*T^2 = 0. For a distance of 10, T = 4 s and v0 = 19.6, so the peak at t
        // = 2 is 39.2 - 19.6 = 19.6 units above the straight line.
        m_V0 = 0.5f * m_Gravity * m_EndTime;

    }
	protected void PlayFlameBallSoundEffect(CTowerTemplate towerTemplate)
	{
		towerEffectSoundPlayer.EffectSoundPlay(towerTemplate, EffectSoundPlayer.TOWER_STATE.EXPLOSION, false);
	}

}
