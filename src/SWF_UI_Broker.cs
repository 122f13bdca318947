/*
 * A singleton that wraps the Scaleform camera and manager, which create, find, remove and hit-test
 * the UI movies. IsReady must succeed first, because it finds the camera tagged "ScaleFormCamera"
 * and caches its SFManager, and every other call uses that manager. CreateSWF_UI maps a movie name
 * to its UI_Scene class, and GetSWFMovie finds a loaded movie by matching part of its name. The
 * public static names copy the private constants. The constructor can add "_LG" to two of them, so
 * callers should read the static fields rather than hard-code names.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Scaleform;
using Scaleform.GFx;

//Scaleform에서 제공해준 SFCamera를 활용하여 SFMovie를 관리해줌.
public class SWF_UI_Broker
{
	private const string const_LOGO = "LogoIntro";
	private const string const_OPENING = "Opening";
	private const string const_MAINMENU = "MainMenu";
	private const string const_MAINMENU_LG = "MainMenu_LG";	
	private const string const_TITLE = "Title";
	private const string const_TITLE_LG = "Title_LG";	
	private const string const_STAGESELECT = "StageSelect";
	private const string const_STAGESELECT_LG = "StageSelect_LG";	
	private const string const_INGAMEHUD_UI = "InGameHUD";
	private const string const_INGAME_EYE = "IngameEYE";
	private const string const_TOWERBUILD_UI = "TowerBuildUI";
	private const string const_PAUSEMENU = "PauseMenu";
	private const string const_STAGERESULT = "successAndfail";
	private const string const_CHECKBUTTON = "CheckButton";	
	private const string const_LOADING = "Loading";	
	private const string const_TOWERANGLE = "TowerAngle";	
	private const string const_SPECIALUPGRADE = "SpecialUpgrade";
	private const string const_MSGTEXT = "IngameText";
	private const string const_OPTION = "Option";	
	private const string const_CRYSTAL_SHOP =  "CrystalShop";	
	private const string const_INFOMAION_MENU =  "InfomationMenu";	
	private const string const_TOWER_INFO =  "TowerInfo";	
	private const string const_ENEMY_INFO =  "EnemyInfo";	
	private const string const_TUTORIAL =  "Tutorial";
	private const string const_ENDING =  "Ending";	
	private const string const_CREDIT =  "CREDIT";	
	private const string const_LEADERBOARD = "LeaderBoard";



	/// <summary>
	/// These copies can be changed at run time, but switch cases need constants. That is why
	/// CreateSWF_UI matches the private consts and lists both plain and "_LG" forms.
	/// </summary>
	public static string SWF_LOGO = const_LOGO;
	public static string SWF_OPENING = const_OPENING;
	public static string SWF_MAINMENU = const_MAINMENU;
	public static string SWF_TITLE = const_TITLE;	
	public static string SWF_STAGESELECT = const_STAGESELECT;	
	public static string SWF_INGAMEHUD_UI = const_INGAMEHUD_UI;
	public static string SWF_INGAME_EYE = const_INGAME_EYE;
	public static string SWF_TOWERBUILD_UI = const_TOWERBUILD_UI;	
	public static string SWF_PAUSEMENU = const_PAUSEMENU;
	public static string SWF_STAGERESULT = const_STAGERESULT;
	public static string SWF_CHECKBUTTON = const_CHECKBUTTON;	
	public static string SWF_LOADING = const_LOADING;	
	public static string SWF_TOWERANGLE = const_TOWERANGLE;
	public static string SWF_SPECIALUPGRADE = const_SPECIALUPGRADE;
	public static string SWF_MSGTEXT = const_MSGTEXT;
	public static string SWF_OPTION = const_OPTION;
	public static string SWF_CRYSTAL_SHOP = const_CRYSTAL_SHOP;	
	public static string SWF_INFOMAION_MENU = const_INFOMAION_MENU;	
	public static string SWF_TOWER_INFO = const_TOWER_INFO;	
	public static string SWF_ENEMY_INFO = const_ENEMY_INFO;
	public static string SWF_TUTORIAL = const_TUTORIAL;
	public static string SWF_ENDING = const_ENDING;	
	public static string SWF_CREDIT = const_CREDIT;	
	public static string SWF_LEADERBOARD = const_LEADERBOARD;
	

	/// <summary>
	/// When the hub switch is off, SWF_MAINMENU becomes "MainMenu_LG" and SWF_STAGESELECT becomes
	/// "StageSelect_LG" once this constructor runs. Reads made before it runs still see the plain
	/// names.
	/// </summary>
	private SWF_UI_Broker() 
	{				
		string postFix = "_LG";

		if (!ComponentSwitch.dratadexHub) 
		{
			SWF_MAINMENU += postFix;
			SWF_STAGESELECT += postFix;						
		}
	}
		
	public string nextSWF = string.Empty;
			
	public static SWF_UI_Broker GetInstance 
	{
		get {
			return Singleton<SWF_UI_Broker>.GetInstance;
		}
	}
	
	///////////////////////////////////////////////////////////////	
	// Do Not Finalize Class Scaleform.SFCamer, Scaleform.SFManager
	///////////////////////////////////////////////////////////////
	SFCamera sfCamera;	
	SFManager sfManager;
	
	/// <summary>
	/// Reads the clip's display info, changes only Visible, and writes the info back, so the clip's
	/// other display settings keep their current values.
	/// </summary>
	public void	SetMovieClipVisible	(Scaleform.GFx.Value movieClip, bool visibility)
	{
		SFDisplayInfo dInfo = movieClip.GetDisplayInfo ();
		dInfo.Visible = visibility;
		movieClip.SetDisplayInfo (dInfo);					
	}
		
	private static Dictionary<string, int> ek;	
	/// <summary>
	/// If a movie whose name contains fileName is already loaded, it is returned unless duplicate
	/// is true. A name with no matching case creates nothing, so the result is the existing movie
	/// or null. sfManager and sfCamera must already be set by IsReady.
	/// </summary>
	public Scaleform.GFx.Movie CreateSWF_UI(string fileName, bool duplicate = false)
	{
		Scaleform.GFx.Movie movie = GetSWFMovie(fileName);
		// For example, "Loading" becomes "Loading.swf", the file passed to the creation params.
		string fullName = fileName + ".swf";
		
		if( movie == null || duplicate == true)
		{						
			switch (fileName)
			{			
			case const_LOGO:
				movie = new UI_Scene_Logo(sfManager, sfCamera.CreateMovieCreationParams (fullName));
				break;	
			case const_OPENING:
				movie = new UI_Scene_Opening(sfManager, sfCamera.CreateMovieCreationParams (fullName));
				break;	
			case const_MAINMENU:
			case const_MAINMENU_LG:
				movie = new UI_Scene_MainMenu(sfManager, sfCamera.CreateMovieCreationParams (fullName));
				break;
			case const_TITLE:
				movie = new UI_Scene_Title(sfManager, sfCamera.CreateMovieCreationParams (fullName));
				break;
			case const_STAGESELECT:
			case const_STAGESELECT_LG:
				movie = new UI_Scene_StageSelect(sfManager, sfCamera.CreateMovieCreationParams (fullName));
				break;
			case const_INGAMEHUD_UI:
			// This literal has no named constant. It builds the same BattleField scene, but from
			// InGameHUD_p1.swf.
			case "InGameHUD_p1":
				movie = new UI_Scene_BattleField(sfManager, sfCamera.CreateMovieCreationParams (fullName));
				break;
			case const_INGAME_EYE:
				movie = new UI_Scene_IngameEye(sfManager, sfCamera.CreateMovieCreationParams (fullName));
				break;
				
			case const_TOWERBUILD_UI:
				movie = new UI_Scene_TowerBuild(sfManager, sfCamera.CreateMovieCreationParams (fullName));
				break;
			case const_PAUSEMENU:
				movie = new UI_Scene_PauseMenu(sfManager, sfCamera.CreateMovieCreationParams (fullName));
				break;	
			case const_STAGERESULT:
				movie = new UI_Scene_StageResult(sfManager, sfCamera.CreateMovieCreationParams (fullName));
				break;	
			case const_CHECKBUTTON:
				movie = new UI_Scene_CheckButton(sfManager, sfCamera.CreateMovieCreationParams (fullName));
				break;	
			case const_LOADING:
				movie = new UI_Scene_Loading(sfManager, sfCamera.CreateMovieCreationParams (fullName));
				break;
			case const_TOWERANGLE:
				movie = new UI_Scene_TowerAngle(sfManager, sfCamera.CreateMovieCreationParams (fullName));
				break;
			case const_SPECIALUPGRADE:
				movie = new UI_Scene_SpecialUpgrade(sfManager, sfCamera.CreateMovieCreationParams (fullName)); 
				break;	
			case const_MSGTEXT:
				movie = new UI_Scene_MsgText(sfManager, sfCamera.CreateMovieCreationParams (fullName));
				break;	
			case const_OPTION:
				movie = new UI_Scene_Option(sfManager, sfCamera.CreateMovieCreationParams (fullName));			
				break;	
			case const_CRYSTAL_SHOP:
				movie = new UI_Scene_CrystalShop(sfManager, sfCamera.CreateMovieCreationParams(fullName));
				break;
			case const_INFOMAION_MENU:
				movie = new UI_Scene_InfoMenu(sfManager, sfCamera.CreateMovieCreationParams(fullName));
				break;
			case const_TOWER_INFO:
				movie = new UI_Scene_TowerInfo(sfManager, sfCamera.CreateMovieCreationParams(fullName));
				break;
			case const_ENEMY_INFO:
				movie = new UI_Scene_EnemyInfo(sfManager, sfCamera.CreateMovieCreationParams(fullName));
				break;					
			case const_TUTORIAL:
				movie = new UI_InGameMessage(sfManager, sfCamera.CreateMovieCreationParams(fullName));
				break;
			case const_ENDING:
				movie = new UI_Scene_Ending(sfManager, sfCamera.CreateMovieCreationParams(fullName));
				break;
			case const_CREDIT:
				movie = new UI_Scene_Credit(sfManager, sfCamera.CreateMovieCreationParams(fullName));
				break;
			case const_LEADERBOARD:
				movie = new UI_Scene_Leaderboard(sfManager, sfCamera.CreateMovieCreationParams(fullName));
				break;				
			}
		}
		return movie;
	}
	
	/// <summary>
	/// Removes only the first movie that GetSWFMovie matches by substring. A name that matches
	/// nothing is ignored.
	/// </summary>
	public void RemoveSWF_UI(string movieName)
	{
		Scaleform.GFx.Movie rmTarget = GetSWFMovie(movieName);
		if( rmTarget != null)
		{
			sfManager.DestroyMovie(rmTarget);
		}
	}
	
	public void RemoveSWF_UI(Scaleform.GFx.Movie movie)
	{
		if( movie != null)
		{
			sfManager.DestroyMovie(movie);
		}		
	}
	
	/// <summary>
	/// Returns the first movie, in list order, whose name contains movieName. Because Contains is
	/// used, a query for "InGameHUD" also matches a movie whose name contains "InGameHUD_p1".
	/// </summary>
	public Scaleform.GFx.Movie GetSWFMovie(string movieName)
	{
		foreach (Scaleform.GFx.Movie movie in sfManager.SFMovieList) 
		{
			if (movie.MovieName.Contains(movieName)) 
			{
				return movie;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Writes the name of each loaded movie to the Unity log, one line each.
	/// </summary>
	public void Report_CurrentMovieList()
	{
		foreach (Scaleform.GFx.Movie movie in sfManager.SFMovieList)
		{
			Debug.Log(movie.MovieName);
		}
	}

	/// <summary>
	/// Passes the screen point to the manager, which must already be cached by IsReady.
	/// </summary>
	public bool DoHitTest(float x, float y)
	{
		return sfManager.DoHitTest (x, y);
	}

	/// <summary>
	/// Can be polled until it returns true, and fills sfCamera and sfManager as it goes. A false
	/// result may leave sfCamera set while sfManager is still null.
	/// </summary>
	public  bool IsReady()
	{
		GameObject gameObject = GameObject.FindWithTag("ScaleFormCamera");
		if(gameObject == null)
			return false;			
	
		sfCamera = gameObject.GetComponent<SFCamera>();
		if(sfCamera == null)
			return false;	
		
		sfManager = sfCamera.GetSFManager();
		if(sfManager == null)
			return false;	
		
		return true;		
	}
	
	public void ApplyLanguage(int langType)
	{
		// The index is the game language value from ConvertSystemLanguageToGameLanguageValue. 1 is
		// Korean, 3 is Japanese and 6 is Chinese, while 2 (English), 4 (French) and 8 (German)
		// share the Latin set. Entries 0 and 5 are empty.
		string[] localizeList = 
		{
			string.Empty, 
			 "Korean",
			"Latin",
			"Japanese",
			"Latin",
			string.Empty,
			"Chinese",
			"Chinese",
			"Latin"
		};
		
		// 0 and 5 are changed to 2, so Spanish (5) uses the Latin set and the empty entries are
		// never applied. A value below 0 or above 8 still throws IndexOutOfRangeException.
		if( (langType == 0 ) || (langType == 5))		
			langType = 2;
		
		// If IsReady has not found the manager yet, the language is not applied.
		if(sfManager != null)
			sfManager.ApplyLanguage(localizeList[langType]);	
	}
	
	/// <summary>
	/// Tests whether the current main menu or stage select name contains filename. With the hub
	/// switch off, SWF_MAINMENU is "MainMenu_LG", which contains "MainMenu", so SWFCreator adds
	/// "_LG".
	/// </summary>
	public static bool IsLGFileName(string filename)
	{
		string[] files = new string[] { SWF_MAINMENU, SWF_STAGESELECT };
				
		foreach(string file in files)
		{
			if(file.Contains(filename))
				return true;
		}
		return false;
	}
	
}
