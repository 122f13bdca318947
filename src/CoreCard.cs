/// <summary>
/// A CardBase for the CoreShield type: the level and full-value constructors set typeOfCard, the
/// copy constructor and Clone defer to the base copy, and GetCardGMSUniqueID returns 10900 plus the
/// level, e.g. 10903 at level 3.
/// </summary>
public class CoreCard : CardBase {
	
	//코어 방어막은 "쿨타임 감소" 타입으로 나타납니다.
	public CoreCard(int level) : base(level){
		typeOfCard = CardType.CoreShield;
	}
	
	public CoreCard(CoreCard card) : base(card){
	
	}
	public CoreCard(int level, TowerCardType effectType, bool equip,int sellPrice) : base(level, effectType, equip, sellPrice){
		typeOfCard = CardType.CoreShield;
	}
	
	public override int GetCardGMSUniqueID ()
	{	
		return 10900 + cardLevel;
	}
	
	public override string GetCardLogInfo() {
		return (StringHelper.ComposeStrings( new string[] { "CardType : ", typeOfCard.ToString(), ", Level : ", cardLevel.ToString() } ));
	}

	public override object Clone ()
	{
		CoreCard card = new CoreCard(this);
		return card;
	}
	
	public override int GetCardTypeNumber ()
	{
		return (int)CardType.CoreShield;
	}
}
