/*
 * Runs a test IMGUI screen for equipping inventory cards into a CardSlot and buying card packs.
 * Init empties the slot and fills the inventory with random cards. DisplayGUI then runs each GUI
 * pass. It draws the scroll buttons, pack choices and inventory view, and outside fortify mode
 * also six slot buttons with Equip and UnEquip. The slot pick lives in selectedIndex while the
 * inventory keeps its own pick, and an equip needs both. After each Equip or UnEquip press the
 * slot is handed to GameContext's game data.
 */
using System;
using UnityEngine;

public class CardTest_GUIVer
{
    public enum Package_PopUp
    {
        Level1_Pack, Level1To2_Pack, Level1To3_Pack, Level4_Pack, Level5_Pack
    }

	
    private Package_PopUp packageOption;
    private int crystal;
    private string crystalText;
    private CardSlot slot = new CardSlot();
    private CardInventory inventory = new CardInventory();
    private int selectedIndex = -1;

    public CardTest_GUIVer()
    {
    }

    public int Crystal
    {
        get
        {
            return this.crystal;
        }
        // Zero and negative values are ignored and the old amount is kept. The text field in
        // CardSlotEquip writes the field directly and does not go through this rule.
        set
        {
            if(value > 0)
            {
                this.crystal = value;
            }
        }
    }
	
    public void Init()
    {
        this.slot.ClearSlot();
        this.GenerateInventoryRandom();
    }

    private void GenerateInventoryRandom()
    {
        while(this.inventory.IsAddAble)
        {
            // Random.Range with integer bounds excludes the upper bound, so levels run from 1 to
            // 5. The loop stops once IsAddAble turns false, which leaves exactly MAX_INVENTORYSLOT
            // cards.
            this.inventory.AddCard(CardGenerator.CreateLevelFixedCardRandomly(UnityEngine.Random.Range(1, 6)));
        }
    }
	
    private void DisplayInventoryFortifyProcess()
    {
        float buttonWidth = Screen.width * 0.1f;
		
        for(var i = 0; i < 5; ++i)
        {
            // Each of the five pack buttons casts i straight to the enum, so their order follows
            // Package_PopUp. The chosen pack's label gets the Current prefix.
            if(GUI.Button(new Rect(buttonWidth * i, Screen.height * 0.8f, buttonWidth, Screen.height * 0.08f), (packageOption == (Package_PopUp)i) ? ("Current\n" + Enum.GetName(typeof(Package_PopUp), i)) : Enum.GetName(typeof(Package_PopUp), i)))
            {
                this.packageOption = (Package_PopUp)i;
            }
        }
        
        this.inventory.DrawCardInventory_Temp();

        if(GUI.Button(new Rect(Screen.width * 0.9f, Screen.height * 0.9f, Screen.width * 0.1f, Screen.height * 0.1f), "Purchase Card\nPackage"))
        {
            CardBase[] cards = this.CreateCardPackages();
            // The batch is added only when it fits under IsAddAbleRange's strict limit; otherwise
            // the generated cards are dropped.
            if(this.inventory.IsAddAbleRange(cards.Length))
            {
                this.inventory.AddCards(cards);
            }
        }
    }

    /// <summary>
    /// Maps the chosen pack to a generator call. Level1To2 and Level1To3 call CreateForifiedPackage
    /// with 2 and 3; the other packs call CreateCardPackage with the pack's level. Every enum value
    /// has a case.
    /// </summary>
    private CardBase[] CreateCardPackages()
    {
        Debug.Log(packageOption);
		
        switch(this.packageOption)
        {
            case Package_PopUp.Level1_Pack:
                return CardGenerator.CreateCardPackage(1, 5);
            case Package_PopUp.Level1To2_Pack:
                return CardGenerator.CreateForifiedPackage(2, 5);
            case Package_PopUp.Level1To3_Pack:
                return CardGenerator.CreateForifiedPackage(3, 5);
            case Package_PopUp.Level4_Pack:
                return CardGenerator.CreateCardPackage(4, 5);
            case Package_PopUp.Level5_Pack:
                return CardGenerator.CreateCardPackage(5, 5);
            default:
                return null;
        }
    }
	
