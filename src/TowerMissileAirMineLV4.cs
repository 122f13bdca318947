/*
 * Lays air mines on a timer, six per shot, from three left and three right launch points, without
 * choosing a target. DoAction calls Attack in the idle, observe and attack states. Once the
 * accumulated time reaches the scaled interval, AttackTarget walks index through twelve slots six
 * at a time, and LaunchAirMine fills each slot whose mine is gone. The trigger callbacks are
 * emptied, so collider contacts do nothing here. Destruction starts in DoAction and is finished by
 * SetTowerAnimation.
 */
using UnityEngine;

public class TowerMissileAirMineLV4 : TowerBase
{
    public GameObject bulletObject;

    /// <summary>
    /// Launch point for the next mine, 0 to 5. It advances only when a mine is created and wraps at
    /// _airMineMaxNumber.
    /// </summary>
    private int _launcherIndex;
    /// <summary>
    /// Next mine slot. It steps by six and wraps to 0 at twelve, so shots alternate between slots 0
    /// to 5 and 6 to 11.
    /// </summary>
    private int index;
    Transform[] _LaunchTrasnform;
    GameObject[] _airMine;
    /// <summary>
    /// _airMineTotalNumber must stay a multiple of _airMineMaxNumber, because index resets only on
    /// an exact match with the total.
    /// </summary>
    private readonly int _airMineTotalNumber = 12;
    private readonly int _airMineMaxNumber = 6;

    protected override void Start()
    {
        base.Start();
		
        m_AttackTime = 0;
        _airMine = new GameObject[_airMineTotalNumber];
        _LaunchTrasnform = new Transform[_airMineMaxNumber];

        // Entries 0 to 2 are the left launch points and 3 to 5 the right, matched by exact child
        // name under the root. An unmatched name leaves its entry null.
        Transform[] tran = transform.root.GetComponentsInChildren<Transform>();
        foreach (Transform t in tran)
        {
            if (t.name.Equals("L_gun_effect1"))
                _LaunchTrasnform[0] = t;

            if (t.name.Equals("L_gun_effect2"))
                _LaunchTrasnform[1] = t;

            if (t.name.Equals("L_gun_effect3"))
                _LaunchTrasnform[2] = t;

            if (t.name.Equals("R_gun_effect1"))
                _LaunchTrasnform[3] = t;

            if (t.name.Equals("R_gun_effect2"))
                _LaunchTrasnform[4] = t;

            if (t.name.Equals("R_gun_effect3"))
                _LaunchTrasnform[5] = t;
        }

    }
	
    /// <summary>
    /// Overridden with empty bodies, so trigger enter and exit skip the base handling entirely.
    /// </summary>
    protected override void OnTriggerEnter(Collider other)
    {}

    protected override void OnTriggerExit(Collider other)
    {}
	
    /// <summary>
    /// No case changes state or target; mines are laid on the timer alone.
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
				
				// DestroyTower runs only while IsDestroyTower is false. SetTowerAnimation clears
				// the flag once TowerDestroyProcess reports completion.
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

        // Used as an interval in seconds, so a larger template speed or weight means slower
        // firing.
        float attackSpeed = m_TowerTemplate.m_AttackSpeed * attackSpeedWeight;

        if (attackSpeed <= m_AttackTime)
        {
            AttackTarget();

            // Keeping the remainder instead of zeroing keeps the average rate: at interval 2.0
            // with 2.3 accumulated, 0.3 carries into the next wait. Only one shot fires per frame.
            m_AttackTime -= attackSpeed;
        }
    }

    protected override void AttackTarget()
    {
       
		// With index 6, maxCount is 12, so slots 6 through 11 are launched and index wraps back to
		// 0.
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
	            m_TowerEffect.PlayEffect(_LaunchTrasnform[_launcherIndex]);

	        // The post-increment spawns the mine at the launch point the effect played on and
	        // moves the next mine to the following one. A full six-mine shot therefore uses each
	        // launch point once.
	        _airMine[launcherIndex] = Instantiate(bulletObject, _LaunchTrasnform[_launcherIndex++].position, Quaternion.identity) as GameObject;
	        _airMine[launcherIndex].GetComponent<BulletMissileAirMine>().SetProperty(m_TowerTemplate.m_AttackPower * attackPowerWeight,
	                                                                   m_TowerTemplate.m_AttackMaxRange * attackRangeWeight,
	                                                                   m_TowerTemplate.m_Extension1,
	                                                                   ref m_UnitDamageEffect, m_TowerTemplate);
	        isFire = true;
	 
	        m_TowerEffectSoundPlayer.EffectSoundPlay(m_TowerTemplate, EffectSoundPlayer.TOWER_STATE.ATTACK, false);
		}
		else
		{
			  BulletMissileAirMine _bulletMissileAir = _airMine[launcherIndex].GetComponent<BulletMissileAirMine>();
		        // An occupied slot is refilled only if its object lacks the mine component. A live
		        // mine keeps the slot and does not advance _launcherIndex.
		        if(_bulletMissileAir == null )
		        {
					 if (null != m_TowerEffect)
			            m_TowerEffect.PlayEffect(_LaunchTrasnform[_launcherIndex]);
			
			        _airMine[launcherIndex] = Instantiate(bulletObject, _LaunchTrasnform[_launcherIndex++].position, Quaternion.identity) as GameObject;
			        _airMine[launcherIndex].GetComponent<BulletMissileAirMine>().SetProperty(m_TowerTemplate.m_AttackPower * attackPowerWeight,
			                                                                   m_TowerTemplate.m_AttackMaxRange * attackRangeWeight,
			                                                                   m_TowerTemplate.m_Extension1,
			                                                                   ref m_UnitDamageEffect, m_TowerTemplate);
			        isFire = true;
			 
			        m_TowerEffectSoundPlayer.EffectSoundPlay(m_TowerTemplate, EffectSoundPlayer.TOWER_STATE.ATTACK, false);
		        }
		}
		// When some slots are still occupied, fewer than six mines are created. _launcherIndex can
		// then end mid-cycle, and the next shot continues from there.
		if(_launcherIndex == _airMineMaxNumber )
			_launcherIndex = 0;
       
    }
}
