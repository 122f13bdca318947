/*
 * Runs one defensive tower through a state machine of build, idle, observe, attack and destroy.
 * Awake registers the tower with TowerPool and gathers its renderers and the "base" and "rotate_y"
 * transforms; Start loads the template, effects and weather modifiers, and seeds the observed-unit
 * list. Trigger callbacks keep a sorted list of unit IDs in view. Each Update, while the stage
 * runs, picks a target, acts, then animates, in that order. Upgrade and removal move the tower
 * into DESTORY, and a later frame tears down the root object.
 */
using UnityEngine;
using System.Collections.Generic;

public class TowerBase : MonoBehaviour, IDamageReceiver
{
	/// <summary>
	/// DESTORY covers both selling or removal and the teardown before an upgrade; IsBuild treats
	/// BUILD and DESTORY alike as states in which the tower is not fighting.
	/// </summary>
	public enum TOWER_STATE
	{
		BUILD,
		IDLE,
		OBSERVE,
		ATTACK,
		DESTORY,
	}
	
	public enum TowerAniState
	{
		NormalBody,
		Build,
		NormalPose,
		NormalToStandPose,
		Attack0,
		Attack1,
		Attack3,
		Destroy,
		Idle0,
	}
	
	public int id { get { return _id; } }
	
	public int towerModelID
	{
		get
		{
			if( m_TowerTemplate != null )
				return m_TowerTemplate.m_ModelID;
			
			return 0;
		}
	}
	
	public string towerModelName
	{
		get
		{
			if( m_TowerTemplate != null )
				return m_TowerTemplate.m_ModelName;
			
			return null;
		}
	}
	
	/// <summary>
	/// Prefers the attack target over the merely observed unit; 0 means neither is set.
	/// </summary>
	public int LookUnit
	{
		get
		{
			if( m_TargetUnitID != 0 )
				return m_TargetUnitID;
			
			if( m_ObserveUnitID != 0 )
				return m_ObserveUnitID;
			
			return 0;
		}
	}
	
	public int TargetUnit
	{
		get { return m_TargetUnitID; }
	}
	
	public TowerAttackFX TowerEffect
	{
		get { return m_TowerEffect; }
	}
	
	public UnitDamageFX UnitDamageEffect
	{
		get { return m_UnitDamageEffect; }
	}
	
	public bool AttackRangeUISwitch
	{
		get
		{
			if( AttackRangeUI != null )
				return AttackRangeUI.gameObject.active;
			
			return false;
		}
		set
		{
			if( AttackRangeUI != null )
				AttackRangeUI.gameObject.active = value;	
		}
	}
	
	/// <summary>
	/// Values below 1 are raised to 1, so this weight can only strengthen the tower.
	/// </summary>
	public float AttackPowerWeight
	{
		set
		{
			if( value < 1f )
				attackPowerWeight = 1f;
			else
				attackPowerWeight = value;
		}
	}
	
	/// <summary>
	/// Stored as a reciprocal because it multiplies the attack interval: a weight of 2 stores 0.5,
	/// so a 2-second interval becomes 1 second. Values below 1 store 1.
	/// </summary>
	public float AttackSpeedWeight
	{
		set
		{
			if( value < 1f )
				attackSpeedWeight = 1f;
			else
				attackSpeedWeight = 1f / value;
		}
	}
	
	/// <summary>
	/// Below 1, the template range is restored; otherwise SetRange runs only when the weight
	/// changes, scaling the max radius but not the min. Both branches read m_TowerTemplate, so set
	/// this only after the template is loaded.
	/// </summary>
	public float AttackRangeWeight
	{
		set
		{
			if( value < 1f )
			{
				attackRangeWeight = 1f;
				SetRange( m_TowerTemplate.m_AttackMaxRange, m_TowerTemplate.m_AttackMinRange );
			}
			else
			if( attackRangeWeight != value )
			{
				attackRangeWeight = value;
				SetRange( m_TowerTemplate.m_AttackMaxRange * attackRangeWeight, m_TowerTemplate.m_AttackMinRange );
			}
		}
	}
	
	/// <summary>
	/// Scratch values for SetTargetUnit, reset at the start of each search; -1 means no candidate
	/// yet.
	/// </summary>
	private int targetUnit = -1;
	private int	targetDist = int.MaxValue;
	private int tempDist;
	
	protected CTowerTemplate m_TowerTemplate = new CTowerTemplate();
	/// <summary>
	/// Kept in ascending ID order, because AddOserveUnit uses BinarySearch to reject duplicates and
	/// sorts after each add.
	/// </summary>
	protected List<int> m_OberveUnitList = new List<int>();		// 관측된 Unit은 서버에서 랜더링 및 상태 관리만(공격은 안함), ObserveUnitSet이라고 보면됨
	protected List<int>	m_TargetUnitList = new List<int>();		// 요격대상의 Unit을 선정하기 위한 유닛의 리스트, ObserveUnitList에 속해 있는 유닛의 Pool
	/// <summary>
	/// Guards list and state changes made from trigger callbacks, EnableTower, state switching and
	/// ApplyDamage.
	/// </summary>
	protected object _lock = new object();
	/// <summary>
	/// Unit IDs, with 0 meaning none.
	/// </summary>
	protected int m_TargetUnitID;
	protected int m_ObserveUnitID;
	
	/// <summary>
	/// Set by each shot and cleared by SetTowerAnimation, so the attack sound plays once per shot.
	/// </summary>
	protected bool isFire = true;
	protected float attackPowerWeight = 1.0f;
	protected float attackSpeedWeight = 1.0f;
	protected float attackRangeWeight = 1.0f;
	
	/// <summary>
	/// Time since the last shot, in seconds. Attack fires once this reaches the weighted attack
	/// interval.
	/// </summary>
	protected float m_AttackTime;
	
	protected TOWER_STATE m_TowerState;
	
	/// <summary>
	/// Recorded by UpradeTower or DeleteTower and read by RemoveTowerIndex; an upgrade ID of 0
	/// means plain removal.
	/// </summary>
	protected int m_BaseTowerIndex;
	protected int m_UpgradeTowerID;
	
	/// <summary>
	/// Filled in Awake. The build and destroy animations scale these, and rotate the one whose name
	/// contains "rotate".
	/// </summary>
	protected List<Transform> scaleableObjects = new List<Transform>();
	protected float 	plateAniCloseTime = 2.16f;
	
	/// <summary>
	/// Captured from the template in SetTowerTempate so that ApplyTowerWeatherState can reset to
	/// them before applying a penalty, which keeps penalties from compounding.
	/// </summary>
	protected float DefaultattackPower;
	protected float DefaultattackSpeed;
	protected float DefaultattackRange;
	protected float DefaultobserbRange;
	
	public float m_TowerHp;
	protected float m_MaxTowerHp;
	
	protected Transform AttackRangeUI;
	
