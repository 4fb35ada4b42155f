/*
 * Handles the pet bag, pet quality upgrade, bag, shop and arena flows. Each is forwarded to a
 * Model method on this object and answered by a Complete method. Shop opening picks the normal,
 * spar or union shop by shop_Type. Shop refresh works in two steps: while httpConnectType is
 * refreshShop, the call only shows the price prompt, and any other state sends the refresh
 * request.
 */
using UnityEngine;
using _BaseData;

public partial class GameController : MonoBehaviour {

	/// <summary>
	/// 商店刷新的价格 (点券)
	/// </summary>
	public const int shopRefreshPrice = 20;

	#region 宠物
	void PetBagOpenController() {
		gameObject.SendMessage("PetBagOpenModel");
	}

	void PetBagOpenCompleteController(string code) {
		if(code == succeedCode) {
			Globe.MainPanel.SendMessage("PetBagOpenSucceed");
			Globe.PetBagPanel.SendMessage("PetBagListOpen");
		}
		else {
			ErrorOpereteController(ErrorText(code));
		}
	}

	/// <summary>
	/// 宠物升品 (petBagCurrentSelectPet)
	/// </summary>
	void PetQualityUpController() {
		gameObject.SendMessage("PetQualityUpModel");
	}

	void PetQualityUpCompleteController(string code) {
		if(code == succeedCode) {
			Globe.SetLoadingPanelInAtive();
			Globe.PetBagPanel.SendMessage("PetQualityUpSucceed");
		}
		else {
			ErrorOpereteController(ErrorText(code));
		}
	}
	#endregion

	#region 背包
	void BagOpenController() {
		gameObject.SendMessage("BagOpenModel");
	}

	void BagOpenCompleteController(string code) {
		if(code == succeedCode) {
			Globe.MainPanel.SendMessage("BagOpenSucceed");
			Globe.BagPanel.SendMessage("BagListOpen");
		}
		else {
			ErrorOpereteController(ErrorText(code));
		}
	}
	#endregion

	#region 商店
	void ShopOpenController() {
		gameObject.SendMessage("ShopOpenModel");
	}

	/// <summary>
	/// 商店货物就绪 按shop_Type打开对应的商店
	/// </summary>
	void ShopOpenCompleteController(string code) {
		if(code != succeedCode) {
			ErrorOpereteController(ErrorText(code));
			return;
		}
		// Any type other than NormalShop or SparShop is treated as the union shop. Its success is
		// reported to MyUnionPanel instead of MainPanel.
		if(MainPlayer.mainPlayer.shop_Type == ShopType.NormalShop) {
			Globe.MainPanel.SendMessage("ShopOpenSucceed");
			Globe.ShopPanel.SendMessage("ShopListOpen");
		}
		else if(MainPlayer.mainPlayer.shop_Type == ShopType.SparShop) {
			Globe.MainPanel.SendMessage("SparShopOpenSucceed");
			Globe.SparShopPanel.SendMessage("ShopListOpen");
		}
		else {
			Globe.MyUnionPanel.SendMessage("UnionShopOpenSucceed");
			Globe.UnionShopPanel.SendMessage("ShopListOpen");
		}
	}

	/// <summary>
	/// 刷新商店 先提示价格，确定后(httpConnectType已改回Normal)再请求
	/// </summary>
	void ShopRefreshController() {
		if(MainPlayer.mainPlayer.httpConnectType == HttpConnectType.refreshShop) {
			// With a price of 20 the prompt reads "是否花费20点券刷新商店？". It is routed like an error, so
			// it appears on MainPanel whenever that panel exists.
			ErrorOpereteController("是否花费" + shopRefreshPrice + "点券刷新商店？");
			return;
		}
		gameObject.SendMessage("ShopRefreshModel");
	}

	/// <summary>
	/// 购买商店货物 成功后重新列出商店
	/// </summary>
	void ShopBuyController() {
		gameObject.SendMessage("ShopBuyModel");
	}
	#endregion

	#region 论剑台
	void ArenaOpenController() {
		gameObject.SendMessage("ArenaOpenModel");
	}

	void ArenaOpenCompleteController(string code) {
		if(code == succeedCode) {
			Globe.MainPanel.SendMessage("ArenaOpenSucceed");
			Globe.ArenaPanel.SendMessage("ArenaOpen");
		}
		else {
			ErrorOpereteController(ErrorText(code));
		}
	}
	#endregion
}
