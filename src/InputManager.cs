/*
 * Smooths per-frame readings with small ring buffers and wraps Unity's legacy Input API for up to
 * five players. InputManager builds per-player name strings of the form BUTTON_<id>_<player> and
 * AXIS_<id>_<player>, which must match entries in Unity's input settings. Update must run once per
 * frame before any query: it clears and resamples each player's four direction flags from
 * keyboard, left stick and D-pad, and shifts the trigger readings that GetButtonUp compares.
 * GetCrossInput reads those flags and can start a per-player cooldown that Update counts down, and
 * LateUpdate turns the vibration request flags into one SetVibration call and then clears them.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 *	@brief	滑らかな値を管理するクラス(Vector3)
 */
public class SmoothValue_Vector3
{
	/// <summary>
	/// Slot the next SetValue writes to; it wraps to 0 on reaching maxFrame.
	/// </summary>
	private int currentIndex;
	private int maxFrame;
	/// <summary>
	/// Holds 1/maxFrame, so GetValue multiplies instead of dividing.
	/// </summary>
	private float denominator;
	private Vector3[] reportedValueByFrame;

	public SmoothValue_Vector3( int targetFrame )
	{
		maxFrame = targetFrame;
		// The buffer has five slots whatever targetFrame is. SetValue cycles through the first
		// maxFrame of them, while GetValue sums all five.
		reportedValueByFrame = new Vector3[] { Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero };
		
		denominator = 1.0f/(float)maxFrame;
	}
	
	/// <summary>
	/// Overwrites the oldest slot and advances. With targetFrame 5, the sixth call lands in slot 0
	/// again.
	/// </summary>
	public void SetValue( Vector3 value )
	{
		reportedValueByFrame[currentIndex ++] = value;
		if( currentIndex == maxFrame )
		{
			currentIndex = 0;
		}
	}
	
	/// <summary>
	/// Sums every slot and scales by 1/maxFrame. With targetFrame 5, one stored (5,0,0) and four
	/// zeros give (1,0,0).
	/// </summary>
	public Vector3 GetValue()
	{
		Vector3 value = Vector3.zero;
		foreach( Vector3 tmp in reportedValueByFrame )
		{
			value += tmp;
		}
		
		return value * denominator;
	}

	/// <summary>
	/// Zeroes the slots but leaves currentIndex, so writing resumes at the same slot.
	/// </summary>
	public void Clear()
	{
		for( int i = 0; i < reportedValueByFrame.Length; i ++ )
		{
			reportedValueByFrame[i] = Vector3.zero;
		}
	}
}

/**
 *	@brief	滑らかな値を管理するクラス(Vector2)
 */
public class SmoothValue_Vector2
{
	private int currentIndex;
	private int maxFrame;
	private float denominator;
	private Vector2[] reportedValueByFrame;

	public SmoothValue_Vector2( int targetFrame )
	{
		maxFrame = targetFrame;
		reportedValueByFrame = new Vector2[] { Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero };
		
		denominator = 1.0f/(float)maxFrame;
	}
	
	/// <summary>
	/// Reads Input.touches[0], so call it only while at least one touch is active. When that touch
	/// is not moving, value is ignored and the previous slot is copied forward (slot maxFrame-1
	/// when the index is 0), so a resting finger keeps repeating the last moving sample.
	/// </summary>
	public void SetValue( Vector2 value )
	{
		if( Input.touches[0].phase != TouchPhase.Moved )
		{
			if( currentIndex == 0 )
			{
				reportedValueByFrame[currentIndex ++] = reportedValueByFrame[maxFrame - 1];
			}
			else
			{
				reportedValueByFrame[currentIndex] = reportedValueByFrame[currentIndex - 1];
				currentIndex ++;
			}
		}
		else
		{
			reportedValueByFrame[currentIndex ++] = value;
		}
		if( currentIndex == maxFrame )
		{
			currentIndex = 0;
		}
	}
	
	/// <summary>
	/// Same averaging as the Vector3 version: the sum of all five slots times 1/maxFrame.
	/// </summary>
	public Vector2 GetValue()
	{
		Vector2 value = Vector2.zero;
		foreach( Vector2 tmp in reportedValueByFrame )
		{
			value += tmp;
		}
		
		return value * denominator;
	}

	public void Clear()
	{
		for( int i = 0; i < reportedValueByFrame.Length; i ++ )
		{
			reportedValueByFrame[i] = Vector3.zero;
		}
	}
}

