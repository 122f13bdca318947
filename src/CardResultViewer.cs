/*
 * Shows a single result card, either a compound result or a bought card, with get and sell
 * buttons, and ends the display when one of them is pressed. MakeResultCardClip instantiates a
 * front-face clip that holds a clone of the card and records its base state. SetResultCardInfo
 * uses that state to choose which info popup to fill. Getting adds the clip's card to the
 * inventory, and selling credits its sell price; on success both then hide the buttons and destroy
 * the clip.
 */
using UnityEngine;

public class CardResultViewer : MonoBehaviour
{
	private Clip_FrontfaceCard resultCardClip;
	public Clip_FrontfaceCard.CARDBASESTATE cardBaseState;
    public int offX;
    public int offY;

	//카드 합성 결과 클립을 만든다 
	public void MakeResultCardClip( string parentPoint, CardBase resultCard, Clip_FrontfaceCard.CARDBASESTATE baseState )
	{
		GameObject resultCardObj = (GameObject)Instantiate (Resources.Load ("CardClip_FrontfaceCard"));
		resultCardClip = resultCardObj.GetComponent<Clip_FrontfaceCard>();

		resultCardClip.parentClipName = parentPoint;
	    // The offX/offY offsets are added to the parent plate's first-card position in
	    // Clip_Card.SetPosition.
	    resultCardClip.SetPosition(offX, offY);

		CardBase cardCopy = CardBase.CloneCard(resultCard);

		resultCardClip.SetCardBase(cardCopy);
		resultCardClip.SetCardBaseState(baseState);

		// Must be assigned before SetResultCardInfo, which reads it to pick between the buy-result
		// and compound-result popups.
		cardBaseState = baseState;

		//카드 합성 대기화면에 카드 정보를 표시
		SetResultCardInfo(resultCard);		
	}

	//카드 합성 대기화면에 표시 됬던 카드 클립을 없앤다.
    private void DeleteResultCardClip()
    {
        DestroyObject(resultCardClip.gameObject);
		cardBaseState = Clip_FrontfaceCard.CARDBASESTATE.NONE;
    }


	public void VisibleDecisionButton(bool visible)
	{
        // 카드 합성 Result
		UI_Scene_SpecialUpgrade specialUpgradeUI = (UI_Scene_SpecialUpgrade)SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_SPECIALUPGRADE);
		// The buttons and both result bases (via VisibleResultViewer) are shown or hidden
		// together.
		specialUpgradeUI.valueDictionary["Get_Sell_Btn"].visible=visible;
		specialUpgradeUI.valueDictionary["Get_Sell_Btn"].GetMember("btn_get").visible=visible;
		specialUpgradeUI.valueDictionary["Get_Sell_Btn"].GetMember("btn_sell").visible=visible;
        VisibleResultViewer(visible);	
	}

	//가져가기 버튼 누를시 
	public bool ClickedGetButton()
	{
		//결과 카드을 인벤토리에 추가하다 실패할경우.
		if ( CardSystemManager.GetInstance.AddCardOnInventory(resultCardClip.m_cardBase) == -1 )
			return false;

        // Reached only when the inventory accepted the card; a -1 result returns false above and
        // leaves the clip and buttons in place.
        VisibleDecisionButton(false);
        DeleteResultCardClip();
	
		return true;
    }

	//판매버튼 누를시 
	public void ClickedSellButton()
	{
		int CardPrice = resultCardClip.m_cardBase.sellPrice;
		// The card's sellPrice goes into a CARD_SYSTEM_SELL crystal transaction; on this path the
		// card is never added to the inventory.
		GameContext.GetInstance.gameData.CrystalTransaction(TRANSACTION_TYPE.CARD_SYSTEM_SELL, CardPrice);
		
		VisibleDecisionButton(false);
		DeleteResultCardClip();
	}

	//카드 합성 대기화면에 카드 정보를 표시
	private void SetResultCardInfo(CardBase resultCard)
	{
		UI_Scene_SpecialUpgrade specialUpgradeUI = (UI_Scene_SpecialUpgrade)SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_SPECIALUPGRADE);
		if ( specialUpgradeUI != null )
		{
			Scaleform.GFx.Value pop = null;
			
			// Any state other than CARD_BUYRESULT_VIEW uses the compound-result popup.
			if ( cardBaseState == Clip_FrontfaceCard.CARDBASESTATE.CARD_BUYRESULT_VIEW )
			{
				pop = specialUpgradeUI.valueDictionary["EmptyBuyResultBase"].GetMember("equipInfor_pop");
			}
			else
			{
				pop = specialUpgradeUI.valueDictionary["EmptyCompResultBase"].GetMember("equipInfor_pop");
			}

			Clip_FrontfaceCard.SetFrontCardInfo(pop.GetMember("equipInfor_t"), resultCard, false); 
		}
	}

	private void VisibleResultViewer(bool visible)
	{
		UI_Scene_SpecialUpgrade specialUpgradeUI = (UI_Scene_SpecialUpgrade)SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_SPECIALUPGRADE);
		if ( specialUpgradeUI != null )
		{
			specialUpgradeUI.valueDictionary["EmptyBuyResultBase"].visible = visible;
			specialUpgradeUI.valueDictionary["EmptyCompResultBase"].visible = visible;
		}
	}
}
