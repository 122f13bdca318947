/*
 * Shows the front face of one inventory card by packing its data into eight Flash values and
 * sending them to the movie's SetCardDispInfo function. SetCardBase links the card model back to
 * this clip, which is how the inventory plate finds the view for a card. The select state is not
 * kept in C#: it is the frame shown by the `Card_state` child, so setting and reading it both go
 * through the Flash timeline. Tower names are loaded once from a CSV file into a static cache
 * shared by every instance.
 */
using UnityEngine;
using System.Collections.Generic;
using Scaleform.GFx;

public class Clip_FrontfaceCard : Clip_Card
{
	/// <summary>
	/// Starts at 1 and is cast to uint for the movie; the clicked card's state comes back as that
	/// number in OnClicked_FrontCard.
	/// </summary>
	public enum CARDBASESTATE{
		SHOP_BUY_VIEW = 1,
		EQUIP_BASE_VIEW,
		EQUIP_SLOT_VIEW,
		COMP_BASE_VIEW,
		COMP_SLOT_VIEW,
		SELL_BASE_VIEW,
		CARD_BUYRESULT_VIEW,
		CARD_COMPRESULT_VIEW,
		NONE
	}
	
	/// <summary>
	/// Values 1–5 are used directly as frame numbers of the `Card_state` clip.
	/// </summary>
	public enum CARD_SELECTSTATE {
		NonSelect = 1,
		Select,
		Equip,
		Upgrade,
		Success
	}

	
	CARDBASESTATE cardState;
		
	public float scaleRate = 100;

	/// <summary>
	/// Indexed by card level 0–5; at level 3 the labels read "Power Up: 12%" and "Cost Down: -11%".
	/// A level outside 0–5 throws.
	/// </summary>
	readonly int[] atkUpRate = { 0, 3, 7, 12, 18, 25 };
	readonly int[] atkSpdUpRate = { 0, 3, 7, 12, 18, 25 };
	readonly int[] towerCostReduceRate = { 0, -3, -7, -11, -15, -20 };
	
	public Clip_FrontfaceCard(){}
	
	public void SetCardSelectState(CARD_SELECTSTATE state){
		if(flashclip != null)
			flashclip.GetMember("Card_state").GotoAndStop((int)state);
	}


	public CARD_SELECTSTATE GetCardSelectState(){
		int frameNum = flashclip.GetMember("Card_state").CurrentFrame;
		return (CARD_SELECTSTATE)frameNum;
	}
	
	public void SetCardBaseState(CARDBASESTATE state){
		cardState = state;
	}
	
	public override void SetCardBase(CardBase card){
		base.SetCardBase(card);
		
		m_cardBase.m_clipCard = this;
	}

	private static Dictionary<int, string> towerNames = null;
	
	protected override void InvokeCardInfo()
	{
		if(m_cardBase == null || flashclip == null)
			return;
		
		// Entry order matters: tower cards pick an entry by the integer value of their effect
		// type, core shields use entry 3 and ether cards use entry 4.
		string[] effects = { 
			"Power Up: "    + atkUpRate[m_cardBase.CardLevel] + "%", 
			"Cost Down: "   + towerCostReduceRate[m_cardBase.CardLevel] + "%", 
			"Speed Up: "    + atkSpdUpRate[m_cardBase.CardLevel] + "%", 
			"Core Shield: +" + m_cardBase.CardLevel * 100, 
			"Ether Count: +" + m_cardBase.CardLevel
		};
		
		if(cardState == CARDBASESTATE.CARD_BUYRESULT_VIEW || cardState == CARDBASESTATE.CARD_COMPRESULT_VIEW){
			// Result views play a sound. Levels 1 and 2 share one clip; every other level is cast
			// straight to a sound enum value, so those enum values must equal the level numbers.
			switch(m_cardBase.CardLevel){
				case 1: case 2:
				GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.eCARD_SOUND.Get_001, true);
					break;
				default:
				GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay((EffectSoundPlayer.eCARD_SOUND)m_cardBase.CardLevel, true);
					break;
			}
		}

		flashclip.scale = scaleRate;
		
		Value[] param = new Value[8];
		param[0] = new Value(m_cardBase.cardID, flashclip.MovieId);												// cardId

		param[1] = new Value((uint)cardState, flashclip.MovieId);													// 뒷면이미지.
		param[2] = new Value(m_cardBase.CardLevel, flashclip.MovieId);												// cardLevel		

