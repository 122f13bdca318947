/*
 * Flies a mortar shell on an arc toward m_TargetPoint, splits it after the apex into small bullets
 * that fall on random points around the target, and deals falloff damage where the main shell
 * lands. Start runs InitBullet, then overrides m_EndTime, m_V0 and m_UpWeight with fixed or
 * distance-based values, hides the small bullets and creates a SmallBulletInfo for each. Every
 * frame, Update runs CalculateMoveDir and then m_BulletExecutionFunc, which runs
 * SetupTheSmallBullets once and CalulateSmallBulletRoute on later frames. When the shell's next
 * step would fall below the target's height, BulletExplosion applies damage and destroys the
 * object.
 */
using UnityEngine;
using System.Collections;

public class BulletMortarChild : MonoBehaviour
{
    protected float m_AttackDamage;
    protected float m_ExplosionRadius;
    protected CTowerTemplate m_TowerTemplate;

    protected float m_Gravity = 4f;
    protected float m_DistancePerTime = 2.4f;
    protected float m_UpWeight = 1f;

    protected float m_FlyingTime;
    protected float m_FlyingDistancePerTime;

    protected Vector3 m_StartPosition;
    protected Vector3 m_TargetPoint = new Vector3();
    protected ArrayList attacklist = new ArrayList();

    protected Vector3 m_NormalDir;    //목표로의 정규 방향 벡터.
    protected Vector3 m_DirectMoveDir;         //수평 방향의 정규 벡터 * 목표 거리
    protected Vector3 m_UpMoveDir;             //일반적인 방향벡터 * 중력 가속도
    protected Vector3 m_MoveDir;

    protected float m_EndTime;        //총 비행 시간
    protected float m_CurrenteTime;   //현재 비행 시간
    protected float m_MoveDistance;   //출발지로부터의 거리
    protected float m_PreHeight;
    protected float m_V0;
    protected float m_RotateTime;

    private Transform BulletMotarTransform;

    /// <summary>
    /// The main shell model. Its position is the launch point for every small bullet, and it is
    /// hidden when the apex effect spawns.
    /// </summary>
    public GameObject m_DefaultBullet;
    /// <summary>
    /// Small bullet objects assigned in the inspector; index i pairs with m_SmallBulletControls[i].
    /// </summary>
    public GameObject[] m_SmallBullets;
    /// <summary>
    /// One controller per small bullet, created in InitSmallBullets only when the array is not
    /// empty.
    /// </summary>
    protected SmallBulletInfo[] m_SmallBulletControls;

    protected delegate void BulletExecution();
    /// <summary>
    /// Stays null until the shell passes the apex while still above the target's height. It then
    /// holds SetupTheSmallBullets, which replaces itself with CalulateSmallBulletRoute.
    /// </summary>
    private BulletExecution m_BulletExecutionFunc;

    public GameObject StartEffect;
    public GameObject TopEffect;
    public GameObject ExplosionEffect;

    private UnitDamageFX DamageFX;
    GameObject BulletFX;
    EffectSoundPlayer towerEffectSoundPlayer;

    /// <summary>
    /// Moves one small bullet along a closed-form fall from the apex to a random landing point.
    /// </summary>
    [System.Serializable]
    public class SmallBulletInfo
    { 
        Vector3 m_TargetPoint;
        Vector3 m_LookDir;
        Vector3 m_StartPoint;

        /// <summary>
        /// Downward acceleration chosen so the fall from the start height reaches the landing
        /// height exactly at endTime.
        /// </summary>
        float m_Gravity;

        float m_ExplodeOffset;

        /// <summary>
        /// Horizontal speed that covers the flat distance to the landing point in endTime.
        /// </summary>
        float m_DistaceToMovePerSec;

        Transform m_BulletTransform;

        public void Init(Vector3 Current, Vector3 Target, float radius, float endTime, GameObject bulletInstance)
        {
            SetTargetPointInRandom(bulletInstance, radius, Target);
            SetExplodeTime(endTime);
            m_BulletTransform = bulletInstance.transform;
            m_StartPoint = Current;
            m_LookDir = Vector3.zero;
            // From y = start − ½·g·t², reaching the landing height at t = endTime needs g = 2 ×
            // drop / endTime². For example, start height 5, landing height 1 and endTime 1 give g
            // = 8, so at t = 0.5 the bullet is at height 4.
            m_Gravity = (Current.y - m_TargetPoint.y) * 2 / (endTime * endTime);

            Vector2 xzCurrentPos = new Vector2(Current.x, Current.z);
            Vector2 xzTargetPoint = new Vector2(m_TargetPoint.x, m_TargetPoint.z);
            Vector2 xzSubCurrToTarget = xzCurrentPos - xzTargetPoint;
            // A flat unit direction from the start toward the landing point; the 2D vector's y
            // component holds world z.
            m_LookDir.x = -xzSubCurrToTarget.normalized.x;
            m_LookDir.z = -xzSubCurrToTarget.normalized.y;

            m_DistaceToMovePerSec = xzSubCurrToTarget.magnitude / endTime;
        }//public void Init(Vector3 Current, Vector3 Target)

