using UnityEngine;

/// <summary>
/// Build-wide switches read as static fields; every value is readonly, so changing one means
/// rebuilding the client.
/// </summary>
public static class ComponentSwitch
{
    #region DEFINITIONs
    public enum MARKET
    {
        APPLE_APPSTORE,                                                     // 0

        /// <summary>
        /// GOOGLE_PLAY is 15, not 1, so the values are not contiguous and T_STORE restarts the
        /// count at 2.
        /// </summary>
        GOOGLE_PLAY = APPLE_APPSTORE + 15,                                  // 15

		T_STORE=2,                                            

		OLLEH=T_STORE+1,                                                    // 3

        OZ=OLLEH+1,

        /// <summary>
        /// NONE follows OZ and equals 6; marketType below uses it.
        /// </summary>
        NONE=OZ+1,
    }

    public enum SWF_TYPE
    {
        GALRAREX_IOS_PAID,
		
		LG,
		
		GALRAREX_IOS_FREE,
		
		GALRAREX_ANDROID,
		
		NONE
    }
    #endregion
    #region SWITCH VALUE
    static public readonly string versionMajor = "0";
    static public readonly string versionMinor = "9";
    static public readonly string versionBuild = "0";
    static public readonly string versionExtra = "20130424";
    static public readonly string CopyRight = string.Empty;
    static public string Version
    {
        // With the values above this yields "v0.9.0 (20130424)"; an empty versionExtra drops the
        // parenthesised part.
        get { return "v" + versionMajor + "." + versionMinor + "." + versionBuild + (versionExtra != string.Empty ? " (" + versionExtra + ")" : string.Empty); }
    }


    // Defines starting crystal
    static public readonly string InitCrystalPoint = "1000";

    // Defines unique game index
    static public readonly string GameIndex = "2275";

	// Defines VerCode
	static public readonly string Op_GK_VerCode = "2";
	
    // Flurry
    static public readonly bool flurryForOptimusG = false;
	static public readonly bool flurryForOptimusGK = false;
	static public readonly bool flurryForSandBox = false;

    // Protection code
    static public readonly bool protectForOptimusG = false;
	static public readonly bool protectForOptimusGK = false;

    /// <summary>
    /// Selects one SWF_TYPE build flavour; NONE is the last member of that enum.
    /// </summary>
    static public readonly SWF_TYPE swf_Type = SWF_TYPE.LG;
    static public readonly bool dratadexHub = false;             // Galrarex HUB 서버 연결 ON-OFF
    static public readonly bool dratadexActiveUser = false;      // Galrarex Active User 서비스 ON-OFF
    static public readonly bool dratadexTapjoy = false;
    static public readonly bool dratadexMopub = false;
    static public readonly bool dratadexChartboost = false;
    static public readonly bool dratadexNewsbanner2 = false;      // dratadex 뉴스배너2
    static public readonly MARKET marketType = MARKET.NONE;

	static public readonly bool inAppModule = false;
	
	static public readonly bool All_Stage_Unlock = false;
    static public readonly bool AdEnabled = false;
    static public readonly bool GMSEnabled = false;

    // On-Off special lighting.
    static public readonly bool turnLightProbeOnForLG = true;

    // On-Off water surface effect.
    /// <summary>
    /// 한글_06/18/12 : 스테이지 17번 Water Effect 텍스쳐 en/hd로 바뀜. 아이폰에서는 거슬리므로 en/normal로 복귀. En_8014 프리팹으로부터 변경된 HD_8014프리팹.
    /// </summary>
    static public readonly bool changeStage17WaterPrefabToHD = true;

    // On-Off postFX
    /// <summary>
    /// KOR: 과한 Bloom 효과 줄임
    /// </summary>
    static public readonly bool AddPostFX4OptimusG = true;

    /// <summary>
    /// apk 용량 압축을 위해 2개의 apk 로 나누어서 업로드..
    /// </summary>
    static public readonly bool isAPKSplit = true;

    static public readonly bool optimizeMapFXforiPhone4 = false;
	
	/// <summary>
	/// Gates the whole IPSetGUI overlay; while false, its OnGUI draws nothing.
	/// </summary>
	static public readonly bool openSecretChamber = false;
	
	/// <summary>
	/// 게임중 Hack Tool을 사용가능하게 하는 값, 일반 Data 에서는 false
	/// </summary>
	static public readonly bool openDebugModeForUsers = false;

    static public readonly bool dominicaBuild = true;

    static public readonly bool isFirstPatchApply = false;
    #endregion
}

public class Empty : MonoBehaviour {
	void Start () {
		// Reads the queued scene and clears it before loading, so the name is consumed once per
		// visit here.
		GameContext _context = GameContext.GetInstance;
		
		string next = _context.sceneMover.Stage2Load;
		_context.sceneMover.Stage2Load = string.Empty;
		

        // Runs before the next level starts loading, while this scene is the only one active.
        Resources.UnloadUnusedAssets();
        // An empty queue loads nothing and the object is still destroyed.
        if (next != string.Empty)
		{
			Application.LoadLevelAsync(next);
		}
		
		// Removes this loader once it has started the load.
		DestroyObject(gameObject);
	}
}
