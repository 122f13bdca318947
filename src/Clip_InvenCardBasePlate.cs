/*
 * Fills the plate with front-face clips for inventory cards, filtered by the current view, and
 * handles the sell flow. A click in the sell view toggles the selected card and shows its price.
 * SellCard then logs the sale, removes the card from the inventory and from the strip, credits
 * crystals, lays out the remaining cards again and clears the selection. A `selectSellCardIdx` of
 * 0 means no card is selected.
 */
using UnityEngine;
using Scaleform.GFx;

public class Clip_InvenCardBasePlate : Clip_CardBasePlate{
	/// <summary>
	/// Card ID of the card chosen for selling, or 0 when none is chosen.
	/// </summary>
	uint selectSellCardIdx;
	
	public void SetInvenCards(CardBase[] cards, Clip_FrontfaceCard.CARDBASESTATE state){
		
		// Cards are appended after any already present; the plate is not cleared first.
		foreach(CardBase card in cards){
			
			// The comp view skips equipped cards and level-5 cards, the sell view skips only
			// equipped cards, and every other view shows all cards.
			if(state == Clip_FrontfaceCard.CARDBASESTATE.COMP_BASE_VIEW){ // 장착하지 않은 카드, comp전용-1,2,3,4까지 
				
				if(!card.IsCardEquip && card.CardLevel != 5)
					AddCard(card, state);
				
			}else if(state == Clip_FrontfaceCard.CARDBASESTATE.SELL_BASE_VIEW){
				
				if(!card.IsCardEquip)
					AddCard(card, state);
				
			}else{

				AddCard( card, state );
			}
		}
	}

	void AddCard(CardBase cardInfo, Clip_FrontfaceCard.CARDBASESTATE state){
	
		GameObject go = Instantiate( Resources.Load("CardClip_FrontfaceCard") ) as GameObject;
		go.transform.parent = this.transform;
		
		// Slots follow the running count, so the fourth card goes at 210·3 = 630.
		int posNewX = cardGap * curAddedCardCnt;
		
		Clip_FrontfaceCard card = go.GetComponent<Clip_FrontfaceCard>();
		
		switch(state){
			case Clip_FrontfaceCard.CARDBASESTATE.EQUIP_BASE_VIEW:
				card.parentClipName = "EmptyInvenEquipBase";
				break;
			case Clip_FrontfaceCard.CARDBASESTATE.COMP_BASE_VIEW:
				card.parentClipName = "EmptyInvenCompBase";
				break;
			case Clip_FrontfaceCard.CARDBASESTATE.SELL_BASE_VIEW:
				card.parentClipName = "EmptyInvenSellBase";				
				break;
		}
		
		// SetCardBase links the card model to this clip, and SetCardIdx stores the card ID so that
		// GetClipCard and DeleteClipCard can find the clip later.
		card.SetCardBase( cardInfo );
		card.SetPosition(posNewX, 0);
		card.SetCardIdx( cardInfo.cardID );
		card.SetCardBaseState(state);
		curAddedCardCnt++;

		CalculateScrollRange();
	}
	
	public void SetSlotPointClip(Value parentClip){
		UI_Scene_SpecialUpgrade ui = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_SPECIALUPGRADE) as UI_Scene_SpecialUpgrade;
		Value slotPointClip = null;
		
