/*
 * Floats a mine to a random point above its spawn position while spinning it about a slowly
 * changing axis, then homes in on the first living unit its trigger recorded and damages it on
 * contact. Start reads m_MoveDistance and m_ExplosionRadius, so SetProperty has to be called
 * before Start runs. Update rotates the mine every frame and moves it toward the hover point until
 * it arrives, then calls Attack each frame. OnTriggerEnter fills TargetUnitidList, and Attack
 * scans that list in the order units entered. Every three seconds the DirectionDecisionForRotate
 * coroutine gives LerpFunc to RotateRandom.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BulletMissileAirMine : MonoBehaviour {

    /// <summary>
    /// Spin speed in degrees per second. RotateRandom scales it by frame time, so 360 gives one
    /// full turn each second.
    /// </summary>
    public float AnglePerSec = 360f;
    /// <summary>
    /// Unit ids that OnTriggerEnter collected, in the order the units entered; Attack targets the
    /// first living one.
    /// </summary>
    List<int> TargetUnitidList = new List<int>();
    
    /// <summary>
    /// DirectionDecisionForRotate sets this to DoLerpedRotation, which clears it when the blend
    /// ends; while it is null the axis stays fixed.
    /// </summary>
    VoidDelegate LerpFunc;
    /// <summary>
    /// Seconds elapsed in the current axis blend; set back to zero when the half-second blend
    /// finishes.
    /// </summary>
    float deltaTime;

    /// <summary>
    /// The axis actually used each frame, blended from previouseRotationAxis toward rotationAxis.
    /// </summary>
    Vector3 currentAxisToRotate;
    Vector3 rotationAxis;
    Vector3 previouseRotationAxis;

    Animation _AirMineAnimation;

    //이동
    Vector3 m_StartPosition;
    /// <summary>
    /// Start first fills this with a random offset inside the unit sphere, then scales it and moves
    /// it into world space.
    /// </summary>
    Vector3 m_PositionToMove;
    /// <summary>
    /// Has unit length, so Update moves along it at one unit per second.
    /// </summary>
    Vector3 m_DirectionToMove;

    /// <summary>
    /// Homing speed in units per second, used by Attack once it has a target.
    /// </summary>
    float m_AttackMoveSpeed = 5;
    /// <summary>
    /// Length of the hover offset; SetProperty overwrites it with its radius argument.
    /// </summary>
    float m_MoveDistance = 1;
    bool m_IsArrival;
    float m_AttackDamage;
    int m_TargetUnitID;
    /// <summary>
    /// Start copies this into the sphere collider's radius, so it sets how close a unit must come
    /// to be recorded.
    /// </summary>
    float m_ExplosionRadius;

    UnitDamageFX DamageFX;
    GameObject BulletObject;
    /// <summary>
    /// Makes sure the homing effect and attack sound in Attack start only once.
    /// </summary>
    bool BulletAniOn;
    protected CTowerTemplate m_towerTemplate;
    Vector3 DirectionToEnemy;

    private Transform _transtorm;
    private EffectSoundPlayer towerEffectSoundPlayer;

    void Start() {
        // Folds each sample into the upper half of the sphere and rejects any lower than 0.3, so
        // the hover point is at least 0.3 × m_MoveDistance above the spawn point. For example, the
        // sample (0.2, −0.5, 0.1) becomes (0.2, 0.5, 0.1) and is kept.
        do {
            m_PositionToMove = Random.insideUnitSphere;
            m_PositionToMove.y = Mathf.Abs(m_PositionToMove.y);
        } while (m_PositionToMove.y < 0.3f);
        _transtorm = transform;
        m_PositionToMove = m_PositionToMove * m_MoveDistance + _transtorm.position;
        m_DirectionToMove = m_PositionToMove - _transtorm.position;
        m_DirectionToMove.Normalize();
        m_StartPosition = _transtorm.position;
        SphereCollider sc = collider as SphereCollider;
        // Resizing the trigger sphere makes OnTriggerEnter fire for units within the explosion
        // radius.
        sc.radius = m_ExplosionRadius;
        towerEffectSoundPlayer = GetComponentInChildren<EffectSoundPlayer>();
        StartCoroutine("DirectionDecisionForRotate");
    }

    delegate void VoidDelegate();
    delegate void MovingBackFunction();
    MovingBackFunction MovingBack;

    void Update() {
        RotateRandom();
        // Keeps the child sound player on the mine's current position.
        towerEffectSoundPlayer.gameObject.transform.position = _transtorm.position;
        if (m_IsArrival) {
            if( MovingBack != null)
                MovingBack();
            else
                Attack();
        }//if (m_IsArrival)
        else {
            Vector3 moveDis = m_DirectionToMove * Time.deltaTime;
            // Compares squared distances from the start point. The mine keeps moving while the
            // next step stays closer to the start than the hover point is; otherwise it snaps to
            // the hover point. With m_MoveDistance 2, that limit is 4.
            if ((m_PositionToMove - m_StartPosition).sqrMagnitude > (_transtorm.position + moveDis - m_StartPosition).sqrMagnitude) {
                _transtorm.position += moveDis;
            }//if ((m_PositionToMove - m_StartPosition).sqrMagnitude > (transform.position + moveDis - m_StartPosition).sqrMagnitude)
            else {
                // On arrival the ani0 clip plays, and from the next frame on Update calls Attack.
                PlayAirMineAnimation("ani0");
                _transtorm.position = m_PositionToMove;
                m_IsArrival = true;
            }//else
        }//else
    }//void Update() 

    IEnumerator DirectionDecisionForRotate() {
        // All three axes start at the current up vector, so the first blend begins from it.
        currentAxisToRotate = rotationAxis = previouseRotationAxis = _transtorm.up;

        while (true) {
            previouseRotationAxis = rotationAxis;

            // Random.value lies between 0 and 1, so every new axis points into the positive octant
            // before it is normalised.
            rotationAxis.x = Random.value;
            rotationAxis.y = Random.value;
            rotationAxis.z = Random.value;

            rotationAxis = Vector3.Normalize(rotationAxis);

            // Assigning LerpFunc starts a fresh half-second blend. For the rest of the
            // three-second wait the axis holds its new value.
            LerpFunc = new VoidDelegate(DoLerpedRotation);
            yield return new WaitForSeconds(3.0f);
        }//while (true)
    }//IEnumerator DirectionDecisionForRotate() 

    void DoLerpedRotation() {
        // Blends over 0.5 seconds; at deltaTime 0.25 the axis is halfway between the old and new
        // axes. Past 0.5 it sets the new axis exactly, clears LerpFunc and resets the timer.
        if (deltaTime < 0.5f) {
            currentAxisToRotate = Vector3.Lerp(previouseRotationAxis, rotationAxis, deltaTime / 0.5f);
            deltaTime += Time.deltaTime;
        }//if (deltaTime < 0.5f)
        else {
            currentAxisToRotate = Vector3.Lerp(previouseRotationAxis, rotationAxis, 1.0f);

            LerpFunc = null;
            deltaTime = 0f;
        }//else
    }//void DoLerpedRotation() 

    void RotateRandom() {
        if (LerpFunc != null)
            LerpFunc();
        // Transform.Rotate defaults to local space, so the axis is taken relative to the mine's
        // current orientation.
        _transtorm.Rotate(currentAxisToRotate, AnglePerSec * Time.deltaTime);
    }//void RotateRandom() 

    void OnTriggerEnter(Collider other) {
        UnitBase unit = other.GetComponent<UnitBase>();
        // Only living units whose GetUnitType returns 1 are recorded, and only while MovingBack is
        // null.
        if (MovingBack == null)
            if (unit != null && !unit.IsUnitDie() && unit.GetUnitType() == 1) {
                towerEffectSoundPlayer.Play("SE_AIR_ATTACK1", "TowerSE", false);
                //타겟 설정
                m_TargetUnitID = unit.id;

                //타겟이 여러개 중 먼저 들어옴
                TargetUnitidList.Add(m_TargetUnitID);
            }//if (unit != null)
    }//void OnTriggerEnter(Collider other) 

    void Attack() {
        UnitPool poolInstance = UnitPool.GetInstance;

        UnitBase unit = null;
        // Stops at the first living unit in entry order. If none is alive, unit ends on the last
        // entry, which the check below rejects.
        foreach (int i in TargetUnitidList) {
            unit = poolInstance[i];
            if (unit != null && !unit.IsUnitDie()) break;
        }

        if (unit != null && !unit.IsUnitDie()) {
            Vector3 targetPosition = unit.transform.position;
            // Counts as contact when the squared distance is at most 0.01, which means within 0.1
            // units.
            if ((_transtorm.position - targetPosition).sqrMagnitude <= 0.01f) {
                IDamageReceiver target = unit as IDamageReceiver;
                if (target != null) {
                    DamageProperty dp = new DamageProperty();

                    dp.SetDamageProperty(
                                        m_AttackDamage,
                                        523,
                                        unit.m_UnitTemplate.m_SizeType,
                                        unit.m_UnitTemplate.m_Shild,
                                        unit.m_UnitTemplate.m_ShellType);

                    target.ApplyDamage(dp);

                    if (DamageFX != null)
                        DamageFX.PlayEffect(unit.id);
                }//if (target != null)
                towerEffectSoundPlayer.Play("SE_AIR_ATTACK2", "TowerSE", false);
                // The sound player's waitDestroy is called before the homing effect and the mine
                // are destroyed.
                towerEffectSoundPlayer.waitDestroy();
                Destroy(BulletObject);
                Destroy(gameObject);
            }//if ((_transtorm.position - targetPosition).sqrMagnitude <= 0.01f)
            else {
                if (!BulletAniOn) {
                    if (DamageFX != null)
                        BulletObject = DamageFX.PlayEffects(_transtorm, m_TargetUnitID, "1");
                    BulletAniOn = true;
                    towerEffectSoundPlayer.EffectSoundPlay(m_towerTemplate, EffectSoundPlayer.TOWER_STATE.ATTACK, false);
                }
                // Aims at the target's current position every frame, so the mine follows a moving
                // unit at m_AttackMoveSpeed.
                DirectionToEnemy = targetPosition - _transtorm.position;
                DirectionToEnemy.Normalize();
                _transtorm.position += DirectionToEnemy * m_AttackMoveSpeed * Time.deltaTime;
            }  
        }//if (unit != null && unit.IsUnitDie() != true)
        else if (m_TargetUnitID != 0) {
            // When no living target is left, this clears the recorded id and removes the homing
            // effect once. The mine then hovers until another unit enters.
            m_TargetUnitID = 0;
            Destroy(BulletObject);
        }
    }//void Attack()

    /// <summary>
    /// radius becomes the hover distance and targetRange the trigger radius, and Start reads both.
    /// </summary>
    public void SetProperty(
        float damage, 
        float radius,
        float targetRange,
        ref UnitDamageFX damfx, 
        CTowerTemplate towertemplate) {
        m_AttackDamage = damage;
        m_MoveDistance = radius;
        m_ExplosionRadius = targetRange;
        DamageFX = damfx;
        m_towerTemplate = towertemplate;
    }//public void SetProperty

    protected void PlayAirMineAnimation(string aniname) {
        // Fetches the Animation component from the transform on every call before switching the
        // clip and playing it.
        _AirMineAnimation = _transtorm.animation;
        _AirMineAnimation.clip = _AirMineAnimation.GetClip(aniname);
        _AirMineAnimation.Play();
    }//protected void PlayAirMineAnimation(string aniname)

    //공격 후 원래 위치로 부드럽게 복귀 이동
    void MovingBackForTime() {
        // Clears MovingBack once within about 0.45 units of the hover point (squared 0.2), but
        // still applies this frame's step. Each step closes a fraction of the remaining gap equal
        // to half the frame time, so the motion slows as it gets closer.
        if ((_transtorm.position - m_PositionToMove).sqrMagnitude <= 0.2f)
            MovingBack = null;
        _transtorm.position = Vector3.Lerp(
                _transtorm.position,
                m_PositionToMove,
                Mathf.Clamp01(Time.deltaTime * 0.5f));
    }//void MovingBackForTime() 
}//public class BulletMissileAirMine : MonoBehaviour { 
