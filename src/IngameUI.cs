/*
 * Turns raw touch, mouse, gamepad and keyboard input into battle actions: camera pan and zoom,
 * tower building, core ether skills, sub-core placement, tutorial steps and the clear and fail
 * screens. HandleInput is the per-frame entry. It runs whichever touch handler ChangeInputMethod
 * last selected, then the one-finger drag and two-finger pinch camera control. The handlers share
 * tap-tracking state: dragStart for distance-based taps, and fingerID with pushedFrameCount for
 * frame-count taps. A handler often ends by switching the mode itself. The constructor finds the
 * camera and builds the handler delegates. Init must then run before any method that uses gc,
 * MessageTextUI or TowerInfoWinObj.
 */
using System;
using UnityEngine;



// 유니티UI : Pause 게임 데이터의 게임내 시간을 멈추려면 Time.time을 사용하면 안된다.
// Time.realtimeSinceStartup은 사용가능하다.
public class IngameUI
{
    //// TouchInput
    // 입력방법을 달리한다
    private eINPUTMETHOD debugInputMethodInfo;
    /// <summary>
    /// Each value maps to exactly one handler delegate in ChangeInputMethod. NULL_INPUT maps to a
    /// handler that returns immediately, so the camera code in HandleInput still runs.
    /// </summary>
    public enum eINPUTMETHOD
    {
        DEFAULT, //기본. 일반터치(??)
        TOWERBUILD, //타워 배치모드 (??)
        TOWERROTATE,//타워 회전 (??)
        CORE_REPAIR, //코어 수리모드 (??)
        CORE_LASER, //코어 레이저 (??)
        NULL_INPUT, //없음
        CONSTRUCT_SUBCORE, //서브코어 건설. 코어배틀 맵에서만 쓰일 것
        TUTORIAL_INPUT,
        TUTORIAL_TOWERBUILD,
    };
    // delegate.
    private delegate void Dele_InputProcess();
    /// <summary>
    /// Handler that HandleInput invokes every frame. The constructor sets it to the default
    /// handler, and afterwards only ChangeInputMethod replaces it.
    /// </summary>
    private Dele_InputProcess TouchInputProcess;
    /// <summary>
    /// Each handler delegate is built once in the constructor, so switching modes only swaps a
    /// reference.
    /// </summary>
    private Dele_InputProcess TouchInput_Default;
    private Dele_InputProcess TouchInput_TowerBuildMenu;
    private Dele_InputProcess TouchInput_TowerRotate;
    private Dele_InputProcess TouchInput_CoreRepair;
    private Dele_InputProcess TouchInput_CoreLaser;
    private Dele_InputProcess TouchInput_Null;
    private Dele_InputProcess TouchInput_ConstructSubcore;
    private Dele_InputProcess TouchInput_TUTORIAL_INPUT;
    private Dele_InputProcess TouchInput_TUTORIAL_TOWERBUILD;
    
    
    // 이동
    bool isTouchMovingStarted;
    /// <summary>
    /// Screen position of the finger in the previous frame of a one-finger drag; each frame's drag
    /// delta is measured against it.
    /// </summary>
    private Vector2 preTouchPosition = Vector2.zero;
    /// <summary>
    /// Smooths the per-frame drag delta before it becomes camera movement. It is cleared on cancel
    /// and on Moved and Stationary frames.
    /// </summary>
    private SmoothValue_Vector2 vector2SmootherForTouchMove = new SmoothValue_Vector2(5);
    /// <summary>
    /// Counts Began phases seen while a drag is already running; the fifth one abandons the drag.
    /// </summary>
    private int unReadFrameCount = 0;
    /// <summary>
    /// This and the next two fields are read only by HandleCameraInputByMouse.
    /// </summary>
    private bool isMouseMoving;
    private int inputMovingCount = 0;
    private bool isMouseButtonUp;
    /// <summary>
    /// Mouse position from the previous call of HandleCameraInputByMouse, used to form the mouse
    /// delta.
    /// </summary>
    Vector3 preInputPosition = Vector3.zero;
    /// <summary>
    /// Smoother for the mouse delta, cleared when isMouseButtonUp is set.
    /// </summary>
    SmoothValue_Vector3  t = new SmoothValue_Vector3(5);
    /// <summary>
    /// Tower whose attack range towerRangeOn last toggled, so TurnOffPreviousTowerAttackRangeUI can
    /// hide that range later.
    /// </summary>
    private TowerBase previousTower;
    
    // 모델
    public GameObject m_CameraMesh;
    
    
    // UI
    public int IngameMessageState;
    /// <summary>
    /// While true, HandleCameraInputByTouch and the experimental camera handlers skip movement.
    /// InputDefault resets it to false after a successful build.
    /// </summary>
    public bool IsTutorialInput;
    /// <summary>
    /// Found under the "SF_UI" object in Init; the tutorial help message is shown and hidden
    /// through it.
    /// </summary>
    public InGameTextMsgMgr MessageTextUI;
    /// <summary>
    /// Also found under "SF_UI" in Init. ShowTowerInfoWindow, DisableTowerInfoWinObj,
    /// TowerRangeViewOff and ResetLocalString all dereference it, so Init must run first.
    /// </summary>
    private Clip_TowerInfo TowerInfoWinObj;
    /// <summary>
    /// Starts true, so InputDefault and InputTutorial ignore taps until something sets
    /// IsActiveModalMessage to false. Init clears it at once in endless mode.
    /// </summary>
    private bool m_IsActiveModalMessage = true;

        
    
    // 타워
    private int targetTowerAreaIndex = -1;
    
    // 카메라
    public Camera mainCameraObject;
    /// <summary>
    /// BattleFieldCamera component on the main camera; it decides whether the camera may move and
    /// performs every move and zoom.
    /// </summary>
    public BattleFieldCamera mainCamera;
    
