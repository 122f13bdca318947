/*
 * Runs the special upgrade screen, a four-tab card interface (shop, equip, compound, sell) drawn
 * by a Scaleform movie and driven by Flash callbacks into the public methods here. The constructor
 * instantiates three viewer prefabs. OnRegisterspecial_upgrade, blank_mcCallback and
 * crystalprice_tCallback then register Flash clips in valueDictionary and create the card plates,
 * and later handlers depend on those entries. Each tab handler saves pending changes, resets the
 * other plates, refills its own plate from CardSystemManager and moves the shared scroll bar. The
 * shared flag enableMenuChange locks tab switching and the back key while a popup, purchase or
 * compound is in progress. DestroySpecialUpgrade tears everything down when leaving through
 * btnarrow_clicked.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using Scaleform;
using Scaleform.GFx;

/// <summary>
/// Derives from Movie, so valueDictionary and sfMgr come from the base type; every clip lookup
/// below goes through valueDictionary with the string keys declared here.
/// </summary>
public class UI_Scene_SpecialUpgrade : Movie
{
	/// <summary>
	/// Keys into valueDictionary. Each is added once by a registration callback, and because
	/// Dictionary.Add throws on a duplicate key, those callbacks must not run twice on one
	/// instance.
	/// </summary>
	public const string ROOT = "root";
	public const string CUR_CRYSTAL_POINT = "currentCrystalPoint";
	public const string POPUP_CRYSTAL_POINT = "popupCrystalPoint";
	
	public const string EMPTY_SHOPBASECLIP = "EmptyBase";
	public const string EMPTY_BUY_BASECLIP = "EmptyBuyBase";
	public const string EMPTY_FRONT_BASECLIP = "EmptyFrontBase";
	public const string EMPTY_INVEN_BASE_EQUIPCLIP = "EmptyInvenEquipBase";
	public const string EMPTY_INVEN_BASE_COMPCLIP = "EmptyInvenCompBase";
	public const string EMPTY_INVEN_BASE_SELLCLIP = "EmptyInvenSellBase";
	public const string COMPOUNDVIEW = "CompoundView";
	public const string GET_SELL_BTNCLIP = "Get_Sell_Btn";
	public const string SIDEMENU_CLIP = "SideMenu_Btn";
	public const string SLOTPOINT1_CLIP = "SlotPoint1";
	public const string SLOTPOINT2_CLIP = "SlotPoint2";
	public const string SLOTPOINT3_CLIP = "SlotPoint3";
	public const string SLOTPOINT4_CLIP = "SlotPoint4";
	public const string SLOTPOINT5_CLIP = "SlotPoint5";
	public const string SLOTPOINT6_CLIP = "SlotPoint6";
	public const string SLOTPOINT7_CLIP = "SlotPoint7";
	public const string SLOTPOINT8_CLIP = "SlotPoint8";
	public const string SLOTPOINT9_CLIP = "SlotPoint9";
	public const string COMPSLOTMAIN_CLIP = "main_card_point";
	public const string COMPSLOTSUB_CLIP = "sub_card_point";
	public const string EMPTY_BUYRESULT_BASECLIP = "EmptyBuyResultBase";
	public const string EMPTY_COMPRESULT_BASECLIP = "EmptyCompResultBase";
	public const string INFOMATION_TXT_CLIP = "InfomationTxt";
	public const string BACK_BUTTON = "BACK";
	public const string CRYSTALSHOP_BUTTON = "CrystalShopBtn";
	public const string SCROLL_BAR = "ScrollBar";
	public const string ACHIVEMSG = "AchiveMsg";
	
	/// <summary>
	/// String IDs passed to localizedStringData.GetString. CARDSHOP through CARDSELL also label the
	/// side menu buttons and are passed as the first argument to SetTutorialContents.
	/// </summary>
	public const int SHOPINFOTXT = 1024;
	public const int CARDSHOP = 1001;
	public const int CARDEQUIP = 1002;
	public const int CARDCOMP = 1003;
	public const int CARDSELL = 1004;
	public const int DECISIONMSG = 1014;
	private const int LACKINVEN = 1034;
	private const int HAVENOTCARDTOCOMP = 1028;
	private const int INFOTXTTOCOMP = 1015;
	
	/// <summary>
	/// Records which tab is showing. Each tab handler skips its rebuild when this already matches,
	/// so clicking the active tab only replays the sound and tutorial.
	/// </summary>
	private enum MENU_STATE { SHOP = 0, EQUIP = 1, COMP = 2, SELL = 3 }
	/// <summary>
	/// Frame numbers passed to GotoAndStop on the side menu button clips.
	/// </summary>
	private enum MENU_BTN_STATE { NonClick = 1, Clicked = 3 }
	
	/// <summary>
	/// Countdown state for SetAutoDeleteTextInfo: after deleteTime seconds, Update restores the
	/// string textNumToReturn. A deleteTime of 0 means no countdown is running.
	/// </summary>
	private int textNumToReturn;
	private float deleteTime;
	
	/// <summary>
	/// Set when a package card is tapped and read again by popget_cardFactory once the purchase
	/// popup is confirmed.
	/// </summary>
	private int selectedPackageID;
	/// <summary>
	/// True from btn_cardcompound_clicked until card_successANICallback, and the slot X buttons are
	/// ignored in that window.
	/// </summary>
	private bool cardCompounding;
	
	private Clip_ShopCardBasePlate cardShopBase = null;
	private Clip_BuyCardBasePlate buyCardBase = null;
	private Clip_InvenCardBasePlate invenCard_EquipBase = null;
	private Clip_InvenCardBasePlate invenCard_CompBase = null;
	private Clip_InvenCardBasePlate invenCard_SellBase = null;
	private CardCompViewer cardCompViewer = null;
	private CardEquipSlotViewer cardEquipSlotViewer = null;
	private CardResultViewer cardResultViewer = null;
	
	private EquipDecisionView equipDecisionView = null;
	private SU_TutorialView tutorialView = null;
	private SU_ScrollBar scrollBar = null;
	
	/// <summary>
	/// The side menu button clip currently drawn in its Clicked frame; SetButtonClickState swaps it
	/// through its ref parameter.
	/// </summary>
	private Value currentMenuClip;
	
	//DB처리시 필요한 플래그
	private bool isInvenModified = false;
	
	/// <summary>
	/// Starts at SHOP because OnRegisterspecial_upgrade highlights the shop button and shows the
	/// shop base.
	/// </summary>
	private MENU_STATE curMenuState = MENU_STATE.SHOP;
	
	/// <summary>
	/// Set by btnsell2_clicked and consumed by the next Update, which creates the check-button
	/// popup and passes it to PopupInit.
	/// </summary>
	private bool showPopup;
	/// <summary>
	/// Holds an inventory card ID for EQUIP_BASE_VIEW taps or a slot index for EQUIP_SLOT_VIEW
	/// taps; equipInforBTN_clicked passes it on according to the decision view state.
	/// </summary>
	private uint selectEquipCardIdx;
	private float elapseTime;
	
	/// <summary>
	/// Update invokes PopupInit, so it must be assigned before showPopup is set. btnsell2_clicked
	/// sets both together.
	/// </summary>
	private DelePopupInit PopupInit;
	private DelePopupInit PopupInitLoginCheck;
	private DelePopupInit PopupInitGotoShop;
	private DelePopupInit PopupCardSellQ;
	
	/// <summary>
	/// Shared lock checked by the four tab handlers, btnsell2_clicked, btnarrow_clicked and
	/// sell-card taps. Each path that clears it has a matching path that sets it back to true.
	/// </summary>
	private bool enableMenuChange = true;
	
	/// <summary>
	/// Builds the result, equip-slot and compound viewers before any Flash callback arrives, so
	/// blank_mcCallback can hand them to the card plates.
	/// </summary>
	public UI_Scene_SpecialUpgrade(SFManager sfmgr, SFMovieCreationParams cp) : base(sfmgr, cp)
	{
		// Initial capacity of 32 covers the keys registered by the three Flash callbacks.
		valueDictionary = new Dictionary<string, Value>(32);
		
		//Result 뷰어 초기화
		GameObject tmpRes = (UnityEngine.Object.Instantiate(Resources.Load("CardResultViewer")) as GameObject);
		cardResultViewer = tmpRes.GetComponent<CardResultViewer>();
		
		//카드 장착/해제 뷰어 초기화
		tmpRes = (UnityEngine.Object.Instantiate(Resources.Load("CardEquipSlotViewer")) as GameObject);
		cardEquipSlotViewer = tmpRes.GetComponent<CardEquipSlotViewer>();
		
		//카드 합성 뷰어 초기화
		tmpRes = (UnityEngine.Object.Instantiate(Resources.Load("CardCompoundViewer")) as GameObject);
		cardCompViewer = tmpRes.GetComponent<CardCompViewer>();
		// The compound viewer shares the single result viewer, which is also used by buyCardBase,
		// so buy and compound results are shown through the same object.
		cardCompViewer.resultViewer = cardResultViewer;
		
		// The device back key runs the same path as the on-screen back arrow, including the
		// enableMenuChange check.
		GameContext.GetInstance.inputHandler.SetDelegateToBackKey(btnarrow_clicked);
		
		if(ComponentSwitch.AdEnabled)
		{			
			GalrarexWrapper.MopubCreateAd();
			GalrarexWrapper.MopubShowAd();
		}
		
		// The scene background is hidden while this screen is up and reactivated in
		// btnarrow_clicked.
		if(GameContext.GetInstance.sceneMover.backGround != null)
		{
			GameContext.GetInstance.sceneMover.backGround.SetActiveRecursively(false);
		}
		
		// Binds the popup initializer methods to delegate fields; only PopupInit is invoked, from
		// Update.
		PopupInitLoginCheck = PopupInit_LoginCheck;
		PopupInitGotoShop = PopupInit_GotoShop;
		PopupCardSellQ = PopupInit_CardSellQ;
	}
	
	/// <summary>
	/// Static, so it is shared by every instance. While true, package taps, compound tab taps and
	/// equip or sell card taps are ignored; PopupInit_LoginCheck sets it and both of its popup
	/// buttons clear it.
	/// </summary>
	public static bool dratadexLoginCheck = false;
	
	/// <summary>
	/// Opens the card shop on the user's pocket; DestroySpecialUpgrade closes it again with
	/// CloseShop.
	/// </summary>
	public void InitStore() {
		UserPocket userPocket =  GameContext.GetInstance.gameData.GetPocket;
		CardSystemManager.GetInstance.StartShop(userPocket);
	}
	
	/// <summary>
	/// Flash registration entry point. Registers the root and its child clips, localizes the
	/// labels, shows the shop tab and creates the tutorial, scroll bar and equip decision view.
	/// </summary>
	public void OnRegisterspecial_upgrade(Value flashValue)
	{
		// A crystal shop movie that is still open is destroyed before this screen initializes.
		Movie shopScene = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_CRYSTAL_SHOP);
		if(shopScene != null)
		{ (shopScene as UI_Scene_CrystalShop).DestroyCrystalShop(); }
		
		InitStore();
		
		valueDictionary.Add(ROOT, flashValue);
		valueDictionary.Add(CUR_CRYSTAL_POINT, flashValue.GetMember("totoalcrystal").GetMember("totoalcrystal_t"));
		valueDictionary.Add(GET_SELL_BTNCLIP, flashValue.GetMember("get_sell"));
		valueDictionary.Add(EMPTY_INVEN_BASE_EQUIPCLIP, flashValue.GetMember("card_equip1").GetMember("backgruond_mc").GetMember("emptypoint_invenbase"));
		valueDictionary.Add(EMPTY_INVEN_BASE_COMPCLIP, flashValue.GetMember("card_factory1").GetMember("backgruond_mc").GetMember("emptypoint_invenbase"));
		valueDictionary.Add(EMPTY_INVEN_BASE_SELLCLIP, flashValue.GetMember("card_sell1").GetMember("backgruond_mc").GetMember("emptypoint_invenbase"));
		valueDictionary.Add(EMPTY_BUYRESULT_BASECLIP, flashValue.GetMember("card_shop1").GetMember("backgruond_mc").GetMember("emptyfrontcardbase"));
		valueDictionary.Add(EMPTY_COMPRESULT_BASECLIP, flashValue.GetMember("card_factory1").GetMember("backgruond_mc").GetMember("emptyfrontcardbase"));
		valueDictionary.Add(COMPOUNDVIEW, flashValue.GetMember("card_factory1").GetMember("compoundView"));
		// Relies on COMPOUNDVIEW having been added on the previous line, so the order of these Add
		// calls matters.
		valueDictionary.Add(COMPSLOTMAIN_CLIP, valueDictionary[COMPOUNDVIEW].GetMember("main_tap").GetMember(COMPSLOTMAIN_CLIP));
		valueDictionary.Add(COMPSLOTSUB_CLIP, valueDictionary[COMPOUNDVIEW].GetMember("sub_tap").GetMember(COMPSLOTSUB_CLIP));
		valueDictionary.Add(SCROLL_BAR, flashValue.GetMember("slider"));
		
		Value cardLayout = flashValue.GetMember("Card_Layout");
		valueDictionary.Add(BACK_BUTTON, cardLayout.GetMember(BACK_BUTTON));
		valueDictionary.Add(SIDEMENU_CLIP, cardLayout.GetMember("sidemenu"));
		// SetMenuText reads ROOT, SIDEMENU_CLIP and GET_SELL_BTNCLIP, which must all be registered
		// before this call.
		this.SetMenuText();
		valueDictionary.Add(ACHIVEMSG, cardLayout.GetMember("Achievement_Msg"));
		valueDictionary.Add(INFOMATION_TXT_CLIP, flashValue.GetMember("getinformation_txt"));
		valueDictionary[INFOMATION_TXT_CLIP].SetText(GameContext.GetInstance.localizedStringData.GetString(SHOPINFOTXT));
		
		// The shop button starts highlighted, matching the initial curMenuState of SHOP.
		currentMenuClip = valueDictionary[SIDEMENU_CLIP].GetMember("btn_shop");
		currentMenuClip.GotoAndStop((int)UI_Scene_SpecialUpgrade.MENU_BTN_STATE.Clicked);
		valueDictionary[GET_SELL_BTNCLIP].visible = false;
		
		tutorialView = new SU_TutorialView(this);
		tutorialView.swfTutorialInit();
		
		// The shop tutorial opens automatically only when I_Saw_Tutorial returns false; the tab
		// handlers call SetTutorialContents without this check.
		if(tutorialView.I_Saw_Tutorial() == false)
		{ tutorialView.SetTutorialContents(CARDSHOP, 1752); }
		
		// The scroll bar must exist before blank_mcCallback runs, because that callback attaches
		// it to the shop plate.
		scrollBar = new SU_ScrollBar(this);
		
		InitCrystalPoint();
		SetMenuToBase(EMPTY_SHOPBASECLIP);
		equipDecisionView = new EquipDecisionView(this);
		cardResultViewer.VisibleDecisionButton(false);
		
		// CRYSTALSHOP_BUTTON is registered here, and SetVisible_MainThreeBtns needs it, so that
		// method can only run after this line.
		valueDictionary.Add(CRYSTALSHOP_BUTTON, flashValue.GetMember("btn_crystal"));
		valueDictionary[SIDEMENU_CLIP].GetMember("crysalMenu").visible = false;
		valueDictionary[CRYSTALSHOP_BUTTON].visible = false;
		
		flashValue.GetMember("card_equip1").CallAS3("ActiveEquipSlotForLG");
		
		if(ComponentSwitch.dratadexHub)
		{
			GalrarexWrapper.TapjoyGetPoints();
		}
	}
	
	/// <summary>
	/// Second Flash callback: stores the shop and buy base clips and instantiates the five card
	/// plates. It reads ROOT and attaches the scroll bar, so it depends on
	/// OnRegisterspecial_upgrade having run first.
	/// </summary>
	public void blank_mcCallback(Value emptyBase, Value buyEmptyBase)
	{
		valueDictionary.Add(EMPTY_SHOPBASECLIP, emptyBase);
		GameObject tmp = (UnityEngine.Object.Instantiate(Resources.Load("CardClip_ShopBasePlate")) as GameObject);
		cardShopBase = tmp.GetComponent<Clip_ShopCardBasePlate>();
		cardShopBase.Init();
		
		valueDictionary.Add(EMPTY_BUY_BASECLIP, buyEmptyBase);
		tmp = (UnityEngine.Object.Instantiate(Resources.Load("CardClip_BuyBasePlate")) as GameObject);
		buyCardBase = tmp.GetComponent<Clip_BuyCardBasePlate>();
		buyCardBase.resultViewer = cardResultViewer;

		// CardUI set
		tmp = (UnityEngine.Object.Instantiate(Resources.Load("CardClip_InvenBaseEquipPlate")) as GameObject);
		invenCard_EquipBase = tmp.GetComponent<Clip_InvenCardBasePlate>();
		// Only the equip plate receives the card_equip1 clip that holds the slot points.
		invenCard_EquipBase.SetSlotPointClip(valueDictionary[ROOT].GetMember("card_equip1"));
		
		tmp = (UnityEngine.Object.Instantiate(Resources.Load("CardClip_InvenBaseCompPlate")) as GameObject);
		invenCard_CompBase = tmp.GetComponent<Clip_InvenCardBasePlate>();
		// The compound viewer works on the same inventory plate that the compound tab fills.
		cardCompViewer.invenCardBasePlate = invenCard_CompBase;
		
		tmp = (UnityEngine.Object.Instantiate(Resources.Load("CardClip_InvenBaseSellPlate")) as GameObject);
		invenCard_SellBase = tmp.GetComponent<Clip_InvenCardBasePlate>();
		
		SetScrollBarToBase(cardShopBase);
	}
	
	/// <summary>
	/// Moves the highlight from currentBtn to onBtn. Because currentBtn is passed by ref, the
	/// caller's currentMenuClip ends up pointing at the new button.
	/// </summary>
	private void SetButtonClickState(ref Value currentBtn, ref Value onBtn)
	{
		currentBtn.GotoAndStop((int)UI_Scene_SpecialUpgrade.MENU_BTN_STATE.NonClick);
		onBtn.GotoAndStop((int)UI_Scene_SpecialUpgrade.MENU_BTN_STATE.Clicked);
		currentBtn = onBtn;
	}
	
	/// <summary>
	/// Shows or hides the back button and side menu together; the crystal shop button is set hidden
	/// whatever the argument is.
	/// </summary>
	private void SetVisible_MainThreeBtns(bool visible)
	{
		valueDictionary[BACK_BUTTON].visible = visible;
		valueDictionary[SIDEMENU_CLIP].visible = visible;
		valueDictionary[CRYSTALSHOP_BUTTON].visible = false;
	}
	
	/// <summary>
	/// Shop tab. If another tab was active, it saves pending inventory changes, clears the
	/// inventory plates and the equip slot view, then restores the shop text, plate, scroll bar and
	/// side menu layout.
	/// </summary>
	public void btnshop_Clicked()
	{
		if(enableMenuChange == false) 
		{ return; }

		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
		tutorialView.SetTutorialContents(CARDSHOP, 1752);
		
		Value targetBtnClip = valueDictionary[SIDEMENU_CLIP].GetMember("btn_shop");
		
		if(curMenuState != MENU_STATE.SHOP)
		{
			CardSave();
			SetButtonClickState(ref currentMenuClip, ref targetBtnClip);
			
			invenCard_EquipBase.ClearClipCard();
			invenCard_EquipBase.ClearSlotViewCards();
			invenCard_CompBase.ClearClipCard();
			invenCard_SellBase.ClearClipCard();
			
			valueDictionary[INFOMATION_TXT_CLIP].visible = true;
			valueDictionary[INFOMATION_TXT_CLIP].SetText(
				GameContext.GetInstance.localizedStringData.GetString(SHOPINFOTXT));
			
			SetScrollBarToBase(cardShopBase);
			valueDictionary[SCROLL_BAR].visible = true;
			
			SetMenuToBase(EMPTY_SHOPBASECLIP);
			
			curMenuState = MENU_STATE.SHOP;
		}
	}
	
	/// <summary>
	/// Opens the purchase popup for a package. Taps are rejected while the shop clip is hidden,
	/// while the plate is being dragged or is locked, during the login check, or near the bottom
	/// edge.
	/// </summary>
	public void btn_PackageCard_clicked(uint cardID)
	{
		if(valueDictionary[ROOT].GetMember("card_shop1").visible == false) 
		{ return; }

		// Treats the tap as a drag when the plate moved more than one hundredth of the screen
		// width; on a 1280-pixel-wide screen that is 12 pixels.
		if(cardShopBase.deltaPosX > Screen.width/100)
		{ return; }
		
		if(cardShopBase.dragable == false || dratadexLoginCheck)
		{ return; }
		
		// Unity touch positions start at the bottom-left, so touches less than 90 pixels above the
		// bottom edge are ignored.
		if(Input.touchCount > 0)
		{
			if(Input.touches[0].position.y < 90)
			{ return; }
		}
		
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
		
		selectedPackageID = (int)cardID;
		CardGoods cGs = cardShopBase.GetCardGoodsInfo((int)cardID);

		// The plate and tab switching stay locked until popget_cardFactory or canel_cardFactory
		// unlocks them.
		cardShopBase.dragable = false;

		// Uses POPUP_CRYSTAL_POINT, which exists only after crystalprice_tCallback has run.
		valueDictionary[POPUP_CRYSTAL_POINT].SetText(cGs.price.ToString());
		
		enableMenuChange = false;
		
		valueDictionary[ROOT].GetMember("card_shop1").GetMember("popup_factory").visible = true;
		
		// Builds a level range line such as "LV 3 ~ 5" followed by two localized strings; see
		// MakePopupInfoString.
		string popupInfo = MakePopupInfoString(cGs.minLV, cGs.maxLV);
		valueDictionary[ROOT].GetMember("card_shop1").GetMember("popup_factory").GetMember("PoPup_msg").SetText(popupInfo);
	}
	
	/// <summary>
	/// A face-down bought card was tapped. The buy plate brings it forward, the decision message is
	/// shown and the scroll bar is hidden until the card is kept or sold.
	/// </summary>
	public void OnClicked_BackfaceCard(uint cardIdx)
	{
		if(valueDictionary[ROOT].GetMember("card_shop1").visible == false) 
		{ return; }

		//선택된 카드 클립을 화면 가운데에 출력하도록 요청.
		buyCardBase.SelectBackfaceCard(cardIdx);
		valueDictionary[INFOMATION_TXT_CLIP].SetText(
			GameContext.GetInstance.localizedStringData.GetString(DECISIONMSG));
		valueDictionary[SCROLL_BAR].visible = false;
		
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.eCARD_SOUND.Tap_001, true);
	}
	
	/// <summary>
	/// Keep button on the result view. The branch depends on whether the result viewer is showing a
	/// bought card or a compound result, and both branches leave the result to ClickedGetButton.
	/// </summary>
	public void OnCardGetClicked()
	{
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
		Clip_FrontfaceCard.CARDBASESTATE cardBaseState = cardResultViewer.cardBaseState;
		if(cardBaseState == Clip_FrontfaceCard.CARDBASESTATE.CARD_BUYRESULT_VIEW)
		{
			// A false return is handled as a full inventory: the LACKINVEN text shows for 2.5
			// seconds and then DECISIONMSG comes back.
			if(true == cardResultViewer.ClickedGetButton())
			{
				// A return of 0 restores the shop text and the main buttons. Any other value shows
				// string 1013, the same text shown while bought cards are on display, and the
				// buttons stay hidden.
				if(buyCardBase.DeleteSelectedCard() == 0)
				{
					CardSystemManager.GetInstance.SortInventory(CardSortOption.SORT_LEVEL_DESCEND);
					valueDictionary[INFOMATION_TXT_CLIP].SetText(
					GameContext.GetInstance.localizedStringData.GetString(SHOPINFOTXT));
					SetVisible_MainThreeBtns(true);
				}
				else
				{
					valueDictionary[INFOMATION_TXT_CLIP].SetText(
					GameContext.GetInstance.localizedStringData.GetString(1013));
				}
				SetScrollBarToBase(buyCardBase);
				valueDictionary[SCROLL_BAR].visible = true;
				buyCardBase.DisplayPrevBaseClip();
				
				// Tab switching unlocks only if the shop base clip is visible again at this point;
				// otherwise the buy view is still active and the lock stays.
				if(valueDictionary[EMPTY_SHOPBASECLIP].visible)
				{ enableMenuChange = true; }

				cardShopBase.dragable = true;
				
				isInvenModified = true;
				
				// Sorts again before the save so the stored inventory is in level-descending
				// order.
				CardSystemManager.GetInstance.SortInventory(CardSortOption.SORT_LEVEL_DESCEND);
				
				CardSave();
			}
			else
			{
				SetAutoDeleteTextInfo(DECISIONMSG, LACKINVEN, 2.5f);
			}
		}
		else if(cardBaseState == Clip_FrontfaceCard.CARDBASESTATE.CARD_COMPRESULT_VIEW)
		{
			// Compound result kept: the compound plate is rebuilt from the inventory, the compound
			// base view returns and the tabs unlock.
			if(true == cardResultViewer.ClickedGetButton())
			{
				invenCard_CompBase.ClearClipCard();
				CardBase[] allInvenCards = CardSystemManager.GetInstance.GetCardsFromInventory();
				if(allInvenCards.Length > 0)
				{
					invenCard_CompBase.SetInvenCards(allInvenCards, Clip_FrontfaceCard.CARDBASESTATE.COMP_BASE_VIEW);
				}
				
				cardCompViewer.DisplayPrevBaseClip();
				valueDictionary[INFOMATION_TXT_CLIP].SetText(
					GameContext.GetInstance.localizedStringData.GetString(INFOTXTTOCOMP));

				enableMenuChange = true;

				SetVisible_MainThreeBtns(true);
				cardShopBase.dragable = true;
				
				isInvenModified = true;
				
				CardSystemManager.GetInstance.SortInventory(CardSortOption.SORT_LEVEL_DESCEND);
				
				CardSave();
			}
			else
			{
				SetAutoDeleteTextInfo(DECISIONMSG, LACKINVEN, 2.5f);
			}
		}
	}
	
	/// <summary>
	/// Sell button on the result view. It mirrors OnCardGetClicked without the ClickedGetButton
	/// gate, then sells through the result viewer and refreshes the crystal count.
	/// </summary>
	public void OnCardSellClicked()
	{
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
		Clip_FrontfaceCard.CARDBASESTATE cardBaseState = 
			cardResultViewer.cardBaseState;
		if(cardBaseState == Clip_FrontfaceCard.CARDBASESTATE.CARD_BUYRESULT_VIEW)
		{
			if(buyCardBase.DeleteSelectedCard() == 0)
			{
				SetVisible_MainThreeBtns(true);
			}
			
			SetScrollBarToBase(buyCardBase);
			valueDictionary[SCROLL_BAR].visible = true;
			buyCardBase.DisplayPrevBaseClip();
			
			if(valueDictionary[EMPTY_SHOPBASECLIP].visible)
			{ enableMenuChange = true; }
			
			CardSystemManager.GetInstance.SortInventory(CardSortOption.SORT_LEVEL_DESCEND);
		}
		else if(cardBaseState == Clip_FrontfaceCard.CARDBASESTATE.CARD_COMPRESULT_VIEW)
		{
			invenCard_CompBase.ClearClipCard();
			CardBase[] allInvenCards = CardSystemManager.GetInstance.GetCardsFromInventory();
			if(allInvenCards.Length > 0)
			{
				invenCard_CompBase.SetInvenCards(allInvenCards, Clip_FrontfaceCard.CARDBASESTATE.COMP_BASE_VIEW);
			}
			
			cardCompViewer.DisplayPrevBaseClip();
			valueDictionary[INFOMATION_TXT_CLIP].SetText(
				GameContext.GetInstance.localizedStringData.GetString(INFOTXTTOCOMP));
			SetVisible_MainThreeBtns(true);

			enableMenuChange = true;
			CardSystemManager.GetInstance.SortInventory(CardSortOption.SORT_LEVEL_DESCEND);
		}
		
		cardShopBase.dragable = true;
		
		// Runs for both result types after the views are restored. isInvenModified makes the next
		// CardSave, on a tab change or on exit, write the change.
		cardResultViewer.ClickedSellButton();
		isInvenModified = true;
		
		ModifyCurrentCrystal();
	}
	
	/// <summary>
	/// Confirm button of the purchase popup. It checks the inventory size, logs the purchase,
	/// deducts the price with a crystal transaction and, on success, creates the package's cards
	/// and switches to the buy view.
	/// </summary>
	public void popget_cardFactory()
	{
		CardGoods cGs = cardShopBase.GetCardGoodsInfo(selectedPackageID);
		
		GameContext context = GameContext.GetInstance;
		// When the inventory count equals MAX_INVENTORYSLOT, no crystals are spent; the LACKINVEN
		// text shows for 2.5 seconds and the shop is unlocked again.
		if(CardSystemManager.GetInstance.GetCardCntInInventory() == CardConsts.MAX_INVENTORYSLOT)
		{
			SetAutoDeleteTextInfo(SHOPINFOTXT, LACKINVEN, 2.5f);

			enableMenuChange = true;
			cardShopBase.dragable = true;
			return;
		}
		else
		{
			// The log record is added before CrystalTransaction, so it is written even when the
			// transaction then fails.
			context.gameData.GMS_AddData(
				(int)eGMS_SUB_CMD.GSC_CARD_GETINFO, 
				20001, context.gameData.GetUserCrystal, - cGs.price);
		}
		
		// A negative amount is passed to deduct the price; a false return leads to the else branch
		// below.
		if(GameContext.GetInstance.gameData.CrystalTransaction(TRANSACTION_TYPE.CARD_SYSTEM_PURCHASE, -cGs.price))
		{
			int curCrystal = GameContext.GetInstance.gameData.GetUserCrystal;
			valueDictionary[CUR_CRYSTAL_POINT].SetText(curCrystal.ToString());

			valueDictionary[EMPTY_SHOPBASECLIP].visible = false;
			valueDictionary[BACK_BUTTON].visible = false;
			valueDictionary[EMPTY_BUY_BASECLIP].visible = true;
			
			// Creates cntPerPackage cards with levels between minLV and maxLV of the selected
			// package.
			CardBase[] boughtCards = 
				CardSystemManager.GetInstance.CreateRandomLVCard(cGs.cntPerPackage, cGs.minLV, cGs.maxLV);
			// If CreateRandomLVCard returns null, crystals have already been spent and the shop
			// base is already hidden, but no buy view is filled.
			if(boughtCards != null)
			{
				if(boughtCards[0] != null)
				{
					FlurryManager.GetInstance.LogEvent(FlurryManager.FLURRY_EVENT_TYPE.ON_PURCHASE_CARD, 
					                                   "OBTAINED_CARD1", boughtCards[0].GetCardLogInfo());
				}
				foreach(CardBase bC in boughtCards)
				{
					context.gameData.GMS_AddData((int)eGMS_SUB_CMD.GSC_CARD_GETINFO, bC.GetCardGMSUniqueID(), 
					                           CardSystemManager.GetInstance.GetNumberofMatchedCardType(bC.GetCardGMSUniqueID()), 1);
				}
				buyCardBase.SetBoughtCard(boughtCards);
				
				SetScrollBarToBase(buyCardBase);
				
				valueDictionary[INFOMATION_TXT_CLIP].SetText(
					GameContext.GetInstance.localizedStringData.GetString(1013));
				
				GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.eCARD_SOUND.Shop_001, true);
				
				// The back button and side menu stay hidden, and enableMenuChange stays false
				// until the bought cards are kept or sold.
				SetVisible_MainThreeBtns(false);
			}
		}
		else
		{
			// Failed transaction: string 1026 shows for 2.5 seconds, then the shop info text
			// returns, and the plate and tabs unlock.
			SetAutoDeleteTextInfo(SHOPINFOTXT, 1026, 2.5f);
			
			enableMenuChange = true;
			cardShopBase.dragable = true;
		}
		
		
	}

	/// <summary>
	/// Cancel button of the purchase popup; it undoes the locks set in btn_PackageCard_clicked.
	/// </summary>
	public void canel_cardFactory()
	{
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.CANCEL, true);
		enableMenuChange = true;
		cardShopBase.dragable = true;
	}
	
	/// <summary>
	/// Registers the popup price text clip; btn_PackageCard_clicked depends on this key.
	/// </summary>
	public void crystalprice_tCallback(Value flashValue) {
		valueDictionary.Add(POPUP_CRYSTAL_POINT, flashValue);
	}
	
//-----------------------장착-------------------------

	public void btnequip_clicked() 
	{
		// Equip tab. On switching, it sorts and saves, clears the other plates, fills the equip
		// plate with every inventory card and the slot viewer with the equipped cards, then moves
		// the scroll bar.
		if(enableMenuChange == false) 
		{ return; }

		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
		tutorialView.SetTutorialContents(CARDEQUIP, 1753);
		
		Value targetBtnClip = valueDictionary[SIDEMENU_CLIP].GetMember("btn_equip");
		
		if(curMenuState != MENU_STATE.EQUIP)
		{
			CardSystemManager.GetInstance.SortInventory(CardSortOption.SORT_LEVEL_DESCEND);
			CardSave();
			invenCard_SellBase.ClearClipCard();
			invenCard_CompBase.ClearClipCard();
			SetButtonClickState(ref currentMenuClip, ref targetBtnClip);
			
			CardBase[] allInvenCards = CardSystemManager.GetInstance.GetCardsFromInventory();
			if(allInvenCards.Length > 0)
			{
				invenCard_EquipBase.SetInvenCards(allInvenCards, Clip_FrontfaceCard.CARDBASESTATE.EQUIP_BASE_VIEW);
			}
			
			// Empty arrays are skipped, so an empty inventory or empty slot list leaves the
			// cleared views as they are.
			CardBase[] cardSlot = CardSystemManager.GetInstance.GetCardSlot(false);
			if(cardSlot.Length > 0)
			{
				cardEquipSlotViewer.SetSlotCards(cardSlot);
			}
			
			SetMenuToBase(EMPTY_INVEN_BASE_EQUIPCLIP);
			
			// The info text is hidden on this tab, and the shop and compound tabs make it visible
			// again.
			valueDictionary[INFOMATION_TXT_CLIP].visible = false;
			
			SetScrollBarToBase(invenCard_EquipBase);
			valueDictionary[SCROLL_BAR].visible = true;
			
			curMenuState = MENU_STATE.EQUIP;
		}
	}
	
//-----------------합성 ----------------------------
	
	public void btnfactory_clicked() 
	{
		// Compound tab. Like the other tabs it sorts, saves and clears, but it keeps the scroll
		// bar hidden until a compound slot tab is opened.
		if(enableMenuChange == false) 
		{ return; }
		
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
		tutorialView.SetTutorialContents(CARDCOMP, 1754);

		Value targetBtnClip = valueDictionary[SIDEMENU_CLIP].GetMember("btn_factory");
		
		if(curMenuState != MENU_STATE.COMP)
		{
			CardSystemManager.GetInstance.SortInventory(CardSortOption.SORT_LEVEL_DESCEND);
			CardSave();
			SetButtonClickState(ref currentMenuClip, ref targetBtnClip);
			invenCard_EquipBase.ClearClipCard();
			invenCard_EquipBase.ClearSlotViewCards();
			invenCard_SellBase.ClearClipCard();
			
			CardBase[] allInvenCards = CardSystemManager.GetInstance.GetCardsFromInventory();
			if(allInvenCards.Length > 0)
			{
				invenCard_CompBase.SetInvenCards(allInvenCards,
					Clip_FrontfaceCard.CARDBASESTATE.COMP_BASE_VIEW);
				// The empty compound placeholder is hidden only when there are inventory cards to
				// show.
				valueDictionary[EMPTY_INVEN_BASE_COMPCLIP].visible = false;
			}
			
			SetMenuToBase(EMPTY_INVEN_BASE_COMPCLIP);
			
			valueDictionary[INFOMATION_TXT_CLIP].visible = true;
			valueDictionary[INFOMATION_TXT_CLIP].SetText(
				GameContext.GetInstance.localizedStringData.GetString(INFOTXTTOCOMP));
			
			valueDictionary[SCROLL_BAR].visible = false;
			
			curMenuState = MENU_STATE.COMP;
		}
		
	}
	
	/// <summary>
	/// Opens the main compound slot for card selection; the sub tab handler below does the same for
	/// the sub slot.
	/// </summary>
	public void maintap_clicked()
	{
		if(dratadexLoginCheck) { return; }
		
		if(!valueDictionary[ROOT].GetMember("card_factory1").visible) 
		{ return; }

		// At least two compound-enabled cards are needed; with only one, HAVENOTCARDTOCOMP shows
		// for 2.5 seconds and then INFOTXTTOCOMP returns.
		if(CardSystemManager.GetInstance.GetCntCompEnableCard() < 2)
		{
			SetAutoDeleteTextInfo(INFOTXTTOCOMP, HAVENOTCARDTOCOMP,2.5f);
			return;
		}
		
		// If the viewer refuses the slot, nothing else changes and the buttons stay as they were.
		if(cardCompViewer.SetSelectCompoundSlot(CardCompViewer.Select_Tab.Main) == false) 
		{ return; }

		SetVisible_MainThreeBtns(false);
		SetScrollBarToBase(invenCard_CompBase);
		invenCard_CompBase.dragable = true;
		valueDictionary[SCROLL_BAR].visible = true;
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
		// Tab switching stays locked until both compound slots are emptied through the X buttons
		// or a compound result is kept or sold.
		enableMenuChange = false;
	}
	
	/// <summary>
	/// Same as maintap_clicked, but it targets the sub compound slot.
	/// </summary>
	public void onSubTap_clicked()
	{
		if(dratadexLoginCheck) { return; }
		
		if(!valueDictionary[ROOT].GetMember("card_factory1").visible) 
		{ return; }

		if(CardSystemManager.GetInstance.GetCntCompEnableCard() < 2)
		{
			SetAutoDeleteTextInfo(INFOTXTTOCOMP, HAVENOTCARDTOCOMP,2.5f);
			return;
		}
		
		if(cardCompViewer.SetSelectCompoundSlot(CardCompViewer.Select_Tab.Sub) == false) 
		{ return; }

		SetVisible_MainThreeBtns(false);
		SetScrollBarToBase(invenCard_CompBase);
		invenCard_CompBase.dragable = true;
		valueDictionary[SCROLL_BAR].visible = true;
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
		enableMenuChange = false;
	}
	
	/// <summary>
	/// Clears the main compound slot; it is ignored while a compound animation is running or when
	/// the compound clip is hidden.
	/// </summary>
	public void mainXBtn_clicked()
	{
		if(this.cardCompounding)
		{ return; }
		
		if(!valueDictionary[ROOT].GetMember("card_factory1").visible) 
		{ return; }

		cardCompViewer.OnTouchCancelButton(CardCompViewer.Select_Tab.Main);
		// Only once both slots are empty are the tabs and main buttons restored.
		if(cardCompViewer.IsCompoundSlotEmpty())
		{
			enableMenuChange = true;
			SetVisible_MainThreeBtns(true);
			valueDictionary[INFOMATION_TXT_CLIP].SetText(
				GameContext.GetInstance.localizedStringData.GetString(INFOTXTTOCOMP));
		}
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.CANCEL, true);
	}
	
	/// <summary>
	/// Same as mainXBtn_clicked, but it clears the sub slot.
	/// </summary>
	public void subXBtn_clicked()
	{
		if(this.cardCompounding)
		{ return; }
		
		if(!valueDictionary[ROOT].GetMember("card_factory1").visible) 
		{ return; }

		cardCompViewer.OnTouchCancelButton(CardCompViewer.Select_Tab.Sub);
		if(cardCompViewer.IsCompoundSlotEmpty())
		{
			enableMenuChange = true;
			SetVisible_MainThreeBtns(true);
			valueDictionary[INFOMATION_TXT_CLIP].SetText(
				GameContext.GetInstance.localizedStringData.GetString(INFOTXTTOCOMP));
		}
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.CANCEL, true);
	}
	
	/// <summary>
	/// Flash calls this when the compound button is pressed; the flag blocks slot cancels until the
	/// animation callback below.
	/// </summary>
	public void btn_cardcompound_clicked()
	{
		cardCompounding = true;
	}
	
	/// <summary>
	/// Compound animation callback: clears the busy flag, starts the compound and keeps tabs locked
	/// until the result is kept or sold.
	/// </summary>
	public void card_successANICallback()
	{
		cardCompounding = false;
		cardCompViewer.CardCompoundStart();
		
		enableMenuChange = false;
		
		CardSystemManager.GetInstance.SortInventory(CardSortOption.SORT_LEVEL_DESCEND);
	}
	
	/// <summary>
	/// Empties both slots and stores the values returned by OnTouchCancelButton in the viewer's
	/// slot ID fields, then hides the compound view and shows the decision message.
	/// </summary>
	public void DeleteSlotCardsCallback()
	{
		cardCompViewer.mainSlotID = cardCompViewer.OnTouchCancelButton(CardCompViewer.Select_Tab.Main);
		cardCompViewer.subSlotID = cardCompViewer.OnTouchCancelButton(CardCompViewer.Select_Tab.Sub);
		valueDictionary[COMPOUNDVIEW].visible = false;
		valueDictionary[INFOMATION_TXT_CLIP].SetText(
					GameContext.GetInstance.localizedStringData.GetString(DECISIONMSG));
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.eCARD_SOUND.Factory_001, true);
	}

	
	/// <summary>
	/// Sell tab. It sorts, saves, clears the other plates, fills the sell plate, turns on the
	/// selected-card crystal display and moves the scroll bar to the sell plate.
	/// </summary>
	public void cardsell_clicked() 
	{
		if(enableMenuChange == false) 
		{ return; }
		
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
		tutorialView.SetTutorialContents(CARDSELL, 1755);

		Value targetBtnClip = valueDictionary[SIDEMENU_CLIP].GetMember("btn_cardsell");
		
		if(curMenuState != MENU_STATE.SELL)
		{
			CardSystemManager.GetInstance.SortInventory(CardSortOption.SORT_LEVEL_DESCEND);
			CardSave();
			SetButtonClickState(ref currentMenuClip, ref targetBtnClip);
			invenCard_EquipBase.ClearClipCard();
			invenCard_EquipBase.ClearSlotViewCards();
			invenCard_CompBase.ClearClipCard();
			
			CardBase[] allInvenCards = CardSystemManager.GetInstance.GetCardsFromInventory();
			if(allInvenCards.Length > 0)
			{
				invenCard_SellBase.SetInvenCards(allInvenCards,
					Clip_FrontfaceCard.CARDBASESTATE.SELL_BASE_VIEW);
			}
			
			invenCard_SellBase.DisplaySelectSellCardCrystal(true);
			
			SetMenuToBase(EMPTY_INVEN_BASE_SELLCLIP);
			
			valueDictionary[INFOMATION_TXT_CLIP].visible = false;
			
			SetScrollBarToBase(invenCard_SellBase);
			valueDictionary[SCROLL_BAR].visible = true;
			
			
			curMenuState = MENU_STATE.SELL;
		}
	}
	
	/// <summary>
	/// Sell button on the sell tab. It locks the tabs and the plate and defers the confirmation
	/// popup to the next Update through showPopup and PopupInit.
	/// </summary>
	public void btnsell2_clicked() {
		if(enableMenuChange == false) {
			return;
		}
		
		enableMenuChange = false;
		invenCard_SellBase.dragable = false;
		showPopup = true;
		
		PopupInit = PopupInit_CardSellQ;
	}
	
//----------------------------

	public void btnarrow_clicked() {
		// Back arrow and device back key. Pending changes are saved unconditionally before the
		// screen is destroyed.
		if(enableMenuChange == false) 
		{ return; }

		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
		
		CardSave(true);
		DestroySpecialUpgrade();
		if(GameContext.GetInstance.sceneMover.backGround != null)
		{
			GameContext.GetInstance.sceneMover.backGround.SetActiveRecursively(true);
		}
		
		// Returns to the first screen that still exists, checking in order the main menu, the
		// stage result and the stage select; if none is found, nothing is shown.
		Movie mainMenu = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_MAINMENU);
		if(mainMenu != null)
		{
			UI_Scene_MainMenu tmp = mainMenu as UI_Scene_MainMenu;
			tmp.ShowMainMenu(true);
			tmp.SetMainMenuBackKeyEvent();
		}
		else
		{
			Movie result = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_STAGERESULT);
			if(result != null)
			{
				UI_Scene_StageResult res = result as UI_Scene_StageResult;
				res.ShowStageResult(true);
			}
			else
			{				
				UI_Scene_StageSelect stage = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_STAGESELECT) as UI_Scene_StageSelect;
				if(stage != null) {
					stage.VisibleStageSelect(true);
				}
			}
		}
	}
	
	public void btncrysal_clicked()
	{
	}
	
	public void btncrysalMenu_clicked() {
		btncrysal_clicked();
	}
	
	/// <summary>
	/// Passed as the login callback in PopupInit_LoginCheck, so the crystal shop scene loads
	/// additively after login.
	/// </summary>
	private void SceneChange_CrystalShop() {
		Application.LoadLevelAdditive("CrystalShop_SF");
	}
	
	/// <summary>
	/// Tap on a face-up card. The raw cardBaseState from Flash is cast to CARDBASESTATE, and any
	/// value not matched below is ignored after the sounds play.
	/// </summary>
	public void btn_FrontCard_clicked(uint cardBaseState, uint cardIdx) {
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
		int screenspaceX = Screen.width / 100;

		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.eCARD_SOUND.Tap_001, true);
		
		switch((Clip_FrontfaceCard.CARDBASESTATE)cardBaseState)
		{
		case Clip_FrontfaceCard.CARDBASESTATE.EQUIP_BASE_VIEW:
			if(invenCard_EquipBase.deltaPosX > screenspaceX)
			{ return; }
			
			if(dratadexLoginCheck)
			{ return; }
			
			selectEquipCardIdx = cardIdx;
			
			enableMenuChange = false;
			invenCard_EquipBase.dragable = false;
			
			CardBase baseCard = CardSystemManager.GetInstance.GetCardFromInventory_ID(cardIdx);
			equipDecisionView.SetEquipCardFrontInfo(baseCard, true);
			equipDecisionView.SetEquipCardEffectInfo(baseCard);
			equipDecisionView.visible = true;
			break;
			
		// A slot card tap does not check drag distance and does not lock tab switching, unlike
		// inventory card taps.
		case Clip_FrontfaceCard.CARDBASESTATE.EQUIP_SLOT_VIEW:
			if(dratadexLoginCheck)
			{ return; }
			
			selectEquipCardIdx = cardIdx;
			invenCard_EquipBase.dragable = false;
			
			CardBase slotCard = CardSystemManager.GetInstance.GetCardFromSlot((int)cardIdx);
			equipDecisionView.SetEquipCardFrontInfo(slotCard, false);
			equipDecisionView.SetEquipCardEffectInfo(slotCard);
			equipDecisionView.visible = true;
			break;
	
		case Clip_FrontfaceCard.CARDBASESTATE.COMP_BASE_VIEW:
			if(invenCard_CompBase.deltaPosX > screenspaceX)
			{ return; }
			
			// A card is moved into a compound slot only if the plate marks it selectable; the
			// compound view then replaces the empty base and scroll bar.
			if(Clip_InvenCardBasePlate.IsCardSelectable(cardIdx) == true)
			{
				invenCard_CompBase.dragable = false;
				
				valueDictionary[EMPTY_INVEN_BASE_COMPCLIP].visible = false;
				valueDictionary[SCROLL_BAR].visible = false;
				valueDictionary[COMPOUNDVIEW].visible = true;
				
				cardCompViewer.CardToCompoundSlot(cardIdx);
			}
			break;
		case Clip_FrontfaceCard.CARDBASESTATE.SELL_BASE_VIEW:
			if(invenCard_SellBase.deltaPosX > screenspaceX)
			{ return; }
			
			if(dratadexLoginCheck)
			{ return; }
			
			// Sell card taps are ignored while the sell confirmation popup holds the menu lock.
			if(enableMenuChange == false)
			{ return; }
			
			invenCard_SellBase.OnClicked_FrontCard(cardBaseState, cardIdx);
			break;
		}
	}
	
	/// <summary>
	/// Confirm button of the equip decision view. In the EQUIP state it equips the stored card and
	/// marks the inventory modified on success; otherwise the slot viewer handles the stored slot
	/// index.
	/// </summary>
	public void equipInforBTN_clicked() {
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
		
		if(equipDecisionView.ds == EquipDecisionView.DECISION_STATE.EQUIP)
		{
			if(true == cardEquipSlotViewer.CardEquipToSlot(selectEquipCardIdx))
			{
				isInvenModified = true;
			}
		}
		else
		{
			cardEquipSlotViewer.OnClicked_FrontCard_EquipSlot(selectEquipCardIdx);
		}
		
		invenCard_EquipBase.dragable = true;
		enableMenuChange = true;
	}
	
	/// <summary>
	/// Closing the decision view restores dragging and menu changes.
	/// </summary>
	public void equipInforBACKclicked() {
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.CANCEL, true);
		invenCard_EquipBase.dragable = true;
		enableMenuChange = true;
	}
	
	private void RefreshCardView(Clip_CardBasePlate basePlate, 
	                             Clip_FrontfaceCard.CARDBASESTATE state)
	{
		basePlate.ClearClipCard();
		CardBase[] allInvenCards = CardSystemManager.GetInstance.GetCardsFromInventory();
		if(allInvenCards.Length > 0)
		{
			invenCard_SellBase.SetInvenCards(allInvenCards, state);
		}
	}
	
	/// <summary>
	/// Runs each frame: it opens a deferred popup first, then advances the text countdown.
	/// </summary>
	public override void Update()
	{
		if(showPopup)
		{
			showPopup = false;
			// The popup is created here rather than in the click handler; PopupInit receives the
			// new check-button movie, which may be null.
			PopupInit(SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_CHECKBUTTON) as UI_Scene_CheckButton);
		}
		// Example: after SetAutoDeleteTextInfo with 2.5, deltaTime accumulates in elapseTime, and
		// on the first frame it passes 2.5 the return text is shown and both timers go back to 0.
		if(deleteTime > 0)
		{
			elapseTime += Time.deltaTime;
			if(elapseTime > deleteTime)
			{
				valueDictionary[INFOMATION_TXT_CLIP].SetText(
					GameContext.GetInstance.localizedStringData.GetString(textNumToReturn));
				InitDeleteTime();
			}
		}
	}
	private void InitDeleteTime()
	{
		deleteTime = 0;
		elapseTime = 0;
	}
	
	/// <summary>
	/// Copies the user's crystal count into the main crystal text; needs CUR_CRYSTAL_POINT to be
	/// registered.
	/// </summary>
	private void InitCrystalPoint() {
		int curCrystal = GameContext.GetInstance.gameData.GetUserCrystal;
		valueDictionary[CUR_CRYSTAL_POINT].SetText(curCrystal.ToString());
	}
	
	/// <summary>
	/// Writes only when something changed or forceSave is true, and then clears the flag so a
	/// repeated call does not write again.
	/// </summary>
	private void CardSave(bool forceSave = false) {
		// 변경 사항이 있는 경우에만 Save
		if(isInvenModified || forceSave) {
			GameContext.GetInstance.gameData.SaveSpecialUpgradeInfo();
			isInvenModified = false;
		}
	}
	
	/// <summary>
	/// Destroys every GameObject this screen instantiated, closes the shop opened in InitStore,
	/// unloads the helper views and destroys this movie. It then forces a collection and unloads
	/// unused assets.
	/// </summary>
	public void DestroySpecialUpgrade() {
		if(cardShopBase != null) {
			UnityEngine.Object.DestroyObject(cardShopBase.gameObject);
		}
		if(buyCardBase != null) {
			UnityEngine.Object.DestroyObject(buyCardBase.gameObject);
		}
		if(invenCard_EquipBase != null) {
			UnityEngine.Object.DestroyObject(invenCard_EquipBase.gameObject);
		}
		if(invenCard_SellBase != null) {
			UnityEngine.Object.DestroyObject(invenCard_SellBase.gameObject);
		}
		if(invenCard_CompBase != null) {
			UnityEngine.Object.DestroyObject(invenCard_CompBase.gameObject);
		}
		if(cardCompViewer != null) {
			UnityEngine.Object.DestroyObject(cardCompViewer.gameObject);
		}
		if(cardEquipSlotViewer != null) {
			UnityEngine.Object.DestroyObject(cardEquipSlotViewer.gameObject);
		}
		if(cardResultViewer != null) {
			UnityEngine.Object.DestroyObject(cardResultViewer.gameObject);
		}
		
		// Pairs with StartShop in InitStore.
		CardSystemManager.GetInstance.CloseShop();
		if(equipDecisionView != null) {
			equipDecisionView.Unload();
		}
		if(tutorialView != null) {
			tutorialView.Unload();
		}
		
		// The movie is destroyed before the helper view fields are nulled, so nothing here should
		// use them afterwards.
		sfMgr.DestroyMovie(this);
		equipDecisionView = null;
		tutorialView = null;
		scrollBar = null;
		
		GC.Collect();
		UnityEngine.Resources.UnloadUnusedAssets();
		
		if(ComponentSwitch.AdEnabled)
		{
			GalrarexWrapper.MopubHideAd();
		}
	}
	
	/// <summary>
	/// Shows printTxtNum now and schedules textNumToReturn for Update. elapseTime is not reset
	/// here, so a new call during a running countdown keeps the time already counted.
	/// </summary>
	private void SetAutoDeleteTextInfo(int returnTxtNum, int printTxtNum, float deleteTime)
	{
		textNumToReturn = returnTxtNum;
		this.deleteTime = deleteTime;
		
		valueDictionary[INFOMATION_TXT_CLIP].SetText(
			GameContext.GetInstance.localizedStringData.GetString(printTxtNum));
	}
	
	/// <summary>
	/// Fills the localized labels of the side menu, the get and sell buttons, the purchase popup
	/// and the title. It runs during registration, so every clip it reads must already be in
	/// valueDictionary.
	/// </summary>
	private void SetMenuText()
	{
		LocalizedStringData strLib = GameContext.GetInstance.localizedStringData;
		
		valueDictionary[SIDEMENU_CLIP].GetMember("btn_shop").GetMember("shop_txt").SetText(
			strLib.GetString(CARDSHOP));
		valueDictionary[SIDEMENU_CLIP].GetMember("btn_equip").GetMember("equip_txt").SetText(
			strLib.GetString(CARDEQUIP));
		valueDictionary[SIDEMENU_CLIP].GetMember("btn_factory").GetMember("factory_txt").SetText(
			strLib.GetString(CARDCOMP));
		valueDictionary[SIDEMENU_CLIP].GetMember("btn_cardsell").GetMember("cardsell_txt").SetText(
			strLib.GetString(CARDSELL));
		valueDictionary[SIDEMENU_CLIP].GetMember("crysalMenu").GetMember("cardsell_txt").SetText(
			strLib.GetString(2515));
		valueDictionary[GET_SELL_BTNCLIP].GetMember("btn_get").GetMember("Getsell_t").SetText(
			strLib.GetString(1036));
		valueDictionary[GET_SELL_BTNCLIP].GetMember("btn_sell").GetMember("Sellget_t").SetText(
			strLib.GetString(1035));
		valueDictionary[ROOT].GetMember("card_sell1").GetMember("btn_sell2").GetMember("Sell_text").SetText(
			strLib.GetString(1035));
		
		string popupText = strLib.GetString(CARDSHOP);
		Value popupClip =  valueDictionary[ROOT].GetMember("card_shop1").GetMember("popup_factory");
		popupClip.GetMember("Factory_TXT").SetText(popupText);
		popupText = strLib.GetString(1022);
		popupClip.GetMember("pop_get").GetMember("POPGet_t").SetText(popupText);
		popupText = strLib.GetString(1023);
		popupClip.GetMember("pop_canel").GetMember("POPCancel_t").SetText(popupText);
		
		//특수 강화 텍스트
		valueDictionary[ROOT].GetMember("Title_layout").GetMember("title1").GetMember("Text_SpecialUpgrade").SetText(
			strLib.GetString(2403));
	}
	
	
	/// <summary>
	/// Calls the side menu's ActionScript mask function for a base, passing a numeric 0 tied to the
	/// side menu's movie ID. Unmatched base names do nothing.
	/// </summary>
	private void SetMaskToBase(string baseName)
	{
		Value sideMenu = valueDictionary[SIDEMENU_CLIP];
		Value returnValue = new Value();
		
		Value[] param = new Value[]{new Value(0d, sideMenu.MovieId)};
		
		if(baseName == EMPTY_SHOPBASECLIP)
		{
			sideMenu.Invoke("SetMaskToShopBase", param, ref returnValue);
		}
		else if(baseName == EMPTY_BUY_BASECLIP)
		{
			sideMenu.Invoke("SetMaskToBuyBase", param, ref returnValue);
		}
		else if(baseName == EMPTY_INVEN_BASE_EQUIPCLIP)
		{
			sideMenu.Invoke("SetMaskToEquipBase", param, ref returnValue);
		}
		else if(baseName == EMPTY_INVEN_BASE_COMPCLIP)
		{
			sideMenu.Invoke("SetMaskToCompBase", param, ref returnValue);
		}
		else if(baseName == EMPTY_INVEN_BASE_SELLCLIP)
		{
			sideMenu.Invoke("SetMaskToSellBase", param, ref returnValue);
		}
	}
	
	/// <summary>
	/// Calls the side menu's layout function with no arguments. EMPTY_BUY_BASECLIP has no branch
	/// here, so passing it does nothing.
	/// </summary>
	private void SetMenuToBase(string baseName)
	{
		Value sideMenu = valueDictionary[SIDEMENU_CLIP];
		
		Value returnValue = new Value();
		
		Value[] param = new Value[]{};
		
		if(baseName == EMPTY_SHOPBASECLIP)
		{
			sideMenu.Invoke("SetMenuToShop", param, ref returnValue);
		}
		else if(baseName == EMPTY_INVEN_BASE_EQUIPCLIP)
		{
			sideMenu.Invoke("SetMenuToEquip", param, ref returnValue);
		}
		else if(baseName == EMPTY_INVEN_BASE_COMPCLIP)
		{
			sideMenu.Invoke("SetMenuToComp", param, ref returnValue);
		}
		else if(baseName == EMPTY_INVEN_BASE_SELLCLIP)
		{
			sideMenu.Invoke("SetMenuToSell", param, ref returnValue);
		}
	}
	
	/// <summary>
	/// Example: levels 3 and 5 give "LV 3 ~ 5", and equal levels 4 and 4 give "LV 4". Strings 1012
	/// and 1011 follow, separated by a newline.
	/// </summary>
	private string MakePopupInfoString(int minLV, int maxLV)
	{
		System.Text.StringBuilder returnStr = new System.Text.StringBuilder("LV ", 256);
		if(minLV == maxLV)
		{
			returnStr.Append(minLV);
		}
		else
		{
			returnStr.Append(minLV);
			returnStr.Append(" ~ ");
			returnStr.Append(maxLV);
		}
		returnStr.Append(GameContext.GetInstance.localizedStringData.GetString(1012));
		returnStr.Append("\n");
		returnStr.Append(GameContext.GetInstance.localizedStringData.GetString(1011));
		
		return returnStr.ToString();
	}
	
	/// <summary>
	/// Logs an analytics event and then redraws the main crystal count from game data.
	/// </summary>
	private void ModifyCurrentCrystal()
	{
		//business 로그 이벤트 처리
		FlurryManager.GetInstance.LogEvent(FlurryManager.FLURRY_EVENT_TYPE.ON_ATTAIN_CRYSTAL);
		valueDictionary[CUR_CRYSTAL_POINT].SetText(GameContext.GetInstance.gameData.GetUserCrystal.ToString());
	}
	
	/// <summary>
	/// Sets the tutorial's bit in the static seen mask; for example, a mask of 1 combined with type
	/// 2 becomes 3.
	/// </summary>
	public void Tutorial_okBTN(int tutorType) {
		SU_TutorialView.sawTutor |= tutorType;
		tutorialView.I_Saw_Tutorial();
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
	}
	
	/// <summary>
	/// Detaches the shared scroll bar from every plate that exists before attaching it to one, so
	/// only one plate drives it at a time. The null checks cover plates that blank_mcCallback has
	/// not created yet.
	/// </summary>
	private void SetScrollBarToBase(Clip_CardBasePlate basePlate) {
		if(cardShopBase != null) { cardShopBase.scrollBar = null; }
		if(buyCardBase != null) { buyCardBase.scrollBar = null; }
		if(invenCard_EquipBase != null) { invenCard_EquipBase.scrollBar = null; }
		if(invenCard_CompBase != null) { invenCard_CompBase.scrollBar = null; }
		if(invenCard_SellBase != null) { invenCard_SellBase.scrollBar = null; }
		
		basePlate.scrollBar = scrollBar;
	}
	
	/// <summary>
	/// Restarts the achievement clip from frame 2 and sets its text from msgNum, when the clip is
	/// registered.
	/// </summary>
	public void SetAchivementMsg(int msgNum)
	{
		if(valueDictionary[ACHIVEMSG] != null)
		{
			valueDictionary[ACHIVEMSG].GotoAndPlay(2);
			LocalizedStringData strLib = GameContext.GetInstance.localizedStringData;
			valueDictionary[ACHIVEMSG].GetMember("Achievement_text").SetText(strLib.GetString(msgNum));
		}
	}
	
	/// <summary>
	/// Signature used by the popup initializers; Update supplies the newly created check-button
	/// movie.
	/// </summary>
	private delegate void DelePopupInit(UI_Scene_CheckButton popup);
	
	/// <summary>
	/// Sets the static login flag while the popup is open. Confirm registers
	/// SceneChange_CrystalShop as the login callback and opens the dashboard; both buttons destroy
	/// the popup and clear the locks.
	/// </summary>
	private void PopupInit_LoginCheck(UI_Scene_CheckButton qPopup) {
		if(qPopup != null) {
			dratadexLoginCheck = true;
			qPopup.SetPopupMsgFromNum(2902, false, true);
			qPopup.OnConfirm = delegate {
				GalrarexWrapper.SetLoginCallback(SceneChange_CrystalShop, null);
			    GalrarexWrapper.DashboardOpen();
				sfMgr.DestroyMovie(qPopup);
				enableMenuChange = true;
				dratadexLoginCheck = false;
			};
			qPopup.OnCancel = delegate {
				sfMgr.DestroyMovie(qPopup);
				enableMenuChange = true;
				dratadexLoginCheck = false;
			};
		}
	}
	
	/// <summary>
	/// Shows strings 1026 and 1029 joined by a space. Both buttons unlock tab switching and the
	/// shop plate, and confirm also calls btncrysal_clicked.
	/// </summary>
	private void PopupInit_GotoShop(UI_Scene_CheckButton qPopup) {
		if(qPopup != null) {
			LocalizedStringData str_data = GameContext.GetInstance.localizedStringData;
			string popupMsg = str_data.GetString(1026) + " " + str_data.GetString(1029);
			qPopup.SetPopupMsgFromString(popupMsg, false, true);
			qPopup.OnConfirm = delegate {
				sfMgr.DestroyMovie(qPopup);
				enableMenuChange = true;
				cardShopBase.dragable = true;
				btncrysal_clicked();
			};
			qPopup.OnCancel = delegate {
				sfMgr.DestroyMovie(qPopup);
				enableMenuChange = true;
				cardShopBase.dragable = true;
			};
		}
	}
	
	/// <summary>
	/// Sell confirmation. Both buttons first destroy the popup and undo the locks from
	/// btnsell2_clicked.
	/// </summary>
	private void PopupInit_CardSellQ(UI_Scene_CheckButton qPopup) {
		if(qPopup != null) {
			LocalizedStringData str_data = GameContext.GetInstance.localizedStringData;
			string popupMsg = str_data.GetString(3014);
			qPopup.SetPopupMsgFromString(popupMsg, false, true);
			qPopup.OnConfirm = delegate {
				sfMgr.DestroyMovie(qPopup);
				enableMenuChange = true;
				invenCard_SellBase.dragable = true;
				// A successful sale is saved at once and the crystal count refreshed; a false
				// return only plays the cancel sound.
				if(invenCard_SellBase.SellCard()) {
					isInvenModified = true;
					CardSave();
					ModifyCurrentCrystal();
					GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
				} else {
					GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.CANCEL, true);
				}
			};
			qPopup.OnCancel = delegate {
				sfMgr.DestroyMovie(qPopup);
				enableMenuChange = true;
				invenCard_SellBase.dragable = true;
			};
		}
	}
}
