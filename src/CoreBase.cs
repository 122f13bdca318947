/*
 * Models a core that enemy units attack. InitCore picks the damage and destruction handlers,
 * sound, HP bar and collider setup according to the core type, and it sets shield, HP and the
 * packed ID. ApplyDamage routes each hit through the chosen handler; the shield absorbs hits until
 * it goes negative, after which HP drops, and reaching zero HP fires the destroyed event. Each
 * frame, the main and portal cores advance the selected ether action, which heals the core or
 * fires a beam bullet once its standby time has passed. Portal cores count passing units against
 * their HP.
 */
using UnityEngine;
using System;
using JsonFx.Json;

public class CoreBase : MonoBehaviour, IDamageReceiver
{
	public CoreBase() : base() {}

    public enum CORETYPE
    {
        MAIN_CORE = (1),
        SUB_CORE = (2),
        PORTAL_CORE = (3)
    }

    private delegate float OnCoreAttackedDelegate(DamageProperty dp);
    public delegate void OnCoreDestroyedDelegate(int coreID);
    
    /// <summary>
    /// The seven values are read in this field order, so the CSV columns must follow the same
    /// order.
    /// </summary>
    public class CoreEther
    {
        public float m_HealStandbyTime;
        public float m_HealPercent;
        public float m_AttackStandbyTime;
        public float m_BossDamagePercent;
        public float m_ExplosionRadius;
        public float m_BulletHeight;
        public float m_BulletSpeed;

        public CoreEther(CSVLoader dataLoder)
        {
            m_HealStandbyTime = dataLoder.GetFloat();
            m_HealPercent = dataLoder.GetFloat();
            m_AttackStandbyTime = dataLoder.GetFloat();
            m_BossDamagePercent = dataLoder.GetFloat();
            m_ExplosionRadius = dataLoder.GetFloat();
            m_BulletHeight = dataLoder.GetFloat();
            m_BulletSpeed = dataLoder.GetFloat();
        }
        public CoreEther()
        { }
    }            

	[HideInInspector]
	public ETHER_TYPE EtherMode;
	public bool CoreActive;
	public bool EtherStandby;
	public float CoreEtherElapseTime = 0.0f;
    
    /// <summary>
    /// Static, so it is shared by every core; it becomes true once a heal runs while a stage
    /// exists.
    /// </summary>
    public static bool useRecoverCoreHP = false; 

	
	public GameObject brokenModel;
    private float m_Shield;
    private float m_MaxShield;
    
    public CoreEther    m_CoreEther = null;
    public bool         m_EtherStandby;

    	
	public Vector3 AttackHitPoint = new Vector3();
	public GameObject boomEffect;

	bool isAddedCore = false;
	
	private event OnCoreAttackedDelegate OnCoreAttacked;
	public event OnCoreDestroyedDelegate OnCoreDestroyed;
	
	GameObject CoreHealFX = null;
	
	protected CORETYPE   m_CoreType;
	protected int        m_CoreID;
	protected float      m_CoreHp;
    protected float      m_MaxCoreHp;
    
    public int id { get { return m_CoreID; } }
    public float hp { get { return m_CoreHp; } set { m_CoreHp = value; } }

    public float    Shield { get { return m_Shield; } set { m_Shield = value; } }
    public float    MaxShield { get { return m_MaxShield; } }

    public float MaxHP { get { return m_MaxCoreHp; } }
    public CORETYPE type { get { return m_CoreType; } }
	
	GameObject CoreFXHalf = null;
	
	public EffectSoundPlayer effectSoundPlayer = null;
	
	public Rotation HeadRotation;
	public float HeadRotNormalSpeed;
	public float HeadRotHealingSpeed;

	protected object _lock = new object ();

	BattleFieldMain _bm = null;

