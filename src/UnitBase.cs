using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every enemy unit (UnitWalking, UnitFlying). Awake registers the unit with UnitPool for
/// its id; the unit leaves the pool when it dies or is destroyed. It holds HP and shield, runs the
/// second states (slow, burn, poison, shield off) over time, and each frame picks its state and
/// target, animates and acts through the virtuals its subclasses override.
/// </summary>
public class UnitBase : MonoBehaviour
{
	public enum UNIT_STATE
	{
		SPAWN,
		MOVE,
		ATTACK,
		DIE
	}
	
	/// <summary>
	/// Also the slot of each state in m_SecondState (UNITBASE_CONSTANTS.SECOND_STATUS_*).
	/// </summary>
	public enum SECOND_STATE
	{
		DOWNSPEED,
		BURN,
		POISON,
		INVALITYSHILD
	}
	
	private int _id;
	
	public int m_TargetCoreID;
	
	protected object _lock = new object();
	
	protected Animation ani;
	
	public UNIT_STATE m_UnitState = UNIT_STATE.SPAWN;
	
	public CUnitTemplate m_UnitTemplate;
	
	public SecondState[] m_SecondState;
	
	protected IntervalPlayFX[] m_UnitIntervalEffect;
	protected TowerTrailFX[] m_UnitTrailEffect;
	protected UnitAttackFX m_UnitAttackEffect;
	protected EffectSoundPlayer m_EffectSoundPlayer;
	
	protected float m_AttackTime;
	
	/// <summary>
	/// False while the units are held (time stop, game over): they neither move nor attack.
	/// </summary>
	public bool isMoving = true;
	
	/// <summary>
	/// Set on units whose shots are bullets; the bullet then plays the hit effect.
	/// </summary>
	public bool isBulletExist = false;
	
	/// <summary>
	/// Number of the wave the unit came with.
	/// </summary>
	public int BirthDay;
	
	public float m_UnitEnegy;
	public float m_UnitShield;
	public float m_MaxUnitEnegy;
	public float m_MaxUnitShield;
	
	public int m_AddUnitAward;
	
	/// <summary>
	/// The spawn point (flying route) the unit started from.
	/// </summary>
	public int seqSplineGuide;
	
	/// <summary>
	/// The tower that dealt the killing blow.
	/// </summary>
	public int attackTowerId;
	
	/// <summary>
	/// Non-zero only on the last unit of a wave: the wave's unit count.
	/// </summary>
	public int unitCountOfWave;
	
	protected int BulletArrayIndex;
	
	public float SecondMaterialCutOffSpeed = 1.0f;
	
	public float speedmove;
	
	/// <summary>
	/// Normalised time of the current clip (0 at its start, 1 at its end).
	/// </summary>
	protected float m_CurrentAniTime;
	
	/// <summary>
	/// Height of the body's centre above the unit's origin.
	/// </summary>
	public float centerHeight = 0.3f;
	
	protected Vector3 forwardforAngleTarget;
	
	/// <summary>
	/// Cores within reach, added as the unit's range meets them.
	/// </summary>
	public List<int> m_TargeCoretList = new List<int>();
	
	private static CUnitHPBarEmitter hpBarEmitter;
	
	private AnimationClip aniClip;
	private float aniTime;
	private bool aniLoopEnded;
	
	public int id {
		get { return _id; }
	}
	
	public Vector3 positionUnit {
		get { return transform.root.position; }
		set { transform.root.position = value; }
	}
	
	protected virtual void Awake()
	{
		_id = UnitPool.GetInstance.Register(this);
		
		ani = transform.root.GetComponentInChildren<Animation>();
		
		m_SecondState = new SecondState[UNITBASE_CONSTANTS.SECOND_STATUS_MAX_COUNT];
		m_SecondState[UNITBASE_CONSTANTS.SECOND_STATUS_DOWNSPEED] = new SecondStateDownSpeed();
		m_SecondState[UNITBASE_CONSTANTS.SECOND_STATUS_BURN] = new SecondStateBurn();
		m_SecondState[UNITBASE_CONSTANTS.SECOND_STATUS_POISON] = new SecondStateBurn();
		m_SecondState[UNITBASE_CONSTANTS.SECOND_STATUS_INVALITYSHILD] = new SecondStateInvalidityShild();
	}
	
	protected virtual void Start()
	{
		m_EffectSoundPlayer = transform.root.GetComponentInChildren<EffectSoundPlayer>();
		
		SetUnitEffect();
		
		if(hpBarEmitter == null) {
			hpBarEmitter = FindObjectOfType(typeof(CUnitHPBarEmitter)) as CUnitHPBarEmitter;
		}
		
		if(hpBarEmitter != null) {
			hpBarEmitter.AddHPBar(this);
		}
		
		if(m_UnitState == UNIT_STATE.SPAWN) {
			PlayAnimation(UnitAniState.spawn, true);
		}
	}
	
