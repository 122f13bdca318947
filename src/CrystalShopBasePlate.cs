/*
 * Builds a horizontal strip of crystal shop cards from the ShopGoods CSV table. Init fills
 * goodsList through LoadGoodsInfo. It then instantiates one card per entry, skipping key 0, and
 * skipping the first-purchase goods when GMS_CheckFirstPurchase returns false. Each card is placed
 * at cardGap times the count already added, and the scroll range is recomputed after every card.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrystalShopBasePlate : Clip_CardBasePlate
{
	const int firstPurchaseCard = 7;
	private Dictionary<int, CrystalGoods> goodsList = null;
	
	public void Init()
	{
		LoadGoodsInfo();
		foreach(KeyValuePair<int, CrystalGoods> kv in goodsList)
		{
			if(kv.Key == 0) continue;
			if(kv.Value.id == firstPurchaseCard && !GameContext.GetInstance.gameData.GMS_CheckFirstPurchase()) continue;
			AddCard(kv.Value);
		}
	}
	
	private void LoadGoodsInfo()
	{
		goodsList = new Dictionary<int, CrystalGoods>();
		
		string[] path = null;
		path = CFileManager.GetFileListInDirectory(FileConstants.ETC, "ShopGoods", FileConstants.CSVfileExt);
		// Only the first file name that matches ShopGoods is read.
		string filePath = FileConstants.ETC + path[0] + FileConstants.CSVfileExt; 
		CSVLoader loader = new CSVLoader(filePath);
		
		for(int i = 0 ; i < loader.LineMaxNum ; i++)
		{
			CrystalGoods newGoods = new CrystalGoods();
			// Each CSV line is read as id, price, name in that order, and a duplicate id makes Add
			// throw.
			newGoods.id = loader.GetInt(); 
			newGoods.price = loader.GetFloat();
			newGoods.name = loader.GetString();
			if(newGoods.id == firstPurchaseCard && !GameContext.GetInstance.gameData.GMS_CheckFirstPurchase())
			{
				loader.NextLine();
				continue;	
			}
			goodsList.Add(newGoods.id, newGoods);
			loader.NextLine();	
		}
	}
	
	private void AddCard(CrystalGoods cardInfo)
	{
		GameObject obj = (GameObject)Object.Instantiate(Resources.Load("CrystalShopGoodsCard"));
		obj.transform.parent = this.transform;

		// With cardGap 200 and two cards already added, the third card sits at x = 400.
		int posNewX = cardGap * curAddedCardCnt;
		CrystalShopGoodsCard newCard = obj.GetComponent<CrystalShopGoodsCard>();
		newCard.SetPosition(posNewX,0);
		newCard.SetCardGoodsInfo(cardInfo);
		
		curAddedCardCnt++;
		CalculateScrollRange();
	}
	public void RemoveFirstPurchaseCard()
	{
		DeleteClipCard(UI_Scene_CrystalShop.FIRSTBUYGOODSID);
		ResetCardPosition();
	}
}