    // 기타
    public int CursorActiveState; // NaviMesh hittest 의 결과
    /// <summary>
    /// Fixed at the screen centre by the constructor; the ether raycasts in HandleCoreEtherInput
    /// are cast through this point.
    /// </summary>
    public Vector3 curosrPosition;
    /// <summary>
    /// True while the core is in heal mode started by the L2 button; it keeps a second heal from
    /// starting and lets the R2 branch mark the cursor.
    /// </summary>
    private bool etherUIOn;
    /// <summary>
    /// Scale of touch-drag camera movement; Init lowers it to 500 on Android for stage 1.
    /// </summary>
    public float cameraMoveSpeed = 800;
    // TouchInput
    private float pinchDistance;
    /// <summary>
    /// Screen position where the current touch began; InputDefault and InputTutorial treat the
    /// release as a tap only if it lands near here.
    /// </summary>
    Vector2 dragStart = Vector2.zero;
    /// <summary>
    /// When false, HandleInput does nothing, so neither mode handlers nor touch camera control run.
    /// </summary>
    public bool enableInput = true;
    /// <summary>
    /// Squared tap tolerance, 5% of screen width squared. On a 1280-pixel-wide screen it is 64² =
    /// 4096, so a release within 64 pixels of dragStart counts as a tap.
    /// </summary>
    private float zeroTouchDistance;
    /// <summary>
    /// Remembers that an ether button press was seen in the previous frame while ether was empty,
    /// so the error sound is not repeated for that frame.
    /// </summary>
    private bool etherButtonPressed;
    /// <summary>
    /// Frames counted since the tracked finger began; Input_ConstructSubCore and InputCoreLaser
    /// reject releases that come too late.
    /// </summary>
    private int pushedFrameCount;
    /// <summary>
    /// Finger that began the press being counted; releases by another finger are ignored.
    /// </summary>
    private int fingerID;
    /// <summary>
    /// Context stored in Init; ActiveTutorialMessage and InActiveTutorialMessage use this field,
    /// while several other methods fetch a local copy instead.
    /// </summary>
    GameContext gc;
    /// <summary>
    /// Stage captured in Init; HandleInputOnFail reads the stage through its own local variable
    /// instead.
    /// </summary>
    private CStageBase field;
    /// <summary>
    /// Tutorial arrow created lazily by ActiveTutorialMessage and then reused; null until the first
    /// camera tutorial event.
    /// </summary>
    TutorInfoArrow arrow;
    // input 튜토리얼
    private int currentArrowTriIndex = -1;

    /// <summary>
    /// The scene must contain an object named "Main Camera" with a camera, or the lookups below
    /// throw. Screen size is read once here, so the centre cursor and tap tolerance assume it does
    /// not change.
    /// </summary>
    public IngameUI()
    {
        

        this.mainCameraObject = GameObject.Find("Main Camera").camera;
        this.mainCamera =  this.mainCameraObject.GetComponent<BattleFieldCamera>();

        // Integer division, so on a 1281 by 721 screen the cursor sits at (640, 360).
        this.curosrPosition = new Vector3(
            Screen.width / 2, Screen.height / 2, 0);
        TouchInput_Default = new Dele_InputProcess(InputDefault);
        TouchInput_TowerBuildMenu = new Dele_InputProcess(InputTowerBuildMenu);
        TouchInput_TowerRotate = new Dele_InputProcess(InputTowerRotate);
        TouchInput_CoreRepair = new Dele_InputProcess(InputCoreRepair);
        TouchInput_CoreLaser = new Dele_InputProcess(InputCoreLaser);
        // The handler starts as the default handler, matching debugInputMethodInfo's default enum
        // value DEFAULT.
        TouchInputProcess = TouchInput_Default;
        TouchInput_Null = new Dele_InputProcess(InputNull);
        TouchInput_ConstructSubcore = new Dele_InputProcess(Input_ConstructSubCore);
        TouchInput_TUTORIAL_INPUT = new Dele_InputProcess(InputTutorial);
        TouchInput_TUTORIAL_TOWERBUILD= new Dele_InputProcess(InputTowerBuildForTut);


        // Stored squared so tap checks can compare against sqrMagnitude without a square root.
        zeroTouchDistance = Mathf.Pow(Screen.width * 0.05f, 2);
    }
         
    /// <summary>
    /// Expects GameContext to already hold the stage and the "SF_UI" object to exist in the scene.
    /// The name passed in selects the camera-area mesh.
    /// </summary>
    public void Init(string stageName)
    {
        this.gc = GameContext.GetInstance;
        this.field = GameContext.GetInstance.stage;
        this.MessageTextUI = GameObject.Find("SF_UI").GetComponentInChildren<InGameTextMsgMgr>();
        this.TowerInfoWinObj= GameObject.Find("SF_UI").GetComponentInChildren<Clip_TowerInfo>();
        // 카메라 : OpenAlpha 에서만 조정된 카메라무브 속도
        if(Application.platform == RuntimePlatform.Android && gc.StageNum == 1)
        {
            // Only Android in stage 1 gets this slower drag speed; every other case keeps 800.
            cameraMoveSpeed = 500;
        }

        // CAMERA 지정영역 메쉬 그리기
        this.m_CameraMesh = GameAssetManagers.GetInstance.ingameMapManager.mapFactory.NewCameraMesh(stageName);
        // NewCameraMesh may return null for a stage; the rename is then skipped and m_CameraMesh
        // stays null.
        if (this.m_CameraMesh != null)
        {
            this.m_CameraMesh.name = "CameraMesh";
        }


        // 무한맵 
        if (gc.isEndlessMode)
        {
            // Endless mode opens no modal message, so taps are accepted from the first frame.
            m_IsActiveModalMessage = false;
        }
    }