	protected virtual void Update()
	{
		if(!GameContext.GetInstance.stage) {
			return;
		}
		
		float deltaTime = Time.deltaTime;
		
		UpdateAnimationTime(deltaTime);
		UpdateSecondState(deltaTime);
		
		SetUnitStateAndTarget();
		SetUnitAnimation();
		DoAction(deltaTime);
	}
	
	protected virtual void OnDestroy()
	{
		Unregister();
	}
	
	/// <summary>
	/// Leaves the pool, but only its own entry: after UnitPool.DestoryUnits the id may already
	/// belong to a new unit.
	/// </summary>
	private void Unregister()
	{
		UnitPool pool = UnitPool.GetInstance;
		if(object.ReferenceEquals(pool[id], this)) {
			pool.Unregister(id);
		}
	}
	
	#region Init
	
	public void InitUnitProperty(int unitID, float addShild = 0, float addEnergy = 0, int addAward = 0, int startIndex = 0)
	{
		SetUnitProperty(unitID, addShild, addEnergy, 1.0f, addAward, startIndex);
	}
	
	/// <summary>
	/// Endless mode also scales the move speed.
	/// </summary>
	public void InitUnitPropertyEndless(int unitID, float addEnergy, float addShild, float speedModifier, int addAward, int startIndex)
	{
		SetUnitProperty(unitID, addShild, addEnergy, speedModifier, addAward, startIndex);
	}
	
	/// <summary>
	/// A checkpoint unit: the add slots carry its saved maximum shield and HP, then its current ones.
	/// </summary>
	public void RestoreUnitProperty(int unitID, float addShild, float addEnergy, float shield, float hp, int addAward, int startIndex)
	{
		SetUnitProperty(unitID, 0, 0, 1.0f, addAward, startIndex);
		
		m_MaxUnitShield = addShild;
		m_MaxUnitEnegy = addEnergy;
		m_UnitShield = shield;
		m_UnitEnegy = hp;
	}
	
	/// <summary>
	/// HP and shield are the template's plus what the wave adds; the range trigger gets the attack
	/// range.
	/// </summary>
	private void SetUnitProperty(int unitID, float addShild, float addEnergy, float speedModifier, int addAward, int startIndex)
	{
		GameAssetManagers gam = GameAssetManagers.GetInstance;
		if(gam.unitTemplates == null) {
			gam.unitTemplates = new CUnitTemplateDatas("Enemy");
		}
		
		m_UnitTemplate = gam.unitTemplates.GetUnitTemplateDataClone(unitID);
		
		m_MaxUnitEnegy = m_UnitEnegy = m_UnitTemplate.m_Energy + addEnergy;
		m_MaxUnitShield = m_UnitShield = m_UnitTemplate.m_Shild + addShild;
		m_AddUnitAward = addAward;
		seqSplineGuide = startIndex;
		speedmove = m_UnitTemplate.m_MoveSpeed * (speedModifier > 0 ? speedModifier : 1.0f);
		
		UnitRange range = transform.root.GetComponentInChildren<UnitRange>();
		if(range != null) {
			range.SetAttackRange(m_UnitTemplate.m_Range);
		}
		
		InitUnitMovement();
	}
	
	public virtual void InitUnitMovement()
	{
		isMoving = UnitPool.GetInstance.isWalkable;
	}
	
	public void SetUnitEffect()
	{
		if(m_UnitTemplate == null) {
			return;
		}
		
		m_UnitAttackEffect = transform.root.GetComponentInChildren<UnitAttackFX>();
		if(m_UnitAttackEffect != null) {
			m_UnitAttackEffect.SetEffect(m_UnitTemplate);
		}
		
		m_UnitTrailEffect = transform.root.GetComponentsInChildren<TowerTrailFX>();
		foreach(TowerTrailFX fx in m_UnitTrailEffect) {
			if(fx.IsContained(m_UnitTemplate.m_ModelCode)) {
				fx.SetEffect(m_UnitTemplate.m_ModelCode);
			}
		}
		
		m_UnitIntervalEffect = transform.root.GetComponentsInChildren<IntervalPlayFX>();
		foreach(IntervalPlayFX fx in m_UnitIntervalEffect) {
			fx.SetEffect();
		}
	}
	
	#endregion
	
	#region State and target
	
	public bool IsUnitDie()
	{
		return m_UnitState == UNIT_STATE.DIE;
	}
	
	/// <summary>
	/// 0 for ground units, 1 for flying ones (model ids from 1000).
	/// </summary>
	public int GetUnitType()
	{
		return getModelID() < 1000 ? (int)MonsterRecords.UNIT_TYPE.MONSTER : (int)MonsterRecords.UNIT_TYPE.FLYING;
	}
	