/**
 * @brief	入力管理クラス
 * @note	至るところに入力デバイスが何かと条件分岐されてはたまらんので、
 * 			ここでデバイスの ":" の左側はxbox360パッド前提で定義、
 * 			右側を実入力デバイスで定義し直して、
 * 			実使用時には右側の入力の値を拾います。
**/

public class InputManager
{
	// 方向
	public enum Direction
	{
		/// <summary>
		/// These values double as indices into GamePadInfo.pad.
		/// </summary>
		LEFT = 0,
		RIGHT,
		UP,
		DOWN,
	}

	// 軸方向
	public enum InputAxis
	{
		/// <summary>
		/// Each number is the id part of an AXIS_ name. Every PS3 name aliases the X360 value, so
		/// either spelling reads the same axis. The ids 3 and 8 are not defined.
		/// </summary>
		X360_LS_X = 1,	PS3_LS_X = X360_LS_X,
		X360_LS_Y,		PS3_LS_Y = X360_LS_Y,
		X360_RS_X = 4,	PS3_RS_X = X360_RS_X,
		X360_RS_Y,		PS3_RS_Y = X360_RS_Y,
		X360_DPad_X = 6,	PS3_DPad_X = X360_DPad_X,
		X360_DPad_Y,		PS3_DPad_Y = X360_DPad_Y,
		X360_LT = 9,	PS3_L2 = X360_LT,
		X360_RT,		PS3_R2 = X360_RT,
	}

	// ボタン
	public enum InputButton
	{
		/// <summary>
		/// Ids 0-9 read BUTTON_ inputs directly. GENERAL_SUBMIT and GENERAL_CANCEL resolve to A or
		/// B, and PS3_L2/PS3_R2 (with their X360 aliases) are read from the trigger axes instead.
		/// </summary>
		X360_A = 0,	PS3_Cross = X360_A,
		X360_B,		PS3_Circle = X360_B,
		X360_X,		PS3_Square = X360_X,
		X360_Y,		PS3_Triangle = X360_Y,
		X360_LB,	PS3_L1 = X360_LB,
		X360_RB,	PS3_R1 = X360_RB,
		X360_Back,	PS3_Select = X360_Back,
		X360_Start,	PS3_Start = X360_Start,
		X360_LeftStick,		PS3_L3 = X360_LeftStick,
		X360_RightStrick,	PS3_R3 = X360_RightStrick,
		GENERAL_SUBMIT,
		GENERAL_CANCEL,
		PS3_L2,	X360_LT = PS3_L2,
		PS3_R2,	X360_RT = PS3_R2,
	}

	public bool vibEnable = true;
	/// <summary>
	/// One entry per player index 0-4; a player argument above 4 throws IndexOutOfRangeException.
	/// </summary>
	private GamePadInfo[] crossPads = new GamePadInfo[5];
	/// <summary>
	/// When true, submit and cancel swap between the A and B buttons.
	/// </summary>
	private bool invertFlag = false;

	// button or cross の vibration
	public bool vibCoreReady;	//!< コアが完了直前だよ
	public bool vibEtherExplosion;	//!< コアがエーテル爆破されたよ
	public bool vibMapChange;		//!< 画面のスクロールが完全に終わったよ

	/// <summary>
	/// While true, GetButtonDown and GetCrossInput return false unless the caller passes modalInput
	/// as true.
	/// </summary>
	public bool modalMode;

	public InputManager()
	{
		for( uint i = 0; i < 5; i ++ )
		{
			crossPads[i] = new GamePadInfo();
			InitButtonString( i );
		}
	}
	
	private void InitButtonString( uint player )
	{
		crossPads[player].buttonName = new Dictionary<uint, string>();
		crossPads[player].axisName = new Dictionary<uint, string>();
		
		
		// The loop runs for ids 0 through PS3_R2 (13), so both dictionaries get 14 keys, which
		// covers every InputAxis value up to 10. For player 2, X360_B becomes "BUTTON_1_2".
		for( uint i = 0; i < (uint)InputButton.PS3_R2 + 1; i ++ )
		{
			crossPads[player].buttonName.Add( i, CreateButtonName( player, (InputButton)i ) );
			crossPads[player].axisName.Add( i, "AXIS_" + i + "_" + player );
		}
	}
	
