/*
 * Shows a tower's attack effect using effect rows fetched by model ID from the tagged
 * CEffectFactory. For a row with negative lifeTime, SetEffect builds one persistent child effect
 * with its emitters off and hides the tower's lights and animated children. PlayEffect switches
 * them all on and sets effectState false; PutOutEffect switches them off and sets it true. Rows
 * with non-negative lifeTime are instead spawned per shot and destroyed after lifeTime seconds.
 * SetEffect must run first, since the other methods read the ID, table copy and component arrays
 * it stores.
 */
using UnityEngine;
using Structures;

public class TowerAttackFX : MonoBehaviour {
	
	protected GameObject TowerAttackFx;
	protected ParticleEmitter[] emitter;
	protected Animation[] animations;
	protected string towerID;
	Light[] EffectLight;
	
	private GameObject optionAttackFx;
	
	
	CEffectProperty FXtable;
	
	private bool _effectState = true;

	private object _lock = new object();
	/// <summary>
	/// Searches the scene by tag on every access and returns null when no object carries the tag,
	/// so callers keep the result in a local for the rest of the method.
	/// </summary>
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
	
	protected float m_AnimationSpeed = 1.0f ;
	
	public float SetAnimationSpeed
	{
		set { 
			if (value > 0.0f)
			{
				m_AnimationSpeed = value;
			}
			else
			{
				m_AnimationSpeed = 1.0f;
			}
		}
	}
	
	/// <summary>
	/// Compares the model ID found under the root, divided by 100, with the given value: 312 / 100
	/// gives 3 by integer division. With no TowerBase it logs the root name and reports false.
	/// </summary>
	private bool CheckModelID(int compareValue)
	{
		TowerBase T = transform.root.GetComponentInChildren<TowerBase>();
		if (T)
			return ((T.towerModelID / 100) == compareValue) ? true : false;
		
		Debug.Log(transform.root.name);
		return false;
	}
	
	public void SetEffect( CTowerTemplate TowerTemplate ){
		
		// Runs only when the optimization manager allows effects or the tower's model ID divided
		// by 100 is 3.
		if ( OptimizationeManager.Instance.Usable == false && CheckModelID(3) == false)
			return;
		
		CEffectFactory EffectFactory = this.EffectFactory;
		
		if (EffectFactory != null) {
			towerID = TowerTemplate.m_ModelID.ToString();
			FXtable = EffectFactory.AttactFxtable[towerID].Clone() as CEffectProperty;
			
			// A negative lifeTime marks a looping effect, built once here as a child with its
			// emitters off.
			if(effectState && EffectFactory.AttactFxtable[towerID].lifeTime < 0.0f){
				TowerAttackFx = Instantiate(EffectFactory.m_TowerEffects[FXtable.effectNum] , transform.position , transform.rotation) as GameObject;
				TowerAttackFx.transform.parent = transform;;
				TowerAttackFx.transform.localPosition = FXtable.effectPos;
				
				// 아틸러리인 경우 
				if (towerID == "223")
				{
					// Keeps the tower's world pitch and yaw as the local rotation and zeroes the
					// roll.
					TowerAttackFx.transform.localRotation = Quaternion.Euler(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, 0.0f);
				}
				TowerAttackFx.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
				
				emitter = TowerAttackFx.GetComponentsInChildren<ParticleEmitter>();
				
				foreach(var emit in emitter)
				{
					if(emit != null)
					{
						emit.emit = false;
						if (towerID == "311" || towerID == "312" || towerID == "323" || towerID == "324")
						{
							// Scales particle life, emission and speed by attack range over 3. A
							// range of 6 doubles each value.
							emit.minEnergy *= TowerTemplate.m_AttackMaxRange / 3.0f;
							emit.maxEnergy *= TowerTemplate.m_AttackMaxRange / 3.0f;
							emit.minEmission *= TowerTemplate.m_AttackMaxRange / 3.0f;
							emit.maxEmission *= TowerTemplate.m_AttackMaxRange / 3.0f;
							emit.localVelocity *= TowerTemplate.m_AttackMaxRange / 3.0f;
						}
					}
				}
			}			
		}
		
		EffectLight = transform.GetComponentsInChildren<Light>();
		
		foreach(Light light in EffectLight)
		{
			if(light!=null)
				light.gameObject.SetActiveRecursively(false);
		}
		
		animations = transform.GetComponentsInChildren<Animation>();
		foreach(Animation anim in animations)
		{
			if(anim && anim.gameObject.active) anim.gameObject.SetActiveRecursively(false);
		}
	}
	
