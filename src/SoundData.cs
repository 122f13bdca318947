/*
 * The constructor loads two sound-effect tables keyed by name and number, and one background music
 * table keyed by integer, from CSV files. ApplyVolume pushes the volumes to the BGM player and
 * then raises OnChangeVolume, which VoicePlayer instances listen to.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundData{

	public const int DefaultBGM_Volume = 6;
	public const int DefaultSE_Volume = 10;
	
	public Dictionary<string, string> towerData = new Dictionary<string, string>();
	public Dictionary<string,string> unitData = new Dictionary<string,string>();
	public Dictionary<int, string> BGMData = new Dictionary<int,string>();

	public event volumeEventHandler OnChangeVolume;

	public delegate void volumeEventHandler();
	
	public float BGMVolume = 0.6f;
	public float SEVolume = 1.0f;

	public SoundData()
	{
		SetEffectSoundTable("sound/unitSE.pdt", unitData, "UnitSE");
		SetEffectSoundTable("sound/towerSE.pdt", towerData, "TowerSE");
		SetBGMTable("sound/BGM.pdt");

	}
	void SetEffectSoundTable(string filename, Dictionary<string, string> target, string folderName)
	{
	
		CSVLoader loader = new CSVLoader(filename, null);
		
		if(loader == null) return;

		for(int i = 0; i < loader.LineMaxNum; i++) {
			// Each row builds a key such as name_3 from a string column and an int column, and the
			// next string column becomes the value. A repeated key makes Dictionary.Add throw.
			string key = loader.GetString() + "_" + loader.GetInt();
			target.Add(key, loader.GetString());
			loader.NextLine(); 

			
		}
	}
	void SetBGMTable(string filename)
	{

		CSVLoader loader = new CSVLoader(filename, null);
		
		if(loader == null) return;

		for(int i = 0; i < loader.LineMaxNum; i++) {
			// A repeated BGM number likewise makes Add throw.
			BGMData.Add(loader.GetInt(), loader.GetString());
			loader.NextLine(); 
		}
	}
	
	
	public void ApplyVolume()
	{

		GameContext.GetInstance.bgmPlayer.ApplyVolume();

		if(OnChangeVolume != null)
		{
			OnChangeVolume();
		}
	}
}
