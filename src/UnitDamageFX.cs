/*
 * Spawns and removes particle effect prefabs for a tower's shots and for hits on units. The
 * settings come from tables on a CEffectFactory found by tag on every call. Each table is keyed by
 * a string id: the tower id given to SetEffect or a unit's model id, with an option suffix
 * appended unless the option is the no-option value. A negative lifeTime marks an effect that
 * stays until it is put out; a positive one marks an effect destroyed after that many seconds.
 * effectState, the per-unit FireEffectList and the last-used emitter array link the play calls to
 * the PutOut and Destroy calls, and each play call does nothing while OptimizationeManager reports
 * it is not usable.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitDamageFX : MonoBehaviour
{
  /// <summary>
  /// Last damage-table entry looked up; its lifeTime also sets the delay in ParentNull,
  /// DestroyEffect and DestroyBullet.
  /// </summary>
  private CEffectProperty FXtable;
  /// <summary>
  /// Emitters of the last effect started or stopped; PutOutEffect acts on whichever array was
  /// stored last.
  /// </summary>
  protected ParticleEmitter[] emitter;
  /// <summary>
  /// String form of the id from SetEffect, and the prefix of every damage-table key.
  /// </summary>
  private string towerID;
  /// <summary>
  /// Counts PlayHitEffect calls since the last timed hit effect.
  /// </summary>
  private int attackCount = 0;
  private CEffectProperty HitFXtable;
  private GameObject UnitDamageFx;
  private GameObject UnitHitFx;
  private GameObject BulletFX;
  /// <summary>
  /// True while PlayEffect may spawn a new persistent damage effect; PlayEffect clears it, and the
  /// PutOut and Destroy methods set it again.
  /// </summary>
  private bool _effectState = true;
  private object _lock = new object();

  /// <summary>
  /// One persistent fire effect per unit id. PlayEffects spawns at most one per unit until
  /// PutOutEffects or DestroyEffect removes it.
  /// </summary>
  private Dictionary<int, GameObject> FireEffectList = new Dictionary<int, GameObject>();


  public bool effectState
  {
    get { return _effectState; }
    set { _effectState = value; }
  }

  public CEffectProperty EffectTable
  {
    get { return FXtable; }
  }

  /// <summary>
  /// Towerid를 기준으로 Hit
  /// </summary>
  /// <param name="_modeID"></param>
  public void SetEffect(int _modeID)
  {
    // Stored as a string so an option can be appended, e.g. 101 with option "2" gives the key
    // "1012".
    towerID = _modeID.ToString();
  }

  /// <summary>
  /// unitid 기준으로 플레이.
  /// </summary>
  /// <param name="_unitid"></param>
  public void PlayEffect(int _unitid)
  {
   
      if (OptimizationeManager.Instance.Usable == false)
          return;
      CEffectFactory effectFactory = EffectFactory;
      UnitBase unit = UnitPool.GetInstance[_unitid];
      if (effectFactory != null)
      {
        if (unit != null)
        {
          // If the key is missing, FXtable keeps the entry from an earlier call and that entry is
          // used again; the method returns only when no entry was ever stored.
          if (effectFactory.DamageFxtable.ContainsKey(towerID))
            FXtable = effectFactory.DamageFxtable[towerID].Clone() as CEffectProperty;
          if (FXtable == null)
            return;

          // Persistent effect: it is spawned only while effectState is true, so repeated calls do
          // not stack copies, and its emitters are switched on explicitly.
          if (effectState && FXtable.lifeTime < 0)
          {
            UnitDamageFx = Instantiate(effectFactory.m_UnitDamageEffects[FXtable.effectNum], unit.getCenterWeight(), Quaternion.identity) as GameObject;
            if (UnitDamageFx != null)
            {
              emitter = UnitDamageFx.GetComponentsInChildren<ParticleEmitter>();
              foreach (ParticleEmitter ps in emitter) ps.emit = true;
            }
            effectState = false;
          }
          else if (FXtable.lifeTime > 0)
          {
            // Timed effect: it is spawned on every call and destroyed after lifeTime seconds. A
            // lifeTime of exactly 0 spawns nothing.
            UnitDamageFx = Instantiate(effectFactory.m_UnitDamageEffects[FXtable.effectNum], unit.getCenterWeight(), Quaternion.identity) as GameObject;
            effectState = false;
            Destroy(UnitDamageFx, FXtable.lifeTime);
          }
        }
        // Runs on every call for a persistent effect, re-parenting it to the unit and moving it to
        // the unit's center so it follows the unit.
        if (FXtable != null && FXtable.lifeTime < 0)
        {
          if (!(effectFactory == null || unit == null || UnitDamageFx == null))
          {
            UnitDamageFx.transform.parent = unit.transform;
            UnitDamageFx.transform.position = unit.getCenterWeight();
          }
        }
      }

  }

  //총알 이펙트
  //경로를 따라서 플레이
  public void PlayEffect(Transform tm, string option)
  {
      if(OptimizationeManager.Instance.Usable == false)
          return;
      CEffectFactory effectFactory = EffectFactory;
      if (effectFactory != null)
      {
          string id;
          // Here "-1" means no suffix, while PlayEffects and PlayHitEffect use "0".
          if (option != "-1")
              id = towerID + option;
          else
              id = towerID;

          FXtable = effectFactory.DamageFxtable[id];
          // Only timed entries (lifeTime above 0) spawn anything here.
          if (effectFactory.DamageFxtable[id].lifeTime > 0)
          {
              // Option "1" keeps the effect parented to tm with no timer, and ParentNull detaches
              // it later and starts the timer. Other options spawn at tm's position plus effectPos
              // and expire after lifeTime.
              if (option == "1")
              {
                  BulletFX = Instantiate(effectFactory.m_UnitDamageEffects[FXtable.effectNum], tm.position, Quaternion.identity) as GameObject;
                  BulletFX.transform.parent = tm;
              }
              else
              {
                  Vector3 vEffectPos = new Vector3(tm.position.x + FXtable.effectPos.x, tm.position.y + FXtable.effectPos.y, tm.position.z + FXtable.effectPos.z);
                  BulletFX = Instantiate(effectFactory.m_UnitDamageEffects[FXtable.effectNum], vEffectPos, Quaternion.identity) as GameObject;
                  Destroy(BulletFX, FXtable.lifeTime);
              }
              effectState = false;
          }
         
       }
  }

  public GameObject PlayEffects(Transform tm, int unitid, string option)
  {
      if (OptimizationeManager.Instance.Usable == false)
          return null;
      CEffectFactory effectFactory = EffectFactory;
    
      if (effectFactory != null)
      {
          string id;
          // "0" means no suffix.
          if (option != "0")
              id = towerID + option;
          else
              id = towerID;

          FXtable = effectFactory.DamageFxtable[id];
         // Persistent per-unit effect: created once per unit id at the unit's center, parented to
         // tm, and stored so that later calls for the same unit create no second copy.
         if (FXtable.lifeTime < 0 && FireEffectList.ContainsKey(unitid) ==false)
         {
              UnitBase unit = UnitPool.GetInstance[unitid];
              if (unit != null)
              {
                  BulletFX = Instantiate(effectFactory.m_UnitDamageEffects[FXtable.effectNum], unit.getCenterWeight(), Quaternion.identity) as GameObject;
                  BulletFX.transform.parent = tm;
                  FireEffectList.Add(unitid, BulletFX);
                  return FireEffectList[unitid];
              }
         }
        else if (FXtable.lifeTime > 0)
        {
              // Timed effect: placed at the unit's center, or at tm when the unit is not in the
              // pool, and parented to tm's root. It is not destroyed here.
              UnitBase unit = UnitPool.GetInstance[unitid];
              Vector3 pos;
              if (unit != null)
                  pos = unit.getCenterWeight();
              else
                  pos = tm.position;
            
                  BulletFX = Instantiate(effectFactory.m_UnitDamageEffects[FXtable.effectNum], pos, Quaternion.identity) as GameObject;
                  BulletFX.transform.parent = tm.transform.root;                  
          }
         // Returns the BulletFX field. For a unit that already has a fire effect, this is whatever
         // an earlier call spawned.
         return BulletFX;
      }
      return null;
  }

  public void PlayHitEffect(int unitid, string option, int AttackDelay)
  {
      if (OptimizationeManager.Instance.Usable == false)
          return;
      UnitBase unit = UnitPool.GetInstance[unitid];
      if (unit != null)
      {
          string id;
          string modelid = unit.getModelID().ToString();
          if (option != "0")
              id = modelid + option;
          else
              id = modelid;
          CEffectFactory effectFactory = EffectFactory;
          HitFXtable = effectFactory.UnitHitFxtable[id].Clone() as CEffectProperty;

          // Example with AttackDelay 3 and a timed entry: the first two calls only count, and the
          // third spawns the effect and resets the count to 0.
          attackCount += 1;
          // A persistent hit effect is spawned once and reused while UnitHitFx exists.
          if (HitFXtable.lifeTime < 0 && UnitHitFx == null)
          {
              UnitHitFx = Instantiate(effectFactory.m_UnitHitEffects[HitFXtable.effectNum], unit.getCenterWeight(), Quaternion.identity) as GameObject;
              if (UnitHitFx != null)
              {
                  emitter = UnitHitFx.GetComponentsInChildren<ParticleEmitter>();
                  foreach (ParticleEmitter ps in emitter) ps.emit = true;
              }
          }
          else if (attackCount >= AttackDelay && HitFXtable.lifeTime > 0)
          {
              UnitHitFx = Instantiate(effectFactory.m_UnitHitEffects[HitFXtable.effectNum], unit.getCenterWeight(), Quaternion.identity) as GameObject;
              Destroy(UnitHitFx, HitFXtable.lifeTime);
              attackCount = 0;
          }
          // Keeps the persistent hit effect at the unit's center on every call.
          if (HitFXtable.lifeTime < 0)
              UnitHitFx.transform.position = unit.getCenterWeight();
      }
  }


  /// <summary>
  /// Pairs with PlayEffect(tm, "1"). It detaches the effect from tm so the effect stays where it
  /// is, then destroys it after the current FXtable lifeTime.
  /// </summary>
  public void ParentNull()
  {
      BulletFX.transform.parent = null;
      Destroy(BulletFX, FXtable.lifeTime);
  }

  /// <summary>
  /// 이펙트의 액티브 끔.
  /// </summary>
  public void PutOutEffect()
  {
      // effectState is set inside the loop, so it changes only when the stored array holds at
      // least one emitter.
      if (emitter != null)
      {
          foreach (ParticleEmitter ps in emitter)
          {
              ps.emit = false;
              effectState = true;
          }
      }
  }

  public void PutOutEffects(int _unitID)
  {

      if (FireEffectList.ContainsKey(_unitID) && FireEffectList[_unitID] != null)
      {
          
              // Replaces emitter with this unit's emitters, so a later PutOutEffect acts on these.
              emitter = FireEffectList[_unitID].GetComponentsInChildren<ParticleEmitter>();
              foreach (ParticleEmitter ps in emitter)
              {
                  ps.emit = false;
              }
              // Emission is stopped first and the object is removed after 3 seconds. Removing the
              // key lets PlayEffects create a fresh effect for that unit.
              Destroy(FireEffectList[_unitID], 3.0f);
              FireEffectList.Remove(_unitID);
          

      }
  }
  //이펙트 파괴
  public void DestroyEffect()
  {
      if (UnitDamageFx != null)
          Destroy(UnitDamageFx, FXtable.lifeTime);
      if(UnitHitFx != null)
          Destroy(UnitHitFx, FXtable.lifeTime);
      // Fire effects are stopped and destroyed after 1 second. The dictionary is cleared after the
      // loop, because changing it inside foreach would throw.
      foreach (KeyValuePair<int, GameObject> _unit in FireEffectList)
      {


          if (_unit.Value != null)
          {
              emitter = _unit.Value.GetComponentsInChildren<ParticleEmitter>();
              foreach (ParticleEmitter ps in emitter)
              {
                  if (ps != null)
                      ps.emit = false;
              }
              Destroy(_unit.Value, 1.0f);
          }


      }
      FireEffectList.Clear();
      effectState = true;
  }

  //총약 이펙트 파괴
  public void DestroyBullet()
  {
      // Unity's object truth test is also false for an object that has already been destroyed.
      if (BulletFX)
          Destroy(BulletFX, FXtable.lifeTime);
      effectState = true;
  }

  /// <summary>
  /// Looks up the tagged factory object on every access and returns null when the scene has none.
  /// </summary>
  private CEffectFactory EffectFactory
  {
      get
      {

          CEffectFactory effect = null; ;
          GameObject objectFactory = GameObject.FindWithTag("EffectFactory");
          if (objectFactory != null)
          {

              lock (_lock)
              {
                  effect = objectFactory.GetComponent<CEffectFactory>();
              }
          }
          return effect;
      }
  }
}
