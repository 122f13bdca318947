/*
 * Plays the logo intro, and when it ends unloads unused assets, loads the Opening_Scaleform level
 * and destroys this movie.
 */
using UnityEngine;
using Scaleform;
using Scaleform.GFx;


public class UI_Scene_Logo : Movie
{
	public UI_Scene_Logo(SFManager sfmgr, SFMovieCreationParams cp)
		: base(sfmgr, cp)
	{
	}

	public void OnRegisterLogoIntroCallback(Value flashValue)
	{
		flashValue.CallAS3("LogoLG");
	}

	public void EndFrameLogoIntro()
	{
		Resources.UnloadUnusedAssets();
        Application.LoadLevel("Opening_Scaleform");

        sfMgr.DestroyMovie(this);
	}
}