	protected TowerAttackFX		m_TowerEffect;
	protected UnitDamageFX		m_UnitDamageEffect;
	protected TowerTrailFX[]	m_TowerTrailEffect;
	protected IntervalPlayFX[]	m_IntervalPlayEffect;
	
	private TurretRotation _nodeAxisY;
	private volatile int _id;
	
	public bool			IsDestroyTower			= false;
	
	protected EffectSoundPlayer m_TowerEffectSoundPlayer;
	private PlateAnimation currentplate;
	
	/// <summary>
	/// Static, so every tower shares one emitter once it has been found.
	/// </summary>
	static CTowerWeatherIconEmitter wtEmitter;
	
	[HideInInspector]
	public bool skipBuildAnimation = false;
	
	protected float destroyTime;
	/// <summary>
	/// Stage time at which the build or destroy transition began; TowerDestroyProcess measures
	/// elapsed time from it.
	/// </summary>
	protected float m_FromStageTime;
	
	private Renderer[] towerMeshRenderers;
	
	/// <summary>
	/// Looked up lazily under the root and cached after the first non-null result.
	/// </summary>
	public TurretRotation rotationAxis
	{
		get
		{
			if( _nodeAxisY == null ) {
				_nodeAxisY = transform.root.GetComponentInChildren<TurretRotation>();
			}
			
			return _nodeAxisY;
		}
	}
	
	/// <summary>
	/// Registration comes first so that _id exists before SetTowerTempate renames the root with it.
	/// </summary>
	protected void Awake()
	{
		_id = TowerPool.GetInstance.Register( this );
		m_TowerEffectSoundPlayer = transform.parent.GetComponentInChildren<EffectSoundPlayer>();
		
		Renderer[] renderers = transform.root.GetComponentsInChildren<Renderer>();
		foreach( var r in renderers ) {
			r.useLightProbes = ComponentSwitch.turnLightProbeOnForLG;
		}
		
		towerMeshRenderers = transform.root.GetComponentsInChildren<SkinnedMeshRenderer>();
		// Towers without skinned meshes fall back to the renderers of the "base" and "rotate_y"
		// children, so EnableRenderers always has something to toggle.
		if( towerMeshRenderers == null || towerMeshRenderers.Length == 0 ) {
			towerMeshRenderers = new Renderer[2];
			towerMeshRenderers[0] = transform.root.Find( "base" ).renderer;
			towerMeshRenderers[1] = transform.root.Find( "rotate_y" ).renderer;
		}

		// Only the transforms named exactly "rotate_y" or "base" are animated by the build and
		// destroy scaling.
		Transform[] transforms = transform.root.GetComponentsInChildren<Transform>();
		if( transforms.Length > 0 ) {
			foreach(Transform t in transforms) {
				if( t.name.Equals ("rotate_y") || t.name.Equals ("base") ) {
					scaleableObjects.Add (t);
				}
			}
		}
		
		SetTowerBoostMode( TowerPool.GetInstance.IsBoostModeOn );
	}
	
	/// <summary>
	/// Touches only the first animated transform whose name contains "rotate", setting its absolute
	/// world angles.
	/// </summary>
	private void SetRotationForHead( Vector3 axis, float val )
	{
		foreach ( Transform st in scaleableObjects )
		{
			if ( st.name.Contains ("rotate") )
			{
				st.eulerAngles = axis * val;
				break;
			}
		}
	}
	
	/// <summary>
	/// Order matters here. SetTowerTempate must run before SetTowerEffect and
	/// ApplyTowerWeatherState, which read the template and the Default fields it fills. Nothing is
	/// set up when there is no stage.
	/// </summary>
	protected virtual void Start()
	{
		GameContext		gameContext		= GameContext.GetInstance;
		CStageBase		stage			= GameContext.GetInstance.stage;
		
		if( stage != null ) {
			SetTowerTempate();
			SetTowerEffect();
			ApplyTowerWeatherState(gameContext.gameData.CurrentWeather);
			
			TowerCollider	towerCollider	=  transform.root.GetComponentInChildren<TowerCollider>();
			towerCollider.SetShield( towerCollider.transform );
			
			// 게임시작시 타워의 관측범위에 존재하는 유닛검출
			Collider[]		units			= Physics.OverlapSphere( transform.position, m_TowerTemplate.m_ObserveRange, 1<<LayerMask.NameToLayer( "UnitNavi" ) );
			foreach(Collider c in units) {
				AddOserveUnit( c.gameObject.GetComponent<UnitBase>() );
			}

			// The normal path shrinks the tower to 1% scale and tips its head 90 degrees, then
			// waits in BUILD. Within this class, only EnableTower or a destroy call moves it out
			// of BUILD.
			if(skipBuildAnimation == false)
			{
				GameAssetManagers.GetInstance.subMissionEventCollector.ReceiveMessageArgs(CONDITION_TYPE.TOWER_LEVEL_TYPE, new SubMissionArgs(new object[] {"ID", towerModelID, "level", towerModelID/10%10}));
				
				EnableRenderers( true );	// tower는 있지만 비활성화된 상태이므로, 보여지게 하기 위해
				
				m_TowerState	= TOWER_STATE.BUILD;
				SetScaleableObjects( 0.01f );
				SetRotationForHead( Vector3.right, 90 );
			}
			else
			{
				EnableRenderers( true );	// tower는 있지만 비활성화된 상태이므로, 보여지게 하기 위해
				
				EnableTower();
			}
			
			SetTowerBuild();
			// Starting the timer at a full interval lets the first shot fire in the first ATTACK
			// frame.
			m_AttackTime = m_TowerTemplate.m_AttackSpeed * attackSpeedWeight;
		}
	} // end Start()
	
	/// <summary>
	/// Null or already destroyed renderers are skipped.
	/// </summary>
	protected void EnableRenderers(bool on)
	{
		foreach( Renderer r in towerMeshRenderers ) {
			if( r ) {
				r.enabled = on;
			}
		}
	}
	
	// ApplyTowerWeatherState호출 후 EnableTower()호출 될수 있으니, sound 여기서 처리
	public void PlayBuildSound()
	{
		if( m_TowerEffectSoundPlayer != null )
		{
			m_TowerEffectSoundPlayer.EffectSoundPlay( m_TowerTemplate, EffectSoundPlayer.TOWER_STATE.UP, false );	//건설시작 사운드
		}
	}
	
