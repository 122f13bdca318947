/*
 * Plays a particle effect on demand, either continuously or in repeating on/off cycles. Awake
 * caches the transform and object, and SetEffect must run next to gather the child emitters,
 * switch them off and roll the first cycle's times. PlayEffect then either turns emission on at
 * once (negative LifeTime) or lets Update run the timed cycle (positive LifeTime). PutOutEffect
 * stops emission and re-arms PlayEffect, and DestroyEffect removes the object.
 */
using UnityEngine;

public class IntervalPlayFX : MonoBehaviour 
{
    public float StartTime = 0.0f;
    public float RandomTime = 0.0f;

    public E_FXSTYLE effectStyle;
    public bool StructFX = false;
    public bool PlayOnce = false;


	public Vector3 effectpos = new Vector3(0.0f, 0.0f, 0.0f);
	protected ParticleEmitter[] emitter;
	public float LifeTime = 5.0f;
	protected string UnitID = "";

	private float elapseTime = 0.0f;
	private bool EffectEmitOn = false;
    private float StartTimeResult;
    private float LifeTimeResult;
	
	/// <summary>
	/// True while the effect is idle and can be started by PlayEffect; false once playing, which is
	/// also what lets Update's timer run.
	/// </summary>
	private bool _effectState = true;
	public bool effectState
	{
		get
		{
			return _effectState;
		}
		set
		{
			_effectState = value;
		}
	}
	
	private Transform fxTransform;
	private GameObject refGameObject;
	
	public void SetEffect()
	{
		fxTransform.parent = transform;
		fxTransform.localPosition = effectpos;
		emitter = fxTransform.GetComponentsInChildren<ParticleEmitter>();
		foreach(ParticleEmitter obj in emitter)
		{
			if(obj != null)
				obj.emit = false;
		}

        if (StructFX == true)
        {
			HideStructure();
        }

        StartTimeResult = StartTime + Random.Range(-RandomTime / 2.0f, RandomTime / 2.0f);
        LifeTimeResult = LifeTime + Random.Range(-RandomTime / 2.0f, RandomTime / 2.0f);
	}
	
	public void PlayEffect()
	{
		if(_effectState)
		{
			// A negative LifeTime means continuous play with no timer; a LifeTime of exactly 0
			// starts neither here nor in Update.
			if(LifeTime < 0.0f)
			{
				foreach(ParticleEmitter obj in emitter)
				{
					if(obj != null)
					{
						obj.emit = true;
					}
				}
					
				
					if (StructFX == true)
					{
						refGameObject.SetActiveRecursively(true);
					}
			}
		}
		// Cleared even when nothing was started, so a second call does nothing until PutOutEffect
		// sets it again.
		_effectState = false;
	}

	public void PutOutEffect()
	{
		foreach(ParticleEmitter obj in emitter)
		{
			if(obj != null)
			{
				obj.emit = false;
			}
		}
		if (StructFX == true)
		{
			HideStructure();
		}
		// Update's timer pauses here and keeps its elapsed time and emit flag as they were.
		_effectState = true;
	}
	
	// A timed effect hides only its children, so this component stays active and Update can show
	// them again; any other effect hides its whole object.
	void HideStructure()
	{
		if (LifeTime > 0.0f)
		{
			foreach (Transform child in fxTransform)
				child.gameObject.SetActiveRecursively(false);
		}
		else
		{
			refGameObject.SetActiveRecursively(false);
		}
	}
	
	public void DestroyEffect()
	{
		Destroy(fxTransform.gameObject);
		_effectState = true;
	}
	
	// start init
	void Awake()
	{
		fxTransform = transform;
		refGameObject = gameObject;
	}

	// Update is called once per frame
	protected void Update () {
		if(_effectState == false && LifeTime > 0.0f)
		{
			elapseTime += Time.deltaTime;

			if( elapseTime >= LifeTimeResult && EffectEmitOn)
			{
				foreach(ParticleEmitter obj in emitter)
				{
					if(obj != null)
						obj.emit = false;
				}
				
				// With PlayOnce the object is removed at the end of the first cycle.
				if(PlayOnce)
				{
					DestroyEffect();
				}
				
				// Each cycle restarts the clock and rolls fresh times, so with StartTime 1,
				// LifeTime 3 and RandomTime 0 emission is off for 1 second and on for 2,
				// repeating.
				elapseTime = 0.0f;
				EffectEmitOn = false;

				StartTimeResult = StartTime + Random.Range(-RandomTime / 2.0f, RandomTime / 2.0f);
        		LifeTimeResult = LifeTime + Random.Range(-RandomTime / 2.0f, RandomTime / 2.0f);
			}
			else if(elapseTime >= StartTimeResult && EffectEmitOn == false)
			{
				foreach(ParticleEmitter obj in emitter)
				{
					if(obj != null)
						obj.emit = true;
				}
				if (StructFX == true)
				{
					refGameObject.SetActiveRecursively(true);
				}
				EffectEmitOn = true;
			}
		}
	}
}
