/*
 * Popup text movie. Flash registers its clip through OnRegisterPopupCallback, and SetText then
 * shows the clip and writes either a raw string or a localized one looked up by id.
 * SetText(string), SetVisible and SetMsgPos do nothing before registration because of their null
 * checks. SetText(int) calls ShowWarning, which has no such check and needs the clip registered
 * first. RemoveMsg drops the clip and destroys the movie.
 */
using UnityEngine;

using Scaleform;
using Scaleform.GFx;

public class UI_Scene_MsgText : Movie
{
    private Scaleform.GFx.Value clipTextField;

    //Constructor 
    public UI_Scene_MsgText(Scaleform.SFManager sfmgr, Scaleform.SFMovieCreationParams cp) : base(sfmgr, cp)
	{
    }

    public void OnRegisterPopupCallback(Value flashValue)
	{
		clipTextField = flashValue;
        // Makes the popup text non-selectable in the Flash text field.
        clipTextField.GetMember("popupTEXT").SetMember("selectable", false);
	}
	
    public void SetText(string str)
    {
        // Every call makes the clip visible again, even if SetVisible(false) was called earlier.
        SetVisible(true);

		if (clipTextField != null)
        	clipTextField.GetMember("popupTEXT").SetText(str);
    }

    public void SetText(int strNumber)
    {
        // Only string id 407 shows the warning clip; any other id hides it.
        bool showWarning = (strNumber == 407);
        ShowWarning(showWarning);

        var str		=	GameContext.GetInstance.localizedStringData.GetString(strNumber);
        SetText(str);		
    }

    public void SetVisible(bool visible)
    {
		if(clipTextField != null)
		{
			SFDisplayInfo info	=	clipTextField.GetDisplayInfo();
			info.Visible		=	visible;
			clipTextField.SetDisplayInfo(info);
		}
	}


    private void ShowWarning(bool isShow)
    {
        Scaleform.GFx.Value title = clipTextField.GetMember("warning");
        SFDisplayInfo info = title.GetDisplayInfo();
        info.Visible = isShow;
        title.SetDisplayInfo(info);
    }

    public void SetMsgPos(float x, float y)
    {
		if(clipTextField != null)
        {	
			clipTextField.position	=	new UnityEngine.Vector2(x, y);
        }
    }
     
    public void RemoveMsg()
    {
		// The reference is dropped first, so any later call on this object takes the null-check
		// path.
		clipTextField = null;
        sfMgr.DestroyMovie(this);
    }

	
}
