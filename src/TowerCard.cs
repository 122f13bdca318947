/*
 * Defines tower ID codes and the tower card type. A TowerCard pairs a tower ID and an effect with
 * the level kept by CardBase. The hundreds digit of the tower ID feeds GetCardGMSUniqueID, which
 * packs kind, effect and level into one number, and GetCardTypeNumber, which the inventory uses
 * when sorting. The level constructor picks ID and effect at random; the other constructors copy a
 * card or take explicit values.
 */
using UnityEngine;

/// <summary>
/// IDs are three-digit codes. TowerCard divides them by 100, so codes with the same hundreds digit
/// are treated as one kind there.
/// </summary>
public static class TowerID
{
    public static readonly int MeleeTower = 111;
    public static readonly int Sword = 112;
    public static readonly int Octopus1 = 123;
    public static readonly int Octopus2 = 124;
    public static readonly int Hammer1 = 133;
    public static readonly int Hammer2 = 134;

    public static readonly int GunTower = 211;
    public static readonly int MachineGun = 212;
    public static readonly int Vulcan1 = 223;
    public static readonly int Vulcan2 = 224;
    public static readonly int RailGun1 = 233;
    public static readonly int RailGun2 = 234;

    public static readonly int FlameTower = 311;
    public static readonly int FlameShower = 312;
    public static readonly int Napalm1 = 323;
    public static readonly int Napalm2 = 324;
    public static readonly int FlameField1 = 333;
    public static readonly int FlameField2 = 334;

    public static readonly int Mortar = 411;
    public static readonly int Mortar2 = 412;
    public static readonly int Homing1 = 423;
    public static readonly int Homing2 = 424;
    public static readonly int Cluster1 = 433;
    public static readonly int Cluster2 = 434;

    public static readonly int Missile = 511;
    public static readonly int BigMissle = 512;
    public static readonly int AirMine1 = 523;
    public static readonly int AirMine2 = 524;
    public static readonly int Multi1 = 533;
    public static readonly int Multi2 = 534;

    public static readonly int Laser = 611;
    public static readonly int LaserGun = 612;
    public static readonly int Energy1 = 623;
    public static readonly int Energy2 = 624;
    public static readonly int Wing1 = 633;
    public static readonly int Wing2 = 634;

    public static readonly int SlowTower = 711;
    public static readonly int AirSlow = 722;
    public static readonly int DamageUp = 732;
    public static readonly int EMP = 743;
    public static readonly int Recovery = 753;
    public static readonly int RangeUp = 763;
    public static readonly int SpeedUp = 773;

    public static readonly int Trap = 811;
    public static readonly int Nuclear = 812;
}

public class TowerCard : CardBase
{
    protected int towerID;
    protected TowerCardType cardEffectType = TowerCardType.None;
	
    public TowerCard(int level) : base(level)
    {
        // Random.Range(1, 8) gives 1 to 7, so the ID is one of 111, 211, up to 711.
        this.towerID = UnityEngine.Random.Range(1 , 8) * 100 + 11;
        this.typeOfCard = CardType.NormalTower;

        // ID 711 always gets ReduceConstructionCost; any other ID gets the effect cast from 0, 1
        // or 2.
        if(this.towerID == 711)
            cardEffectType = TowerCardType.ReduceConstructionCost;
        else
        {
            cardEffectType = (TowerCardType)UnityEngine.Random.Range(0, 3);

            switch(cardEffectType)
            {
                case TowerCardType.ReduceConstructionCost:
                {
                }
                    break;
                case TowerCardType.IncreaseAttackSpeed:
                {
                }
                    break;
                case TowerCardType.IncreasePower:
                {
                }
                    break;
            }
        }
    }
	
    public TowerCard(TowerCard card) : base(card)
    {
        this.towerID = card.TowerID;
        this.cardEffectType = card.EffectType;
    }

    /// <summary>
    /// Builds a card from stored values; the effect is also passed to the base constructor.
    /// </summary>
    public TowerCard(int level, TowerCardType effectType, int towerId, bool equip, int sellPrice) : base(level, effectType, equip, sellPrice)
    {
        this.towerID = towerId;
        this.cardEffectType = effectType;
        this.typeOfCard = CardType.NormalTower;
    }


    public override int GetCardGMSUniqueID()
    {
        int idx = towerID / 100;

        // The result is 10000 + hundreds digit * 100 + effect value * 10 + level. ID 311 with
        // effect value 2 at level 4 gives 10000 + 300 + 20 + 4 = 10324. The parts stay in separate
        // digits only while effect value and level are below 10.
        int retVal = 10000 + idx * 100 + ((int)this.cardEffectType * 10) + this.cardLevel;
        return retVal;
    }

    public override int GetCardTypeNumber()
    {
        // ID 511 gives 5 + 2 = 7. The descending inventory sort uses this to order cards of equal
        // level.
        return this.towerID / 100 + 2;
    }
	
    public override object Clone()
    {
        // A card whose effect is None is not cloned, and the result is null.
        if(this.EffectType == TowerCardType.None)
            return null;
        
        return new TowerCard(this);
    }

    public TowerCardType EffectType
    {
        get { return this.cardEffectType; }
    }

    public override bool IsCardSameType(CardBase card)
    {
        // Requires the exact same runtime type, so a subclass never matches. It then compares
        // tower ID and effect and ignores level.
        if(card.GetType().Equals(this.GetType()))
        {
            TowerCard tower = card as TowerCard;
            return tower.towerID == this.towerID && tower.cardEffectType.Equals(this.cardEffectType);
        }
		
        return false;
    }

    public override void PrintCardInfo()
    {
        base.PrintCardInfo();
        Debug.Log(towerID + " : " + cardEffectType.ToString());
    }

    public override string ToString()
    {
        string baseInfo = base.ToString();
        return StringHelper.ComposeStrings(baseInfo, " \n" + "ID : " , this.towerID.ToString()  + " \n" + "Effect : " , EffectType.ToString());
    }

    public int TowerID
    {
        get { return this.towerID; }
    }

    public override string GetCardLogInfo()
    {
        return StringHelper.ComposeStrings("CardType : " + typeOfCard.ToString() , ", CardLevel : " , this.cardLevel.ToString(), ", TowerID : ", this.towerID.ToString(), ", Card Effect : " , EffectType.ToString());
    }
}
