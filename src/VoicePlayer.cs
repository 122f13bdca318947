/*
 * Numbered voice clips are loaded from Resources and played through an AudioSource added in Awake.
 * The volume follows SoundData's SE volume through OnChangeVolume, and the subscription is removed
 * in OnDestroy.
 */
using UnityEngine;

public class VoicePlayer : MonoBehaviour {

	AudioSource audioSource;
	
	public float audioLength = 0;

	SoundData soundManager;

	string currentFile;

	public bool isPlaying()
	{
		if(audioSource != null)
			return audioSource.isPlaying;
		else
			return false;
	}

	void Awake()
	{

		soundManager = GameContext.GetInstance.soundManager;

		soundManager.OnChangeVolume += ApplyVolume;

		audioSource = gameObject.AddComponent<AudioSource>();
	}

	void OnDestroy()
	{
		soundManager.OnChangeVolume -= ApplyVolume;
	}
	
	public void ApplyVolume()
	{
		// Volume is applied only while a file is set, and Stop and DestroyEffectSound clear it.
		if(audioSource != null && currentFile != null)
		{
			audioSource.volume = soundManager.SEVolume;
		}
	}
	
	public void Stop()
	{
		if(audioSource != null && audioSource.isPlaying) {

			audioSource.Stop();
			currentFile = null;
		}
	}

	public void DestroyEffectSound()
	{
		if(audioSource != null) {
			// The AudioSource is removed after audioLength seconds, the length of the last loaded
			// clip, so a clip that is playing can finish.
			GameObject.Destroy(audioSource, audioLength);
			currentFile = null;
		}
	}

	public void Play(uint voiceNumber)
	{

		// Numbers are padded to two digits, so 7 loads Voice/Voice07 and 123 loads Voice/Voice123.
		string soundFile = "Voice/Voice" + voiceNumber.ToString("00");

		// A request for the clip that is already playing is ignored, while a finished or different
		// clip starts over.
		if(currentFile != null && audioSource != null && currentFile == soundFile && audioSource.isPlaying) 
		{
			return;
		}
		
		if(audioSource != null) {
			audioSource.Stop();
		}
		currentFile = soundFile;

		audioSource.clip = Resources.Load(soundFile) as AudioClip;
		
		if(audioSource.clip == null) {
			Debug.Log("Voice load error : " + soundFile);
			return;
		}
		
		audioLength = audioSource.clip.length;
		audioSource.volume = soundManager.SEVolume;
		audioSource.loop = false;
		audioSource.Play();
	}
}
