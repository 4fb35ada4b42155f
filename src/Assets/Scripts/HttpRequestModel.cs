/*
 * Posts form requests to server endpoints and applies the JSON replies to the shared
 * MainPlayer.mainPlayer state. Each request method overwrites the shared serverUrl and form
 * fields, adds char_id and sku_number (from loginMark), and passes them to Connect along with a
 * completion handler. The heartbeat reply updates notification flags and the scrolling notice
 * queues, then forwards its status string to HeartbeatCompleteController. The VIP sync reply
 * adjusts remaining counts by the change in VIP privileges before storing the new level. Replies
 * to the guide, function-state and level-tip saves are ignored.
 */
using UnityEngine;
using System;
using LitJson;

public partial class HttpRequestModel : MonoBehaviour {
	
	/// <summary>
	/// 回调委托
	/// </summary>
	public delegate void downFinishDelegate(WWW wwwObj,object customParam);

	#region Hreatbeat
	/// <summary>
	/// 心跳包通信 查询公会审核、邮件、点卷、矿穴状态和公告
	/// </summary>
	private void HeartbeatModel() {
		
		serverUrl = Globe.serverIP + "index.php/home/index/checkPost";
		form = new WWWForm();
		
		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);
		
		Connect(serverUrl,form,HeartbeatComplete);
	}
	
	private void HeartbeatComplete(WWW www,object _obj) {
		
		JsonData json = JsonMapper.ToObject(www.text);

		// Player state is read from the reply only when its first element equals the fixed status
		// token; the controller below is notified either way.
		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			MainPlayer.mainPlayer.isHaveUnionCheck = int.Parse(json["union_apply"].ToString());
			MainPlayer.mainPlayer.isHaveNewEmail = int.Parse(json["email"].ToString()); 
			MainPlayer.mainPlayer.isHaveNewOrder = int.Parse(json["coupon"].ToString()); 
			MainPlayer.mainPlayer.isHaveNewDiggingPlunder = int.Parse(json["diggings"].ToString()); 
			
			//飘字
			if(json["notice"] != null)
			{
				// Each notice's content is queued once in scrollStrList; IndexOf keeps out text
				// that is already queued.
				for(int i=0;i<json["notice"].Count;i++)
				{
					if(MainPlayer.mainPlayer.scrollStrList.IndexOf(json["notice"][i]["content"].ToString()) == -1)
					{
						MainPlayer.mainPlayer.scrollStrList.Add(json["notice"][i]["content"].ToString());
					}	

					try {
						// A num above 1 adds num-1 extra scrolls for that content: a new notice
						// with num 3 stores 2, and a repeat of it with num 3 raises the entry to
						// 4. A parse failure here skips only the repeat count, since the content
						// was already queued.
						if(int.Parse(json["notice"][i]["num"].ToString()) > 1 )
						{
							if(MainPlayer.mainPlayer.needScrollStrDict.ContainsKey(json["notice"][i]["content"].ToString()))
							{
								MainPlayer.mainPlayer.needScrollStrDict[json["notice"][i]["content"].ToString()] += int.Parse(json["notice"][i]["num"].ToString())-1;
							}	
							else
							{
								MainPlayer.mainPlayer.needScrollStrDict.Add(json["notice"][i]["content"].ToString(),int.Parse(json["notice"][i]["num"].ToString())-1);
							}	
						}
					} catch (Exception) {
						
						 
					}
				}
			}

		}

		
		// Sends the status string to HeartbeatCompleteController on this GameObject whether or not
		// it matched the token.
		gameObject.SendMessage("HeartbeatCompleteController",json[0].ToString());
	}
	#endregion
	
	#region VipLevelState
	/// <summary>
	/// 查询玩家等级是否改变
	/// </summary>
	private void SyncCouponModel() {

		serverUrl = Globe.serverIP + "index.php/home/index/getcoupon";
		form = new WWWForm();

		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);
	
		Connect(serverUrl,form,SyncCouponComplete);

	}

	private void SyncCouponComplete(WWW www,object _obj) {

		JsonData json = JsonMapper.ToObject(www.text);
		
		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			
			//变化增加的部分
			if(Globe.ArenaPanel != null)
			{
				// The count changes by the difference between the new and old VIP tiers' bonuses:
				// going from a bonus of 2 to 5 adds 3, and a downgrade subtracts. This is applied
				// only while the panel is open.
				MainPlayer.mainPlayer.arenaCurrentCount += (_BaseData.BaseData.dict_vipPrivilegeConfig[int.Parse(json["char"]["is_vip"].ToString())].add_arenaCount -
				                                                _BaseData.BaseData.dict_vipPrivilegeConfig[MainPlayer.mainPlayer.vip_level].add_arenaCount);
				
				Globe.ArenaPanel.SendMessage("FunctionRefresh");
			}

			if(Globe.DiggingsPanel != null)
			{
				MainPlayer.mainPlayer.attackOtherDiggingsCount += (_BaseData.BaseData.dict_vipPrivilegeConfig[int.Parse(json["char"]["is_vip"].ToString())].add_diggingsCount -
				                                                _BaseData.BaseData.dict_vipPrivilegeConfig[MainPlayer.mainPlayer.vip_level].add_diggingsCount);

				Globe.DiggingsPanel.SendMessage("FunctionRefresh");
			}
			if(Globe.RewardPanel != null)
			{
				MainPlayer.mainPlayer.rewardCurrentCount += (_BaseData.BaseData.dict_vipPrivilegeConfig[int.Parse(json["char"]["is_vip"].ToString())].add_rewardCount -
				                                                _BaseData.BaseData.dict_vipPrivilegeConfig[MainPlayer.mainPlayer.vip_level].add_rewardCount);
				Globe.RewardPanel.SendMessage("FunctionRefresh");
			}

			// This must come after the three adjustments above; if vip_level were updated first,
			// each difference would be zero.
			MainPlayer.mainPlayer.vip_level = int.Parse(json["char"]["is_vip"].ToString());

			// A failure in coupon syncing is only logged, so the main panel refresh and cost_rmb
			// update still run.
			try {
				PublicStaticFunction.SyncCharCoupon(json["char"]);
			} catch (Exception ex) {
				Debug.Log(ex.Message);
			}

			if(Globe.MainPanel != null)
			{
				Globe.MainPanel.SendMessage("ChangeVipLv");
			}
			
			MainPlayer.mainPlayer.cost_rmb = int.Parse(json["char"]["pit_rmb"].ToString());
		}
		
	}
	#endregion
	
	#region GuideModel
	/// <summary>
	/// 引导步骤保存
	/// </summary>
	private void GuideModel() {
		
		
		serverUrl = Globe.serverIP + "index.php/home/index/guide";
		form = new WWWForm();
		
		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		form.AddField("guide",MainPlayer.mainPlayer.guideStepCount);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);
		
		Connect(serverUrl,form,GuideComplete);
	}

	/// <summary>
	/// 功能界面状态保存
	/// </summary>
	private void FunctionStateChangeModel() {
		
		
		serverUrl = Globe.serverIP + "index.php/home/index/updatestats";
		form = new WWWForm();
		
		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		form.AddField("bag_stats",MainPlayer.mainPlayer.functionState.bagState);
		form.AddField("pet",MainPlayer.mainPlayer.functionState.petState);
		form.AddField("task1",MainPlayer.mainPlayer.functionState.taskState);
		form.AddField("task2",MainPlayer.mainPlayer.functionState.acticityState);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);

		// Reuses GuideComplete, so the reply to the state save is discarded.
		Connect(serverUrl,form,GuideComplete);
	}
	
	/// <summary>
	/// Does nothing; the guide and function-state saves are fire-and-forget.
	/// </summary>
	private void GuideComplete(WWW www,object _obj) {

	}
	#endregion
	
	#region LevelTipsModel
	/// <summary>
	/// 开放等级提示保存
	/// </summary>
	private void LevelTipsModel() {
		
		
		serverUrl = Globe.serverIP + "index.php/home/index/openLv";
		form = new WWWForm();
		
		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		form.AddField("open_lv",MainPlayer.mainPlayer.tipsLevel);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);
		
		Connect(serverUrl,form,LevelTipsComplete);
	}
	
	/// <summary>
	/// Empty, so the reply to the open-level save is not checked.
	/// </summary>
	private void LevelTipsComplete(WWW www,object _obj) {
		
	}
	#endregion
	
}
