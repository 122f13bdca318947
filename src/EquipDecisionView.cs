/*
 * Drives the equip or release popup for one card. SetEquipCardFrontInfo copies the card's face
 * from its inventory clip into the popup, sets the button label, and records whether the popup is
 * for equipping or releasing. SetEquipCardEffectInfo reads that mode, so it must run after the
 * front info. Unload drops the references, and `visible` cannot be used after that.
 */
using Scaleform.GFx;

public class EquipDecisionView{
	public enum DECISION_STATE {
		EQUIP,
		RELEASE,
		NONE
	}
	
	public DECISION_STATE ds;
	
	UI_Scene_SpecialUpgrade	su;
	Value decisionView;
	
	public EquipDecisionView(UI_Scene_SpecialUpgrade ui_su){
		su = ui_su;
		decisionView = su.valueDictionary["root"].GetMember("equipInfor");
		ds = DECISION_STATE.NONE;
	}
	
	/*********
	 * State(Front)
	 *********/
	
	public void SetEquipCardFrontInfo(CardBase card, bool is_equip){
		Value card_all = decisionView.GetMember("card_all");
		Value[] param = new Value[8];
		
		param[0] = new Value(card.cardID, card_all.MovieId);											//cardID
		param[1] = new Value(9, card_all.MovieId);														//CardBack
		param[2] = new Value(card.CardLevel, card_all.MovieId);											//cadLevel
		param[3] = new Value(card.sellPrice, card_all.MovieId);											//sellPrice
		// Copies the frame and text fields currently shown on the card's inventory clip instead of
		// working them out again.
		param[4] = new Value(card.m_clipCard.flashclip.CurrentFrame, card_all.MovieId);					//Front_image
		
		string name_text = string.Empty;
		name_text = card.m_clipCard.flashclip.GetMember("m_cardName").GetMember("text").GetString();
		param[5] = new Value(name_text, card_all.MovieId);												//name
		
		name_text = card.m_clipCard.flashclip.GetMember("Insall_t").GetMember("text").GetString();
		param[6] = new Value(name_text, card_all.MovieId);												//num
		
		// 1 is the NonSelect value of CARD_SELECTSTATE.
		param[7] = new Value(1, card_all.MovieId);
		
		Value res = new Value();
		card_all.Invoke("SetCardDispInfo", param, ref res);
		
		LocalizedStringData localStrData = GameContext.GetInstance.localizedStringData;
		Value DecesionBtnText = decisionView.GetMember("equipInfor_pop").GetMember("equipInfor_BTN").GetMember("equipInforBTN_t");
		
		if(is_equip){
			// In equip mode, the button shows the same label as for a blocked action when the card
			// cannot be equipped, is already equipped, or every slot is taken.
			if(!CardSystemManager.GetInstance.IsEquippableCard(card) 
			   || card.IsCardEquip 
			   || CardSystemManager.GetInstance.GetCardSlot(true).Length == CardConsts.MAX_CARDSLOT){//-1에 대한 예외처리
				DecesionBtnText.SetText(localStrData.GetString(2608));
			}else{
				DecesionBtnText.SetText(localStrData.GetString(2606));
			}
		}else{
			DecesionBtnText.SetText(localStrData.GetString(2607));
		}
		
		ds = is_equip ? DECISION_STATE.EQUIP : DECISION_STATE.RELEASE;
	}
	
	
	public void SetEquipCardEffectInfo(CardBase card){
		bool sameTypeCard = false;
		
		// Only equip mode checks for a same-type conflict, which adds the extra line in
		// SetFrontCardInfo; in release mode or before any front info, none is added.
		if(ds == DECISION_STATE.EQUIP)
			sameTypeCard = !CardSystemManager.GetInstance.IsEquippableCard(card);

		Clip_FrontfaceCard.SetFrontCardInfo(decisionView.GetMember("equipInfor_pop").GetMember("equipInfor_t"),
		                                    card, sameTypeCard);
	}
	
	public bool visible{
		get { return decisionView.visible; }
		set { decisionView.visible = value; }
	}
	
	public void Unload(){
		su = null;
		decisionView = null;
	}
}
