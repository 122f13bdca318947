/*
 * Static state shared between the code that opens a purchase window and the window itself: which
 * transaction to show, the price charged, the price displayed and its text form. SetPurchasePrice
 * fills these values by stage tier.
 */
using UnityEngine;

public static class UI_PURCHASEWINDOW_STATUS
{
    public static TRANSACTION_TYPE  PURCHASETYPE    = TRANSACTION_TYPE.NONE;
    //인게임에서 소모하는 가격
    public static int               PURCHASEPRICE   = 20;
    //표시할 가격
    public static int               UIPURCHASEPRICE = 0;
    public static string            PURCHASE_PRICE_STRING = string.Empty;


    //Slience Eye, Crystal Purchase 에서 사용한다.
    public static void SetPurchasePrice()
    {
        // Maps the stage to a price: below 4 costs 0, 4–6 costs 20, 7–11 costs 25, 12–16 costs 30,
        // and 17 or above costs 35. For example, stage 9 costs 25.
        int tempStageNum = GameContext.GetInstance.StageNum;

        if (tempStageNum < 4)
        {
            SetPurchasePrice(0, 0);
            return;
        }
        else if (tempStageNum < 7)
        {
            SetPurchasePrice(20, 20);
            return;
        }
        else if (tempStageNum < 12)
        {
            SetPurchasePrice(25, 25);
            return;
        }
        else if (tempStageNum < 17)
        {
            SetPurchasePrice(30, 30);
            return;
        }
        else 
        {
            SetPurchasePrice(35, 35);
            return;
        }

    }


	/// <summary>
	/// PURCHASE_PRICE_STRING is built from price, not uiprice, so the label shows the amount
	/// actually charged.
	/// </summary>
	public static void SetPurchasePrice(int price, int uiprice )	
	{
		PURCHASEPRICE	=	price;
		UIPURCHASEPRICE =	uiprice;
        PURCHASE_PRICE_STRING = price.ToString();
	}



}
