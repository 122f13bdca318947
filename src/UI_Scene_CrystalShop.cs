/*
 * Runs the crystal shop Scaleform movie and its in-app purchases. The registration callback caches
 * the text fields in valueDictionary and fills them. It then instantiates the card strip, calls
 * SpendAllTapjoyPoint, and destroys the special upgrade screen if one is loaded. A card click
 * starts a purchase with ModifyCurrentCrystal as the success callback and BuyQuestionCancel as the
 * cancel callback. Success refreshes the crystal total and raises iapSuccess, which Update turns
 * into a confirmation popup on a later frame.
 */
using UnityEngine;
using System.Collections.Generic;
using Scaleform.GFx;
using System;

public class UI_Scene_CrystalShop : Scaleform.GFx.Movie
{
	const string EMPTYPOINT 	= "emptypoint";
	const string TITLE				= "Title";
	const string INFORMATION		= "Information";
	const string TOTAL_CRYSTAL	= "TotalCrystal";
	/// <summary>
	/// Shared with the card classes as the id that marks the first-purchase goods.
	/// </summary>
	public const int FIRSTBUYGOODSID	= 9876;
	CrystalShopBasePlate crystalShopBase;
	
	bool iapSuccess 		= false;
	bool buyProcessing		= false;
	/// <summary>
	/// Goods id of the purchase in progress, -1 when none.
	/// </summary>
	int selectedGoodsId	= -1;
	
	public UI_Scene_CrystalShop(Scaleform.SFManager sfmgr, Scaleform.SFMovieCreationParams cp) : base(sfmgr, cp) {
		valueDictionary = new Dictionary<string, Scaleform.GFx.Value>(10);
		GameContext.GetInstance.inputHandler.SetDelegateToBackKey(OneEbackBtn_Clicked);
	}
	
	public void OnRegisterCrystalShopCallback(Scaleform.GFx.Value flashValue)
	{
		// Add throws on a duplicate key, so this callback can run only once per instance.
		valueDictionary.Add("Root", flashValue);
		valueDictionary.Add(EMPTYPOINT				,flashValue.GetMember("backgruond_mc").GetMember(EMPTYPOINT));
		valueDictionary.Add(TITLE						,flashValue.GetMember("Title_layout").GetMember("title1").GetMember("CrystalShop_txt"));
		valueDictionary.Add(INFORMATION				,flashValue.GetMember("information_txt"));
		valueDictionary.Add(TOTAL_CRYSTAL			,flashValue.GetMember("TR").GetMember("totoalcrystal").GetMember("TotalCrystal_txt"));
		
		SetCrystalShopText();
		
		GameObject obj = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("CrystalShopBasePlate"));
		crystalShopBase = obj.GetComponent<CrystalShopBasePlate>();
		crystalShopBase.Init();
		
		GalrarexWrapper.SpendAllTapjoyPoint();

		Scaleform.GFx.Movie movie = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_SPECIALUPGRADE);
		if(movie != null)
		{
			UI_Scene_SpecialUpgrade ui = movie as UI_Scene_SpecialUpgrade;
			ui.DestroySpecialUpgrade();
		}
	}
	
	public void OneEbackBtn_Clicked()
	{
		Application.LoadLevelAdditive("SpecialUpgrade_Scaleform");
	}
	
	public void OnClickedCrystalGoods(int id)
	{
		// A click is ignored as a drag once the strip has moved more than 1% of the screen width;
		// on a 1080 px wide screen that is 10 px.
		int touchArea = Screen.width/ 100;
		if(crystalShopBase.deltaPosX > touchArea)
		{
			return;
		}
		
		if(id == FIRSTBUYGOODSID)
		{
			GalrarexWrapper.TapjoyShowOffers();
			return;
		}
		
		selectedGoodsId = id;
		// The goods id is cast straight to the product enum, so card ids and product values share
		// one numbering.
		GalrarexWrapper.InAppBuyItem((GalrarexWrapper.PID_LIST)id, ModifyCurrentCrystal, null, BuyQuestionCancel );
		buyProcessing = true;
	}
	
	void BuyQuestionCancel() 
	{
	    buyProcessing = false;
	}
	
	void ModifyCurrentCrystal()
	{
		FlurryManager.GetInstance.LogEvent(FlurryManager.FLURRY_EVENT_TYPE.ON_ATTAIN_CRYSTAL);

		SetTotalCrystalPointTxt();
		if( selectedGoodsId == FIRSTBUYGOODSID)
		{
			crystalShopBase.RemoveFirstPurchaseCard();
		}
		selectedGoodsId = -1;

		// The popup is not opened here but deferred to Update through this flag.
		iapSuccess = true;
		buyProcessing = false;
	}
	
	private void SetCrystalShopText()
	{
		LocalizedStringData data = GameContext.GetInstance.localizedStringData;
		
		valueDictionary[TITLE].SetText(data.GetString(2515));
		valueDictionary[INFORMATION	].SetText(data.GetString(2515));

		SetTotalCrystalPointTxt();
	}
	
	private void SetTotalCrystalPointTxt()
	{
		int totalCrystal = GameContext.GetInstance.gameData.GetUserCrystal;
		valueDictionary[TOTAL_CRYSTAL].SetText(totalCrystal.ToString());
	}
	
	public void DestroyCrystalShop()
	{
		UnityEngine.Object.DestroyObject(crystalShopBase.gameObject);
		sfMgr.DestroyMovie(this);
		System.GC.Collect();
	}
	
	public override void Update()
	{
		if(iapSuccess)
	 	{
			// Cleared first so each successful purchase opens exactly one popup.
			iapSuccess = false;
			
	 		UI_Scene_CheckButton qPopup = SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_CHECKBUTTON) as UI_Scene_CheckButton;
			qPopup.titleNum = 2515;
			qPopup.SetPopupMsgFromNum(3013);
			qPopup.OnOK = delegate(){ sfMgr.DestroyMovie(qPopup); };
		}
	}
}
