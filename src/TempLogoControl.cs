using System.Collections;
using UnityEngine;
using Scaleform;
using Scaleform.GFx;

/// <summary>
/// SWF_Logo에서 변환해서 사용하는 class.
/// SWF_Logo에서 이 클래스의 함수를 직접 호출하는게 아닌, 각 군데에서 제각각 실행하던것을 옮김.
/// 단순히 로고 씬들과 함께 사용하는게 아닌, game 시작시 초기화 작업 대부분을 처리하는 클래스가 되버림.
/// 처리 순서
/// 1. 기본 string 초기화, 사운드 초기화 등 게임 준비 작업을 처리.
/// 2. obb 파일 읽기가 끝나면 로고 SWF를 생성.
/// </summary>
public class TempLogoControl : MonoBehaviour
{
	private Movie instance;
	
	// obb파일과 라이브러리 준비중 사요하고 있는 flag
	private bool proceedGamePlay;
	public bool ProceedGamePlay
	{
		get { return proceedGamePlay; }
		set { proceedGamePlay = value; }
	}
	
	private bool galrarexLoaded;

	private bool brokerReady;
	
	/// <summary>
	/// 게임 준비 작업을 처리하고 obb 파일 읽기를 시작.
	/// </summary>
	private void Awake()
	{
		GameContext context = GameContext.GetInstance;
		context.InitUISound();
		context.InitString();
		context.SetToSystemLanguage();				// device's language setting.
		context.gameData.LoadSystemData();
		context.gameData.Load();

		// This value is overwritten a few lines down before anything reads it.
		proceedGamePlay = !ComponentSwitch.openSecretChamber;

		// Full setting color for start scene - for SecretChamber
		Camera.main.backgroundColor = Color.black;

		// 디바이스에 따른 퀄리티 세팅.
		OptimizationeManager.Instance.SetGraphicQualityToOptimal();

		// 실행 도중에 정품검증 부분
		Protector.CheckAntiPiracy();

		OBBDownloadHelper helper = new OBBDownloadHelper();
		// Gameplay waits until the OBB read calls LoadFinished, which lets Update create the logo
		// movie.
		proceedGamePlay = false;
		helper.OBBReading(LoadFinished);
	}

	private void LoadFinished()
	{
		proceedGamePlay = true;
	}


	private IEnumerator Start()
	{
		while (!SWF_UI_Broker.GetInstance.IsReady())
			yield return new WaitForSeconds(1.0f);
		brokerReady = true;
	}

    private void Update()
    {
        // The logo movie is created once, on the first frame after loading has finished and the UI broker is ready.
        if (proceedGamePlay && brokerReady && instance == null)
        {
            instance = SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_LOGO, false);
        }
    }
}