	/// <summary>
	/// This must run before damage is dealt, because it attaches the attack handler. A portal core
	/// gets no attack handler, so its ApplyDamage returns 0.
	/// </summary>
	public void InitCore(CORETYPE coreType, float coreHP, float coreShield, int coreID, bool isAdded = false)
	{
		m_CoreType = coreType;

		effectSoundPlayer = this.GetComponentInChildren<EffectSoundPlayer>();

		CCoreHPBarEmitter bar_emitter = CCoreHPBarEmitter.CoreHpBarEmitter;
		
		switch (m_CoreType)
		{
						case CORETYPE.MAIN_CORE:
								OnCoreAttacked += OnMainCoreAttacked;

								OnCoreDestroyed += HandleMainCoreDestroyed;

								// The head's normal and healing rotation speeds are stored from
								// the Rotation component under the root.
								HeadRotation = transform.root.GetComponentInChildren<Rotation>();	
								HeadRotNormalSpeed = HeadRotation.RotSpeed;
								HeadRotHealingSpeed = HeadRotation.RotSpeedToChange;
	
								if(effectSoundPlayer == null)
								{
									Debug.Log ("Corebase : no player");
								}
								else
								{
									effectSoundPlayer.EffectSoundPlay (EffectSoundPlayer.COMMON_SOUND.CORE_IDLE, false);
								}

								// Main and portal cores turn off their BoxCollider.
								transform.GetComponent<BoxCollider>().enabled = false;
								
								break;
						
						case CORETYPE.SUB_CORE:
								OnCoreAttacked += OnSubCoreAttacked;
								OnCoreDestroyed += HandleSubCoreDestroyed;

								bar_emitter.AddHPBar(this, new Vector3 (0,2.4f,0), 1.5f);

								isAddedCore = isAdded;

								break;
						
						case CORETYPE.PORTAL_CORE:
								if(effectSoundPlayer == null)
								{
									Debug.Log ("Corebase : no player");
								}
								else
								{
									effectSoundPlayer.EffectSoundPlay (EffectSoundPlayer.COMMON_SOUND.GATE_CHANGE, false);
								}
								
								transform.GetComponent<BoxCollider>().enabled = false;
								
								DestructableAniPlayer aniPlayer = DestructableAniPlayer.Create(gameObject);
								if (aniPlayer)
								{
									aniPlayer.Initialize(transform.root.GetComponentInChildren<Animation>(), "05_rotate", new string[] {"02_down", "03_stand", "04_energy"});
								}
								
								break;

						default:
								break;


		}



		m_MaxShield = m_Shield = coreShield;

        m_MaxCoreHp = m_CoreHp = coreHP;
		
		// The core type fills the top 8 bits and the low 24 bits of coreID fill the rest, so a sub
		// core with ID 5 gets 0x02000005.
		m_CoreID = ((int)coreType << 24) | (0x00FFFFFF & coreID);
        
        // The ether table is read from file each time a core is initialised.
        CSVLoader dataLoader = new CSVLoader(FileConstants.CoreEtherDataPath);
        m_CoreEther = new CoreEther(dataLoader);
    }

	/// <summary>
	/// Returns 0 when no handler is attached, for example on a portal core or before InitCore.
	/// </summary>
	public float ApplyDamage(DamageProperty dp)
	{
		if (OnCoreAttacked != null)
		{
			return OnCoreAttacked(dp);
		}

		return 0.0f;
	}
	
	private float OnMainCoreAttacked(DamageProperty dp)
	{
		// The main core does the same shield and HP accounting as a sub core, then flashes the HUD
		// HP bar.
		float damage = OnSubCoreAttacked(dp);
		
		// update HP ui
		UI_Scene_BattleField form = (((SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI)) as UI_Scene_BattleField));
		form.RunHitEff_HPBar();
		
		// While GenieSummoned is set, each hit is logged and the attacking unit is destroyed.
		if(GameContext.GetInstance.GenieSummoned)
		{
			string log = "Core Attacked: Wave: " + dp.BirthDay + " , " + dp.AttackerShield + " / " + dp.AttackerHP;
			
			switch(Application.platform)
			{
				case RuntimePlatform.WindowsEditor:
				case RuntimePlatform.WindowsPlayer:
					// Windows builds append to a log file named with the current date; mobile
					// builds send the line through TCPLogger.
					System.IO.FileStream fs = System.IO.File.Open("CoreDMG" + System.DateTime.Now.ToString("yyyyMMdd") + ".log", System.IO.FileMode.Append, System.IO.FileAccess.Write);
					using (System.IO.TextWriter w = new System.IO.StreamWriter(fs))
					{
						w.WriteLine(log);
					}
					break;
				case RuntimePlatform.IPhonePlayer:
				case RuntimePlatform.Android:
					TCPLogger.Log(log);
					
					if(GameContext.GetInstance.DamageLogMode)
					{
						GameContext.GetInstance.AddDamageLog(dp.BirthDay, dp.AttackerHP, dp.AttackerShield);
					}
					break;
			}
			
			UnitBase unit = UnitPool.GetInstance[dp.AttackerID];
			if(unit) unit.DestroyUnit();
		}
		
