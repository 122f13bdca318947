/*
 * Sets up the loading movie: on registration it shows a random localized tip and applies the
 * background visibility, which SetBGVisible must set beforehand.
 */
using System.Text;
using UnityEngine;
using Scaleform;
using Scaleform.GFx;

public class UI_Scene_Loading : Movie
{
    public UI_Scene_Loading(SFManager sfmgr, SFMovieCreationParams cp) : base(sfmgr, cp)
    {
    }

	bool bVisible;

	public void OnRegisterLoadingScene(Value flashValue)
	{
		// 로딩씬 main text set.
		Value mainText = flashValue.GetMember("LoadingMenu").GetMember("Tip_text");
		// Unity's integer Range excludes its maximum, so tips come from ids 2701 through 2747.
		int index = Random.Range(2701, 2748);
		string loadingTip = GameContext.GetInstance.localizedStringData.GetString(index);
		mainText.SetText(loadingTip);

		flashValue.GetMember("LoadingMenu").GetMember("LoadingBG").visible = bVisible;
	}

	public void SetBGVisible(bool visible)
	{
		bVisible = visible;
	}
}
