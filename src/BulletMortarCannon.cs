/*
 * Flies a mortar shell along an arc from its spawn point to m_TargetPoint and deals falloff damage
 * in a sphere where it lands. SetProperty stores the target and damage data and calls InitBullet,
 * and Start calls InitBullet again from the spawn position; both read m_TowerTemplate. Each frame,
 * Update moves the shell by a step made of a straight horizontal part plus the change in a
 * parabolic height. After half the flight it checks whether the next step would drop below the
 * target's height; if so, the shell lands, calls BulletExplosion, returns to BulletStartPos and is
 * deactivated.
 */
using UnityEngine;
using System.Collections;

public class BulletMortarCannon : MonoBehaviour
{
    /// <summary>
    /// Curvature term of the height formula. With m_EndTime 2, InitBullet sets m_V0 to 8.
    /// </summary>
    protected float m_Gravity = 4f;
    protected float m_DistancePerTime = 2.4f;
    /// <summary>
    /// Scales the arc height. InitBullet makes it inversely proportional to distance, so longer
    /// shots get flatter arcs.
    /// </summary>
    protected float m_UpWeight = 1f;

    protected Transform tailEffect;

    protected Vector3 m_TargetPoint = new Vector3();
    protected ArrayList attacklist = new ArrayList();

    protected Vector3 m_NormalDir;    //목표로의 정규 방향 벡터.
    protected Vector3 m_DirectMoveDir;         //수평 방향의 정규 벡터 * 목표 거리
    protected Vector3 m_UpMoveDir;             //일반적인 방향벡터 * 중력 가속도
    protected Vector3 m_MoveDir;

    protected float m_EndTime;        //총 비행 시간
    protected float m_CurrenteTime;   //현재 비행 시간
    protected float m_MoveDistance;   //출발지로부터의 거리
    /// <summary>
    /// Height at the previous frame, used to turn the absolute height into a per-frame rise or
    /// fall.
    /// </summary>
    protected float m_PreHeight;
    protected float m_V0;
    protected float m_RotateTime;

    protected float m_AttackDamage;
    protected float m_ExplosionRadius;

    protected CTowerTemplate m_TowerTemplate;

    public GameObject TopEffect;

    UnitDamageFX DamageFX;
    TrailRenderer trail;

    GameObject BulletFX;
    GameObject TopFx;

    Transform MotarTransform;
    EffectSoundPlayer towerEffectSoundPlayer;

    Vector3 BulletStartPos;
    public Vector3 MoveDir {
        get { return m_MoveDir; }
    }//public Vector3 MoveDir {

    public void SetProperty(Vector3 targetPostion,
                                         float bulletDamage,
                                         float ExplosionRadius,
                                         ref UnitDamageFX damfx,
                                         CTowerTemplate towerTemplate)
    {
        m_TargetPoint = targetPostion;
        m_AttackDamage = bulletDamage;
        m_ExplosionRadius = ExplosionRadius;
        DamageFX = damfx;
        m_TowerTemplate = towerTemplate;
        if (BulletFX == null && DamageFX != null)
            BulletFX = DamageFX.PlayEffects(transform, -1, "1");
        InitBullet();
    }

    void Start()
    {
        MotarTransform = transform;
        BulletStartPos = transform.position;
        InitBullet();
        towerEffectSoundPlayer = GetComponentInChildren<EffectSoundPlayer>();

        tailEffect = transform.FindChild("fx_trail_line_moter_01");
        trail = tailEffect.GetComponent<TrailRenderer>();
    }

    void Update()
    {
        m_CurrenteTime += Time.deltaTime;
        // The horizontal step is this frame's share of the total flight time times the distance,
        // so the straight part covers m_MoveDistance in m_EndTime seconds. For example, with
        // distance 6, end time 2 and 0.02 s per frame, each step is 0.06 units.
        m_DirectMoveDir = m_NormalDir * (Time.deltaTime / m_EndTime * m_MoveDistance);

        float curH = 0f;
        // Height is (m_V0·t − g·t²)·m_UpWeight, which is zero at t = 0 and at t = m_V0/g and peaks
        // halfway between. With m_V0 8 and g 4 the peak comes at t = 1 with a raw height of 4; at
        // distance 9 the weight is 1, so the shell rises 4 units.
        m_UpMoveDir.y = curH = (m_V0 * m_CurrenteTime - m_Gravity * m_CurrenteTime * m_CurrenteTime) * m_UpWeight;
        // Subtracting the previous height leaves only this frame's vertical change.
        m_UpMoveDir.y = m_UpMoveDir.y - m_PreHeight;
        m_PreHeight = curH;

        m_MoveDir = m_UpMoveDir + m_DirectMoveDir;

        // The first half of the flight is the climb to the apex, during which the trail fades out.
        if (m_EndTime * 0.5f >= m_CurrenteTime)
        {
            // When the time left before the apex is shorter than the trail's length in seconds,
            // the trail's widths and time shrink by the frame time. The trail object is switched
            // off once its start width reaches zero.
            if( (m_EndTime * 0.5f - m_CurrenteTime) < trail.time ) {
                if(trail.startWidth > 0.0f) {
                    trail.startWidth -= Time.deltaTime;
                } else {
                    tailEffect.gameObject.active = false;
                }
                if(trail.endWidth > 0.0f) {
                    trail.endWidth -= Time.deltaTime;
                }
                if(trail.time > 0.0f) {
                    trail.time -= Time.deltaTime;
                }
            }

            MotarTransform.position += m_MoveDir;
            if (m_MoveDir != Vector3.zero)
                MotarTransform.forward = m_MoveDir;
        }//if (m_EndTime / 2 >= m_CurrenteTime) 
        else if (m_EndTime * 0.5f < m_CurrenteTime)
        {
            // While TopFx is null, model IDs 433 and 434 spawn the apex effect at the shell,
            // schedule its removal after one second and destroy the flying effect.
            if (TopFx == null)
            {
                if (m_TowerTemplate.m_ModelID == 433 || m_TowerTemplate.m_ModelID == 434)
                {
                    TopFx = Instantiate(TopEffect, transform.position, Quaternion.identity) as GameObject;
                    if (TopFx)
                        Destroy(TopFx, 1.0f);
                    Destroy(BulletFX);
                }//if (m_TowerTemplate.m_ModelID == 433 || m_TowerTemplate.m_ModelID == 434)
            }//if (TopFx == null)

            // The shell keeps descending while its position after the vertical step stays above
            // the target's height; otherwise it is placed on the target and explodes.
            if (m_TargetPoint.y < MotarTransform.position.y + m_UpMoveDir.y)
            {
                MotarTransform.position += m_MoveDir;
                if (m_MoveDir != Vector3.zero)
                    MotarTransform.forward = m_MoveDir;
            }//if (m_TargetPoint.y < MotarTransform.position.y + m_UpMoveDir.y) 
            else {
                PlayMortarCannonSoundEffect(m_TowerTemplate);
                MotarTransform.position = m_TargetPoint;
                BulletExplosion();
                if (DamageFX != null)
                    DamageFX.PlayEffect(MotarTransform, "b");
                // After exploding, the shell is moved back to its spawn position and deactivated
                // together with its children rather than destroyed.
                MotarTransform.position = BulletStartPos;
                Destroy(BulletFX);
                transform.gameObject.SetActiveRecursively(false);
            }
        }//else if (m_EndTime * 0.5f < m_CurrenteTime) 
    }//void Update() 

