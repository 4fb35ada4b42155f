/*
 * Handles bounty flows: opening the list, refreshing it and clearing the refresh cooldown.
 * Clearing uses the same two-step pattern as shop refresh: while httpConnectType is
 * refreshRewardColdTime only the price prompt is shown, and otherwise the request is sent.
 */
using UnityEngine;

public partial class GameController : MonoBehaviour {

	/// <summary>
	/// 清除悬赏刷新冷却的价格 (点券)
	/// </summary>
	public const int rewardColdTimePrice = 20;

	#region 悬赏
	void RewardOpenController() {
		gameObject.SendMessage("RewardOpenModel");
	}

	void RewardOpenCompleteController(string code) {
		if(code == succeedCode) {
			Globe.MainPanel.SendMessage("RewardOpenSucceed");
			Globe.RewardPanel.SendMessage("RewardPanelIsOpen");
		}
		else {
			ErrorOpereteController(ErrorText(code));
		}
	}

	/// <summary>
	/// 刷新悬赏列表 (开始冷却)
	/// </summary>
	void RewardRefreshController() {
		gameObject.SendMessage("RewardRefreshModel");
	}

	void RewardRefreshCompleteController(string code) {
		if(code == succeedCode) {
			// Success hides the loading panel, then sends RewardPanel the same message it gets on
			// opening.
			Globe.SetLoadingPanelInAtive();
			Globe.RewardPanel.SendMessage("RewardPanelIsOpen");
		}
		else {
			ErrorOpereteController(ErrorText(code));
		}
	}

	/// <summary>
	/// 清除刷新冷却 先提示价格，确定后(httpConnectType已改回Normal)再请求
	/// </summary>
	void RefreshRewardColdTimeController() {
		if(MainPlayer.mainPlayer.httpConnectType == _BaseData.HttpConnectType.refreshRewardColdTime) {
			// With a price of 20 the prompt reads "是否花费20点券清除刷新冷却？".
			ErrorOpereteController("是否花费" + rewardColdTimePrice + "点券清除刷新冷却？");
			return;
		}
		gameObject.SendMessage("RefreshRewardColdTimeModel");
	}

	void RefreshRewardColdTimeCompleteController(string code) {
		if(code == succeedCode) {
			Globe.RewardPanel.SendMessage("AccelerateComplete");
		}
		else {
			ErrorOpereteController(ErrorText(code));
		}
	}
	#endregion
}
