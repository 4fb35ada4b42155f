/*
 * Handles main-view background work: the heartbeat, the daily refresh, the mystery shop
 * appearance, the guide and level tips. Each is forwarded to its Model method on this object.
 */
using UnityEngine;
using System;

public partial class GameController : MonoBehaviour {

	#region 心跳
	void HeartbeatController() {
		gameObject.SendMessage("HeartbeatModel");
	}

	/// <summary>
	/// 心跳返回 邮件、矿穴、公告；公会申请；点券变化时同步
	/// </summary>
	void HeartbeatCompleteController(string code) {
		if(code != succeedCode) {
			// A failed heartbeat marks the connection as disconnected before the error is shown.
			MainPlayer.mainPlayer.httpConnectType = _BaseData.HttpConnectType.disConnection;
			ErrorOpereteController(ErrorText(code));
			return;
		}
		Globe.MainPanel.SendMessage("HeartBeatSucceed");
		// MyUnionPanel is checked only while it exists and is active. An isHaveNewOrder value of 1
		// then triggers a coupon sync request.
		if(Globe.MyUnionPanel != null && Globe.MyUnionPanel.activeSelf) {
			Globe.MyUnionPanel.SendMessage("UnionCheckHeartbeat");
		}
		if(MainPlayer.mainPlayer.isHaveNewOrder == 1) {
			gameObject.SendMessage("SyncCouponModel");
		}
	}
	#endregion

	#region 每日刷新
	void FunctionRefreshController() {
		gameObject.SendMessage("FunctionRefreshModel");
	}

	void FunctionRefreshCompleteController(string code) {
		if(code == succeedCode) {
			// The timestamp is set before the subscribers run, so
			// PublicStaticFunction.IsActionNeedRefresh returns false for it until the next day. A
			// failed refresh is ignored without any message.
			MainPlayer.mainPlayer.functionLastRefreshTime = DateTime.Now;
			if(PublicStaticFunction._functionRefresh != null) {
				PublicStaticFunction._functionRefresh();
			}
		}
	}

	/// <summary>
	/// 神秘商店出现 保存状态
	/// </summary>
	void SparShopAppearController() {
		gameObject.SendMessage("SparShopAppearModel");
	}
	#endregion

	#region 引导和等级提示
	void GuideController() {
		gameObject.SendMessage("GuideModel");
	}

	void LevelTipsController() {
		gameObject.SendMessage("LevelTipsModel");
	}
	#endregion
}
