/*
 * Bundles a user's crystal count, card inventory and card slot. Both constructors are private, so
 * instances come from CreateUserPocket or Clone. Setters replace the inventory or slot only when
 * given a non-null object, checked through each type's bool conversion.
 */
using System;
using UnityEngine;

public class UserPocket : ICloneable
{
    private int crystal;
    private CardInventory cardInventory;
    private CardSlot userCardSlot;

    // 생성자 및 초기화 //

    private UserPocket()
    {
        this.userCardSlot = new CardSlot();
        this.cardInventory = new CardInventory();
        this.crystal = 0;
    }

    
    /// <summary>
    /// Clones both containers so the copy has its own inventory list and slot. The inventory clone
    /// still shares the card objects.
    /// </summary>
    private UserPocket(UserPocket pocket)
    {
        this.cardInventory = (CardInventory)pocket.cardInventory.Clone();
        this.crystal = pocket.crystal;
        this.userCardSlot = (CardSlot)pocket.userCardSlot.Clone();
    }

    private bool Init(int userCrystal, CardInventory inven, CardSlot cardSlot)
    {
        // Both arguments must be non-null through their bool conversion; otherwise nothing is
        // assigned.
        if(inven && cardSlot)
        {
            this.crystal = userCrystal;
            this.cardInventory = inven;
            this.userCardSlot = cardSlot;
            return true;
        }
        return false;
    }

    public void SetCardSlot(CardSlot slot)
    {
        if(slot)
        {
            this.userCardSlot = slot;
        }
    }

    // ==================================================================== //

    public CardInventory GetCardInventory
    {
        get
        {
            return this.cardInventory;
        }
    }
    
    public CardSlot GetCardSlot
    {
        get
        {
            return this.userCardSlot;
        }
    }

    public int UserCrystal
    {
        get
        {
            return this.crystal;
        }
        set
        {
            this.crystal = value;
            
            // A negative amount is stored as 0.
            if(this.crystal < 0)
            {
                this.crystal = 0;
                return;
            }
        }
    }

    public void SetUserCardInventory(CardInventory inven)
    {
        if(inven)
        {
            this.cardInventory = inven;
        }
    }
    
    public static UserPocket CreateUserPocket(int userCrystal, CardInventory inven, CardSlot cardSlot)
    {
        UserPocket pocket = new UserPocket();
        
        // The pocket is returned whether Init succeeds or not. On failure it keeps the empty
        // inventory, empty slot and zero crystals from the private constructor.
        if(pocket.Init(userCrystal, inven, cardSlot))
            return pocket;
        
        return pocket;
    }

    public void Print()
    {
        String res = StringHelper.ComposeStrings( "Crystal : ", this.crystal.ToString(), "\n", this.userCardSlot.GetInfoString());
    }
	
    public object Clone()
    {
        UserPocket pocket = new UserPocket(this);
        return pocket;
    }
}