	private string CreateButtonName( uint player, InputButton button )
	{
		string name = "BUTTON_" + (uint)button + "_" + player;
		return name;
	}
	
	private string GetButtonName( uint player, InputButton button )
	{
		return crossPads[player].buttonName[(uint)button];
	}

	public void Update()
	{
		for( uint i = 0; i < 5; i ++ )
		{
			// Flags are cleared first, so a direction reads true only if it was seen during this
			// call.
			crossPads[i].reset();
			// The triggers are shifted before the cooldown check, so GetButtonUp edges still work
			// while directions are cooling down.
			crossPads[i].prevLT = crossPads[i].curLT;
			crossPads[i].curLT = GetAxis( i, InputAxis.X360_LT );
			crossPads[i].prevRT = crossPads[i].curRT;
			crossPads[i].curRT = GetAxis( i, InputAxis.X360_RT );

			// The cooldown falls by 1 per call, and while it is positive all four directions stay
			// false. With coolTime 2.5 it goes 2.5→1.5→0.5→-0.5, so three calls are skipped.
			if( crossPads[i].keypadCool > 0.0f )
			{
				crossPads[i].keypadCool -= 1.0f;
				continue;
			}
			
			// Keyboard 入力
			if( i < 2 )
			{
				if( Input.GetKey("a") || Input.GetKey(KeyCode.LeftArrow) )					 {	crossPads[i].pad[(uint)Direction.LEFT] = true;	}
				if( Input.GetKey("d") || Input.GetKey(KeyCode.RightArrow) )					 {	crossPads[i].pad[(uint)Direction.RIGHT] = true;	}
				if( Input.GetKey("w") || Input.GetKey(KeyCode.UpArrow) )					 {	crossPads[i].pad[(uint)Direction.UP] = true;	}
				if( Input.GetKey("s") || Input.GetKey(KeyCode.DownArrow) )					 {	crossPads[i].pad[(uint)Direction.DOWN] = true;	}
			}
		
			// パッド入力
			float temp_axis_x = GetAxis( i, InputAxis.X360_LS_X );
			float temp_axis_y = GetAxis( i, InputAxis.X360_LS_Y );
			// 0.3 is the dead zone. On the stick, negative Y counts as UP.
			if( temp_axis_x < -0.3f )																{	crossPads[i].pad[(uint)Direction.LEFT]	= true;	}
			if( temp_axis_x >  0.3f )																{	crossPads[i].pad[(uint)Direction.RIGHT]	= true;	}
			if( temp_axis_y < -0.3f )																{	crossPads[i].pad[(uint)Direction.UP]	= true;	}
			if( temp_axis_y >  0.3f )																{	crossPads[i].pad[(uint)Direction.DOWN]	= true;	}
			
			temp_axis_x = GetAxis( i, InputAxis.X360_DPad_X );
			temp_axis_y = GetAxis( i, InputAxis.X360_DPad_Y );
			// The D-pad Y axis is read the other way round: negative is DOWN and positive is UP.
			if( temp_axis_x < -0.3f )																{	crossPads[i].pad[(uint)Direction.LEFT]	= true;	}
			if( temp_axis_x >  0.3f )																{	crossPads[i].pad[(uint)Direction.RIGHT]	= true;	}
			if( temp_axis_y < -0.3f )																{	crossPads[i].pad[(uint)Direction.DOWN]	= true;	}
			if( temp_axis_y >  0.3f )																{	crossPads[i].pad[(uint)Direction.UP]	= true;	}
		}
	}

	public void LateUpdate()
	{
		GameContext ctx = GameContext.GetInstance;
		CStageBase stage = ctx.stage;
		// Priority runs from ether explosion (full strength), to core-ready or map-change (0.2),
		// to off. A pause, a missing stage or vibEnable being false also forces it off.
		if( vibEnable && stage != null && !stage.IsPause() )
		{
			if( vibEtherExplosion )
			{
				SetVibration( ctx.ActivePlayer, 1.0f, 1.0f );
			}
			else if( vibCoreReady || vibMapChange )
			{
				SetVibration( ctx.ActivePlayer, 0.2f, 0.2f );
			}
			else
			{
				SetVibration( ctx.ActivePlayer, 0.0f, 0.0f );
			}
		}
		else
		{
			SetVibration( ctx.ActivePlayer, 0.0f, 0.0f );
		}
		
		// The requests last one frame, so callers must set them again on every frame they want
		// vibration.
		this.vibEtherExplosion = false;
		this.vibCoreReady = false;
		this.vibMapChange = false;
	}

