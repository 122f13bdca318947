// Stand-in for the Galrarex in-app billing plug-in (InAppUnityPlugin, ItemList, ErrorStateValue). No store
// is reachable: the store offers no items, the licence is not authorized and every purchase fails. As on
// a device, the answers come back through the game's callbacks on a later frame (Update).
using System.Collections.Generic;
using UnityEngine;

public class ItemList
{
	public string productID;
	public string formattedString;
	public string localizedTitle;
	public string localizedDescription;
}

public class ErrorStateValue
{
	public int errorCode;
	public string errorValue;
	public string errorMsg;
}

public class InAppUnityPlugin : MonoBehaviour
{
	/// <summary>
	/// Set only by a test's own call: purchases then succeed. Nothing in the game or the start sets it.
	/// </summary>
	public static bool testPurchasesSucceed;

	private IInAppCallback callback;
	private int market;
	private List<System.Action> answers = new List<System.Action> ();

	public void setCallback (IInAppCallback callback)
	{
		this.callback = callback;
	}

	public void createPlugin ()
	{
	}

	public void setLogged (bool logged)
	{
	}

	public int iapInitialize (int market, string[] productIds, string appId, bool useHub)
	{
		this.market = market;
		return 0;
	}

	public void iapUseTestServer ()
	{
	}

	public void iapSelectTarget (ISelectTargetCallback target)
	{
		answers.Add (() => target.TARGETING_SUCCESS (market));
	}

	public void iapAuthorizeLicense (ILicenseCallback license)
	{
		answers.Add (() => license.AUTHORIZE_LICENSE_FAILED ("no licence service"));
	}

	public void iapStoreStart ()
	{
		answers.Add (() => callback.GET_ITEM_LIST (null, 0, null, null, new ItemList[0]));
	}

	public void iapBuyItem (string pid, int quantity, string userId, string payload)
	{
		if (testPurchasesSucceed)
		{
			answers.Add (() => callback.BUY_SUCCESS (pid, quantity, userId, payload, new string[] { "0", "test" }));
			return;
		}
		ErrorStateValue error = new ErrorStateValue ();
		error.errorCode = -1;
		error.errorValue = "NOT_PAID";
		error.errorMsg = "no store: the purchase was not paid";
		answers.Add (() => callback.BUY_FAILED (pid, quantity, userId, null, error));
	}

	public void iapBuyFinish ()
	{
	}

	void Update ()
	{
		List<System.Action> due = answers;
		answers = new List<System.Action> ();
		foreach (System.Action answer in due)
		{
			answer ();
		}
	}
}
