/*
 * Turns the tower cards in a card slot into per-tower stat multipliers. The constructor groups
 * slotted cards by tower ID into ModifyingData objects, then has each compute power, build-cost
 * and attack-speed multipliers, which start at 1. Lookups match by the ID's hundreds group, not
 * the exact ID. After SetupEffectData a ModifyingData holds no cards, and after UnLoad the
 * modifier can no longer be queried.
 */
using System.Collections.Generic;
using UnityEngine;

public class TowerAttributeModifier
{
    protected Dictionary<int,ModifyingData> towerModifyingDatas;

    public TowerAttributeModifier(CardSlot slot, TowerConstructionManager towerManager)
    {
        towerModifyingDatas = new Dictionary<int, ModifyingData>();
        
        CardBase[] onSlotedCards  = slot.GetCards();
        
        foreach (CardBase card in onSlotedCards)
        {
            // GetType().Equals requires exactly TowerCard, so subclasses of TowerCard are not
            // counted, and empty slots are skipped.
            if(card!=null && card.GetType().Equals(typeof(TowerCard)))
            {
                TowerCard towerCard = card as TowerCard;
                int towerID =  towerCard.TowerID;

                if (!towerModifyingDatas.ContainsKey(towerID))
                    towerModifyingDatas.Add(towerID,new ModifyingData());

                towerModifyingDatas[towerID].AddCard(towerCard);
            }
        }
        foreach (ModifyingData data in towerModifyingDatas.Values)
        {
            data.SetupEffectData(towerManager);
        }
    }

    /// <summary>
    /// Returns the first stored key, in dictionary enumeration order, whose value divided by 100
    /// equals towerID divided by 100, or -1; for example, towerID 234 matches a key of 211.
    /// </summary>
    public int IsTowerOnEffectByCard(int towerID)
    {
        foreach (int keyInTowerModifyingDatas in towerModifyingDatas.Keys)
        {
            if (keyInTowerModifyingDatas / 100 == towerID / 100)
            {
                return keyInTowerModifyingDatas;
            }
        }

        return -1;
    }

    public ModifyingData GetTowerModifyingData(int towerID)
    {
        int id = IsTowerOnEffectByCard(towerID);
        // Only a positive key counts as found, so the -1 from no match yields null.
        if ( id > 0)
        {
            return towerModifyingDatas[id];
        }

        return null;
    }

    public void UnLoad()
    {
        towerModifyingDatas.Clear();
        towerModifyingDatas = null;
    }

    public static implicit operator bool (TowerAttributeModifier o)
    {
        return !(o == null);
    }
    
    public class ModifyingData
    {
        /// <summary>
        /// Indexed by card level minus one; levels outside 1 to 5 fall back to 1 in the lookup
        /// below.
        /// </summary>
        readonly static private float[] attack_cost_value_by_level ={ 0.970874f, 0.934579f, 0.892857f, 0.847458f, 0.8f };
	    
        public float attackPowerModifyValue = 1f;
		
        public float buildCostModifyValue = 1f;
		
        public float attackSpeedModifyingValue = 1f;
        
        public List<TowerCard> cardInstances = new List<TowerCard>();

        public void AddCard(TowerCard card)
        {
            // The first card of each effect type wins; later cards of the same type are ignored,
            // even at a higher level.
            if( cardInstances.Find(a => a.EffectType==card.EffectType) == null)
                cardInstances.Add(card);
        }

        public void SetupEffectData(TowerConstructionManager manager)
        {
            cardInstances.Sort((TowerCard a, TowerCard b)=>   (int)a.EffectType-(int)b.EffectType );

            foreach (TowerCard element in cardInstances)
            {
	            switch (element.EffectType)
	            {
		            case TowerCardType.IncreasePower:
			            attackPowerModifyValue = 1+GetPowerModifyingValue(element.CardLevel);
			            break;
		            case TowerCardType.ReduceConstructionCost:
			            buildCostModifyValue = GetValueFromTheAttackAndCostModifyingValueTableByCardLevel(element.CardLevel);
			            break;
		            case TowerCardType.IncreaseAttackSpeed:
			            attackSpeedModifyingValue = GetValueFromTheAttackAndCostModifyingValueTableByCardLevel(element.CardLevel);
			            break;
	            }
            }
            
            cardInstances.Clear();
            cardInstances = null;
        }

        private float GetValueFromTheAttackAndCostModifyingValueTableByCardLevel(int cardLevel)
        {
	        // Example: level 3 becomes index 2, giving 0.892857; level 0 or 6 gives 1.
	        cardLevel--;
	        if (5 <= cardLevel || 0 > cardLevel)
	        {
                return 1f;
	        }

	        return attack_cost_value_by_level[cardLevel];
        }
	    
        private float GetPowerModifyingValue(int level)
        {
	        // Sums 3 plus n for n from level-1 down to 1, then adds 3 and scales by 0.01. Level 1
	        // gives 0.03. Level 3 gives (3+5+4)*0.01 = 0.12, a multiplier of 1.12. Levels below 1
	        // also give 0.03.
	        int reduceTemp = level - 1;
	        float incValue = 0f;
	        for (; reduceTemp > 0; reduceTemp--)
	        {

                incValue += 3f + (float)reduceTemp;
	        }

	        return (3f + incValue) * 0.01f;
        }

        public void DebugLog(int towerID)
        {
            Debug.Log( "TowerID : "+towerID+"\nAttackPower : "+attackPowerModifyValue
                                            +"\nBuildingCost : "+buildCostModifyValue )  ;
        }

        public static implicit operator bool (ModifyingData o)
        {
            return !(o == null);
        }
    }
}
