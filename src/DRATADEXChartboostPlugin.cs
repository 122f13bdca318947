/*
 * Wraps an Android Java plugin object created against the current Unity player activity. Each
 * interface call is forwarded to the Java method of the same name with the same arguments.
 */
using UnityEngine;

public class DRATADEXChartboostPlugin : DRATADEXChartboostPluginInterface{	
	
	private	AndroidJavaObject chartboost;	
	
	public DRATADEXChartboostPlugin(){
		Debug.Log("DRATADEXChartboostPlugin()");
		// The activity comes from UnityPlayer.currentActivity, so construction depends on a
		// running Android player.
		AndroidJavaClass  unityPlayerActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayerActivityClass.GetStatic<AndroidJavaObject>("currentActivity");
		
		chartboost = new AndroidJavaObject ("com.galrarex.cpi.chartboost.plugin.ChartboostUnityPlugin", activity);
	}
	
	public override int getVersion(){			
		return chartboost.Call<int>("getVersion");
	}	
	
	public override void setLog(bool isLog){
		chartboost.Call("setLog", isLog);
	}
	
	public override void setEnable(bool isEnable){
		chartboost.Call("setEnable", isEnable);
	}
	
	public override void setNotifier(string unityObjName, string unityFuncName){
		// Passes the Unity object name and function name through unchanged.
		chartboost.Call("setNotifier", unityObjName, unityFuncName);
	}
	
	public override void install(string appID, string appSignature){
		chartboost.Call("install", appID, appSignature);
	}
	
	public override void loadInterstitial(){
		chartboost.Call("loadInterstitial");
	}
	
	public override void showInterstitial(){
		chartboost.Call("showInterstitial");
	}
	
	public override void pause(){
		chartboost.Call("pause");
	}
	
	public override void resume(){
		chartboost.Call("resume");
	}	
}
