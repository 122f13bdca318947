/*
 * Moves a projectile in a straight line toward a target point and, once it reaches that point's
 * height, damages every unit caught in a blast sphere. SetProperty supplies the target, the boss
 * damage fraction, the blast radius and the speed, and Update reads them each frame. When the
 * height test first passes, Update clears the HUD's core attack marker, spawns an explosion effect
 * and calls BulletExplosion. That call sets the explosion flag, which stops movement, drives a
 * vibration flag for about one second of frame time, and lets the object be destroyed after the
 * explosion sound ends.
 */
using UnityEngine;
using System.Collections;
public class BulletEtherAttack : MonoBehaviour
{
    protected Vector3 m_MoveDir;
    /// <summary>
    /// Fraction of a unit's combined maximum energy and shield removed by the blast; for example,
    /// 0.2 against 100 energy and 50 shield removes 30.
    /// </summary>
    protected float m_BossDamagePercent;
    protected float m_ExplosionRadius;

    protected Vector3 m_TargetPoint = new Vector3();
    /// <summary>
    /// World units per second along the normalized direction to the target.
    /// </summary>
    protected float m_BulletSpeed = 10.0f;
    protected CTowerTemplate m_TowerTemplate;

    private Transform _EtherTransform;
    /// <summary>
    /// Frame time summed after the explosion; the vibration flag is raised only while it is below
    /// one second.
    /// </summary>
    private float expTime;
    /// <summary>
    /// Set only by BulletExplosion; it stops movement and keeps the hit test from running a second
    /// time.
    /// </summary>
    private bool explosion;

    private UnitDamageFX DamageFX;

    private GameObject BulletFX;
    
    //효과음 플레이
    private EffectSoundPlayer towerEffectSoundPlayer;



    protected ArrayList attacklist = new ArrayList();

    public void SetProperty(Vector3 targetPostion, float BossDamageper, float ExplosionRadius, float BulletSpeed)
    {
        m_TargetPoint = targetPostion;
        m_BossDamagePercent = BossDamageper;
        m_ExplosionRadius = ExplosionRadius;
        m_BulletSpeed = BulletSpeed;
    }


    void Start()
    {
        if (DamageFX != null)
        {
            BulletFX = DamageFX.PlayEffects(transform, -1, "1");
        }

        _EtherTransform = this.transform;

        // Update and BulletExplosion both call into this player without a null check.
        towerEffectSoundPlayer =  this.GetComponentInChildren<EffectSoundPlayer>();

    }

    void Update()
    {
        ///폭발 시작
        if (explosion && expTime < 1.0f)
        {
            // The flag is raised every frame during that first second, and nothing in this class
            // clears it.
            GameContext.GetInstance._input.vibEtherExplosion = true;
            expTime += Time.deltaTime;
        }

        
        ////코어 힛팅중일 때
        if (explosion == false)
        {
            // The direction is recomputed each frame, so the bullet keeps a constant speed toward
            // the target and faces along its path.
            m_MoveDir = (m_TargetPoint - _EtherTransform.position).normalized;
            _EtherTransform.position += m_MoveDir * Time.deltaTime * m_BulletSpeed;
            _EtherTransform.forward = m_MoveDir;
        }

        //히팅이펙트 or 폭발하고 발사체 파괴
        if (_EtherTransform.position.y <= m_TargetPoint.y + 0.5f && explosion == false)
        {
            // The hit test compares height only: it fires when y is within 0.5 above the target's
            // y, whatever the horizontal distance is.
            UI_Scene_BattleField _BF = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
            _BF.DeleteCoreAtkPos();
            Instantiate(Resources.Load("EnviFX/core_Fx_explosion"), m_TargetPoint, Quaternion.identity);
            BulletExplosion();
            Destroy(BulletFX);
        }
        if (explosion && towerEffectSoundPlayer.isPlaying() == false)
        {
            // The one-second delay lets the explosion settle after the sound stops.
            Destroy(gameObject, 1.0f);              //폭발음 마무리 후 
        }      
    }


    protected void BulletExplosion()
    {
        UnitBase unit;

        // Only colliders on the UnitNavi layer are collected by the overlap test.
        LayerMask mask = 1 << LayerMask.NameToLayer("UnitNavi");
        Collider[] cols = Physics.OverlapSphere(_EtherTransform.position, m_ExplosionRadius, mask);

        explosion = true;
        // Hides every renderer under the root, so the bullet disappears while the object stays
        // alive for the sound and the destroy check.
        Renderer[] level = _EtherTransform.root.GetComponentsInChildren<Renderer>();
        if (level == null)
        {
            print("Error - No Renderer Found");
        }

        foreach (Renderer l in level)
        {
            l.enabled = false;
        }
        towerEffectSoundPlayer.EffectSoundPlay(EffectSoundPlayer.COMMON_SOUND.CORE_EXPLOSION, false);

        foreach (Collider col in cols)
        {
            unit = col.transform.root.GetComponentInChildren<UnitBase>();
            if(unit.m_UnitTemplate.m_ModelCode == 15 || unit.m_UnitTemplate.m_ModelCode == 17 || unit.m_UnitTemplate.m_ModelCode == 19)
            {
                // Damage goes to the shield first, and any overflow goes to energy; for example,
                // 30 damage against a shield of 10 leaves the shield at -20 and takes 20 from
                // energy.
                float Exp = (unit.m_MaxUnitEnegy + unit.m_MaxUnitShield) * m_BossDamagePercent;
                if (unit.m_UnitShield > 0)
                {
                    unit.m_UnitShield -= Exp;
                    if (unit.m_UnitShield < 0)
                    {
                        unit.m_UnitEnegy -= Mathf.Abs(unit.m_UnitShield);
                    }
                }
                else
                {
                    unit.m_UnitEnegy -= Exp;
                }
                if (unit.m_UnitEnegy <= 0)
                {
                    unit.DestroyUnit();
                }

            }
            else
            {                
                // Units of any other model code lose all their energy and are destroyed, whatever
                // their health.
                unit.m_UnitEnegy = 0;
                unit.DestroyUnit();
            }
            // Runs once for each collider hit.
            GameContext.GetInstance.gameData.UnlockAchievement(GoogleAchievement.OMG);

        }

        // This counts colliders, not distinct units.
        if (cols.Length > 4)
        {
            GameContext.GetInstance.gameData.UnlockAchievement(GoogleAchievement.Wow);

        }
    }

    protected void PlayMortarCannonSoundEffect(CTowerTemplate towerTemplate)
    {
        towerEffectSoundPlayer.EffectSoundPlay(EffectSoundPlayer.COMMON_SOUND.CORE_EXPLOSION, false);
    }
}
