/*
 * Requests task progress, daily sign-in, the mail list, festival activity and achievement
 * configuration with its reward claims, and activity guide counts. It applies the replies to
 * MainPlayer and BaseData. Each Model method puts the URL and a form with the character ID and
 * login mark into the shared serverUrl and form fields, then hands them to Connect with its
 * callback. Each callback changes state only when the first element of the reply equals the fixed
 * status string, and always sends that element to the matching Controller message. The festival
 * configuration must be loaded before a claim, because a claim removes the claimed ID from the
 * group lists that the load built.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
using _BaseData;

public partial class HttpRequestModel : MonoBehaviour {

	#region Task
	/// <summary>
	/// 任务进度和可领取的任务
	/// </summary>
	private void TaskOpenModel() {

		serverUrl = Globe.serverIP + "index.php/home/index/taskopen";
		form = new WWWForm();

		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);

		Connect(serverUrl,form,TaskOpenComplete);
	}

	private void TaskOpenComplete(WWW www,object _obj) {

		JsonData json = JsonMapper.ToObject(www.text);

		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			SetTaskData(json["tasks"]);
		}

		gameObject.SendMessage("TaskOpenCompleteController",json[0].ToString());
	}
	#endregion

	#region Sign
	/// <summary>
	/// 签到 (当天第一次打开时签到)
	/// </summary>
	private void SignOpenModel() {

		serverUrl = Globe.serverIP + "index.php/home/index/sign";
		form = new WWWForm();

		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);

		Connect(serverUrl,form,SignOpenComplete);
	}

	private void SignOpenComplete(WWW www,object _obj) {

		JsonData json = JsonMapper.ToObject(www.text);

		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			// HaveSigned is set on the client once the reply succeeds. DateTime.Parse reads
			// last_sign with the current culture and throws if the text is not a date.
			MainPlayer.mainPlayer.SignCount = int.Parse(json["sign_count"].ToString());
			MainPlayer.mainPlayer.HaveSigned = true;
			MainPlayer.mainPlayer.lastSignDateTime = DateTime.Parse(json["last_sign"].ToString());
			AddItems(json["items"],new Dictionary<int,int>());
		}

		gameObject.SendMessage("SignOpenCompleteController",json[0].ToString());
	}
	#endregion

	#region Email
	/// <summary>
	/// 邮件列表 (打开后都为已读)
	/// </summary>
	private void EmailOpenModel() {

		serverUrl = Globe.serverIP + "index.php/home/index/email";
		form = new WWWForm();

		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);

		Connect(serverUrl,form,EmailOpenComplete);
	}

	private void EmailOpenComplete(WWW www,object _obj) {

		JsonData json = JsonMapper.ToObject(www.text);

		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			// The mail dictionary is rebuilt from scratch; a duplicate id within one reply makes
			// Dictionary.Add throw.
			MainPlayer.mainPlayer.myAllEmail.Clear();
			for(int i = 0; i < json["mail"].Count; i++) {
				EmailConf mail = new EmailConf();
				mail.emailName = json["mail"][i]["title"].ToString();
				mail.emailSendName = json["mail"][i]["sender"].ToString();
				mail.emailSendTime = json["mail"][i]["time"].ToString();
				MainPlayer.mainPlayer.myAllEmail.Add(int.Parse(json["mail"][i]["id"].ToString()),mail);
			}
		}

		gameObject.SendMessage("EmailOpenCompleteController",json[0].ToString());
	}
	#endregion

	#region FestivalActivity
	/// <summary>
	/// 节日活动和成就 (配置由服务器下发，已领取的不再下发)
	/// </summary>
	private void GetFestivalActivityConfModel() {

		serverUrl = Globe.serverIP + "index.php/home/index/festival";
		form = new WWWForm();

		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);

		Connect(serverUrl,form,GetFestivalActivityConfComplete);
	}

	private void GetFestivalActivityConfComplete(WWW www,object _obj) {

		JsonData json = JsonMapper.ToObject(www.text);

		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			// The config dictionary and both group maps are rebuilt together, so every ID in a
			// group list has its entry in dict_FestivalActivityConfig.
			BaseData.dict_FestivalActivityConfig.Clear();
			MainPlayer.mainPlayer.festivalActivitys.Clear();
			MainPlayer.mainPlayer.achievementsctivitys.Clear();
			for(int i = 0; i < json["rows"].Count; i++) {
				JsonData row = json["rows"][i];
				FestivalActivityConf info = new FestivalActivityConf();
				info.activity_title = row["activity_title"].ToString();
				info.introduce = row["introduce"].ToString();
				info.condition_type = int.Parse(row["condition_type"].ToString());
				info.condition_count = int.Parse(row["condition_count"].ToString());
				for(int k = 0; k < row["items"].Count; k++) {
					// Reward items are keyed by item id, so two entries with the same id in one
					// row make Add throw.
					info.activityItemAndCount.Add(int.Parse(row["items"][k]["id"].ToString()),int.Parse(row["items"][k]["count"].ToString()));
				}
				int id = int.Parse(row["id"].ToString());
				BaseData.dict_FestivalActivityConfig.Add(id,info);
				// A kind of "0" files the row under festival activities, and any other kind under
				// achievements. Rows with the same group number collect in arrival order; for
				// example, rows 7 and 9 in group 2 give group 2 the list [7, 9].
				Dictionary<int,List<int>> groups = row["kind"].ToString() == "0" ? MainPlayer.mainPlayer.festivalActivitys : MainPlayer.mainPlayer.achievementsctivitys;
				int group = int.Parse(row["group"].ToString());
				if(!groups.ContainsKey(group)) {
					groups.Add(group,new List<int>());
				}
				groups[group].Add(id);
			}
			SetTaskData(json["tasks"]);
		}

		gameObject.SendMessage("GetFestivalActivityConfCompleteController",json[0].ToString());
	}

	/// <summary>
	/// 领取节日活动或成就奖励
	/// </summary>
	private void FestivalActivitySubmitModel() {

		serverUrl = Globe.serverIP + "index.php/home/index/festivalsubmit";
		form = new WWWForm();

		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		form.AddField("id",MainPlayer.mainPlayer.festivalActivitySubmit);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);

		Connect(serverUrl,form,FestivalActivitySubmitComplete);
	}

	private void FestivalActivitySubmitComplete(WWW www,object _obj) {

		JsonData json = JsonMapper.ToObject(www.text);

		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			AddItems(json["items"],new Dictionary<int,int>());
			SetMoneyData(json["char"]);
			// The claimed ID is removed from every group list in both maps. List.Remove drops only
			// the first match and does nothing if the ID is absent, and groups left empty stay in
			// the maps.
			foreach(List<int> rows in MainPlayer.mainPlayer.festivalActivitys.Values) {
				rows.Remove(MainPlayer.mainPlayer.festivalActivitySubmit);
			}
			foreach(List<int> rows in MainPlayer.mainPlayer.achievementsctivitys.Values) {
				rows.Remove(MainPlayer.mainPlayer.festivalActivitySubmit);
			}
		}

		gameObject.SendMessage("FestivalActivitySubmitCompleteController",json[0].ToString());
	}
	#endregion

	#region ActivityGuide
	/// <summary>
	/// 活动引导 各活动已完成次数
	/// </summary>
	private void GetActivityGuideNumModel() {

		serverUrl = Globe.serverIP + "index.php/home/index/activityguide";
		form = new WWWForm();

		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);

		Connect(serverUrl,form,GetActivityGuideNumComplete);
	}

	private void GetActivityGuideNumComplete(WWW www,object _obj) {

		JsonData json = JsonMapper.ToObject(www.text);

		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			// Every count is reset first, so a guide missing from the reply shows 0.
			foreach(ActivityGuideConf conf in BaseData.dict_ActivityGuideConfig.Values) {
				conf.count = 0;
			}
			for(int i = 0; i < json["counts"].Count; i++) {
				// An id that is not a key in dict_ActivityGuideConfig makes the indexer throw.
				BaseData.dict_ActivityGuideConfig[int.Parse(json["counts"][i]["id"].ToString())].count = int.Parse(json["counts"][i]["count"].ToString());
			}
		}

		gameObject.SendMessage("GetActivityGuideNumCompleteController",json[0].ToString());
	}
	#endregion
}
