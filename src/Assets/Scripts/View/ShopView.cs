/*
 * One view serves the general, spar and union shops. MainPlayer.shop_Type picks which goods
 * dictionary and which bought-flags string to show, and that choice is cached for the click
 * handlers. Slot i of the fixed goodsList, priceList and soldOutList shows the goods entry keyed
 * i. Buying records the item id and slot in that shop's own MainPlayer fields before sending
 * ShopBuyController. Refresh sets HttpConnectType.refreshShop and sends ShopRefreshController.
 */
using UnityEngine;
using System.Collections.Generic;
using _BaseData;

/// <summary>
/// 商店界面 (普通、神秘、公会商店共用) 列出货物和价格，刷新先确认价格
/// </summary>
public class ShopView : MonoBehaviour {

	/// <summary>
	/// These three lists run in parallel: index i is the same slot in each, so priceList and
	/// soldOutList need at least as many entries as goodsList.
	/// </summary>
	public List<InitEquipItemView> goodsList = new List<InitEquipItemView>();
	public List<UILabel> priceList = new List<UILabel>();
	public List<GameObject> soldOutList = new List<GameObject>();
	public UIButton refreshButton;
	/// <summary>
	/// Captured when the list opens so a click acts on the shop that was shown; the handlers write
	/// it back to MainPlayer.shop_Type before sending.
	/// </summary>
	private ShopType shopType;

	void Awake() {
		gameObject.transform.parent = Globe.UICamera.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = new Vector3(1,1,1);
		gameObject.transform.localEulerAngles = new Vector3(0,0,0);
	}

	void Start() {
		UIEventListener.Get(refreshButton.gameObject).onClick += RefreshButtonClick;
		for(int i = 0; i < goodsList.Count; i++) {
			UIEventListener.Get(goodsList[i].gameObject).onClick += GoodsClick;
		}
	}

	void ShopListOpen() {
		shopType = MainPlayer.mainPlayer.shop_Type;
		Dictionary<int,ShopConf> goods = MainPlayer.mainPlayer.shopItemInfo;
		string isBuy = MainPlayer.mainPlayer.isBuy;
		// The general shop's data is the default, and the spar and union shops override both the
		// goods and the flags.
		if(shopType == ShopType.SparShop) {
			goods = MainPlayer.mainPlayer.sparShopItemInfo;
			isBuy = MainPlayer.mainPlayer.sparShopIsBuy;
		}
		else if(shopType == ShopType.UnionShop) {
			goods = MainPlayer.mainPlayer.unionShopItemInfo;
			isBuy = MainPlayer.mainPlayer.unionShopIsBuy;
		}
		for(int i = 0; i < goodsList.Count; i++) {
			// A slot with no matching key is hidden, so six slots with goods keyed 0 to 3 hide
			// slots 4 and 5.
			goodsList[i].gameObject.SetActive(goods.ContainsKey(i));
			if(goods.ContainsKey(i)) {
				goodsList[i].InitItem(goods[i].item_id,goods[i].number);
				// A price_type of 1 reads as gold and any other value as coupons, so a price of 50
				// with type 2 shows "50点券".
				priceList[i].text = goods[i].price + (goods[i].price_type == 1 ? "金币" : "点券");
				// Character i of the flags string marks slot i, so "0110" shows slots 1 and 2 as
				// sold out. The string must be longer than the highest shown key, or Substring
				// throws.
				soldOutList[i].SetActive(isBuy.Substring(i,1) == "1");
			}
		}
	}

	/// <summary>
	/// 购买货物 记下所在商店要买的物品和位置
	/// </summary>
	void GoodsClick(GameObject sender) {
		// The slot index found in goodsList is also the goods key, because slot i was filled from
		// key i.
		int pos = goodsList.IndexOf(sender.GetComponent<InitEquipItemView>());
		MainPlayer.mainPlayer.shop_Type = shopType;
		if(shopType == ShopType.SparShop) {
			MainPlayer.mainPlayer.sparShopBuyItemID = MainPlayer.mainPlayer.sparShopItemInfo[pos].item_id;
			MainPlayer.mainPlayer.sparShopBuyItemPos = pos;
		}
		else if(shopType == ShopType.UnionShop) {
			MainPlayer.mainPlayer.unionShopBuyItemID = MainPlayer.mainPlayer.unionShopItemInfo[pos].item_id;
			MainPlayer.mainPlayer.unionShopBuyItemPos = pos;
		}
		else {
			MainPlayer.mainPlayer.buyItemID = MainPlayer.mainPlayer.shopItemInfo[pos].item_id;
			MainPlayer.mainPlayer.buyItemPos = pos;
		}
		Globe.SetLoadingPanelAtive();
		Globe.gameCore.SendMessage("ShopBuyController");
	}

	void RefreshButtonClick(GameObject sender) {
		MainPlayer.mainPlayer.shop_Type = shopType;
		MainPlayer.mainPlayer.httpConnectType = HttpConnectType.refreshShop;
		Globe.gameCore.SendMessage("ShopRefreshController");
	}
}
