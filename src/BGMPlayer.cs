/*
 * Plays background music through two AudioSources that cross-fade, plus two ambient sources, all
 * on one object that survives scene loads. Play(int) turns a music code into a clip name, or, for
 * stage codes, starts battlefield mode, where a normal track and a high-tension track alternate.
 * The private Play overloads load a clip onto the spare source and swap the sources, and Update
 * then ramps both fade multipliers, switches battlefield tracks and schedules ambient clips.
 * ApplyVolume runs at the end of each Update and writes the multipliers times the global music
 * volume to the sources.
 */
using UnityEngine;
using System.Collections.Generic;

public class BGMPlayer : MonoBehaviour {
	
	AudioClip ac;
	
	AudioSource audioSource1;
	AudioSource audioSource2;
	AudioSource envAudioSource1;
	AudioSource envAudioSource2;
	/// <summary>
	/// Fade multipliers for audioSource1, the current track, and audioSource2, the outgoing track.
	/// </summary>
	float audioVolume1 = 1;
	float audioVolume2;
	float _transitionTime;
	bool _overlapBGM;
	
	bool audioSourceTransition;
	
	/// <summary>
	/// The first list cycles during battlefield mode and the second while isRest is set; index1 and
	/// index2 hold the next position in each.
	/// </summary>
	List<AudioClip> envSourceNameList1 = new List<AudioClip>();
	List<AudioClip> envSourceNameList2 = new List<AudioClip>();
	int index1 = 0;
	int index2 = 0;
	
	public bool isBattleField = false;
	
	AudioClip battleFieldBGM1;
	AudioClip battleFieldBGM2;
	
	/// <summary>
	/// In battlefield mode this is true while the normal track is playing, so Update knows which
	/// track comes next.
	/// </summary>
	public bool isFirstBGM = false;
	
	float flowedTime1 = 0;
	float flowedTime2 = 0;
	
	public bool isRest = false;
	
	/// <summary>
	/// 음악을 재생합니다. 
	/// </summary>
	/// <param name="BGMCode">SoundData 내의 BGM코드. SoundEffect 데이터시트를 참조하세요.</param>
	/// <param name="isStageBGM">Is stage bg m?</param>
	public void Play(int BGMCode, bool isStageBGM = false)
	{
		// Regular music clears battlefield mode, which also makes Update stop both ambient
		// sources.
		if (!isStageBGM)
		{
			
			isBattleField = false;
			
			if(!GameContext.GetInstance.soundManager.BGMData.ContainsKey(BGMCode))
			{
				Debug.Log("no BGM Code");
				return;
			}
					
			// Codes below 3000 play looped and higher codes play once; both fade in over 3 seconds
			// from the current track.
			string name = GameContext.GetInstance.soundManager.BGMData[BGMCode];
			
			//이전에 재생했던 파일과 중복되는 경우라면,
			if(audioSource1!= null && audioSource1.clip != null && audioSource1.clip.name == name)
			    return;
			
			//13 게임설계안_음악진행.xlsx >  1.임시 BGM 데이터
			if(BGMCode<3000)
			    Play(name, true, 3, 0, false);
			else
			    Play(name, false, 3, 0, false);
		}
		else	
		{
			/*
			100(Orc) 300(Zombie) 500(Mek) 700(Alien)
			게임오버 : +1
			보스/클라이막스 : +2		
			 */
			
			int firstCode = (BGMCode+100)*10 + 1;
			// Stage codes map to a pair of entries. For code 100, firstCode is (100+100)*10+1 =
			// 2001, and both 2001 and 2002 must exist, or the music does not change.
			if(!GameContext.GetInstance.soundManager.BGMData.ContainsKey(firstCode) 
				|| !GameContext.GetInstance.soundManager.BGMData.ContainsKey(firstCode+1))
			{
				Debug.Log("no BGM Code");
				return;
			}
			
			PlayBattlefield(GameContext.GetInstance.soundManager.BGMData[firstCode],
				GameContext.GetInstance.soundManager.BGMData[firstCode+1]);
			
		}
	}
	
