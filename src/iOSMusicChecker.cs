/*
 * Exposes two native iOS functions linked into the app; on other platforms the wrappers return
 * false or do nothing, so the native symbols are only called on iPhone.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class iOSMusicChecker
{
    [DllImport ("__Internal")]
    static extern bool _IsMusicPlaying();

    [DllImport ("__Internal")]
    static extern void _StopIPodMusic();

    public static bool IsMusicPlaying()
    {
    	if(Application.platform == RuntimePlatform.IPhonePlayer)
    		return _IsMusicPlaying();
    	else
    		return false;
    }
    
    public static void StopIPodMusic(){
    	if(Application.platform == RuntimePlatform.IPhonePlayer)
    		_StopIPodMusic();
    }
}
