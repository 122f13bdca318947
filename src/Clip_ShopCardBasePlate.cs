/*
 * Builds the shop strip from a CSV file of card packages. Init must be called before the first
 * Update, because Update iterates over the table that Init loads. On its first Update the plate
 * adds one package card for each entry except key 0 and then sets a flag so this runs once.
 * SetCardGoods adds the same cards again without checking for duplicates.
 */
using UnityEngine;
using System.Collections.Generic;
using Scaleform.GFx;

public class Clip_ShopCardBasePlate : Clip_CardBasePlate{
	
	Dictionary<int, CardGoods> goodsList;

	bool alreadyLoad = false;
	
	public Clip_ShopCardBasePlate(){
		
	}
	
	public void Init(){
		LoadGoodsInfo();
	}

	public override void Update(){

		base.Update();

		if(!alreadyLoad){
			// Throws if Init has not run, because the table is still null.
			foreach(KeyValuePair<int, CardGoods> goodInfo in goodsList){
				if(goodInfo.Key == 0 ) continue;
				AddCard(goodInfo.Value);
			}
			alreadyLoad = true;
		}


	}


	void AddCard(CardGoods cardInfo){

		GameObject go = Instantiate( Resources.Load("CardClip_PackageCard") ) as GameObject;
		go.transform.parent = this.transform;

		int posNewX = cardGap * curAddedCardCnt;

		Clip_PackageCard card = go.GetComponent<Clip_PackageCard>();

		card.SetPosition(posNewX, 0);
		card.SetCardGoodsInfo( cardInfo );

		curAddedCardCnt++;

		CalculateScrollRange();
	}
	
	public CardGoods GetCardGoodsInfo(int goodsID){
		// Throws for an ID that is not in the table.
		return goodsList[goodsID];
	}

	public void SetCardGoods(){
		foreach(KeyValuePair<int, CardGoods> goodInfo in goodsList){
			if(goodInfo.Key == 0 ) continue;
			AddCard(goodInfo.Value);
		}
	}
	
	/***
	 * 카드 상정보 불러오기.
	 * */
	private void LoadGoodsInfo(){
		goodsList = new Dictionary<int, CardGoods>();


		string[] tfilelist = null;
		try	{

			// This switch decides which name prefix is searched; only the first file found is
			// read.
			if(ComponentSwitch.dratadexHub){
				tfilelist = CFileManager.GetFileListInDirectory(FileConstants.ETC, "CardGoods", 
					FileConstants.CSVfileExt);
			}else{
				tfilelist = CFileManager.GetFileListInDirectory(FileConstants.ETC, "CardGoods_LG", 
					FileConstants.CSVfileExt);
			}
					
			
		}catch (System.Exception e) {
			Debug.Log("LoadGoodsInfo , " + e.Message);
			return;
		}
		
		string path = FileConstants.ETC + tfilelist[0] + FileConstants.CSVfileExt;
		CSVLoader csvReader = new CSVLoader(path, null);
				
		for(int i = 0; i < csvReader.LineMaxNum; i++) {
			CardGoods tData ;
			
			tData = new CardGoods();

			// Each row holds five integers in this order; a repeated ID makes Add throw.
			tData.id = csvReader.GetInt();
			tData.cntPerPackage = csvReader.GetInt();
			tData.minLV = csvReader.GetInt();
			tData.maxLV = csvReader.GetInt();
			tData.price = csvReader.GetInt();	
			
			goodsList.Add(tData.id, tData)	;

			csvReader.NextLine();
		}
	}
}