	public void ApplyVolume()
	{
		// Ambient sources play at a quarter of the music volume, and sources that are not playing
		// are left unchanged.
		if(envAudioSource1.isPlaying)
			envAudioSource1.volume = 0.25f * GameContext.GetInstance.soundManager.BGMVolume;
			
		if(envAudioSource2.isPlaying)
			envAudioSource2.volume = 0.25f * GameContext.GetInstance.soundManager.BGMVolume;
			
		if(audioSource1.isPlaying)
			audioSource1.volume = audioVolume1 * GameContext.GetInstance.soundManager.BGMVolume;
		if(audioSource2.isPlaying)
			audioSource2.volume = audioVolume2 * GameContext.GetInstance.soundManager.BGMVolume;
	}
	
	/// <summary>
	/// With a transition time, the new clip starts on the spare source and the sources swap, so
	/// audioSource1 always holds the newest track. Without one, the clip replaces audioSource1's
	/// clip at once.
	/// </summary>
	void Play(AudioClip audio, bool loop = true, float transitionTime = 0, float startTime = 0, bool overlap=false)
	{
		_transitionTime = transitionTime;
		_overlapBGM = overlap;
		
		if ( transitionTime > 0 )
		{
			audioSource2.clip = audio;
			audioSource2.Play();
			audioSource2.loop = loop;
			
			//Switch AudioSources
			AudioSource tempAudioSource = audioSource1;
			audioSource1 = audioSource2;
			audioSource2 = tempAudioSource;
			// The outgoing source stops at the end of its clip, which also ends an overlap
			// transition through the isPlaying check in Update.
			audioSource2.loop = false; //transition끝난 후 꺼지게
			

			audioSourceTransition = true;
			audioSource1.time = startTime;
			
			// Overlap keeps both tracks at full volume until the old one ends. Otherwise the new
			// track starts silent and the old one loud, and Update moves them across.
			if (_overlapBGM)
			{
				audioVolume1 = 1;
				audioVolume2 = 1;
			}
			else
			{
				audioVolume1 = 0;
				audioVolume2 = 1;
			}
		}
		else
		{
			audioSource1.clip = audio;
			audioSource1.Play();
			audioSource1.loop = loop;
			audioSource1.time = startTime;
			audioVolume1 = 1;
		}
		
	}
	
	void Play(string name, bool loop = true, float transitionTime = 0, float startTime = 0, bool overlap = false)
	{			
		AudioClip ac= Resources.Load("BGM/" + name) as AudioClip;
		if(ac == null)
		{
			Debug.Log("BGM Load error : BGM/" + name);
			return;
		}
		
		//이전에 재생했던 파일과 중복되는 경우라면,
		if(audioSource1!= null && audioSource1.clip != null && audioSource1.name == name)
			return;			
		
		Play(ac, loop, transitionTime, startTime, overlap);
	}
	
	void PlayBattlefield(string nameNormal, string nameHighTension)
	{
		isFirstBGM = true;
		isBattleField = true;
		
		battleFieldBGM1 =  Resources.Load("BGM/" + nameNormal) as AudioClip;
		battleFieldBGM2 =  Resources.Load("BGM/" + nameHighTension) as AudioClip;
		
		Play(battleFieldBGM1, false, 3, 0, false);
	}
	
	bool CheckBGMEnd(float gap = 0)
	{
		// For a 120 second clip with gap 1, this turns true past 119 seconds, or at once if the
		// source has stopped.
		if(audioSource1.clip == null || audioSource1.time > audioSource1.clip.length-gap || !audioSource1.isPlaying)
		    return true;
		
		return false;
	}
	
	void PlayEnv(List<AudioClip> soundList, ref AudioSource soundSource, ref int index)
	{
		// The index wraps to zero past the end and advances after each use; it is passed by ref,
		// so the caller's field is updated.
		if (index >= soundList.Count)
		{
			index = 0;
		}
		
		(soundSource ).clip = soundList[index++];
		soundSource.Play();
		soundSource.volume = 1;
	}
	
