/*
 * Defines the serializable CardBase for the Ether type: the level and full-value constructors set
 * typeOfCard, Clone copies through the copy constructor that defers to the base, and
 * GetCardGMSUniqueID returns 10800 plus the level, e.g. 10802 at level 2.
 */
using System;
using UnityEngine;

[Serializable]
public class EtherCard : CardBase {
	
	//에테르 카드는 "판매 가격 증가" 타입으로 나타납니다.
	public EtherCard(int level) : base(level){
		typeOfCard = CardType.Ether;
	}
	
	public EtherCard(EtherCard card) : base(card){
	
	}
	
	public EtherCard(int level, TowerCardType effectType, bool equip, int sellPrice) : base(level, effectType, equip, sellPrice){
		typeOfCard = CardType.Ether;
	}

	public override int GetCardGMSUniqueID ()
	{	
		return 10800 + cardLevel;
	}
	
	public override object Clone ()
	{
		EtherCard card = new EtherCard(this);
		return card;
	}
	
	public override int GetCardTypeNumber ()
	{
		return (int)CardType.Ether;
	}
	
	public override string GetCardLogInfo() {
		return (StringHelper.ComposeStrings( new string[] { "CardType : ", typeOfCard.ToString(), ", Card Level : ", cardLevel.ToString() } ));
	}
}
