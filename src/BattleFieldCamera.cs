/*
 * Drives the battlefield camera each frame. Clicks and drags set a target position that Update
 * eases toward. Once the camera settles, Update runs an automatic zoom or a tutorial
 * move-to-point, unless the tower build menu blocks movement, and then advances the weather
 * cross-fade. MoveCamera raycasts along the view direction against the camera mesh to keep the
 * camera over it, and off the mesh it applies a clamped push that is pulled back over time.
 * SetWeather records the previous and new weather and restarts the fade that HandleWeatherFade
 * runs, and Start must run before MoveCamera because it looks up the audio listener.
 */
using UnityEngine;

public class BattleFieldCamera : MonoBehaviour
{
	/// <summary>
	/// 0 selects MoveAuto and 1 selects MoveToPoint in Update, and each applies only while
	/// MovedCamera is true.
	/// </summary>
	private int CameraMovePattern;
	private float CameraMoveDistance;
	/// <summary>
	/// Index into LevelOfHeight (0 to 2). It also scales the audio listener offset in MoveCamera.
	/// </summary>
	private int CameraHeightLevel = 1;
	private float CamerapreHegiht;
	private float CameraMoveSpeed = 30.0f;
	/// <summary>
	/// Field-of-view values in degrees: index 0 is the zoom-in floor and index 2 the zoom-out cap.
	/// </summary>
	private float[] LevelOfHeight = new float[3] {20.0f, 35.0f, 50.0f};
	private float elapsedTime;
	public  bool  MovedCamera;
	public  bool  StopMoveCamera;
	public float speed = 5.0f;
	public float speedWeight = 0.5f;	// speed에 적용 할 가중치.
	private Vector3 accruedDelta = new Vector3(0.0f,0.0f,0.0f); // 이동 한계점에서 차감된 카메라 이동량.
	private Vector3 tempDelta = new Vector3(0.0f,0.0f,0.0f); // 임시 카메라 이동량을 보관.
	public bool LimitCamera;
	private int tryZooming;
	
	// 카메라가 이동 할 좌표
	private Vector3 CameraMoveVector = Vector3.zero;

	/// <summary>
	/// Screen coordinates of a pending click, where zero means none. Update clears it only when its
	/// ray hits the camera mesh, so a miss is retried every frame.
	/// </summary>
	public static Vector3 clickPosition = Vector3.zero;
	public magneticField WeatherPos;
	private int cullMaskOriginal;

	/// <summary>
	/// Uses the first BattleFieldCamera found in the scene.
	/// </summary>
	public static void  SetupInitialCameraPosition(CMapTemplate maptemplate) // 게임 시작되고 카메라 위치를 지정해 줍니다.
	{
		BattleFieldCamera maincamera = FindObjectOfType(typeof(BattleFieldCamera)) as  BattleFieldCamera;		
		if(maincamera)
		{
			maincamera.transform.position = maptemplate.cameraPosition;
			maincamera.transform.rotation = maptemplate.cameraRotation;
		}
		else
			Debug.LogError("Main Camera is not found");
	}

	private Transform audioListener;
	
	/// <summary>
	/// Target that Update lerps toward. MoveCamera and MoveToPoint reset it to the current position
	/// so the lerp does not drag the camera back.
	/// </summary>
	private Vector3 __newPosition;
	
	// 날씨 색상변경 처리.
	private Weather lastWeather;
	private Weather currentWeather;

	public Transform weather_rain;
	public Transform weather_rain_real2;
	public Transform weather_magnetic;
	public Transform weather_magnetic_real1;
	public Transform weather_cloudy;
	public Transform weather_cloudy_real1;

	/// <summary>
	/// Selects pattern 1, so Update eases toward DestPoint through MoveToPoint once any pending
	/// lerp settles.
	/// </summary>
	public void MoveCameraPoint(Vector3 DestPoint) // 해당 랜드마크를 중심으로 한 카메라 이동
	{
		CameraHeightLevel = 2;
		CameraMovePattern = 1;
		CameraMoveVector = DestPoint;
		MovedCamera = true;
	}


