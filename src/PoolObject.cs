using UnityEngine;

/// <summary>
/// A single timed effect instance. A negative LifeTime means idle, and only an idle item can be
/// started.
/// </summary>
public class PoolObject
{
	public delegate void ApplyLifeTimeFunc(float delta);
	
	public ApplyLifeTimeFunc LifeTimeProcess;
	
	protected float LifeTime = -1.0f;
	
	protected GameObject EffectInstance;
	
	protected bool IsStarted;
	
	public bool IsSelectedInThisFrame;
	
	protected Vector3 v3ForCopy = new Vector3();

	private PoolObject()
	{
	}
	
	public static PoolObject CreatePoolObject(GameObject effect, float lifeTime, bool isDeath = false)
	{
		PoolObject poolObject = new PoolObject ();
		poolObject.Initialize (effect, lifeTime, isDeath);	
		return poolObject;
	}
	
	public float GetLifeTime {
		get { return LifeTime;}
	}

	// 컨스트럭트 패턴으로 사용합니다...
	public void Initialize (GameObject effect, float lifeTime, bool isDeathAfterLife = false)
	{
		if( effect == null) {
			Debug.LogError("Effect Instance is not passed. Check the function again.");
		}

		EffectInstance = effect;
		IsStarted = false;
		
		// Chooses what happens on expiry: the instance is either hidden for reuse or destroyed.
		if (isDeathAfterLife == true) {
			LifeTimeProcess = ApplyLifeTimeWithDeath;
		} else {
			LifeTimeProcess = ApplyLifeTime;
		}
	}
	
	public void Reset()
	{
		LifeTime = -1.0f;
		IsStarted = false;
	}
	
	public void Start(GameObject effect, float lifeTime, Transform position)
	{
		// lifeTime이 남아 있다면, 이펙트 생성을 하지 않겠습니다.
		
		// 이펙트의 현재 수명이 끝난 것만 다시 시작할 수 있습니다.
		if (LifeTime < 0.0f) {
			
			// Stops when the stored instance is missing. The passed effect is not used
			// otherwise.
			if(EffectInstance == false) return;
			
			EffectInstance.SetActiveRecursively(true);
			
			v3ForCopy = position.position;
			EffectInstance.transform.position = v3ForCopy;
			EffectInstance.transform.rotation = position.rotation;
			
			ParticleEmitter[] EffectEmitter = EffectInstance.GetComponentsInChildren<ParticleEmitter>();
			
			foreach(ParticleEmitter emit in EffectEmitter) {
				emit.emit = true;
			}
			
			IsStarted = true;
			LifeTime = lifeTime;
		}
	}
	
	public void Start(GameObject effect, float lifeTime, Vector3 position)
	{
		// lifeTime이 남아 있다면, 이펙트 생성을 하지 않겠습니다.
		
		// 이펙트의 현재 수명이 끝난 것만 다시 시작할 수 있습니다.
		if (LifeTime < 0.0f) {
			
			if(EffectInstance == false) return;
			
			EffectInstance.SetActiveRecursively(true);
			
			v3ForCopy = position;
			EffectInstance.transform.position = v3ForCopy;
			// Placement from a plain position uses no rotation.
			EffectInstance.transform.rotation = Quaternion.identity;
			
			ParticleEmitter[] EffectEmitter = EffectInstance.GetComponentsInChildren<ParticleEmitter>();
			
			foreach(ParticleEmitter emit in EffectEmitter) {
				emit.emit = true;
			}
			
			IsStarted = true;
			LifeTime = lifeTime;
		}
	}
	
	public bool IsUsable()
	{
		// An item already picked this frame is never handed out twice.
		if (IsSelectedInThisFrame == true) {
			return false;
		} else {
			return !IsStarted;
		}
	}

	private void ApplyLifeTime(float delta)
	{
		if (IsStarted == true) {
			// lifeTime이 -1 이 아닌, 실질 시간이라고 가정합니다. Difference 연산 수행합니다.
			LifeTime -= delta;
			
			if (LifeTime < 0.0f) {
				// Hiding the instance rather than destroying it lets the same object be restarted
				// later.
				EffectInstance.SetActiveRecursively(false);
				IsStarted = false;
			}
		}
	}
	
	private void ApplyLifeTimeWithDeath(float delta)
	{
		if (IsStarted == true) {
			// lifeTime이 -1 이 아닌, 실질 시간이라고 가정합니다. Difference 연산 수행합니다.
			LifeTime -= delta;
			
			if (LifeTime < 0.0f) {
				
				GameObject.Destroy(EffectInstance);
				
				// 이펙트가 삭제 요청 되었으므로, 시작도 안된 것으로 처리합니다.
				IsStarted = false;
			}
		}
	}

	public void Clear()
	{
		if (EffectInstance == true) {
			GameObject.Destroy (EffectInstance);
		}
	}
}
