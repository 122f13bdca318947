/*
 * Holds the player's card list and draws a test IMGUI view of it. Cards live in one List that
 * AddCard, AddCards, SetCards and the removal methods change, and that GetCard and GetCards read.
 * DrawCardInventory_Temp runs once per GUI pass. It shows up to five cards around centerIndex and
 * records clicks in firstIndex and secondIndex, whose meaning depends on isFortifying. In equip
 * mode GetSelected and EquipSelectedProcess use firstIndex. In fortify mode the Compose button
 * merges the two picked cards. MoveCenterIndex scrolls the view.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CardInventory : ICloneable
{

    // ============================= 카드를 정렬 ======================================
    
    private class Comp_EquipLevelDescendSort : IComparer<CardBase>
    {
        public Comp_EquipLevelDescendSort()
        {
            return;
        }

        /// <summary>
        /// Puts equipped cards ahead of unequipped ones, then higher levels first, and breaks ties
        /// of equal level by GetCardTypeNumber, lowest first. For two unequipped cards of levels 5
        /// and 3, the result is 3 - 5 = -2, so the level 5 card comes first. Two level 4 cards fall
        /// through to the type number comparison.
        /// </summary>
        public int Compare(CardBase x, CardBase y)
        {
            if(x.IsCardEquip && (false == y.IsCardEquip))
                return -1;
            else if(y.IsCardEquip && (false == (x.IsCardEquip)))
                return 1;
            else if(y.CardLevel == x.CardLevel)
                return x.GetCardTypeNumber().CompareTo(y.GetCardTypeNumber());
                    
            return y.CardLevel - x.CardLevel;
        }
    }

    private class Comp_EquipLevelAscendSort : IComparer<CardBase>
    {
        public Comp_EquipLevelAscendSort()
        {
            return;
        }

        /// <summary>
        /// Sorts by level alone, lowest first. Equip state and type play no part, and List.Sort is
        /// not stable, so cards of equal level end up in no defined order.
        /// </summary>
        public int Compare(CardBase x, CardBase y)
        {
            return x.CardLevel - y.CardLevel;
        }
    }

	// ========================================================= 여기까지 ==================================


    private float xScreenPre;
    /// <summary>
    /// Index of the card drawn in the middle of the five inventory buttons. MoveCenterIndex clamps
    /// it to the list and ClearForTestGUI resets it to 0.
    /// </summary>
    private int centerIndex;

    
    private List<CardBase> cardInventory = new List<CardBase>();
    /// <summary>
    /// One comparer instance of each kind is created here and reused by every sort.
    /// </summary>
    private CardInventory.Comp_EquipLevelDescendSort comp_EquipSortDescend = new CardInventory.Comp_EquipLevelDescendSort();
    private CardInventory.Comp_EquipLevelAscendSort comp_EquipSortLevelAscend = new CardInventory.Comp_EquipLevelAscendSort();

    /// <summary>
    /// Picked card index, or -1 for none. In equip mode it is the card to equip; in fortify mode it
    /// is the base card.
    /// </summary>
    private int firstIndex = -1;
    /// <summary>
    /// Catalyst card index in fortify mode, or -1. It is set only while firstIndex already points
    /// at a different card.
    /// </summary>
    private int secondIndex = -1;
    /// <summary>
    /// Selects equip mode or fortify mode. It changes how clicks in DrawCardInventory_Temp are
    /// handled and which labels ButtonString shows.
    /// </summary>
    private bool isFortifying;
    

    public CardInventory()
    {
    }

    /// <summary>
    /// Copies the card references into a new list. The two inventories can then add or remove cards
    /// independently while still sharing the same CardBase objects. Picks and the view position
    /// start fresh.
    /// </summary>
    public CardInventory(CardInventory inven)
    {
        cardInventory.Clear();
        cardInventory.AddRange(inven.cardInventory);
    }

    public int Count
    {
        get { return this.cardInventory.Count; }
    }

    public void SetCards(CardBase[] cards)
    {
        this.cardInventory.Clear();
        this.cardInventory.AddRange(cards);
    }

    public CardBase[] GetCards()
    {
        return this.cardInventory.ToArray();
    }

    public bool IsAddAble
    {
        get
        {
            // True while one more card fits, so a count of MAX_INVENTORYSLOT - 1 still allows one
            // more add.
            return ((this.cardInventory.Count + 1) <= CardConsts.MAX_INVENTORYSLOT ? true : false);
        }
    }

    public bool IsAddAbleRange(int count)
    {
        // The comparison is strict, so the count after adding must stay below MAX_INVENTORYSLOT.
        // If the limit were 20, then with 15 cards held, a batch of 5 is refused and a batch of 4
        // is accepted.
        return ((this.cardInventory.Count + count) < CardConsts.MAX_INVENTORYSLOT ? true : false);
    }
	
    /// <summary>
    /// Returns the new count, or -1 when the inventory is full and the card was not added.
    /// </summary>
    public int AddCard(CardBase card)
    {
        if(this.IsAddAble)
        {
            cardInventory.Add(card);
            
            // A card of level 3, 4 or 5 triggers an unlock call for the achievement with the same
            // number, and the call happens on every such add.
            if(card.CardLevel == 3)GameContext.GetInstance.gameData.UnlockAchievement(3);
            
            if(card.CardLevel == 4)GameContext.GetInstance.gameData.UnlockAchievement(4);
            
            if(card.CardLevel == 5)GameContext.GetInstance.gameData.UnlockAchievement(5);
            
            return this.cardInventory.Count;
        }

        return -1;
    }

    /// <summary>
    /// Adds the whole batch or nothing, as decided by IsAddAbleRange. It returns the count either
    /// way, so the result alone does not show whether the cards went in.
    /// </summary>
    public int AddCards(CardBase[] cards)
    {
        if(this.IsAddAbleRange(cards.Length))
            this.cardInventory.AddRange(cards);
        return cardInventory.Count;
    }
	
    public void RemoveCard(int index)
    {
        this.cardInventory.RemoveAt(index);
    }
    public void RemoveCard(CardBase card)
    {
        this.cardInventory.Remove(card);
    }

    public void SwapCard(int index, CardBase card)
    {
        // Replaces the card in place only when index is below Count; larger indexes are ignored.
        if(index < this.cardInventory.Count)
            this.cardInventory[index] = card;
    }

    public void Clear()
    {
        this.cardInventory.Clear();
    }
	
    /// <summary>
    /// Returns null for indexes at or past Count; only this upper bound is checked.
    /// </summary>
    public CardBase GetCard(int index)
    {
        return ((index < this.cardInventory.Count) ? this.cardInventory[index] : null);
    }
    public CardBase GetCardFromId(uint cardID)
    {
        // Returns the first card whose cardID matches, or null from List.Find when none does.
        return cardInventory.Find(delegate(CardBase card)
        {
            return (card.cardID == cardID);
        });
    }
	
    /// <summary>
    /// Shallow copy made through the copy constructor: a new list that holds the same card objects.
    /// </summary>
    public object Clone()
    {
        return new CardInventory(this);
    }
	
    /// <summary>
    /// Only the two level options are handled; any other CardSortOption leaves the order unchanged.
    /// </summary>
    public void Sort(CardSortOption sortOption)
    {
        switch(sortOption)
        {
            case CardSortOption.SORT_LEVEL_ASCEND:
            {
                this.SortLevelAscend();
            }
                break;
            case CardSortOption.SORT_LEVEL_DESCEND:
            {
                this.SortLevelDescend();
            }
                break;
        }
    }

    /// <summary>
    /// Counts the cards whose GetCardGMSUniqueID equals card_uid; an empty inventory gives 0.
    /// </summary>
    public int NumberofMatchedCardType(int card_uid)
    {
        int numOfType = 0;

        foreach(CardBase card in this.cardInventory)
        {
            if(card_uid == card.GetCardGMSUniqueID())
            {
                ++numOfType;
            }
        }
		
        return numOfType;
    }
	
    private void SortLevelAscend()
    {
        this.cardInventory.Sort(comp_EquipSortLevelAscend);
    }
	
    private void SortLevelDescend()
    {
        this.cardInventory.Sort(comp_EquipSortDescend);
    }
	#region InventoryMain

    public void Load()
    {
		
    }
	
    public void Save()
    {
		
    }

    public void InputUpdate()
    {
        if(Input.GetMouseButton(0))
        {
            if(Input.mousePosition.x > xScreenPre - float.Epsilon)
            {
                if(Input.mousePosition.x < xScreenPre + float.Epsilon)
                {
                    xScreenPre = Input.mousePosition.x;
                }
            }
        }
        else
        {
            if(Input.mousePosition.x > xScreenPre - float.Epsilon)
            {
                if(Input.mousePosition.x < xScreenPre + float.Epsilon)
                {
                    xScreenPre = Input.mousePosition.x;
                }
            }
        }
    }

    /// <summary>
    /// Builds a button label. In fortify mode the base and catalyst picks are tagged. In equip mode
    /// the pick is tagged first, then equipped cards, and all other cards show their index.
    /// drawIndex must be a valid list index.
    /// </summary>
    private string ButtonString(int drawIndex)
    {
        if(this.isFortifying)
        {
            if(this.firstIndex == drawIndex)
            {
                return ("Base_Selected : \n" + cardInventory[drawIndex].ToString());
            }
            else if(this.secondIndex == drawIndex)
            {
                return ("Catalyst_Selected : \n" + cardInventory[drawIndex].ToString());
            }
            else
            {
                return (drawIndex.ToString() + "\n" + cardInventory[drawIndex].ToString());
            }
        }
        
        if(this.firstIndex == drawIndex)
        {
            return ("Selected : \n" + cardInventory[drawIndex].ToString());
        }
        else
        {
            if(cardInventory[drawIndex].IsCardEquip)
            {
                return ("Equip : \n" + cardInventory[drawIndex].ToString());
            }
            else
            {
                
                return (drawIndex.ToString() + "\n" + cardInventory[drawIndex].ToString());
            }
        }
    }

    /// <summary>
    /// Empties the list and resets both picks and the view position, but keeps the current mode.
    /// </summary>
    public void ClearForTestGUI()
    {
        this.Clear();
        this.firstIndex = this.secondIndex = -1;
        this.centerIndex = 0;
    }

    public void DrawCardInventory_Temp()
    {
        // Small box that shows the current centerIndex.
        GUI.TextArea(new Rect(10, 10, 20, 20), centerIndex.ToString());
        
        float buttonWidth = Screen.width * 0.2f;
        // On a screen 1000 wide, buttons are 200 wide with a 50 gap, and xOffset is 300. The
        // middle card spans 300 to 500, its right neighbours start at 550 and 800, the left
        // neighbour starts at 50, and the card two to the left spans -200 to 0, off screen.
        float xOffset = (Screen.width * 0.5f) - (buttonWidth);
        float indexWidth = Screen.width * 0.05f;
        float yOffset = Screen.height * 0.25f;
        float buttonHeight = Screen.height * 0.5f;
        
        
        for(int i = -2; i < 3; ++i)
        {
            int drawIndex = this.centerIndex + i;
            
            // Skips positions before the first card or past the last, so short lists draw fewer
            // than five buttons.
            if(drawIndex < 0 || (cardInventory.Count <= drawIndex))
                continue;
            
            float buttonDrawPos_x = xOffset + (buttonWidth * i) + (indexWidth * i);
            
            if(GUI.Button(new Rect(buttonDrawPos_x, yOffset, buttonWidth, buttonHeight), this.ButtonString(drawIndex)))
            {
                if(isFortifying)
                {
                    // Picking needs at least two cards. With no base set, a click picks that card
                    // as the base, and a second click on the base clears it. The catalyst check
                    // runs in the same click but needs a different index, so that first click can
                    // only set the base. A later click on another card sets the catalyst, and
                    // clicking the catalyst again clears it.
                    if(cardInventory.Count > 1)
                    {
                        if(firstIndex < 0)
                            firstIndex = drawIndex;
                        else if(firstIndex == drawIndex)
                            firstIndex = -1;
                        
                        if(secondIndex < 0 && (0 <= firstIndex) && (firstIndex != drawIndex))
                            secondIndex = drawIndex;
                        else if(secondIndex == drawIndex)
                            secondIndex = -1;
                    }
                }
                else
                {
                    if(cardInventory.Count > 1)
                    {
                        // An equipped card cannot become the pick. Clicking the current pick
                        // clears it, and clicks on other cards are ignored while a pick exists.
                        if(firstIndex < 0 && (false == cardInventory[drawIndex].IsCardEquip))
                            firstIndex =  drawIndex;
                        else if(firstIndex == drawIndex)
                            firstIndex = -1;
                    }
                }
            }
        }
        
        if(isFortifying)
        {
            
            if(GUI.Button(new Rect(Screen.width * 0.8f, Screen.height * 0.9f, Screen.width * 0.1f, Screen.height * 0.1f), "Compose"))
            {
                if(secondIndex > -1 && firstIndex > -1)
                {
                    CardBase catalyst = cardInventory[secondIndex];
                    CardBase mainCard = cardInventory[firstIndex];
                    
                    CardBase converted = null;
                    
					// 강화에 성공하면 기본 카드를 결과 카드로 바꾼다.
                    if(CardGenerator.FortifyCards(mainCard, catalyst, out converted))
                    {
                        // The base position is written before the catalyst is removed. firstIndex
                        // therefore still names the right card even when the catalyst sits before
                        // it and the removal shifts the list.
                        cardInventory[firstIndex] = converted;
                    }
						
					// 성공 여부와 관계없이 재료 카드를 지운다.
                    cardInventory.RemoveAt(secondIndex);
                    // Both picks are cleared because the removal has shifted the indexes.
                    secondIndex = firstIndex = -1;
                }
            }
        }
		
		// Equip 모드와 Fortify 모드를 전환한다.
        if(GUI.Button(new Rect(0.0f, Screen.height * 0.9f, Screen.width * 0.1f, Screen.height * 0.1f), isFortifying ? "Fortify Mode" : "Equip Mode"))
        {
            isFortifying = !isFortifying;
            // Switching mode drops the current base pick or equip pick.
            this.firstIndex = -1;
        }
        
        if(GUI.Button(new Rect(Screen.width * 0.7f, Screen.height * 0.9f, Screen.width * 0.1f, Screen.height * 0.1f), "Clear"))
        {
            ClearForTestGUI();
        }
        
        if(Input.GetKeyDown(KeyCode.Space))
        {
            Sort(CardSortOption.SORT_TYPE_ASCEND);
        }
    }

    public CardBase GetSelected()
    {
        // Only equip mode exposes a pick; in fortify mode, or with no pick, the result is null.
        return (!isFortifying && 0 <= firstIndex ) ? cardInventory[firstIndex] : null;
    }

    /// <summary>
    /// Marks the picked card as equipped and clears the pick. The card stays in the list, and from
    /// then on the equip-mode click rule will not pick it again.
    /// </summary>
    public void EquipSelectedProcess()
    {
        if(!isFortifying && 0 <= firstIndex)
        {
            cardInventory[firstIndex].IsCardEquip = true;
            this.firstIndex = -1;
        }
    }
	
    public bool IsFortyfying
    {
        get
        {
            return this.isFortifying;
        }
    }

    /// <summary>
    /// Clamps the result to the range 0 to Count - 1. With an empty list the second check gives -1:
    /// centerIndex 0 with dis 1 becomes 1 and then -1, and drawing then skips every index.
    /// </summary>
    public void MoveCenterIndex(int dis)
    {
        centerIndex += dis;
        
        if(centerIndex < 0)
            centerIndex = 0;
        
        if(centerIndex >= cardInventory.Count)
            centerIndex = cardInventory.Count - 1;
        
    }
	#endregion

    /// <summary>
    /// Drops the list itself, unlike Clear, which keeps an empty one; the instance then holds no
    /// list at all.
    /// </summary>
    public void Unload()
    {
        this.cardInventory.Clear();
        this.cardInventory = null;
    }

    /// <summary>
    /// Lets an inventory be used as a condition: the result is true for any non-null reference.
    /// UserPocket relies on this to reject a missing inventory.
    /// </summary>
    public static implicit operator bool(CardInventory o)
    {
        return (o != null);
    }
}
