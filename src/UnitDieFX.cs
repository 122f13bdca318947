/*
 * Spawns a unit's death effect from the UnitDieFxtable on a CEffectFactory found by tag. SetEffect
 * must run first: it stores the unit's model code as the id and clones that entry into FXtable.
 * PlayEffect takes the position offset and lifetime from FXtable, while the option-suffixed entry
 * picks the prefab.
 */
using UnityEngine;

public class UnitDieFX : MonoBehaviour
{
    private CEffectProperty FXtable;
    protected GameObject UnitDieEffect;
    protected ParticleEmitter[] emitter;
    protected string UnitID;
    private bool _effectState = true;
    private object _lock = new object();


    public bool effectState
    {
        get { return _effectState; }
        set { _effectState = value; }
    }

    public CEffectProperty EffectTable
    {
        get { return FXtable; }
    }
    public void SetEffect(CUnitTemplate UnitTemplate)
    {
        UnitID = UnitTemplate.m_ModelCode.ToString();
        CEffectFactory effectFactory = EffectFactory; 
        // FXtable is only set when the model code is in the table, and PlayEffect skips the effect
        // when it is not set.
        if (effectFactory.UnitDieFxtable.ContainsKey(UnitID))
            FXtable = effectFactory.UnitDieFxtable[UnitID].Clone() as CEffectProperty;
    }

    public void PlayEffect(Vector3 unitpos, string option)
    {
        CEffectFactory effectFactory = EffectFactory; 
        string id;
        if (option != "0")
            id = UnitID + option;
        else
            id = UnitID;
        // Needs an entry found by SetEffect, a lifeTime of 0 or more, and the suffixed id in the
        // table. Example with model 205 and option "1": the prefab comes from entry "2051", but
        // the offset and lifetime come from entry "205".
        if (FXtable != null && FXtable.lifeTime >= 0 && effectFactory.UnitDieFxtable.ContainsKey(id))
        {
            
            unitpos += FXtable.effectPos;
            UnitDieEffect = Instantiate(effectFactory.m_UnitDieEffects[effectFactory.UnitDieFxtable[id].effectNum], unitpos, Quaternion.identity) as GameObject;
            // The timer uses the base entry's lifeTime, not the suffixed one.
            Destroy(UnitDieEffect, FXtable.lifeTime);
        }
    }

    public void PutOutEffect()
    {
        foreach (ParticleEmitter ps in emitter)
        {
            ps.emit = false;
        }
        effectState = true;
    }

    public void DestroyEffect()
    {
        // UnitDieEffect holds only the most recently spawned effect.
        if (UnitDieEffect != null)
            Destroy(UnitDieEffect, FXtable.lifeTime);
    }

    /// <summary>
    /// Looks up the object tagged EffectFactory on every access and returns null when there is
    /// none.
    /// </summary>
    private CEffectFactory EffectFactory 
    {
        get 
        {

            CEffectFactory effect = null; ;
            GameObject objectFactory = GameObject.FindWithTag("EffectFactory");
            if (objectFactory != null) 
            {
                
            lock(_lock)
                {
                    effect = objectFactory.GetComponent<CEffectFactory>();
            }
            }
            return effect;
        }
    }



}