    /// <summary>
    /// 입력방법 얻어옴
    /// </summary>
    public eINPUTMETHOD GetCurrentInput()
    {
        // Returns the mode most recently passed to ChangeInputMethod, DEFAULT if it was never
        // called.
        return debugInputMethodInfo;
    }
    /// <summary>
    /// 입력방식 바꿈
    /// </summary>
    /// <param name="method"></param>
    public void ChangeInputMethod(eINPUTMETHOD method)
    {
        // Values outside the enum, such as a cast integer, fall to the default handler. The raw
        // value is still stored below and reported by GetCurrentInput.
        switch (method)
        {
            case eINPUTMETHOD.DEFAULT:
                TouchInputProcess = TouchInput_Default;
                break;
            case eINPUTMETHOD.TOWERBUILD:
                TouchInputProcess = TouchInput_TowerBuildMenu;
                break;
            case eINPUTMETHOD.TOWERROTATE:
                TouchInputProcess = TouchInput_TowerRotate;
                break;
            case eINPUTMETHOD.CORE_REPAIR:
                TouchInputProcess = TouchInput_CoreRepair;
                break;
            case eINPUTMETHOD.CORE_LASER:
                TouchInputProcess = TouchInput_CoreLaser;
                break;
            case eINPUTMETHOD.NULL_INPUT:
                TouchInputProcess = TouchInput_Null;
                break;
            case eINPUTMETHOD.CONSTRUCT_SUBCORE:
                TouchInputProcess = TouchInput_ConstructSubcore;
                break;
            case eINPUTMETHOD.TUTORIAL_INPUT:
                TouchInputProcess = TouchInput_TUTORIAL_INPUT;
                break;
            case eINPUTMETHOD.TUTORIAL_TOWERBUILD:
                TouchInputProcess = TouchInput_TUTORIAL_TOWERBUILD;
                break;
            default:
                TouchInputProcess = TouchInput_Default;
                break;
        }
        // Recorded after the swap, so GetCurrentInput always reflects the last request, even a
        // fallback one.
        debugInputMethodInfo = method;
    }


    /// <summary>
    /// 터치인식 프로세스
    /// </summary>
    public void HandleInput()
    {
        // One switch gates both mode handling and touch camera control for the frame.
        if(enableInput == false)
            return;
        // The handler runs before the camera check. A mode change it makes takes effect from the
        // next frame's invocation.
        TouchInputProcess.Invoke();
        
        // 타워생성 입력 상태가 아닐 때에만 움직일 수 있다.
        if(mainCamera.IsCameraMovable())
        {
            // The same movability test is repeated inside HandleCameraInputByTouch, which is also
            // public.
            HandleCameraInputByTouch();
        }
    }
    /// <summary>
    /// 카메라 제어
    /// </summary>
    public void HandleCameraInputByTouch()
    {
        // Stays zero whenever a guard fails, and MoveCamera is still called with it at the end;
        // only the early returns skip MoveCamera.
        Vector3 deltaPos = Vector3.zero;
        // Camera drag and pinch are blocked until the stage's tutorial is done and no tutorial
        // input is pending.
        if (mainCamera.IsCameraMovable() && GameAssetManagers.GetInstance.EventTutorial.IsCurrentStageTutorialDone && IsTutorialInput == false)
        {
#region Touch
            // One finger pans. The first Began frame only records the start point and returns, so
            // no movement happens on that frame.
            if (Input.touchCount == 1)
            {
                Touch testtou = Input.touches[0];
                if (testtou.phase == TouchPhase.Began && !isTouchMovingStarted)
                {
                    isTouchMovingStarted = true;
                    preTouchPosition = testtou.position;
                    return;
                }
                else
                {
                    // Without a started drag, frames other than Began are ignored until the next
                    // Began.
                    if (isTouchMovingStarted)
                    {
                        Vector2 deltaTouch = Vector2.zero;
                        switch (testtou.phase)
                        {
                            // A Began phase during a running drag still moves the camera, but the
                            // fifth such frame resets the counter and abandons the drag.
                            case TouchPhase.Began:
                                unReadFrameCount++;
                                if (unReadFrameCount == 5)
                                {
                                    unReadFrameCount = 0;
                                    isTouchMovingStarted = false;
                                    return;

                                }
                                deltaTouch = testtou.position - preTouchPosition;
                                preTouchPosition = testtou.position;
                                break;
                            // Cancel resets the drag and also clears the smoother. Ended, below,
                            // resets the drag but leaves the smoother as it is.
                            case TouchPhase.Canceled:
                                unReadFrameCount = 0;
                                isTouchMovingStarted = false;
                                // Vector3.zero converts implicitly to Vector2.
                                preTouchPosition = Vector3.zero;
                                // 초기 값을 지운다.
                                this.vector2SmootherForTouchMove.Clear();
                                return;
                            case TouchPhase.Ended:
                                unReadFrameCount = 0;
                                isTouchMovingStarted = false;
                                preTouchPosition = Vector3.zero;
                                return;
                            case TouchPhase.Moved:
                                // The delta is measured from the previous frame's position, and
                                // that position is then advanced.
                                deltaTouch = testtou.position - preTouchPosition;
                                preTouchPosition = testtou.position;
                                vector2SmootherForTouchMove.Clear();
                                break;
                            case TouchPhase.Stationary:
                                // A still finger updates the anchor and leaves deltaTouch at zero.
                                preTouchPosition = testtou.position;
                                this.vector2SmootherForTouchMove.Clear();
                                break;
                        }
                         
                        // Every non-returning phase feeds a delta into the smoother, including the
                        // zero delta of Stationary.
                        this.vector2SmootherForTouchMove.SetValue(deltaTouch);

                        Vector2 dir = this.vector2SmootherForTouchMove.GetValue();
                         
                        // Normalised by screen size and negated, so the view moves opposite to the
                        // finger. Example: 64 px right on a 1280-px screen, speed 800,
                        // fixedDeltaTime 0.02 gives -(0.05 × 800 × 2 × 0.02) = -1.6 on x.
                        deltaPos = -new Vector3(
                                  (dir.x / Screen.width),
                                   (dir.y / Screen.height),
                                 0) * cameraMoveSpeed * 2 * Time.fixedDeltaTime;
                         
                    }

                }
            }

            else if (Input.touchCount == 2)
            {
                // 입력 중이 였던 이벤트는 전송 중단.
                if (isTouchMovingStarted)
                {
                    // A second finger ends the one-finger drag, so lifting back to one finger
                    // needs a new Began to pan again.
                    isTouchMovingStarted = false;
                    preTouchPosition = Vector2.zero;
                }

                // Either finger beginning resets the pinch baseline, so the first frame of a pinch
                // never zooms.
                if (Input.touches[0].phase == TouchPhase.Began || Input.touches[1].phase == TouchPhase.Began)
                {
                    // Baseline distance between the two fingers, updated after every zoom step.
                    pinchDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
                }
                else if (Input.touches[0].phase == TouchPhase.Moved && Input.touches[1].phase == TouchPhase.Moved)
                {
                    float newPinchDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);

                    // Fingers moving apart zoom in and closer zoom out. One step fires per frame
                    // in which the distance changed, however large the change.
                    if (pinchDistance < newPinchDistance)
                    {
                        //zoomin
                        mainCamera.ZoomInCamera();

                    }
                    else if (pinchDistance > newPinchDistance)
                    {
                        // zoomout
                        mainCamera.ZoomOutCamera();

                    }
                    // Comparing against the previous frame rather than the pinch start makes zoom
                    // steps track continued motion.
                    pinchDistance = newPinchDistance;

                }
            }
#endregion
        }

