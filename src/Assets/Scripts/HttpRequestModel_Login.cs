using UnityEngine;
using System;
using LitJson;

public partial class HttpRequestModel : MonoBehaviour {

	#region UserLogin
	/// <summary>
	/// 登录游戏服务器 获取角色数据和公告
	/// </summary>
	private void UserLoginModel() {

		serverUrl = Globe.serverIP + "index.php/home/index/login";
		form = new WWWForm();

		form.AddField("user_id",MainPlayer.mainPlayer.user_ID);
		// With no saved server number, "1" is sent.
		form.AddField("server_id",PlayerPrefs.GetString("servernum","1"));

		Connect(serverUrl,form,UserLoginComplete);
	}

	private void UserLoginComplete(WWW www,object _obj) {

		JsonData json = JsonMapper.ToObject(www.text);

		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			// Every later request sends this mark as sku_number.
			MainPlayer.mainPlayer.loginMark = json["sku_number"].ToString();
			MainPlayer.mainPlayer.noticeText = json["notice"].ToString();
			SetCharData(json["char"]);
		}

		gameObject.SendMessage("UserLoginCompleteController",json[0].ToString());
	}
	#endregion

	#region CreatChar
	/// <summary>
	/// 创建角色
	/// </summary>
	private void CreatCharModel() {

		serverUrl = Globe.serverIP + "index.php/home/index/creatchar";
		form = new WWWForm();

		form.AddField("user_id",MainPlayer.mainPlayer.user_ID);
		form.AddField("char_name",MainPlayer.mainPlayer.charNameTemp);
		form.AddField("job",MainPlayer.mainPlayer.charJobTemp);
		form.AddField("sex",MainPlayer.mainPlayer.charSexTemp);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);

		Connect(serverUrl,form,CreatCharComplete);
	}

	private void CreatCharComplete(WWW www,object _obj) {

		JsonData json = JsonMapper.ToObject(www.text);

		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			SetCharData(json["char"]);
		}

		gameObject.SendMessage("CreatCharCompleteController",json[0].ToString());
	}
	#endregion

	/// <summary>
	/// 角色数据 (char_id为0表示还没有角色)
	/// </summary>
	private void SetCharData(JsonData charJson) {
		MainPlayer.mainPlayer.charID = int.Parse(charJson["char_id"].ToString());
		// A char_id of 0 means no character exists yet. The method returns before any other field
		// is read, so the older values stay in MainPlayer.
		if(MainPlayer.mainPlayer.charID == 0) {
			return;
		}
		MainPlayer.mainPlayer.charName = charJson["char_name"].ToString();
		MainPlayer.mainPlayer.charJob = int.Parse(charJson["job"].ToString());
		MainPlayer.mainPlayer.charSex = int.Parse(charJson["sex"].ToString());
		MainPlayer.mainPlayer.charLevle = int.Parse(charJson["lv"].ToString());
		MainPlayer.mainPlayer.charExp = int.Parse(charJson["exp"].ToString());
		MainPlayer.mainPlayer.vip_level = int.Parse(charJson["is_vip"].ToString());
		MainPlayer.mainPlayer.cost_rmb = int.Parse(charJson["pit_rmb"].ToString());
		MainPlayer.mainPlayer.charCouponCount = int.Parse(charJson["coupon"].ToString());
		MainPlayer.mainPlayer.charGoldCoinCount = int.Parse(charJson["gold"].ToString());
		MainPlayer.mainPlayer.charPowerCount = int.Parse(charJson["power"].ToString());
		MainPlayer.mainPlayer.allTactical = int.Parse(charJson["tactical"].ToString());
		MainPlayer.mainPlayer.guideStepCount = int.Parse(charJson["guide"].ToString());
		MainPlayer.mainPlayer.tipsLevel = int.Parse(charJson["open_lv"].ToString());
		// first_pay is true only when it is exactly "1". The spar fields are stored as raw
		// strings.
		MainPlayer.mainPlayer.firstPayTask = charJson["first_pay"].ToString() == "1";
		MainPlayer.mainPlayer.sparIsAppear = charJson["spar_appear"].ToString();
		MainPlayer.mainPlayer.sparCanAppear = charJson["spar_can"].ToString();
		MainPlayer.mainPlayer.functionState.bagState = int.Parse(charJson["bag_stats"].ToString());
		MainPlayer.mainPlayer.functionState.petState = int.Parse(charJson["pet"].ToString());
		MainPlayer.mainPlayer.functionState.taskState = int.Parse(charJson["task1"].ToString());
		MainPlayer.mainPlayer.functionState.acticityState = int.Parse(charJson["task2"].ToString());
		// DateTime.Parse uses the current culture, so the server's time format must be parseable
		// there.
		MainPlayer.mainPlayer.functionLastRefreshTime = DateTime.Parse(charJson["refresh_time"].ToString());
		SetDailyData(charJson);
		MainPlayer.mainPlayer.unionId = int.Parse(charJson["union_id"].ToString());
		// The bag is replaced wholesale from the login items. A repeated item id would make Add
		// throw.
		MainPlayer.mainPlayer.allEquipID.Clear();
		for(int i = 0; i < charJson["items"].Count; i++) {
			MainPlayer.mainPlayer.allEquipID.Add(int.Parse(charJson["items"][i]["id"].ToString()),int.Parse(charJson["items"][i]["count"].ToString()));
		}
	}

	/// <summary>
	/// 每日刷新的数据
	/// </summary>
	private void SetDailyData(JsonData charJson) {
		// HaveSigned is true only for exactly "1". Every key read here must be present in the
		// object passed in, both at login and on function refresh.
		MainPlayer.mainPlayer.HaveSigned = charJson["signed"].ToString() == "1";
		MainPlayer.mainPlayer.SignCount = int.Parse(charJson["sign_count"].ToString());
		MainPlayer.mainPlayer.addGoldCount = int.Parse(charJson["add_gold"].ToString());
		MainPlayer.mainPlayer.addPowerCount = int.Parse(charJson["add_power"].ToString());
		MainPlayer.mainPlayer.boxFreeCount = int.Parse(charJson["box_free"].ToString());
		MainPlayer.mainPlayer.rewardCurrentCount = int.Parse(charJson["reward_count"].ToString());
		MainPlayer.mainPlayer.attackOtherDiggingsCount = int.Parse(charJson["diggings_count"].ToString());
	}
}
