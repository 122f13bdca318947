using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;


public class GalrarexWrapper : MonoBehaviour
{
    public delegate void CallbackFunction();
    
    public enum PID_LIST
    {
        CRYSTAL_100 = 1,
        CRYSTAL_1000 = CRYSTAL_100,
        CRYSTAL_2500,
        CRYSTAL_7500,
        CRYSTAL_20000,
        CRYSTAL_45000,
        CRYSTAL_120000,
        CRYSTAL_1ST_PURCHASE,
    }
    
    //---------------------------------------------------------------
    // Values
    //---------------------------------------------------------------
    private string storeAppID;
    private string downloadedData;
    
    public string appID;
    public string sessionKey;
    public string deviceId;
    
    
    private bool activeUserComplete;
    private bool hubSaveDataExists;
    private bool isLoggedIn;

    // Dictionary instead of list for safety reasons
    private Dictionary<int, string> productID = new Dictionary<int, string>();
    private Dictionary<string, int> productCrystal = new Dictionary<string, int>();
    
    //----------------------------------------------------------------
    // Plugins
    //----------------------------------------------------------------
    private DRATADEXChartboostPlugin chartboost;
    private DRATADEXActiveUserPlugin activeUser;
    private DRATADEXTapjoyPlugin tapjoy;
    private DRATADEXMopubPlugin mopub;
    private DRATADEXNewsBanner2Plugin newsBanner2;
    private static InAppUnityPlugin inAppUnityPlugin;
    public ISocialPlatformPlugin gamecenter = new DummySocialPlatform();

    
    private int tapjoyPoint;
    
    // HUB Functions 
    private CallbackFunction OnSuccess;
    private CallbackFunction OnFail;
    public CallbackFunction onLoginSuccess;
    private CallbackFunction OnLoginFail;
   
    // IN APP Functions 
    private InAppCB inappcb;

    //----------------------------------------------------------------
    // Behaviours
    //----------------------------------------------------------------
    
    private static GalrarexWrapper wrapper = null;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
    
    /// <summary>
    /// Initializes the Galrarex Wrapper.
    /// </summary>
    public static void Init()
    {
        if(wrapper == null)
        {
            wrapper = Instance;
            wrapper.InitializeGalrarexWrapper();
        }
    }
    
    /// <summary>
    /// This method should be called only once at the start of the application.
    /// </summary>
    void InitializeGalrarexWrapper ()
    {
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
            if(ComponentSwitch.dratadexHub)
                RenvoDex.DRATADEXHub.plugin.SetEventCallbackFunction(this.gameObject, "OnGCBCallback");
		}
		