	/// <summary>
	/// Targeting runs before DoAction so that Attack uses this frame's target, and DoAction runs
	/// before SetTowerAnimation, which marks the end of the destroy animation for the next frame's
	/// DoAction.
	/// </summary>
	protected virtual void Update()
	{
		CStageBase		stage			= GameContext.GetInstance.stage;
		
		if( stage != null && stage.IsStageOver () == false && stage.IsStageClear() == false )
		{
			SetTowerStateAndTarget();	// 타겟 설정

			DoAction();					// Attack
			
			SetTowerAnimation();		// 셋팅된 상태에 맞는 애니메이션하기
		}
		else
		{
			// Once the stage is over or cleared, the tower is forced idle and its effects and
			// effect objects are destroyed on every frame.
			m_TowerState 	= TOWER_STATE.IDLE;
			
			m_TowerEffectSoundPlayer.Stop ();
			DestroyEffect();
			
			if( m_TowerEffect )
				Destroy( m_TowerEffect.gameObject );
			
			foreach( TowerTrailFX me in m_TowerTrailEffect )
			{
				if( me != null )
					Object.Destroy( me.gameObject );
			}
			
			foreach( IntervalPlayFX ip in m_IntervalPlayEffect )
			{
				if( ip != null )
				{
					Destroy( ip.gameObject );
				}
			}
		}
	} // end Update()
	
	/// <summary>
	/// Removes this tower from TowerPool and notifies listeners, so the pool holds no stale IDs.
	/// </summary>
	protected virtual void OnDestroy()
	{
		DestroyEffect();

		if( m_TowerEffectSoundPlayer != null ) {
			m_TowerEffectSoundPlayer.waitDestroy();
		}

		TowerPool pool = TowerPool.GetInstance;
		pool.Unregister( id );
		pool.BroadcastTowerDeleted( this );

		Destroy (gameObject);
	} // end OnDestroy()
	
	protected virtual void OnTriggerEnter(Collider other)
	{
		UnitBase comp = other.gameObject.GetComponent<UnitBase>();
		
		// AddOserveUnit itself rejects null components and dead units.
		lock( _lock )
		{
			AddOserveUnit( comp );
		}
	} // end OnTriggerEnter()
	
	protected virtual void OnTriggerExit(Collider other)
	{
		UnitBase comp = other.gameObject.GetComponent<UnitBase>();
		if (comp != null) {
			lock( _lock )
			{
				// If the leaving unit was the observed one, observation falls to the lowest
				// remaining ID. If the list empties, both IDs are cleared.
				m_OberveUnitList.Remove(comp.id);
				
				if( m_OberveUnitList.Count > 0 ) {
					if( comp.id == m_ObserveUnitID ) {
						m_ObserveUnitID = m_OberveUnitList[0];
					}
				} else {
					m_TargetUnitID = m_ObserveUnitID = 0;
				}
			}
		}
	} // end OnTriggerExit()
	
	protected void SetTowerTempate()
	{
		// Tower의 ID를 가져와 오는 부분
		string	towerName	= transform.root.name;
		
		var	towerindex=0;
		// Keeps the first four characters of the root name: "1234abc" gives 1234. If parsing
		// fails, the index stays 0.
		int.TryParse(towerName.Remove(4,towerName.Length-4),out towerindex);
		CStageBase	stage	 = GameContext.GetInstance.stage;
		if( stage != null )
		{
			m_TowerTemplate=GameAssetManagers.GetInstance.towerConstructionManager.GetDefaultTowerInfoInstance( towerindex );
			// For index 811, the range UI, collider and turret speed setup are skipped.
			if( towerindex!=811){
				SetRange( m_TowerTemplate.m_AttackMaxRange, m_TowerTemplate.m_AttackMinRange);
				AttackRangeUI.gameObject.active	= false;
				SetRotateSpeed(m_TowerTemplate.m_RotateSpeed);
			}
			// For example, id 5 and index 1234 give the root name "t5(1234)".
			transform.root.name = "t" + _id + "(" + towerindex + ")";
			m_TowerHp=m_MaxTowerHp=m_TowerTemplate.m_HP;
			DefaultattackPower	= m_TowerTemplate.m_AttackPower;
			DefaultattackSpeed	= m_TowerTemplate.m_AttackSpeed;
			DefaultattackRange	= m_TowerTemplate.m_AttackMaxRange;
			DefaultobserbRange	= m_TowerTemplate.m_ObserveRange;
			
			TowerPool.GetInstance.BroadcastTowerConstructed( this );
		}
	}
	
	protected void SetRotateSpeed( float speed )
	{
		TurretRotation turret	= transform.root.GetComponentInChildren<TurretRotation>();
		if( turret != null )
			turret.SetRotateSpeed( speed );
	}
	
	/// <summary>
	/// Finds the range indicator lazily, lifts it 0.2 above the tower, and sizes it. A ring mesh is
	/// used when there is a min radius; otherwise it is a scaled disc.
	/// </summary>
	protected void SetRange(float maxRadius, float minRadius)
	{
		if( AttackRangeUI == null )
			AttackRangeUI = transform.root.Find( "AttackRangeUI" );
		
		if( AttackRangeUI != null )
		{
			Vector3 attackrangeRot	= new Vector3(transform.localPosition.x, transform.localPosition.y + 0.2f, transform.localPosition.z);	// attackrange을 살짝 위로
			AttackRangeUI.transform.localPosition	= attackrangeRot;
			
			if( minRadius > 0 )
			{
				AttackRangeMinValue	attackRangeMinValue	= AttackRangeUI.GetComponent<AttackRangeMinValue>();
				if( attackRangeMinValue != null )
				{
					attackRangeMinValue.ResetVertex();
					// Both ring radii are multiplied by 4 before the vertices are rebuilt around
					// the tower's position.
					attackRangeMinValue.maxRadius = maxRadius * 4f;
					attackRangeMinValue.minRadius = minRadius * 4f;
					attackRangeMinValue.SetVertex( transform.position );
				}
			}
			else
			{
				// The disc scale is the diameter: a radius of 3 gives a scale of 6.
				Vector3 attackrangeScale	= new Vector3(maxRadius * 2, maxRadius * 2, maxRadius * 2);
				AttackRangeUI.transform.localScale		= attackrangeScale;
			}
		}
		
		Collider		coll	= gameObject.GetComponent<Collider>();
		SphereCollider  sphereColl = coll as SphereCollider;
		BoxCollider		boxColl = coll as BoxCollider;
		// A sphere collider takes the weighted observe range and ignores maxRadius. A box collider
		// is stretched along local z so that it spans 0 to maxRadius: a max of 6 gives center z 3
		// and size z 6.
		if( sphereColl != null ) {
			sphereColl.radius = m_TowerTemplate.m_ObserveRange * attackRangeWeight;
		} else if( boxColl != null ) {
			boxColl.center	= new Vector3(boxColl.center.x, boxColl.center.y, maxRadius / 2f );
			boxColl.size	= new Vector3(boxColl.size.x, boxColl.size.y, maxRadius);
		}
	} // end SetRange
	