	// 날씨 세팅.
	public void SetWeather(Weather wt)
	{
		CStageBase stage = GameContext.GetInstance.stage;

		if (stage != null)
		{
			// Repeating the current weather returns early, so a running fade is not restarted and
			// lastWeather never equals currentWeather after a change.
			if (currentWeather == wt)
				return;

			lastWeather = currentWeather;
			currentWeather = wt;
			// Zero restarts the ramp in HandleWeatherFade.
			weatherColorFadeValue = 0.0f;

			if (currentWeather == Weather.Rainy)
			{
				if (OptimizationeManager.Instance.Usable)
				{
					weather_rain.gameObject.SetActiveRecursively(true);
				}

				// Each weather shows its own pair of in-game message IDs.
				int[] temp = new int[2]{414,415};
				GameAssetManagers.GetInstance.ingameUI.MessageTextUI.DisplayMutipleInGameMessage(temp);
			}
			else if (currentWeather == Weather.Magnetic)
			{
				if (OptimizationeManager.Instance.Usable)
				{
					weather_magnetic.gameObject.SetActiveRecursively(true);
				}

				int[] temp = new int[2]{416,417};
				GameAssetManagers.GetInstance.ingameUI.MessageTextUI.DisplayMutipleInGameMessage(temp);
			}
			else if (currentWeather == Weather.Cloudy)
			{
				if (OptimizationeManager.Instance.Usable)
				{
					weather_cloudy.gameObject.SetActiveRecursively(true);
				}

				int[] temp = new int[2]{412,413};
				GameAssetManagers.GetInstance.ingameUI.MessageTextUI.DisplayMutipleInGameMessage(temp);
			}
		}
	}

	
	Vector3 up = Vector3.zero;
	Vector3 right = Vector3.zero;

	void Update()
	{	
		// Flattening right and up onto the horizontal plane makes drags slide the camera along the
		// ground whatever its pitch.
		right = this.transform.right;
		right.y = 0;
		right.Normalize();
		up = this.transform.up;
		up.y = 0;
		up.Normalize();
		// Click을 Mesh지점으로 이동한다.
		if (!Mathf.Approximately(clickPosition.sqrMagnitude, 0.0f))
		{
			CStageBase stage = GameContext.GetInstance.stage;
			if (stage != null)
			{
				MeshCollider meshCollider = 
					GameAssetManagers.GetInstance.ingameUI.m_CameraMesh.GetComponent<MeshCollider>();
				Ray ray = camera.ScreenPointToRay(clickPosition);
				RaycastHit hitInfo;
				if (meshCollider.Raycast(ray, out hitInfo, Mathf.Infinity))
				{
					// Backs off 10 units along the view direction so the hit point sits in the
					// middle of the view.
					__newPosition = hitInfo.point + transform.forward * -10.0f;
					clickPosition = Vector3.zero;
				}
			}
		}
		
		// 카메라 이동처리.
		var distance = (transform.position - __newPosition).sqrMagnitude;
		// A squared threshold of 0.0001 means 0.01 units. At 60 fps the lerp covers about 0.083 of
		// the remaining gap per frame.
		if (distance > 0.0001f)
		{
			transform.position = Vector3.Lerp(transform.position, __newPosition, Mathf.Clamp01(Time.deltaTime * 5.0f));
		}
		else
		{
			if (IsCameraMovable())
			{
				if(MovedCamera == true && CameraMovePattern == 0)
					MoveAuto(); // 높이, 시야를 Level_Of_Height값에 대한 비율에 맞춰 자동으로 보여지게 한다.
				else if(MovedCamera == true && CameraMovePattern == 1) // 튜토리얼에서 이용함.
					MoveToPoint();
			}

			// 날씨 색상변경 처리.
			HandleWeatherFade();
		}
	}

	private void MoveAuto()
	{
		Mathf.Clamp(elapsedTime, 0.0f, 1.0f);
		// Progress per second is CameraMoveSpeed / CameraMoveDistance / GameSpeed. For example, 30
		// / 30 / 1 gives a transition of about one second from CamerapreHegiht to the chosen
		// level.
		elapsedTime += Time.deltaTime / GameContext.GetInstance.gameData.GameSpeed * CameraMoveSpeed / CameraMoveDistance;
		float CamNowHeight = Mathf.Lerp(CamerapreHegiht, LevelOfHeight[CameraHeightLevel], elapsedTime);
		transform.GetComponent<Camera>().fieldOfView = CamNowHeight;
		
		if (elapsedTime >= 1.0f)
		{
			MovedCamera = false;
			elapsedTime = 0.0f;
		}
		
		if (CameraMovePattern == 0)
		{
			if (tryZooming > 0)
			{
				ZoomInCamera();
			}
			else if (tryZooming < 0)
			{
				ZoomOutCamera();
			}
		}
	}
	