        if(ComponentSwitch.dratadexActiveUser)
            ActiveUserInit();
        if(ComponentSwitch.dratadexTapjoy)
            TapjoyInit();
        if(ComponentSwitch.dratadexMopub)
            MopubInit();
        if(ComponentSwitch.dratadexChartboost)
            ChartBoostInit();
        if(ComponentSwitch.dratadexNewsbanner2)
            NewsBanner2Init();
        if(ComponentSwitch.inAppModule)
            InAppInit();
    }

    /// <summary>
    /// Gets the Instance of the GalrarexWrapper class.
    /// </summary>
    static GalrarexWrapper Instance
    {
        get
        {
            if(!wrapper)
            {
                wrapper = FindObjectOfType(typeof(GalrarexWrapper)) as GalrarexWrapper;
                if(!wrapper)
                    Debug.LogError ("Galrarex Worker is not included in this scene");
            }
            return wrapper;
        }
    }

    void OnApplicationPause(bool isPause) 
    {
              
    }
    
    /// <summary>
    /// Returns true if the instance is not null.
    /// </summary>
    public static bool IsUsable
    {
        get 
        {
            return wrapper ? true : false;
        }
    }

    //---------------------------------------------------------------------
    // DRATADEX Activeuser
    //---------------------------------------------------------------------
    private void ActiveUserInit()
    {
        this.activeUser = new DRATADEXActiveUserPlugin();
        if (Debug.isDebugBuild)
            this.activeUser.setLogged(true);
        else
            this.activeUser.setLogged(false);
        
        this.activeUser.setEnableUserAgreeUI();
        this.activeUser.setUserAgreeCallback("galrarexWorker", "ActiveUserCallback");
        this.activeUser.setAppVersionCheckCallback("galrarexWorker", "ActiveUserShowAppVersionCallback");

        if(Application.systemLanguage == SystemLanguage.Korean)
            this.activeUser.start();
    }

    private void ActiveUserCallback(string msg)
    {
        Debug.Log("Activeuser callback - " + msg);
        this.activeUserComplete = true;
        this.activeUser.showAppVersionCheckDialog();
    }
    
    private void ActiveUserShowAppVersionCallback(string msg)
    {
        
    }

    /// <summary>
    /// Opens the ActiveUser User Agree terms interface if the instance is not null.
    /// </summary>
    public static void ActiveUserShowUserAggreeTerms()
    {
        if(wrapper)
            wrapper.ActiveUser_ShowUserAggreeTerms();    
    }

    /// <summary>
    /// Opens the ActiveUser User Agree Terms interface.
    /// </summary>
    public void ActiveUser_ShowUserAggreeTerms()
    {
          activeUser.showUserAgreeTerms();    
    }
    
    /// <summary>
    /// Gets whether save data exists on the Hub.
    /// </summary>
    public bool HubSaveDataExists
    {
        get
        {
            return hubSaveDataExists;   
        }
    }
    
    
    //---------------------------------------------------------------------
    // DRATADEX Hub
    //---------------------------------------------------------------------
    private bool Is_Logged_In
    {
        set
        {
            Debug.Log("LOG IN SET : "+value);
            isLoggedIn = value;   
        }
        get
        {
            return isLoggedIn;
        }
    }
    
    /// <summary>
    /// Gets or sets the boolean value for Is_Logged_In.
    /// </summary>
    public static bool IsLoggedIn
    {
        set
        {
            if(wrapper)
            {
                wrapper.Is_Logged_In = value;   
                Debug.Log("Login value set : " + value);
            }
        }
        
        get
        {
            if(wrapper)
                return wrapper.Is_Logged_In; 
            
            return false;
        }
    }
    
    /// <summary>
    /// Sets the login callback function.
    /// </summary>
    /// <param name='onSuccess'>
    /// OnSuccess callbackfunction.
    /// </param>
    /// <param name='onFail'>
    /// OnFail callbackfunction.
    /// </param>
    private void Set_LoginCallback(CallbackFunction onSuccess, CallbackFunction onFail)
    {
        onLoginSuccess = onSuccess;    
        OnLoginFail = onFail;
    }   
    
    /// <summary>
    /// Sets the login callback function if the instance reference is not null.
    /// </summary>
    /// <param name='onSuccess'>
    /// onSuccess callbackfunction.
    /// </param>
    /// <param name='onFail'>
    /// OnFail callbackfunction.
    /// </param>
    public static void SetLoginCallback(CallbackFunction onSuccess, CallbackFunction onFail)
    {
        if(wrapper)
            wrapper.Set_LoginCallback(onSuccess, onFail);
    }
    
    
    /// <summary>
    /// Auto login with the callback functions.
    /// </summary>
    /// <param name='onSuccess'>
    /// OnSuccess callback function.
    /// </param>
    /// <param name='onFail'>
    /// OnFail callback function.
    /// </param>
    private void Auto_Login(CallbackFunction onSuccess, CallbackFunction onFail)
    {
        if(!ComponentSwitch.dratadexHub)
        {
            Debug.Log("Hub component is disabled.");
            return;
        }

        RenvoDex.DRATADEXHub.plugin.AutoLogin(this.gameObject, "OnHubAutoLoginCB");
        
        OnSuccess = onSuccess;
        OnFail = onFail;
    }
    
    /// <summary>
    /// Auto login with the callback functions if the instance reference is not null.
    /// </summary>
    /// <param name='onSuccess'>
    /// OnSuccess callback function.
    /// </param>
    /// <param name='onFail'>
    /// OnFail callback function.
    /// </param>
    public static void AutoLogin(CallbackFunction onSuccess, CallbackFunction onFail)
    {
        if(wrapper)
            wrapper.Auto_Login(onSuccess, onFail);
    }
    
    public void Join()
    {
        if(!ComponentSwitch.dratadexHub)
        {
            Debug.Log("Hub component is disabled.");
            return;
        }      
        
        RenvoDex.DRATADEXHub.plugin.DashBoardOpenForJoin();
    }

    /// <summary>
    /// Shows the Hub Dashboard (Manage the account).
    /// </summary>
    private void Dashboard_Open()
    {
        if(!ComponentSwitch.dratadexHub)
        {
            Debug.Log("Hub component is disabled.");
            return;
        }      
        
        RenvoDex.DRATADEXHub.plugin.DashboardOpen();
    }
    
    /// <summary>
    /// Shows the Hub Dashboard (Manage the account).
    /// </summary>
    public static void DashboardOpen()
    {
        if(wrapper)
            wrapper.Dashboard_Open();
    }
    
    /// <summary>
    /// Logout the currently logged in Hub Account
    /// </summary>
    /// <param name='onSuccess'>
    /// OnSucces callback function.
    /// </param>
    /// <param name='onFail'>
    /// OnFail callback function.
    /// </param>
    public void Logout(CallbackFunction onSuccess, CallbackFunction onFail)
    {
        if(!ComponentSwitch.dratadexHub)
        {
            Debug.Log("Hub component is disabled.");
            return;
        }      
        
        OnSuccess = onSuccess;
        OnFail = onFail;
        
        RenvoDex.DRATADEXHub.plugin.Logout(this.gameObject, "OnHubLogoutCB");
    }
    
    /// <summary>
    /// Logs in with the currently provided id and pwd.
    /// </summary>
    /// <param name='id'>
    /// ID.
    /// </param>
    /// <param name='pass'>
    /// Pass.
    /// </param>
    /// <param name='onSuccess'>
    /// OnSuccess function.
    /// </param>
    /// <param name='onFail'>
    /// OnFail function.
    /// </param>
    public void Login(string id, string pass,CallbackFunction onSuccess, CallbackFunction onFail)
    {
        if(!ComponentSwitch.dratadexHub)
        {
            Debug.Log("Hub component is disabled.");
            return;
        }      
        
        RenvoDex.DRATADEXHub.plugin.Login(this.gameObject, "OnHubLoginCB", id, pass);
        OnSuccess = onSuccess;
        OnFail = onFail;
    }
        
    /// <summary>
    /// Logs in as guest.
    /// </summary>
    /// <param name='onSuccess'>
    /// OnSuccess function.
    /// </param>
    /// <param name='onFail'>
    /// OnFail function.
    /// </param>
    public void GuestLogin(CallbackFunction onSuccess, CallbackFunction onFail)
    {
        if(!ComponentSwitch.dratadexHub)
        {
            Debug.Log("Hub component is disabled.");
            return;
        }      
        
        RenvoDex.DRATADEXHub.plugin.GuestLogin(this.gameObject, "OnHubLoginCB");
        OnSuccess = onSuccess;
        OnFail = onFail;
    }

    /// <summary>
    /// Checks the game data that is stored in HUB from the first time the user logged in. If the instance is not null.
    /// </summary>
    /// <param name='onSuccess'>
    /// OnSucces callback function.
    /// </param>
    /// <param name='onFail'>
    /// OnFail callback function.
    /// </param>
    private void Check_Game_Data(CallbackFunction onSuccess=null, CallbackFunction onFail=null)
    {
        if(!ComponentSwitch.dratadexHub)
        {
            Debug.Log("Hub component is disabled.");
            return;
        }      
        
        RenvoDex.DRATADEXHub.plugin.GameDataCheck(this.gameObject, "OnGameDataCheck");
        OnSuccess = onSuccess;
        OnFail = onFail;
    }

    /// <summary>
    /// Checks the game data that is stored in HUB from the first time the user logged in if the instance is not null.
    /// </summary>
    /// <param name='onSuccess'>
    /// OnSucces callback function.
    /// </param>
    /// <param name='onFail'>
    /// OnFail callback function.
    /// </param>
    public static void CheckGameData(CallbackFunction onSuccess=null, CallbackFunction onFail=null)
    {
        if(wrapper != null)
            wrapper.Check_Game_Data(onSuccess, onFail);
    }

    /// <summary>
    /// Uploads the savedata to the cloud. If the instance is not null.
    /// </summary>
    /// <param name='data'>
    /// Savedata.
    /// </param>
    /// <param name='onSuccess'>
    /// On success callback function.
    /// </param>
    /// <param name='onFail'>
    /// On fail callback function.
    /// </param>
    private void Upload_Game_Data(string data, CallbackFunction onSuccess=null, CallbackFunction onFail=null)
    {
        if(!ComponentSwitch.dratadexHub)
        {
            Debug.Log("Hub component is disabled.");
            return;
        }      
        
        UTF8Encoding encoder = new UTF8Encoding();
        RenvoDex.DRATADEXHub.plugin.GameDataUpload(this.gameObject, "OnGameDataUpload", true, encoder.GetBytes(data));
        OnSuccess = onSuccess;
        OnFail = onFail;
    }

    /// <summary>
    /// Uploads the savedata to the cloud.
    /// </summary>
    /// <param name='data'>
    /// Savedata.
    /// </param>
    /// <param name='onSuccess'>
    /// On success callback function.
    /// </param>
    /// <param name='onFail'>
    /// On fail callback function.
    /// </param>
    public static void UploadGameData(string data, CallbackFunction onSuccess=null, CallbackFunction onFail=null)
    {
        if(wrapper)
            wrapper.Upload_Game_Data(data, onSuccess, onFail);
    }               

    private void Download_GameData(CallbackFunction onSuccess=null, CallbackFunction onFail=null)
    {
        if(!ComponentSwitch.dratadexHub)
        {
            Debug.Log("Hub component is disabled.");
            return;
        }      
        
        RenvoDex.DRATADEXHub.plugin.GameDataDownload(this.gameObject, "OnGameDataDownload");
        Debug.Log("OnSuccess Setting - DownloadGameData");
        OnSuccess = onSuccess;
        OnFail = onFail; 
    }

    /// <summary>
    /// Downloads the game data.
    /// </summary>
    /// <param name='onSuccess'>
    /// On success callback.
    /// </param>
    /// <param name='onFail'>
    /// On fail callback.
    /// </param>
    
    public static void DownloadGameData(CallbackFunction onSuccess=null, CallbackFunction onFail=null)
    {
        if(wrapper)
            wrapper.Download_GameData(onSuccess, onFail);
    }
    
    public void DashBoardOpenForJoinAsGuestTrans()
    {
        if(!ComponentSwitch.dratadexHub)
        {
            Debug.Log("Hub component is disabled.");
            return;
        }      
        
        RenvoDex.DRATADEXHub.plugin.DashBoardOpenForJoinAsGuestTrans();       
    }
    
    /// <summary>
    /// If the instance is not null, Sends a signal to the HUB that the 
    /// gamedata has been retrieved from the cloud. Down arrow button prompt should be
    /// displayed to the user after this method is called. (**ONLY if the Download method return success.**)
    /// </summary>
    public static void SetGameDataDownloadComplete()
    {
        if(wrapper)
            wrapper.GameDataDownloadComplete();
    }

    /// <summary>
    /// Sends a signal to the HUB that the gamedata has been retrieved from the cloud. 
    /// Down arrow button prompt should be displayed to the user after this method is called. 
    /// (**ONLY if the Download method return success.**)
    /// </summary>
    public void GameDataDownloadComplete()
    {
        if(!ComponentSwitch.dratadexHub)
        {
            Debug.Log("Hub component is disabled.");
            return;
        }      
        
        RenvoDex.DRATADEXHub.plugin.GameDataDownloadComplete(this.gameObject, "OnGameDataDownloadComplete");
    }
    
    /// <summary>
    /// Retrieves the Player info (like id, nickname) from Hub.
    /// </summary>
    public void SetPlayerInfo()
    {
        RenvoDex.DRATADEXHub.plugin.GetPlayerInfo(this.gameObject, "OnSetPlayerInfo");
    }

    public void UnsetPlayerInfo()
    {
        GameContext game = GameContext.GetInstance;
        
        game.gameData.Save();
        
        game.gameData.UserID = "00000000";
        game.gameData.UserName = "Guest";  
        game.gameData.ResetSaveData();
        game.gameData.Save();
        game.gameData.SaveSystemData();
        game.gameData.Load();

        GalrarexWrapper.IsLoggedIn = false;
        
        // Replace User Name to Main Menu .
        UI_Scene_MainMenu main = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_MAINMENU) as UI_Scene_MainMenu;

        if(main != null)
            main.SetUserName(game.gameData.UserName);
    }
    
    private void OnSetPlayerInfo (string strJSON)
    {
        Debug.Log("on setplayerinfo");
        JSONObject jsonMessage = new JSONObject(strJSON);
        GameContext game = GameContext.GetInstance;
        if(jsonMessage.type == JSONObject.Type.OBJECT)
        {
            string ret_result = jsonMessage.GetField(RenvoDex.DRATADEXHub.RET_RESULT).str; 
            if(ret_result.Equals(RenvoDex.DRATADEXHub.RET_RESULT_SUCCESS))
            {    
                if(game.gameData.UserID == "00000000")
                {
                    game.gameData.UserID = jsonMessage.GetField(RenvoDex.DRATADEXHub.RET_USER_INFO_UID).str ;
                    game.gameData.UserName = jsonMessage.GetField(RenvoDex.DRATADEXHub.RET_USER_INFO_USER_NAME).str;    
                    
                    if(game.gameData.IsExistSaveFile())
                    {
                        Debug.Log("Savefile exists");
                        game.gameData.Load();   
                    }
                    else
                    {
                        Debug.Log("No Savefile");
                        game.gameData.Save();    
                    }
                }  
                
                else     
                {
                    Debug.Log("Changing user");
                    game.gameData.UserID = jsonMessage.GetField(RenvoDex.DRATADEXHub.RET_USER_INFO_UID).str ;
                    game.gameData.UserName = jsonMessage.GetField(RenvoDex.DRATADEXHub.RET_USER_INFO_USER_NAME).str;  
                    game.gameData.Load();
                }
         
                game.gameData.SaveSystemData();
                GalrarexWrapper.IsLoggedIn = true;
                
                this.sessionKey = RenvoDex.DRATADEXHub.plugin.GetProperty(RenvoDex.DRATADEXHub.PROPERTY_SESSION_KEY); 
                this.appID = RenvoDex.DRATADEXHub.plugin.GetProperty(RenvoDex.DRATADEXHub.PROPERTY_APPID);   
                Debug.Log("C2SHUB( appid ) - "+this.appID);
                JSONObject sessioninfo = new JSONObject(RenvoDex.DRATADEXHub.plugin.GetProperty(RenvoDex.DRATADEXHub.PROPERTY_SESSION_INFO_JSON));
                if (sessioninfo.type == JSONObject.Type.OBJECT)
                {
                    this.deviceId = sessioninfo.GetField(RenvoDex.DRATADEXHub.SESSION_INFO_DID).str;
                    Debug.Log("C2SHUB( did ) - "+this.deviceId);
                }
                GameContext.GetInstance.gameData.GMS_SendLogInfo();



                UI_Scene_MainMenu main = SWF_UI_Broker.GetInstance.GetSWFMovie (SWF_UI_Broker.SWF_MAINMENU) as UI_Scene_MainMenu;
				if (main != null) {
					main.SetUserName (game.gameData.UserName);
					if (SWF_UI_Broker.GetInstance.GetSWFMovie (SWF_UI_Broker.SWF_OPTION) == null) {
						main.CheckGiftList (false);
					}
				}

            }
        }
    }     


    /// <summary>
    /// Callback function for Global Callback.
    /// We only post connection related events to this callback (as of right now.) 
    /// Down arrow button prompt should be turned off after this method is called. 
    /// (**ALWAYS.**)
    /// </summary>
    private void OnGCBCallback(string strJSON)
    {
        JSONObject jsonMessage = new JSONObject(strJSON);
        if(jsonMessage.type == JSONObject.Type.OBJECT)
        {
            string ret_result = jsonMessage.GetField(RenvoDex.DRATADEXHub.RET_RESULT).str;    
            if(ret_result.Equals(RenvoDex.DRATADEXHub.RET_RESULT_SUCCESS))
            {    
                string ret_message = jsonMessage.GetField(RenvoDex.DRATADEXHub.RET_MESSAGE).str; 
                
                if(ret_message.Equals(RenvoDex.DRATADEXHub.RET_MESSAGE_EVENT_DASHBOARD_LOGIN))
                {   // This event is sent when an account is successfully created. 
                    Debug.Log("GCB Login success");
                    OnSuccess = null;
                    onLoginSuccess = null;
                    SetPlayerInfo();
                }
                else if (ret_message.Equals(RenvoDex.DRATADEXHub.RET_MESSAGE_EVENT_DASHBOARD_LOGOUT))
                {   // This event is sent when an account is successfully logged out. 
                    UnsetPlayerInfo();

                }

                else if (ret_message.Equals(RenvoDex.DRATADEXHub.RET_MESSAGE_EVENT_JOIN_AS_GUEST))
                {   // This event is sent after the HUB request has been processed.
                    // Currently don't care
                }
                else
                {
                    Debug.Log("Unhandled Global Callback message : "+ret_message);
                }
            }            
            else
            {
                string ret_message = jsonMessage.GetField(RenvoDex.DRATADEXHub.RET_MESSAGE).str;
                string ret_reason = jsonMessage.GetField(RenvoDex.DRATADEXHub.RET_REASON).str;     
                Debug.Log("GCBCallback failed : \n\tmessage: "+ret_message+"\n\treason : "+ret_reason);
            }
        }
    }
    
    
    /// <summary>
    /// This callback occurs after login attempt to the HUB.
    /// </summary>
    private void OnHubLoginCB(string strJSON)
    {
        JSONObject jsonMessage = new JSONObject(strJSON);
        if(jsonMessage.type == JSONObject.Type.OBJECT)
        {
            string ret_result = jsonMessage.GetField(RenvoDex.DRATADEXHub.RET_RESULT).str;    
            if(ret_result.Equals(RenvoDex.DRATADEXHub.RET_RESULT_SUCCESS))
            {   
                if(OnSuccess != null)
                    OnSuccess();
                
                if(onLoginSuccess != null)
                    onLoginSuccess();

                SetPlayerInfo();
                return;
            }else
            {
                string ret_message = jsonMessage.GetField(RenvoDex.DRATADEXHub.RET_MESSAGE).str;
                string ret_reason = jsonMessage.GetField(RenvoDex.DRATADEXHub.RET_REASON).str;     
                Debug.Log("Login failed : \n\tmessage: "+ret_message+"\n\treason : "+ret_reason);
            
                GalrarexWrapper.IsLoggedIn = false;
            }
        }  
        if(OnFail != null)
            OnFail();
        
        if(OnLoginFail != null)
            OnLoginFail();
    }

    
    private void OnHubAutoLoginCB (string strJSON)
    {
        JSONObject jsonMessage = new JSONObject(strJSON);   
        if (jsonMessage.type != JSONObject.Type.OBJECT)
            return;

        String ret_result = jsonMessage.GetField (RenvoDex.DRATADEXHub.RET_RESULT).str;
        
        if (ret_result.Equals (RenvoDex.DRATADEXHub.RET_RESULT_SUCCESS)) 
        {
            Debug.Log("AUTOLOGIN SUCCESS");
            SetPlayerInfo();
            if(OnSuccess != null)
                OnSuccess();
        } 
        else 
        {
            Debug.Log("AUTOLOGIN FAIL");
            if(OnFail != null)
                OnFail();
        }       
    }

    private void OnGameDataCheck(string strJSON)
    {
        JSONObject jsonMessage = new JSONObject(strJSON);   
        if(jsonMessage.type == JSONObject.Type.OBJECT)  
        {   
            string ret_result = jsonMessage.GetField(RenvoDex.DRATADEXHub.RET_RESULT).str;    
            if(ret_result.Equals(RenvoDex.DRATADEXHub.RET_RESULT_SUCCESS))
            {   
                string ret_gameDataCheck = jsonMessage.GetField(RenvoDex.DRATADEXHub.RET_GAMEDATA_CHECK).str; 
                if(ret_gameDataCheck.Equals(RenvoDex.DRATADEXHub.RET_GAMEDATA_CHECK_EXIST))
                {
                    Debug.Log("HUBSAVEDATA - TRUE");
                    this.hubSaveDataExists = true;
                    if(OnSuccess != null)
                        OnSuccess();
                }
                else
                {
                    Debug.Log("HUBSAVEDATA - FALSE");
                    this.hubSaveDataExists = false;
                    if(OnFail != null)
                        OnFail();
                }
                return;
            }
            else
            {
                string ret_message = jsonMessage.GetField(RenvoDex.DRATADEXHub.RET_MESSAGE).str;
                string ret_reason = jsonMessage.GetField(RenvoDex.DRATADEXHub.RET_REASON).str;     
                Debug.Log("GameDataCheck failed : \n\tmessage: "+ret_message+"\n\treason : "+ret_reason);
                Debug.Log("HUBSAVEDATA - FALSE");
                this.hubSaveDataExists = false;  

            }
        }    
        if(OnFail != null)
            OnFail();
    }
    
    
    private void OnGameDataUpload (string strJSON)
    {
        JSONObject jsonMessage = new JSONObject(strJSON);   
        if(jsonMessage.type == JSONObject.Type.OBJECT)  
        {   
            string ret_result = jsonMessage.GetField(RenvoDex.DRATADEXHub.RET_RESULT).str;    
            if(ret_result.Equals(RenvoDex.DRATADEXHub.RET_RESULT_SUCCESS))
            {
                Debug.Log("GameData Upload Success");
                if(OnSuccess != null)
                    OnSuccess();
                
                CheckGameData();
                GameContext.GetInstance.gameData.ResetSaveData();
                GameContext.GetInstance.gameData.Save();
                return;
            }
            else
            {
                string ret_message = jsonMessage.GetField(RenvoDex.DRATADEXHub.RET_MESSAGE).str;
                string ret_reason = jsonMessage.GetField(RenvoDex.DRATADEXHub.RET_REASON).str;     
                Debug.Log("GameDataUpload failed : \n\tmessage: "+ret_message+"\n\treason : "+ret_reason);
            }
        }    
        if(OnFail != null)
            OnFail();
    }
        
    private void OnGameDataDownload (string strJSON)
    {
        JSONObject jsonMessage = new JSONObject(strJSON);   
        if(jsonMessage.type == JSONObject.Type.OBJECT)  
        {   
            string ret_result = jsonMessage.GetField(RenvoDex.DRATADEXHub.RET_RESULT).str;    
            if(ret_result.Equals(RenvoDex.DRATADEXHub.RET_RESULT_SUCCESS))
            {
                Debug.Log("GameData Download Success");
                byte[] temparr = RenvoDex.DRATADEXHub.plugin.GameDataGetDownloadedData();
                UTF8Encoding encoder = new UTF8Encoding();

                this.downloadedData = encoder.GetString(temparr);
                
               
                if(OnSuccess != null)
                    OnSuccess();
                return;
            }
            else
            {
                string ret_message = jsonMessage.GetField(RenvoDex.DRATADEXHub.RET_MESSAGE).str;
                string ret_reason = jsonMessage.GetField(RenvoDex.DRATADEXHub.RET_REASON).str;     
                Debug.Log("GameDataDownload failed : \n\tmessage: "+ret_message+"\n\treason : "+ret_reason);
            }
        }    
        if(OnFail != null)
            OnFail();
    }

    private void OnGameDataDownloadComplete (string strJSON)
    {
        JSONObject jsonMessage = new JSONObject(strJSON);   
        if(jsonMessage.type == JSONObject.Type.OBJECT)  
        {   
            string ret_result = jsonMessage.GetField(RenvoDex.DRATADEXHub.RET_RESULT).str;    
            if(ret_result.Equals(RenvoDex.DRATADEXHub.RET_RESULT_SUCCESS))
            {   
                Debug.Log("GameData reset complete");
            }
            else
            {
                string ret_message = jsonMessage.GetField(RenvoDex.DRATADEXHub.RET_MESSAGE).str;
                string ret_reason = jsonMessage.GetField(RenvoDex.DRATADEXHub.RET_REASON).str;     
                Debug.Log("GameData reset failed : \n\tmessage: "+ret_message+"\n\treason : "+ret_reason);       
            }
        }    
    }    

    private void OnHubLogoutCB (string strJSON)
    {
        JSONObject jsonMessage = new JSONObject(strJSON);   

        if(jsonMessage.type == JSONObject.Type.OBJECT)  
        {   
            string ret_result = jsonMessage.GetField(RenvoDex.DRATADEXHub.RET_RESULT).str;    
            if(ret_result.Equals(RenvoDex.DRATADEXHub.RET_RESULT_SUCCESS))
            {   
                GalrarexWrapper.IsLoggedIn = false;  
                
                if(OnSuccess != null)
                    OnSuccess();

                return;
            }
        }
        if(OnFail != null)
            OnFail();
    }
    
    
    //---------------------------------------------------------------------
    // Tapjoy
    //---------------------------------------------------------------------
    private void TapjoyInit()
    {
        this.tapjoy = new DRATADEXTapjoyPlugin();
        this.tapjoy.setNotifier("galrarexWorker", "TapjoyCallback");
        
        if(Debug.isDebugBuild)
            this.tapjoy.setLog(true);
        else
            this.tapjoy.setLog(false);
        
        this.tapjoy.setConnectInfo("YOUR_TAPJOY_APP_ID", "YOUR_TAPJOY_SECRET_KEY");
            
        this.tapjoy.tapjoyConnect();
    }
    
    /// <summary>
    /// Shows the tapjoy offers if the instance is not null.
    /// </summary>
    private void Tapjoy_Show_Offers()
    {
        if(!ComponentSwitch.dratadexTapjoy)
        {
            Debug.Log("Tapjoy component is disabled.");
            return;
        }       
        
        this.tapjoy.showOffers();
    }
    
    /// <summary>
    /// Shows the tapjoy offers.
    /// </summary>
    public static void TapjoyShowOffers()
    {
        if(wrapper != null)
            wrapper.Tapjoy_Show_Offers();
    }

    /// <summary>
    /// Gets the number of tapjoy points.
    /// </summary>
    public void Tapjoy_GetPoints()
    {
        if(this.tapjoy != null)
            this.tapjoy.getPoints();
    }

    /// <summary>
    /// Gets the number of tapjoy points if the instance is not null.
    /// </summary>
    public static void TapjoyGetPoints()
    {
        if(wrapper)
            wrapper.Tapjoy_GetPoints();
    }
    
    /// <summary>
    /// Gets the tapjoy featured app.
    /// </summary>
    public void GetTapjoyFeaturedApp()
    {
        if(!ComponentSwitch.dratadexTapjoy)
        {
            Debug.Log("Tapjoy component is disabled.");
            return;
        }   
        
        this.tapjoy.getFeaturedApp();
    }
    
    /// <summary>
    /// Spends the tapjoy point.
    /// </summary>
    private void Spend_All_Tapjoy_Point()
    {
        if(this.tapjoy == null)
            return;
        
        int temp = tapjoyPoint;
        tapjoy.spendPoints(tapjoyPoint);    
        GameContext game = GameContext.GetInstance;        
        game.gameData.GMS_AddData(112, (int)GMS_DATA_PARAM.Salvage, game.gameData.GetUserCrystal, temp);
        GameContext.GetInstance.gameData.CrystalTransaction(TRANSACTION_TYPE.TAPJOY_AWARD, temp);
        tapjoyPoint = 0;
    }

    /// <summary>
    /// Spends All Tapjoy Point if the instance is not null.
    /// </summary>
    public static void SpendAllTapjoyPoint()
    {
        if(wrapper)
            wrapper.Spend_All_Tapjoy_Point();   
    }
      
    /// <summary>
    /// Tapjoys the callback.
    /// </summary>
    /// <param name='callbackMsg'>
    /// Message to indicate the status of task.
    /// </param>
    private void TapjoyCallback(string callbackMsg)
    {
        int temp = System.Convert.ToInt32(callbackMsg);
        
        switch(temp)
        {
        case 1:
            break;
        case 2:
            break;
        case 3:
            break;
        case 4:
            break;
        case 5:
            tapjoy.getPoints();
            break;
        case -1:
            break;
        case -2:
            break;
        case -3:
            break;
        case -4:
            break;
        default: // get point success
           tapjoyPoint = temp / 100;
            break;
        }
    }

    
    
    //---------------------------------------------------------------------
    // Mopub
    //---------------------------------------------------------------------
    private void MopubInit()
    {
        this.mopub = new DRATADEXMopubPlugin();
        
        if(Debug.isDebugBuild)
            this.mopub.setLog(true);
        else
            this.mopub.setLog(false);
    }

    /// <summary>
    /// Creates the Mopub banner ad.
    /// </summary>
    private void Mopub_Create_Ad()
    {
        if(!ComponentSwitch.dratadexMopub)
        {
            Debug.Log("mopub component is disabled.");
            return;
        }
        /*
         setConversionTracking:이 메소드는 iOS의 경우 App Id를 입력하고
         Android의 경우 null을 입력합니다.
        */
        this.mopub.conversionTracking("ex-12346, iOS - ApplicationID. Android - null");
        Debug.Log("Module Version : " + this.mopub.getVersion());
        
        this.mopub.setNotifier("galrarexWorker", "MopubCallback");
        
        this.mopub.setMopubID(0, "YOUR_MOPUB_AD_UNIT_ID_0");
        this.mopub.setMopubID(1, "YOUR_MOPUB_AD_UNIT_ID_1");
        this.mopub.setMopubID(2, "YOUR_MOPUB_AD_UNIT_ID_2");
        this.mopub.setMopubID(3, "YOUR_MOPUB_AD_UNIT_ID_3");
        
        this.mopub.create(Constants.MOPUB_SMALL);
        this.mopub.create(0);
        this.mopub.create(Constants.MOPUB_BIG);
        this.mopub.create(Constants.MOPUB_STATUSBAR);
        this.mopub.create(Constants.MOPUB_FULL);
        
        this.mopub.setAdProperty(Constants.MOPUB_SMALL, 0, mopub.getScreenSize(1), 6);

    }
    
    /// <summary>
    /// Creates the Mopub banner ad if the instance is not null.
    /// </summary>
    public static void MopubCreateAd()
    {
        if(wrapper != null)
            wrapper.Mopub_Create_Ad();
    }

    /// <summary>
    /// Shows the Mopub banner ad.
    /// </summary>
    private void Mopub_ShowAd()
    {
        if(!ComponentSwitch.dratadexMopub)
        {
            Debug.Log("mopub component is disabled.");
            return;
        }
        mopub.setVisible(Constants.MOPUB_SMALL, 1);
    }
    
    /// <summary>
    /// Shows the Mopus ad banner if the instance is not null.
    /// </summary>
    public static void MopubShowAd()
    {
        if(wrapper != null)
            wrapper.Mopub_ShowAd();
    }

    /// <summary>
    /// Hide the Mopub Banner ad.
    /// </summary>
    private void Mopub_HideAd()
    {
        if(!ComponentSwitch.dratadexMopub)
        {
            Debug.Log("mopub component is disabled.");
            return;
        }
        
        mopub.setVisible(Constants.MOPUB_SMALL, 0);
    }
    
    /// <summary>
    /// Hides the mopub ad banner if the instance is not null.
    /// </summary>
    public static void MopubHideAd()
    {
        if(wrapper)
            wrapper.Mopub_HideAd();
    }

    /// <summary>
    /// Shows the full ad if over the game.
    /// </summary>
    private void Mopub_ShowFullAd()
    {
        if(!ComponentSwitch.dratadexMopub)
        {
            Debug.Log("mopub component is disabled.");
            return;
        }
        
        mopub.setVisible(Constants.MOPUB_FULL, 1);
    }

    /// <summary>
    /// Shows the full mopub ad if the instance is not null.
    /// </summary>
    public static void MopubShowFullAd()
    {
        if(wrapper != null)
            wrapper.Mopub_ShowFullAd();
    }

    /// <summary>
    /// Destroys the mopub ad.
    /// </summary>
    private void Mopub_DestroyAd()
    {
        if(!ComponentSwitch.dratadexMopub)
        {
            Debug.Log("mopub component is disabled.");
            return;
        }
        
        mopub.destroy(Constants.MOPUB_SMALL);
        mopub.destroy(Constants.MOPUB_BIG);
        mopub.destroy(Constants.MOPUB_STATUSBAR);
        mopub.destroy(Constants.MOPUB_FULL);
    }
    
    /// <summary>
    /// Destroys the mopub ad.
    /// </summary>
    public static void MopubDestroyAd()
    {
        if(wrapper)
            wrapper.Mopub_DestroyAd();
    }
    
    /// <summary>
    /// Callback function from MopubAd.
    /// </summary>
    /// <param name='callbackMsg'>
    /// Message to indicate the status of Mopub system.
    /// </param>
    private void MopubCallback(string callbackMsg)
    {
        Debug.Log("Callback : " + callbackMsg);
    }
    
    //---------------------------------------------------------------------
    // ChartBoost
    //---------------------------------------------------------------------
    /// <summary>
    /// Initialized the chartboost plugin.
    /// </summary>
    private void ChartBoostInit()
    {
        this.chartboost = new DRATADEXChartboostPlugin();
        
        if(Debug.isDebugBuild) 
            this.chartboost.setLog(true);
        else
            this.chartboost.setLog(false);
    
        this.chartboost.install("YOUR_CHARTBOOST_APP_ID", "YOUR_CHARTBOOST_APP_SIGNATURE");
        
        this.chartboost.setNotifier("galrarexWorker", "ChartboostCallback");
        
        this.ChartboostEnable (true);
    
    }
    
    /// <summary>
    /// Enables or disables Chartboost.
    /// </summary>
    /// <param name='enable'>
    /// If set to <c>true</c> enable.
    /// </param>
    public void ChartboostEnable(bool enable)
    {
        if(!ComponentSwitch.dratadexChartboost)
        {
            Debug.Log("chartboost component is disabled.");
            return;
        }
        
        this.chartboost.setEnable(enable);
    }

    /// <summary>
    /// Loads the Chartboost plugin.
    /// </summary>
    private void CharboostLoad()
    {
        if(!ComponentSwitch.dratadexChartboost)
        {
            Debug.Log("chartboost component is disabled.");
            return;
        }
        
        this.chartboost.loadInterstitial();
    }
    
    /// <summary>
    /// Loads the Chartboost plugin if the instance is not null.
    /// </summary>
    public static void ChartBoostLoad()
    {
        if(wrapper != null)
            wrapper.CharboostLoad();
    }

    /// <summary>
    /// Shows the chartboost plugin.
    /// </summary>
    private void ChartboostShow()
    {            
        if(!ComponentSwitch.dratadexChartboost)
        {
            Debug.Log("chartboost component is disabled.");
            return;
        }
        
        this.chartboost.showInterstitial();
    }
    
    /// <summary>
    /// Shows the chartboost plugin if the instance is not null.
    /// </summary>
    public static void ChartBoostShow()
    {
        if(wrapper != null)
            wrapper.ChartboostShow();
    }

    /// <summary>
    /// Callback function for ChartBoost.
    /// </summary>
    private void ChartboostCallback(string callbackMsg)
    {

    }


    
    
    //---------------------------------------------------------------------
    // NewsBanner 2
    //---------------------------------------------------------------------
    /// <summary>
    /// Initialized the NewsBanner 2 Plugin
    /// </summary>
    private void NewsBanner2Init()
    {
        this.newsBanner2 = new DRATADEXNewsBanner2Plugin();
        
        this.newsBanner2.setNotifier("galrarexWorker", "NewsBanner2Callback");
        this.newsBanner2.setCPINotifier("galrarexWorker", "NewsBanner2CPIRewardCallback");
        this.newsBanner2.init(3, 2, 0);
    }

    /// <summary>
    /// Shows the newsBanner2 plugin
    /// </summary>
    private void NewsBanner2_Show()
    {
        Debug.Log("NEWSBANNER SHOW ");
        if(!ComponentSwitch.dratadexNewsbanner2)
        {
            Debug.Log("newsBanner2 component is disabled.");
            return;
        }
       
        this.newsBanner2.show(); 
    }
    
    /// <summary>
    /// Shows the newsBanner2 plugin if the instance is not null.
    /// </summary>
    public static void NewsBanner2Show()
    {
        if(wrapper)
            wrapper.NewsBanner2_Show();
    }
     
    /// <summary>
    /// Hides the newsBanner2 Plugin.
    /// </summary>
    private void NewsBanner2_Hide()
    {
        if(!ComponentSwitch.dratadexNewsbanner2)
        {
            Debug.Log("newsBanner2 component is disabled.");
            return;
        }
       
        this.newsBanner2.hide();
    }
    
    /// <summary>
    /// Hides the newsBanner2 Plugin if the instance is not null.
    /// </summary>
    public static void NewsBanner2Hide()
    {
        if(wrapper)
            wrapper.NewsBanner2_Hide();
    }


    /// <summary>
    /// Callback function for NewsBanner 2 Plugin.
    /// </summary>
    private void NewsBanner2Callback(string callbackMsg)
    {

    }
    
    /// <summary>
    /// Callback function for NewsBanner 2 Plugin CPIReward.
    /// </summary>
    private void NewsBanner2CPIRewardCallback(string rewardPointMsg)
    {
    }
    
     
    
    
    //---------------------------------------------------------------------
    // In app
    //---------------------------------------------------------------------
    
    private void InAppInit()
    {
        this.inappcb = new InAppCB();
        
        Debug.Log("In app init");
        
        inAppUnityPlugin = this.gameObject.AddComponent<InAppUnityPlugin>();
        
        inAppUnityPlugin.setCallback(inappcb);
        inAppUnityPlugin.createPlugin();
        
        if(Debug.isDebugBuild)
            inAppUnityPlugin.setLogged (true);
        else
            inAppUnityPlugin.setLogged (false);
        
        // select target
        string marketName = null;
        switch(ComponentSwitch.marketType)
        {
            case ComponentSwitch.MARKET.GOOGLE_PLAY:
                marketName = "googlePlay";
                break;
            case ComponentSwitch.MARKET.T_STORE:
                marketName = "tstore";
                break;
            case ComponentSwitch.MARKET.OLLEH:
                marketName = "olleh";
                break;
            case ComponentSwitch.MARKET.OZ: 
                marketName = "oz";
                break;
            case ComponentSwitch.MARKET.APPLE_APPSTORE:
                marketName = "appstore";
                break;
        }
        Debug.Log("READING FILE");
        
        // Loading values from Csv
        string path = FileConstants.Market + "/" + marketName + FileConstants.CSVfileExt;
        CSVLoader market_csv = new CSVLoader(path, null);
        
        storeAppID = market_csv.GetString().Trim();  // Must Trim to get rid of carriage return (\r) or (\n)
        Debug.Log("appid : "+ this.storeAppID);
        market_csv.NextLine();
        
        for(int index = 2 ; index <= market_csv.LineMaxNum ; index++)
        {
            int kValue = market_csv.GetInt();
            int crystalAmount = market_csv.GetInt();
            string productName = market_csv.GetString();
            
            Debug.Log("ADD pid : "+kValue +" - crystal "+crystalAmount+" : "+productName);
            productName = productName.Trim();
            productID.Add(kValue, productName);
            productCrystal.Add(productName, crystalAmount);
            market_csv.NextLine();
        }
        
        string[] pids = 
        {  
            productID[(int)PID_LIST.CRYSTAL_100],
            productID[(int)PID_LIST.CRYSTAL_2500],
            productID[(int)PID_LIST.CRYSTAL_20000],
            productID[(int)PID_LIST.CRYSTAL_45000],
            productID[(int)PID_LIST.CRYSTAL_120000],
            productID[(int)PID_LIST.CRYSTAL_1ST_PURCHASE],
        };

        foreach(string s in pids)
        {
            Debug.Log("STRING : " + s);
        }
        
        int result = inAppUnityPlugin.iapInitialize((int)ComponentSwitch.marketType, 
                                            pids, 
                                            storeAppID, 
                                            true);
 
        Debug.Log("Is initialize? : " + result);
        if(Debug.isDebugBuild)
        {
        inAppUnityPlugin.iapUseTestServer();
        }
    }
    
    /// <summary>
    /// Targets the in app.
    /// </summary>
    public void InAppSelectTarget()
    {
        if(!ComponentSwitch.inAppModule)
        {
            Debug.Log("inApp component is disabled.");
            return;
        }
        
        if(Debug.isDebugBuild)
            inAppUnityPlugin.setLogged (true);
        else
            inAppUnityPlugin.setLogged (true);
        
        inAppUnityPlugin.iapSelectTarget(inappcb);
    }

    /// <summary>
    /// Authorizes the in app license.
    /// </summary>
    public void InAppAuthorizeLicense()
    {
        if(!ComponentSwitch.inAppModule)
        {
            Debug.Log("inApp component is disabled.");
            return;
        }
        
        Debug.Log("AuthorizeLicense");
        inAppUnityPlugin.iapAuthorizeLicense(inappcb);
    }

    /// <summary>
    /// In app store start.
    /// </summary>
    private void InAppStore_Start()
    {
        if(!ComponentSwitch.inAppModule)
        {
            Debug.Log("inApp component is disabled.");
            return;
        }
        
        Debug.Log("iapStoreStart");
        inAppUnityPlugin.iapStoreStart();
    }
    
    /// <summary>
    /// In app store start if the instance is not null.
    /// </summary>
    public static void InAppStoreStart()
    {
        if(wrapper != null)
            wrapper.InAppStore_Start();
    }

    /// <summary>
    /// User purchases and buys an item.
    /// </summary>
    /// <param name='product'>
    /// Product to buy.
    /// </param>
    /// <param name='onSuccess'>
    /// On success callback function.
    /// </param>
    /// <param name='onFail'>
    /// On fail callback function.
    /// </param>
    /// <param name='onCancel'>
    /// On cancel callback function.
    /// </param>
    private void In_App_Buy_Item(PID_LIST product, CallbackFunction onSuccess, CallbackFunction onFail, CallbackFunction onCancel)
    {
        if(!ComponentSwitch.inAppModule)
        {
            Debug.Log("inApp component is disabled.");
            return;
        }
        
        inAppUnityPlugin.iapBuyItem(productID[(int)product], 1, GameContext.GetInstance.gameData.UserID, "abc1234");
        inappcb.OnPurchaseSuccess = onSuccess;
        inappcb.OnPurchaseFail = onFail;
        inappcb.OnPurchaseCancel = onCancel;
    }

    /// <summary>
    /// User purchases and buys an item.
    /// </summary>
    /// <param name='product'>
    /// Product to buy.
    /// </param>
    /// <param name='onSuccess'>
    /// On success callback function.
    /// </param>
    /// <param name='onFail'>
    /// On fail callback function.
    /// </param>
    /// <param name='onCancel'>
    /// On cancel callback function.
    /// </param>
    public static void InAppBuyItem(PID_LIST product, CallbackFunction onSuccess, CallbackFunction onFail, CallbackFunction onCancel)
    {
        if(wrapper != null)
            wrapper.In_App_Buy_Item(product, onSuccess, onFail,onCancel);
    }

    /// <summary>
    /// Gets the crystal amount depending on the pid.
    /// </summary>
    /// <param name='pid'>
    /// Pid number of the item.
    /// </param>
    public static int GetCrystalAmount(string pid)
    {
        if(wrapper != null)
            return wrapper.Get_Crystal_Amount_By_Pid(pid);  
        
        return 0;
    }
    
    /// <summary>
    /// Gets the crystal amount depending on the pid.
    /// </summary>
    /// <param name='pid'>
    /// Pid number of the item.
    /// </param>
    public int Get_Crystal_Amount_By_Pid(string pid)
    {
        return productCrystal[pid];
    }


    
    //---------------------------------------------------------------------
    // GameCenter
    //---------------------------------------------------------------------
  
    /// <summary>
    /// Connects to GameCenter if the instance is not null.
    /// For more detail refer to GameCenterSocialPlatform class.
    /// </summary>
    public static void ConnectGemeCenter()
    {
        if(wrapper != null)
            wrapper.gamecenter.Connect();
    }

    /// <summary>
    /// Syncs the server if the instance is not null. 
    /// For more detail refer to GameCenterSocialPlatform class.
    /// </summary>
    public static void SyncServer()
    {
        if(wrapper != null)
            wrapper.gamecenter.SyncServer();
    }

    /// <summary>
    /// Reports the achievement.
    /// ** For more details refer to SocialPlatform.cs.
    /// </summary>
    /// <param name='achievementID'>
    /// Achievement ID (obtained from GameCenter Page)
    /// </param>
    /// <param name='progress'>
    /// Progress.
    /// </param>
    public static void ReportAchievement(string achievementID, double progress)
    {
        if(wrapper != null)
            wrapper.gamecenter.ReportAchievement(achievementID, progress);
    }

    /// <summary>
    /// Reports the leaderboard.
    /// ** For more details refer to SocialPlatform.cs.
    /// </summary>
    /// <param name='leaderboardID'>
    /// Leaderboard ID (obtained from GameCenter Page)
    /// </param>
    /// <param name='score'>
    /// Score of the player.
    /// </param>
    public static void ReportLeaderboard(string leaderboardID, long score)
    {
        if(wrapper != null)
            wrapper.gamecenter.ReportLeaderboard(leaderboardID, score);
    }

    /// <summary>
    /// Shows the achievements UI if the instance is not null.
    /// ** For more details refer to SocialPlatform.cs.
    /// </summary>
    public static void ShowAchievementsUI()
    {
        if(wrapper != null)
            wrapper.gamecenter.ShowAchievementsUI();
    }
    
    /// <summary>
    /// Shows the leaderboard UI if the instance is not null.
    /// ** For more details refer to SocialPlatform.cs.
    /// </summary>
    public static void ShowLeaderboardUI()
    {
        if(wrapper != null)
            wrapper.gamecenter.ShowLeaderboardUI();
    }
    
    /// <summary>
    /// User for Game Center Authentication. 
    /// .
    /// *You can modify this method to support other social platforms.
    /// </summary>
    public static CallbackFunction GetLeaderboadUICallback()
    {
        GalrarexWrapper instance = GalrarexWrapper.wrapper;
        
        if(instance != null)
        {
            return new CallbackFunction(instance.gamecenter.ShowLeaderboardUI);
        }
        
        return null;
    }
    
    
    //--------------------------------------------------------------------------------
    // Properties
    //--------------------------------------------------------------------------------
    /// <summary>
    /// Gets the Downloaded saved data from Hub.
    /// </summary>
    public static string DownloadedData
    {
        get
        {
            if(wrapper != null)
                return wrapper.downloadedData;
            
            return string.Empty;
        }
    }
    
    /// <summary>
    /// Gets the HUB session key.
    /// </summary>
    public static string SessionKey
    {
        get
        {
            if(wrapper != null)
                return wrapper.sessionKey;
            
            return string.Empty;
        }
    }
    
    /// <summary>
    /// Gets the App ID.
    /// </summary>
    public static string AppID
    {
        get
        {
            if(wrapper != null)
                return wrapper.appID;
            
            return string.Empty;
        }
    }

    /// <summary>
    /// Gets the Device ID.
    /// </summary>
    public static string DeviceID
    {
        get
        {
            if(wrapper != null)
                return wrapper.deviceId;
            
            return string.Empty;
        }
    }

    /// <summary>
    /// Gets a value indicating whether the activeUser AgreeTerms process is complete.
    /// </summary>
    /// <value>
    /// <c>true</c> if active user complete; otherwise, <c>false</c>.
    /// </value>
    public static bool ActiveUserComplete 
    {
        get
        {
            if(wrapper != null)
            {
                return wrapper.activeUserComplete;
            }
            
            return false;
        }
    }
    
    public static void OnLoginSuccess()
    {
        if(wrapper != null && wrapper.onLoginSuccess != null)
            wrapper.onLoginSuccess();
    }
    
    
    public static int GetProductKey(string pid)
    {
        if(wrapper != null)
        {
            return wrapper.productID.Where(kvp => kvp.Value == pid).Select(kvp => kvp.Key).FirstOrDefault();
        }
        
        return -1;
    }
    
    public static int GetProductCrystal(int key)
    {
        if(wrapper != null)
        {
            return wrapper.productCrystal[wrapper.productID[key]];
        }
        
        return -1;
    }
    
    public static string GetProduct(int key)
    {
        if(wrapper != null)
        {
            return wrapper.productID[key]; 
        }
     
        return null;
    }
 
    
    //--------------------------------------------------------------------------------
    // INAPP CALLBACKS 
    //--------------------------------------------------------------------------------
    private class InAppCB : IInAppCallback, ILicenseCallback, ISelectTargetCallback 
    {
        public CallbackFunction OnPurchaseSuccess;
        public CallbackFunction OnPurchaseFail;
        public CallbackFunction OnPurchaseCancel;
        
        public void GET_ITEM_LIST(string pid, int quantity, string hubuid, string orderKey, object stateValue)
        {
            Debug.Log("GET_ITEM_LIST");
            
            ItemList[] itemlist = (ItemList[])stateValue;
            for(int i=0;i<itemlist.Length;i++){
                Debug.Log("=========="+"itemList["+i+"]"+"==========");
                Debug.Log("pid      : " + itemlist[i].productID);
                Debug.Log("price    : " + itemlist[i].formattedString);
                Debug.Log("itemname : " + itemlist[i].localizedTitle);
                Debug.Log("itemdiv  : " + itemlist[i].localizedDescription);
            }
        }
        
        public void BUY_SUCCESS(string pid, int quantity, string hubuid, string orderKey, object stateValue)
        {
            Debug.Log("BUY_SUCCESS");
            Debug.Log("PID : " + pid);
            Debug.Log("quantity : " + quantity);
            Debug.Log("hubuid : " + hubuid);
            Debug.Log("orderKey : " + orderKey);
            
            string[] sv = (string[])stateValue;
            Debug.Log("stateValue MARKET_NAME : "  + sv[1]);
            switch (int.Parse(sv[0]))
              {
              case 1:
                Debug.Log("stateValue GOOGLEINAPP_RECEIPT : "  + sv[2]);
                Debug.Log("stateValue GOOGLEINAPP_SIGNATURE : "  + sv[3]);
                break;
              case 2:
                  Debug.Log("stateValue TSTORE_TID : "  + sv[4]);
                  Debug.Log("stateValue TSTORE_DATELOCAL : "  + sv[5]);
                break;
              case 3:
                  Debug.Log("stateValue OLLEHMARKET_TRANSACTIONID : "  + sv[6]);
                  Debug.Log("stateValue OLLEHMARKET_DATELOCAL : "  + sv[7]);
                break;
              case 4:
                  Debug.Log("stateValue OZSTORE_DATELOCAL : "  + sv[8]);
                  break;
              case 5:
                  Debug.Log("stateValue THIRDPARTY_ORDERKEY : "  + sv[9]);
                  break;
              case 6:
                  Debug.Log("stateValue QIIP_DATELOCAL : "  + sv[10]);
                  break;
              case 7:
                  Debug.Log("stateValue HAMI_DATELOCAL : "  + sv[11]);
                  break;
              case 8:
                  Debug.Log("stateValue LEBI_BILLINGNUM : "  + sv[12]);
                  break;
              case 9:
                  Debug.Log("stateValue PLASMA_PAYMENTID : "  + sv[13]);
                  Debug.Log("stateValue PLASMA_PURCHASEID : "  + sv[14]);
                  Debug.Log("stateValue PLASMA_ITEMID : "  + sv[15]);
                  Debug.Log("stateValue PLASMA_VERIFYURL : "  + sv[16]);
                  Debug.Log("stateValue PLASMA_PARAM1 : "  + sv[17]);
                  Debug.Log("stateValue PLASMA_PARAM2 : "  + sv[18]);
                  Debug.Log("stateValue PLASMA_PARAM3 : "  + sv[19]);
                  break;
              case 10:
                  Debug.Log("stateValue AMAZON_PRODUCTID : "  + sv[21]);
                  Debug.Log("stateValue AMAZON_USERID : "  + sv[22]);
                  Debug.Log("stateValue AMAZON_PURCHASETOKEN : "  + sv[23]);
                  Debug.Log("stateValue AMAZON_REQUESTID : "  + sv[24]);
                  break;
              case 11:
                  Debug.Log("stateValue KDDI_TRANSACTION : "  + sv[25]);
                  Debug.Log("stateValue KDDI_SIGNATURE : "  + sv[26]);
                  break;
              case 12:
                  Debug.Log("stateValue MM_ORDERID : "  + sv[27]);
                  Debug.Log("stateValue MM_PURCHASEDATE : "  + sv[28]);
                  break;
              default:
                break;
              }
            
            int crystalAmount = GalrarexWrapper.GetCrystalAmount(pid);

            GameContext game = GameContext.GetInstance;
            game.gameData.GMS_AddData(101, (int)GMS_DATA_PARAM.Salvage, game.gameData.GetUserCrystal, crystalAmount);
            game.gameData.CrystalTransaction(TRANSACTION_TYPE.CRYSTAL_PURCHASE, crystalAmount);
            
            if(GalrarexWrapper.GetProduct((int)PID_LIST.CRYSTAL_1ST_PURCHASE).Equals(pid))
                game.gameData.GMS_SendFirstPurchase();
            
            inAppUnityPlugin.iapBuyFinish();
            
            if(OnPurchaseSuccess != null)
                OnPurchaseSuccess();
        }

        
        public void BUY_FAILED(string pid, int quantity, string hubuid, string orderKey, object stateValue)
        {
            Debug.Log("BUY_FAILED");
            Debug.Log("PID : " + pid);
            Debug.Log("quantity : " + quantity);
            Debug.Log("hubuid : " + hubuid);
            Debug.Log("orderKey : " + orderKey);
            
            ErrorStateValue sv = (ErrorStateValue)stateValue;
            Debug.Log("stateValue errorCode : "  + sv.errorCode);
            Debug.Log("stateValue errorValue : "  + sv.errorValue);
            Debug.Log("stateValue errorMsg : "  + sv.errorMsg);
            
            if(OnPurchaseFail != null)
                OnPurchaseFail();
        }
        
        public void BUY_CANCELED(string pid, int quantity, string hubuid, string orderKey, object stateValue)
        {
            Debug.Log("BUY_CANCELED");
            Debug.Log("PID : " + pid);
            Debug.Log("quantity : " + quantity);
            Debug.Log("hubuid : " + hubuid);
            Debug.Log("orderKey : " + orderKey);
            Debug.Log("stateValue : " + stateValue);
            
            if(OnPurchaseCancel != null)
                OnPurchaseCancel();
        }

        public void RESTORE_SUCCESS(string pid, int quantity, string hubuid, string orderKey, object stateValue)
        {
            Debug.Log("RESTORE_SUCCESS");
            Debug.Log("PID : " + pid);
            Debug.Log("quantity : " + quantity);
            Debug.Log("hubuid : " + hubuid);
            Debug.Log("orderKey : " + orderKey);
            
            string[] sv = (string[])stateValue;
            Debug.Log("stateValue MARKET_NAME : "  + sv[1]);
            switch (int.Parse(sv[0]))
              {
              case 1:
                Debug.Log("stateValue GOOGLEINAPP_RECEIPT : "  + sv[2]);
                Debug.Log("stateValue GOOGLEINAPP_SIGNATURE : "  + sv[3]);
                break;
              case 2:
                  Debug.Log("stateValue TSTORE_TID : "  + sv[4]);
                  Debug.Log("stateValue TSTORE_DATELOCAL : "  + sv[5]);
                break;
              case 3:
                  Debug.Log("stateValue OLLEHMARKET_TRANSACTIONID : "  + sv[6]);
                  Debug.Log("stateValue OLLEHMARKET_DATELOCAL : "  + sv[7]);
                break;
              case 4:
                  Debug.Log("stateValue OZSTORE_DATELOCAL : "  + sv[8]);
                  break;
              case 5:
                  Debug.Log("stateValue THIRDPARTY_ORDERKEY : "  + sv[9]);
                  break;
              case 6:
                  Debug.Log("stateValue QIIP_DATELOCAL : "  + sv[10]);
                  break;
              case 7:
                  Debug.Log("stateValue HAMI_DATELOCAL : "  + sv[11]);
                  break;
              case 8:
                  Debug.Log("stateValue LEBI_BILLINGNUM : "  + sv[12]);
                  break;
              case 9:
                  Debug.Log("stateValue PLASMA_PAYMENTID : "  + sv[13]);
                  Debug.Log("stateValue PLASMA_PURCHASEID : "  + sv[14]);
                  Debug.Log("stateValue PLASMA_ITEMID : "  + sv[15]);
                  Debug.Log("stateValue PLASMA_VERIFYURL : "  + sv[16]);
                  Debug.Log("stateValue PLASMA_PARAM1 : "  + sv[17]);
                  Debug.Log("stateValue PLASMA_PARAM2 : "  + sv[18]);
                  Debug.Log("stateValue PLASMA_PARAM3 : "  + sv[19]);
                  break;
              case 10:
                  Debug.Log("stateValue AMAZON_PRODUCTID : "  + sv[21]);
                  Debug.Log("stateValue AMAZON_USERID : "  + sv[22]);
                  Debug.Log("stateValue AMAZON_PURCHASETOKEN : "  + sv[23]);
                  Debug.Log("stateValue AMAZON_REQUESTID : "  + sv[24]);
                  break;
              case 11:
                  Debug.Log("stateValue KDDI_TRANSACTION : "  + sv[25]);
                  Debug.Log("stateValue KDDI_SIGNATURE : "  + sv[26]);
                  break;
              case 12:
                  Debug.Log("stateValue MM_ORDERID : "  + sv[27]);
                  Debug.Log("stateValue MM_PURCHASEDATE : "  + sv[28]);
                  break;
              default:
                break;
              }
        }

        public void AUTHORIZE_LICENSE_SUCCESS(object stateValue)
        {
            Debug.Log("AUTHORIZE_LICENSE_SUCCESS " + stateValue);
        }
        
        public void AUTHORIZE_LICENSE_FAILED(object stateValue)
        {
            Debug.Log("AUTHORIZE_LICENSE_FAILED " + stateValue);
        }

        public void TARGETING_SUCCESS(int target)
        {
            Debug.Log("TARGETING_SUCCESS " + target);
        }
        
        public void TARGETING_FAILED(int error)
        {
            Debug.Log("TARGETING_FAILED " + error);
        }
    }
}