	public void SetTowerEffect()
	{
		m_TowerEffect	= transform.root.GetComponentInChildren<TowerAttackFX>();
		if( m_TowerEffect != null )
		{
			m_TowerEffect.SetEffect( m_TowerTemplate );
		}

		// Adds a new UnitDamageFX component on every call.
		m_UnitDamageEffect	= gameObject.AddComponent<UnitDamageFX>();
		if( null != m_UnitDamageEffect )
		{
			m_UnitDamageEffect.SetEffect( m_TowerTemplate.m_ModelID );
		}
		
		// Trail effects are configured only when they contain this model ID; interval effects are
		// all configured.
		m_TowerTrailEffect	= transform.root.GetComponentsInChildren<TowerTrailFX>();
		if( m_TowerTrailEffect != null )
		{
			foreach( TowerTrailFX me in m_TowerTrailEffect )
			{
				if( me.IsContained( m_TowerTemplate.m_ModelID ) )
				{
					me.SetEffect( m_TowerTemplate.m_ModelID );
				}
			}
		}
		
		m_IntervalPlayEffect	= transform.root.GetComponentsInChildren<IntervalPlayFX>();
		if( m_IntervalPlayEffect != null )
		{
			foreach( IntervalPlayFX ip in m_IntervalPlayEffect )
			{
				ip.SetEffect();
			}
		}
	} // end SetTowerEffect()
	
	protected void RemoveDestroedTarget()
	{
		// 공격대상으로 확정된 Unit이 파괴상태인지 확인
		UnitPool	unitPool	= UnitPool.GetInstance;
		UnitBase	unit		= null;
		// The loop walks a copy because it removes entries from the list.
		int[]		iArr		= m_OberveUnitList.ToArray();
		foreach( int i in iArr )
		{
			unit	= unitPool[i];
			
			if( unit == null || unit.IsUnitDie() == true )
			{
				m_OberveUnitList.Remove( i );
				
				if(i == m_ObserveUnitID)
					m_ObserveUnitID	= 0;
				
				if(i == m_TargetUnitID)
					m_TargetUnitID	= 0;
			}
		}
		
		// If the observed unit was removed, observation falls back to the lowest remaining ID.
		if(m_ObserveUnitID == 0 && m_OberveUnitList.Count > 0)
			m_ObserveUnitID	= m_OberveUnitList [0];
	}
	
	protected virtual bool IsValidTarget( int unitID )
	{
		UnitPool	unitPool	= UnitPool.GetInstance;
		UnitBase	unit		= unitPool[unitID];
		
		if( unit == null || unit.IsUnitDie() == true )
			return false;
		
		// Compares squared distances to avoid a square root. A range of 5 with weight 1.2 gives a
		// radius of 6, and units farther than 36 squared units away are rejected.
		float	rngRadius	= m_TowerTemplate.m_AttackMaxRange * attackRangeWeight;
		
		float	MaxRadiusSq	= rngRadius * rngRadius;
		
		// Sqr계산
		if( MaxRadiusSq < Vector3.SqrMagnitude( transform.position - unit.transform.position ) )
			return false;
		
		// 타워와 유닛 사이가 벽에 막혀 있으면 공격 대상에서 제외
		if( IsHitWall( transform.position, unit.getCenterWeight() ) ) {
			return false;
		}
		
		return true;
	}
	
	// 무빙상태 타워 라인트레이싱
	private	bool	IsHitWall( Vector3 originPos, Vector3 targetPos )
	{
		// Casts only against the NaviMesh layer, starting 0.5 above the tower's base, toward the
		// unit's weighted center.
		int	mask	= 1 << LayerMask.NameToLayer( "NaviMesh" );
		originPos.y	+= 0.5f;
		
		return	Physics.Linecast( originPos, targetPos, mask );
	}

	/// <summary>
	/// Resets the root scale to 1, then chooses OBSERVE or IDLE depending on whether any unit is
	/// already in view.
	/// </summary>
	public virtual void EnableTower()
	{
		TowerBuildDone();
		
		if( m_OberveUnitList.Count > 0 ) {
			lock( _lock )
			{
				m_TowerState	= TOWER_STATE.OBSERVE;
			}
		} else {
			lock( _lock )
			{
				m_TowerState	= TOWER_STATE.IDLE;
			}
		}
	}
	
	/// <summary>
	/// BUILD and DESTORY ignore units. IDLE wakes up once something is observed. OBSERVE and ATTACK
	/// prune dead units and keep the current target until it dies, leaves range or is blocked by a
	/// wall.
	/// </summary>
	protected virtual void SetTowerStateAndTarget()
	{
		switch( m_TowerState ) {
		case TOWER_STATE.BUILD:
			break;
			
		case TOWER_STATE.DESTORY:
			break;
		
		case TOWER_STATE.IDLE:
			if( m_OberveUnitList.Count > 0 ) {
				lock( _lock )
				{
					m_TowerState = TOWER_STATE.OBSERVE;
				}
			}
			break;
		
		case TOWER_STATE.OBSERVE:
		case TOWER_STATE.ATTACK:
			RemoveDestroedTarget();

			if( m_TargetUnitID == 0 || IsValidTarget( m_TargetUnitID ) == false )
			{
				m_TargetUnitID	= SetTargetUnit();
				// A newly chosen target also becomes the observed unit, so LookUnit and rotation
				// stay on it.
				if( m_TargetUnitID != 0 )
					m_ObserveUnitID	= m_TargetUnitID;
			}
			
			break;
			
		default:
			break;
		}
	}

	/// <summary>
	/// Returns the valid unit with the smallest remaining path distance, or 0 if none. It sets
	/// ATTACK, OBSERVE or IDLE as a side effect.
	/// </summary>
	protected virtual int SetTargetUnit()
	{
		if( m_OberveUnitList.Count == 0 )
		{
			// The idle sound plays only on the transition into IDLE, not on every frame spent
			// idle.
			if(m_TowerEffectSoundPlayer != null && m_TowerState != TOWER_STATE.IDLE)
				m_TowerEffectSoundPlayer.EffectSoundPlay( m_TowerTemplate, EffectSoundPlayer.TOWER_STATE.IDLE, false);
			
			m_TowerState	= TOWER_STATE.IDLE;
			return 0;
		}
		
		targetUnit = -1;
		targetDist = int.MaxValue;
		tempDist = 0;
		
		foreach( int i in m_OberveUnitList )
		{
			if( IsValidTarget(i) )
			{
				tempDist = UnitPool.GetInstance[i].getRemainingDistance();
				// The strict comparison keeps the first of several equally near units, and the
				// list order makes that the lowest ID.
				if( targetDist > tempDist ) {
					targetUnit = i;
					targetDist = tempDist;
				}
			}
		}
		
		if( targetUnit > -1 ) {
			m_TowerState = TOWER_STATE.ATTACK;
			
			// Pre-attack interval effects play each time a target is acquired.
			if( m_IntervalPlayEffect != null )
			{
				foreach( IntervalPlayFX ip in m_IntervalPlayEffect )
				{
					if( ip.effectState && ip.effectStyle == E_FXSTYLE.PREATTACK_STATE )
					{
						ip.PlayEffect();
					}
				}
			}
			
			return targetUnit;
		} else {
			// If units are observed but none can be hit, the tower drops to OBSERVE, with the idle
			// sound played only on entry.
			if(m_TowerEffectSoundPlayer != null && m_TowerState != TOWER_STATE.OBSERVE)
				m_TowerEffectSoundPlayer.EffectSoundPlay( m_TowerTemplate, EffectSoundPlayer.TOWER_STATE.IDLE, false);
			
			m_TowerState = TOWER_STATE.OBSERVE;
			
			return 0;
		}
	}
	
