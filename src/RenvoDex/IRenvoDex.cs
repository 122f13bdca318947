/*
 * Internal contract for an online account, social and game-data service, visible only within this
 * assembly. Most calls take a target GameObject and a callback name string rather than a delegate,
 * so results are not returned from these methods. Only three members return values directly: the
 * downloaded-data getter, GetProperty and GetCountryFlagImagePath. The remaining void calls
 * without a GameObject cover setup and teardown, the dashboard screens and removing the event
 * callback.
 */
using UnityEngine;

namespace RenvoDex
{
	internal interface IRenvoDex
	{
		void Initialize (string gameIndex, string gameDataId, bool useTestServer);
		void Uninitialize ();
		void GetLastLoginInformation (GameObject gameObject, string callback);
		void Login (GameObject gameObject, string callback, string strUserName, string strPassword);
		void AutoLogin (GameObject gameObject, string callback);
		void GuestLogin (GameObject gameObject, string callback);
		void Logout (GameObject gameObject, string callback);
		void VerifyPassword (GameObject gameObject, string callback, string password);
		void DashboardOpen ();
		void DashboardOpenForMoreGames ();
		void DashBoardOpenForJoin ();
		void DashBoardOpenForJoinAsGuestTrans ();
		void SetEventCallbackFunction (GameObject gameObject, string callback);
		void UnsetEventCallbackFunction ();
		void GetPlayerInfo (GameObject gameObject, string callback);
		void GetFriendList (GameObject gameObject, string callback, int count, int offset);
		void GetUserBasicProfiles (GameObject gameObject, string callback, long[] uids);
		void GameDataCheck (GameObject gameObject, string callback);
		void GameDataUpload (GameObject gameObject, string callback, bool overwrite, byte[] data);
		void GameDataDownload (GameObject gameObject, string callback);
		/// <summary>
		/// GameDataDownload takes no buffer, so the downloaded bytes are read back through this
		/// getter.
		/// </summary>
		byte[] GameDataGetDownloadedData ();
		void GameDataDownloadComplete (GameObject gameObject, string callback);
		string GetProperty (string key);
		void MessageWrite (GameObject gameObject, string callback, string uidOpponent, string message);
		void ModifyGender (GameObject gameObject, string callback, string genderValue);
		string GetCountryFlagImagePath (string countryCode);
	}
}
