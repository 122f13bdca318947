/*
 * Wraps two blocking calls: a form-encoded HTTP POST that returns the response body as text, and
 * an Android query for the Wi-Fi adapter's MAC address through JNI.
 */
using UnityEngine;
using System.Net;
using System.Text;
using System.IO;

public class WebClient 
{
	public static string httpWebRequestAndResponse(string url, string data) {

		string responseContent = null;
		
		string requestMethod    = "POST";
		Encoding requestEncoding = Encoding.UTF8;
		
		byte[] btData = requestEncoding.GetBytes(data);
		
		HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
		request.Method = requestMethod;
		request.ContentType = "application/x-www-form-urlencoded";
		// ContentLength is the UTF-8 byte count, which can exceed the character count of data, and
		// must be set before the request stream is opened.
		request.ContentLength = btData.Length;
		
		Stream dataStream = request.GetRequestStream();
		dataStream.Write(btData, 0, btData.Length);
		dataStream.Close();
		
		// GetResponse blocks until the server answers and throws a WebException on failure or an
		// error status, which reaches the caller.
		using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
		{
		
			Stream respStream     = response.GetResponseStream();
			using (StreamReader respRead = new StreamReader(respStream, Encoding.UTF8))
			{
		
				responseContent = respRead.ReadToEnd();
			}
		}
		
		return responseContent;
    }
	
	public static string GetMacAddress()
	{
		string macstring = string.Empty;
		
		AndroidJavaClass UnityPlayer = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
		AndroidJavaObject wifiObj;
		using (AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			wifiObj = currentActivity.Call<AndroidJavaObject>("getSystemService", "wifi" );
		}
		AndroidJavaObject info = wifiObj.Call<AndroidJavaObject>("getConnectionInfo");
		macstring = info.Call<string>("getMacAddress");
		return macstring;
	}
}
