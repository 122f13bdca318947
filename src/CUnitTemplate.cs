/// <summary>
/// One enemy's stats: a row of unit/Enemy.upd. Columns, in order: ModelCode, ModelName, Energy (HP),
/// Shild, MoveSpeed, MoveDistance, AttackDamage, AttackSpeed, Range, SizeType, ShellType, Award,
/// SpawnSkill, SpawnUnit, SpawnNumber.
/// </summary>
public class CUnitTemplate
{
	public static string m_Forder = "unit/";
	public static string m_Filter = ".upd";
	
	/// <summary>
	/// Model id; below 1000 walks, above 1000 flies.
	/// </summary>
	public int m_ModelCode;
	
	/// <summary>
	/// Contains "bio" or "mechanic", which picks the kill sound.
	/// </summary>
	public string m_ModelName;
	
	public float m_Energy;
	public float m_Shild;
	
	/// <summary>
	/// Move speed in units per second.
	/// </summary>
	public float m_MoveSpeed;
	
	/// <summary>
	/// Distance covered by one play of the move clip.
	/// </summary>
	public float m_MoveDistance;
	
	public float m_AttackDamage;
	
	/// <summary>
	/// Seconds between attacks.
	/// </summary>
	public float m_AttackSpeed;
	
	public float m_Range;
	
	/// <summary>
	/// 1 light, 2 heavy.
	/// </summary>
	public int m_SizeType;
	
	/// <summary>
	/// 0 bio, otherwise mechanic.
	/// </summary>
	public int m_ShellType;
	
	/// <summary>
	/// Money paid for a kill.
	/// </summary>
	public int m_Award;
	
	/// <summary>
	/// 1 releases m_SpawnNumber units of m_SpawnUnit when the unit dies.
	/// </summary>
	public int m_SpawnSkill;
	public int m_SpawnUnit;
	public int m_SpawnNumber;
	
	public CUnitTemplate()
	{
	}
	
	public CUnitTemplate(CUnitTemplate o)
	{
		m_ModelCode = o.m_ModelCode;
		m_ModelName = o.m_ModelName;
		m_Energy = o.m_Energy;
		m_Shild = o.m_Shild;
		m_MoveSpeed = o.m_MoveSpeed;
		m_MoveDistance = o.m_MoveDistance;
		m_AttackDamage = o.m_AttackDamage;
		m_AttackSpeed = o.m_AttackSpeed;
		m_Range = o.m_Range;
		m_SizeType = o.m_SizeType;
		m_ShellType = o.m_ShellType;
		m_Award = o.m_Award;
		m_SpawnSkill = o.m_SpawnSkill;
		m_SpawnUnit = o.m_SpawnUnit;
		m_SpawnNumber = o.m_SpawnNumber;
	}
	
	/// <summary>
	/// Reads the current row in column order.
	/// </summary>
	public void SetProperty(CSVLoader dataLoader)
	{
		m_ModelCode = dataLoader.GetInt();
		m_ModelName = dataLoader.GetString().Trim();
		m_Energy = dataLoader.GetFloat();
		m_Shild = dataLoader.GetFloat();
		m_MoveSpeed = dataLoader.GetFloat();
		m_MoveDistance = dataLoader.GetFloat();
		m_AttackDamage = dataLoader.GetFloat();
		m_AttackSpeed = dataLoader.GetFloat();
		m_Range = dataLoader.GetFloat();
		m_SizeType = dataLoader.GetInt();
		m_ShellType = dataLoader.GetInt();
		m_Award = dataLoader.GetInt();
		m_SpawnSkill = dataLoader.GetInt();
		m_SpawnUnit = dataLoader.GetInt();
		m_SpawnNumber = dataLoader.GetInt();
	}
	
	/// <summary>
	/// Gauge frame for the enemy info screen: damage as a percent of 50.
	/// </summary>
	public float GetAtkPower()
	{
		return m_AttackDamage / 50 * 100;
	}
	
	/// <summary>
	/// Move speed as a percent of 2 units per second.
	/// </summary>
	public float GetMoveSpeed()
	{
		return m_MoveSpeed / 2 * 100;
	}
	
	/// <summary>
	/// Attack range as a percent of 7 units, as the tower gauges.
	/// </summary>
	public float GetAttackRange()
	{
		return m_Range / 7 * 100;
	}
	
	/// <summary>
	/// The enemy's name in the current language.
	/// </summary>
	public static string GetEnemyLocalName(int modelCode)
	{
		LocalizedStringData lsd = GameContext.GetInstance.localizedStringData;
		
		return lsd.GetString(lsd.UnitInfoTitleStrMatch[modelCode]);
	}
}
