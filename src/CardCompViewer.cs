/*
 * Runs the two-slot card compound screen, where SetSelectCompoundSlot chooses the Main or Sub tab,
 * CardToCompoundSlot records an inventory card ID for that tab and shows a cloned view card there,
 * and OnTouchCancelButton undoes it. Both slot IDs use 0 as the empty marker. The compound button
 * is activated only once both slots are filled. CardCompoundStart fuses the two cards through
 * CardGenerator, removes both from the inventory plate and the inventory, and passes the merged
 * card to the CardResultViewer. The special-upgrade Scaleform movie is fetched from the broker on
 * each call.
 */
using UnityEngine;

public class CardCompViewer : MonoBehaviour
{
	/// <summary>
	/// Slot value meaning no card; a card whose ID is 0 could not be told apart from an empty slot.
	/// </summary>
	private const uint NoneID = 0;
	
	public CardResultViewer resultViewer;	
	public Clip_InvenCardBasePlate invenCardBasePlate;

	public enum Select_Tab
	{
		Main  = 0,
		Sub = 1,
	}

	/// <summary>
	/// Tab that CardToCompoundSlot fills next; it starts as Main (value 0) until
	/// SetSelectCompoundSlot changes it.
	/// </summary>
	private Select_Tab 	selectTab;
	private uint 		m_mainSlotID;
	private uint		m_subSlotID;
	/// <summary>
	/// View cards indexed by the Select_Tab value, so the length is Sub+1 = 2; OnTouchCancelButton
	/// destroys the entry for its tab.
	/// </summary>
	private Clip_FrontfaceCard[] slots = new Clip_FrontfaceCard[(int)Select_Tab.Sub+1];

	public uint mainSlotID
	{
		get{ return m_mainSlotID; }
		set{ m_mainSlotID = value; }
	}

	public uint subSlotID
	{
		get{ return m_subSlotID; }
		set{ m_subSlotID = value; }
	}

