using UnityEngine;

public class TowerSuicide : TowerBase
{
	public TowerSuicide()
		: base()
	{
	}

	/// <summary>
	/// Selling refunds m_SellValue with the tower's destroy sound. Otherwise the explosion effect
	/// and the common destroy sound play.
	/// </summary>
	public override void DestroyTower(int baseTowerIndex, bool sellTower)
	{
		// 타워 삭제
		DeleteTower(baseTowerIndex);

		// 파괴 효과
		DestroyEffect();
		
		m_TowerEffectSoundPlayer.Stop();

		// Set before SetTowerDestroy. DoAction checks this flag so the tower is not destroyed
		// twice.
		IsDestroyTower = true;

		// 타워 position 재설정
		SetTowerDestroy();

		// 자살, 건축 실패 나눠서 사운드, 판매금 돌려줌
		if(sellTower)
		{
			GameContext.GetInstance.gameData.Money += m_TowerTemplate.m_SellValue;
			m_TowerEffectSoundPlayer.EffectSoundPlay(m_TowerTemplate, EffectSoundPlayer.TOWER_STATE.DESTROY, false);
		}
		else
		{
			Instantiate(Resources.Load("EnviFX/fx_tower_boom_01"), transform.position, Quaternion.identity);
			m_TowerEffectSoundPlayer.EffectSoundPlay(EffectSoundPlayer.COMMON_SOUND.TOWER_DESTROY, false);
		}
	}

	// 타워 함수 재정의
	protected override void Start()
	{
		SetTowerTempate();
		SetTowerEffect();

				
		//쉴드 이펙트 셋팅
		TowerCollider tc = transform.root.GetComponentInChildren<TowerCollider>();
		// Throws if no TowerCollider exists under the root.
		tc.SetShield(tc.transform);
		
		if(!skipBuildAnimation)
		{
			// 타워 soul 형태로 나타남-건축상태
			m_TowerState = TOWER_STATE.BUILD;
			
			// 타워 형태로 나타남
			EnableRenderers(true);
			
			// 타워 사이즈 0으로 만들어줌
			SetScaleableObjects(0.01f);

		}
		else
		{
			m_TowerState = TOWER_STATE.IDLE;

			EnableRenderers(true);
		}

		SetTowerBuild();
	}

	/// <summary>
	/// This tower never picks a target, so it never attacks.
	/// </summary>
	protected override void SetTowerStateAndTarget()
	{
		switch (m_TowerState)
		{
			case TOWER_STATE.BUILD:
			break;
		
			case TOWER_STATE.DESTORY:
			break;
		}
	}
	
	protected override void DoAction()
	{
		switch(m_TowerState)
		{
			case TOWER_STATE.DESTORY:
				if(!IsDestroyTower)
				{
					DestroyTower();
				}
			break;
		}
	}
	
	protected override void SetTowerAnimation()
	{
		// 타워 State에 따른 애니메이션 관리(이펙트 사운드 처리)
		switch (m_TowerState)
		{
			case TOWER_STATE.BUILD:
				TowerBuildingProcess();
				break;
					
			case TOWER_STATE.DESTORY:
				// The flag is cleared only once the destroy process reports it is finished.
				if(IsDestroyTower && TowerDestroyProcess())
				{
					IsDestroyTower = false;
				}
				break;
		}
	}
}
