/*
 * One stage default tower row from CSV: target cell, then tower ID.
 */
using UnityEngine;

public class StageTowerProperty
{
	public int m_TowerID;
	public int m_TargetCell;
	
	public StageTowerProperty(CSVLoader dataLoader)
	{
		m_TargetCell = dataLoader.GetInt();
		m_TowerID = dataLoader.GetInt();
	}
}
