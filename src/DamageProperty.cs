/// <summary>
/// Carries the values of one hit: the damage, the attacking tower's ID, the target's size, shield
/// and shell, and attacker details. SetDamageProperty stores the first five. Only while the game
/// context has a stage does it look up RelData by the tower ID as a string; a missing key leaves
/// RelData at its default. The 1.5 and 0.5 factors are fixed for every instance.
/// </summary>
public class DamageProperty
{
    public enum RelationUnitTower
    {
        DEFAULT = 0,
        SIZE = 1,
        SHIELD = 2,
        SHELL = 3,

    }

    public readonly float IncreaseDamagePercent = 1.50f;
    public readonly float DecreaseDamagePercent = 0.50f;

    public float Damage;

    public int AttackTowerID;

    public int UnitSize;

    public float Shield;

    public int Shell;

    public int BirthDay;

    public float AttackerHP;

    public float AttackerShield;
    public int AttackerID;



    public RelationData RelData = new RelationData();


    public void SetDamageProperty(float _damage, int _attacktowerid, int _unitsize, float _shield, int _shell)
    {
        Damage = _damage;
        AttackTowerID = _attacktowerid;
        UnitSize = _unitsize;
        Shield = _shield;
        Shell = _shell;

        GameContext context = GameContext.GetInstance;
        CStageBase currstage = context.stage;
        if (currstage)
        {
            TowerRelationData.RelationData.TryGetValue(AttackTowerID.ToString(), out RelData);
        }
    }
}