	public bool SetSelectCompoundSlot(Select_Tab tab)
	{
		// A tab that already holds a card can't be reselected: the caller gets false and selectTab
		// stays as it was.
		if ( tab == Select_Tab.Main )
			if (m_mainSlotID != NoneID) return false;

		if ( tab == Select_Tab.Sub )
					if (m_subSlotID != NoneID) return false;

		selectTab = tab;

		// On success the empty inventory base is shown and the compound view hidden;
		// DisplayPrevBaseClip makes the compound view visible again.
		UI_Scene_SpecialUpgrade specialUpgradeUI = (UI_Scene_SpecialUpgrade)SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_SPECIALUPGRADE);
		specialUpgradeUI.valueDictionary["EmptyInvenCompBase"].visible = true;
		specialUpgradeUI.valueDictionary["CompoundView"].visible=false;
		return true;
	}

	public void Reset()
	{
	}




	/// <summary>
	/// Looks the slot's card up in the inventory by ID and returns its log text, or an empty string
	/// when the slot is empty.
	/// </summary>
	public string GetCardInfoLog(Select_Tab tab)
	{
		switch(tab)
		{
		case Select_Tab.Main:
			if (m_mainSlotID != NoneID)
			{
				return CardSystemManager.GetInstance.GetCardFromInventory_ID(m_mainSlotID).GetCardLogInfo();
			}
			break;
			
		case Select_Tab.Sub:
			if (m_subSlotID != NoneID)
			{
				return CardSystemManager.GetInstance.GetCardFromInventory_ID(m_subSlotID).GetCardLogInfo();
			}
			break;
		}	
		
		return string.Empty;
	}

	public void CardCompoundStart()
	{
		//시너지 카드 설정에 따른 합성에 추가로 다른 조건이 필요하면 체크한후 합성시작.
		if (m_mainSlotID == NoneID || m_subSlotID == NoneID)
			return;

		// Both IDs are resolved again from the inventory; if either card is missing, the compound
		// stops with both slots still filled.
		CardBase  mainCard = CardSystemManager.GetInstance.GetCardFromInventory_ID(m_mainSlotID);
		CardBase  subCard = CardSystemManager.GetInstance.GetCardFromInventory_ID(m_subSlotID);

		if (mainCard == null || subCard == null)
						return;

		CardBase mergedCard;
		// FortifyCards reports success through its return value and hands the result back through
		// mergedCard; on failure nothing below runs and the slots keep their cards.
		if (CardGenerator.FortifyCards(mainCard, subCard, out mergedCard))
		{
			ActiveCompoundButton(false);

			FlurryManager.GetInstance.LogEvent(FlurryManager.FLURRY_EVENT_TYPE.ON_COMPOSE_CARDS,"Composed_Card",mergedCard.GetCardLogInfo());
			GameContext context = GameContext.GetInstance;
			// Card-type counts for the two source cards are recorded while the cards are still in
			// the inventory; the merged card's count follows after the plate clips are deleted.
			context.gameData.GMS_AddData(GameDataManager.GMS_CATEGORY.CARD, mainCard.GetCardGMSUniqueID(), CardSystemManager.GetInstance.GetNumberofMatchedCardType(mainCard.GetCardGMSUniqueID()), -1);
			context.gameData.GMS_AddData(GameDataManager.GMS_CATEGORY.CARD, subCard.GetCardGMSUniqueID(), CardSystemManager.GetInstance.GetNumberofMatchedCardType(subCard.GetCardGMSUniqueID()), -1);

			// The sources' clips are removed from the inventory plate by card ID before the cards
			// themselves are removed from the inventory.
			invenCardBasePlate.DeleteClipCard(mainCard.cardID);
			invenCardBasePlate.DeleteClipCard(subCard.cardID);

			context.gameData.GMS_AddData(GameDataManager.GMS_CATEGORY.CARD, mergedCard.GetCardGMSUniqueID(), CardSystemManager.GetInstance.GetNumberofMatchedCardType(mergedCard.GetCardGMSUniqueID()), -1);

			CardSystemManager.GetInstance.RemoveCardOnInventory(mainCard);
			CardSystemManager.GetInstance.RemoveCardOnInventory(subCard);

			// Composed card
			UI_Scene_SpecialUpgrade specialUpgradeUI = (UI_Scene_SpecialUpgrade)SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_SPECIALUPGRADE);
			specialUpgradeUI.valueDictionary["EmptyCompResultBase"].visible = true;

			specialUpgradeUI.valueDictionary["InfomationTxt"].SetText(GameContext.GetInstance.localizedStringData.GetString (1014));

			// The merged card goes under the compound-result base, and the get/sell buttons let
			// the player keep or sell it.
			resultViewer.MakeResultCardClip("EmptyCompResultBase", mergedCard, Clip_FrontfaceCard.CARDBASESTATE.CARD_COMPRESULT_VIEW);
			resultViewer.VisibleDecisionButton(true);

			// After a successful compound both slots read as empty, so EnableCompound is false and
			// IsCompoundSlotEmpty is true.
			m_subSlotID = m_mainSlotID = NoneID;
		}

	}

	public void CardToCompoundSlot(uint cardId)
	{
		CardBase card;
		
		// An ID that is not in the inventory is ignored with no visible change.
		card = CardSystemManager.GetInstance.GetCardFromInventory_ID (cardId);

		if (card == null)
			return;

		Clip_FrontfaceCard frontCard = (Clip_FrontfaceCard)card.m_clipCard;
        // The inventory card's own clip is marked as picked for upgrade; a separate view clip,
        // instantiated next, displays the card in the slot.
        frontCard.SetCardSelectState(Clip_FrontfaceCard.CARD_SELECTSTATE.Upgrade);

		GameObject viewCardObj = (GameObject)Instantiate (Resources.Load ("CardClip_ViewSlotCard"));
		Clip_FrontfaceCard viewCard = viewCardObj.GetComponent<Clip_FrontfaceCard>();
		viewCard.scaleRate = 100f;

		
		
        // Only the selected tab's ID is set, and the view card is anchored to main_card_point or
        // sub_card_point to match.
        if ( selectTab == Select_Tab.Main )
		{
			m_mainSlotID = cardId;
			viewCard.parentClipName = "main_card_point";
		}	
		else if ( selectTab == Select_Tab.Sub )
		{
			m_subSlotID = cardId;
			viewCard.parentClipName = "sub_card_point";
		}

		// The view card holds the card returned by CloneCard and is given the same card ID, then
		// put in the compound-slot view state.
		CardBase cardCopy = CardBase.CloneCard(card);
		viewCard.SetCardBase(cardCopy);
		viewCard.SetCardIdx(cardCopy.cardID);
		viewCard.SetCardBaseState(Clip_FrontfaceCard.CARDBASESTATE.COMP_SLOT_VIEW);
		
		// Kept so OnTouchCancelButton can destroy this view object when the slot is cancelled.
		slots[(int)selectTab] = viewCard;

		VisibleCancelBtn( selectTab, true );

		// Once both IDs are nonzero, the compound button starts playing its active frame.
		if ( EnableCompound() ) 
			ActiveCompoundButton(true);
		
	}

	private void VisibleCancelBtn(Select_Tab tab, bool visible)
	{
		UI_Scene_SpecialUpgrade specialUpgradeUI = (UI_Scene_SpecialUpgrade)SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_SPECIALUPGRADE);
		
		// Any tab other than Main maps to the sub X button.
		if( tab == Select_Tab.Main )
			specialUpgradeUI.valueDictionary["CompoundView"].GetMember("main_Xbtn").visible = visible;
		else
			specialUpgradeUI.valueDictionary["CompoundView"].GetMember("sub_Xbtn").visible = visible;
	}

	//Return Decompounded cardID
	public uint  OnTouchCancelButton( Select_Tab tab )
	{
		// Returns the ID removed from the slot, or 0 when the slot's ID is not found in the
		// inventory; in that case the slot ID is left unchanged.
		uint destroycardId = NoneID;
		VisibleCancelBtn( tab, false );

		Clip_FrontfaceCard backCard = null;
		uint destroyuTarget = (tab == Select_Tab.Main?m_mainSlotID : m_subSlotID);
		CardBase temp = CardSystemManager.GetInstance.GetCardFromInventory_ID(destroyuTarget);
		if ( temp != null )
		{
			backCard = (Clip_FrontfaceCard)temp.m_clipCard;
			
			destroycardId = destroyuTarget;
			
			if ( tab == Select_Tab.Main )
				m_mainSlotID = NoneID;
			else
				m_subSlotID = NoneID;
			
		}
		

		// The inventory card's clip goes back to NonSelect, clearing the Upgrade state that
		// CardToCompoundSlot set.
		if ( backCard != null )
			backCard.SetCardSelectState(Clip_FrontfaceCard.CARD_SELECTSTATE.NonSelect);
		
		// With one slot now empty the compound button is set inactive, and the slot's view card
		// object is destroyed.
		ActiveCompoundButton(false);
		DestroyObject(slots[(int)tab].gameObject);

		return destroycardId;
	}


	private bool EnableCompound()
	{
		return ( mainSlotID != NoneID && subSlotID != NoneID);
	}

	public bool IsCompoundSlotEmpty()
	{
		// True only when neither slot holds a card; with exactly one filled slot, both this and
		// EnableCompound return false.
		return ( mainSlotID == NoneID && subSlotID == NoneID);
	}
	
	public void ActiveCompoundButton(bool active)
	{
		UI_Scene_SpecialUpgrade specialUpgradeUI = (UI_Scene_SpecialUpgrade)SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_SPECIALUPGRADE);
		Scaleform.GFx.Value composeBtn = specialUpgradeUI.valueDictionary["CompoundView"].GetMember("cardcompound");

		// The information text is set to localized string 1016 whether the button is being
		// activated or deactivated.
		specialUpgradeUI.valueDictionary["InfomationTxt"].SetText(GameContext.GetInstance.localizedStringData.GetString (1016));

		// Active plays the cardcompound button from frame 2; inactive stops it on frame 1.
		if ( active ) 
		{
			composeBtn.GotoAndPlay(2);
		} 
		else 
		{
			composeBtn.GotoAndStop(1);
		}
	}

	public void DisplayPrevBaseClip()
	{
		UI_Scene_SpecialUpgrade specialUpgradeUI = (UI_Scene_SpecialUpgrade)SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_SPECIALUPGRADE);
		// Shows the compound view again after SetSelectCompoundSlot has hidden it.
		specialUpgradeUI.valueDictionary["CompoundView"].visible=true;
    }
}
