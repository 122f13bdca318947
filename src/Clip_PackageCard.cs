/*
 * Shows one shop package by sending its goods ID, its level span and its price to the Flash
 * function SetCardPackageInfoFromUnity. SetCardGoodsInfo must be called before the card info is
 * sent.
 */
using UnityEngine;
using Scaleform.GFx;

/***
	심플.카드클립.
 * */

public class Clip_PackageCard : Clip_Card{
	
	CardGoods goodsInfo;
 		
	public Clip_PackageCard(){}

	public void SetCardGoodsInfo(CardGoods info){
		 goodsInfo = info;
	}
	
	/***
	 * @일부 카드를 제외한 필드정보는 Actionscript에서 제공되지않음으로 C#에서 알아서 만들어서보낸다.
	 * */
	protected override void InvokeCardInfo(){
		
		Value retVal = new Value();
		Value[] param = new Value[3];

		param[0] = new Value(goodsInfo.id, flashclip.MovieId);										// goodsid
		
		// With minLV 1 and maxLV 3, the label reads "LV.1~3".
		string levelStr = "LV." + goodsInfo.minLV + "~" + goodsInfo.maxLV;
		param[1] = new Value(levelStr, flashclip.MovieId);											//level

		param[2] = new Value(goodsInfo.price, flashclip.MovieId);											//가격.
		
		flashclip.Invoke("SetCardPackageInfoFromUnity", param, ref retVal);
	}
}