	public void PlayEffect( string option ) {
		
		if ( OptimizationeManager.Instance.Usable == false && CheckModelID(3) == false)
			return;
		
		CEffectFactory EffectFactory = this.EffectFactory;
		
		if (EffectFactory != null) {
			
			string strTowerID;
			// Option "0" means no variant. Otherwise the option is appended to the ID, so tower
			// 311 with option 2 uses key "3112".
			if(option != "0")
			{
				strTowerID = towerID + option;
			}
			else
			{
				strTowerID = towerID;
			}
			
			
			if(effectState && FXtable.lifeTime < 0.0f)
			{
				foreach(var emit in emitter)
				{
					if(emit != null) emit.emit = true;
				}
				
				// A non-"0" option adds a second copy of the base effect, kept in optionAttackFx
				// so PutOutEffect can destroy it.
				if(option != "0")
				{
					optionAttackFx = Instantiate(EffectFactory.m_TowerEffects[FXtable.effectNum] , transform.position , transform.rotation) as GameObject;
					optionAttackFx.transform.parent = transform;;
					optionAttackFx.transform.localPosition = FXtable.effectPos;
				}
				
				foreach(Light light in EffectLight)
				{
					if(light != null)
						light.gameObject.SetActiveRecursively(true);
				}
				
				foreach(Animation anim in animations)
				{
					if(anim && !anim.gameObject.active)
					{
						anim.gameObject.SetActiveRecursively(true);
						if(anim.clip!=null)
						{
							string clipName = anim.clip.name ;
							// A clip that is still playing is stopped and replayed, so each shot
							// starts it from the beginning.
							if(!anim.IsPlaying(clipName)) {
								anim.Play(clipName);
							} else {
								anim.Stop(clipName);
								anim.Play(clipName);
							}
						}
					}
				}	
				effectState = false;
			}
			else if(EffectFactory.AttactFxtable[strTowerID].lifeTime >= 0.0f) {
				var variantFx = EffectFactory.AttactFxtable[strTowerID];
				TowerAttackFx = Instantiate(EffectFactory.m_TowerEffects[variantFx.effectNum] , transform.position , transform.rotation) as GameObject;
				TowerAttackFx.transform.parent = transform;;
				TowerAttackFx.transform.localPosition = variantFx.effectPos;
				Destroy(TowerAttackFx, variantFx.lifeTime );
			}
		}
	}
	
	public void PlayEffect( Transform tm ) {
		
		if ( OptimizationeManager.Instance.Usable == false && CheckModelID(3) == false)
			return;
		
		CEffectFactory EffectFactory = this.EffectFactory;
		
		if (EffectFactory != null) {
			if(EffectFactory.AttactFxtable[towerID].lifeTime >= 0.0f) {
				// Spawns at the given transform plus the table offset in world space, not parented
				// to the tower.
				Vector3 effectPos = new Vector3(tm.position.x + FXtable.effectPos.x, tm.position.y + FXtable.effectPos.y, tm.position.z + FXtable.effectPos.z);
				TowerAttackFx = Instantiate(EffectFactory.m_TowerEffects[FXtable.effectNum] , effectPos , tm.rotation) as GameObject;
				Destroy(TowerAttackFx, FXtable.lifeTime );
			}
		}
	}
	
	public void PutOutEffect() {
		
		if(optionAttackFx != null)
		{
			Destroy(optionAttackFx);
			optionAttackFx = null;
		}
		
		foreach(var emit in emitter)
		{
			if(emit != null)
				emit.emit = false;
		}
		
		foreach(Light light in EffectLight)
		{
			if(light != null)
				light.gameObject.SetActiveRecursively(false);
		}
		
		foreach(Animation anim in animations)
		{
			if(anim && anim.gameObject.active)
			{
				// Animations are stopped before their objects are hidden. Resetting effectState
				// lets the next PlayEffect switch everything on again.
				if(anim.isPlaying) anim.Stop();
				anim.gameObject.SetActiveRecursively(false);
			}
		}	
		effectState = true;
	}
	
	public void DestroyEffect() {
		if(optionAttackFx != null)
		{
			Destroy(optionAttackFx);
			optionAttackFx = null;
		}
		if(TowerAttackFx != null)
		{
			Destroy(TowerAttackFx);
		}
		effectState = true;
	}
	public void Stop()
	{
		Destroy(this.gameObject);
	}
}