	protected virtual void DoAction()
	{
		switch( m_TowerState ) {
		case TOWER_STATE.BUILD:
			break;

		case TOWER_STATE.IDLE:
			break;
		
		case TOWER_STATE.OBSERVE:
			break;
		
		case TOWER_STATE.ATTACK:
			Attack( Time.deltaTime );
			break;
			
		// DestroyTower runs only after TowerDestroyProcess has finished the shrink animation and
		// cleared IsDestroyTower.
		case TOWER_STATE.DESTORY:
			if( IsDestroyTower == false )
				DestroyTower();
			break;
			
		default:
			break;
		}
		
		// Outside attacking and destroying, the attack effects are put out every frame.
		if( m_TowerState != TOWER_STATE.ATTACK && m_TowerState != TOWER_STATE.DESTORY )
		{
			PutOutEffect();
		}
	}
	
	protected virtual void DestroyTower()
	{
		RemoveTowerIndex();
	}
	
	/// <summary>
	/// Releases the base slot, then either frees the map's build entry (no upgrade) or builds the
	/// upgrade on the same base with the stored plate. IDs 623 and 624 do both. Finally the whole
	/// root is destroyed.
	/// </summary>
	protected void RemoveTowerIndex()
	{
		CStageBase	stage	= GameContext.GetInstance.stage;
		if( stage != null )
		{
			GameAssetManagers.GetInstance.towerConstructionManager.DestroyTowerBase(m_BaseTowerIndex);
			
			if( m_UpgradeTowerID == 0 )
				GameAssetManagers.GetInstance.ingameMapManager.RemoveBuildTowerList(m_BaseTowerIndex);
			else
			{
				if( m_UpgradeTowerID == 623 || m_UpgradeTowerID == 624 )
				{
					GameAssetManagers.GetInstance.ingameMapManager.RemoveBuildTowerList(m_BaseTowerIndex);
					GameAssetManagers.GetInstance.towerConstructionManager.BuildUpgradeTower( m_BaseTowerIndex, m_UpgradeTowerID, currentplate );
				}
				else
					GameAssetManagers.GetInstance.towerConstructionManager.BuildUpgradeTower( m_BaseTowerIndex, m_UpgradeTowerID, currentplate );
			}
			
			if (m_TowerEffectSoundPlayer.isPlaying()) {
				m_TowerEffectSoundPlayer.waitDestroy();
			}
			Destroy(transform.root.gameObject);
		}
	}
	
	/// <summary>
	/// The timer accumulates frame time. With interval 2 and speed weight 0.5, a shot is due every
	/// 1 s. At m_AttackTime 1.3 a shot fires and leaves 0.3, so leftover time carries into the next
	/// cycle.
	/// </summary>
	protected virtual void Attack( float deltaTime )
	{
		m_AttackTime	+= deltaTime;
		
		float	atkSpeedWeighted	= m_TowerTemplate.m_AttackSpeed * attackSpeedWeight;
		
		// Model IDs above 600 drop their effects while the turret is off its attack angle.
		if(towerModelID > 600 && rotationAxis.IsAttackAngle() == false)
		{
			DestroyEffect();
		}

		if( atkSpeedWeighted <= m_AttackTime )
		{
			if( m_IntervalPlayEffect != null )
			{
				foreach( IntervalPlayFX ip in m_IntervalPlayEffect )
				{
					if( !ip.effectState && ip.effectStyle == E_FXSTYLE.PREATTACK_STATE )
					{
						ip.PutOutEffect();
					}
				}
			}
			
			UnitBase	unit	= UnitPool.GetInstance[ m_TargetUnitID ];
	
			if( unit != null && unit.IsUnitDie() == false )
			{
				// When the turret is not yet aimed, the timer is pinned at exactly one interval,
				// so the shot fires on the first frame the turret lines up.
				if( rotationAxis.IsAttackAngle() == true ) {
					AttackTarget();
					AttackEffects();
					
					isFire 			= true;			// 오디오 Oneshot으로 뿌릴 bool 때문에 넣은거라 ObjLog 영향 x
					m_AttackTime	= m_AttackTime - atkSpeedWeighted;
				} else {
					if(m_TowerEffectSoundPlayer != null)
						m_TowerEffectSoundPlayer.Stop ();
					m_AttackTime	= atkSpeedWeighted;
				}
			}
			else
			{
				// If the target died, it is dropped and a new target is searched for at once. The
				// new target is fired on only if the turret is already at its angle for that unit.
				m_OberveUnitList.Remove(m_TargetUnitID);
				m_TargetUnitID = 0;
				if(m_OberveUnitList.Count>0)
					m_ObserveUnitID = m_OberveUnitList[0];
				else
					m_ObserveUnitID = 0;
				
				m_TargetUnitID = SetTargetUnit();
				if( m_TargetUnitID != 0 && rotationAxis.IsAttackAngle( m_TargetUnitID ) == true ) {
					m_ObserveUnitID = m_TargetUnitID;
					AttackTarget();
					AttackEffects();
					
					isFire 			= true;		// 오디오 Oneshot으로 뿌릴 bool 때문에 넣은거라 ObjLog 영향 x
					m_AttackTime	= m_AttackTime - atkSpeedWeighted;
				} else {
					if(m_TowerEffectSoundPlayer != null)
						m_TowerEffectSoundPlayer.Stop ();
					m_AttackTime	= atkSpeedWeighted;
				}
			}
		}
	}
	
	protected virtual void AttackTarget()
	{
		
	}
	
	/// <summary>
	/// For model IDs above 612 in the 600s, true is passed to the attack sound call; all other
	/// models pass false.
	/// </summary>
	protected virtual void SetTowerAnimation()
	{
		switch( m_TowerState ) {
		case TOWER_STATE.BUILD:
			TowerBuildingProcess();
			break;
			
		case TOWER_STATE.ATTACK:
			if( isFire == true ) {
				isFire 	= false;
				
				if( m_TowerEffectSoundPlayer != null ) {
					if( m_TowerTemplate.m_ModelID > 612 && m_TowerTemplate.m_ModelID/100 == 6) {
						m_TowerEffectSoundPlayer.EffectSoundPlay( m_TowerTemplate, EffectSoundPlayer.TOWER_STATE.ATTACK, true); // // 속도계수이용하여 주기적으로 발생되는 이펙트 주기제어 부모님
					} else {
						m_TowerEffectSoundPlayer.EffectSoundPlay( m_TowerTemplate, EffectSoundPlayer.TOWER_STATE.ATTACK, false); // // 속도계수이용하여 주기적으로 발생되는 이펙트 주기제어 부모님
					}
				}
			}
			break;
			
		case TOWER_STATE.IDLE:
			break;
		
		case TOWER_STATE.OBSERVE:
			break;
		
		case TOWER_STATE.DESTORY:
			// A finished destroy animation clears IsDestroyTower, which lets DoAction call
			// DestroyTower on the next frame.
			if( IsDestroyTower == true ) {
				if( TowerDestroyProcess() == true ) {
					IsDestroyTower = false;
				}
			}
			break;
			
		default:
			break;
		}
	}
	
