/// <summary>
/// Holds the system options (volumes, vibration, navigation line, language) and the last player ID
/// and name, each under a key equal to its enum name. The DATATYPE overloads build that key and
/// pass it to the string-keyed storage methods. SetOptionToPlayerPref copies live settings from
/// GameContext into storage, and ApplyOption pushes the stored values back out. Save and Load move
/// the exported text through gameData.dataio under the "SYSTEM" slot, and Load also copies the last
/// player name and ID into gameData.
/// </summary>
public class SystemData : IData 
{	
	public enum DATATYPE
	{
		VOLUMEBGM,
		VOLUMESE,
		VIBRATION,
		SHOWNAVILINE,
		LANGUAGE,
		LASTPLAYERID, 
		LASTPLAYERNAME, 				
	}
	public SystemData() 
	{
		InitData();
	}
	
	/// <summary>
	/// Volumes are kept as steps from 0 to 10. ApplyOption turns the default BGM volume of 6 into
	/// 0.6.
	/// </summary>
	public void InitData()
	{						
		SetData (DATATYPE.VOLUMEBGM,            6);
		SetData (DATATYPE.VOLUMESE,            10);
		SetData (DATATYPE.VIBRATION,            1);
		SetData (DATATYPE.LANGUAGE,                ConvertSystemLanguageToGameLanguageValue());
		SetData(DATATYPE.SHOWNAVILINE,            1);
		SetString(DATATYPE.LASTPLAYERID,        "00000000");
		SetString(DATATYPE.LASTPLAYERNAME,        "GUEST");						
	}
	
	/////////////////////////////////////////////////////////////////////////////////////
	// setting start
	/////////////////////////////////////////////////////////////////////////////////////

	public void SetOptionToPlayerPref()
	{
		GameContext _context = GameContext.GetInstance;
		// The cast truncates, so a BGM volume of 0.65 is stored as 6.
		SetData (DATATYPE.VOLUMEBGM, (int)(_context.soundManager.BGMVolume / 0.1f));
		SetData (DATATYPE.VOLUMESE, (int)(_context.soundManager.SEVolume / 0.1f));
		if (_context._input.vibEnable)
			SetData (DATATYPE.VIBRATION, 1);
		else
			SetData (DATATYPE.VIBRATION, 0);
		SetData (DATATYPE.LANGUAGE, _context.localizedStringData.LocalizeState);
		// The SHOWNAVILINE slot stores ShowDebugInfo as 1 or 0.
		SetData (DATATYPE.SHOWNAVILINE, _context.ShowDebugInfo ? 1 : 0);		
	}
	
	public void ApplyOption()
	{
		GameContext _context = GameContext.GetInstance;
		// This reverses the step scale, so a stored 6 becomes 0.6.
		_context.soundManager.BGMVolume = GetData (DATATYPE.VOLUMEBGM) * 0.1f;
		_context.soundManager.SEVolume = GetData (DATATYPE.VOLUMESE) * 0.1f;
		_context.soundManager.ApplyVolume ();
		// Only a stored 1 enables vibration; any other value disables it.
		_context._input.vibEnable = GetData (DATATYPE.VIBRATION) == 1 ? true : false;
		_context.localizedStringData.LoadString(GetData(DATATYPE.LANGUAGE));
		_context.ShowDebugInfo =  (GetData (DATATYPE.SHOWNAVILINE) == 1) ? true : false;				
	}
	/////////////////////////////////////////////////////////////////////////////////////
	// setting end
	/////////////////////////////////////////////////////////////////////////////////////

	////////////////////////////////////////////////////////////////////////////////////
	// SAVE & LOAD Start
	////////////////////////////////////////////////////////////////////////////////////	
	public int GetData (DATATYPE key, int index = 1)
	{
		return GetData (GenerateKey (key, index));
	}
	
	public void SetData (DATATYPE key, int value, int index = -1)
	{
		SetData (GenerateKey (key, index), value);
	}
	
	public void SetString (DATATYPE key, string value)
	{
		SetString (GenerateKey (key), value);
	}
	
	public string GetString (DATATYPE key)
	{
		return GetString (GenerateKey(key));
	}
	
	public void Save ()
	{
		string result = ExportSaveData ();
		
		GameContext _tempGameContext = GameContext.GetInstance;
		_tempGameContext.gameData.dataio.Save ("SYSTEM", result);
	}
	
	public void Load ()
	{
		GameContext _tempGameContext = GameContext.GetInstance;
		
		string     _tempSaveData = _tempGameContext.gameData.dataio.Load ("SYSTEM");
		
			// InitData runs before the saved text is parsed, so defaults are in place first.
			InitData ();
			ParseStringToSaveData (_tempSaveData);
		

		// Copies the loaded last player name and ID into gameData after parsing.
		_tempGameContext.gameData.UserName = GetString(DATATYPE.LASTPLAYERNAME);
		_tempGameContext.gameData.UserID = GetString(DATATYPE.LASTPLAYERID);
		
	}
	////////////////////////////////////////////////////////////////////////////////////
	// SAVE & LOAD END
	////////////////////////////////////////////////////////////////////////////////////
	
	/////////////////////////////////////////////////////////////////////////////////////
	// Local Function
	/////////////////////////////////////////////////////////////////////////////////////
	private int ConvertSystemLanguageToGameLanguageValue()
	{
		// The numbers match the language table in SWF_UI_Broker.ApplyLanguage. With the hub switch
		// off, only Korean (1) and English (2) are possible.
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
	/// The key is the enum name, so LANGUAGE is stored as "LANGUAGE", and the index parameter is
	/// never used.
	/// </summary>
	protected static string GenerateKey (DATATYPE datatype, int index = -1) 
	{
		string s = string.Empty;
		
		switch (datatype)
		{
		case    DATATYPE.VOLUMEBGM				:	
		case	DATATYPE.VOLUMESE				:	
		case  	DATATYPE.VIBRATION				:	
		case 	DATATYPE.SHOWNAVILINE			:
		case	DATATYPE.LANGUAGE				:	
		case    DATATYPE.LASTPLAYERID			:  
		case    DATATYPE.LASTPLAYERNAME			:  
			s = datatype.ToString ();
			break;
		}
		
		return s;
	}
	
}
