/*
 * Holds the settings for spawning one effect (number, timing, position, style and whether it
 * follows an object) and can copy them.
 */
using UnityEngine;

public class CEffectProperty : System.ICloneable
{
    public GameObject effectObject;
    public ParticleEmitter[] emitter;
    public int effectNum;
    public Vector3 effectPos;
    public float elapseTime;
    public int effectStyle;
    public bool followObject;
    public float startTime;
    public float lifeTime;

    public CEffectProperty(int _effectNum, float _startTime, float _lifeTime, Vector3 _effectPos, int _effectStyle, bool _followObject)
    {
        effectNum = _effectNum;
        startTime = _startTime;
        lifeTime  = _lifeTime;       
        effectPos = _effectPos;
        effectStyle = _effectStyle;
        followObject = _followObject;       
    }

    /// <summary>
    /// A start and life time of -1 mark these values as unset.
    /// </summary>
    public CEffectProperty()
    {
        startTime = -1;
        lifeTime = -1; 
    }

    /// <summary>
    /// Copies only the six constructor settings; effectObject, emitter and elapseTime start unset
    /// in the copy.
    /// </summary>
    public object Clone()
    {
        CEffectProperty clone = new CEffectProperty();

        clone.effectNum = this.effectNum;
        clone.startTime = this.startTime;
        clone.lifeTime  = this.lifeTime;
        clone.effectPos = this.effectPos;
        clone.effectStyle = this.effectStyle;
        clone.followObject = this.followObject;

        return clone;
    }
}
