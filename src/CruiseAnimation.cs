/*
 * Plays the cruiser's Arrive, Idle and Leave clips on the root's Animation and pairs sounds with
 * them. The move sound plays at the start of Arrive and Leave, and the idle sound plays when
 * Arrive ends and Idle begins. When Leave finishes, the object destroys itself.
 */
using UnityEngine;

public class CruiseAnimation : MonoBehaviour
{
    private Animation _ani;
    public int CruiseWaveNum;
    private EffectSoundPlayer soundPlayer;
    protected System.Object _lock = new System.Object();
    

    public void Awake()
    {
        soundPlayer = transform.GetComponentInChildren<EffectSoundPlayer>();
    }

    public void PlayCruiserAnimation(string AniStr)
    {
		ani.clip = ani.GetClip(AniStr);
        

        if (AniStr == "Leave")
        {
            soundPlayer.EffectSoundPlay(EffectSoundPlayer.COMMON_SOUND.CRUISE_MOVE, false);
        }
        
        ani.Play();
    }

    /// <summary>
    /// Fetched lazily from the root transform on first use.
    /// </summary>
    protected Animation ani
    {
        get
        {
            if (this._ani == null)
            {
                lock (_lock)
                {
                    this._ani = transform.root.animation;
                }
            }
            return this._ani;
        }
    }

    void Update()
    {
        // Requests the move sound on each frame during the first 0.3 seconds of Arrive.
        if (ani.clip.name == "Arrive" && ani["Arrive"].time < 0.3f) //CRUISE_MOVE 사운드 종료시점 회신 //timing
        {
            soundPlayer.EffectSoundPlay(EffectSoundPlayer.COMMON_SOUND.CRUISE_MOVE, false);
        }
		// A clip whose state is no longer enabled has stopped playing, so Arrive hands over to
		// Idle here.
		if (ani.clip.name == "Arrive" && !ani["Arrive"].enabled) //CRUISE_MOVE 사운드 종료시점 회신 //timing
        {
            PlayCruiserAnimation("Idle");
            soundPlayer.EffectSoundPlay(EffectSoundPlayer.COMMON_SOUND.CRUISE_IDLE, false);
        }
        else if (ani.clip.name == "Leave" && !ani["Leave"].enabled)
        {
            Destroy(this.gameObject);
        }
    }
}
