using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
using _BaseData;

public partial class HttpRequestModel : MonoBehaviour {

	#region PetBag
	/// <summary>
	/// 宠物背包 (所有宠物和编队)
	/// </summary>
	private void PetBagOpenModel() {

		serverUrl = Globe.serverIP + "index.php/home/index/petbag";
		form = new WWWForm();

		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);

		Connect(serverUrl,form,PetBagOpenComplete);
	}

	private void PetBagOpenComplete(WWW www,object _obj) {

		JsonData json = JsonMapper.ToObject(www.text);

		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			SetPetsAndFormation(json);
		}

		gameObject.SendMessage("PetBagOpenCompleteController",json[0].ToString());
	}

	/// <summary>
	/// 宠物升品 (升品前的宠物记在petBagcurrentpetOri)
	/// </summary>
	private void PetQualityUpModel() {

		serverUrl = Globe.serverIP + "index.php/home/index/petquality";
		form = new WWWForm();

		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		form.AddField("pet_id",MainPlayer.mainPlayer.petBagCurrentSelectPet);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);

		Connect(serverUrl,form,PetQualityUpComplete);
	}

	private void PetQualityUpComplete(WWW www,object _obj) {

		JsonData json = JsonMapper.ToObject(www.text);

		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			// The old card reference is kept before SetPetCard stores a new PetCard object under
			// the same id, so the pre-upgrade values remain for comparison.
			MainPlayer.mainPlayer.petBagcurrentpetOri = MainPlayer.mainPlayer.allPetCard[MainPlayer.mainPlayer.petBagCurrentSelectPet];
			SetPetCard(json["pet"]);
			SetItems(json["items"]);
			SetMoneyData(json["char"]);
		}

		gameObject.SendMessage("PetQualityUpCompleteController",json[0].ToString());
	}
	#endregion

	#region Bag
	/// <summary>
	/// 背包道具
	/// </summary>
	private void BagOpenModel() {

		serverUrl = Globe.serverIP + "index.php/home/index/bag";
		form = new WWWForm();

		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);

		Connect(serverUrl,form,BagOpenComplete);
	}

	private void BagOpenComplete(WWW www,object _obj) {

		JsonData json = JsonMapper.ToObject(www.text);

		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			SetItems(json["items"]);
		}

		gameObject.SendMessage("BagOpenCompleteController",json[0].ToString());
	}

	/// <summary>
	/// 背包 (道具ID-数量)
	/// </summary>
	private void SetItems(JsonData items) {
		// The bag dictionary is cleared and refilled from the reply. A repeated item id would make
		// Add throw.
		MainPlayer.mainPlayer.allEquipID.Clear();
		for(int i = 0; i < items.Count; i++) {
			MainPlayer.mainPlayer.allEquipID.Add(int.Parse(items[i]["id"].ToString()),int.Parse(items[i]["count"].ToString()));
		}
	}
	#endregion

	#region Shop
	/// <summary>
	/// 商店货物 (shop_Type)
	/// </summary>
	private void ShopOpenModel() {

		serverUrl = Globe.serverIP + "index.php/home/index/shopopen";
		form = new WWWForm();

		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		form.AddField("shop_type",(int)MainPlayer.mainPlayer.shop_Type);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);

		Connect(serverUrl,form,ShopOpenComplete);
	}

	private void ShopOpenComplete(WWW www,object _obj) {

		JsonData json = JsonMapper.ToObject(www.text);

		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			SetShopData(json);
		}

		gameObject.SendMessage("ShopOpenCompleteController",json[0].ToString());
	}

	/// <summary>
	/// 花费点券刷新商店
	/// </summary>
	private void ShopRefreshModel() {

		serverUrl = Globe.serverIP + "index.php/home/index/shoprefresh";
		form = new WWWForm();

		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		form.AddField("shop_type",(int)MainPlayer.mainPlayer.shop_Type);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);

		Connect(serverUrl,form,ShopRefreshComplete);
	}

	private void ShopRefreshComplete(WWW www,object _obj) {

		JsonData json = JsonMapper.ToObject(www.text);

		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			SetShopData(json);
			SetMoneyData(json["char"]);
		}

		gameObject.SendMessage("ShopOpenCompleteController",json[0].ToString());
	}

	/// <summary>
	/// 购买商店货物 (按shop_Type取要买的物品和位置)
	/// </summary>
	private void ShopBuyModel() {

		serverUrl = Globe.serverIP + "index.php/home/index/shopbuy";
		form = new WWWForm();

		// The normal shop's id and position are the default. The spar and union shops each keep
		// their own selection fields.
		int itemId = MainPlayer.mainPlayer.buyItemID;
		int pos = MainPlayer.mainPlayer.buyItemPos;
		if(MainPlayer.mainPlayer.shop_Type == ShopType.SparShop) {
			itemId = MainPlayer.mainPlayer.sparShopBuyItemID;
			pos = MainPlayer.mainPlayer.sparShopBuyItemPos;
		}
		else if(MainPlayer.mainPlayer.shop_Type == ShopType.UnionShop) {
			itemId = MainPlayer.mainPlayer.unionShopBuyItemID;
			pos = MainPlayer.mainPlayer.unionShopBuyItemPos;
		}
		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		form.AddField("shop_type",(int)MainPlayer.mainPlayer.shop_Type);
		form.AddField("item_id",itemId);
		form.AddField("pos",pos);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);

		Connect(serverUrl,form,ShopBuyComplete);
	}

	private void ShopBuyComplete(WWW www,object _obj) {

		JsonData json = JsonMapper.ToObject(www.text);

		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			SetShopData(json);
			SetMoneyData(json["char"]);
			SetItems(json["items"]);
		}

		gameObject.SendMessage("ShopOpenCompleteController",json[0].ToString());
	}

	/// <summary>
	/// 商店货物、购买标记和刷新时间 (按shop_Type)
	/// </summary>
	private void SetShopData(JsonData json) {
		// goods starts as the normal shop's dictionary. Any shop type other than Normal or Spar
		// falls into the union branch.
		Dictionary<int,ShopConf> goods = MainPlayer.mainPlayer.shopItemInfo;
		DateTime refreshTime = DateTime.Parse(json["refresh_time"].ToString());
		if(MainPlayer.mainPlayer.shop_Type == ShopType.NormalShop) {
			MainPlayer.mainPlayer.isBuy = json["bought"].ToString();
			MainPlayer.mainPlayer.lastRefreshTime = refreshTime;
		}
		else if(MainPlayer.mainPlayer.shop_Type == ShopType.SparShop) {
			goods = MainPlayer.mainPlayer.sparShopItemInfo;
			MainPlayer.mainPlayer.sparShopIsBuy = json["bought"].ToString();
			MainPlayer.mainPlayer.sparShopLastRefreshTime = refreshTime;
		}
		else {
			goods = MainPlayer.mainPlayer.unionShopItemInfo;
			MainPlayer.mainPlayer.unionShopIsBuy = json["bought"].ToString();
			MainPlayer.mainPlayer.unionShopLastRefreshTime = refreshTime;
		}
		// Goods are keyed by their index in the reply, 0 to n-1. Each goods id must be a key of
		// dict_ShopConfig.
		goods.Clear();
		for(int i = 0; i < json["goods"].Count; i++) {
			goods.Add(i,BaseData.dict_ShopConfig[int.Parse(json["goods"][i].ToString())]);
		}
	}
	#endregion

	#region Arena
	/// <summary>
	/// 论剑台 (排名、剩余次数、排名在前的对手)
	/// </summary>
	private void ArenaOpenModel() {

		serverUrl = Globe.serverIP + "index.php/home/index/arenaopen";
		form = new WWWForm();

		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);

		Connect(serverUrl,form,ArenaOpenComplete);
	}

	private void ArenaOpenComplete(WWW www,object _obj) {

		JsonData json = JsonMapper.ToObject(www.text);

		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			MainPlayer.mainPlayer.myArenaRank = int.Parse(json["rank"].ToString());
			MainPlayer.mainPlayer.arenaCurrentCount = int.Parse(json["count"].ToString());
			MainPlayer.mainPlayer.arenaColdTime = int.Parse(json["cold"].ToString());
			// Opponents are rebuilt in reply order, and each keeps only its display fields and
			// tactical value.
			MainPlayer.mainPlayer.arenaMatchEnemyInfo.Clear();
			for(int i = 0; i < json["opponents"].Count; i++) {
				CharBaseData enemy = new CharBaseData();
				enemy.charName = json["opponents"][i]["name"].ToString();
				enemy.charLevel = int.Parse(json["opponents"][i]["lv"].ToString());
				enemy.charJob = int.Parse(json["opponents"][i]["job"].ToString());
				enemy.charSex = int.Parse(json["opponents"][i]["sex"].ToString());
				enemy.tactical = int.Parse(json["opponents"][i]["tactical"].ToString());
				MainPlayer.mainPlayer.arenaMatchEnemyInfo.Add(enemy);
			}
		}

		gameObject.SendMessage("ArenaOpenCompleteController",json[0].ToString());
	}
	#endregion
}