        // 카메라 움직인다. 확대영역에서는 움직이지 않아도 됨.
        mainCamera.MoveCamera(deltaPos);
    }

    /// <summary>
    /// 실험중 카메라 제어
    /// 테스트 해봄. 사용하지 않는다.
    /// </summary>
    private void HandleCameraInputByMouse()
    {
        // Mouse variant of the camera pan with wheel zoom; it follows the same tutorial and
        // movability guards as the touch version.
        Vector3 deltaPos = new Vector3(0, 0, 0);
        if (mainCamera.IsCameraMovable() && GameAssetManagers.GetInstance.EventTutorial.IsCurrentStageTutorialDone && IsTutorialInput == false)
        {
            // Mouse Input
            #region Mouse
            if (Input.GetMouseButton(0))
            {
                // click (while dragging) : 어쩔 수 없이 늦어진다.
                if (++inputMovingCount > 10)
                {
                    // isMouseMoving turns on only after the button has been held for more than 10
                    // calls.
                    isMouseMoving = true;
                }
                // Previous minus current position, so the camera moves opposite to the mouse,
                // smoothed like the touch delta.
                t.SetValue(preInputPosition-Input.mousePosition);
                deltaPos.x = t.GetValue().x / Screen.width;
                deltaPos.y = t.GetValue().y / Screen.height;

                // Uses a fixed 500 instead of cameraMoveSpeed, and no factor of 2.
                deltaPos *= 500 * Time.fixedDeltaTime;
            }
            if (isMouseButtonUp)
            {
                // isMouseButtonUp is not assigned anywhere in the shown code, so this reset runs
                // only if another part sets the field.
                isMouseMoving = false;
                t.Clear();
                inputMovingCount = 0;
            }

            // 휠로 줌
            if (Input.GetAxisRaw("Mouse ScrollWheel") > 0)
            {
                mainCamera.ZoomInCamera();
            }
            else if (Input.GetAxisRaw("Mouse ScrollWheel") < 0)
            {
                mainCamera.ZoomOutCamera();
            }
            #endregion
        }
        // Updated on every call, even when the guards block movement, so the next delta starts
        // from the current mouse position.
        preInputPosition = Input.mousePosition;
        // 카메라 움직인다. 확대영역에서는 움직이지 않아도 됨.
        mainCamera.MoveCamera(deltaPos);
    }
    /// <summary>
    /// 실험중 카메라 제어
    /// 테스트 해봄. 사용하지 않는다.
    /// </summary>
    private void HandleCameraInputByJoypad()
    {
        // 카메라
        GameContext gc = GameContext.GetInstance;
        // Gamepad variant: d-pad pans at mainCamera.speed, RB switches between speeds, and the
        // right stick or bracket keys zoom.
        Vector3 deltaPos = new Vector3(0, 0, 0);

        if (mainCamera.IsCameraMovable() && GameAssetManagers.GetInstance.EventTutorial.IsCurrentStageTutorialDone && IsTutorialInput == false)
        {
            float frameTime = Time.deltaTime;
            // 게임 속도에 영향을 받지 않는 카메라 움직임 :: 요청 사항
            if (gc.gameData.GameSpeed != 0)
            {
                // Dividing by game speed keeps the pan rate independent of the game speed setting;
                // at speed 2, a 0.032 s frame counts as 0.016 s. Zero speed keeps the raw frame
                // time.
                frameTime = frameTime / gc.gameData.GameSpeed;
            }
            #region JoyPad
            if (mainCamera.StopMoveCamera == false)
            {
                /** cam move **/
                if (gc._input.GetCrossInput(gc.ActivePlayer, InputManager.Direction.LEFT))
                {
                    // The four directions add independently, so two pressed directions give a
                    // diagonal and opposite directions cancel.
                    deltaPos += Vector3.right * -mainCamera.speed * frameTime;
                }
                if (gc._input.GetCrossInput(gc.ActivePlayer, InputManager.Direction.RIGHT))
                {
                    deltaPos += Vector3.right * mainCamera.speed * frameTime;
                }

                if (gc._input.GetCrossInput(gc.ActivePlayer, InputManager.Direction.UP))
                {
                    deltaPos += Vector3.up * mainCamera.speed * frameTime;
                }
                if (gc._input.GetCrossInput(gc.ActivePlayer, InputManager.Direction.DOWN))
                {
                    deltaPos += Vector3.up * -mainCamera.speed * frameTime;
                }

            }

        }

        // Speed changes and zoom sit outside the movability guard, so they still respond while
        // panning is blocked.
        if(gc._input.GetButtonDown(gc.ActivePlayer, InputManager.InputButton.X360_RB) == true)
        {
            mainCamera.speed = 10;
        }
        if(gc._input.GetButtonUp(gc.ActivePlayer, InputManager.InputButton.X360_RB) == true)
        {
            mainCamera.speed = 5;
        }
        // cam zoom
        if (gc._input.GetAxis(gc.ActivePlayer, InputManager.InputAxis.X360_RS_Y) < -0.5f
            || Input.GetKeyDown(KeyCode.LeftBracket))
        {
            // Stick Y below -0.5 zooms in and above 0.5 zooms out, giving a dead zone between the
            // two.
            mainCamera.ZoomInCamera();
        }
        else if (gc._input.GetAxis(gc.ActivePlayer, InputManager.InputAxis.X360_RS_Y) > 0.5f
            || Input.GetKeyDown(KeyCode.RightBracket))
        {
            mainCamera.ZoomOutCamera();
        }
        #endregion
        // 카메라 움직인다. 확대영역에서는 움직이지 않아도 됨.
        mainCamera.MoveCamera(deltaPos);
    }
    /// <summary>
    /// 코어 에테르 입력 처리
    /// </summary>
    public void HandleCoreEtherInput()
    {
        // This local gc shadows the field, so this method works even before Init has run.
        GameContext gc = GameContext.GetInstance;
        

        // Both ether skills need ether left; with none, only the error-sound branch below runs.
        if (CorePool.GetInstance.IsEtherEmpty() == false)
        {
            // 1. 코어 회복시키기
            if(gc.StageNum > 3
                && gc._input.GetButtonDown(gc.ActivePlayer, InputManager.InputButton.PS3_L2))
            {
                // Heal starts only when the screen-centre ray hits the main core on the "CoreMesh"
                // layer while that core plays "idle" and heal mode is not already on.
                Ray initPos = Camera.main.ScreenPointToRay(curosrPosition);
                RaycastHit initPosHit = new RaycastHit();
                if (Physics.Raycast(initPos, out initPosHit,
                    Mathf.Infinity, 1 << LayerMask.NameToLayer("CoreMesh")))
                {
                    CoreBase attackCore = initPosHit.transform.GetComponent<CoreBase>();
                    if (attackCore != null
                        && etherUIOn == false
                        && attackCore.type == CoreBase.CORETYPE.MAIN_CORE
                        && attackCore.animation.IsPlaying("idle"))
                    {
                        // CursorActiveState 1 marks heal mode; together with the EtherMode and
                        // head-rotation changes this readies the core for healing.
                        etherUIOn = true;
                        CursorActiveState = 1;
                        attackCore.EtherMode = ETHER_TYPE.HEAL;
                        attackCore.effectSoundPlayer.EffectSoundPlay(EffectSoundPlayer.COMMON_SOUND.CORE_READY, false);
                        attackCore.HeadRotation.RotSpeed = attackCore.HeadRotHealingSpeed;
                        
                    }
                }

            }
            // 2. 코어 싸우기, 최초1회
            else if (gc.StageNum > 3
                && gc._input.GetButtonDown(gc.ActivePlayer, InputManager.InputButton.PS3_R2))
            {
                // The beam targets the NaviMesh point under the screen centre. The cursor moves to
                // state 2 only if heal mode was on.
                Ray initPos = Camera.main.ScreenPointToRay(curosrPosition);
                RaycastHit initPosHit = new RaycastHit();
                if (Physics.Raycast(initPos, out initPosHit,
                    Mathf.Infinity, 1 << LayerMask.NameToLayer("NaviMesh")))
                {
                    CorePool.GetInstance.ActivateEther(initPosHit.point, ETHER_TYPE.CORE_BEAM);
                    if (etherUIOn == true)
                        CursorActiveState = 2;
                }
            }
            // 이중입력 체크
            else if (etherUIOn == true)
            {
                // Reached on any frame where neither button went down this frame while heal mode
                // is on. Heal mode is then switched off, ether is deactivated and the cursor state
                // returns to 0.
                etherUIOn = false;
                CorePool.GetInstance.DeActivateEther();
                CursorActiveState = 0;
            }
        }
        else
        {
            // 에테르 바닥났을때 버튼 입력인식시 한번 경고음출력함.
            if (gc._input.GetButtonDown(gc.ActivePlayer, InputManager.InputButton.PS3_R2)
                || gc._input.GetButtonDown(gc.ActivePlayer, InputManager.InputButton.PS3_L2))
            {
                // The error sound plays only if no press was seen in the previous frame. The else
                // branch resets the flag on any frame without a fresh press.
                if(etherButtonPressed == false)
                {
                    GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.ERROR, false);
                    
                }
                etherButtonPressed = true;
            }
            else{
                etherButtonPressed = false;
            }
            
        }

        // CursorActiveState is set only by the branches above, so the vibration flag is raised
        // every frame from a heal or beam start until the heal-off branch resets it to 0.
        if (CursorActiveState > 0)
        {
            GameContext.GetInstance._input.vibCoreReady = true;
        }

    }

    /// <summary>
    /// Leaves the clear screen on submit: stage 20 goes to the ending and every other stage to
    /// stage select. On iPhone and Android, more than two touches with the first one ending does
    /// the same.
    /// </summary>
    public void HandleInputOnClear()
    {
        GameContext gc = GameContext.GetInstance;
        if (gc._input.GetButtonDown(gc.ActivePlayer, InputManager.InputButton.GENERAL_SUBMIT))
        {
            gc.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
          
            if (gc.StageNum == 20)
            {
                gc.sceneMover.GoToEnding();
            }
            else
            {
                gc.sceneMover.GotoStageSelect();
            }
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            if(Input.touchCount > 2 && Input.touches[0].phase == TouchPhase.Ended)
            {
                gc.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
                if (gc.StageNum == 20)
                {
                    gc.sceneMover.GoToEnding();
                }
                else
                {
                    gc.sceneMover.GotoStageSelect();
                }
            }
        }
    }
    /// <summary>
    /// On the fail screen, submit restarts the stage and cancel returns to the main menu.
    /// </summary>
    public void HandleInputOnFail()
    {
        GameContext gc = GameContext.GetInstance;
        CStageBase field = gc.stage;
        if (gc._input.GetButtonDown(gc.ActivePlayer, InputManager.InputButton.GENERAL_SUBMIT))
        {
            gc.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
            field.RestartStage();
            
        }
        else if (gc._input.GetButtonDown(gc.ActivePlayer, InputManager.InputButton.GENERAL_CANCEL))
        {
            gc.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.CANCEL, true);
            gc.sceneMover.GotoMainMenu();
        }

        // On iPhone this check has no phase test, so it restarts on every frame in which more than
        // two fingers are down.
        if (Application.platform == RuntimePlatform.IPhonePlayer && Input.touchCount > 2 )
        {
            gc.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
            field.RestartStage();
        }

    }

    public void ShowTowerInfoWindow(int towerid, string towername)
    {
        // Activates the window's whole hierarchy before filling it, so the window becomes visible
        // even if it was disabled.
        this.TowerInfoWinObj.gameObject.SetActiveRecursively(true);
        this.TowerInfoWinObj.ShowTowerInfoWIndow(towerid, towername);
    }

    public void DisableTowerInfoWinObj()
    {
        // Skips the call when the window object is inactive.
        if (this.TowerInfoWinObj.gameObject.active)  
        {
            this.TowerInfoWinObj.DisableTowerInfoWIndow();
        }
    }

    /// <summary>
    /// Records the index both in the construction manager and in targetTowerAreaIndex, even when no
    /// tower exists there. DisableTowerInfoObj later uses the stored index to hide that tower's
    /// range.
    /// </summary>
    public void ShowTowerInfoObj(int towerindex)
    {
        TowerBase tb = GameAssetManagers.GetInstance.ingameMapManager.GetBaseTowerbyIndex(towerindex);
        GameAssetManagers.GetInstance.towerConstructionManager.targetBuildTowerIndex = towerindex;
        targetTowerAreaIndex = towerindex;
        if (tb != null)
        {
            tb.AttackRangeUISwitch = true;
            
            this.ShowTowerInfoWindow( tb.towerModelID, CTowerTemplate.GetTowerLocalName(tb.towerModelID));
        }

    }

    /// <summary>
    /// Hides the window, then the attack range of the tower recorded by ShowTowerInfoObj. The -1
    /// check skips the range step if nothing was ever shown. The stored index is not cleared
    /// afterwards.
    /// </summary>
    public void DisableTowerInfoObj()
    {
        this.DisableTowerInfoWinObj();
        if (targetTowerAreaIndex != -1)
        {
            TowerBase tb = GameAssetManagers.GetInstance.ingameMapManager.GetBaseTowerbyIndex(targetTowerAreaIndex);
            if (tb != null)
            {
                tb.AttackRangeUISwitch = false;
            }
        }
    }

    /// <summary>
    /// Uses the construction manager's current target. A negative index leaves previousTower
    /// unchanged, while an empty slot sets previousTower to null.
    /// </summary>
    public void towerRangeOn(bool flag)
    {
        if(GameAssetManagers.GetInstance.towerConstructionManager.targetBuildTowerIndex >= 0)
        {
            previousTower = GameAssetManagers.GetInstance.ingameMapManager.GetBaseTowerbyIndex(GameAssetManagers.GetInstance.towerConstructionManager.targetBuildTowerIndex);
            if (previousTower != null)
            {
                previousTower.AttackRangeUISwitch = flag;
            }
        }
    }

    public void TurnOffPreviousTowerAttackRangeUI()
    {
        // Unity's object truth test, which is false for both null and destroyed objects.
        if (previousTower)
        {
            previousTower.AttackRangeUISwitch = false;
        }
    }

    /// <summary>
    /// Maps the build target through the current map's BaseTowerMeshIndex table. On a missing key,
    /// TryGetValue writes 0, replacing the -1 initialiser, so tower 0 is looked up. Always returns
    /// true.
    /// </summary>
    public bool TowerRangeViewOff()
    {
        int targetIndex = -1;

        GameAssetManagers.GetInstance.ingameMapManager.m_NaviMapTemplate[GameAssetManagers.GetInstance.ingameMapManager.m_MapIndex].BaseTowerMeshIndex.TryGetValue
            (GameAssetManagers.GetInstance.towerConstructionManager.targetBuildTowerIndex, out targetIndex);
        TowerBase tb = GameAssetManagers.GetInstance.ingameMapManager.GetBaseTowerbyIndex(targetIndex);
        if (tb != null)
        {
            tb.AttackRangeUISwitch = false;
            this.TowerInfoWinObj.DisableTowerInfoWIndow();
        }
        return true;
    }

    /// <summary>
    /// Acts only during a tutorial camera event. It points the arrow, created on first use, at the
    /// event's camera position and shows the tutorial help message.
    /// </summary>
    public void ActiveTutorialMessage()
    {
        TutorialEventControl EventTutorial = GameAssetManagers.GetInstance.EventTutorial;
        if (EventTutorial.IsTutorialCamreraEvent)
        {
           if(arrow != null)
            {
                arrow.Pos = EventTutorial.CameraMovePos;
                // Resets a rotation left over from earlier use so the reused arrow starts
                // unrotated.
                arrow.GetComponent<UIClip>().flashclip.rotation = 0;
                arrow.IsSteadyArrow = false;
            }
            else if(arrow == null)
            {
                //Tutorial에 TowerBuild가 있어도 넣어줌.
                gc.gameData.ResumeGameTime();
                // Game time is resumed only when the arrow is first created. Later calls reuse the
                // arrow without touching time.
                GameObject arrowUI = UnityEngine.Object.Instantiate(Resources.Load("TutorInfoArrow"), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                arrow = arrowUI.GetComponent<TutorInfoArrow>();
                arrow.Pos = EventTutorial.CameraMovePos;
                arrow.IsSteadyArrow = false;
            }
          
            GameAssetManagers.GetInstance.ingameUI.MessageTextUI.ActiveTutorHelpMsg(true, EventTutorial.TutorialMessageState, 400, 300);
        }
    }

    /// <summary>
    /// 튜토리얼 도움말을 끈다. 
    /// </summary>
    public void InActiveTutorialMessage()
    {
        // Resumes game time unless the tower-build tutorial is running, clears the arrow's target
        // and hides the help message. The arrow object is kept for the next ActiveTutorialMessage.
        TutorialEventControl EventTutorial = GameAssetManagers.GetInstance.EventTutorial;
        if (EventTutorial.IsTutorialCamreraEvent)
        {
            if (arrow != null)
            {
                if (!GameAssetManagers.GetInstance.EventTutorial.IsTowerBuildTutorialOn)
                {
                    gc.gameData.ResumeGameTime();
                }
                arrow.DeleteTargetPos();
            }
            GameAssetManagers.GetInstance.ingameUI.MessageTextUI.ActiveTutorHelpMsg(false, 0, 0, 0);
        }
    }

    /// <summary>
    /// 튜토리얼 스테이지 입력방법
    /// </summary>
    private void InputTutorial()
    {
        // Same tap detection as InputDefault, but a build is attempted only when the tap lands in
        // the tower area the tutorial arrow marks.
        if (IsActiveModalMessage == false)
        {
            if (Input.touchCount == 1)
            {
                if (Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Began)
                {
                    dragStart = Input.touches[0].position;
                }
                else if (Input.touches[0].phase == TouchPhase.Ended)
                {
                    Vector2 touchposition = Input.touches[0].position;
                    // Releases over the HUD are left to the HUD and never reach the map.
                    if (IsTouchHUDUI())
                    {
                        return;
                    }
                    // Only a release near the press point is a tap; a longer movement is treated
                    // as a camera drag.
                    if ((dragStart - touchposition).sqrMagnitude < zeroTouchDistance)
                    {
                        Vector3 inputPos = new Vector3(touchposition.x, touchposition.y, 0);
                        bool ret = IsInputActionOnArrowTriangle(inputPos);
                        if (ret)
                        {
                            // BuildTowerUpgrade gets the screen position that the arrow check was
                            // called with.
                            bool ret2 = GameAssetManagers.GetInstance.towerConstructionManager.BuildTowerUpgrade(inputPos);
                            if (ret2)
                            {
                                // 화살표 삭제
                                InActiveTutorialMessage();
                                // After a successful tutorial build, input moves to the tutorial
                                // build-menu mode.
                                ChangeInputMethod(eINPUTMETHOD.TUTORIAL_TOWERBUILD);
                            }

                        }

                    }
                }


            }

        }
    }

    /// <summary>
    /// 입력시 화살표 삼각형을 입력시에만 반응하도록...
    /// </summary>
    /// <param name="inputPos"></param>
    /// <returns></returns>
    private bool IsInputActionOnArrowTriangle(Vector3 inputPos)
    {
        // Compares tower areas rather than exact triangles, so any triangle in the arrow's area
        // counts as a hit.
        IngameMapManager imm = GameAssetManagers.GetInstance.ingameMapManager;
        int triIndex = imm.GetPickedTriangleOnNavimesh(ref inputPos);
        int hitTowerIndex = imm.GetBaseTowerIndex(triIndex);
       
        int arrowTowerIndex = imm.GetBaseTowerIndex(currentArrowTriIndex);
        if (hitTowerIndex == arrowTowerIndex)
        {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// 기본터치
    /// </summary>
    void InputDefault()
    {
        // Any clicked reward cube takes the touch first. Otherwise a short tap on the map tries to
        // build or upgrade there, and success opens build-menu mode.
        RewardObject[] rewardObj = RewardObject.GetRewardCubeList;
        if (IsActiveModalMessage == false && Input.touchCount == 1)

        {
            foreach (RewardObject item in rewardObj)
            {
                if (item.IsClicked())
                    return;
            }

            if (Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Began)
            {
                dragStart = Input.touches[0].position;
            }
            else if (Input.touches[0].phase == TouchPhase.Ended)
            {
                Vector2 touchposition = Input.touches[0].position;
                if(IsTouchHUDUI())
                {
                    return;
                }
                // Same squared-distance tap test as in the tutorial handler, against
                // zeroTouchDistance.
                if ((dragStart - touchposition).sqrMagnitude < zeroTouchDistance)
                {
                    bool ret = GameAssetManagers.GetInstance.towerConstructionManager.BuildTowerUpgrade(new Vector3(touchposition.x, touchposition.y, 0));
                    if (ret)
                    {
                        IsTutorialInput = false;
                        // Clears the camera-drag counters and tutorial flag so the following
                        // build-menu interaction does not start from stale drag state.
                        unReadFrameCount = 0;
                        preTouchPosition = Vector2.zero;
                        InActiveTutorialMessage();
                        ChangeInputMethod(eINPUTMETHOD.TOWERBUILD);
                    
                    }

                }
            }

        }
        return;
    }

    /// <summary>
    ///  서브코어건설
    /// </summary>
    void Input_ConstructSubCore()
    {
        // A press counts only if the same finger lifts by the fourth frame after Began. Began sets
        // the count to 0 and each later frame adds 1; a release on frame 5 gives 5 and is
        // rejected.
        RewardObject[] rewardObj = RewardObject.GetRewardCubeList;
        if (Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Began)
        {
            fingerID = Input.touches[0].fingerId;
            pushedFrameCount = 0;
        }
        else if(Input.touchCount == 1 && fingerID == Input.touches[0].fingerId)
        {
            pushedFrameCount++;

            if (Input.touches[0].phase == TouchPhase.Ended && pushedFrameCount < 5)
            {

                
                if (IsTouchHUDUI())
                {
                    return;
                }
                // 같은 손가락에 의한 동일 프레임에 의한 입력에 대비한 reset
                fingerID = Input.touches[0].fingerId;
                // Resetting here means a repeated Ended report in the same frame cannot count as a
                // second tap.
                pushedFrameCount = 0;

                // Converts the touched screen point into a base tower index for the sub-core
                // checks.
                int input = GameAssetManagers.GetInstance.ingameMapManager.GetBaseTowerIndex(new Vector3(
                    Input.touches[0].position.x,
                    Input.touches[0].position.y,0));

                // 건설 포인트 사용여부 체크
                if (GameAssetManagers.GetInstance.ingameMapManager.IsSubCoreUsingtheBaseIndex(input) == true)
                {
                    // A build point already holding a sub-core is rejected and the mode stays
                    // unchanged.
                    return;
                }

                // 타워 위에 건설시 체크
                int index = 
                    GameAssetManagers.GetInstance.ingameMapManager.
                    GetNaviMapOnTowerModelID(input);

                

                // 타워 모델 ID 가 -1 이면 건설가능한 영역이다.
                if (index == -1 &&CorePool.GetInstance.AddSubCore(input))
                {
                    // Only a successful AddSubCore returns to default mode; otherwise the handler
                    // stays in sub-core mode for another try.
                    ChangeInputMethod(eINPUTMETHOD.DEFAULT);
                }
            }

        }
    }





    /// <summary>
    /// 타워배치
    /// </summary>
    void InputTowerBuildMenu()
    {
        // Acts on release only, and without the distance test used in default mode. Build-menu
        // hits go to the menu, HUD hits close the menu, and other hits try a build.
        if(Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Ended)
        {
            if (IsTouchTowerBuildUI())
            {
                return;
            }
            if (IsTouchHUDUI())
            {
                // Closing the menu through the HUD re-shows the tutorial message; the call itself
                // does nothing unless a tutorial camera event is active.
                ActiveTutorialMessage();
                // The as-cast yields null if the broker returns a different movie type.
                UI_Scene_TowerBuild me = (SWF_UI_Broker.GetInstance.
                   GetSWFMovie(SWF_UI_Broker.SWF_TOWERBUILD_UI) as UI_Scene_TowerBuild);
                me.RequestToggleTowerBuildMenu(-1, -1);
                ChangeInputMethod(eINPUTMETHOD.DEFAULT);
                return;
            }
            bool ret = GameAssetManagers.GetInstance.towerConstructionManager.BuildTowerUpgrade(new Vector3(Input.touches[0].position.x
                , Input.touches[0].position.y, 0));

            // A successful build keeps build-menu mode; a failed one turns the menu off and
            // returns to default mode.
            if (ret == false)
            {
                UI_Scene_TowerBuild me = (SWF_UI_Broker.GetInstance.
                    GetSWFMovie(SWF_UI_Broker.SWF_TOWERBUILD_UI) as UI_Scene_TowerBuild);
                me.TurnOff();
                ChangeInputMethod(eINPUTMETHOD.DEFAULT);
            }
        }
        

    }

    void InputTowerBuildForTut()
    {
        if (Input.touchCount == 1)
        {
            if (IsTouchTowerBuildUI())
            {
                return;
            }
        }
    }
    /// <summary>
    /// 타워회전
    /// </summary>
    void InputTowerRotate()
    {
        return;
    }
    /// <summary>
    /// 코어수리
    /// </summary>
    void InputCoreRepair()
    {
    }

    /// <summary>
    /// Same finger and frame tracking as sub-core placement, with a limit of 15 frames. A quick tap
    /// fires the core beam at the NaviMesh point under the finger.
    /// </summary>
    void InputCoreLaser()
    {
        
        if (Input.touchCount == 1)
        {
            if (Input.touches[0].phase == TouchPhase.Began)
            {
                fingerID = Input.touches[0].fingerId;
                pushedFrameCount = 0;
            }
            else if (fingerID == Input.touches[0].fingerId)
            {
                pushedFrameCount++;

                if (Input.touches[0].phase == TouchPhase.Ended )
                {
                    if (IsTouchTowerBuildUI())
                    {
                        return;
                    }
                    if (IsTouchHUDUI())
                    {

                        return;
                    }

                    if (pushedFrameCount < 15)
                    {
                        // 같은 손가락에 의한 동일 프레임에 의한 입력에 대비한 reset
                        fingerID = Input.touches[0].fingerId;
                        // Reset so a repeated Ended in the same frame cannot fire twice.
                        pushedFrameCount = 0;

                        // 발동
                        Ray initPos = Camera.main.ScreenPointToRay((Vector3)Input.touches[0].position);
                        // The beam is fired only on a NaviMesh hit, where the HUD also marks the
                        // target point.
                        RaycastHit initPosHit = new RaycastHit();
                        if (Physics.Raycast(initPos, out initPosHit,
                            Mathf.Infinity, 1 << LayerMask.NameToLayer("NaviMesh")))
                        {
                            CorePool.GetInstance.ActivateEther(initPosHit.point, ETHER_TYPE.CORE_BEAM);
                            (SWF_UI_Broker.GetInstance.
                       GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField).CreateCoreAtkPos(initPosHit.point);
                            // Hit and miss both return to default mode. A release after 15 or more
                            // frames does neither and stays in laser mode.
                            ChangeInputMethod(eINPUTMETHOD.DEFAULT);
                        }
                        // 발동 취소. 조건
                        else
                        {
                            (SWF_UI_Broker.GetInstance.
                   GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField).CancelCoreLaserMode();

                            // A tap off the NaviMesh cancels laser mode in the HUD instead of
                            // firing.
                            ChangeInputMethod(eINPUTMETHOD.DEFAULT);
                        }

                    }
                }

            }
        }
    }

    void InputNull()
    {
        return;
    }

    /// <summary>
    /// UI 아무데나... 어차피 Input은 ScreenSize인데 왜 UI SWF한테 물어보려고 하지?
    /// </summary>
    /// <returns>IsTouchHit</returns>
    bool IsTouchHUDUI()
    {
        // Needs at least one active touch, since Input.touches[0] is read. Y is flipped for the
        // UI's top-left origin: on a 720-pixel-high screen, touch y 700 becomes 20. A missing HUD
        // counts as no hit.
        UI_Scene_BattleField HUD = SWF_UI_Broker.GetInstance.
                   GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
        //  모바교체
        if (HUD == null)
        {
            return false;
        }
        return HUD.DoHitTest(Input.touches[0].position.x, Screen.height - Input.touches[0].position.y);
    }

    /// <summary>
    /// 강화 UI 피킹 거리 및 입력 충돌 발생
    /// </summary>
    /// <returns></returns>
    bool IsTouchTowerBuildUI()
    {
        
        // The broker's result is used without a null check, so the tower build UI must be
        // registered whenever this runs. Y is flipped as in IsTouchHUDUI.
        UI_Scene_TowerBuild me = (SWF_UI_Broker.GetInstance.
                    GetSWFMovie(SWF_UI_Broker.SWF_TOWERBUILD_UI) as UI_Scene_TowerBuild);
        return me.DoHitTest(Input.touches[0].position.x, Screen.height - Input.touches[0].position.y);
    }

    /// <summary>
    /// Forwards to the tower info window found in Init.
    /// </summary>
    public void ResetLocalString()
    {
        this.TowerInfoWinObj.ResetLocalString();
    }

    /// <summary>
    /// Setting this also hides the HUD pause button while a modal message is active and shows it
    /// otherwise. The tower-build tutorial leaves the button as it is.
    /// </summary>
    public bool IsActiveModalMessage
    {
        set
        {
            this.m_IsActiveModalMessage = value;
            UI_Scene_BattleField HUD = SWF_UI_Broker.GetInstance.
                       GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
            //  모바교체
            if (HUD != null && GameAssetManagers.GetInstance.EventTutorial.IsTowerBuildTutorialOn == false)
            {
                HUD.VisiblePauseBtn(!value);
            }

        }
        get
        {
            return m_IsActiveModalMessage;
        }
    }
    
    /// <summary>
    /// Triangle index the tutorial arrow points at, set from outside. IsInputActionOnArrowTriangle
    /// compares tapped tower areas against it; -1 until set.
    /// </summary>
    public int CurrentArrowTriIndex
    {
        get
        {
            return currentArrowTriIndex;
        }
        set
        {
            currentArrowTriIndex = value;
        }
    }
}
