/*
 * Endless-mode spawn manager. It queues a wave's enemies one per entry like the base class, but
 * uses an endless-specific spawn record that also carries the wave's speed modifier. The inherited
 * update loop dequeues these records and calls the overridden SpawnUnitModel, which casts each
 * record back and builds the unit with the endless initialiser. The record type written by
 * SetUnitQueue must therefore match the one SpawnUnitModel expects.
 */
using System;
using UnityEngine;
using Vectrosity;
using Solaris.SEARCH;

public class UnitSpawnForEndless : UnitSpawnManager
{
	public UnitSpawnForEndless ()
	{
	}
	//유닛을 스폰할 대기열을 설정한다. 
	public override void SetUnitQueue(WaveProperty wavePorp)
	{
		UnitSpawnInfoForEndless info;
		GameContext kGContext = GameContext.GetInstance;
		
		// Other wave types cast to null here, so this override needs a WavePropertyForEndless.
		WavePropertyForEndless wave = wavePorp as WavePropertyForEndless;
		
		// 웨이브 데이터(유닛맥스카운트)를 계속 바뀌어준다.
		remainCount = wave.m_EnemyMaxCount; 
			
		// Ids below 1000 give category 0 (walkers) and 1000 to 1999 give 1; anything higher is
		// reported and clamped to 1.
		int category = wave.m_EnemyID / 1000;
		if(category > 1) {
			GameContext.GetInstance.ErrorMSG = "Wave data error: " + wave.m_EnemyID.ToString();
			category = 1;
		}
		
		// 텔레포트 위치 고정이므로, 스폰 시작 위치는 고정값이나 마찬가지다.
		Vector3 TilemaxPos = GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate().GetStartTriagleCenterPosition(wave.m_Location);
		
		// 동력기와 관련이 없는 아바타 유닛의 경우 포탈을 열어놨다가 바로 출동한다
		if(wave.m_EnemyID < 1000) {
			GameObject warpProduct = UnityEngine.Resources.Load("EnviFX/fx_TelePort") as GameObject;
			AudioSource warpSound = warpProduct.GetComponent<AudioSource>();
			// The teleport sound plays on spawn only when the sound-effect volume is non-zero.
			warpSound.playOnAwake = kGContext.soundManager.SEVolume == 0.0f ? false : true;
			
			GameObject.Instantiate(warpProduct, TilemaxPos, Quaternion.identity);
		}
		
		while(remainCount > 0) {
			info = new UnitSpawnInfoForEndless();
			info.startIndex = wave.m_Location;
			info.unitID = wave.m_EnemyID;
			info.addShild = wave.m_EnmeyAddShild;
			info.addEnergy = wave.m_EnemyAddEnergy;
			info.addAward = wave.m_EnemyAddMoney;
			info.BirthDay = wave.m_Index;
			info.maxUnitCount = wave.m_EnemyMaxCount;
			info.speedModifier = wave.m_EnemySpeed;
			
			int unitSpawnCount = 1;
			
			if(remainCount >= unitSpawnCount) {
				info.maxCount = unitSpawnCount;
				remainCount -= unitSpawnCount;
			}
			else {
				info.maxCount = remainCount;
				remainCount = 0;
			}
			
			// Queue index is walker queue count times category plus start location. For example,
			// with 4 walker queues, a flying wave at location 2 goes to queue 6, after walker
			// queues 0 to 3.
			unitCreateQueue[ ((walkUnitSpawnAreaNumber * category) + info.startIndex) ].Enqueue(info);
		}
		
		// first wave alert
		if(wave.m_Index == 1) {
			GameAssetManagers.GetInstance.ingameUI.MessageTextUI.DisplayInGameText(400);
			kGContext.voicePlayer.Play(1);
		}
		
		// new unit alert
		// first arrival of directly 'Fly-class' & 'Anit-air class' unit.
		string getEnemyID = wave.m_EnemyID.ToString();
		int cutID;
		
		if(getEnemyID.Length > 1) {
			// Takes the id's last two digits, so 1015 gives 15, which passes the check below. A
			// one-digit id uses its only digit.
			int.TryParse(getEnemyID.Substring(getEnemyID.Length-2, 2), out cutID);
		}
		else {
			int.TryParse(getEnemyID.Substring(getEnemyID.Length-1, 1), out cutID);
		}

		if(cutID > 14) {
			GameAssetManagers.GetInstance.ingameUI.MessageTextUI.DisplayInGameText(407);
			kGContext.voicePlayer.Play(8);
		}
	}
	
	public override UnitBase SpawnUnitModel(Vector3 pos, UnitSpawnInfo setUnit)
	{
		GameObject unitObject = unitFactory.NewUnitInstantiate(setUnit.unitID, pos, Quaternion.identity);
		UnitBase unitComponent = unitObject.transform.root.GetComponentInChildren<UnitBase>();
		
		// 엔드레스 모드에서는 유닛 뱅크를 쓰지 않는다. ( 언도 지금 유닛의 뱅크는 잠금된 상태이다 = 플레이 캐릭터만 유닛 뱅크를 쓰고 있는 상태 )
		UnitSpawnInfoForEndless endlessUnit = setUnit as UnitSpawnInfoForEndless;
		unitComponent.InitUnitPropertyEndless(endlessUnit.unitID, endlessUnit.addEnergy, endlessUnit.addShild, endlessUnit.speedModifier, endlessUnit.addAward, endlessUnit.startIndex);
		
		return unitComponent;
	}
	
	public override void UpdateUnitCreateQueue()
	{
		// Timing and dequeuing are inherited unchanged; units still come from this class's
		// SpawnUnitModel.
		base.UpdateUnitCreateQueue();
	}
}
