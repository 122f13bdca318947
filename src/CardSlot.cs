/*
 * Keeps a fixed row of CardConsts.MAX_CARDSLOT card references, where null marks an empty slot.
 * The equip, unequip, swap and clear calls also set or reset the IsCardEquip flag of each card
 * they move. The equip calls refuse a card when IsCardSameType matches any card already slotted.
 * SetCards and the copy constructor copy references without touching any flags. CardSlotTest
 * lazily builds one slot filled with random cards.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardSlot : System.ICloneable {
	
	/// <summary>
	/// The index is the slot number, and the length does not change after construction.
	/// </summary>
	private CardBase[] slots;
	
	public CardSlot()
	{
		this.slots = new CardBase[CardConsts.MAX_CARDSLOT];
		for(int i = 0; i < CardConsts.MAX_CARDSLOT; ++i)
		{
			slots[i]=null;
		}
	}
	
	public CardSlot(CardSlot slot)
	{
		this.slots = new CardBase[CardConsts.MAX_CARDSLOT];
		for(int i = 0; i < CardConsts.MAX_CARDSLOT; ++i)
		{
			// This copies references, so both slots hold the same CardBase objects.
			slots[i]=slot.slots[i];
		}
	}
	
	public bool IsCardEquppable(CardBase card)
	{
		// This checks every occupied slot, including the target slot of a replace. A card with no
		// slotted cards to compare against is accepted.
		foreach(CardBase multipleCheck in slots)
		{
			if(multipleCheck!=null)
			{
				if(multipleCheck.IsCardSameType(card))
				{
					return false;
				}
			}
		}
		
		return true;
	}
	
	public int[] GetEmptySlotNumbers()
	{
		List<int> retVal = new List<int>();
		
		for(int i = 0; i < CardConsts.MAX_CARDSLOT; ++i)
		{
			if(slots[i] == null)
			{
				retVal.Add(i);
			}
		}
		
		return retVal.ToArray();
	}
	
	public bool EquipCardOnSlot(int slotNumber, CardBase card)
	{
		if(slotNumber >= CardConsts.MAX_CARDSLOT || slotNumber < 0 ||card == null)
		{
			return false; //전달 인자가 잘못되었습니다.
		}
		
		if(!IsCardEquppable(card))
			return false; //Check has to prevent same type cards to be slotted
		
		// The replaced card's flag is cleared here because its reference is lost at the next
		// assignment.
		if(slots[slotNumber] != null)
			slots[slotNumber].IsCardEquip = false;
		
		slots[slotNumber] = card;
		
		card.IsCardEquip = true;
			
		return true;
	}
	
	//해당 카드를 슬롯중 비어있는 자리에 장착합니다.
	//장착에 실패했다면 -1을 반환합니다.
	//같은 카드가 장착되어 있을 경우 실패합니다.
	public int EquipCardOnSlot(CardBase card)
	{
		if(card == null)
			return -1;
		
		if(!IsCardEquppable(card)) //Card with same type already equipped
			return -1;
		
		// This is first fit. With slots 0 and 2 filled and slot 1 empty, the card lands in slot 1
		// and 1 is returned.
		for(int i = 0; i < CardConsts.MAX_CARDSLOT; ++i)
		{
			if(slots[i]==null)
			{
				slots[i] = card;
				slots[i].IsCardEquip = true;
				return i;
			}	
		}
		
		return -1;
	}
	
	public CardBase UpequipCardOnSlot(int slotNumber)
	{
		if(slotNumber >= CardConsts.MAX_CARDSLOT || slotNumber < 0)
		{
			return null; //전달 인자가 잘못되었습니다.
		}
		
		CardBase retVal = slots[slotNumber];
		
		// An out-of-range index and an empty slot both give null, so the caller cannot tell them
		// apart.
		if(retVal == null)
		{
			return null;
		}
		
		retVal.IsCardEquip = false;
		slots[slotNumber] = null;
		
		return retVal;
	}
	
	public CardBase GetCardFromSlot(int slotNumber)
	{
		if(slotNumber >= CardConsts.MAX_CARDSLOT || slotNumber < 0)
		{
			return null;
		}
		
		if(slots[slotNumber]==null)
		{
			return null;
		}
		
		return slots[slotNumber];
	}
	
	public CardBase SwapCardFromSlot(int slotNumber, CardBase card)
	{
		// Unlike EquipCardOnSlot, this throws instead of returning false, and it skips the
		// same-type check.
		if(slotNumber >= CardConsts.MAX_CARDSLOT || slotNumber < 0 || card == null)
		{
			throw new System.ArgumentException("잘못된 인자가 전달되었습니다.");
		}
		
		CardBase retVal = slots[slotNumber];
		
		// An empty target slot makes retVal null, so there is no old card to flag.
		if(retVal != null)
			retVal.IsCardEquip = false;
		card.IsCardEquip = true;
		slots[slotNumber] = card;
		return retVal;
	}
	
	public bool IsSlotEmpty(int slotNumber)
	{
		// There is no range check here, so an index outside the array throws
		// IndexOutOfRangeException.
		return (this.slots[slotNumber]==null);
	}
	
	public void SetCards(CardBase[] cards)
	{
		// Only the first min(cards.Length, MAX_CARDSLOT) slots are overwritten. For example, a
		// two-card array replaces slots 0 and 1, and later slots keep their cards. Flags and the
		// same-type rule are not applied.
		for(int i = 0; i < CardConsts.MAX_CARDSLOT; ++i)
		{
			if(cards.Length > i)
				slots[i]=cards[i];
		}
	}
	
	public CardBase[] GetCards()
	{
		// This compacts the occupied slots, so indices in the result no longer match slot numbers.
		List<CardBase> retVal = new List<CardBase>();
		
		foreach(CardBase cardCheck in slots)
		{
			if(cardCheck != null)
			{
				retVal.Add(cardCheck);
			}
		}

		return retVal.ToArray();
	}

	public CardBase[] GetCards_includeNULL() {
		// This hands out the internal array itself, so any writes by the caller change the slot
		// directly.
		return slots;
	}
	
	
	
	public void ClearSlot()
	{
		for(int i = 0; i < CardConsts.MAX_CARDSLOT; ++i)
		{
			if(slots[i] != null)
			{
				slots[i].IsCardEquip = false;
				slots[i] = null;
			}
		}
	}
	
	public object Clone()
	{
		return new CardSlot(this);
	}
	
	public void PrintSlotInfo()
	{
		for(int i = 0; i < CardConsts.MAX_CARDSLOT; ++i)
		{
			if(this.slots[i] != null)
				Debug.Log("Slot["+i+"] "+this.slots[i].ToString());
			else
				Debug.Log("Slot["+i+"] is Empty");
			}
	}
	
	public string GetInfoString()
	{
		string retVal = System.String.Empty;
		for(int i = 0; i < CardConsts.MAX_CARDSLOT; ++i)
		{
			if(this.slots[i] != null)
				retVal += ("\nSlot["+i+"] "+this.slots[i].ToString());
			else
				retVal += ("\nSlot["+i+"] is Empty");
		}
			
		return retVal;	
	}
	
	public static implicit operator bool (CardSlot o)
	{
		// The object cast forces a reference comparison. This conversion is what lets callers
		// write if(cardSlot).
		return !((object)o == null);
	}
}

public static class CardSlotTest
{
	private static CardSlot slot = null;
	public static void Init()
	{
		slot = new CardSlot();
		
		bool cond = true;
		int chk = 0;
		
		while(cond)
		{
			// The index advances only after a successful equip. A rejected draw, such as a
			// same-type card, retries the same slot with a new card of level 1 to 5, since the int
			// Range excludes its upper bound.
			if(slot.IsSlotEmpty(chk) && slot.EquipCardOnSlot(chk,CardGenerator.CreateLevelFixedCardRandomly(Random.Range(1,6))))
			{
				chk ++;
				if(chk == CardConsts.MAX_CARDSLOT)
					break;
			}
		}
	}
	
	public static CardSlot GetSlot()
	{
		if(slot ==null)
		{
			Init();
		}
		
		return slot;
	}
}
