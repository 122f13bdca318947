using Scaleform.GFx;
using UnityEngine;

public class Clip_BuyCardBasePlate : Clip_CardBasePlate
{
	public CardResultViewer resultViewer;
	public uint selectedBuyCardIdx;

	private GameObject frontCardObj;

	/// <summary>
	/// Each bought card gets a new random unique ID before display, replacing any ID it came with;
	/// the array must hold no nulls.
	/// </summary>
	public void SetBoughtCard( CardBase[] cards )
	{
		uint idx = 0;
		foreach (CardBase card in cards)
		{
			card.cardID = CardSystemManager.GetInstance.GetUniqueRandomNumber();
			AddCard(idx, card);
			++idx;
		}
	}

	public CardBase GetBoughtCard( uint index )
	{
		Clip_Card tempCard = GetClipCard(index);
		if ( tempCard == null)
			return null;

		return 	tempCard.m_cardBase;
	}
	
	private void AddCard(uint index, CardBase cardInfo)
	{
		GameObject obj = (GameObject)Instantiate (Resources.Load ("CardClip_BackfaceCard"));
		obj.transform.parent = transform;

		// Cards are laid out left to right, cardGap apart, starting at the plate's first card
		// position.
		int tempX = cardGap * (int)index;

		Clip_BackfaceCard tempCard = obj.GetComponent<Clip_BackfaceCard>();
		tempCard.SetCardBase(cardInfo);
		tempCard.SetPosition(tempX, 0);
		++curAddedCardCnt;
		CalculateScrollRange();
	}
	

	//구매 카드중에 1가지 카드를 선택
	// -> Result Card가 준비되면 기존 카드는 비활성화 함 (또는 제거),  
	// Result Card Window를 활성화 시킴
	public void SelectBackfaceCard( uint cardIdx )
	{
		selectedBuyCardIdx = cardIdx;
        SetVisibleChilds(false);
        resultViewer.MakeResultCardClip("EmptyBuyResultBase", GetBoughtCard(cardIdx), Clip_FrontfaceCard.CARDBASESTATE.CARD_BUYRESULT_VIEW);
		resultViewer.VisibleDecisionButton(true);
		dragable = false;
	}

	// Remove Bought Selected Card 
	public int DeleteSelectedCard()
	{
		DeleteClipCard( selectedBuyCardIdx );
		ResetCardPosition();

		dragable = true;

		return curAddedCardCnt;
	}

	//합성결과를 가져가기를 선택하였을때 
	public void DisplayPrevBaseClip()
	{
		UI_Scene_SpecialUpgrade specialUpgradeUI = (UI_Scene_SpecialUpgrade)SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_SPECIALUPGRADE);

		// No bought cards are left, so the empty placeholder is shown instead of the plate.
		if ( curAddedCardCnt == 0 )
		{
            // emptyBase visible on 카드 구입시에 카드를 모두 소진하면 BuyCardBasePlate visible off + EmptyBase visible on 한다.

            specialUpgradeUI.valueDictionary["EmptyBase"].visible = true;
		}
		else
		{
            // 다시 초기 화면으로 돌아가기 위해 활성화시킴.
            OnEnable();
		}

        SetVisibleChilds(true);
    }
}
