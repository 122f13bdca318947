/// <summary>
/// One wave event: a row of wave/StageNN.pdt. Columns, in order: Type (EVENT_PRESET), Time (stage
/// seconds), Index (wave number, 0 for events outside the waves), Location (spawn point, or core
/// number for CORE_ON), EnemyID, EnemyMaxCount, EnemyAddMoney, EnemyAddShild, EnemyAddEnergy.
/// </summary>
public class WaveProperty
{
	public int m_Type;
	public float m_Time;
	public int m_Index;
	public int m_Location;
	public int m_EnemyID;
	public int m_EnemyMaxCount;
	public int m_EnemyAddMoney;
	public float m_EnmeyAddShild;
	public float m_EnemyAddEnergy;
	
	public WaveProperty()
	{
	}
	
	/// <summary>
	/// Reads the loader's current row.
	/// </summary>
	public WaveProperty(CSVLoader loader)
	{
		m_Type = loader.GetInt();
		m_Time = loader.GetFloat();
		m_Index = loader.GetInt();
		m_Location = loader.GetInt();
		m_EnemyID = loader.GetInt();
		m_EnemyMaxCount = loader.GetInt();
		m_EnemyAddMoney = loader.GetInt();
		m_EnmeyAddShild = loader.GetFloat();
		m_EnemyAddEnergy = loader.GetFloat();
	}
}
