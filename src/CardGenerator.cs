/*
 * Creates cards at a fixed level with a random type, and fortifies a pair of cards into one that
 * may be a level higher. FortifyCards also sets the result's sell price and gets a unique ID from
 * CardSystemManager. CreateForifiedPackage fortifies adjacent pairs repeatedly to build
 * higher-level cards from level 1 cards.
 */
using System.Collections.Generic;
using UnityEngine;
public class CardGenerator
{
	#region - Method
	/// <summary>
	/// Indexed by the new card level when ComponentSwitch.dratadexHub is set.
	/// </summary>
	public static int[] sellPrices = new int[] { 0, 5, 6, 20, 120, 1050 };

	public static CardBase CreateLevelFixedCardRandomly(int level)
	{
		// Levels outside 1 to 5 give null, as does a drawn type matching none of the three cases.
		if (level < 1 || level > 5)
		{
			return null;
		}

		CardType cardType = (CardType)UnityEngine.Random.Range(0, 3);
		CardBase retunValue = null;
		switch (cardType)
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
	public static bool FortifyCards(CardBase baseCard, CardBase catalyst, out CardBase fortified)
	{
		//카드 레벨에 따른 재생성 확정 계수 
		int diffence = Mathf.Abs(catalyst.CardLevel - baseCard.CardLevel);
		// The chance is 0.65^(baseLevel + 1 + |difference|). Two level 1 cards give 0.65², about
		// 0.42; a level 2 base with a level 1 catalyst gives 0.65⁴, about 0.18.
		float fortifyCoeff = Mathf.Pow(CardConsts.fortifyChanceBase, (((float)baseCard.CardLevel + 1) + ((float)diffence)));

		float randomValue = UnityEngine.Random.Range(0.0f, 1.0f);
		fortified = null;
		if (randomValue < fortifyCoeff)
		{
			int newLevel = baseCard.CardLevel + 1;
			newLevel = newLevel > 5 ? 5 : newLevel;
			fortified = CreateLevelFixedCardRandomly(newLevel);

			// Without the switch the price is 2^newLevel, for example 8 at level 3. On failure the
			// base card's price carries over.
			if(!ComponentSwitch.dratadexHub)
				fortified.sellPrice = (int)Mathf.Pow(2, newLevel);
			else
				fortified.sellPrice = sellPrices[newLevel];
		}
		else
		{
			fortified = CreateLevelFixedCardRandomly(baseCard.CardLevel);
			fortified.sellPrice = baseCard.sellPrice;
		}
		
		if (fortified == null)
		{
			return false;
		}

		fortified.cardID = CardSystemManager.GetInstance.GetUniqueRandomNumber();

		return true;
	}

	public static CardBase[] CreateCardPackage(int level, int num)
	{
		CardBase[] result = new CardBase[num];
		for (int iter = 0; iter < num; ++iter)
		{
			result[iter] = CreateLevelFixedCardRandomly(level);
		}
		return result;
	}

	public static CardBase[] CreateForifiedPackage(int maxLevel, int num)
	{
		// Builds num * 2^(maxLevel-1) level 1 cards, then runs maxLevel-1 rounds, each merging
		// adjacent pairs and halving the list. For maxLevel 1 the result is empty.
		int forificationRatio = maxLevel - 1;

		List<CardBase> cards = new List<CardBase>();
		for (int iter = 0; iter < ((num * (forificationRatio > 0 ? (1 << forificationRatio) : 0))); ++iter)
		{
			cards.Add(CreateLevelFixedCardRandomly(1));
		}

		for (int iter = 0; iter < forificationRatio; ++iter)
		{
			for (int jiter = 0; jiter < cards.Count; ++jiter)
			{
				CardBase card = null;
				// Removing jiter+1 after each merge moves the next unmerged card into place for
				// the next pass, so [a,b,c,d] becomes [ab,c,d] and then [ab,cd]. If FortifyCards
				// returns false, the first card of the pair stays.
				if (FortifyCards(cards[jiter], cards[jiter + 1], out card))
				{
					cards[jiter] = card;
				}
				cards.RemoveAt(jiter + 1);
			}
		}

		return cards.ToArray();
	}
	#endregion
}
