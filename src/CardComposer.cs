/*
 * Holds a base card and a catalyst card picked from the inventory, each with its slot index, and
 * composes them into a new card. ComposeCard needs both slots filled, which IsReayToCompose
 * checks. It replaces the base card's slot with the result and removes the catalyst. Unload clears
 * both selections.
 */
using UnityEngine;


public class PackageForCardCompose
{
	public int cardIndex;
	public CardBase targetCard;

	public PackageForCardCompose(int index, CardBase card)
	{
		cardIndex = index;
		targetCard = card;
	}
}
public class CardComposer
{
	//[0] is base, [1] is catalyst.
	PackageForCardCompose[] targetsToCompose = new PackageForCardCompose[2];

	public void SetBaseCard(int indexinInven, CardBase card)
	{
		// A level 5 card is not accepted as the base, and any earlier selection stays in place.
		if (card.CardLevel < 5)
		{
			PackageForCardCompose p = new PackageForCardCompose(indexinInven, card);
			targetsToCompose[0] = p;
		}
	}
	public void SetCatalystCard(int indexinInven, CardBase card)
	{
		PackageForCardCompose p = new PackageForCardCompose(indexinInven, card);
		targetsToCompose[1] = p;
	}

	public bool IsReayToCompose()
	{
		foreach (PackageForCardCompose package in targetsToCompose)
		{
			if (package == null)
			{
				return false;
			}
		}
		return true;
	}
	public void ComposeCard(UserPocket pocket)
	{
		CardBase baseCard = targetsToCompose[0].targetCard;
		CardBase catalystCard = targetsToCompose[1].targetCard;

		CardBase newCard = null;

		//효율성 계수 
		int diffence = catalystCard.CardLevel - baseCard.CardLevel;
		diffence = diffence < 0 ? 0 : diffence;
		float fortifyCoeff = CardConsts.fortifyBase * Mathf.Pow(CardConsts.fortifyModifier, (float)diffence);

		float randomValue = UnityEngine.Random.Range(0.0f, 1.0f);
		newCard = null;
		if (randomValue < fortifyCoeff)
		{
			int newLevel = baseCard.CardLevel + 1;
			newLevel = newLevel > 5 ? 5 : newLevel;
			// The result has a random card type, not necessarily the base card's type.
			newCard = CardGenerator.CreateLevelFixedCardRandomly(newLevel);
		}
		else
		{
			newCard = CardGenerator.CreateLevelFixedCardRandomly(baseCard.CardLevel);
		}

		CardInventory inven = pocket.GetCardInventory;
		inven.SwapCard(targetsToCompose[0].cardIndex, newCard);
		inven.RemoveCard(targetsToCompose[1].cardIndex);
	}
	public void Unload()
	{
		for (int iter = 0; iter < 2; ++iter)
		{
			targetsToCompose[iter] = null;
		}
	}
}