        public void SetExplodeTime(float time)
        {
        }//public void SetExplodeTime(float time)

        public void SetTargetPointInRandom(GameObject instance, float radius, Vector3 target)
        {
            m_TargetPoint = target;
            // x and z are offset independently by up to radius, so landing points fill a square 2
            // × radius wide around the target. The height stays the target's height.
            m_TargetPoint.x += Random.Range(-radius, radius);
            m_TargetPoint.z += Random.Range(-radius, radius);
        }//public void SetTargetPointInRandom(float radius, Vector3 target)

        public bool Move(float time, Vector3 bulletforward) {
            // The position is computed from the start point and the total elapsed time rather than
            // by stepping, so frame-time changes do not build up error. At time = endTime it
            // equals the landing point.
            Vector3 movedpos = m_StartPoint 
                                    - Vector3.up * 0.5f * m_Gravity * time * time 
                                    + m_LookDir * m_DistaceToMovePerSec * time;

            // All small bullets face the direction passed in, which the caller gives as the main
            // shell's movement.
            m_BulletTransform.forward = bulletforward;
            m_BulletTransform.transform.position = movedpos;
            // Reports true once the bullet is less than 0.3 above its landing height.
            if (m_BulletTransform.transform.position.y < m_TargetPoint.y + 0.3f)
                return true;
            return false;
        }//public bool Move(float time)
    }//public class SmallBulletInfo

    // public method
    public Vector3 MoveDir
    {
        get { return m_MoveDir; }
    }//public Vector3 MoveDir

    /// <summary>
    /// Start reads m_TargetPoint, so this has to be called before Start runs.
    /// </summary>
    public void SetProperty(
                                         Vector3 targetPostion,
                                         float bulletDamage,
                                         float ExplosionRadius,
                                         ref UnitDamageFX damfx,
                                         CTowerTemplate towerTemplate)
    {
        m_TargetPoint = targetPostion;
        m_AttackDamage = bulletDamage;
        m_ExplosionRadius = ExplosionRadius;
        m_TowerTemplate = towerTemplate;
    }//public void SetProperty

    void Start()
    {
        BulletMotarTransform = transform;
        // The m_EndTime and m_V0 values set by InitBullet are replaced further down in Start.
        InitBullet();
        InitSmallBullets();

        // Spawns the start effect at its prefab's own position and removes it after half a second.
        GameObject StartFX = Instantiate(StartEffect) as GameObject;
        if (StartFX)
            Destroy(StartFX, 0.5f);
        towerEffectSoundPlayer = GetComponentInChildren<EffectSoundPlayer>();

        //for normalize
        {
            m_NormalDir = m_TargetPoint - BulletMotarTransform.position;
            m_NormalDir = Vector3.Normalize(m_NormalDir);

            m_MoveDistance = Vector3.Distance(m_TargetPoint, BulletMotarTransform.position);
        }

        // The height factor is inversely proportional to distance. At distance 10 it is 0.5, so
        // with m_V0 8 and g 4 the apex at t = 1 lies 4 × 0.5 = 2 units above the straight path.
        m_UpWeight = 5f / m_MoveDistance;

        // Fixed 2-second flight; setting m_V0 = g × m_EndTime makes the added height return to
        // zero at t = 2.
        m_EndTime = 2;
        m_V0 = m_Gravity * (m_EndTime);
    }//void Start()

    void Update()
    {
        // Moving first means an execution function assigned inside CalculateMoveDir runs in the
        // same frame.
        CalculateMoveDir();
        if (m_BulletExecutionFunc != null) {
            m_BulletExecutionFunc();
        }//if (m_BulletExecutionFunc != null)
    }//void Update()

