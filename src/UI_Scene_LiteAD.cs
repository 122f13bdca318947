/*
 * Fills and shows the full-version popup of a Scaleform movie and tracks whether it is showing in
 * the static isShow. The constructor stores the newest instance in the static liteAD. The Flash
 * registration callback finds the popup text root, keeps it under TXTROOT, fills its localized
 * labels and starts the popup animation, while the button handlers update isShow and refill the
 * texts.
 */
using System.Collections.Generic;
using UnityEngine;
using Scaleform;
using Scaleform.GFx;


// lite 버전 관련 인트로/풀버전 구매화면에서 스테이지 선택창으로 넘어오면 호출.
public class UI_Scene_LiteAD : Movie
{
	public static UI_Scene_LiteAD liteAD;

	private const string TXTROOT = "txtRoot";
    public static bool isShow = false;
	public UI_Scene_LiteAD(SFManager sfmgr, SFMovieCreationParams cp) : base(sfmgr, cp)
	{
		liteAD = this;
		valueDictionary = new Dictionary<string, Value>(2);
	}


	public void OnRegisterLiteADCallback(Value flashValue)
	{
		RegisterRootMovie(flashValue);

		// txt set
		Value txtroot = flashValue.GetMember("FullVer_PopUp").GetMember("FullVer_POP");
		// Dictionary.Add throws if registration runs twice on the same instance, because TXTROOT
		// would already be present.
		valueDictionary.Add(TXTROOT, txtroot);
		SetLocalString(txtroot);

        // Starts the popup animation at frame 2 and marks the popup as shown.
        flashValue.GetMember("FullVer_PopUp").GotoAndPlay(2);
        isShow = true;
	}

	public void ShowAD(bool visible)
	{
		// Depends on a "Root" entry being in valueDictionary; a missing key throws
		// KeyNotFoundException.
		valueDictionary["Root"].visible = visible;
	}

	/// country별 텍스트 설정.
	private void SetLocalString(Value txtroot)
	{
		LocalizedStringData lsd = GameContext.GetInstance.localizedStringData;
		txtroot.GetMember("NoAdvertisement_text").SetText(lsd.GetString(2962));
		txtroot.GetMember("Buy_FullVerBTN").SetText(lsd.GetString(9999));	// 구매 버튼

		txtroot.GetMember("FullVersionDown_text").SetText(lsd.GetString(2965));   // FullVer__Download
		txtroot.GetMember("Fullver_text").SetText(lsd.GetString(2951));           // 풀버전 혜택
		txtroot.GetMember("Crystal5000_text").SetText(lsd.GetString(2964));       // 구매하면 Crystal 지급

		// Challenge
		string sum = StringHelper.ComposeStrings(new string[] {lsd.GetString(2955), " ", lsd.GetString(2956)});		// "Challenge" + "8 more Extra specials"
		txtroot.GetMember("Challenge_text").SetText(sum);

		// UPGRADE
        sum = StringHelper.ComposeStrings(new string[] { lsd.GetString(2957), " ", lsd.GetString(2958) });			// "UPGRADE	" + 3 Star Upgrade on all settings"
		txtroot.GetMember("UPGRADE_text").SetText(sum);

		// MoreENEMIES
        sum = StringHelper.ComposeStrings(new string[] { lsd.GetString(2959), " ", lsd.GetString(2961) });			// "More"					+ "ENEMIES!"
		txtroot.GetMember("MoreENEMIES_text").SetText(sum);

		// MoreSTAGES
        sum = StringHelper.ComposeStrings(new string[] { lsd.GetString(2959), " ", lsd.GetString(2960) });			// "More"				+ "STAGES!"
		txtroot.GetMember("MoreSTAGES_text").SetText(sum);
	}


	// 풀버전 구매 버튼 클릭
	public void OnBuyFullVerBTNClicked()
	{
		Application.OpenURL("http://m.gamepublisher.example/r?c=5213");
	}


	// subscene tx button action
	public void On_FullVer_Clicked()
	{
        isShow = true;
        // Refills the labels on the stored text root, so registration must have run first.
        SetLocalString(valueDictionary[TXTROOT]);
	}

	public void OnX_btnClicked()
	{
        isShow = false;
		// Closing clears isShow before GalrarexWrapper is asked to show its banner.
		GalrarexWrapper.NewsBanner2Show();
	}
}