	protected virtual void DifferentStateAnimation()
	{
	}
	
	/// <summary>
	/// Checks run in order, so a name containing both "Idle" and "Attack" maps to IDLE. Unmatched
	/// names also give IDLE.
	/// </summary>
	protected virtual TOWER_STATE GetTowerStateToAnimation( string aniName )
	{
		TOWER_STATE	ret	= TOWER_STATE.IDLE;
		
		if( aniName.Contains("Idle") ) {
			ret	= TOWER_STATE.IDLE;
		} else if( aniName.Contains("Observe") ) {
			ret	= TOWER_STATE.OBSERVE;
		} else if( aniName.Contains("Attack") ) {
			ret	= TOWER_STATE.ATTACK;
		}
		else if( aniName.Contains("Build") || aniName.Contains("NormalPose") || aniName.Contains("NormalToStandPose") ) {	//기존 Build컨텍스트에 추가함. 그래야 동작이가는디여...
			ret	= TOWER_STATE.BUILD;
		} else if( aniName.Contains("Destroy") ) {
			ret	= TOWER_STATE.DESTORY;
		}
		
		return ret;
	}
	
	// Unit들이 Tower의 Observe OnTriggerEnter에 충돌되었을 경우, 실행되는 Method
	protected virtual bool AddOserveUnit( UnitBase unit )
	{
		// Returns false for null, dead or already listed units.
		if( unit == null ) {
			return false;
		}
		
		if( unit.IsUnitDie() == true ) {
			return false;
		}
		
		int	unitType	= unit.GetUnitType();
		// The tower type is the hundreds digit of the model ID: 623 gives 6.
		int	towerType	= m_TowerTemplate.m_ModelID / 100;

		if( m_OberveUnitList.BinarySearch( unit.id ) < 0 )
		{
			// Types 2 and 8 accept any unit, type 5 only flying units, and every other type only
			// MONSTER units.
			if( towerType == 2 || towerType == 8 ) {
				m_OberveUnitList.Add( unit.id );
			}
			else
			if( towerType == 5 ) {
				if( unitType == (int)MonsterRecords.UNIT_TYPE.FLYING ) {
					m_OberveUnitList.Add( unit.id );
				}
			}
			else {
				if( unitType == (int)MonsterRecords.UNIT_TYPE.MONSTER ) {
					m_OberveUnitList.Add( unit.id );
				}
			}
			
			// Sorting after each add keeps the list valid for BinarySearch.
			m_OberveUnitList.Sort();
			
			if( m_ObserveUnitID == 0 ) {
				m_ObserveUnitID = unit.id;
			}
		} else {
			return false;
		}
		return true;
	}
	
	// 타워의 공격 이벤트 바인딩
	protected void AttackEffects()
	{
		if( m_TowerEffect != null ) {
			// Model IDs 400 to 600 do not play the tower effect here.
			if( m_TowerTemplate.m_ModelID <400 || m_TowerTemplate.m_ModelID >600)		// AOE 이펙트는 따로 플레이 시킴
				m_TowerEffect.PlayEffect("0");
		}
		
		if( m_TowerTrailEffect != null )
		{
			foreach( TowerTrailFX me in m_TowerTrailEffect )
			{
				me.PlayEffect( E_TARGETTYPE.UNIT, m_TargetUnitID );
			}
		}
		
		// Attack-state interval effects are bound only for model IDs 233, 234, 623 and 624.
		if( m_TowerTemplate.m_ModelID == 233 || m_TowerTemplate.m_ModelID == 234 || m_TowerTemplate.m_ModelID == 623 || m_TowerTemplate.m_ModelID == 624 )
		{
			if( m_IntervalPlayEffect != null )
			{
				foreach( IntervalPlayFX ip in m_IntervalPlayEffect )
				{
					if( ip.effectState && ip.effectStyle == E_FXSTYLE.ATTACK_STATE )
					{
						ip.PlayEffect();
					}
				}
			}
		}
	}
	
	// 타워의 IDLE, OBSERVER 이펙트 이펙트 바인딩
	protected void PutOutEffect()
	{
		// Only effects whose effectState is false are put out.
		if( m_TowerEffect != null ) {
			if( !m_TowerEffect.effectState )
			{
				m_TowerEffect.PutOutEffect();
			}
		}
		
		if( m_UnitDamageEffect != null )
		{
			if( !m_UnitDamageEffect.effectState )
			{
				m_UnitDamageEffect.DestroyEffect();
			}
		}
		
		if( m_TowerTrailEffect != null )
		{
			foreach( TowerTrailFX me in m_TowerTrailEffect )
			{
				if( !me.effectState )
					me.DestroyEffect();
			}
		}
		
		if( m_IntervalPlayEffect != null )
		{
			if( m_TowerTemplate.m_ModelID == 233 || m_TowerTemplate.m_ModelID == 234 || m_TowerTemplate.m_ModelID == 623 || m_TowerTemplate.m_ModelID == 624 )
			{
				foreach( IntervalPlayFX ip in m_IntervalPlayEffect )
				{
					if( !ip.effectState && ip.effectStyle == E_FXSTYLE.ATTACK_STATE )
					{
						ip.PutOutEffect();
					}
				}
			}
		}
	}
	
	// 스테이지가 종료되었을때 타워의 이펙트가 출력이 유지되서 강제종료시키게끔 변경시킴.
	protected void DestroyEffect()
	{
		if( m_TowerEffect != null ) {
			m_TowerEffect.DestroyEffect();
		}
		
		if( m_UnitDamageEffect != null ) {
			m_UnitDamageEffect.DestroyEffect();
		}
		
		if( m_TowerTrailEffect != null )
		{
			foreach( TowerTrailFX me in m_TowerTrailEffect )
			{
				me.DestroyEffect();
			}
		}
		
		if( m_IntervalPlayEffect != null )
		{
			foreach( IntervalPlayFX ip in m_IntervalPlayEffect )
			{
				if( ip != null )
				{
					ip.DestroyEffect();
				}
			}
		}
		
		// Besides the tracked effects, every legacy particle emitter under the parent stops
		// emitting.
		ParticleEmitter[] emitters = transform.parent.GetComponentsInChildren<ParticleEmitter>();
		if( emitters != null && emitters.Length > 0 ) {
			foreach( ParticleEmitter em in emitters ) {
				if( em != null ) {
					em.emit = false;
				}
			}
		}
	}