	private void MoveToPoint()
	{
		// Eases toward CameraMoveVector and keeps __newPosition in step so Update's own lerp stays
		// idle.
		if ((transform.position - CameraMoveVector).sqrMagnitude > 0.0001f)
		{
			if (StopMoveCamera == false)
			{
				StopMoveCamera = true;
			}

			transform.position = Vector3.Lerp(transform.position, CameraMoveVector, Mathf.Clamp01(Time.deltaTime * 5.0f));
			__newPosition = transform.position;
		}
		else
		{
			// Finishing requires the z gap to be under 0.05. It then hands input back to the
			// tutorial UI and clears both movement flags.
			if (Mathf.Abs(CameraMoveVector.z - transform.position.z) < 0.05f)
			{
				var ingameUI = GameAssetManagers.GetInstance.ingameUI;		
				ingameUI.IsTutorialInput = true;
				GameAssetManagers.GetInstance.ingameUI.IsActiveModalMessage = false;
				MovedCamera = false;
				StopMoveCamera = false;
				ingameUI.ActiveTutorialMessage();
			}
		}
	}
	
	public void MoveCamera(Vector3 delta)
	{
		// Drag x maps to the flattened right vector and drag y to the flattened up vector.
		var moveVec = delta.x * right + delta.y * up;
		
		CStageBase stage = GameContext.GetInstance.stage;
		// 카메라가 카메라 가능 영역 가운데에 있지 않을 경우,
		// 카메라 위치에 Ray를 쏴서, 가능 영역의 하단에 닿으면,
		// 보여질 곳에 가있도록 한다.
		if (stage && GameAssetManagers.GetInstance.ingameUI.m_CameraMesh != null)
		{
			var newPosition = transform.position + moveVec;
			var meshCollider = GameAssetManagers.GetInstance.ingameUI.m_CameraMesh.GetComponent<MeshCollider>();
			var ray = new Ray(newPosition, transform.forward);
			RaycastHit hitInfo;
			if (meshCollider.Raycast(ray, out hitInfo, Mathf.Infinity))
			{
				LimitCamera = false;
				// While an automatic move is running, the hit only resets the limit state and does
				// not snap the position.
				if(!MovedCamera)
				{
					newPosition = hitInfo.point + transform.forward * -10.0f;
					transform.position = newPosition;
				}
				accruedDelta = Vector3.zero; // 차감량 초기화.
				// Places the listener 1.5 units per height level back from the ground point.
				audioListener.position = hitInfo.point + camera.transform.forward * CameraHeightLevel * -1.5f;
				if(WeatherPos != null)
					WeatherPos.SetPos(false);
			}
			else
			{
				if (LimitCamera == false)
				{
					// The step is captured only on the first off-mesh call, so later calls reuse
					// it until the camera is back over the mesh.
					tempDelta = moveVec;
				}

				if(WeatherPos != null)
					WeatherPos.SetPos(true);
				tempDelta = ClampDelta(tempDelta);
				
				LimitCamera = true;
				accruedDelta += tempDelta;
				transform.position += tempDelta; // 이동 한계에서 튕김처리.
				// With a step of (0.5,0,0), call n moves the camera by 0.5 − 0.05n. The net move
				// falls to zero at the tenth call, and after that the camera drifts back.
				transform.position -= (accruedDelta / 10.0f); // 이동 차감량 적용.
			}
		}
		else
		{
			transform.position += moveVec;
		}
		
		__newPosition = transform.position;
	}

	/// <summary>
	/// Clamps x and z to ±0.5 and leaves y alone. For example, (1.2, 0.3, −0.7) becomes (0.5, 0.3,
	/// −0.5).
	/// </summary>
	private Vector3 ClampDelta(Vector3 delta)
	{
		if (Mathf.Abs(delta.x) > 0.5f)
		{
			delta.x = Mathf.Sign(delta.x) * 0.5f;
		}

		if (Mathf.Abs(delta.z) > 0.5f)
		{
			delta.z = Mathf.Sign(delta.z) * 0.5f;
		}

		return delta;
	}

    public void ZoomInCamera() {
		// Narrows the field of view by 2 × CameraMoveSpeed × GameSpeed degrees per second, down to
		// a floor of 20.
		float CamNowHeight2 = transform.GetComponent<Camera>().fieldOfView;
		CamNowHeight2 -= (Time.deltaTime * CameraMoveSpeed * GameContext.GetInstance.gameData.GameSpeed * 2);
		if (CamNowHeight2 < LevelOfHeight[0])
			CamNowHeight2 = LevelOfHeight[0];
		transform.GetComponent<Camera>().fieldOfView = CamNowHeight2;
	}

