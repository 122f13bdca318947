/*
 * Drives the two-page ending text scene, which the Flash side calls on registration and on next,
 * previous and end. Each page shows two localized strings, one per line, and sceneNumber counts
 * pages from 1; moving past page 2 destroys the movie and returns to the title scene.
 */
using System;
using System.Text;
using Scaleform;
using Scaleform.GFx;

public class UI_Scene_Ending : Movie
{
	private const int ENDSTR1 = 1851;
	private const int ENDSTR2 = 1852;
	private const int ENDSTR3 = 1853;
	private const int ENDSTR4 = 1854;

	/// <summary>
	/// ending text field 전역 액세스
	/// </summary>
	Value textField;

	/// <summary>
	/// 모달리스 클래스 변수로 리셋을 고려하고 초기 UI의 text를 준비
	/// </summary>
	private int sceneNumber = 1;

	public UI_Scene_Ending(SFManager sfmgr, SFMovieCreationParams cp) : base(sfmgr, cp)
	{
		// Keeps the movie advancing while the game is paused.
		bAdvanceWhenGamePaused = true;
	}

	public void OnRegisterEndingCallback(Value flashValue)
	{
		SWF_UI_Broker.GetInstance.RemoveSWF_UI(SWF_UI_Broker.SWF_LOADING);

		// 엔딩 텍스트 할당.
		textField = flashValue.GetMember("Text_Ani").GetMember("Text").GetMember("textEnding");
		textField.SetMember("selectable", false);

		textField.SetText(CompoundStr(ENDSTR1, ENDSTR2));
	}

	public void OnRegisterNext_EndingCallback()
	{
		// From page 1 this reaches 2 and shows the second text; from page 2 it reaches 3 and ends
		// the scene instead.
		sceneNumber++;

		if (sceneNumber == 3)
		{
			OnRegisterEnd_EndingCallback();
			return;
		}

		textField.SetText(CompoundStr(ENDSTR3, ENDSTR4));
	}

	public void OnRegisterPrev_EndingCallback()
	{
		if (sceneNumber > 1)
			sceneNumber--;

		textField.SetText(CompoundStr(ENDSTR1, ENDSTR2));
	}

	public void OnRegisterEnd_EndingCallback()
	{
		GC.Collect();
		sfMgr.DestroyMovie(this);

		GameContext.GetInstance.sceneMover.GotoTitleScene();
	}


	/// <summary>
	/// 닷넷3.5에서 StringBuilder.AppendJoin 사용에 문제가 있는듯. 그래서 이렇게 처리함.
	/// </summary>
	private string CompoundStr(params int[] arguments)
	{
		// Each id is looked up and followed by a line break, so two ids give two lines with a
		// trailing newline.
		StringBuilder sb = new StringBuilder(256);
		LocalizedStringData lsd = GameContext.GetInstance.localizedStringData;
		for (int i = 0; i < arguments.Length; ++i)
		{
			sb.AppendLine(lsd.GetString(arguments[i]));
		}
		return sb.ToString();
	}
}
