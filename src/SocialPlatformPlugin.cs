/*
 * Defines the calls a social platform backend must provide; the dummy version leaves all of them
 * empty except the leaderboard UI.
 */
using UnityEngine;

/// <summary>
/// Abstract class - Social Platform Plugin
/// </summary>
public abstract class ISocialPlatformPlugin
{
	public abstract void Connect();
	public abstract void ReportAchievement(string achievementID,double progress);
	public abstract void ReportLeaderboard(string leaderboardID, long score);

	public abstract void ShowAchievementsUI ();
	public abstract void ShowLeaderboardUI();

	public abstract void SyncServer();
	
}

/// <summary>
/// Dummy Social Platform
/// </summary>
public class DummySocialPlatform : ISocialPlatformPlugin
{
	public override void Connect (){}
	public override void ReportAchievement(string achievementID,double progress){}
	public override void ReportLeaderboard(string leaderboardID, long score) {}

	public override void ShowAchievementsUI () {}
	public override void ShowLeaderboardUI () { 
		// With no platform attached, the leaderboard is shown through the game's own SWF scene
		// change, passing the main-menu and leaderboard SWF ids.
		GameContext.GetInstance.sceneMover.ChangeEmptySWFScene(SWF_UI_Broker.SWF_MAINMENU, SWF_UI_Broker.SWF_LEADERBOARD);
	}

	public override void SyncServer(){}
}
