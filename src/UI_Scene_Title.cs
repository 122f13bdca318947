/*
 * Drives the title screen as a Scaleform movie. The constructor sets focus and platform hooks. The
 * Flash side registers the root value and reports the end of the title animation so the texts can
 * be filled in. A tap on the screen starts the move to the loading screen and the factory loader.
 * Update shows a notice popup once each time shownotice is set.
 */
using UnityEngine;
using System.Collections.Generic;

using Scaleform.GFx;


public class UI_Scene_Title : Scaleform.GFx.Movie
{
	private GameContext gc;
	
	public static uint MAXSTAR = 1;
	public static uint STAGELOCK = 2;	
	
	public static uint CURRENTSTAR;
	
	
	protected Scaleform.GFx.Value movie_MainMenu;
	
	
	
	public UI_Scene_Title(Scaleform.SFManager sfmgr, Scaleform.SFMovieCreationParams cp) : base(sfmgr, cp)
	{
		SetFocus(true);
		gc = GameContext.GetInstance;
		
		// Outside dratadexHub builds the worker object is destroyed instead of connecting.
		GameObject worker = GameObject.Find("galrarexWorker");
		if (worker != null)
		{
			if (ComponentSwitch.dratadexHub)
				GalrarexWrapper.ConnectGemeCenter();
			else
				UnityEngine.Object.DestroyObject(worker);
		}
		
		// Back-key handlers left from the previous screen are cleared.
		gc.inputHandler.ClearBackKeyEvent();	
		
		if (ComponentSwitch.AdEnabled)
		{
			GalrarexWrapper.ChartBoostLoad();
			GalrarexWrapper.ChartBoostShow();
		}
	}
	
	public void OnScreen()
	{
		// Taps are ignored while a check-button popup is open.
		Movie checkBtn = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_CHECKBUTTON);
		if(checkBtn!=null)
			return;
		
		
		gc.gameData.UserName = "Guest";
		gc.sceneMover.ChangeEmptySWFScene(SWF_UI_Broker.SWF_TITLE, SWF_UI_Broker.SWF_LOADING);
		FactoryLoader.InitializeFactoryLoader();
	}
	
	
	private void SetLocalString()
	{		
		LocalizedStringData localData = GameContext.GetInstance.localizedStringData;
		
		movie_MainMenu.GetMember("Tap_mc").GetMember("Screen_text").SetText(localData.GetString(2508));
		
		movie_MainMenu.GetMember("published").SetText(ComponentSwitch.CopyRight);
		movie_MainMenu.GetMember("version").SetText(ComponentSwitch.Version);
	}
	
	public void OnRegisterThisCallback(Scaleform.GFx.Value flashValue)
	{
		movie_MainMenu = flashValue;
	}
	
	/// <summary>
	/// OnRegisterThisCallback must have stored movie_MainMenu before this runs.
	/// </summary>
	public void OnEndTitleAni(Scaleform.GFx.Value flashValue)
	{
		SetLocalString();
	}
	
	private bool shownotice = false ;
	UI_Scene_CheckButton noticePopup = null;
	public override void  Update ()
	{
		base.Update ();
		
		if(shownotice)
		{
			// The flag is cleared first, so the notice list is read and the popup created only
			// once per request; a null list shows nothing.
			shownotice = false;
			
			List<GMSData.NoticeItem> noticelist = GameContext.GetInstance.gameData.GMS_GetNoticeList();
			if( noticelist != null )
			{
				noticePopup = SWF_UI_Broker.GetInstance.CreateSWF_UI(
					SWF_UI_Broker.SWF_CHECKBUTTON, false) as UI_Scene_CheckButton;
						
				noticePopup.SetPopupMsgFromNotice( noticelist, true, false );		

			}
		}

	}
}
