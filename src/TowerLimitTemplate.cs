/*
 * Builds tables that map tower ids to true or false from per-stage limit files, where a value of 0
 * gives false and anything else gives true; endless mode sets every id to true. The instance
 * method covers all tower ids, and the static one covers only the level-1 ids found in the tower
 * table.
 */
using System;
using System.Collections.Generic;
[Serializable]
public class TowerLimitTemplate
{
	public TowerLimitTemplate()
	{
	}
	public SortedDictionary<int, bool> ConstructionOfTheTowerLimited()
	{
		string CsvPath = "towerlimit/" + GameContext.GetInstance.stage.m_StageName + "_00.pdt";
		
		int[] Towerid = GameAssetManagers.GetInstance.towerConstructionManager.GetToweridList();
	
		if(GameContext.GetInstance.isEndlessMode)
		{
			SortedDictionary<int, bool> Limit_CSV_2 = new SortedDictionary<int, bool>();
			foreach (int i in Towerid)
			{
				Limit_CSV_2.Add(i,true);
			}
			return Limit_CSV_2; 
		}	

		CSVLoader Csv = new CSVLoader(CsvPath, null);
		
		if(Csv == null)
		{
			UnityEngine.Debug.Log("CSVLoader failed memory allocation ");
			return null;
		}
		Csv.ValueIndex = 0;
		
		SortedDictionary<int, bool> Limit_CSV = new SortedDictionary<int, bool>();

		int  i_line=0;
		
		foreach (int i in Towerid)
		{
			// Six values per line: the seventh id (i_line 6) moves to the next line before
			// reading, so ids 7 to 12 use line two.
			if(i_line!=0&&i_line%6==0)
				Csv.NextLine();

			int tmpint = Csv.GetInt();
			if(tmpint ==0){
				Limit_CSV.Add(i,false);
			}
			else{
				Limit_CSV.Add(i,true);
			}
			i_line++;
		}
		return Limit_CSV; 
	}
	
	//tower level 1의 towerlimit 처리용
	public static Dictionary<int, bool> ConstructionOfTheLV1TowerLimited(int stageNum, bool endless = false)
	{
		//tower.csv 로부터 tower Level 1에 대한 정보를 받는다
		List<int> id = new List<int>();
		string CsvPath = FileConstants.TowerDirectory + '/' + "tower" + FileConstants.TowerExt;
		CSVLoader CsvTower = new CSVLoader(CsvPath, null);
		
		if(CsvTower == null)
		{
			return null;
		}
		
		int ii = 0;
		// Collects ids ending in 11, which are level-1 towers.
		for (int i = 0; i < CsvTower.LineMaxNum; ++i)
		{
			int TowerId = CsvTower.GetInt();

			// Only ids whose last two digits are 11 count: 1011 is kept, 1012 is skipped.
			if((TowerId % 100) == 11)
			{
				id.Add(TowerId);
				ii++;
			}

			// Moves to the line after the current one.
			CsvTower.ValueIndex = 0;
			CsvTower.SetLine(0);
			CsvTower.NextLine();
		}
		
		//endless 이면 v처리만 해서 리턴
		if(endless)
		{
			Dictionary<int, bool> limit_ret1 = new Dictionary<int, bool>();
			foreach (int ret1 in id)
			{
				limit_ret1.Add(ret1, true);
			}
			return limit_ret1;
		}

		//Sxx_00.pdt 에서 stage 번호에 대한 정보를 받아서 처리
		CsvPath = "towerlimit/" + "Stage" + stageNum.ToString("00")  + "_00.pdt";
		CSVLoader Csv = new CSVLoader(CsvPath, null);
		if(Csv == null)
		{
			return null;
		}
		
		Csv.ValueIndex = 0;
		
		Dictionary<int, bool> limit_ret = new Dictionary<int, bool>();
		

		//lv1에 해당하는 것만 처리한다
		foreach(int i in id)
		{
			// Unlike the other method, this file holds one value per line, read as the first value
			// of each line in level-1 id order.
			int tmpint = Csv.GetInt();
			
			if(tmpint ==0){
				limit_ret.Add(i,false);
			}
			else{
				limit_ret.Add(i,true);
			}
			Csv.NextLine();

		}
		
		return limit_ret; 

	}
}
