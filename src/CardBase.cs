/*
 * Base type for collectible cards, holding level, sell price, ID, equip flag and card type, with
 * random creation and cloning. CreateCardRandomly picks a level from 1 to 5 and one of three
 * subtypes. CloneCard dispatches to the subtype's own Clone according to the stored card type.
 */
using System;
using UnityEngine;

[Serializable]
public class CardBase : ICloneable
{
	protected bool isCardEquipped;
	protected CardType typeOfCard;

	protected int cardLevel = 1;
	protected int m_sellPrice;

	protected uint m_cardID;

	public Clip_Card m_clipCard;

	protected CardBase() { }
	
	protected CardBase(int level)
	{
		cardLevel = level;
	}

	/// <summary>
	/// Copies level, ID, type and sell price; the equip flag and m_clipCard are not copied.
	/// </summary>
	protected CardBase(CardBase card)
	{
		cardLevel = card.CardLevel;
		m_cardID = card.cardID;
		this.typeOfCard = card.GetCardType;
		sellPrice = card.sellPrice;
	}

	protected CardBase(int level, TowerCardType effectType, bool equip, int sellPrice)
	{
		cardLevel = level;
		isCardEquipped = equip;
		this.sellPrice = sellPrice;
		typeOfCard = CardType.None;
	}

	public virtual string GetCardLogInfo()
	{
		return string.Empty;
	}
	public virtual int GetCardGMSUniqueID()
	{
		return 0;
	}

	#region - Properties
	public CardType GetCardType		{ get { return typeOfCard; } }
	public bool IsCardEquip			{ get { return isCardEquipped; } set { isCardEquipped = value; } }
	public int CardLevel			{ get { return cardLevel; } }
	#endregion

	#region - Method

	public int sellPrice
	{
		get { return m_sellPrice; }
		set { m_sellPrice = value; }
	}

	public uint cardID
	{
		get { return m_cardID; }
		set { m_cardID = value; }
	}

	/// <summary>
	/// Compares runtime classes, so two cards of the same subclass match whatever their levels.
	/// </summary>
	public virtual bool IsCardSameType(CardBase card)
	{
		return card.GetType().Equals(this.GetType()); 
	}

	public virtual int GetCardTypeNumber()
	{
		return 0;
	}

	public virtual void PrintCardInfo()
	{
		Debug.Log(
			StringHelper.ComposeStrings(
				"Card Type : " + GetType().ToString()
				+ " Card Level : " + cardLevel.ToString()
				));
	}

	public override string ToString()
	{
		return StringHelper.ComposeStrings
			(
				"Card Type : ", GetType().ToString()
				+ "\nCard LV : " + cardLevel		
			);
	}


	public static CardBase CreateCardRandomly()
	{
		// Integer Random.Range excludes its upper bound, giving levels 1 to 5 and type values 0 to
		// 2. A value matching none of the three cases returns null.
		int level = UnityEngine.Random.Range(1, 6);
		CardType cardType = (CardType)UnityEngine.Random.Range(0, 3);
		CardBase retunValue = null;
		switch(cardType)
		{
		case CardType.CoreShield:
			retunValue = new CoreCard(level);
			break;
		case CardType.Ether:
			retunValue = new EtherCard(level);
			break;
			
		case CardType.NormalTower:
			retunValue = new TowerCard(level);
			break;
		}
		return retunValue;
	}


	public void Save()
	{
		
	}

	public void Load()
	{
		
	}
	#endregion

	#region Clonable
	/// <summary>
	/// Builds the copy through the copy constructor, so the result's runtime class is CardBase.
	/// </summary>
	public virtual object Clone()
	{
		return new CardBase(this);
	}

	/// <summary>
	/// Returns null when the stored type is not one of the three handled kinds.
	/// </summary>
	public static CardBase CloneCard(CardBase card)
	{
		switch(card.GetCardType)
		{
		case CardType.CoreShield:
			CoreCard coreCard = card as CoreCard;
			return coreCard.Clone() as CardBase;
		case CardType.Ether:
			EtherCard etherCard = card as EtherCard;
			return etherCard.Clone() as CardBase;
		case CardType.NormalTower:
			TowerCard towerCard = card as TowerCard;
			return towerCard.Clone() as CardBase;
		}

		return null;
	}

	#endregion
}
