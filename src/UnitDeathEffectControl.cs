/*
 * Spawns a particle effect where a unit dies, choosing a prefab from DeathEffects by the unit's
 * model code, its size type and the id of the attacking tower. Callers reach it through a lazily
 * built singleton made from the "DeathEffects" resource prefab, and OnDestroy clears that
 * singleton so the next access rebuilds it. When OptimizationeManager reports it is not usable, a
 * bare "DummyParticle" object carrying only a ParticleTimer is returned instead, so PlayEffect can
 * still hand the unit instance id to a ParticleTimer.
 */
using UnityEngine;
using System;

public class UnitDeathEffectControl : MonoBehaviour
{
	/// <summary>
	/// Prefab slots by position: 0 to 5 for ordinary units, 6 for kills by towers in two id ranges,
	/// 7 to 11 for bosses, 12 for endless mode.
	/// </summary>
	public GameObject[] DeathEffects;

	private static UnitDeathEffectControl Instance = null;
	static public UnitDeathEffectControl GetInstance {
		get {
			// The prefab is loaded and instantiated only on first access or after OnDestroy reset
			// the field; if the resource is missing, null is returned and the next call tries
			// again.
			if( Instance == null ) {
				GameObject deathEffect = (GameObject)Resources.Load( "DeathEffects", typeof( GameObject ) );
				if(deathEffect)
				{
					Instance = ((GameObject)Instantiate(deathEffect)).GetComponent<UnitDeathEffectControl>();
					if( Instance == null ) {
						Debug.Log("퍽!!!");
					}
				}
			}
			return Instance;
		}
	}

	void OnDestroy() {
		// Clearing the static reference keeps GetInstance from handing out a destroyed component.
		Instance = null;    
	}

	public void PlayEffect(Transform target, CUnitTemplate unitInfo, int towerId = -1,int unitinstanceid =0 )
	{
		Vector3 pos = target.position;
		// Spawns the effect 0.2 units above the target's position.
		pos.y += 0.2f;

		UnityEngine.Object particle =  InstantiateEffectByUnitInfo(pos,unitInfo,towerId);

		if(!particle) return;

		GameObject go = (GameObject)particle;

		// Passes the dead unit's instance id to the effect's ParticleTimer; the dummy object from
		// the disabled path carries one too.
		ParticleTimer timer = go.GetComponent<ParticleTimer>();
		timer.instanceid = unitinstanceid;
	}

	public void PlayEffectForEndless (Transform target, int unitinstanceid)
	{
		if (!OptimizationeManager.Instance.Usable) {
			return;
		}

		Vector3 pos = target.position;
		pos.y += 0.2f;

		// Endless mode always uses slot 12, whatever the unit is.
		UnityEngine.Object particle = Instantiate (DeathEffects [12], pos, Quaternion.identity);

		if (!particle) {
			return;
		}
	}

	UnityEngine.Object  InstantiateEffectByUnitInfo(Vector3 pos, CUnitTemplate unitInfo,int attackTowerID)
	{
		if( !OptimizationeManager.Instance.Usable ) {
			GameObject go = new GameObject("DummyParticle");
			go.AddComponent<ParticleTimer>();	
			return go;
		}

		// Tower ids strictly between 300 and 400 or between 600 and 700 use slot 6 for model codes
		// below 5; for example, tower 350 with model 4 takes slot 6 instead of slot 0, while tower
		// 300 falls through.
		if(IsTowerasSameTower(attackTowerID,300,400) || IsTowerasSameTower(attackTowerID,600,700))
		{
			if(unitInfo.m_ModelCode < 5){
				return Instantiate(DeathEffects[6],pos,Quaternion.identity);
			}
		}

		if(unitInfo.m_ModelCode == 15){
			return BossEffect(unitInfo.m_ModelCode,pos);
		}else if(unitInfo.m_ModelCode == 1016) {
			return BossEffect(unitInfo.m_ModelCode,pos);
		}else if(unitInfo.m_ModelCode == 17) {
			return BossEffect(unitInfo.m_ModelCode,pos);
		}else if(unitInfo.m_ModelCode == 1018) {
			return BossEffect(unitInfo.m_ModelCode,pos);
		}else if(unitInfo.m_ModelCode == 19) {
			return BossEffect(unitInfo.m_ModelCode,pos);
		}else if(unitInfo.m_ModelCode == 1 || unitInfo.m_ModelCode == 4) {
			return Instantiate(DeathEffects[0],pos,Quaternion.identity);
		}else if(unitInfo.m_ModelCode == 2 || unitInfo.m_ModelCode== 3) {
			return Instantiate(DeathEffects[1],pos,Quaternion.identity);
		}else if(unitInfo.m_ModelCode == 5) {
			return Instantiate(DeathEffects[2],pos,Quaternion.identity);
		}else if(unitInfo.m_ModelCode == 6 || unitInfo.m_ModelCode == 7 ) {
			return Instantiate(DeathEffects[3],pos,Quaternion.identity);
		}
		else if(unitInfo.m_ModelCode > 1000 ) {
			return Instantiate(DeathEffects[5],pos,Quaternion.identity);
		}else if(unitInfo.m_SizeType < 2 ) {
			return Instantiate(DeathEffects[3],pos,Quaternion.identity);
		}	
		else {
			return Instantiate(DeathEffects[4],pos,Quaternion.identity);
		}
	}
	/// <summary>
	/// Both bounds are exclusive.
	/// </summary>
	bool IsTowerasSameTower (int towerid, int min, int max)
	{
		if(towerid > min && towerid < max)
		{
			return true;
		}
		return false;
	}

	UnityEngine.Object BossEffect(int id, Vector3 pos)
	{
		if( !OptimizationeManager.Instance.Usable ) {
			GameObject go = new GameObject("DummyParticle");
			go.AddComponent<ParticleTimer>();	
			return go;
		}

		// Boss codes map 15 to slot 7, 1016 to 8, 17 to 9, 1018 to 10 and 19 to 11; any other id
		// falls back to slot 7.
		if(id == 15) {
			return  Instantiate(DeathEffects[7],pos,Quaternion.identity);
		}else if(id == 1016) {
			return  Instantiate(DeathEffects[8],pos,Quaternion.identity);
		}else if(id == 17) {
			return Instantiate(DeathEffects[9],pos,Quaternion.identity);
		}else if(id == 1018) {
			return Instantiate(DeathEffects[10],pos,Quaternion.identity);
		}else if(id == 19) {
			return Instantiate(DeathEffects[11],pos,Quaternion.identity);
		}
		else {
			return Instantiate(DeathEffects[7],pos,Quaternion.identity);
		}
	}
}