	// 타켓팅되고 있는 Unit의 Debugging Line (Unity Editor에서만 작동)
	protected void AttackUnitDebugLine()
	{
		// The line is drawn only when the target still exists in UnitPool.
		UnitBase unit = UnitPool.GetInstance[m_TargetUnitID];
		if( unit != null ) {
			Debug.DrawLine( this.transform.position, unit.transform.position, new Color(255, 0, 0) );
		}
	}
	
	public TOWER_STATE GetTowerState()
	{
		return m_TowerState;
	}
	
	protected void SetTowerBuild()
	{
		m_FromStageTime	= GameContext.GetInstance.gameData.StageTime;
	}
	
	
	/// <summary>
	/// Scales only the "base" and "rotate_y" transforms; the root scale is left to TowerBuildDone.
	/// </summary>
	protected void SetScaleableObjects( float scale )
	{
		foreach ( Transform st in scaleableObjects ) {
			st.localScale = new Vector3( scale, scale, scale );
		}
	}
	
	protected void SetTowerDestroy()
	{
		m_FromStageTime = GameContext.GetInstance.gameData.StageTime;
	}

	protected void TowerBuildDone()
	{
		transform.root.localScale	= new Vector3(1f, 1f, 1f);
	}
	
	/// <summary>
	/// The BUILD animation step does nothing in this class; building is driven through the
	/// three-argument overload.
	/// </summary>
	protected void TowerBuildingProcess()
	{
		
	}
	
	/// <summary>
	/// Returns true when the animation is done. The head tips to 90 degrees over the first third of
	/// a second; shrinking starts after 1.2 s and ends after 2.2 s.
	/// </summary>
	protected bool TowerDestroyProcess()
	{
		float	transitionTime	= GameContext.GetInstance.gameData.StageTime - m_FromStageTime;
		// Between 1 and 1.2 s this value is negative, so the guard below skips scaling. At t = 1.7
		// it is 0.5, giving scale 0.75.
		float	scaleAdjustTime	= transitionTime > 1f ? (transitionTime) - 1.2f : 0f;
		float	scale			= Mathf.Lerp( 1f, 0.5f, scaleAdjustTime );
		
		foreach( Transform st in scaleableObjects ) {
			if( scaleAdjustTime > 0f ) {
				st.localScale = new Vector3( scale, scale, scale );
			}
			if( st.name.Contains("rotate") ) {
				st.eulerAngles = Vector3.right * Mathf.Lerp( 0f, 90.0f, Mathf.Clamp01(transitionTime*3.0f) );
			}
		}
		
		if( scaleAdjustTime > 1f ) {
			return true;
		} else {
			return false;
		}
	}
	
	public void TowerBuildingProcess( float t, float timeToRotate, float rotSpeed )
	{
		// Grows the transforms from 0.6 to full size as t goes from 0 to 1, then raises the head
		// from 90 to 0 degrees after timeToRotate. With timeToRotate 0.5 and rotSpeed 2, t = 0.75
		// gives 45 degrees.
		float	scale	= Mathf.Lerp( 0.6f, 1f, Mathf.Clamp01(t) );
		
		foreach ( Transform st in scaleableObjects ) {
			st.localScale = new Vector3( scale, scale, scale );
			if( st.name.Contains("rotate") && t > timeToRotate ) {
				st.eulerAngles = Vector3.right * Mathf.Lerp( 90.0f, 0f, Mathf.Clamp01((t-timeToRotate)*rotSpeed) );
			}
		}
	}
	
	public string LogTower()
	{
		return StringHelper.ComposeStrings( "Tower ID : ", transform.root.name, ", Attacked At ", GameContext.GetInstance.gameData.StageTime.ToString() );
	}
	
	/// <summary>
	/// Damage applies only while HP is above 0, so a dead tower is not destroyed twice. The
	/// incoming damage value is returned unchanged.
	/// </summary>
	public float ApplyDamage( DamageProperty dp )
	{
		lock( _lock )
		{
			if( m_TowerHp > 0f )
			{
		
				m_TowerHp -= dp.Damage;
				
				if( m_TowerHp <= 0 )
				{
					GameContext	gameContext = GameContext.GetInstance;
					
					RaycastHit hit;
					
					// A plate is spawned 0.04 above the tower. A 1-unit downward ray from 0.5
					// above then finds the NaviMesh triangle, which maps to the base tower index
					// to destroy.
					Vector3 origin	= new Vector3( transform.position.x, transform.position.y + 0.5f, transform.position.z );
					Vector3 pos		= new Vector3( transform.position.x, transform.position.y + 0.04f, transform.position.z );
					
					Instantiate( Resources.Load("plate3"), pos,  Quaternion.identity);

					if( Physics.Raycast(origin, -Vector3.up, out hit, 1f, 1 << LayerMask.NameToLayer ("NaviMesh")) ) {
						gameContext.gameData.AddDestroyCount();
						
						// 내가 맞은곳이 INGAME 정보와 일치하면 삭제 
						GameAssetManagers.GetInstance.towerConstructionManager.DestoryTower(GameAssetManagers.GetInstance.ingameMapManager.GetBaseTowerIndex( hit.triangleIndex ), false );
						FlurryManager.GetInstance.LogEvent(FlurryManager.FLURRY_EVENT_TYPE.ON_TOWER_DESTROYED, new string[0]);
						
						gameContext.gameData.CurrentAStarFactor++;
						m_TargetUnitList.Clear();
					}
				}
				else if(m_MaxTowerHp <= m_TowerHp)
				{
					// Negative damage heals but is capped: max 100, HP 90 and damage -20 give 100.
					m_TowerHp	= m_MaxTowerHp;
				}
			}
		}
		return dp.Damage;
	}
	
	/// <summary>
	/// A modifier of 2 doubles the attack power and halves the attack interval. These values last
	/// until ApplyTowerWeatherState resets the template from the Default fields.
	/// </summary>
	public void ApplyChangedTowerAttackData( float modifier )
	{
		m_TowerTemplate.m_AttackPower	*= modifier;
		m_TowerTemplate.m_AttackSpeed	*= 1f/modifier;
		
		SetTowerBoostMode( TowerPool.GetInstance.IsBoostModeOn );
	}
	
	/// <summary>
	/// Adds TowerBoostMode when boost is on and removes one instance when off.
	/// </summary>
	private	void SetTowerBoostMode( bool isBoostOn )
	{
		if( isBoostOn ) {
			gameObject.AddComponent<TowerBoostMode>();
		} else {
			TowerBoostMode	tbm	= gameObject.GetComponent<TowerBoostMode>();
			if( tbm ) {
				Destroy( tbm );
			}
		}
	}

