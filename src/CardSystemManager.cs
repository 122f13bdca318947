/*
 * Runs the card shop and card management on the inventory and slot of one UserPocket, reached
 * through Singleton<CardSystemManager>. StartShop binds both and reissues card IDs; CloseShop
 * writes a new pocket back to the game data and unbinds them. Several methods dereference
 * inventory or cardSlot unchecked and so need StartShop first. Purchases deduct crystals and add
 * generated cards. Random cards take a level from a cumulative percentage table and a type from
 * GenerateCardType. Fortifying merges two cards with a chance of CardConsts.fortifyChanceBase
 * raised to a power that grows with level and level gap.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class CardSystemManager{
	
	/// <summary>
	/// These are bound by StartShop and nulled by Reset. Most wrappers below test them through
	/// their implicit bool conversions and fall back to a default result.
	/// </summary>
	CardInventory inventory;
	CardSlot cardSlot;
	
	/// <summary>
	/// This is written only by FortifyCardOnInventory. The FortifyCards parameter with the same
	/// name hides this field.
	/// </summary>
	CardBase baseCard;
	CardBase catalCard;
	
	private CardSystemManager(){}
	
	public static CardSystemManager GetInstance { 
		get { 
			return Singleton<CardSystemManager>.GetInstance; 
		} 
	}
	
	/////////Shop functions
	
	public bool IsAbleToPurchase(int price) {
		return GameContext.GetInstance.gameData.GetUserCrystal >= price;
	}
	
	public CardSystemMsg AddLevelFixedCardPackages(int level, int num, int price)
	{
		if(IsAbleToPurchase(price))
		{
			// The price is passed negated so the transaction subtracts it, and the cards are
			// created only after the deduction.
			GameContext.GetInstance.gameData.CrystalTransaction(TRANSACTION_TYPE.CARD_SYSTEM_PURCHASE,-price);
			CardBase[] cards = CardGenerator.CreateCardPackage(level, num);
			inventory.AddCards(cards);
			return CardSystemMsg.Success;
		}
		
		return CardSystemMsg.PriceIsNotEnough;
	}
	
	///Callback for Random Level card packages buttons
	public CardSystemMsg AddRandomLevelCardPackages(int maxLevel, int num, int price)
	{
		if(IsAbleToPurchase(price))
		{
			GameContext.GetInstance.gameData.CrystalTransaction(TRANSACTION_TYPE.CARD_SYSTEM_PURCHASE,-price);
			CardBase[] cards = CardGenerator.CreateForifiedPackage(maxLevel, num);
			inventory.AddCards(cards);
			return CardSystemMsg.Success;
		}
		return CardSystemMsg.PriceIsNotEnough;
	}
	
	public CardBase[] CreateFixedCardPackages(int level, int num)
	{
		// A level outside 1..5 yields an array of num nulls, because CreateLevelFixedCardRandomly
		// returns null for it.
		CardBase[] cardpack = new CardBase[num];
		for(int i=0; i<num; i++)
		{
			cardpack[i] = this.CreateLevelFixedCardRandomly(level);
		}
		return cardpack;
	}
	
	/*this method can generate random level card
	 specified paramter 'num' determine how many cards returned
	 and 'minLV', 'maxLV' determines range of returned cards' value
	*/
	public CardBase[] CreateRandomLVCard(int num, int minLV, int maxLV){
		
		// Each card gets a level in [minLV, maxLV] and a unique ID. Its sell price is 2 to the
		// level (for example 8 at level 3), unless the hub switch selects CardGenerator.sellPrices
		// at the level index.
		CardBase[] cardpack = new CardBase[num];
		for (int i =0; i<num; i++)
		{
			// The int overload of Range excludes its upper bound, hence maxLV+1: minLV 2 and maxLV
			// 4 give level 2, 3 or 4. A level outside 1..5 makes the card null, and the price line
			// then throws.
			cardpack[i] = this.CreateLevelFixedCardRandomly(UnityEngine.Random.Range(minLV, maxLV+1));
			
			// =dratadex= change to use GMS card price data
			if	(!ComponentSwitch.dratadexHub)
				cardpack[i].sellPrice = (int)Mathf.Pow(2, (float)cardpack[i].CardLevel);
			else
				cardpack[i].sellPrice = CardGenerator.sellPrices[cardpack[i].CardLevel];
			
			// Each ID is made unique against the bound inventory only, not against the other cards
			// of this package.
			cardpack[i].cardID = GetUniqueRandomNumber();
		}
		
		return cardpack;
	}
	
	public enum CARD_CREATION_FLAG {
		LV1TOLV5, LV2TOLV5, LV3TOLV5
	}
    /// <summary>
    /// 조건에 따른, 랜덤한 카드를 만듭니다. 직접 레벨을 지정하는 게 아닌, 레벨 분포가 다릅니다. CARD_CREATION_FLAG에서 확인하세요.
    /// </summary>
    /// <param name="flag"> 카드 레벨 분포를 확인하세요. </param>
    /// <returns></returns>
	public CardBase CreateRandomCard( CARD_CREATION_FLAG flag ){
		
		switch( flag ){
		case CARD_CREATION_FLAG.LV1TOLV5 :	
			return CreateRandomCardLv1ToLv5();
		
		case CARD_CREATION_FLAG.LV2TOLV5 :
			return CreateRandomCardLv2ToLv5();	
			
		case CARD_CREATION_FLAG.LV3TOLV5 :
			return CreateRandomCardLv3ToLv5();
			
		default:
			// This is reached only by a flag value outside the three named ones.
			return null;
		
		}
		
	}
	
	/// \~english
    /// List of Rate is {41%, 80%, 93%, 98%, 100%}
    /// \~korean
    /// 확률은 {41%, 80%, 93%, 98%, 100%} 입니다.
    /// \~
    ///
    private CardBase CreateRandomCardLv1ToLv5(){
		
		// These are cumulative thresholds: the first entry above rand picks level i+1, so the
		// chances are 41, 39, 13, 5 and 2 percent. For example, rand 85 passes 41 and 80 and stops
		// at 93, giving level 3.
		float[] percentage = new float[]{41,80,93,98,100};
		float rand = UnityEngine.Random.RandomRange(0f,100f);
		
		for(int i=0; i<5; i++){
			
			if(percentage[i]-rand>0){
				 
				// The type is drawn separately from the level.
				CardType cardType = this.GenerateCardType();
					
				CardBase card = null;

				switch( cardType ){
				
					case CardType.CoreShield :
						card = new CoreCard(i+1);
					break;
					
					case CardType.Ether :
						card = new EtherCard(i+1);
					break;
					
					case CardType.NormalTower :
						card = new TowerCard(i+1);
					break;
				
				}
				

				// =dratadex= change to use GMS card price data
				if	(!ComponentSwitch.dratadexHub)
					card.sellPrice = (int)Mathf.Pow(2, (float)card.CardLevel);
				else
					card.sellPrice = CardGenerator.sellPrices[card.CardLevel];
				
				return card; //일단 랜덤한 레벨이 나오면 제공한다.
			}
		}
		
		// This is reached only if no threshold exceeds rand, which needs rand of 100.
		return null;
	}

	/// \~english
    /// List of Rate is {0%, 49%, 80%, 95%, 100%}
    /// \~korean
    /// 확률은 {0%, 49%, 80%, 95%, 100%}
    /// \~
    ///
    private CardBase CreateRandomCardLv2ToLv5(){
		
		// A zero threshold can never exceed a non-negative rand, so level 1 is skipped. Levels 2
		// to 5 come with 49, 31, 15 and 5 percent; for example, rand 60 gives level 3.
		float[] percentage = new float[]{0, 49,80,95,100};
		float rand = UnityEngine.Random.RandomRange(0f,100f);
		
		for(int i=0; i<5; i++){
			
			if(percentage[i]-rand>0){
				 
				CardType cardType = this.GenerateCardType();
					
				CardBase card = null;

				switch( cardType ){
				
					case CardType.CoreShield :
						card = new CoreCard(i+1);
					break;
					
					case CardType.Ether :
						card = new EtherCard(i+1);
					break;
					
					case CardType.NormalTower :
						card = new TowerCard(i+1);
					break;
				
				}
				
				// =dratadex= change to use GMS card price data
				if	(!ComponentSwitch.dratadexHub)
					card.sellPrice = (int)Mathf.Pow(2, (float)card.CardLevel);
				else
					card.sellPrice = CardGenerator.sellPrices[card.CardLevel];
				return card; //일단 랜덤한 레벨이 나오면 제공한다.
			}
		}
		
		return null;
	}

	/// \~english
    /// List of Rate is {0%, 0%, 45%, 85%, 100%}
    /// \~korean
    /// 확률은 {0%, 0%, 45%, 85%, 100%} 입니다.
    /// \~
    ///
    private CardBase CreateRandomCardLv3ToLv5(){
		
		// Levels 1 and 2 are skipped, and levels 3, 4 and 5 come with 45, 40 and 15 percent. For
		// example, rand 90 gives level 5.
		float[] percentage = new float[]{0,0,45,85,100};
		float rand = UnityEngine.Random.RandomRange(0f,100f);
		
		for(int i=0; i<5; i++){
			
			if(percentage[i]-rand>0){
				 
				CardType cardType = this.GenerateCardType();
					
				CardBase card = null;

				switch( cardType ){
				
					case CardType.CoreShield :
						card = new CoreCard(i+1);
					break;
					
					case CardType.Ether :
						card = new EtherCard(i+1);
					break;
					
					case CardType.NormalTower :
						card = new TowerCard(i+1);
					break;
				
				}
				
				// =dratadex= change to use GMS card price data
				if	(!ComponentSwitch.dratadexHub)
					card.sellPrice = (int)Mathf.Pow(2, (float)card.CardLevel);
				else
					card.sellPrice = CardGenerator.sellPrices[card.CardLevel];
				return card; //일단 랜덤한 레벨이 나오면 제공한다.
			}
		}
		
		return null;
	}
	
	
	private CardType GenerateCardType(){
		// The int overload returns 0 to 99. The two percentages act as cumulative bounds, so
		// Ether's share is EtherCardGetPercentage minus CoreCardGetPercentage and NormalTower
		// takes the rest.
		int rand = UnityEngine.Random.Range(0,100); 
		
		
		if(rand < CardConsts.CoreCardGetPercentage) {
			return CardType.CoreShield;
		}
		else if(rand < CardConsts.EtherCardGetPercentage ) {
			return CardType.Ether;
		}
		else {
			return CardType.NormalTower;
		}
	}
	
	public CardBase CreateLevelFixedCardRandomly(int level){
		// Unlike CreateRandomLVCard, this sets neither sellPrice nor cardID.
		if( level < 1 || level > 5){
			return null;
		}
		
		CardType cardType = this.GenerateCardType(); //코어 쉴드, 에테르, 일반 타워 중, 랜덤한 카드 종류를 만드니다.
		
		CardBase card = null;
		switch( cardType ){
			
			case CardType.CoreShield :
				card = new CoreCard(level);
			break;
			
			case CardType.Ether :
				card = new EtherCard(level);	
			break;
			
			case CardType.NormalTower :
				card = new TowerCard(level);
			break;
		}
		
		return card;
	}

	/// <summary>
	/// Starts with num*2^(maxLevel-1) level-1 cards. Each round merges neighbouring pairs and
	/// halves the list, so after maxLevel-1 rounds roughly num cards remain. For maxLevel 1 the
	/// result is empty.
	/// </summary>
	public CardBase[] CreateForifiedPackage(int maxLevel, int num){
		int fortifyNum = maxLevel-1;
		
		List<CardBase> cards = new List<CardBase>();
		// For example, num 2 and maxLevel 3 start with 2*4 = 8 level-1 cards, which become 4 and
		// then 2.
		for(int i=0; i<num*(fortifyNum > 0 ? (1<<fortifyNum) : 0); i++) {
			cards.Add( CreateLevelFixedCardRandomly(1) ); 
		}
		
		for(int i=0; i<fortifyNum; i++) {
			for(int j=0; j+1<cards.Count; j++) {
				
				CardBase fortified = null;
				// A failed merge keeps the base card as it was, but its partner is removed anyway,
				// so every round still halves the list. With an odd count, the last card stays
				// unpaired.
				if(this.FortifyCards(cards[j], cards[j+1], out fortified))
				{
					cards[j] = fortified;
				}
				
				cards.RemoveAt(j+1);
		}
	}
	
	return cards.ToArray();
	}
	
	public CardBase FortifyCardOnInventory(int baseIndex, int catalIndex){
		CardBase fortified = null;
		
		baseCard = inventory.GetCard(baseIndex);
		catalCard = inventory.GetCard(catalIndex);

		// For example, base level 2 and catalyst level 4 give dif 2 and exponent 3+2 = 5, so the
		// chance is fortifyChanceBase to the 5th power. A catalyst below or above the base by the
		// same gap gives the same chance.
		int dif = System.Math.Abs( catalCard.CardLevel - baseCard.CardLevel );

		float probability = Mathf.Pow(CardConsts.fortifyChanceBase,(float)(baseCard.CardLevel+1)+(float)dif);

		float rand = UnityEngine.Random.Range(0f,1f);

		if (rand < probability) {
			int level = baseCard.CardLevel + 1;
			// The level caps at 5, so fortifying a level-5 card yields another level-5 card of a
			// freshly drawn type.
			level = (level > 5) ? 5 : level;
			fortified = CreateLevelFixedCardRandomly( level );
			// The new card takes the base's index, and the catalyst is then removed by reference
			// rather than by index.
			inventory.SwapCard(baseIndex, fortified);
			inventory.RemoveCard(catalCard);
			return fortified;
		}
		
		inventory.RemoveCard(baseCard); //실패하면 카드 파괴.
		inventory.RemoveCard(catalCard); //실패하면 카드 파괴.
		return null;
	}
	
	public CardBase CreateCardFixedValue(int level, CardType type, int towerID, TowerCardType effectType, bool equip, int sellPrice) {

		if( level < 1 || level > 5){
			return null;
		}		
		
		// Only type numbers 0 to 2 and effect numbers up to 3 are accepted, and towerID is used
		// only for NormalTower.
		if (3 <= (int)type ) {
			return null;
		}
		
		if (3 < (int)effectType) {
			return null;
		}
		
		
		CardBase generated = null;
		switch( type ){
			case CardType.CoreShield :
				generated = new CoreCard(level, effectType, equip, sellPrice);
			break;
			
			case CardType.Ether :
				generated = new EtherCard(level, effectType, equip, sellPrice);	
			break;
			
			case CardType.NormalTower :
				generated = new TowerCard(level, effectType, towerID, equip,  sellPrice);
			break;
		}
		
		return generated;
	}
	
	private bool FortifyCards(CardBase baseCard, CardBase catalyst, out CardBase fortified)
	{
		int dif = System.Math.Abs(catalyst.CardLevel - baseCard.CardLevel);
		// This uses the same chance formula as FortifyCardOnInventory, but leaves the inventory
		// alone and only hands the new card back through the out parameter.
		float probability = Mathf.Pow(CardConsts.fortifyChanceBase,(float)(baseCard.CardLevel+1)+(float)dif);
		float rand = UnityEngine.Random.Range(0f,1f);
		fortified = null;
		if(rand<probability)
		{
			int level = baseCard.CardLevel+1; //강화 성공.
			level = (level>5)? 5 : level; //레벨 5가 넘어가지 않도록 체크.
			fortified = CreateLevelFixedCardRandomly(level);
			return true;
		}
		
		return false;
	}
	
	//CardSlot 의 메서드 싼발
	//카드의 슬롯 장착 가능 여부 조회.
	public bool IsCardAbletoEquipOnSlot(CardBase card) {
		// This wrapper and those below return false, null or -1 when no slot is bound.
		if(cardSlot)
		{
			return cardSlot.IsCardEquppable(card);
		}
		else
		{
			return false;
		}
	}
	
	public int[] GetEmptySlotNumbersOnCardSlot()
	{
		if(cardSlot)
		{
			return cardSlot.GetEmptySlotNumbers();
		}
		else
			return null;
	}
	
	public CardBase[] GetCardSlot(bool excludeNULL = true) {
		// true gives a compacted copy, and false gives the slot's live array including empty
		// entries. There is no null check, so StartShop must come first.
		return (excludeNULL) ? cardSlot.GetCards() : cardSlot.GetCards_includeNULL();
	}

	//지정한 슬롯 번호에 대한 카드 조회.
	public CardBase GetCardFromSlot(int slotNumber)
	{
		if(cardSlot)
		{
			return cardSlot.GetCardFromSlot(slotNumber);
		}
		else
			return null;
	}
	
	//지정한 슬롯 번호에 대한 카드 스왑.
	public CardBase SwapCardFromSlot(int slotNumber, CardBase card)
	{
		if(cardSlot)
		{
			// CardSlot.SwapCardFromSlot throws ArgumentException on a bad index or null card, and
			// it is not caught here.
			return cardSlot.SwapCardFromSlot(slotNumber, card);
		}
		else
			return null;
	}
	
	//지정한 슬롯 번호가 비어있는지 조회.
	public bool IsSlotEmpty(int slotNumber)
	{
		if(cardSlot)
		{
			// An unbound slot reports false, the same as an occupied one.
			return cardSlot.IsSlotEmpty(slotNumber);
		}
		else
			return false;
	}

	public void SetCardsOnSlot(CardBase[] cards)
	{
		if(cardSlot)
			cardSlot.SetCards(cards);
	}

	public bool IsEquippableCard(CardBase card){
		return cardSlot.IsCardEquppable(card);
	}

	public void ClearSlot()
	{
		if(cardSlot)
			cardSlot.ClearSlot();
	}

	//전달 인자로 받은 카드를 지정한 슬롯 번호에 장착한다.
	//실패할 경우 false를 반환한다.
	public bool EquipCardOnSlot(int slotNumber, CardBase card)
	{
		if(cardSlot)
			return cardSlot.EquipCardOnSlot(slotNumber, card);
		else
			return false;
	}

	//전달 인자로 받은 카드를 비어있는 슬롯에 넣는다.
	//실패할 경우 -1을 반환한다.
	public int EquipCardOnSlot(CardBase card)
	{
		if(cardSlot)
			return cardSlot.EquipCardOnSlot(card);
		else
			return -1;
	}

	//지정한 슬록 번호에서 카드를 제거하고 제거된 카드를 반환한다.
	//실패한 경우 null을 반환한다.
	public CardBase UnEquipCardOnSlot(int slotNumber)
	{
		if(cardSlot)
			return cardSlot.UpequipCardOnSlot(slotNumber);
		else
			return null;
	}
	
	public void SetCardsOnInventory(CardBase[] cards)
	{
		if(inventory)
			inventory.SetCards(cards);
	}
	
	public CardBase GetCardFromInventory(int cardIndex)
	{
		// Only the upper bound is checked, so a negative index reaches GetCard.
		if(inventory.Count > cardIndex)
		{
			return inventory.GetCard(cardIndex);
		}
		else
		{
			return null;
		}
	}
	
	public CardBase GetCardFromInventory_ID(uint cardIndex)
	{
		return inventory.GetCardFromId(cardIndex);
	}
	
	public int GetCardCntInInventory() {
		return inventory.Count;
	}
	
	public int GetCntCompEnableCard()
	{
		if(inventory==null || cardSlot==null)
			return 0;
		
		int retval=0;
		int count=0;
		
		// The result is inventory cards minus slotted cards minus unequipped level-5 cards. For
		// example, 10 cards with 3 slotted and 2 spare level-5 cards give 5.
		retval =  inventory.GetCards().Length - cardSlot.GetCards().Length;
		
		foreach (CardBase i in inventory.GetCards()) {
			if(!i.IsCardEquip && i.CardLevel == 5 )
				count ++;
		}
		
		return retval - count;
	}
	
	public bool IsAbleToAddCardOnInventory() {
		if(inventory)
			return inventory.IsAddAble;
		else
			return false;
	}
	
	public bool IsAbleToAddCardsintoInventory(int count) {
		
		if(inventory)
			return inventory.IsAddAbleRange(count);
		else
			return false;
	}
	
	public int AddCardOnInventory(CardBase card) {
		
		if(inventory)
			return inventory.AddCard(card);
		else
			return -1;
	}
	
	public int AddCardsOnInventory(CardBase[] cards)
	{
		if(inventory)
			return inventory.AddCards(cards);
		else
			return -1;
	}
	
	public void RemoveCardOnInventory(int index) {
		if(inventory)
			inventory.RemoveCard(index);
	}

	public void RemoveCardOnInventory(CardBase card) {
		if(inventory)
			inventory.RemoveCard(card);
	}

	public void SwapCardOnInventory(int index, CardBase card) {
		if(inventory)
			inventory.SwapCard(index, card);
	}

	public void ClearInventory() {
		if(inventory)
			inventory.Clear();
	}
	
	public CardBase[] GetCardsFromInventory() {
		if(inventory) {
			return inventory.GetCards();
		}
		else
			return null;
	}
	
	public void SortInventory( CardSortOption sortOption = CardSortOption.SORT_LEVEL_DESCEND ){
		if(inventory){
			inventory.Sort( sortOption ); //레벨 내림차순 정렬 방식을 기본 옵션으로 하고 있다.
		}
	}
	
	public int GetNumberofMatchedCardType(int cardID){
		return inventory.NumberofMatchedCardType(cardID);
	}
	
	public void Reset()
	{
		// This drops the references only and writes nothing back; CloseShop saves before calling
		// it.
		inventory = null;
		cardSlot = null;
	}
	
	public void StartShop(UserPocket pocket)
	{
		Reset();
		
		inventory = pocket.GetCardInventory;
		cardSlot = pocket.GetCardSlot;
		// Every inventory card gets a new cardID. Each is checked against the IDs present at that
		// moment, including the ones just assigned.
		AllocateUniqueCardID(inventory.GetCards());
	}
	
	public void CloseShop()
	{
		if(inventory && cardSlot) {
			// This saves only when both are bound; otherwise the state is left as it was.
			GameContext.GetInstance.gameData.SetUserPocket( UserPocket.CreateUserPocket(GameContext.GetInstance.gameData.GetUserCrystal, inventory, cardSlot) );
			this.Reset();			
		}
	}
	
	//직렬화 함수
	public string ExportToString_Inven()
	{
		System.Text.StringBuilder builder = new System.Text.StringBuilder(1000);
		
		if(inventory == null) {
			return "";
		}

		// Each card becomes 'level: type: [towerID: effect: ]equipped: price| '. Type, effect and
		// equipped are written as numbers (equipped as 1 or 0), and the tower fields appear only
		// for NormalTower cards.
		if(inventory.Count > 0) {
			string v3Label = ": ";
			CardBase[] cards = inventory.GetCards();
			foreach(CardBase card in cards) {
				if (card == null)
					continue;
				builder.Append( card.CardLevel );
				builder.Append( v3Label );
				builder.Append( (int)card.GetCardType );
				builder.Append( v3Label );
				
				if( (int)card.GetCardType == (int)CardType.NormalTower ) {
					var towerCard = card as TowerCard;
					builder.Append ( towerCard.TowerID );
					builder.Append( v3Label );
					builder.Append ( (int)towerCard.EffectType );
					builder.Append( v3Label );
				}
				
				builder.Append( (card.IsCardEquip?1:0).ToString() );
				builder.Append( v3Label );
				builder.Append(card.sellPrice);
				builder.Append("| ");
			}
		}
		return builder.ToString();
	}
	
	public string ExportToString_EquipSlot()
	{
		System.Text.StringBuilder builder = new System.Text.StringBuilder(256);
		//Save cards on slot as string. v3 means version 3. will be keep up when updated.
		string v3Label = ": ";
		CardBase[] cards = cardSlot.GetCards();
		foreach(CardBase card in cards) {
			if (card == null)
				continue;
			builder.Append( card.CardLevel );
			builder.Append( v3Label );
			// Unlike the inventory export, the type is written as its enum name and the flag as
			// True or False, and no tower fields are added. cardSlot is not null-checked.
			builder.Append( card.GetCardType );
			builder.Append( v3Label );			
			builder.Append( card.IsCardEquip );
			builder.Append( v3Label );
			builder.Append( card.sellPrice );
			builder.Append("| ");
		}
		
		return builder.ToString();
	}
	
	//=dratadex=
	public uint GetUniqueRandomNumber()
	{
		System.Guid guid = new System.Guid();
		guid = System.Guid.NewGuid();
		byte[] byteArray = guid.ToByteArray();
		// This reads four bytes from offset 8 of a new GUID as a uint, then counts upward until no
		// inventory card holds that ID.
		uint uid= BitConverter.ToUInt32(byteArray, 8);	
		
		//=dratadex=
		if (inventory == null) return uid;
		while(Array.Exists(inventory.GetCards(),delegate(CardBase card) { return card.cardID == uid; })){uid++;}
		
		return uid;
	}
	
	private void AllocateUniqueCardID(CardBase[] cards)
	{
		//=dratadex=
		for (int i = 0; i < cards.Length; i++) {
			uint uid = GetUniqueRandomNumber();
			cards[i].cardID = uid;
		}
	}
}