		return damage;
	}
	
	private float OnSubCoreAttacked(DamageProperty dp)
	{
		lock(_lock)
		{
			if(!CheatCodeData.CORE_INVINSIBLE)
			{
				// The shield absorbs whole hits while it is zero or positive. With shield 10, a
				// hit of 15 leaves it at -5 and HP unchanged, and the next hit goes to HP.
				if (m_Shield < 0.0f)
				{
					// Capping at max HP means a negative damage value can heal the core, but never
					// above its maximum.
					m_CoreHp = Mathf.Min(m_CoreHp - dp.Damage, m_MaxCoreHp);
				}
				else
				{
					m_Shield -= dp.Damage;
				}
			}
		}
		
		// The destroyed event fires after any hit that leaves HP at or below zero.
		if (m_CoreHp <= 0.0f && OnCoreDestroyed != null)
		{
			OnCoreDestroyed(m_CoreID);
		}
		
		
		
		// The full damage value is returned whether the shield absorbed it or the invincibility
		// cheat blocked it.
		return dp.Damage;
	}
	
	void HandleMainCoreDestroyed(int coreID)
	{

		CStageBase stage = GameContext.GetInstance.stage;
		if(stage != null)
		{
			
			if( GameContext.GetInstance._input.vibEnable )
				Handheld.Vibrate();
			
			// Destruction spawns the explosion, plays the destroy sound, places the broken model
			// and deactivates the whole object hierarchy.
			boomEffect = Instantiate(Resources.Load("EnviFX/fx_pr40_02_Boom"), transform.position, Quaternion.identity) as GameObject;
			
			effectSoundPlayer.EffectSoundPlay (EffectSoundPlayer.COMMON_SOUND.CORE_DESTROY, false);
			effectSoundPlayer.waitDestroy();

			Instantiate(brokenModel, transform.position, Quaternion.identity);

			gameObject.SetActiveRecursively(false);
		}

		
	}
	
	void HandleSubCoreDestroyed(int coreID)
	{
		Instantiate(Resources.Load("EnviFX/fx_pr40_sub_02_Boom"), transform.position, Quaternion.identity);

		if(CoreFXHalf!=null)
		{
			Destroy (CoreFXHalf);
		}
		
		effectSoundPlayer.EffectSoundPlay (EffectSoundPlayer.COMMON_SOUND.CORE_DESTROY, false);
		effectSoundPlayer.waitDestroy();
		// Destroying the object runs OnDestroy, which gives the map base back to an added sub
		// core.
		Destroy(this.gameObject);
	}
	
	void HandlePortalCoreDestroyed(int coreID)
	{
	}
	
	public void RecoveryCoreHP()
	{

        //achievement
        GameContext.GetInstance.gameData.UnlockAchievement(20);

		if(m_CoreType != CORETYPE.PORTAL_CORE)
		{
			m_EtherStandby = true; 
			
			effectSoundPlayer.EffectSoundPlay (EffectSoundPlayer.COMMON_SOUND.CORE_HEAL, false);
			
			if (m_CoreHp < m_MaxCoreHp)
			{
				// The heal adds a share of max HP and then clamps to the maximum: with max 100, HP
				// 90 and a heal percent of 0.3, the result is 100 and not 120.
				this.m_CoreHp += m_MaxCoreHp * m_CoreEther.m_HealPercent;
				if (this.m_CoreHp > m_MaxCoreHp)
				{
					this.m_CoreHp = m_MaxCoreHp;					
				}
			}
		}
		else
		{
			m_EtherStandby = true;

			effectSoundPlayer.EffectSoundPlay (EffectSoundPlayer.COMMON_SOUND.CORE_HEAL, false);
			
			// A portal core gains a flat 4 HP with no cap.
			this.m_CoreHp += 4.0f;
			}
		
		CStageBase stage = GameContext.GetInstance.stage;
		if(stage != null)
		{
			useRecoverCoreHP = true;
			
			// The elapsed time and ether mode are reset only while a stage exists.
			CoreEtherElapseTime = 0;
			EtherMode = ETHER_TYPE.NONE;
		}
	}
	
	public void EtherAttack()
	{
		Instantiate(Resources.Load("EnviFX/core_Fx_attack"), transform.position, Quaternion.identity);
		effectSoundPlayer.EffectSoundPlay (EffectSoundPlayer.COMMON_SOUND.CORE_ATTACK, false);
		// The bullet starts above the hit point at the configured height and is given the hit
		// point as its target.
		Vector3 bulletStartPos = new Vector3(this.AttackHitPoint.x, this.AttackHitPoint.y + m_CoreEther.m_BulletHeight, this.AttackHitPoint.z);
		GameObject attack = (GameObject) Instantiate(Resources.Load("BulletEther"), bulletStartPos, Quaternion.identity);
		attack.GetComponent<BulletEtherAttack>().SetProperty(this.AttackHitPoint, this.m_CoreEther.m_BossDamagePercent, this.m_CoreEther.m_ExplosionRadius, this.m_CoreEther.m_BulletSpeed);
		CStageBase stage = GameContext.GetInstance.stage;
		if(stage != null)
		{
			if(!GameContext.GetInstance.isEndlessMode)
			{
				UI_Scene_BattleField form = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
				form.SetCoreLaserBtnSelect(false);
			}
			else
			{
				UI_Scene_BattleField form = (((SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI)) as UI_Scene_BattleField));
				form.SetCoreLaserBtnSelect(false);
			}
		}
		// Clears the timer and mode so the beam fires once for each selection.
		CoreEtherElapseTime = 0;
		EtherMode = ETHER_TYPE.NONE;
	}
	
	public void SetHealFx(GameObject _Healfx)
	{
		if(m_CoreType == CORETYPE.MAIN_CORE)
			CoreHealFX = _Healfx;
	}
	
	public void PutOutHealFx()
	{
		if(m_CoreType == CORETYPE.MAIN_CORE)
			if(CoreHealFX != null)
				CoreHealFX.GetComponent<CommonFX>().PutOutEffect();
		
	}

	public void PlayCoreAni(string clipName) {
        
    }

    public void StopCoreAni() {
        
    }

	public void AddHpCoreBar()
	{
		CCoreHPBarEmitter bar_emitter = CCoreHPBarEmitter.CoreHpBarEmitter;


		bar_emitter.AddHPBar (this, new Vector3(0,2.3f,0), 1.5f);

	}
	
	/// <summary>
	/// Stops the idle sound while the stage is cleared, over or paused, and restarts it once it
	/// stops. The half-HP effect appears when HP is at or below half and is removed once HP rises
	/// above half.
	/// </summary>
	void UpdateMainCore()
	{
		CStageBase stage = GameContext.GetInstance.stage;
		if(stage == null)
			return;
		
		if(stage.IsStageClear() || stage.IsStageOver() || stage.IsPause())
		{
			effectSoundPlayer.Stop();
			return;
		}
		else
		{
			if(!effectSoundPlayer.isPlaying())
			{
				effectSoundPlayer.EffectSoundPlay (EffectSoundPlayer.COMMON_SOUND.CORE_IDLE, false);
			}
		}
		
		UpdateEtherUsage();
		
		// With max HP 100, an HP of 50 spawns the effect and an HP of 51 removes it.
		if(hp <= MaxHP / 2.0f)
		{
			if(CoreFXHalf == null)
			{
				CoreFXHalf = Instantiate(Resources.Load("EnviFX/fx_pr40_01_Boom"), transform.position, Quaternion.identity) as GameObject;
			}
		}
		else
		{
			if(CoreFXHalf != null)
			{
				Destroy(CoreFXHalf);
				CoreFXHalf = null;
			}
		}
 
		
	}
	
	/// <summary>
	/// Time accumulates only in the HEAL and CORE_BEAM modes, and the action fires once the value
	/// read from the ether table is reached.
	/// </summary>
	private void UpdateEtherUsage()
	{
		switch(EtherMode)
		{
			case ETHER_TYPE.HEAL:
				CoreEtherElapseTime += Time.deltaTime;
				if(CoreEtherElapseTime >= m_CoreEther.m_HealStandbyTime)
				{
					RecoveryCoreHP();
					SetHealFx(Instantiate(Resources.Load("EnviFX/core_Fx_heal"), transform.position, Quaternion.identity) as GameObject);
				}
				break;
			case ETHER_TYPE.CORE_BEAM:
				CoreEtherElapseTime += Time.deltaTime;
				if(CoreEtherElapseTime >= m_CoreEther.m_AttackStandbyTime)
					EtherAttack();
				break;
			
			case ETHER_TYPE.BOOST_TOWER:
				break;
		}
	}
	void UpdatePortalCore()
	{
		CStageBase stage = GameContext.GetInstance.stage;
		if(stage == null)
			return;
		
		if(stage.IsStageClear())
		{
			effectSoundPlayer.Stop();
		}
		
		UpdateEtherUsage();
	}
	/// <summary>
	/// Sub cores have no per-frame logic.
	/// </summary>
	void Update()
    {
	
		if(m_CoreType == CORETYPE.MAIN_CORE)
		{
			UpdateMainCore();
		}
		else if(m_CoreType == CORETYPE.PORTAL_CORE)
		{
			UpdatePortalCore();
		}
	}

	void Awake()
	{
		Renderer[] renderers = this.GetComponentsInChildren<Renderer>();
		if(renderers != null && renderers.Length > 0)
		{
			foreach( Renderer r in renderers )
			{
                // Every child renderer takes its light-probe setting from ComponentSwitch.
                r.useLightProbes = ComponentSwitch.turnLightProbeOnForLG;
			}
		}
	}

	/// <summary>
	/// A unit's range collider entering the core registers the core as a target: any UnitBase for a
	/// main core, and only walking units for a sub core. A portal core boards the unit instead.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
        UnitRange unitRange = other.GetComponent<UnitRange>();
		if(unitRange != null)
        {
			switch(this.m_CoreType)
			{
			case CORETYPE.MAIN_CORE:
				UnitBase unitBase = unitRange.transform.root.GetComponentInChildren<UnitBase>();
				unitBase.AddTargetCore(this.m_CoreID);
				break;
			case CORETYPE.SUB_CORE:
				UnitWalking unitWalking = unitRange.transform.root.GetComponentInChildren<UnitWalking>();
				if(unitWalking != null)
					unitWalking.AddTargetCore(this.m_CoreID);
				break;
			case CORETYPE.PORTAL_CORE:
				UnitBase unitPortal = unitRange.transform.root.GetComponentInChildren<UnitBase>();
				unitPortal.GetOnBoard();
				effectSoundPlayer.EffectSoundPlay (EffectSoundPlayer.COMMON_SOUND.GATE_PASS, false);			
				
				// A portal core's HP counts the units it lets through: with HP 3, the third unit
				// brings it to 0 and calls the portal handler.
				this.m_CoreHp -= 1;
				
				if (this.m_CoreHp < float.Epsilon)
                {
					HandlePortalCoreDestroyed(this.m_CoreID);
				}
				break;
			}

        }
		else
		{
			Debug.Log ("Fuck!");
		}
        
    }
	
	void OnDestroy()
	{
		// An added sub core gives its map base back and removes the record of its base index,
		// provided the map manager finds that index.
		if (isAddedCore) {
			int subCoreTableIndex = GameAssetManagers.GetInstance.ingameMapManager.GetSubcoreBaseIndex(this.id);
			if (subCoreTableIndex != -1) {
				CMapTemplate map = GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate ();
				CBASE__ creatableSubCoreBase = map.BaseTower [subCoreTableIndex];
				GameAssetManagers.GetInstance.ingameMapManager.ToggleBase (creatableSubCoreBase._listIdxTris [0], true);
				GameAssetManagers.GetInstance.ingameMapManager.RemoveSubCoreTowerBaseIndex (this.id);
			}
		}
	}
	
	public void CoreHandWrittenAnimationProcessOTL(float scaleValue)
	{
		if ( isAddedCore == false)
			return;
			
		// The clamped input maps linearly to a uniform scale from 0.6 to 1, so 0.5 gives 0.8 and
		// values above 1 give 1.
		float output = Mathf.Lerp(0.6f, 1, Mathf.Clamp01(scaleValue) );
		
		this.transform.root.localScale = new Vector3(output,output,output);
	}
	
}