	public void ApplyTowerWeatherState( Weather wt )
	{
		// The emitter is looked up once for all towers. The four template values are then reset to
		// their Defaults, so each call applies at most one weather penalty.
		if(wtEmitter == null) {
			wtEmitter = FindObjectOfType(typeof(CTowerWeatherIconEmitter)) as CTowerWeatherIconEmitter;
		}

		// init
		m_TowerTemplate.m_AttackPower		= DefaultattackPower;
		m_TowerTemplate.m_AttackSpeed		= DefaultattackSpeed;
		m_TowerTemplate.m_AttackMaxRange	= DefaultattackRange;
		m_TowerTemplate.m_ObserveRange		= DefaultobserbRange;
		
		// The ranges are exclusive: model IDs of exactly 400, 600, 700 and 800 match no branch.
		if(towerModelID > 700 && towerModelID < 800) {
			SetRange(m_TowerTemplate.m_ObserveRange, m_TowerTemplate.m_AttackMinRange);
		} else if(towerModelID > 400 && towerModelID < 600) {
			SetRange(m_TowerTemplate.m_AttackMaxRange, m_TowerTemplate.m_AttackMinRange);
		}
		
		// Each weather scales one stat by 0.7 for matching models only. For example, Rainy turns
		// attack power 10 into 7 for IDs 301 to 399 and 601 to 699.
		if(wt == Weather.Rainy)
		{
			if( ((towerModelID > 600 && towerModelID < 700) || (towerModelID > 300 && towerModelID < 400)) )
			{
				m_TowerTemplate.m_AttackPower	= DefaultattackPower * 0.7f;
				if (wtEmitter) {
					wtEmitter.AddWeatherIcon(this);
				}
			}
		}
		else if(wt == Weather.Magnetic)
		{
			if(towerModelID > 700 && towerModelID < 800 )	//전자타워일 경우에만
			{
				m_TowerTemplate.m_ObserveRange = DefaultobserbRange * 0.7f;
				SetRange(m_TowerTemplate.m_ObserveRange, m_TowerTemplate.m_AttackMinRange);
				if (wtEmitter) {
					wtEmitter.AddWeatherIcon(this);
				}
			}
		}
		else if(wt == Weather.Cloudy)
		{
			if(towerModelID > 400 && towerModelID < 600)	//지뢰
			{
				m_TowerTemplate.m_AttackMaxRange = DefaultattackRange * 0.7f;
				SetRange(m_TowerTemplate.m_AttackMaxRange, m_TowerTemplate.m_AttackMinRange);
				if (wtEmitter) {
					wtEmitter.AddWeatherIcon(this);
				}
			}
		}
	}

	/// <summary>
	/// Also true while being destroyed, so callers treat both states as not available.
	/// </summary>
	public bool IsBuild()
	{
		bool ret = false;
		
		if( m_TowerState == TOWER_STATE.BUILD ||  m_TowerState == TOWER_STATE.DESTORY)
		{
			ret = true;
		}
		
		return ret;
	}
	
	public bool IsAim()
	{
		bool ret = false;
		
		if( m_TowerState == TOWER_STATE.OBSERVE ||  m_TowerState == TOWER_STATE.ATTACK)
		{
			return true;
		}
		
		return ret;
	}
	
	public bool IsTowerAttack()
	{
		bool	ret	= false;

		if( m_TowerState == TOWER_STATE.ATTACK ) {
			ret	= true;
		}
		
		return ret;
	}
	
	public bool IsTowerDestroy()
	{
		bool	ret	= false;

		if( m_TowerState == TOWER_STATE.DESTORY ) {
			ret	= true;
		}
		
		return ret;
	}
	
	/// <summary>
	/// Marks the tower for the destroy animation and closes its plate. Selling refunds the template
	/// sell value with the sell sound; otherwise an explosion effect and the common destroy sound
	/// play.
	/// </summary>
	public virtual void DestroyTower( int baseTowerIndex, bool sellTower )
	{
		DeleteTower(baseTowerIndex);
		
		DestroyEffect();
		m_TowerEffectSoundPlayer.Stop ();	//지뢰타워를 위해 추가..??
		
		IsDestroyTower	= true;
		SetTowerDestroy();

		// 타워파괴 사운드
		if(sellTower)
		{
			GameContext.GetInstance.gameData.Money	+= m_TowerTemplate.m_SellValue;
			
			m_TowerEffectSoundPlayer.EffectSoundPlay( m_TowerTemplate, EffectSoundPlayer.TOWER_STATE.DESTROY, false);	//판매시 사운드
		}
		else
		{
			Instantiate( Resources.Load ("EnviFX/fx_tower_boom_01"), transform.position, Quaternion.identity );
			
			m_TowerEffectSoundPlayer.EffectSoundPlay( EffectSoundPlayer.COMMON_SOUND.TOWER_DESTROY, false);	//업그레이드로 인해 파괴시 사운드
		}
	}
	
	/// <summary>
	/// Refused during BUILD or DESTORY, in which case the supplied plate is destroyed immediately.
	/// Otherwise the base index, upgrade ID and plate are stored for RemoveTowerIndex, which runs
	/// after the destroy animation ends.
	/// </summary>
	public virtual bool UpradeTower( int baseTowerIndex, int upradeTowerID, PlateAnimation plate =null)
	{
		if( m_TowerState.Equals(TOWER_STATE.BUILD) || m_TowerState.Equals(TOWER_STATE.DESTORY) ) {
			if(plate)	GameObject.DestroyImmediate(plate.gameObject);		//건설체인이 아닌 곳에서 건설시도 할 경우, 교체 하는 곳에서 생성해줘서 지워줌.
			return false;
		}
		
		if( m_TowerEffectSoundPlayer != null ) {
			m_TowerEffectSoundPlayer.EffectSoundPlay( m_TowerTemplate, EffectSoundPlayer.TOWER_STATE.UPGRADE, false);	//업그레이드 사운드
		}
		
		
		currentplate = plate;
		
		m_TowerState = TOWER_STATE.DESTORY;
		
		m_OberveUnitList.Clear();		// m_TargetUnitList도 OuterPart에서 지워짐
		
		m_BaseTowerIndex 	= baseTowerIndex;
		
		IsDestroyTower	= true;
		SetTowerDestroy();		
		
		m_UpgradeTowerID	= upradeTowerID;
		DestroyEffect();
		
		return true;
	}

	/// <summary>
	/// Entering DESTORY and clearing observed units stops targeting from the next frame.
	/// </summary>
	protected virtual void DeleteTower( int basetowerindex )
	{
		m_TowerState = TOWER_STATE.DESTORY;
		
		m_OberveUnitList.Clear();		// m_TargetUnitList도 OuterPart에서 지워짐
		
		m_BaseTowerIndex 	= basetowerindex;

		PlateAnimation.PlayPlateAnimation (m_BaseTowerIndex,"close"); //타워 파괴시, plate도 닫힘
	}
}