	void Awake()
	{		
		DontDestroyOnLoad(gameObject);
		
		audioSource1 = gameObject.AddComponent<AudioSource>();
		audioSource2 = gameObject.AddComponent<AudioSource>();
		envAudioSource1 = gameObject.AddComponent<AudioSource>();
		envAudioSource2 = gameObject.AddComponent<AudioSource>();
		
		envSourceNameList1.Add(  Resources.Load("BGM/BG_ENV_CAVEWIND") as AudioClip);
		envSourceNameList1.Add(  Resources.Load("BGM/BG_ENV_WATERFALL") as AudioClip);
		envSourceNameList1.Add(  Resources.Load("BGM/BG_ENV_WAVE") as AudioClip);
		
		envSourceNameList2.Add(  Resources.Load("BGM/BG_ENV_BOOM") as AudioClip);
		envSourceNameList2.Add(  Resources.Load("BGM/BG_ENV_GUN") as AudioClip);
	}

	void Update()
	{				
		// One second before the battlefield track ends, the other track starts with a one second
		// overlap.
		if(isBattleField && CheckBGMEnd(1))
		{
			audioSource2.clip = null;
			if(isFirstBGM)
			{			
				Play(battleFieldBGM2, false, 1, 0, true);
				isFirstBGM = false;
			}
			else
			{
				Play(battleFieldBGM1, false, 1, 0, true);
				isFirstBGM = true;
			}
			
		}
				
		//Volume Deceasing & Increasing
		if (audioSourceTransition)
		{
			if (!_overlapBGM)
			{
				// With a 3 second transition and a 0.02 step, each frame moves the multipliers by
				// about 0.0067, so the fade takes roughly 150 frames.
				audioVolume1 += Time.fixedDeltaTime/_transitionTime;
				audioVolume2 -= Time.fixedDeltaTime/_transitionTime;
			}

			
			// The transition ends when the fade is complete or the outgoing track has stopped, and
			// both multipliers reset to 1.
			if(audioVolume2 <= 0 && audioVolume1 >= 1 || !audioSource2.isPlaying)
			{
				//원래 Pause가 더 맞는데 구하기 힘들어서.. 조치
				audioSource2.Stop();
				audioSource2.clip = null;
				audioVolume1 = 1;
				audioVolume2 = 1;
				audioSourceTransition = false;
				
			}
		}
		
		if(isBattleField && !envAudioSource1.isPlaying)
		{
			// Once the ambient source is silent, 3 seconds must build up before the next clip
			// starts.
			flowedTime1 += Time.deltaTime;
			if(flowedTime1 > 3)
			{                                                                                                                 
				if(index1 > envSourceNameList1.Count-1)     
				{
					index1 = 0;
				}
				
				flowedTime1 = 0;
		    	PlayEnv(envSourceNameList1, ref envAudioSource1, ref index1);
			}			
		}
		else if(!isBattleField)
		{
			envAudioSource1.Stop();
			envAudioSource1.clip = null;
			
			envAudioSource2.Stop();
			envAudioSource2.clip = null;
		}
		
		//쉴 때 소리
		if(isRest && !envAudioSource2.isPlaying)
		{		
			// The rest ambience uses the same 3 second gap with the second list, and clearing
			// isRest stops it at once.
			flowedTime2 += Time.deltaTime;
			if(flowedTime2 > 3)
			{                                                                                                                 
				if(index2 > envSourceNameList2.Count-1)     
				{
					index2 = 0;
				}
				
				flowedTime2 = 0;
			    PlayEnv(envSourceNameList2, ref envAudioSource2, ref index2);
			}
		}
		else if(!isRest && envAudioSource2.isPlaying)
		{
			envAudioSource2.Stop();
		}
		
		
		// These volumes replace the volume of 1 that PlayEnv sets.
		this.ApplyVolume();
	}
	
	
}