    protected void CalculateMoveDir()
    {
        m_CurrenteTime += Time.deltaTime;
        // The same step scheme as the single shell: this frame's share of m_EndTime times the
        // total distance.
        m_DirectMoveDir = m_NormalDir * (Time.deltaTime / m_EndTime * m_MoveDistance);

        float currentHeight = 0f;
        m_UpMoveDir.y = currentHeight = (m_V0 * m_CurrenteTime - m_Gravity * m_CurrenteTime * m_CurrenteTime) * m_UpWeight;
        m_UpMoveDir.y = m_UpMoveDir.y - m_PreHeight;
        m_PreHeight = currentHeight;

        m_MoveDir = m_UpMoveDir + m_DirectMoveDir;

        // With m_EndTime 2, the climb ends at t = 1.
        if (m_EndTime / 2 >= m_CurrenteTime)     //로컬 타겟 포인트에 도달할때까지.
        {
            BulletMotarTransform.position += m_MoveDir;
            if (m_MoveDir != Vector3.zero)
                BulletMotarTransform.forward = m_MoveDir;    //z축을 기준.

        }//if (m_EndTime / 2 >= m_CurrenteTime) 
        else if(m_TargetPoint.y < BulletMotarTransform.position.y + m_UpMoveDir.y) {
            // Past the apex and still above the target's height, the split is scheduled only on
            // the first such frame.
            if (m_BulletExecutionFunc == null) {
                m_BulletExecutionFunc = new BulletExecution(SetupTheSmallBullets);
            }//if (m_BulletExecutionFunc == null)

            BulletMotarTransform.position += m_MoveDir;
            if (m_MoveDir != Vector3.zero) 
                BulletMotarTransform.forward = m_MoveDir;    //z축을 기준.
        }
        else
        {
                // BulletExplosion schedules the object's destruction, so this branch runs only
                // once. The effect and BulletFX cleanup after it still run in this frame.
                BulletMotarTransform.position = m_TargetPoint;
                BulletExplosion();
                if (DamageFX != null)
                    DamageFX.PlayEffect(BulletMotarTransform, "b");
                Destroy(BulletFX);
        }//else
    }//protected void CalculateMoveDir()

    protected void SetupTheSmallBullets() {
        // The apex effect spawns only while the main model is active, and the model is hidden only
        // if the effect was created.
        if (m_DefaultBullet.active)
        {
            GameObject topFX = Instantiate(TopEffect, m_DefaultBullet.transform.position, Quaternion.identity) as GameObject;
            if (topFX)
            {
                Destroy(topFX, 1.0f);
                m_DefaultBullet.SetActiveRecursively(false);
                topFX = null;
            }//if (topFX)
        }
        //Instance bullets
        foreach (GameObject childrenBullet in m_SmallBullets)
        {
            // Shows each small bullet, with its children, at the apex.
            childrenBullet.SetActiveRecursively(true);
        }//foreach (GameObject childrenBullet in m_SmallBullets)
        //Init bullet controls + calculate the explode timing.
        float arrayCount = m_SmallBullets.Length;
        float totalSplitTime = m_EndTime * 0.5f * 0.4f * m_UpWeight;
        float timeOffset = totalSplitTime/ arrayCount;
        // Each controller starts from the main model's position, aims at a random point within
        // m_ExplosionRadius of the target and lands after half of m_EndTime.
        for (int i = 0; i < m_SmallBulletControls.Length; ++i) {
            if (m_SmallBullets[i] && m_SmallBulletControls[i] != null)
            {
                //Init
                m_SmallBulletControls[i].Init(
                    m_DefaultBullet.transform.position,
                    m_TargetPoint,
                    m_ExplosionRadius,
                    m_EndTime * 0.5f,                   //Choose the TargetPoints.
                    m_SmallBullets[i]
                );
                //set timing
                m_SmallBulletControls[i].SetExplodeTime((m_EndTime * 0.5f * 0.6f) + (timeOffset * i));
            }//if (m_SmallBullets[i] && m_SmallBulletControls)
        }//for (int i = 0; i < m_SmallBulletControls.Length; ++i)

        // Because it replaces itself, setup runs once and later frames only move the small
        // bullets.
        m_BulletExecutionFunc = new BulletExecution(CalulateSmallBulletRoute);
    }//protected void SetupTheSmallBullets()

