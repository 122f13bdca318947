using System.Collections.Generic;

/// <summary>
/// One wave-bar entry: a row of waveui/StageNN.pdt. Columns: Index, Time, then the enemy ids of
/// that wave, one per column.
/// </summary>
public class WavePropertyUI
{
	public int m_Index;
	public float m_Time;
	public List<int> m_EnemyID = new List<int>();
	
	public WavePropertyUI()
	{
	}
	
	public WavePropertyUI(CSVLoader loader)
	{
		m_Index = loader.GetInt();
		m_Time = loader.GetFloat();
		
		// The id columns run to the end of the row.
		string id = loader.GetString();
		while(id != null) {
			if(id.Trim().Length > 0) {
				m_EnemyID.Add(int.Parse(id.Trim()));
			}
			id = loader.GetString();
		}
	}
}
