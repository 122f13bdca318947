/*
 * Plays a unit's attack effect from its row in the tagged CEffectFactory, and does nothing while
 * the optimization manager's Usable is false. A looping row gives one persistent emitter effect
 * that PlayEffect() and PutOutEffect() toggle. A non-negative row is spawned per shot and
 * destroyed after lifeTime seconds. PlayEffect(Transform) spawns at a target through an ObjectPool
 * of four PoolObjects, which Update ticks every frame and OnDestroy destroys.
 */
using UnityEngine;
using Structures;

public class UnitAttackFX : MonoBehaviour {
	
	CEffectProperty FXtable;
	protected GameObject UnitAttackEffect;
	protected ParticleEmitter[] emitter;
	protected string UnitID;
	
	protected ObjectPool EffectInstancePool = new ObjectPool(4);
	
	private bool _effectState = true;
	
	private object _lock = new object();
	private CEffectFactory EffectFactory {
		get {
			CEffectFactory rv = null;
			GameObject go = GameObject.FindWithTag("EffectFactory") ;
			if (go != null)
			{
				lock(_lock)
				{
					rv = go.GetComponent<CEffectFactory>() ;	
				}
			}
			return rv;
		}
	}
	
	public bool effectState{
		get {
			return _effectState;
		} set {
			_effectState = value;
		}
	}
	
	public CEffectProperty EffectTable
	{
		get {
		    return FXtable;
		}
	}
	
	public void SetEffect( CUnitTemplate UnitTemplate ){
		
		if ( OptimizationeManager.Instance.Usable == false)
			return;

		UnitID = UnitTemplate.m_ModelCode.ToString() ;
		
		CEffectFactory EffectFactory = this.EffectFactory;
		
		// Units without a row get no effect. A looping row builds one child effect with its
		// emitters off.
		if(EffectFactory.UnitAttackFxtable.ContainsKey(UnitID)) {
			FXtable = EffectFactory.UnitAttackFxtable[UnitID].Clone() as CEffectProperty;
			if(effectState && FXtable.lifeTime < 0.0f)
			{
				UnitAttackEffect = Instantiate(EffectFactory.m_UnitAttackEffects[FXtable.effectNum] , transform.position , transform.rotation ) as GameObject;
				UnitAttackEffect.transform.parent = transform;
				UnitAttackEffect.transform.localPosition = FXtable.effectPos;
				
				emitter = UnitAttackEffect.GetComponentsInChildren<ParticleEmitter>();				
				
				foreach(var emit in emitter) emit.emit = false;			
			}
		}
	}
	
	public void PlayEffect() {
		if ( OptimizationeManager.Instance.Usable == false)
			return;
		
		CEffectFactory EffectFactory = this.EffectFactory;

		if (EffectFactory.UnitAttackFxtable.ContainsKey(UnitID)) {
			if(effectState && EffectFactory.UnitAttackFxtable[UnitID].lifeTime < 0.0f)
			{
				foreach(var emit in emitter) {
					if(emit != null) emit.emit = true;
				}
				effectState = false;
			}
			else if(EffectFactory.UnitAttackFxtable[UnitID].lifeTime >= 0.0f) {
				// Uses the prefab index and offset that SetEffect copied, so SetEffect must
				// already have run for this unit.
				UnitAttackEffect = Instantiate(EffectFactory.m_UnitAttackEffects[FXtable.effectNum] , transform.position , transform.rotation ) as GameObject;
				UnitAttackEffect.transform.parent = transform;
				UnitAttackEffect.transform.localPosition = FXtable.effectPos;
				Destroy(UnitAttackEffect, FXtable.lifeTime );
			}
			
		}
	}
	public void PlayEffect(Transform targetTransform ) {
		if ( OptimizationeManager.Instance.Usable == false)
			return;
		
		CEffectFactory EffectFactory = this.EffectFactory;

		if (EffectFactory.UnitAttackFxtable.ContainsKey(UnitID) == false)
			return;
		
		// The first four calls each create and register a new effect. After that, the pool hands
		// back an idle item or, when all are running, the one closest to expiring, restarted at
		// the new target.
		if(!EffectInstancePool.IsFullStocked ()) 
		{
			UnitAttackEffect = Instantiate(EffectFactory.m_UnitAttackEffects[FXtable.effectNum] , targetTransform.position , targetTransform.rotation) as GameObject;
			// Made without the death flag, so on expiry the instance is deactivated rather than
			// destroyed and stays reusable.
			PoolObject poolObject = PoolObject.CreatePoolObject (UnitAttackEffect, EffectFactory.UnitAttackFxtable[UnitID].lifeTime);
			poolObject.Start (UnitAttackEffect, EffectFactory.UnitAttackFxtable[UnitID].lifeTime, targetTransform);
			EffectInstancePool.RegisterObjectToPool (poolObject);
		}
		else
		{
			PoolObject poolObject = EffectInstancePool.GetUsableItem (true);
			poolObject.Start (null, EffectFactory.UnitAttackFxtable[UnitID].lifeTime, targetTransform);
		}
	}

	public void PutOutEffect() {
		foreach(var emit in emitter)
		{
			if(emit != null) emit.emit = false;
		}
		effectState = true;
	}
	
	public void DestroyEffect() {
		if( UnitAttackEffect != null ) {
			Destroy(UnitAttackEffect) ;
		}
	}
	
	protected void Update()
	{
		// Without this per-frame tick, pooled lifetimes never run down and pooled effects never
		// finish.
		EffectInstancePool.Update ();
	}
	
	protected void OnDestroy()
	{
		EffectInstancePool.ClearGameObject ();
	}
}
