/*
 * Slides one wave marker clip along a wave bar. Its x is interpolated between endpoints shared by
 * every instance, based on how much stage time remains until this marker's time. SetWavePoint
 * fills those statics; constY must be set before an instance is created, because Awake reads it.
 * Time-stop events pause the movement and push this marker's time later by the length of the stop.
 */
using UnityEngine;
using Scaleform;
using Scaleform.GFx;

public class UIWavebarEntity_SF : MonoBehaviour 
{
	static public float TimePeriod = 10.0f;
	
	Value waveClip;
	
	float wavePeriod = 10.0f;
	
	public float time;	//½ºÆäÀÎÁß
	public int offset;
	public int index;
	
	public static float startx;
	public static float endx;
	
	public static float endx_absolute;
	public static float endy_absolute;
	public static float constY;
	
	static float length;
	
	/// <summary>
	/// A reusable Value passed to SetMember in Update, so that a new one is not created every
	/// frame.
	/// </summary>
	Value valueForSet = new Value();
	
	/// <summary>
	/// This is true between a TIME_STOP and a TIME_RESUME event; while it is true, Update neither
	/// moves the clip nor changes its visibility.
	/// </summary>
	bool isUsable = false;
	
	/// <summary>
	/// Filled lazily by Update. The local variable of the same name in Start does not set this
	/// field.
	/// </summary>
	SFDisplayInfo dinfo = null;
	
	void Awake()
	{
		UIClip clip = this.GetComponent<UIClip>();
		waveClip = clip.flashclip;
		
		waveClip.SetMember("y",constY);
		
		TimedEventHandler.GetInstance.RegisterEvent(TimedEventHandler.TIMEEVENT_TYPE.TIME_STOP,TimeStopEventReceiver);
		TimedEventHandler.GetInstance.RegisterEvent(TimedEventHandler.TIMEEVENT_TYPE.TIME_RESUME,TimeResumeEventReceiver);
	}
	
	// Use this for initialization
	void Start () 
	{
		SFDisplayInfo dinfo =  waveClip.GetDisplayInfo();
		dinfo.XScale = 65.0f;
		dinfo.YScale = 65.0f;
		
		waveClip.SetDisplayInfo(dinfo);
	}
	
	void TimeStopEventReceiver(System.EventArgs args)
	{
		TimedEventHandler.TimedEventArgs pTime = args as TimedEventHandler.TimedEventArgs;
		
		isUsable = true;
		// Adding the stop duration to time delays the marker's arrival by the length of the stop.
		time += pTime.time;
	}
	
	void TimeResumeEventReceiver(System.EventArgs args)
	{
		isUsable = false;
	}
	
	public void SetWavePoint(Value start, Value end)
	{
		startx = start.position.x;
		endx = end.position.x;
		
		constY = start.position.y;
		
		// This is positive when the start point lies to the right of the end point. Update adds a
		// fraction of it to endx.
		length = startx - endx;
		
		Value parentClip = start.GetMember("parent");
		
		endx_absolute = parentClip.position.x - Mathf.Abs(endx);
		endy_absolute = parentClip.position.y;
	}
	
	public void SetWaveFactor(float startTime, int index)
	{
		time = startTime;
		this.index = index;
		
		// wavePeriod is the stage time remaining when the factor is set. At that moment, time -
		// StageTime equals wavePeriod, so posX = endx + length = startx.
		wavePeriod = startTime - GameContext.GetInstance.gameData.StageTime;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(waveClip == null) return;
		
		GameContext context = GameContext.GetInstance;
		CStageBase stage = context.stage;
		
		if(!stage.IsStageOver() && !stage.IsStageClear() && !isUsable)
		{
			// Example: startTime 30 set at StageTime 20 gives wavePeriod 10. At StageTime 25, posX
			// = endx + length * 0.5, halfway; at StageTime 30 it reaches endx.
			float posX = endx + length/wavePeriod * (time - context.gameData.StageTime);
			
			waveClip.SetMember("x",posX,ref valueForSet);
			
			if(dinfo == null)	dinfo = waveClip.GetDisplayInfo();
			
			// Visibility follows the pause state, and SetDisplayInfo is called only when that
			// state changes, not every frame.
			if(stage.IsPause() && dinfo.Visible)
			{
				dinfo.Visible = false;
				waveClip.SetDisplayInfo(dinfo);
			}
			else if(!stage.IsPause() && !dinfo.Visible)
			{
				dinfo.Visible = true;
				waveClip.SetDisplayInfo(dinfo);
			}
		}
	}
	
	void OnDestroy()
	{
		// Removes the marker's clip from the Scaleform movie when this component is destroyed.
		if(waveClip != null)
			waveClip.RemoveMovieAS3(waveClip);
	}
}