	public int getModelID()
	{
		return m_UnitTemplate != null ? m_UnitTemplate.m_ModelCode : 0;
	}
	
	public Vector3 getCenterWeight()
	{
		return transform.position + Vector3.up * centerHeight;
	}
	
	public void AddTargetCore(int coreId)
	{
		lock(_lock) {
			if(!m_TargeCoretList.Contains(coreId)) {
				m_TargeCoretList.Add(coreId);
			}
		}
	}
	
	/// <summary>
	/// The unit goes through a portal core: it leaves the field without a kill or a reward.
	/// </summary>
	public void GetOnBoard()
	{
		m_UnitState = UNIT_STATE.DIE;
		Unregister();
		Destroy(transform.root.gameObject);
	}
	
	public bool IsTowerCorrect(int id, int min, int max)
	{
		return id > min && id < max;
	}
	
	/// <summary>
	/// A core that still stands.
	/// </summary>
	public bool IsValidTarget(int coreId)
	{
		return coreId != 0 && GetCore(coreId) != null;
	}
	
	public CoreBase GetCore(int coreId)
	{
		return CorePool.GetInstance.FindCoreModel(coreId);
	}
	
	protected virtual void SetUnitStateAndTarget()
	{
		switch(m_UnitState) {
		case UNIT_STATE.SPAWN:
			if(IsAnimationEnded(ani != null ? ani.GetClip(UNITBASE_CONSTANTS.ANI_CLIP_SPAWN) : null)) {
				lock(_lock) {
					m_UnitState = UNIT_STATE.MOVE;
				}
			}
			break;
		case UNIT_STATE.MOVE:
		case UNIT_STATE.ATTACK:
			AttackPreUpdate();
			break;
		}
	}
	
	protected virtual void AttackPreUpdate()
	{
		if(m_TargetCoreID == 0 || !IsValidTarget(m_TargetCoreID)) {
			m_TargetCoreID = SetTargetCore();
		}
	}
	
	/// <summary>
	/// The first standing core within reach; the unit attacks it, or moves on when there is none.
	/// </summary>
	protected virtual int SetTargetCore()
	{
		int[] coreIDs;
		lock(_lock) {
			coreIDs = m_TargeCoretList.ToArray();
		}
		
		foreach(int coreID in coreIDs) {
			if(IsValidTarget(coreID)) {
				lock(_lock) {
					m_UnitState = UNIT_STATE.ATTACK;
				}
				return coreID;
			}
		}
		
		lock(_lock) {
			m_UnitState = UNIT_STATE.MOVE;
		}
		return 0;
	}
	
	protected virtual void DoAction(float deltaTime)
	{
	}
	
	protected virtual void SetUnitAnimation()
	{
	}
	
	public virtual void AdjustCongestedAttacker()
	{
	}
	
	public virtual int getRemainingDistance()
	{
		return 0;
	}
	
	public virtual UnitDamageShield GetDamageShield()
	{
		return null;
	}
	
	/// <summary>
	/// Turns the unit towards forwardforAngleTarget, on the ground plane.
	/// </summary>
	public void Update_angle_unitDyn(float deltaTime)
	{
		Vector3 forward = forwardforAngleTarget;
		forward.y = 0;
		if(forward.sqrMagnitude < 0.000001f) {
			return;
		}
		
		Transform root = transform.root;
		root.rotation = Quaternion.Slerp(root.rotation, Quaternion.LookRotation(forward), 
			Mathf.Clamp01(deltaTime * UNITBASE_CONSTANTS.ROTATE_SPEED));
	}
	
	public void SwitchMoving(bool on)
	{
		isMoving = on;
	}
	
	/// <summary>
	/// The game is over: the unit stops where it is.
	/// </summary>
	public void NotifyGameOver()
	{
		SwitchMoving(false);
		
		UnitwalkingMover mover = transform.root.GetComponent<UnitwalkingMover>();
		if(mover != null) {
			mover.SwitchWalking(false);
		}
	}
	
	#endregion
	
	#region Second states
	
	public void SetSecondState(SECOND_STATE state, float value, float seconds)
	{
		if(m_SecondState == null || IsUnitDie()) {
			return;
		}
		
		SecondState secondState = m_SecondState[(int)state];
		if(secondState != null) {
			secondState.SetState(value, seconds);
		}
	}
	
	public void ClearSecondState(SECOND_STATE state)
	{
		if(m_SecondState == null) {
			return;
		}
		
		SecondState secondState = m_SecondState[(int)state];
		if(secondState != null) {
			secondState.ClearState();
		}
	}
	
	private void UpdateSecondState(float deltaTime)
	{
		if(m_SecondState == null) {
			return;
		}
		
		foreach(SecondState secondState in m_SecondState) {
			if(secondState != null) {
				secondState.Update(this, deltaTime);
			}
		}
	}
	