		param[3] = new Value(m_cardBase.sellPrice, flashclip.MovieId);												// sellPrice

		switch (m_cardBase.GetCardType) {
			case CardType.NormalTower:
				{
					TowerCard tCard = m_cardBase as TowerCard;
					
					if (tCard != null) {
						// Groups tower IDs by hundreds: TowerID 311 gives (311−11)/100 = 3, so 4
						// is sent.
						int towerType = (tCard.TowerID - 11) / 100;	//(towerID-11)/100
						
						param[4] = new Value(towerType + 1, flashclip.MovieId);	        // 뒷면 클립
						
						if (towerNames == null) {
							towerNames = GetTowerNames();
						}
						
						// If the name table could not be built, the method returns before the
						// movie is called and nothing is displayed.
						if (towerNames == null) return;
						
						// The TowerID must be a key in the cached table, which only holds IDs
						// ending in 11.
						param[5] = new Value(towerNames[tCard.TowerID], flashclip.MovieId);	// TowerName
						param[6] = new Value(effects[(int)tCard.EffectType], flashclip.MovieId);	//조건(함수시전달)
					}
				}
				break;
			case CardType.CoreShield:
				param[4] = new Value(10, flashclip.MovieId);	        // 뒷면 클립
				param[5] = new Value(m_cardBase.GetCardType.ToString(), flashclip.MovieId);	// TowerName
				param[6] = new Value(effects[3], flashclip.MovieId);	//조건(함수시전달)
				break;
			case CardType.Ether:
				param[4] = new Value(11, flashclip.MovieId);	        // 뒷면 클립
				param[5] = new Value(m_cardBase.GetCardType.ToString(), flashclip.MovieId);	// TowerName
				param[6] = new Value(effects[4], flashclip.MovieId);	//조건(함수시전달)
				break;
		}
		
		// Only equipped or not-selected is sent; a Select state set earlier is not carried into
		// the redraw.
		CARD_SELECTSTATE selectState = CARD_SELECTSTATE.NonSelect;
		if(m_cardBase.IsCardEquip) selectState = CARD_SELECTSTATE.Equip;
		
		param[7] = new Value((uint)selectState, flashclip.MovieId);
		
		
		Value res = new Value();
		flashclip.Invoke("SetCardDispInfo", param, ref res);
		
		res = null;
		param = null;
		effects = null;
	}
	
	private static Dictionary<int, string> GetTowerNames() {
		Dictionary<int, string> towerDic = new Dictionary<int, string>(8);
		
		string path = FileConstants.TowerDirectory + '/' + "tower" + FileConstants.TowerExt;
		
		CSVLoader towerNameRd = new CSVLoader(path, null);
		
		if (towerNameRd == null) return null;
		
		for (int index = 0; index < towerNameRd.LineMaxNum; ++index) {
			int towerKey = towerNameRd.GetInt();
			string towerName = towerNameRd.GetString();		// TowerName;
			
			// Keeps only IDs whose last two digits are 11: 311 is kept, 312 is skipped. A repeated
			// key makes Add throw.
			if (towerKey % 100 == 11) {
				towerDic.Add(towerKey, towerName);
			}
			
			towerNameRd.ValueIndex = 0;
			towerNameRd.SetLine(0);
			towerNameRd.NextLine();
		}
		
		return towerDic;
	}	
	
	public static void SetFrontCardInfo( Value cardInfoView, CardBase card, bool sameType = false){
		if(cardInfoView == null)
			return;
		
		// Picks a localized description ID by card type; card types that match no case keep the
		// first ID.
		int strNum = 2601;
		switch(card.GetCardType){
			case CardType.NormalTower:
				int[] downTowerStrNum = { 2601, 2603, 2602 };
				TowerCard tCard = card as TowerCard;
				strNum = downTowerStrNum[(int)tCard.EffectType];
				break;
			case CardType.CoreShield:
				strNum = 2604;
				break;
			case CardType.Ether:
				strNum = 2605;
				break;
		}
		
		LocalizedStringData localStrData = GameContext.GetInstance.localizedStringData;
		string desStr = localStrData.GetString(strNum);
		// Adds a blank gap and a second localized line, which EquipDecisionView requests when the
		// card cannot be equipped.
		if(sameType){
			desStr += "\n\n\n";
			desStr  += localStrData.GetString(2852);
		}
		cardInfoView.SetText(desStr);
	}
	

}
