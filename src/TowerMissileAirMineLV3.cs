/*
 * Lays air mines on a fixed timer, two per shot, from a left and a right launch point, without
 * choosing a target. DoAction calls Attack each frame in the idle, observe and attack states. Once
 * the accumulated time reaches the scaled interval, Attack calls AttackTarget, which walks index
 * through eight mine slots two at a time and calls LaunchAirMine for each slot. A slot is refilled
 * only when its mine is gone or lacks its mine component. Destruction is started in DoAction and
 * carried through by SetTowerAnimation.
 */
using UnityEngine;

public class TowerMissileAirMineLV3 : TowerBase
{
    public GameObject bulletObject;
	/// <summary>
	/// Launch point for the next mine, 0 or 1. It advances only when a mine is actually created and
	/// wraps at _airMineMaxNumber.
	/// </summary>
	private int _launcherIndex;
	/// <summary>
	/// Next mine slot in _airMine. It moves by _airMineMaxNumber per shot and wraps to 0 at
	/// _airMineTotalNumber.
	/// </summary>
	private int index;
    Transform[] _launchTrasnform;
    GameObject[] _airMine;
    /// <summary>
    /// _airMineTotalNumber must stay a multiple of _airMineMaxNumber. index steps 0, 2, 4, 6, 8 and
    /// resets only on an exact match, so a total of 7 would let it reach 8 and index past the
    /// array.
    /// </summary>
    private readonly int _airMineTotalNumber = 8;
    private readonly int _airMineMaxNumber = 2;

    protected override void Start()
    {
        base.Start();
		
        m_AttackTime = 0;

        _airMine = new GameObject[_airMineTotalNumber];
        _launchTrasnform = new Transform[_airMineMaxNumber];

        // Launch points are found by exact child name anywhere under the root. A name with no
        // match leaves its entry null, and reading that entry's position when launching would
        // throw.
        Transform[] tran = transform.root.GetComponentsInChildren<Transform>();
        foreach (Transform t in tran)
        {
            if (t.name.Equals("L_gun_effect"))
                _launchTrasnform[0] = t;

            if (t.name.Equals("R_gun_effect"))
                _launchTrasnform[1] = t;
        }

    }
    /// <summary>
    /// No case changes state or target, so mines are laid on the timer alone.
    /// </summary>
    protected override void SetTowerStateAndTarget()
    {
        switch (m_TowerState)
        {
            case TOWER_STATE.BUILD:
                break;
            case TOWER_STATE.IDLE:
                break;

            case TOWER_STATE.OBSERVE:
                break;
            case TOWER_STATE.ATTACK:
                break;

            case TOWER_STATE.DESTORY:
                break;
        }  
    }

    protected override void DoAction()
    {
        switch (m_TowerState)
        {
            case TOWER_STATE.BUILD:
                break;

            case TOWER_STATE.IDLE:
            case TOWER_STATE.OBSERVE:
            case TOWER_STATE.ATTACK:
                Attack(Time.deltaTime);
                break;
            case TOWER_STATE.DESTORY:
				
				// DestroyTower is started only while IsDestroyTower is false. SetTowerAnimation
				// clears the flag again once TowerDestroyProcess reports completion.
				if(IsDestroyTower == false)
                	DestroyTower();
                break;
        }
    }

    protected override void SetTowerAnimation()
    {
        if (m_TowerState.Equals(TOWER_STATE.BUILD))
            TowerBuildingProcess();
        else if (m_TowerState.Equals(TOWER_STATE.DESTORY) && IsDestroyTower)
        {
            if(TowerDestroyProcess())
                IsDestroyTower = false;
        }
    }

    protected override void Attack(float deltaTime)
    {
        m_AttackTime += deltaTime;

        // The template speed times its weight is used as an interval in seconds, so a larger value
        // fires less often.
        float attackSpeed = m_TowerTemplate.m_AttackSpeed * attackSpeedWeight;

        if (attackSpeed <= m_AttackTime)
        {
            AttackTarget();

            // Subtracting instead of zeroing keeps the remainder: with an interval of 1.5 and 1.6
            // accumulated, one shot fires and 0.1 carries over. At most one shot fires per frame.
            m_AttackTime -= attackSpeed;
        }
    }

    protected override void AttackTarget()
    {
		// Each shot fills the next two slots. From index 0 it launches slots 0 and 1 and leaves
		// index at 2; after slots 6 and 7, index reaches 8 and wraps to 0.
		int maxCount = index + _airMineMaxNumber;
		
		while(index < maxCount )
		{
			LaunchAirMine(index);
			index++;
		}
		
		if(index == _airMineTotalNumber )
		 	index = 0;
        
    }

    void LaunchAirMine(int launcherIndex)
    {
        // Null also covers a mine that has been destroyed, since destroyed Unity objects compare
        // equal to null.
        if(_airMine[launcherIndex] == null )
		{
			if (null != m_TowerEffect)
	            m_TowerEffect.PlayEffect(_launchTrasnform[_launcherIndex]);

	        // _launcherIndex is read for the effect and then incremented in this expression. The
	        // mine therefore spawns where the effect played, and the next mine uses the other
	        // launch point.
	        _airMine[launcherIndex] = Instantiate(bulletObject, _launchTrasnform[_launcherIndex++].position, Quaternion.identity) as GameObject;
	        _airMine[launcherIndex].GetComponent<BulletMissileAirMine>().SetProperty(m_TowerTemplate.m_AttackPower * attackPowerWeight,
	                                                                   m_TowerTemplate.m_AttackMaxRange * attackRangeWeight,
	                                                                   m_TowerTemplate.m_Extension1,
	                                                                   ref m_UnitDamageEffect, m_TowerTemplate);
	        isFire = true;
	 
	        m_TowerEffectSoundPlayer.EffectSoundPlay(m_TowerTemplate, EffectSoundPlayer.TOWER_STATE.ATTACK, false);
		}
		else
		{
			 // An occupied slot whose object has no BulletMissileAirMine component gets a new
			 // mine. A slot holding a live mine is left as is, and nothing launches for it.
			 BulletMissileAirMine _bulletMissileAir = _airMine[launcherIndex].GetComponent<BulletMissileAirMine>();
			    if(_bulletMissileAir == null )
		        {
					if (null != m_TowerEffect)
			            m_TowerEffect.PlayEffect(_launchTrasnform[_launcherIndex]);
			
			        _airMine[launcherIndex] = Instantiate(bulletObject, _launchTrasnform[_launcherIndex++].position, Quaternion.identity) as GameObject;
			        _airMine[launcherIndex].GetComponent<BulletMissileAirMine>().SetProperty(m_TowerTemplate.m_AttackPower * attackPowerWeight,
			                                                                   m_TowerTemplate.m_AttackMaxRange * attackRangeWeight,
			                                                                   m_TowerTemplate.m_Extension1,
			                                                                   ref m_UnitDamageEffect, m_TowerTemplate);
			        isFire = true;
			 
			        m_TowerEffectSoundPlayer.EffectSoundPlay(m_TowerTemplate, EffectSoundPlayer.TOWER_STATE.ATTACK, false);
		        }
			
		}
		// Wrapping here lets a shot that created only one mine leave the next shot starting from
		// the right launch point.
		if(_launcherIndex == _airMineMaxNumber )
			_launcherIndex = 0;

    }
}