    protected void CalulateSmallBulletRoute() {
        // Small bullets fly until m_CurrenteTime passes m_EndTime. The time passed to Move is the
        // time since the apex, which runs from 0 to 1 when m_EndTime is 2.
        if (m_CurrenteTime <= m_EndTime) {
            for (int i = 0; i < m_SmallBulletControls.Length; ++i) {
                // Frames where the shell's step is zero are skipped, because that step is used as
                // the bullets' forward direction.
                if (m_SmallBullets[i] && m_SmallBullets[i].active && m_SmallBulletControls[i] != null && m_MoveDir != Vector3.zero)
                    m_SmallBulletControls[i].Move(m_CurrenteTime - m_EndTime * 0.5f, m_MoveDir);
            }
            return;
        } else {
            // Each still-active small bullet leaves a 1.5-second explosion effect and is hidden.
            // Small bullets only produce effects; damage comes only from BulletExplosion.
            foreach (GameObject smallBullet in m_SmallBullets) {
                if (smallBullet.active) {
                    GameObject bulletFx = Instantiate(ExplosionEffect, smallBullet.transform.position, Quaternion.identity) as GameObject;
                    if (bulletFx)
                    {
                        Destroy(bulletFx, 1.5f);
                    }
                    smallBullet.SetActiveRecursively(false);
                }
            }

            BulletMotarTransform.position = m_TargetPoint;
        }//else
    }//protected void CalulateSmallBulletRoute()

    protected void BulletExplosion()
    {
        int unitMask = 1 << LayerMask.NameToLayer("UnitNavi");
        // Finds colliders on the UnitNavi layer within m_ExplosionRadius of the landing point.
        Collider[] colliders = Physics.OverlapSphere(BulletMotarTransform.position, m_ExplosionRadius, unitMask);
        UnitBase unit;
        IDamageReceiver target = null;
        foreach (Collider c in colliders) {
            unit = c.transform.root.GetComponentInChildren<UnitBase>();
            if (unit != null) {
                if (!unit.IsUnitDie()) {
                    target = unit as IDamageReceiver;
                    if (target != null) {
                        DamageProperty dp = new DamageProperty();

                        // The same squared-distance falloff as the single shell. With radius 3, a
                        // unit 1.5 away takes 1 − 2.25/9 = 75% of m_AttackDamage; results at or
                        // below zero are skipped.
                        float damage = m_AttackDamage * (1f - (BulletMotarTransform.position - unit.transform.position).sqrMagnitude 
                            / (m_ExplosionRadius * m_ExplosionRadius));
                        if (damage > 0f) {
                            dp.SetDamageProperty(
                                damage,
                                m_TowerTemplate.m_ModelID,
                                unit.m_UnitTemplate.m_SizeType,
                                unit.m_UnitTemplate.m_Shild,
                                unit.m_UnitTemplate.m_ShellType
                            );
                            target.ApplyDamage(dp);
                        }//if (damage > 0) {
                    }//if (target != null) {
                }//if (!unit.IsUnitDie()) {
            }//if (unit != null) {
        }//foreach (Collider c in colliders) {

        // The null check covers shells that have no EffectSoundPlayer child.
        if ( towerEffectSoundPlayer != null ) {
            towerEffectSoundPlayer.waitDestroy();
        }
        Destroy(gameObject);
    }//protected void BulletExplosion()

    /// <summary>
    /// Records the launch point, direction and distance, and derives a flight time from distance.
    /// With m_DistancePerTime 2.4, a distance of 12 gives m_EndTime 5 and m_FlyingTime 2.5; Start
    /// later overwrites m_EndTime and m_V0.
    /// </summary>
    protected void InitBullet() {
        m_StartPosition = transform.position;
        m_NormalDir = m_TargetPoint - transform.position;
        m_NormalDir = Vector3.Normalize(m_NormalDir);
        m_MoveDistance = Vector3.Distance(m_TargetPoint, transform.position);

        m_EndTime = m_MoveDistance / m_DistancePerTime;

        m_FlyingTime = m_EndTime * 0.5f;
        m_FlyingDistancePerTime = m_MoveDistance / m_FlyingTime;
        m_V0 = (1 / m_FlyingTime + 0.5f * m_Gravity * m_FlyingTime) * 2;
    }//protected void InitBullet()

    private void InitSmallBullets()
    {
        // Controllers are created only for a non-empty array, and each bullet stays hidden until
        // the apex.
        if (m_SmallBullets.Length > 0)
        {
            m_SmallBulletControls = new SmallBulletInfo[m_SmallBullets.Length];
            for (int i = 0; i < m_SmallBulletControls.Length; ++i)
            {
                m_SmallBulletControls[i] = new SmallBulletInfo();
            }

            foreach (GameObject smallBullet in m_SmallBullets)
            {
                smallBullet.SetActiveRecursively(false);
            }
        }
    }//private void InitSmallBullets()

}//classs BulletMortarChild :
