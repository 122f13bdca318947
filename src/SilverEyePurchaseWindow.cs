/*
 * Purchase dialog for the silver eye item. OnSetup fills the Flash window with the price, the
 * crystal balance and localized texts, saves the current input method and turns input off. Both
 * OnCancel and a successful OnPurchase remove the SWF, restore that input, resume game time and
 * reset UI_PURCHASEWINDOW_STATUS.PURCHASETYPE to NONE. Each then calls Clear, which drops every
 * Flash reference. OnSetup must run before OnPurchase, because OnPurchase writes to inputText and
 * the success path removes controllerInstance.
 */
using UnityEngine;
using Scaleform.GFx;

public class SilverEyePurchaseWindow : IPurchaseWindow
{
    public SilverEyePurchaseWindow()
 	{		
	}

    /// <summary>
    /// Filled in OnSetup and restored on cancel or success. Until OnSetup runs it stays NULL_INPUT,
    /// so restoring it earlier would leave input off.
    /// </summary>
    private IngameUI.eINPUTMETHOD previousInput = IngameUI.eINPUTMETHOD.NULL_INPUT;

    /// <summary>
    /// After Clear, controllerInstance is null, so a later Unload does nothing.
    /// </summary>
    private void Clear()
    {
        windowClip  = null;
        titleText   = null;
        inputText   = null;
        price       = null;
        yesText     = null;
        noText      = null;
        controllerInstance = null;
    }

    public override void OnSetup(Scaleform.GFx.Movie controller, Scaleform.GFx.Value flashValue)
    {
        if (flashValue == null || controller == null)
		    throw new System.NullReferenceException("Flash Instance is null");

		GameContext			context			= GameContext.GetInstance;
		LocalizedStringData	localizeScript	= context.localizedStringData;
		
		this.controllerInstance = controller;
        this.windowClip			= flashValue;
		
		//표시되는 가격
        price = SetTextOnValue(flashValue, "crystal_cost", UI_PURCHASEWINDOW_STATUS.PURCHASE_PRICE_STRING);
       
        int num = context.gameData.GetUserCrystal;
        SetTextOnValue(flashValue, "crystal_amount", num.ToString());
       
       
        // The yes and no labels sit inside their button clips. If a button clip is missing,
        // SetTextOnValue receives null and the field stays null.
        Value yes = flashValue.GetMember("yes_02");
        yesText = SetTextOnValue(yes, "yes_TXT", localizeScript.GetString(1022));
       
        Value no = flashValue.GetMember("no_02");
        noText = SetTextOnValue(no, "no_TXT", localizeScript.GetString(1023));

        

        titleText = SetTextOnValue(flashValue, "titleTEXT", localizeScript.GetString(2853));
        inputText = SetTextOnValue(flashValue, "inputTEXT", localizeScript.GetString(1030));


        // The current input must be captured before the switch to NULL_INPUT below, or
        // previousInput would itself become NULL_INPUT.
        previousInput = GameAssetManagers.GetInstance.ingameUI.GetCurrentInput();
        GameAssetManagers.GetInstance.ingameUI.ChangeInputMethod(IngameUI.eINPUTMETHOD.NULL_INPUT);
    }

    public override void OnCancel()
    {
        SWF_UI_Broker.GetInstance.RemoveSWF_UI(controllerInstance);//게임상태를 Pause 에서 되돌린다.
		GameAssetManagers.GetInstance.ingameUI.ChangeInputMethod(previousInput);
		GameContext.GetInstance.gameData.ResumeGameTime();
		UI_PURCHASEWINDOW_STATUS.PURCHASETYPE	=	TRANSACTION_TYPE.NONE;

        UI_Scene_BattleField.ClipEye_GotoAndPlay(3);
        
        // Clear runs last because RemoveSWF_UI above still needs controllerInstance.
        Clear();

        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.CANCEL);

    }

    public override void OnPurchase()
    {
        GameContext context = GameContext.GetInstance;
        

        // When the balance is too low the window stays open: it shows a message, plays the cancel
        // sound and returns without charging. For example, a balance of 15 against a price of 20
        // takes this branch.
        if (context.gameData.GetUserCrystal < UI_PURCHASEWINDOW_STATUS.PURCHASEPRICE)
        {
            LocalizedStringData localizeScript = context.localizedStringData;

			inputText.SetText(localizeScript.GetString(1026));
            GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.CANCEL);

			return;
        }

        // Logs the balance before the charge together with the negative price. This log line is
        // written before the transaction, whether or not the transaction later succeeds.
        context.gameData.GMS_AddData(104, 20001, context.gameData.GetUserCrystal, -UI_PURCHASEWINDOW_STATUS.PURCHASEPRICE);
        bool success = context.gameData.CrystalTransaction(UI_PURCHASEWINDOW_STATUS.PURCHASETYPE, -UI_PURCHASEWINDOW_STATUS.PURCHASEPRICE);

        // Takes the success path when the transaction succeeded, or whenever the tutorial state is
        // 26 or lower, whatever the transaction returned.
        if(success || context.gameData.TutorialCurrentState <= 26)
        {
            SuccessOnPurchase();
            context.gameData.GMS_AddData(104, 11000, 0, 1);

            GameAssetManagers.GetInstance.ingameUI.IsActiveModalMessage  = false;
            GameAssetManagers.GetInstance.ingameUI.InActiveTutorialMessage();

            FlurryManager.GetInstance.LogEvent(FlurryManager.FLURRY_EVENT_TYPE.ON_SILVER_EYE);

            TutorialEventControl eventPool = GameAssetManagers.GetInstance.EventTutorial;

            // Advances the tutorial only while a tutorial camera event is active and the state is
            // anything other than exactly 26.
            if (eventPool.IsTutorialCamreraEvent)
                if (GameContext.GetInstance.gameData.TutorialCurrentState != 26)
                    eventPool.NextTutoWork();
        }
       
    }

    //윈도우를 종료합니다.
    public override void Unload()
    {
		// controllerInstance is non-null only between OnSetup and Clear, so Unload after a cancel
		// or purchase is a no-op.
		if(controllerInstance != null)
		{
			SWF_UI_Broker.GetInstance.RemoveSWF_UI(controllerInstance);
            Clear();
		}
    }

    /// <summary>
    /// Marks the eye as used and saves before the tactics analysis starts. It then undoes what
    /// OnSetup did: restores input, removes the SWF and resumes time. Clear follows RemoveSWF_UI
    /// because the removal needs controllerInstance.
    /// </summary>
    private void SuccessOnPurchase()
    {
        GameContext.GetInstance.gameData.SetSilverEyeUsed();
		GameContext.GetInstance.gameData.Save();
		
		
		TacticsAnalysis.StartTacticsAnalysis(GameAssetManagers.GetInstance.ingameMapManager.IsMapChanged);
		
		GameAssetManagers.GetInstance.ingameUI.ChangeInputMethod(previousInput);
		
		SWF_UI_Broker.GetInstance.RemoveSWF_UI(controllerInstance);			//게임상태를 Pause 에서 되돌린다.
		GameContext.GetInstance.gameData.ResumeGameTime();
		
		
		UI_PURCHASEWINDOW_STATUS.PURCHASETYPE	=	TRANSACTION_TYPE.NONE;

		UI_Scene_BattleField battlefield = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
		
		// The HUD movie may not exist, so the eye icon is hidden only when it is found.
		if (battlefield != null)
			battlefield.SetEyeVisible(false);

        Clear();
   
       
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
    }

}
