/*
 * Drives the Scaleform spawn marker that points at an enemy spawn location. Start waits for the
 * Flash clip, then resolves LookatPos: the first spline section start for enemy ids above 1000,
 * otherwise the map's start triangle centre. While SpawnNum is 0, Update projects LookatPos to the
 * screen, clamps it inside a margin and eases the clip toward it in 800x480 Flash coordinates.
 * Time stop and resume freeze and restart the "line_ani" child animation; the handlers are
 * registered in Awake and removed in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using Scaleform;
using Scaleform.GFx;

public class SpawnBody_SF : MonoBehaviour
{
	public Vector3 LookatPos = new Vector3();
	public int	Location;
	public int	EnemyID;
	public int	SpawnNum = 0;
	public Value clip;

	public Value line_aniClip;

	Camera	MainCamera;
	Value valueForSet = new Value();

    /// <summary>
    /// Last position written to the clip, in Flash coordinates; it starts at the wave bar end
    /// point.
    /// </summary>
    private float valueX = UIWavebarEntity_SF.endx_absolute;
    private float valueY = UIWavebarEntity_SF.endy_absolute;

	public int gapX = 136;
	public int gapY = 90;

	void Awake()
	{
		TimedEventHandler.GetInstance.RegisterEvent(TimedEventHandler.TIMEEVENT_TYPE.TIME_STOP, TimeStopEventReceiver);
		TimedEventHandler.GetInstance.RegisterEvent(TimedEventHandler.TIMEEVENT_TYPE.TIME_RESUME, TimeResumeEventReceiver);
	}

	/// <summary>
	/// Margins are fixed fractions of the screen. A 1280x720 screen gives gapX 218 (217.6 rounded)
	/// and gapY 135.
	/// </summary>
	void SetDrawableRegion()
	{
		const float RatioX = 0.17f;
		const float RatioY = 0.1875f;
		
		float gX = RatioX * Screen.width;
		float gY = RatioY * Screen.height;
		
		gapX = Mathf.RoundToInt(gX);
		gapY = Mathf.RoundToInt(gY);
	}

	/// <summary>
	/// line_aniClip is looked up on the same frame the clip first appears.
	/// </summary>
	IEnumerator Start()
	{
		while (clip == null)
		{
			clip = GetComponent<UIClip>().flashclip;
			if (clip != null)
			{
				line_aniClip = clip.GetMember("line_ani");
			}
			yield return null;
		}

		SetDrawableRegion();

		CStageBase currStage = GameContext.GetInstance.stage;

		if (currStage && !currStage.IsStageClear() && !currStage.IsStageOver() && !currStage.IsPause())
		{
			MainCamera = Camera.mainCamera;

			// Ids above 1000 take their target from the spline line guide for Location; all others
			// use the start triangle centre.
			if (EnemyID > 1000)   // 몬스터 id 그룹으로 구분한다 
			{
				CNaviMesh navimeshcurr = getNavimeshcurr();
				CSplineManufacturer splinecurveManufacturer = navimeshcurr.splinecurve;
                CSplineManufacturer.curvesection[] m_arrLineGuide = splinecurveManufacturer.getLineGuide(Location);
                CSplineManufacturer.curvesection pos_pathFirst = m_arrLineGuide[0];
				LookatPos = pos_pathFirst._posSectionStart;
			}
			else
			{          
				LookatPos = GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate().GetStartTriagleCenterPosition(Location);
			}
		}
		
		// The clip starts at the wave bar end point, the same value valueX and valueY start from.
		clip.SetMember("x", UIWavebarEntity_SF.endx_absolute);
		clip.SetMember("y", UIWavebarEntity_SF.endy_absolute);
	}

	/// <summary>
	/// Stages that are not CNormalStage use the global navigation mesh.
	/// </summary>
	protected CNaviMesh getNavimeshcurr()
	{
		CNormalStage sg = GameContext.GetInstance.stage as CNormalStage;
		if (sg == null)
			return processCycle.GetInstance.m_meshNavigation_global;
		else
			return GameAssetManagers.GetInstance.ingameMapManager.navimeshCurrent;
	}

	/// <summary>
	/// Does nothing until Start has set MainCamera, which only happens when the stage was running
	/// at that time.
	/// </summary>
	void Update()
	{
		if (clip == null)
			return;

		if (MainCamera != null)
		{
			#region 3D 월드포지션 to HUD 좌표계(스크린 좌표계)로 변환 

			Vector3 ndcPos;

			// 행렬변환부분은 내부적으로 useMulMethod에 따라 행렬곱셈순서(XNA는 v * M, Unity는 Pviewport * Pproj) 가 바뀜에 유의하여 수식을 잘 세워야 한다
			Vector3 dir = LookatPos - MainCamera.transform.position;
			// For a point behind the camera, the point is moved in front of it before projecting.
			// It is shifted along the camera forward by twice its distance to the camera plane,
			// which mirrors it to the front side.
			if (Vector3.Dot(MainCamera.transform.forward, dir) < 0.0f)	// 카메라 후방이면
			{
				Plane cameraPlane = new Plane(MainCamera.transform.forward, MainCamera.transform.position);
				float distance = cameraPlane.GetDistanceToPoint(LookatPos);				
				if (distance < 0.0f)
					distance *= -1.0f;

				Vector3 frontPos = LookatPos + MainCamera.transform.forward * distance * 2.0f;	// p = plane으로부터 LookatPos까지의 거리 = plane으로부터 2p만큼 앞선 위치 = LookatPos + 법선 * p * 2	
				ndcPos = MainCamera.WorldToScreenPoint(frontPos);
			}
			else
			{
				ndcPos = MainCamera.WorldToScreenPoint(LookatPos);
			}

			#endregion

			#region 계산

			// Previous Flash-space position, used as the start of the ease.
			Vector3 v3PrePos = new Vector3(valueX, valueY, 0);

			//Default Spawnclip state
			// Not Move, Fixed Position
			if (SpawnNum == 0)
			{
				
				// hud에 보여지는 영역을 갭까지만 제한한다.
				ndcPos.x = Mathf.Max(gapX, Mathf.Min(ndcPos.x, Screen.width - gapX));
				// Clamps x to [gapX, width - gapX] and y likewise, then flips y to a top-down
				// origin.
				ndcPos.y = Screen.height - Mathf.Max(gapY, Mathf.Min(ndcPos.y, Screen.height - gapY));

				// Updates only when the positions differ by more than 0.01. The easing factor is
				// deltaTime * 2, clamped to 1; at 30 fps that moves about 6.7% of the remaining
				// distance per frame.
				if ((v3PrePos - ndcPos).sqrMagnitude > 0.0001f)
				{
					ndcPos = GetFlashDefaultSizeAdaptedPosition(ndcPos);
					
					// 너무 튀지 않게 lerp를 이용해 약간의 딜레이를 준다 
					Vector3 lerpedProjPos = Vector3.Lerp(v3PrePos, ndcPos, Mathf.Clamp01(Time.deltaTime * 2.0f));
					clip.SetMember("x", lerpedProjPos.x, ref valueForSet);
					clip.SetMember("y", lerpedProjPos.y, ref valueForSet);

					// Saved so the next frame eases from where the clip now is.
					valueX = lerpedProjPos.x;
					valueY = lerpedProjPos.y;
				}
			}

			#endregion

		}
	}

	/// <summary>
	/// TimeStop 관련 이벤트 핸들러이다.
	/// </summary>
	/// <param name="arg"></param>
	void TimeStopEventReceiver(System.EventArgs arg)
	{
		// Stops line_ani on its current frame; the resume handler plays on from that same frame.
		if (line_aniClip != null)
			line_aniClip.GotoAndStop(line_aniClip.CurrentFrame);
	}

	/// <summary>
	/// TimeResume 관련 이벤트 핸들러이다.
	/// </summary>
	/// <param name="arg"></param>
	void TimeResumeEventReceiver(System.EventArgs arg)
	{
		if (line_aniClip != null)
			line_aniClip.GotoAndPlay(line_aniClip.CurrentFrame);
	}

	void OnDestroy()
	{
		TimedEventHandler.GetInstance.UnRegisterEvent(TimedEventHandler.TIMEEVENT_TYPE.TIME_STOP, TimeStopEventReceiver);
		TimedEventHandler.GetInstance.UnRegisterEvent(TimedEventHandler.TIMEEVENT_TYPE.TIME_RESUME, TimeResumeEventReceiver);
	}

	/// <summary>
	/// Converts screen pixels to the 800x480 Flash stage, so a 1600x960 screen halves both values.
	/// The z value becomes 0.
	/// </summary>
	Vector3 GetFlashDefaultSizeAdaptedPosition(Vector3 pos)
	{
		float x = pos.x * 800f / Screen.width;
		float y = pos.y * 480f / Screen.height;
		
		return new Vector3(x, y);
	}
}
