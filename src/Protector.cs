/*
 * Checks that the app runs on a listed handset and quits it otherwise. CheckAntiPiracy picks one
 * checker from two ComponentSwitch flags; when both are set, the second assignment wins, so the GK
 * checker runs. Each checker matches the upper-cased device model against its list of model
 * substrings. Depending on the match, it then probes for an Android package or for a display
 * method through JNI.
 */
using UnityEngine;
using System;

public abstract class Protector
{
	public abstract void DetectIllegalCopy();
	
	public static void CheckAntiPiracy()
	{
		Protector proc = null;
	
		if( ComponentSwitch.protectForOptimusG ) {
			proc = new Protector_Optimus();
		}
		if( ComponentSwitch.protectForOptimusGK ){
			proc = new Protector_OptimusGK();
		}
		
		if( proc != null ) {
			proc.DetectIllegalCopy();	
		}
	}

	private class Protector_Optimus : Protector
	{
		string[] OptimusGModleNames = { "LG-F180", "E971", "E973", "F180L", "LS970", "L-01E", "LGL21", "E970" };
		
	    public override void DetectIllegalCopy() {
			if(!CheckDeviceModel()){
		    	Application.Quit();
			}
		}
		
		private bool CheckJapanOptimusGCheck(){
			using (AndroidJavaClass UnityPlayer = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ))
			{
				using (AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					using (AndroidJavaObject PackageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager"))
					{
						// A null result fails the check; any non-null result passes.
						AndroidJavaObject obj = PackageManager.Call<AndroidJavaObject> ("getPackageInfo", "com.lge.apps.jp.phone", 0);
						if (obj == null) {
							return false;
						}

					}
				}
			}

			return true;
		}
		
		private bool IsDSDRSupport(){
        	// Passes only when the Display class is found and exposes a method with this name.
        	IntPtr lclsDisplay = AndroidJNI.FindClass("android/view/Display");
			if (IntPtr.Zero.Equals(lclsDisplay))
				return false;
			
			IntPtr lmethodDSDR = AndroidJNIHelper.GetMethodID(lclsDisplay, "getDsdrStatus");
			if (lmethodDSDR.Equals(IntPtr.Zero))
				return false;
			
			return true;
		}
		
		private bool CheckDeviceModel(){
			string deviceModle = SystemInfo.deviceModel.ToUpper();
			// Only the first listed name found in the model is checked further; a model containing
			// none of the names fails, and the app quits.
			for( int i = 0; i < OptimusGModleNames.Length; ++i ) {
				if( deviceModle.Contains( OptimusGModleNames[i] ) ) {
					if( OptimusGModleNames[i] == "L-01E" || OptimusGModleNames[i] == "LGL21") {
						return CheckJapanOptimusGCheck();
					}
					else {
						return IsDSDRSupport();
					}
				}
			}
			return false;
		}
	}
	
	public class Protector_OptimusGK : Protector
	{
		string[] OptimusGModleNames = { "F240S", "F240K", "F240L" };
		
	    public override void DetectIllegalCopy() {
	    	// The GK checker needs both the display method and a listed model; either failure
	    	// leads to Application.Quit.
	    	if ( ! IsDSDRSupport() ) {
				Application.Quit();
			}
			if ( ! CheckDeviceModel() ) {
		    	Application.Quit();
			}
		}
		
		private bool IsDSDRSupport(){
        	IntPtr lclsDisplay = AndroidJNI.FindClass("android/view/Display");
			if (IntPtr.Zero.Equals(lclsDisplay))
				return false;
			
			IntPtr lmethodDSDR = AndroidJNIHelper.GetMethodID(lclsDisplay, "getDsdrStatus");
			if (lmethodDSDR.Equals(IntPtr.Zero))
				return false;
			
			return true;
		}
		
		private bool CheckDeviceModel(){
			string deviceModle = SystemInfo.deviceModel.ToUpper();
			for( int i = 0; i < OptimusGModleNames.Length; ++i ) {
				if( deviceModle.Contains( OptimusGModleNames[i] ) ) {
					return true;
				}
			}
			return false;
		}
	}
}
