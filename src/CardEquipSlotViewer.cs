using UnityEngine;

/// <summary>
/// Shows clones of the equipped cards at "slotpointN" anchors, with N counted from 1.
/// </summary>
public class CardEquipSlotViewer : MonoBehaviour
{
	//선택된 카드를 저장할 장소
	public const string slotViewCardTag = "SlotViewCard";

	private Clip_FrontfaceCard[] slots = new Clip_FrontfaceCard[CardConsts.MAX_CARDSLOT];	

	//카드 장착 슬롯에 카드 즉시 표시
	private void CardEquipToSlot(uint index, CardBase cardInfo)
	{
		//slot에 카드 정보 표시
		GameObject viewCardObj = (GameObject)Instantiate (Resources.Load ("CardClip_ViewSlotCard"));
		viewCardObj.tag = slotViewCardTag;

		Clip_FrontfaceCard viewCard = viewCardObj.GetComponent<Clip_FrontfaceCard>();

		// Slot index 0 goes to "slotpoint1".
		viewCard.parentClipName = "slotpoint"+(index+1);
		
		//Card 정보
		CardBase tempCard = CardBase.CloneCard(cardInfo);
		viewCard.SetCardBase(tempCard);
		// Unlike the compound slots, the view's card ID is the slot index, so a click returns the
		// slot to unequip rather than an inventory ID.
		viewCard.SetCardIdx(index);
		viewCard.SetCardBaseState(Clip_FrontfaceCard.CARDBASESTATE.EQUIP_SLOT_VIEW);

		slots[index] = viewCard;
	}

	public bool CardEquipToSlot(uint selectInven_cardidx)
	{
		//데이터 처리 
		CardBase selectCard = CardSystemManager.GetInstance.GetCardFromInventory_ID(selectInven_cardidx);

		// -1 means no free slot, and nothing changes in that case.
		int emptySlotindex = CardSystemManager.GetInstance.EquipCardOnSlot(selectCard);

		if ( emptySlotindex == -1 ) 
			return false;

		//카드 선택 상태는 장착상태로 변경
		Clip_FrontfaceCard selectcard = (Clip_FrontfaceCard)selectCard.m_clipCard;
		selectcard.SetCardSelectState( Clip_FrontfaceCard.CARD_SELECTSTATE.Equip );

		//장착한 카드를 Event_UI에 표시
		CardEquipToSlot((uint)emptySlotindex, selectCard);

		return true;
	}

	//장착한 카드를 슬롯에서 클릭하면 장착 해제
	public void OnClicked_FrontCard_EquipSlot(uint cardIdx)
	{
		//데이터 처리
		CardBase unequipCard = CardSystemManager.GetInstance.UnEquipCardOnSlot( (int)cardIdx );

		if ( unequipCard != null )
		{
			//장착해제 연출을 위해서 인벤토리에 있는 카드를 찾아 카드 상태를 변경
			CardBase backcard = CardSystemManager.GetInstance.GetCardFromInventory_ID(unequipCard.cardID);
			
			Clip_FrontfaceCard tempCard = (Clip_FrontfaceCard)backcard.m_clipCard;
			tempCard.SetCardSelectState( Clip_FrontfaceCard.CARD_SELECTSTATE.NonSelect );

			DestroyObject(slots[cardIdx].gameObject);
		}

	}

	//카드 장착 슬롯의 배열를 초기화
	public void SetSlotCards(CardBase[] slots)
	{
		uint slotNumber = 0;
		foreach (CardBase slot in slots)
		{
			if (slot == null)
			{
				++slotNumber;
				continue;
			}

			CardEquipToSlot(slotNumber++, slot);
		}
	}
}
