/*
 * Loads every row of a unit CSV into a dictionary keyed by model code, then serves lookups, copies
 * and membership checks from it.
 */
using System.Collections.Generic;

public class CUnitTemplateDatas
{
	private Dictionary<int, CUnitTemplate> UnitTemplateList;
	
	public CUnitTemplateDatas( string filename )
	{
		string fileName = CUnitTemplate.m_Forder + filename + CUnitTemplate.m_Filter;
		
		CSVLoader dataLoader = new CSVLoader(fileName, null);
		
		// 데이터가 없으면 아묻따 리턴
		if (dataLoader == null)
			return;
		
		UnitTemplateList = new Dictionary<int, CUnitTemplate>();
	
		for (long i = 0; i < dataLoader.LineMaxNum; ++i)
		{
			// Reset so each row is read from its first column.
			dataLoader.ValueIndex = 0;
			
			CUnitTemplate Data = new CUnitTemplate();
			Data.SetProperty(dataLoader);

			dataLoader.SetLine(0);

			// Add throws if two rows share a model code.
			UnitTemplateList.Add(Data.m_ModelCode, Data);

			dataLoader.NextLine();
		}
	}
	
	public CUnitTemplate GetUnitTemplateData(int unitIndex)
	{
		if (UnitTemplateList == null)
		{
			return null;
		}
		
		// Throws KeyNotFoundException for an unknown index.
		return UnitTemplateList[unitIndex];
	}
	
	public CUnitTemplate GetUnitTemplateDataClone(int unitIndex)
	{
		if (UnitTemplateList == null)
		{
			return null;
		}
			
		return new CUnitTemplate(UnitTemplateList[unitIndex]);
	}
	
	public bool ContainsID(int id)
	{
		if (UnitTemplateList == null)
		{
			return false;
		}
		
		return UnitTemplateList.ContainsKey(id);
	}
	
	public void Unload()
	{
		// Clearing keeps the dictionary, so ContainsID returns false afterwards and lookups throw
		// instead of returning null.
		UnitTemplateList.Clear();
	}
}
