/*
 * Flash movie that hosts a purchase window. The constructor picks the window from
 * UI_PURCHASEWINDOW_STATUS.PURCHASETYPE, so that value must be set before the movie is created.
 * The Flash registration and yes/no callbacks are forwarded to the chosen window.
 */
using UnityEngine;

using Scaleform.GFx;

public class UI_Scene_IngameEye : Movie
{
	private IPurchaseWindow	purchaseWindow = null;

    public UI_Scene_IngameEye(Scaleform.SFManager sfmgr, Scaleform.SFMovieCreationParams cp) : base(sfmgr, cp)
	{	
		SetupPurchaseWindow(UI_PURCHASEWINDOW_STATUS.PURCHASETYPE);
    }
	//윈도우 창을 그림
	public	void		SetupPurchaseWindow(TRANSACTION_TYPE type)
	{
		purchaseWindow	=	null;
		
		// Only SILVER_EYE creates a window. Every other type leaves purchaseWindow null, and of
		// the forwarding methods only Unload checks for null.
		switch(type)
		{
			case TRANSACTION_TYPE.SILVER_EYE:
				purchaseWindow = 	new	SilverEyePurchaseWindow();
				break;
			case TRANSACTION_TYPE.CRYSTAL_PURCHASE:
				break;
            case TRANSACTION_TYPE.CORE_RESURRECTION:
				break;
			default:
				break;
		}
	}

	//Purchase No
	public void OnCancel_eyeClicked()
  	{
		purchaseWindow.OnCancel();
	}

	//Purchase Yes
    public void OnYes_eyeClicked()
    {
		purchaseWindow.OnPurchase();
    }

	/// <summary>
	/// Flash passes in the window clip here. This must run before the yes or no callbacks, since
	/// they rely on the fields that OnSetup fills.
	/// </summary>
	public void	OnRegisterPurchaseWindowCallback(Value flashValue)
	{
		purchaseWindow.OnSetup(this, flashValue);
	}

	public void Unload()
	{
		if(	purchaseWindow != null)
			purchaseWindow.Unload();
	}
	    
}
