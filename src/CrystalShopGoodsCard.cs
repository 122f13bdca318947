/*
 * Shows one crystal shop goods entry on its Scaleform clip. SetCardGoodsInfo stores the entry and
 * copies the first-purchase id into m_cardBase.cardID. InvokeCardInfo looks up a frame and a
 * localized title by goods id, then fills the name, price and title fields.
 */
using UnityEngine;
using Scaleform.GFx;
using System.Collections.Generic;

public class CrystalShopGoodsCard : Clip_Card
{
	private CrystalGoods goodsInfo;
	
	public void SetCardGoodsInfo( CrystalGoods info ) 
	{
		goodsInfo = info;
		if(info.id == UI_Scene_CrystalShop.FIRSTBUYGOODSID)
		{
			m_cardBase.cardID = UI_Scene_CrystalShop.FIRSTBUYGOODSID;
		}
	}
	
	protected override void InvokeCardInfo() {
		
		// goodsInfo.id must be a key of both tables or the indexer throws; id 4, for example,
		// shows frame 5 with title string 3009.
		Dictionary<int, int> frameNum = new Dictionary<int, int>(7){
			{1, 1},{2, 2},{3, 3},{4, 5},{5, 6},{6, 7},{8, 4},{UI_Scene_CrystalShop.FIRSTBUYGOODSID, 1}};
		Dictionary<int, int> packageTitle = new Dictionary<int, int>(7){
			{1, 3006},{2, 3007},{3, 3008},{4, 3009},{5, 3010},{6, 3011},{8, 3005},{UI_Scene_CrystalShop.FIRSTBUYGOODSID, 3012}};
		
		flashclip.GotoAndStop(frameNum[goodsInfo.id]);
		flashclip.SetMember("id", goodsInfo.id);
		flashclip.GetMember("GoodsName_txt").SetText(goodsInfo.name);
		flashclip.GetMember("GoodsPrice_txt").SetText(goodsInfo.price.ToString() + " $"); 
		LocalizedStringData data = GameContext.GetInstance.localizedStringData;
		string text = data.GetString(packageTitle[goodsInfo.id]);
		flashclip.GetMember("GoodsPackageName_txt").SetText(text);
	}
}
