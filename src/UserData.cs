/*
 * Holds player progress, statistics, options, checkpoint state and card data in two dictionaries,
 * one for ints and one for strings. Keys are built from DATATYPE names, sometimes with an index
 * added. InitData seeds the defaults. ExportSaveData writes every entry as a "key,value" line and
 * encrypts the text, and ParseStringToSaveData reverses this, merging the parsed entries into what
 * is already held. The text is stored locally in the "DT_SAVE" slot, or sent to and fetched from
 * the cloud through GalrarexWrapper when the hub switch is on.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class UserData 
{		
	public enum DATATYPE
	{
		STAGEUNLOCK,        //index의 형태 xx, 스테이지 해제 여부를 체크한다	
		MODECLEARINFO,		// xx, 스테이지의 클리어 기록을 담는 필드 9가지중 어떤 플레이가 클리어 했는지 	
		PERFECTCLEAR,		// xx, 스테이지 퍼펙트 클리어	
		HELLCLEAR,			// xx, 지옥 난이도 클리어 	
		TOWERBUILT,			// xxx, 타워의 누적 건설량을 측정
		UNITDISCOVERED,		// xxx, 적의 마지막 차수 double digit
		PLAYER_NAME,		// string username
		TUTORIAL_STATENUM,	// int tutorial
		ACHIEVEMENT,		// xx,
		UNITDESTROYED,
		TOWERBUILDCOUNT,
		TOWERSELLCOUNT,
		MAXENDLESSWAVECOUNT,
		ENDLESS_OVER_WAVE,	// 각 스테이지에서 얼마나 많은 수의 enemy wave를 공략하였는가
// setting data 
		VOLUMEBGM,
		VOLUMESE,
		VIBRATION,
		SHOWNAVILINE,
		LANGUAGE,		
		FEATURE,			//quality 형태의 정보를 저장합니다.
		
// ingame load save	
		CHECKPOINTSAVED, //checkpoint saved a save data.		// 0 : none, 1: this data has information can be used to continuing or restart point to start the stage.
		CHECKPOINTSTAGE,  //stage data      
		CHECKPOINTTOWER,   //tower data      
		CHECKPOINTCORE,    //core base data   
		CHECKPOINTENEMY,   //enemy data
		
		CRYSTALPOINT,
		CARDINVENTORY,
		CARDEQUIPSLOT,
		UPGRADETUTORSEE, 	
		SILVEREYEUSED,
		SUBMISSION,
		STAGEPLAYED,
		STOREREVIEWED,
	}
	
	
		
	public				UserData 		() { InitData (); }	
		

	public void InitData()
	{				
		// Seeds stages 1 to 20 with keys such as "HELLCLEAR01" up to "HELLCLEAR20".
		for(int i = 1;i <= 20;i++)
		{
			SetData (DATATYPE.HELLCLEAR,0,i);
			SetData (DATATYPE.PERFECTCLEAR,0,i);
			SetData (DATATYPE.STAGEUNLOCK,0,i);
			SetData (DATATYPE.MODECLEARINFO,0,i);
			SetData (DATATYPE.ENDLESS_OVER_WAVE, 0, i);
		}
		
		// Stage 1 starts unlocked.
		SetData (DATATYPE.STAGEUNLOCK, 1, 1);
		SetData (DATATYPE.MODECLEARINFO, 0, 1);
		
		// Reads enemy IDs from unit/Enemy.upd. Only positive IDs whose last three digits are below
		// 100 get a key, so 2015 passes (2015 % 1000 = 15) and 2150 does not.
		CSVLoader idListLoader = new CSVLoader("unit/Enemy.upd");
		for (int i = 0; i < idListLoader.LineMaxNum; i++)
		{
			int id = idListLoader.GetInt();
			if(id % 1000 < 100 && id > 0)
			{
				SetData (DATATYPE.UNITDISCOVERED,0,id);
				idListLoader.NextLine();
			}
		}
		
		// Seeds achievements 1 to 44 as "ACHIEVEMENT01" up to "ACHIEVEMENT44", the same range that
		// AchiveMsgHelper maps.
		for (int i = 1; i < 45; i++)
		{
			SetData(DATATYPE.ACHIEVEMENT, 0, i);
		}
		
		SetString(DATATYPE.PLAYER_NAME,"Guest");
		SetData (DATATYPE.TUTORIAL_STATENUM, 0);
		
		// Uses the same option defaults as SystemData.InitData.
		SetData (DATATYPE.VOLUMEBGM,            6);
		SetData (DATATYPE.VOLUMESE,            10);
		SetData (DATATYPE.VIBRATION,            1);
		SetData (DATATYPE.LANGUAGE,                ConvertSystemLanguageToGameLanguageValue());
		
		SetData (DATATYPE.FEATURE,     0);
		SetData(DATATYPE.SHOWNAVILINE,            1);
		
		SetData (DATATYPE.UPGRADETUTORSEE,0);
		
		SetData (DATATYPE.UNITDESTROYED, 0);
		SetData (DATATYPE.TOWERBUILDCOUNT, 0);
		SetData (DATATYPE.TOWERSELLCOUNT, 0);
		SetData (DATATYPE.MAXENDLESSWAVECOUNT, 0);
		
		
	}   
	
	private int ConvertSystemLanguageToGameLanguageValue()
	{
		if( ComponentSwitch.dratadexHub ) 
		{
			switch (UnityEngine.Application.systemLanguage) 
			{
			case UnityEngine.SystemLanguage.Korean:		//한국어
				return 1;
			case UnityEngine.SystemLanguage.English:	//영어.  
				return 2;
			case UnityEngine.SystemLanguage.Japanese:	//일본어.  
				return 3;
			case UnityEngine.SystemLanguage.French:		//프랑스어.  
				return 4;
			case UnityEngine.SystemLanguage.Spanish:	//스페인어.  
				return 5;
			case UnityEngine.SystemLanguage.German:		//독일어.  
				return 8;
			case UnityEngine.SystemLanguage.Chinese:	//중국어(=중국어 간체). 
				return 6;					
			default:
				return 2;				// default
			}
		} 
		else 
		{
			if ((UnityEngine.Application.systemLanguage == UnityEngine.SystemLanguage.Korean))
			{				
				return 1;
			}
	
			return 2;					
		}
	}

	/// <summary>
	/// Builds keys in three shapes. Stage-style types add a two-digit padded index, so STAGEUNLOCK
	/// with 3 becomes "STAGEUNLOCK03" and 100 becomes "STAGEUNLOCK100". TOWERBUILT and
	/// UNITDISCOVERED add the index unpadded, as in "UNITDISCOVERED2015". All other listed types
	/// use the bare name. A padded type called with the default index -1 gives "STAGEUNLOCK-01".
	/// </summary>
	protected static string GenerateKey (DATATYPE datatype, int index = -1) 
	{
		string s = string.Empty;

		switch (datatype)
		{
			case	DATATYPE.STAGEUNLOCK			:
			case    DATATYPE.MODECLEARINFO			:
			case 	DATATYPE.PERFECTCLEAR			:
			case	DATATYPE.HELLCLEAR				:
			case 	DATATYPE.ACHIEVEMENT            :
			case	DATATYPE.ENDLESS_OVER_WAVE		:
			
			case	DATATYPE.SILVEREYEUSED			:
			case 	DATATYPE.SUBMISSION				:
		
				s = datatype.ToString () + index.ToString("00");			
			break;
		
			case	DATATYPE.TOWERBUILT				:
			case	DATATYPE.UNITDISCOVERED			:
				s = datatype.ToString () + index.ToString();
			break;		
			
			case	DATATYPE.PLAYER_NAME			:			
			case	DATATYPE.TUTORIAL_STATENUM  	:				
			case	DATATYPE.UNITDESTROYED 			:
			case	DATATYPE.TOWERBUILDCOUNT		: 
			case	DATATYPE.TOWERSELLCOUNT			: 
			case 	DATATYPE.MAXENDLESSWAVECOUNT	: 
			
		
			
			
			case 	DATATYPE.VOLUMEBGM				:	
			case 	DATATYPE.VOLUMESE				:	
			case    DATATYPE.VIBRATION				:	
			case 	DATATYPE.SHOWNAVILINE			:
			case    DATATYPE.LANGUAGE				:	
			case 	DATATYPE.FEATURE				:	
				
			case DATATYPE.CHECKPOINTSAVED:
			case DATATYPE.CHECKPOINTSTAGE:
			case DATATYPE.CHECKPOINTTOWER:
			case DATATYPE.CHECKPOINTCORE:	
			case DATATYPE.CHECKPOINTENEMY:
				
			case DATATYPE.CRYSTALPOINT:
			case DATATYPE.CARDINVENTORY:
			case DATATYPE.CARDEQUIPSLOT:		
			case DATATYPE.UPGRADETUTORSEE:		
			case DATATYPE.STAGEPLAYED:
			case DATATYPE.STOREREVIEWED:
		
				s = datatype.ToString ();
			break;
		}		
		return s;		
	}
	
	/// <summary>
	/// Returns 0 when the key is missing. The default index is 1 here but -1 in SetData, which only
	/// affects the indexed key shapes.
	/// </summary>
	public int GetData (DATATYPE datatype, int index = 1)
	{
		string key = GenerateKey (datatype, index);
		int val;
		dataList.TryGetValue (key, out val);
		return dataList.ContainsKey (key) ? val : 0;
	}	
	
	/// <summary>
	/// The key is used exactly as given, and the index parameter is not used.
	/// </summary>
	public int GetData (string key, int index = 1)
	{
		int val;
		dataList.TryGetValue (key, out val);
		return dataList.ContainsKey (key) ? val : 0;
	}	
	
    /// <summary>
    /// Overwrites an existing key or adds a new one.
    /// </summary>
    public void SetData (DATATYPE datatype, int value, int index = -1)
	{		
        string key = GenerateKey (datatype, index);		
		if (dataList.ContainsKey (key))
			dataList[key] = value;
		else
			dataList.Add (key, value);
	}   
    
	public void SetString (DATATYPE datatype, string value)
	{
		// Builds the key with the default index, so only the bare-name types give a plain key.
		string key = GenerateKey (datatype);
		if (stringDataList.ContainsKey (key))
			stringDataList[key] = value;
		else
			stringDataList.Add (key, value);
	}  
	
	public string GetString (DATATYPE datatype)
	{
		string key = GenerateKey (datatype);
		// Returns null when the key has never been set or loaded.
		return stringDataList.ContainsKey (key) ? stringDataList[key] : null;
	}
	
	/// <summary>
	/// Copies the live settings into the same option keys that SystemData uses, with the same 0 to
	/// 10 volume scale.
	/// </summary>
	public void SetOptionToPlayerPref()
	{
		GameContext _context = GameContext.GetInstance;
		SetData (DATATYPE.VOLUMEBGM, (int)(_context.soundManager.BGMVolume / 0.1f));
		SetData (DATATYPE.VOLUMESE, (int)(_context.soundManager.SEVolume / 0.1f));
		if (_context._input.vibEnable)
			SetData (DATATYPE.VIBRATION, 1);
		else
			SetData (DATATYPE.VIBRATION, 0);
		SetData (DATATYPE.LANGUAGE, _context.localizedStringData.LocalizeState);
		SetData (DATATYPE.SHOWNAVILINE, _context.ShowDebugInfo ? 1 : 0);		
	}
	
	public void ApplyOption()
	{
		GameContext _context = GameContext.GetInstance;
		_context.soundManager.BGMVolume = GetData (DATATYPE.VOLUMEBGM) * 0.1f;
		_context.soundManager.SEVolume = GetData (DATATYPE.VOLUMESE) * 0.1f;
		_context.soundManager.ApplyVolume ();
		_context._input.vibEnable = GetData (DATATYPE.VIBRATION) == 1 ? true : false;
		_context.localizedStringData.LoadString(GetData(DATATYPE.LANGUAGE));
		_context.ShowDebugInfo =  (GetData (DATATYPE.SHOWNAVILINE) == 1) ? true : false;				
	}
	
    /// <summary>
    /// Returns false and changes nothing if the text is null or empty. Each decrypted line is split
    /// at its first comma only, and lines with no comma are skipped. A value that parses as an int
    /// goes to dataList, and any other value goes to stringDataList. For example, "STAGEUNLOCK01,1"
    /// is stored as an int and "PLAYER_NAME,Guest" as a string. Keys absent from the text keep
    /// their current values.
    /// </summary>
    private bool ParseStringToSaveData (string dataString)
	{
		if (dataString == null || dataString.Length < 1)
			return false;
		
		dataString = Cryptography.Decrypt (dataString);
		
		StringReader   reader = new StringReader(dataString);
		string[] dataElem = new string[2];
		string line = null;
		int value;
		
		while ((line = reader.ReadLine())!= null)
		{
			// Limiting the split to 2 parts lets a string value contain commas.
			dataElem 	= line.Split (new char[] { ',' }, 2);
			if (dataElem.Length < 2)
				continue;
			
			if(int.TryParse(dataElem[1],out value))
			{
				if (dataList.ContainsKey (dataElem[0]))
					dataList[dataElem[0]] = value;
				else
					dataList.Add (dataElem[0], value);
			}
			else
			{
				if (stringDataList.ContainsKey (dataElem[0]))
					stringDataList[dataElem[0]] = dataElem[1];
				else
					stringDataList.Add (dataElem[0], dataElem[1]);
			}
		}
		return true;
	} 
	
	/// <summary>
	/// Writes all int entries first, then all string entries, one "key,value" line each, in the
	/// format ParseStringToSaveData reads, and then encrypts the whole text.
	/// </summary>
	private string ExportSaveData ()
	{
		StringBuilder builder = new StringBuilder();
		string delimiter = ",";
		
		foreach (KeyValuePair<string, int> pair in dataList)
			builder.AppendLine(pair.Key + delimiter + pair.Value);
		
		foreach (KeyValuePair<string, string> pair in stringDataList)
			builder.AppendLine(pair.Key + delimiter + pair.Value);
		
		return Cryptography.Encrypt(builder.ToString());
	}
	
	public void Save ()
	{
		string result = ExportSaveData ();
		
		GameContext _tempGameContext = GameContext.GetInstance;
		_tempGameContext.gameData.dataio.Save ("DT_SAVE", result);
	}
	
	/// <summary>
	/// Unlike SystemData.Load, this does not call InitData first, so the saved entries are merged
	/// over whatever is already held. The parse result is ignored.
	/// </summary>
	public void Load ()
	{
		GameContext _tempGameContext = GameContext.GetInstance;
		
		string     _tempSaveData = _tempGameContext.gameData.dataio.Load ("DT_SAVE");
		
		ParseStringToSaveData (_tempSaveData);
	}
	
    public bool IsExistSaveFile ()
	{
		GameContext _tempGameContext = GameContext.GetInstance;		
		return _tempGameContext.gameData.dataio.CheckDataExsits("DT_SAVE");	
	}
	
	/// <summary>
	/// Returns without calling either callback in the Windows editor or when the hub switch is off.
	/// UploadGameData is static, so the galrarexHub component found here is not passed to the
	/// upload.
	/// </summary>
	public void SaveCloud (GalrarexWrapper.CallbackFunction SuccessCB, GalrarexWrapper.CallbackFunction FailCB)
	{
		if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsEditor)
			return;

		if( ComponentSwitch.dratadexHub == false )
		{
			UnityEngine.Debug.Log("galrarex hub disabled. SaveCloud() ignored.");
			return;
		}

		if( galrarexHub == null )
		{
			GameObject galrarexObj = GameObject.Find("galrarexWorker");
			galrarexHub = galrarexObj.GetComponent<GalrarexWrapper>();
		}
		
		GalrarexWrapper.UploadGameData (ExportSaveData(), SuccessCB, FailCB);		
	}
	
	/// <summary>
	/// Stores CompleteCB for OnCloudLoadComplete. A second call before the first download finishes
	/// replaces the stored callback. The same early returns as SaveCloud skip both callbacks.
	/// </summary>
	public void LoadCloud(GalrarexWrapper.CallbackFunction CompleteCB, GalrarexWrapper.CallbackFunction FailCB)
	{				
		
		if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsEditor)
			return;
		
		if( ComponentSwitch.dratadexHub == false )
		{
			UnityEngine.Debug.Log("galrarex hub disabled. LoadCloud() ignored.");
			return;
		}
		
		cloudLoadComplete = CompleteCB;			
		
		GalrarexWrapper.DownloadGameData (OnCloudLoadComplete, FailCB);
	
	}
	
	/// <summary>
	/// Merges the downloaded text into the current data and only then runs the stored completion
	/// callback.
	/// </summary>
	void OnCloudLoadComplete()
	{					
		ParseStringToSaveData (GalrarexWrapper.DownloadedData);
		
		if (cloudLoadComplete != null)
			cloudLoadComplete();
	}
	
	GalrarexWrapper.CallbackFunction	cloudLoadComplete;
	GalrarexWrapper					galrarexHub;
	
    /// <summary>
    /// These two dictionaries are the only storage. Every key in them, int or string, is written
    /// out by ExportSaveData.
    /// </summary>
    Dictionary<string, int>			dataList = new Dictionary<string, int>();
    Dictionary<string, string>		stringDataList = new Dictionary<string, string>();        
    
}
