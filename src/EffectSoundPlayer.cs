/*
 * Plays one sound effect at a time from the AudioSource components already attached to its
 * GameObject, each found by its clip name. Awake records each source with its original volume and
 * subscribes ApplyVolume to the sound manager's volume event. Play stops the current source, picks
 * the named one and scales its volume by the effect volume. The EffectSoundPlay overloads build
 * clip names from tower, unit, common, UI and card identifiers. Update follows game pause and runs
 * a delayed self-destruction, and with LateUpdate it keeps a shared count of the players that are
 * playing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class EffectSoundPlayer : MonoBehaviour {
		
	private bool UISoundModule = false;
	bool waitDestruction = false;
	
	private float delayedTime = 0f;
	float elapsedTime = 0f;
	
	AudioSource audioSource;
	
	public float audioLength;
	
	Dictionary<string, AudioData> audioSources
		= new Dictionary<string, AudioData>();
	
	SoundData soundManager;
	
	public bool isPlaying()
	{
		return audioSource != null? audioSource.isPlaying : false;
	}
	
	void Awake()
	{	
		soundManager = GameContext.GetInstance.soundManager;
		
		//효과음 볼륨이 조절될 때 마다 실행
		soundManager.OnChangeVolume += ApplyVolume;
		
		// Every attached AudioSource needs a clip, and the clip names must differ, because
		// Dictionary.Add throws on a repeated key.
		AudioSource[] audioSources = GetComponents<AudioSource>();
		foreach(AudioSource audioSource in audioSources)
		{
			AudioData temp = new AudioData();
			
			//저장 자료형을 만들어 audioSource와 속해있는 clip의 볼륨을 따로 때어 저장
			temp.audio = audioSource;
			temp.volume = audioSource.volume;
			this.audioSources.Add(audioSource.clip.name, temp);
		}
	}
	
	void OnDestroy()
	{
		soundManager.OnChangeVolume -= ApplyVolume;
	}
	
	public void Play(string filename, string folderName, bool force = false)
	{		
		//중복 방지
		if(!force && currentFile != null && audioSource != null && currentFile == filename && audioSource.isPlaying)
			return;
			
		//재생중이라면 멈추고 새로운 filename audio를 등록.
		if(audioSource != null)
		{		                   
			// The previous source is stopped before the lookup, so an unknown name still silences
			// the current sound and leaves currentFile set to that name.
			audioSource.Stop();
		}
		
		currentFile = filename;
		
		
		if(audioSources.ContainsKey(filename))
		    this.audioSource = audioSources[filename].audio;
		else
		{
			Debug.Log("[EffectSoundPlayer] No key exists : " + filename + " in " + audioSources.Count + "keys");
			foreach(KeyValuePair<string, AudioData> p in audioSources)
			    Debug.Log(p.Key);
			return;
		}
		
		
		if(audioSource == null)
		{
			Debug.Log("[EffectSoundPlayer] audioSource is null : "  + filename);
		}
		
		audioLength = audioSource.clip.length;	
		
		// The volume is the source's original volume times the effect volume, for example 0.8 ×
		// 0.5 = 0.4.
		audioSource.volume = audioSources[filename].volume * soundManager.SEVolume;
		
		audioSource.Play();
	}
	
	/// <summary>
	/// Only the current source is rescaled; the others keep the volume from their last Play.
	/// </summary>
	public void ApplyVolume()
	{
		if(audioSource != null && currentFile != null && audioSources.ContainsKey(currentFile))
		{
			audioSource.volume = audioSources[currentFile].volume * soundManager.SEVolume;
		}
	}
	
	void Update()
	{		
		if(audioSource != null)
		{
			// Sounds that are not UI sounds pause with the game, because their pitch drops to zero
			// while timeScale is zero. Players marked by the UI overload keep sounding.
			if(!UISoundModule)
			{
				if (Time.timeScale == 0)
		        {
		            audioSource.pitch = 0;
		        }
		        else
		        {
		            audioSource.pitch = 1;
		        }
			}
		}
		
		if(waitDestruction)
		{
			elapsedTime += Time.deltaTime;
			if(elapsedTime > delayedTime)
			{
				Destroy(transform.root.gameObject);
			}			
		}
		
		// Unity runs every Update before any LateUpdate, so this reset leaves the counter at zero
		// before each playing instance increments it. The last increment leaves the number of
		// playing players in numOfSEPlayingLastFrame.
		numOfSEPlayingCounting = 0;
	}
	public static int numOfSEPlayingLastFrame = 0;
	
	void LateUpdate()
	{
	    if(isPlaying())
		{
			numOfSEPlayingLastFrame = ++numOfSEPlayingCounting;
		}
	}
	
	public void Stop()
	{
		// currentFile is cleared only if something was playing, which lets the next Play of the
		// same file start again.
		if(audioSource != null && audioSource.isPlaying)
		{
			audioSource.Stop();
			currentFile = null;
		}
	}
	
	
	public void DestroyEffectSound()
	{
		if(audioSource != null)
		{
			// The component is removed after the full clip length, counted from now and not from
			// the current position.
			Destroy(audioSource, audioLength);
			currentFile = null;
		}
	}
	
	public class AudioData
	{
		public AudioSource audio;
		public float volume;
	}
	
	/// <summary>
	/// The numeric value forms part of the tower clip key. With DESTROY = 2, EXPLOSION is 3, IDLE
	/// 4, UP 5 and UPGRADE 6.
	/// </summary>
	public enum TOWER_STATE
	{
		ATTACK,		
		DESTROY = 2,
		EXPLOSION, //사라지며 나는 소리
		IDLE,
		UP,
		UPGRADE
	}
	
	public enum UNIT_STATE
	{
		ATTACK,
		MOVE,
		DIE	
	}
	
	public enum UI_SOUND
	{		
		ON,
		OFF,
		OK,
		CANCEL,
		SELECT,
		SCORE,
		RESOURCE,
		CURSOR,
		COIN,
		ERROR
	}
	
		/// <summary>
		/// The member name is added to the card prefix, so Shop_001 gives SE_Card_Shop_001.
		/// </summary>
		public enum eCARD_SOUND
	{	
		Shop_001 = 9,
		Tap_001 = 8,
		Factory_001 = 7,
		
		Get_001 = 2,
		Get_002 = 3,
		Get_003 = 4,
		Get_004 = 5,
	}
	
	public enum COMMON_SOUND
	{
		CORE_IDLE,
		CORE_DESTROY,
		CORE_READY,
		CORE_ATTACK,
		CORE_HEAL,
		CORE_EXPLOSION,
		
		TOWER_DESTROY, 
		
		CRUISE_IDLE, 
		CRUISE_MOVE,
		
		GATE_CHANGE, 
		GATE_PASS
	}
	#region SoundData Naming refernece	
	private const string mechanic = "mechanic";
	private const string bio = "bio";
	
	private const string BG_TOWERBASE_UP = "BG_TOWERBASE_UP";
	private const string TowerSE = "TowerSE";
	private const string CoreSE = "CoreSE";
	
	private const string BG_BARRICADE_DOWN = "BG_BARRICADE_DOWN";
	private const string BG_TOWERBASE_DOWN = "BG_TOWERBASE_DOWN";
	
	private const string BG_TOWERBASE_UPGRADE = "BG_TOWERBASE_UPGRADE";
	//TowerType_State ( 0.ATTACK / 1. / 2.DESTROY
						//3.EXPLOSION / 4.IDLE / 5.UP / 6. UPGRADE) ex) 211_0
	private const string TowerID_Token = "_";
	
	//각 유닛의 Kill 사운드가 없을 경우		//ActionCode 가 정해진 경우 die == move 사운드.
	private const string SE_BIO_KILL = "SE_BIO_KILL";
	private const string SE_MECHA_KILL = "SE_MECHA_KILL";
	
	private const string SE_CORE_IDLE = "SE_CORE_IDLE";
	private const string SE_CORE_READY = "SE_CORE_READY";
	private const string SE_CORE_ATTACK = "SE_CORE_ATTACK";
	private const string SE_CORE_BOOM = "SE_CORE_BOOM";
	private const string SE_CORE_HEAL = "SE_CORE_HEAL";
	private const string SE_CORE_DESTROY = "SE_CORE_DESTROY";
	
	private const string SE_TOWER_DESTROYED = "SE_TOWER_DESTROYED";
	
	private const string SE_CRUISER_IDLE = "SE_CRUISER_IDLE";
	private const string SE_CRUISER_MOVE = "SE_CRUISER_MOVE";
	
	private const string SE_GATE_001 = "SE_GATE_001";
	private const string SE_GATE_002 = "SE_GATE_002";
	
	private const string SE_UI_ = "SE_UI_";
	private const string UISE = "UISE";
	
	private const string SE_Card_ = "SE_Card_";
	
	private const string UnitSE = "UnitSE";
	#endregion
	/// <summary>
	/// The name last passed to Play, used by the duplicate check and by ApplyVolume.
	/// </summary>
	string currentFile; //currentFile Multiple check
	
	//여러번 재생되는 효과음 카운트. 잡음 줄이기 위해
	private static int numOfSEPlayingCounting = 0;
		
	public void EffectSoundPlay(CTowerTemplate TowerTemplate, TOWER_STATE State, bool force=false)
	{
		string modelID = TowerTemplate.m_ModelID.ToString() ;
		// For model 211 in EXPLOSION the key is 211_3, which is looked up in the tower data.
		string towerLabel = modelID + TowerID_Token + (int)State;
		
		switch(State)
		{
			// Placement, destruction and upgrade use fixed clips and are never forced. Attack,
			// explosion and idle play only when a tower data entry exists.
			case TOWER_STATE.UP:
				Play(BG_TOWERBASE_UP, TowerSE, false);//placingModule에서 실행
				break;
			case TOWER_STATE.DESTROY:
				if(TowerTemplate.m_ModelID == 811)
					Play(BG_BARRICADE_DOWN, TowerSE, false);
				else
				    Play(BG_TOWERBASE_DOWN, TowerSE, false);//towercs의 waitdestroy에서 실행
				break;
			case TOWER_STATE.ATTACK:
			case TOWER_STATE.EXPLOSION:
				if(soundManager.towerData.ContainsKey(towerLabel))
				    Play(soundManager.towerData[towerLabel], TowerSE, force);
				break;
			case TOWER_STATE.IDLE:
				if(soundManager.towerData.ContainsKey(towerLabel))
				    Play(soundManager.towerData[towerLabel], TowerSE, force);
				else if(TowerTemplate.m_ModelID == 611 || TowerTemplate.m_ModelID == 612)
				    this.Stop();
				break;
			case TOWER_STATE.UPGRADE:
				Play(BG_TOWERBASE_UPGRADE, TowerSE, false);
				break;
		}
	}
	
	public void EffectSoundPlay(CUnitTemplate UnitTemplate, UNIT_STATE State, 
                                int actionNum=0, bool force=false)
	{
		// For code 1203, action 2 and DIE the key is 1203_2_2; with action 0 it is 1203_2.
		string unitLabel = UnitTemplate.m_ModelCode.ToString();
		if(actionNum>0)
		       unitLabel += "_" + actionNum.ToString();
		unitLabel += "_" + (int)State;
		
		switch(State)
		{
			case UNIT_STATE.ATTACK:
				if(soundManager.unitData.ContainsKey(unitLabel))
				    Play(soundManager.unitData[unitLabel], UnitSE, force);
				break;
			case UNIT_STATE.MOVE:
				if(soundManager.unitData.ContainsKey(unitLabel))
				    Play(soundManager.unitData[unitLabel], UnitSE, force);
				else
                    this.Stop();
				break;
			// With no entry, a death sound falls back to a generic clip chosen by whether the
			// model name contains bio or mechanic; otherwise the current sound stops.
			case UNIT_STATE.DIE:		
				if(soundManager.unitData.ContainsKey(unitLabel))
				    Play(soundManager.unitData[unitLabel], UnitSE, force);
				else if(UnitTemplate.m_ModelName.Contains(bio))
				    Play(SE_BIO_KILL, UnitSE, force);
				else if(UnitTemplate.m_ModelName.Contains(mechanic))
				    Play(SE_MECHA_KILL, UnitSE, force);
				else
				    this.Stop();
				break;			
		}
	}
	
	public void EffectSoundPlay(COMMON_SOUND commonSound, bool force=false)
	{	
		switch(commonSound)
		{
			case COMMON_SOUND.CORE_IDLE:		
			    Play(SE_CORE_IDLE, CoreSE, force);  //coreSE
				break;
			case COMMON_SOUND.CRUISE_IDLE:			
                Play(SE_CRUISER_IDLE, TowerSE, force); 
                break;
			case COMMON_SOUND.CRUISE_MOVE:			
                Play(SE_CRUISER_MOVE, TowerSE, force); 
                break;
			case COMMON_SOUND.CORE_READY:
				Play(SE_CORE_READY, CoreSE, force); 
                break;
			case COMMON_SOUND.CORE_ATTACK:
				Play(SE_CORE_ATTACK, CoreSE, force); 
                break;
			case COMMON_SOUND.CORE_EXPLOSION:
				Play(SE_CORE_BOOM, CoreSE, force); 
                break;
			case COMMON_SOUND.CORE_HEAL:
			    Play(SE_CORE_HEAL, CoreSE, force); 
                break;
			case COMMON_SOUND.CORE_DESTROY:
			    Play(SE_CORE_DESTROY, CoreSE, force); 
                break;
			case COMMON_SOUND.TOWER_DESTROY:
			    Play(SE_TOWER_DESTROYED, TowerSE, force); 
                break;
			case COMMON_SOUND.GATE_CHANGE:
			    Play(SE_GATE_001, CoreSE, force); 
                break;
			case COMMON_SOUND.GATE_PASS:
			    Play(SE_GATE_002, CoreSE, force); 
                break;
			default:
				break;	
		}
	}
	
	public void EffectSoundPlay(UI_SOUND uiSound, bool force=true)
	{
		// Marks this player as a UI player, so pausing leaves its pitch alone. The clip name is
		// the prefix plus the member name, for example SE_UI_OK.
		UISoundModule = true;
		string uiSoundName = StringHelper.ComposeStrings(SE_UI_, uiSound.ToString());
		Play(uiSoundName, UISE, force);
	}
	
	public void EffectSoundPlay(eCARD_SOUND uiSound, bool force=true)
	{
		string uiSoundName = StringHelper.ComposeStrings(SE_Card_, uiSound.ToString());
		Play(uiSoundName, UISE, force);
	}
	
	public void waitDestroy()
	{
		// Detaching first makes transform.root this object. If it is still playing, destruction
		// waits for the rest of the clip, for example 1.5 seconds for a 2.5 second clip at 1.0.
		transform.parent = null;
		if(!isPlaying())
		    Destroy(transform.root.gameObject);
		else
		{
			waitDestruction = true;
			delayedTime = audioSource.clip.length - audioSource.time;
			elapsedTime = 0.0f;
		}
	}
}
