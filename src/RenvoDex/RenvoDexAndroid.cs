/*
 * Wraps one Java class, loaded once by name, and turns each interface call into a static call on
 * it. Arguments are passed through in the interface's order. Asynchronous calls first pass the
 * target object's name and the callback method's name. The few calls that return a value get it
 * straight back from Java.
 */
using UnityEngine;

namespace RenvoDex
{
	/// <summary>
	/// The hub SDK's Android bridge. Every call goes to a static method of the same name (in
	/// camelCase) on the game's hub activity on the Java side. Results come back by UnitySendMessage
	/// to the named GameObject's callback method.
	/// </summary>
	public class RenvoDexAndroid : IRenvoDex
	{
		/// <summary>
		/// The single Java class handle every method calls through; it is set once in the
		/// constructor and never replaced.
		/// </summary>
		private AndroidJavaClass hub;

		/// <summary>
		/// mainActivityName must be the Java class's full name, since every later call looks its
		/// static methods up on that class.
		/// </summary>
		public RenvoDexAndroid(string mainActivityName)
		{
			hub = new AndroidJavaClass(mainActivityName);
		}

		/// <summary>
		/// A null GameObject becomes an empty name rather than null, so the Java side still
		/// receives a string in the name slot.
		/// </summary>
		private static string NameOf(GameObject gameObject)
		{
			return gameObject != null ? gameObject.name : string.Empty;
		}

		public void Initialize(string gameIndex, string gameDataId, bool useTestServer)
		{
			hub.CallStatic("initialize", gameIndex, gameDataId, useTestServer);
		}

		public void Uninitialize()
		{
			hub.CallStatic("uninitialize");
		}

		public void GetLastLoginInformation(GameObject gameObject, string callback)
		{
			hub.CallStatic("getLastLoginInformation", NameOf(gameObject), callback);
		}

		public void Login(GameObject gameObject, string callback, string strUserName, string strPassword)
		{
			hub.CallStatic("login", NameOf(gameObject), callback, strUserName, strPassword);
		}

		public void AutoLogin(GameObject gameObject, string callback)
		{
			hub.CallStatic("autoLogin", NameOf(gameObject), callback);
		}

		public void GuestLogin(GameObject gameObject, string callback)
		{
			hub.CallStatic("guestLogin", NameOf(gameObject), callback);
		}

		public void Logout(GameObject gameObject, string callback)
		{
			hub.CallStatic("logout", NameOf(gameObject), callback);
		}

		public void VerifyPassword(GameObject gameObject, string callback, string password)
		{
			hub.CallStatic("verifyPassword", NameOf(gameObject), callback, password);
		}

		public void DashboardOpen()
		{
			hub.CallStatic("dashboardOpen");
		}

		public void DashboardOpenForMoreGames()
		{
			hub.CallStatic("dashboardOpenForMoreGames");
		}

		/// <summary>
		/// The Java name is spelled with a lowercase b, unlike this method's name, so renaming
		/// either side alone breaks the lookup by name.
		/// </summary>
		public void DashBoardOpenForJoin()
		{
			hub.CallStatic("dashboardOpenForJoin");
		}

		public void DashBoardOpenForJoinAsGuestTrans()
		{
			hub.CallStatic("dashboardOpenForJoinAsGuestTrans");
		}

		public void SetEventCallbackFunction(GameObject gameObject, string callback)
		{
			hub.CallStatic("setEventCallbackFunction", NameOf(gameObject), callback);
		}

		public void UnsetEventCallbackFunction()
		{
			hub.CallStatic("unsetEventCallbackFunction");
		}

		public void GetPlayerInfo(GameObject gameObject, string callback)
		{
			hub.CallStatic("getPlayerInfo", NameOf(gameObject), callback);
		}

		public void GetFriendList(GameObject gameObject, string callback, int count, int offset)
		{
			hub.CallStatic("getFriendList", NameOf(gameObject), callback, count, offset);
		}

		/// <summary>
		/// The uid array is passed to Java as a long array, in the same order.
		/// </summary>
		public void GetUserBasicProfiles(GameObject gameObject, string callback, long[] uids)
		{
			hub.CallStatic("getUserBasicProfiles", NameOf(gameObject), callback, uids);
		}

		public void GameDataCheck(GameObject gameObject, string callback)
		{
			hub.CallStatic("gameDataCheck", NameOf(gameObject), callback);
		}

		public void GameDataUpload(GameObject gameObject, string callback, bool overwrite, byte[] data)
		{
			hub.CallStatic("gameDataUpload", NameOf(gameObject), callback, overwrite, data);
		}

		public void GameDataDownload(GameObject gameObject, string callback)
		{
			hub.CallStatic("gameDataDownload", NameOf(gameObject), callback);
		}

		/// <summary>
		/// Returns the downloaded bytes at once through CallStatic&lt;byte[]&gt;, while
		/// GameDataDownload itself only starts the download and answers through its callback.
		/// </summary>
		public byte[] GameDataGetDownloadedData()
		{
			return hub.CallStatic<byte[]>("gameDataGetDownloadedData");
		}

		public void GameDataDownloadComplete(GameObject gameObject, string callback)
		{
			hub.CallStatic("gameDataDownloadComplete", NameOf(gameObject), callback);
		}

		/// <summary>
		/// Returns the Java string directly; no callback is involved.
		/// </summary>
		public string GetProperty(string key)
		{
			return hub.CallStatic<string>("getProperty", key);
		}

		public void MessageWrite(GameObject gameObject, string callback, string uidOpponent, string message)
		{
			hub.CallStatic("messageWrite", NameOf(gameObject), callback, uidOpponent, message);
		}

		public void ModifyGender(GameObject gameObject, string callback, string genderValue)
		{
			hub.CallStatic("modifyGender", NameOf(gameObject), callback, genderValue);
		}

		public string GetCountryFlagImagePath(string countryCode)
		{
			return hub.CallStatic<string>("getCountryFlagImagePath", countryCode);
		}
	}
}