	public bool GetButtonDown( uint player, InputButton button, bool modalInput = false )
	{
		if( modalMode && modalInput == false )
		{
			return false;
		}
		
		//----- デバッグ用
		if( player == 1 )
		{
			if( button == InputButton.PS3_L2 && Input.GetKey("q") ) return true;
			if( button == InputButton.PS3_R2 && Input.GetKey("e") ) return true;
			if( button == InputButton.X360_LB && Input.GetKeyDown(KeyCode.KeypadPlus) ) return true;
		}
		
		switch( button )
		{
		// X360_LT/X360_RT 等価
		case InputButton.PS3_R2: return GetAxis( player, InputAxis.X360_RT ) > 0.3f;
		case InputButton.PS3_L2: return GetAxis( player, InputAxis.X360_LT ) > 0.3f;

		// Submit reads A, or B when inverted; cancel reads the other one.
		case InputButton.GENERAL_SUBMIT: return invertFlag?Input.GetButtonDown( GetButtonName( player, InputButton.X360_B ) ):Input.GetButtonDown( GetButtonName( player, InputButton.X360_A ) );
		case InputButton.GENERAL_CANCEL: return invertFlag?Input.GetButtonDown( GetButtonName( player, InputButton.X360_A ) ):Input.GetButtonDown( GetButtonName( player, InputButton.X360_B ) );

		default: return Input.GetButtonDown( GetButtonName( player, button ) );
		}
	}

	/// <summary>
	/// Unlike GetButtonDown, this has no modal gate.
	/// </summary>
	public bool GetButtonUp( uint player, InputButton button )
	{		
		//----- デバッグ用
		if( player == 1 )
		{
			if( button == InputButton.X360_LB && Input.GetKeyDown(KeyCode.KeypadMinus) ) return true;
		}
		
		switch( button )
		{
		// X360_LT/X360_RT 等価
		case InputButton.PS3_R2: return crossPads[player].prevRT > 0.3f && crossPads[player].curRT <= 0.3f;
		case InputButton.PS3_L2: return crossPads[player].prevLT > 0.3f && crossPads[player].curLT <= 0.3f;

		case InputButton.GENERAL_SUBMIT: return invertFlag?Input.GetButtonUp( GetButtonName( player, InputButton.X360_B ) ):Input.GetButtonUp( GetButtonName( player, InputButton.X360_A ) );
		case InputButton.GENERAL_CANCEL: return invertFlag?Input.GetButtonUp( GetButtonName( player, InputButton.X360_A ) ):Input.GetButtonUp( GetButtonName( player, InputButton.X360_B ) );

		default: return Input.GetButtonUp( GetButtonName( player, button ) );
		}
	}

	public float GetAxis( uint player, InputAxis axis )
	{
		return Input.GetAxis( crossPads[player].axisName[(uint)axis] );
	}

	public void SetVibration( uint player, float left, float right )
	{
	}

	/// <summary>
	/// Returns the flag Update sampled this frame. A true result restarts that player's cooldown,
	/// which blanks all four directions for the following Update calls.
	/// </summary>
	public bool GetCrossInput( uint playerNum, Direction dir, float coolTime = 0.0f, bool modalInput = false )
	{
		// モーダルモードなら入力は拒否
		if( modalMode && modalInput == false )
		{
			return false;
		}
		
		if( crossPads[playerNum].pad[(uint)dir] == true )
		{
			// This overwrites any remaining cooldown. A coolTime of 0 leaves none.
			crossPads[playerNum].keypadCool = coolTime;
			return true;
		}
		return false;
	}
	
	public void SetSubmitInvert( bool invert )
	{
		invertFlag = invert;
	}
	
	public bool GetSubmitInvert
	{
		get
		{
			return invertFlag;
		}
	}
}

public class GamePadInfo
{
	public bool[] pad = new bool[4];
	public float keypadCool;
	public float prevLT, curLT, prevRT, curRT;
	public Dictionary< uint, string > buttonName;
	public Dictionary< uint, string > axisName;
	
	public GamePadInfo()
	{	
	}
	
	public void reset()
	{
		for( int i = 0; i < 4; i ++ )
		{
			pad[i] = false;
		}
	}
}