    public void ZoomOutCamera() {
		// Widens the field of view at the same rate as zooming in, up to a cap of 50.
		float CamNowHeight2 = transform.GetComponent<Camera>().fieldOfView;
		CamNowHeight2 += (Time.deltaTime * CameraMoveSpeed * GameContext.GetInstance.gameData.GameSpeed * 2);
		if (CamNowHeight2 > LevelOfHeight[2])
			CamNowHeight2 = LevelOfHeight[2];
		transform.GetComponent<Camera>().fieldOfView = CamNowHeight2;
		
	}
	
	// 날씨 색상변경 처리.
	private float weatherColorFadeValue = 2.0f;
	public float weatherColorFadingSeconds = 10.0f;

	private void HandleWeatherFade()
	{
		if (!OptimizationeManager.Instance.Usable)
			return;
		
		if (weatherColorFadeValue < 1.0f)
		{
			// With 10 seconds, the value climbs by 0.1 per second. The old effect's _FadeValue
			// falls as the new one's rises.
			weatherColorFadeValue += Time.deltaTime / weatherColorFadingSeconds;

			if (lastWeather == Weather.Rainy)
			{
				weather_rain_real2.renderer.sharedMaterial.SetFloat("_FadeValue", 1.0f - weatherColorFadeValue);
			}
			else if (lastWeather == Weather.Magnetic)
			{
				weather_magnetic_real1.renderer.sharedMaterial.SetFloat("_FadeValue", 1.0f - weatherColorFadeValue);
			}
			else if (lastWeather == Weather.Cloudy)
			{
				weather_cloudy_real1.renderer.sharedMaterial.SetFloat("_FadeValue", 1.0f - weatherColorFadeValue);
			}

			if (currentWeather == Weather.Rainy)
			{
				weather_rain_real2.renderer.sharedMaterial.SetFloat("_FadeValue", weatherColorFadeValue);
			}
			else if (currentWeather == Weather.Magnetic)
			{
				weather_magnetic_real1.renderer.sharedMaterial.SetFloat("_FadeValue", weatherColorFadeValue);
			}
			else if (currentWeather == Weather.Cloudy)
			{
				weather_cloudy_real1.renderer.sharedMaterial.SetFloat("_FadeValue", weatherColorFadeValue);
			}
		}
		else if (weatherColorFadeValue != 2.0f)
		{
			weatherColorFadeValue = 2.0f;

			if (lastWeather == Weather.Rainy)
			{
				weather_rain.gameObject.SetActiveRecursively(false);
			}
			if (lastWeather == Weather.Magnetic)
			{
				weather_magnetic.gameObject.SetActiveRecursively(false);
			}
			if (lastWeather == Weather.Cloudy)
			{
				weather_cloudy.gameObject.SetActiveRecursively(false);
			}

			if (currentWeather == Weather.Rainy)
			{
				weather_rain_real2.renderer.sharedMaterial.SetFloat("_FadeValue", 1.0f);
			}
			else if (currentWeather == Weather.Magnetic)
			{
				weather_magnetic_real1.renderer.sharedMaterial.SetFloat("_FadeValue", 1.0f);
			}
			else if (currentWeather == Weather.Cloudy)
			{
				weather_cloudy_real1.renderer.sharedMaterial.SetFloat("_FadeValue", 1.0f);
			}
		}
	}
	
	public bool IsCameraMovable()
	{
		// Movement is blocked when the tower build UI is absent or its build menu is shown.
		UI_Scene_TowerBuild ui = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_TOWERBUILD_UI) as UI_Scene_TowerBuild;

		if (object.ReferenceEquals(ui, null) || ui.IsShowBuildMenu())
			return false;

		return true;
	}

	void Start ()
	{
		// Removes the UI layer from this camera's culling mask.
		camera.cullingMask = camera.cullingMask & ~(1 << LayerMask.NameToLayer("UI"));
		
		audioListener = transform.FindChild("AudioListener");
		audioListener.forward = transform.forward;
		// Scales drag speed by screen height relative to 480. For example, at 960 pixels the speed
		// becomes 5 × 0.5 × 2 = 5.
		float ratio = Screen.height / 480.0f;
		speed *= speedWeight * ratio;
		__newPosition = transform.position;
				
		lastWeather = Weather.Sunny;
		currentWeather = Weather.Sunny;

		if (ComponentSwitch.AddPostFX4OptimusG)
		{
			BloomAndLensFlares comp = GetComponent<BloomAndLensFlares>();
			comp.enabled = true;
		}
	}

	public void OnPostRender()
	{
		// Clears probe data after each render of this camera.
		probeUpdateSystemPhysics.ClearProbeData();
	}

	private void OnGUI()
	{
		// Draws a 1×1 box at the top-left corner in every GUI pass.
		GUI.Box(new Rect(0, 0, 1, 1), string.Empty);
	}
}
