/*
 * Runs a timed particle effect on its own object. Start turns every child emitter off, hides the
 * children when DelayStart is set, and rolls a start time and an end time. Update then switches
 * emission on at the start time and off at the end time, both measured on one clock from Start.
 * After emission stops, a PlayOnce object is destroyed a couple of seconds later. PutOutEffect
 * forces that stop path at once and sets PlayOnce, so destruction follows.
 */
using UnityEngine;

public class CommonFX : MonoBehaviour 
{
    public bool DelayStart = false;
    public float DelayStartTime = 0.0f;
    public float RandomTime = 0.0f;

    public E_FXSTYLE effectStyle;
    public bool PlayOnce = false;

	public Vector3 effectpos = new Vector3(0.0f, 0.0f, 0.0f);
	protected ParticleEmitter[] emitter;
	public float LifeTime = 5.0f;
	protected string UnitID = "";
	
	private float elapseTime = 0.0f;
	private bool EffectEmitOn = false;
    private float StartTimeResult;
    private float LifeTimeResult;
	// Use this for initialization
	public void Start () {
		// The offset is added to the current local position, so any placement the object already
		// had is kept.
		transform.localPosition += effectpos;
		emitter = transform.GetComponentsInChildren<ParticleEmitter>();
		foreach(ParticleEmitter obj in emitter)
		{
			if(obj != null)
				obj.emit = false;
		}

        if (DelayStart == true)
        {
            // The child objects are hidden until the start delay passes, so this component
            // stays active and Update keeps running.
            foreach (Transform child in transform)
                child.gameObject.SetActiveRecursively(false);
        }

        // RandomTime spreads both times evenly around their set values: with DelayStartTime 1 and
        // RandomTime 2, the start falls between 0 and 2 seconds.
        StartTimeResult = DelayStartTime + Random.Range(-RandomTime / 2.0f, RandomTime / 2.0f);
        LifeTimeResult = LifeTime + Random.Range(-RandomTime / 2.0f, RandomTime / 2.0f);
	}
	
	// Update is called once per frame
	protected void Update () {
		elapseTime += Time.deltaTime;
	
		// The end time counts from Start like the start time, not from the moment emission begins.
		if(LifeTimeResult > 0.0f)
		{
			if( elapseTime >= LifeTimeResult && EffectEmitOn)
			{
				foreach(ParticleEmitter obj in emitter)
				{
					if(obj != null)
						obj.emit = false;
				}
				// A negative life time moves Update into the removal branch; with -1 plus the
				// 3-second margin, a PlayOnce object is destroyed 2 seconds after emission stops.
				LifeTimeResult = -1.0f;
				elapseTime = 0.0f;
				EffectEmitOn = false;
			}
			else if(elapseTime >= StartTimeResult && EffectEmitOn == false)
			{
				foreach(ParticleEmitter obj in emitter)
				{
					if(obj != null)
						obj.emit = true;
				}
                if (DelayStart == true)
                {
                    // Reactivating the whole hierarchy undoes the hiding done in Start.
                    transform.gameObject.SetActiveRecursively(true);
                }
				EffectEmitOn = true;

			}
		}
		else if(LifeTimeResult <= 0.0f && elapseTime >= LifeTimeResult + 3.0f && PlayOnce == true)
		{
			Destroy(transform.gameObject);
		}
	}

	public void PutOutEffect()
	{
		foreach(ParticleEmitter obj in emitter)
		{
			if(obj != null)
				obj.emit = false;
		}
		LifeTimeResult = -1.0f;
		elapseTime = 0.0f;
		PlayOnce = true;
	}
}