	/// <summary>
	/// The slow factor: 1 at full speed.
	/// </summary>
	protected float GetDownSpeedWeight()
	{
		if(m_SecondState == null || m_SecondState[UNITBASE_CONSTANTS.SECOND_STATUS_DOWNSPEED] == null) {
			return 1.0f;
		}
		
		return m_SecondState[UNITBASE_CONSTANTS.SECOND_STATUS_DOWNSPEED].StateValue;
	}
	
	#endregion
	
	#region Animation
	
	/// <summary>
	/// Plays the state's clip from its start; without force a clip already current is left running.
	/// </summary>
	public void PlayAnimation(UnitAniState state, bool force = false)
	{
		if(ani == null) {
			return;
		}
		
		string clipName = state.ToString();
		AnimationClip clip = ani.GetClip(clipName);
		if(clip == null) {
			return;
		}
		
		if(!force && ani.clip == clip) {
			return;
		}
		
		ani.clip = clip;
		ani.Stop();
		ani.Play(clipName);
		
		aniClip = clip;
		aniTime = 0;
		aniLoopEnded = false;
		m_CurrentAniTime = 0;
	}
	
	/// <summary>
	/// A missing clip counts as ended. A clip that is not current has not ended; the current one has
	/// when it ran out or, when looping, on the frame it starts over.
	/// </summary>
	public bool IsAnimationEnded(AnimationClip clip)
	{
		if(clip == null) {
			return true;
		}
		
		if(ani == null || clip != aniClip) {
			return false;
		}
		
		return IsLooping(clip) ? aniLoopEnded : m_CurrentAniTime >= 1.0f;
	}
	
	/// <summary>
	/// True while the current clip is within the first share t of its play.
	/// </summary>
	public bool IsAnimationStarted(AnimationClip clip, float t = 0.1f)
	{
		return clip != null && ani != null && clip == aniClip && m_CurrentAniTime < t;
	}
	
	private bool IsLooping(AnimationClip clip)
	{
		AnimationState state = ani[clip.name];
		return state != null && state.wrapMode == WrapMode.Loop;
	}
	
	/// <summary>
	/// Follows the current clip's time at its state's speed.
	/// </summary>
	private void UpdateAnimationTime(float deltaTime)
	{
		aniLoopEnded = false;
		
		if(ani == null || ani.clip == null) {
			return;
		}
		
		if(aniClip != ani.clip) {
			aniClip = ani.clip;
			aniTime = 0;
		}
		
		AnimationState state = ani[aniClip.name];
		aniTime += deltaTime * (state != null ? state.speed : 1.0f);
		
		float length = aniClip.length;
		if(IsLooping(aniClip)) {
			if(aniTime >= length) {
				aniTime = length > 0 ? aniTime % length : 0;
				aniLoopEnded = true;
			}
			m_CurrentAniTime = length > 0 ? aniTime / length : 0;
		} else {
			m_CurrentAniTime = length > 0 ? Mathf.Min(1.0f, aniTime / length) : 1.0f;
		}
	}
	
	#endregion
	
	#region Death and reward
	
	/// <summary>
	/// The unit dies: it leaves the pool, counts as a kill and its object goes a little later.
	/// Subclasses play the death and pay the reward.
	/// </summary>
	public virtual void DestroyUnit()
	{
		if(m_UnitState != UNIT_STATE.DIE) {
			m_UnitState = UNIT_STATE.DIE;
			
			GameContext.GetInstance.gameData.AddKillCount();
			
			UnitSpawnManager spawner = GameAssetManagers.GetInstance.unitSpawnManager;
			if(spawner != null) {
				spawner.unitDestroyed();
			}
			
			Destroy(transform.root.gameObject, UNITBASE_CONSTANTS.DIE_DESTROY_TIME);
		}
		
		Unregister();
	}
	
	public int GetReward()
	{
		return m_UnitTemplate.m_Award + m_AddUnitAward;
	}
	
	/// <summary>
	/// Pays the kill reward. The last unit of a wave also drops the wave bonus as a cube to tap: 5%
	/// of the reward (at least 1) times the wave's unit count.
	/// </summary>
	protected void PayReward()
	{
		GameContext gameContext = GameContext.GetInstance;
		int reward = GetReward();
		
		gameContext.gameData.Money += reward;
		
		if(unitCountOfWave == 0 || (gameContext.battleFieldMain != null && gameContext.battleFieldMain.designMode)) {
			return;
		}
		
		GameObject cube = new GameObject("RewardObject");
		cube.transform.position = transform.root.position + Vector3.up * 0.3f;
		
		RewardObject ro = cube.AddComponent<RewardObject>();
		ro.resource = (int)Mathf.Max(1, reward * 0.05f) * unitCountOfWave;
	}
	
	#endregion
}