    protected void BulletExplosion() {
        // Only colliders on the UnitNavi layer are found.
        int unitMask = 1 << LayerMask.NameToLayer("UnitNavi");
        Collider[] colliders = Physics.OverlapSphere(MotarTransform.position, m_ExplosionRadius, unitMask);
        UnitBase unit;
        IDamageReceiver target = null;
        foreach (Collider c in colliders) {
            // Finds the UnitBase anywhere under the collider's root object.
            unit = c.transform.root.GetComponentInChildren<UnitBase>();
            if (unit != null) {
                if (!unit.IsUnitDie()) {
                    target = unit as IDamageReceiver;
                    if (target != null) {
                        DamageProperty dp = new DamageProperty();

                        // Damage falls off with squared distance: full at the centre and zero at
                        // the edge of the radius. With damage 100 and radius 2, a unit 1 unit away
                        // takes 100 × (1 − 1/4) = 75; zero or negative values are skipped.
                        float damage = m_AttackDamage * (1f - (MotarTransform.position - unit.transform.position).sqrMagnitude / (m_ExplosionRadius * m_ExplosionRadius));
                        if (damage > 0f) {
                            dp.SetDamageProperty(
                                damage,
                                m_TowerTemplate.m_ModelID,
                                unit.m_UnitTemplate.m_SizeType,
                                unit.m_UnitTemplate.m_Shild,
                                unit.m_UnitTemplate.m_ShellType
                            );
                            target.ApplyDamage(dp);
                        }//if (damage > 0)
                    }//if (target != null)
                }//if (!unit.IsUnitDie())
            }//if (unit != null)
        }//foreach (Collider c in colliders) 
    }//protected void BulletExplosion() 

    protected void PlayMortarCannonSoundEffect(CTowerTemplate towerTemplate)
    {
        // Logs a message instead when Start found no EffectSoundPlayer child.
        if (towerEffectSoundPlayer)
            towerEffectSoundPlayer.EffectSoundPlay(towerTemplate, EffectSoundPlayer.TOWER_STATE.EXPLOSION, false);
        else
            Debug.Log("NO EFFECT PLAYER");
    }//protected void PlayMortarCannonSoundEffect(CTowerTemplate towerTemplate)

    /// <summary>
    /// Resets the flight time and stored height and recomputes direction and distance from the
    /// current position, so the call in Start restarts the arc from the spawn point.
    /// </summary>
    protected void InitBullet() { 
        m_PreHeight = 0f;
        m_RotateTime = 0f;
        m_DistancePerTime = 2.4f;
        m_CurrenteTime = 0;

        m_NormalDir = m_TargetPoint - transform.position;
        m_NormalDir = Vector3.Normalize(m_NormalDir);
        m_MoveDistance = Vector3.Distance(m_TargetPoint, transform.position);

        // Model IDs 433 and 434 get half the height factor. At distance 9 the weight is 0.5
        // instead of 1, which gives a peak of 2 units rather than 4.
        if (m_TowerTemplate.m_ModelID == 433 || m_TowerTemplate.m_ModelID == 434)
            m_UpWeight = 4.5f / m_MoveDistance;
        else
            m_UpWeight = 9 / m_MoveDistance;

        // Flight time is fixed at 2 seconds whatever the distance. Setting m_V0 = g × m_EndTime
        // makes the height return to zero exactly at m_EndTime.
        m_EndTime = 2;
        m_V0 = m_Gravity * (m_EndTime);
    }//protected void InitBullet()
}//public class BulletMortarCannon : MonoBehaviour
