/*
 * Abstract base for modal purchase dialogs drawn on a Scaleform Flash clip. A subclass binds the
 * movie and the clip's text fields in OnSetup, then handles the player's yes and no through
 * OnPurchase and OnCancel. Unload tears the window down. The protected fields hold the Flash
 * values that subclasses fill and later release.
 */
using UnityEngine;
using Scaleform.GFx;

public abstract class IPurchaseWindow
{
    protected Movie controllerInstance;
    protected Scaleform.GFx.Value windowClip;
    protected Scaleform.GFx.Value titleText;
    protected Scaleform.GFx.Value inputText;
    protected Scaleform.GFx.Value price;
  
    protected Scaleform.GFx.Value yesText;
    protected Scaleform.GFx.Value noText;

    public abstract void OnPurchase();
	
	public abstract void OnCancel();
	
	public abstract void OnSetup(Movie controller, Scaleform.GFx.Value flashValue);

	public abstract void Unload();

	//팩토리 메소드
	public static IPurchaseWindow CreatePurchaseWindow(TRANSACTION_TYPE type)
	{
        return null;
	}

	/// <summary>
	/// Returns the named child of value, or null when value is null or has no such member. Text is
	/// written only when the child exists, so callers may store the result and later find it null.
	/// </summary>
	protected static Scaleform.GFx.Value SetTextOnValue(Scaleform.GFx.Value value, string elemName , string txtToAssign)
    {
        Scaleform.GFx.Value temp = null;

        if(value == null)
            return temp;
        
        temp = value.GetMember(elemName);

		if(temp != null)
            temp.SetText(txtToAssign);

        return temp;
    }
	
}
