/*
 * Shows each of four tutorials once per run. Bit flags in a static mask are shared by every
 * instance: showing a tutorial fills the popup and hides the back button, and confirming it
 * records its bit and restores the button. Once all four bits are set, the movie's root is told
 * so.
 */
using UnityEngine;
using Scaleform.GFx;

public class SU_TutorialView
{
	private const int Tutor_Shop = 0x01;
	private const int Tutor_Equip = 0x02;
	private const int Tutor_Comp = 0x04;
	private const int Tutor_Sell = 0x08;
	private const int Tutor_AllSee = Tutor_Shop | Tutor_Equip | Tutor_Comp | Tutor_Sell;

	/// <summary>
	/// Static, so seen tutorials are remembered across instances for as long as the process runs.
	/// </summary>
	public static int sawTutor = 0;
	
	UI_Scene_SpecialUpgrade su;
	
	public SU_TutorialView (UI_Scene_SpecialUpgrade ui_su)
	{
		su = ui_su;
	}
	
	public void SetTutorialContents(int titleStrNum, int msgStrNum){
				
		if(sawTutor == Tutor_AllSee) return ;
		
		bool already = false;
		// Only these four title IDs are tracked; any other title is always shown.
		switch(titleStrNum){
		case 1001:
			already = AlreadyShowTutorCheck(Tutor_Shop);
			break;
		case 1002:
			already = AlreadyShowTutorCheck(Tutor_Equip);
			break;
		case 1003:
			already = AlreadyShowTutorCheck(Tutor_Comp);
			break;
		case 1004:
			already = AlreadyShowTutorCheck(Tutor_Sell);
			break;				
		}
		
		if(already)	return;

		Value tutor = su.valueDictionary["root"].GetMember("popup_Tutorial");
		if(tutor != null){
			GameContext gc = GameContext.GetInstance;
			tutor.GetMember("Tutorial_tite").SetText(gc.localizedStringData.GetString(titleStrNum));
			tutor.GetMember("Tutorial_msg").SetText(gc.localizedStringData.GetString(msgStrNum));
			tutor.GetMember("Tutorial_BTN").GetMember("OK_t").SetText(gc.localizedStringData.GetString(2608));
			
			su.valueDictionary["BACK"].visible = false;
		}
	}
	
	private bool AlreadyShowTutorCheck(int tutorNum){
		return (tutorNum & sawTutor) > 0 ? true : false;
	}
	
	public bool I_Saw_Tutorial(){
		su.valueDictionary["BACK"].visible = true;
		
		if(sawTutor == Tutor_AllSee){
			su.valueDictionary["root"].SetMember("alreadyShowTutor", true);
			return true;
		}
		
		return false;
	}

	
	public void Tutorial_okBTN(int tutorType){
		// The caller passes a flag value; seeing Shop and then Sell leaves the mask at 1|8 = 9.
		sawTutor |= tutorType;
		
		I_Saw_Tutorial();
	}
	
	public void Unload(){ su = null; }
	
	public void swfTutorialInit(){
		// Passes the current mask to the side menu so the movie knows which tutorials were seen.
		su.valueDictionary["SideMenu_Btn"].SetMember("seeTutorType", sawTutor);
	}
}