		int n = 1;
		// Registers slotpoint1, slotpoint2 and so on until a name is missing. Calling this twice
		// adds the same keys again, and Dictionary.Add then throws.
		for(;;n++){
			string sName = "slotpoint" + n;
			slotPointClip = parentClip.GetMember(sName);
			if(slotPointClip == null)
				break;
			ui.valueDictionary.Add(sName, slotPointClip);
		}
	}
	
	
	public void OnClicked_FrontCard(uint cardBaseState, uint cardIdx){
		
		Clip_FrontfaceCard.CARDBASESTATE state = (Clip_FrontfaceCard.CARDBASESTATE)cardBaseState;
		
		switch(state){
			case Clip_FrontfaceCard.CARDBASESTATE.SELL_BASE_VIEW: // 팔기 선택
			{
				SelectSellCard(cardIdx);
				DisplaySelectSellCardCrystal();
			}
				break;	
		}
	}
	
	public bool SellCard() { // 카드 팔기 성공하느냐.
		if (selectSellCardIdx == 0) {
			return false;
		}
		
		if(CardSystemManager.GetInstance.GetCardCntInInventory() == 0) {
			return false;
		}

		GameContext gc = GameContext.GetInstance;
		
		CardBase card = CardSystemManager.GetInstance.GetCardFromInventory_ID(selectSellCardIdx);
		
		// Logs the card, and the count of cards matching its type, before the card is removed from
		// the inventory.
		gc.gameData.GMS_AddData(102, card.GetCardGMSUniqueID(),
			CardSystemManager.GetInstance.GetNumberofMatchedCardType(card.GetCardGMSUniqueID()),
			-1); // L 판매할 카드의 카드 정보
		
		CardSystemManager.GetInstance.RemoveCardOnInventory(card);
		

		DeleteClipCard(selectSellCardIdx);
		
		// The crystal total is read before CrystalTransaction runs, so the log holds the value
		// from before the sale.
		gc.gameData.GMS_AddData(102, 20001,
			gc.gameData.GetUserCrystal, card.sellPrice); //L 카드를 팔아 증가된 크리스탈, S 카드 경화 아이템 아이디.
		
		gc.gameData.CrystalTransaction(TRANSACTION_TYPE.CARD_SYSTEM_SELL, card.sellPrice);
		
		ResetCardPosition();
		// Forces a price of 0 because the sold card is no longer in the inventory for a lookup.
		DisplaySelectSellCardCrystal(true);
		selectSellCardIdx = 0;
		return true;
	}
	
	void SelectSellCard(uint cardIdx){
		Clip_FrontfaceCard cardView;
		
		// Resets the previous card's frame before anything else, so clicking the same card again
		// leaves it deselected.
		if(selectSellCardIdx != 0){ // 기존 선택된 슬롯 카드 프라퍼티 정리.
			CardBase preSelectSlotCard = CardSystemManager.GetInstance.GetCardFromInventory_ID( selectSellCardIdx );
			cardView = preSelectSlotCard.m_clipCard as Clip_FrontfaceCard;
			cardView.SetCardSelectState( Clip_FrontfaceCard.CARD_SELECTSTATE.NonSelect );
		}
		
		if(selectSellCardIdx == cardIdx){
			selectSellCardIdx = 0;
			return;
		}
		
		
		selectSellCardIdx = cardIdx;
		
		CardBase slotSelectCard = CardSystemManager.GetInstance.GetCardFromInventory_ID( selectSellCardIdx );

		// A card that is equipped, or whose frame is not NonSelect, cannot be selected, and the
		// selection is cleared.
		if(!IsCardSelectable(slotSelectCard)){
			selectSellCardIdx = 0;
			return ;
		}

		cardView = slotSelectCard.m_clipCard as Clip_FrontfaceCard;
		cardView.SetCardSelectState(Clip_FrontfaceCard.CARD_SELECTSTATE.Select);
	}
	
	public void DisplaySelectSellCardCrystal(bool zero = false){
		UI_Scene_SpecialUpgrade ui_su = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_SPECIALUPGRADE) as UI_Scene_SpecialUpgrade;
		Value sellValueText = ui_su.valueDictionary["root"].GetMember("card_sell1").GetMember("SellPriceOfCard");
		
		int sellPrice = 0;
		// The price is shown only for a current selection; with zero set, or with nothing
		// selected, it shows 0.
		if(!zero && selectSellCardIdx != 0){
			CardBase sellSelectCard = CardSystemManager.GetInstance.GetCardFromInventory_ID( selectSellCardIdx );
			sellPrice = sellSelectCard.sellPrice;
		}
		
		sellValueText.SetText(sellPrice.ToString());
	}
	
	public static bool IsCardSelectable(CardBase card){
		if(card.IsCardEquip)
			return false;
		
		Clip_FrontfaceCard cardView = card.m_clipCard as Clip_FrontfaceCard;
		
		if(cardView.GetCardSelectState() != Clip_FrontfaceCard.CARD_SELECTSTATE.NonSelect)
			return false;
		
		return true;
	}
		
	public static bool IsCardSelectable(uint cardIdx){
		CardBase card = CardSystemManager.GetInstance.GetCardFromInventory_ID(cardIdx);
		return IsCardSelectable(card);
	}
	
	public void ClearSlotViewCards(){
		// Finds every object in the scene with this tag, not only children of this plate.
		GameObject[] slotViewClips = GameObject.FindGameObjectsWithTag("SlotViewCard");
		foreach(GameObject go in slotViewClips){
			GameObject.DestroyObject(go);
		}
	}
	
	public override void OnDestroy()
	{
		ClearSlotViewCards();
	}
}