    private void CardSlotEquip()
    {
        this.DisplayLeftRightButton();
        this.DisplayInventoryFortifyProcess();
		
        // Slot editing is hidden while the inventory is in fortify mode, where GetSelected returns
        // null.
        if(false == this.inventory.IsFortyfying)
        {
            float xOffset = Screen.width * 0.3f;
            float buttonWidth = Screen.width * 0.1f;
            float indexWidth = Screen.width * 0.02f;
            
            for(var i = 0; i < 6; ++i)
            {
                // On a screen 1000 wide each slot is 100 wide with a 20 gap and the row starts at
                // 300. Slot i therefore starts at 300 + 120i, and slot 5 ends at 1000.
                float xPos = xOffset + (buttonWidth * i) + (indexWidth * i);

                if(GUI.Button(new Rect(xPos, 0.0f, buttonWidth, Screen.height * 0.15f), ButtonString(i)))
                {
                    // A click picks a slot only when no slot is picked. Clicking the picked slot
                    // clears it, and other slots are ignored until then.
                    if(this.selectedIndex < 0)
                        this.selectedIndex = i;
                    else if(this.selectedIndex == i)
                        this.selectedIndex = -1;
                }
            }
            
            if(GUI.Button(new Rect(Screen.width * 0.1f, Screen.height *0.9f, Screen.width * 0.1f, Screen.height * 0.1f), "Equip"))
            {
                // 선택된 인벤토리의 카드, 선택된 슬롯의 인덱스가 장착이 가능하면 선택된 슬롯 인덱스에 선택된 인벤토리 카드를 Equip하고, 인벤토리 카드를 삭제한다.
                CardBase card = inventory.GetSelected();
				
                // For an empty slot, the card must pass IsCardEquppable before it is placed. After
                // that the slot pick is cleared and the inventory card is flagged as equipped.
                if(card != null && this.selectedIndex > -1 && this.slot.IsSlotEmpty(this.selectedIndex))
                {
                    if(this.slot.IsCardEquppable(card))
                    {
                        this.slot.EquipCardOnSlot(this.selectedIndex, card);
                        this.selectedIndex = -1;
                        this.inventory.EquipSelectedProcess();
                    }
                    else
                    {
                        Debug.Log("장착 불가능");
                    }
                }
                else if(card != null && this.selectedIndex > -1 && false == this.slot.IsSlotEmpty(selectedIndex))
                {
                    // For an occupied slot, a card for which IsCardSameType returns false replaces
                    // the current card, which is unequipped first. A card for which it returns
                    // true is refused.
                    if(false == card.IsCardSameType(slot.GetCardFromSlot(selectedIndex)))
                    {
                        this.slot.UpequipCardOnSlot(this.selectedIndex);
                        this.slot.EquipCardOnSlot(this.selectedIndex, card);
                        this.inventory.EquipSelectedProcess();
                        this.selectedIndex = -1;
                    }
                    else
                    {
                        Debug.Log("장착 불가능");
                    }
                }

                // Runs on every Equip press, whether or not anything changed.
                GameContext.GetInstance.gameData.SetCardSlot(this.slot);
            }


            if(GUI.Button(new Rect(Screen.width * 0.2f, Screen.height *0.9f, Screen.width * 0.1f, Screen.height * 0.1f), "UnEquip"))
            {
                // UnEquip acts only on a picked slot that holds a card, and then clears the slot
                // pick.
                if(this.selectedIndex > -1 && false == this.slot.IsSlotEmpty(selectedIndex))
                {
                    this.slot.UpequipCardOnSlot(this.selectedIndex);
                    this.selectedIndex = -1;
                }

                GameContext.GetInstance.gameData.SetCardSlot(this.slot);
            }
        }
		
        GUI.TextArea(new Rect(Screen.width * 0.2f, 0.0f, Screen.width * 0.1f, Screen.height * 0.025f), "Crystal");
        // The field is filled from crystal on each pass, so any typed text is parsed back into
        // crystal below and shown again on the next pass.
        crystalText = GUI.TextField(new Rect(Screen.width * 0.2f, Screen.height * 0.025f, Screen.width * 0.1f, Screen.height * 0.025f), this.crystal.ToString());
        // An empty field leaves crystal unchanged.
        if(crystalText.Length > 0)
        {
            var currentValue = 0;
            // Builds the number digit by digit: i is the place value of the character at position
            // Length - 1 - i. For 305, the '3' adds 300, the '0' adds nothing and the '5' adds 5.
            // Any other character adds nothing but still takes a place, so 3a5 reads as 305.
            for(var i = crystalText.Length - 1; i >= 0; --i)
            {
                switch(crystalText[crystalText.Length - 1 - i])
                {
                    case '0':
                        break;
                    case '1':
                        currentValue += (int)Mathf.Pow(10, i) * 1;
                        break;
                    case '2':
                        currentValue += (int)Mathf.Pow(10, i) * 2;
                        break;
                    case '3':
                        currentValue += (int)Mathf.Pow(10, i) * 3;
                        break;
                    case '4':
                        currentValue += (int)Mathf.Pow(10, i) * 4;
                        break;
                    case '5':
                        currentValue += (int)Mathf.Pow(10, i) * 5;
                        break;
                    case '6':
                        currentValue += (int)Mathf.Pow(10, i) * 6;
                        break;
                    case '7':
                        currentValue += (int)Mathf.Pow(10, i) * 7;
                        break;
                    case '8':
                        currentValue += (int)Mathf.Pow(10, i) * 8;
                        break;
                    case '9':
                        currentValue += (int)Mathf.Pow(10, i) * 9;
                        break;
                }
            }

            if(this.crystal != currentValue)
                this.crystal = currentValue;
        }
    }
	
    /// <summary>
    /// Scrolls the inventory view by one card; MoveCenterIndex keeps the center inside the list.
    /// </summary>
    private void DisplayLeftRightButton()
    {
        if(GUI.Button(new Rect(Screen.width * 0.45f, Screen.height * 0.9f, Screen.width * 0.05f, Screen.height * 0.1f), "<<"))
        {
            this.inventory.MoveCenterIndex(-1);
        }
		
        if(GUI.Button(new Rect(Screen.width * 0.5f, Screen.height * 0.9f, Screen.width * 0.05f, Screen.height * 0.1f), ">>"))
        {
            this.inventory.MoveCenterIndex(1);
        }
    }
	
    /// <summary>
    /// Slot labels are 1-based, so index 0 shows as Slot[1]. A filled slot adds the card's text,
    /// and the picked slot gets the Selected prefix.
    /// </summary>
    private string ButtonString(int index)
    {
        string slotIndex = (index + 1).ToString();
        if(slot.IsSlotEmpty(index))
        {
            if(this.selectedIndex == index)
            {
                return "Selected Slot[" + slotIndex + "]";
            }
            else
            {
                return "Slot[" + slotIndex + "]";
            }
        }
        else
        {
            CardBase card = slot.GetCardFromSlot(index);
            if(this.selectedIndex == index)
            {
                return "Selected Slot[" + slotIndex + "]\n" + card.ToString();
            }
            else
            {
                return "Slot[" + slotIndex + "]\n" + card.ToString();
            }
        }
    }

    public void DisplayGUI()
    {
        this.CardSlotEquip();
    }
}
