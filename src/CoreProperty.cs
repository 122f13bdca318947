/*
 * Holds one row of core settings and the card bonuses layered on top. CoreProperty reads an index
 * and an energy value from the current CSV line and leaves the shield at 0; CoreDataModifier scans
 * the equipped cards and keeps the levels of the core and ether cards for LoadCoreFromTextAsset.
 */
using UnityEngine;

public class CoreProperty  {
    public int m_Index;
    public float m_Enegy;
    public float m_Shield;

    public CoreProperty(CSVLoader dataLoader)
    {
        m_Index = dataLoader.GetInt();
        m_Enegy = dataLoader.GetInt();
        m_Shield = 0;
    }
    public CoreProperty()
    {
        m_Index = 0;
        m_Enegy = (float)15;
    }
    public override string ToString()
    {
        return this.m_Index.ToString() + " : " + this.m_Enegy.ToString();
    }
}

public class CoreDataModifier
{
	public float energyToAdd;
	public int etherMaxCount;
	
	public CoreDataModifier(CardSlot slot)
	{
		CardBase[] cards = slot.GetCards();
		
		foreach(CardBase card in cards)
		{
			if (card != null)
			{
				// Matches the exact type only, so subclasses are ignored; when there are several
				// cards of one kind, the last one wins.
				if (card.GetType().Equals(typeof(CoreCard)))
				{
					energyToAdd = card.CardLevel;
				}
				else if (card.GetType().Equals(typeof(EtherCard)))
				{
					etherMaxCount = card.CardLevel;
				}
			}
		}
	}
	
	public static implicit operator bool(CoreDataModifier o)
	{
		return (o != null);
	}
}
