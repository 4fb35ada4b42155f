using UnityEngine;
using LitJson;
using _BaseData;

public partial class HttpRequestModel : MonoBehaviour {

	#region Diggings
	/// <summary>
	/// 矿穴 (我的矿、收益、掠夺次数、掠夺对象)
	/// </summary>
	private void DiggingsOpenModel() {
		DiggingsConnect("diggingsopen",DiggingsOpenComplete);
	}

	/// <summary>
	/// Passing the controller name lets DiggingsComplete send the notification itself, so this
	/// handler adds nothing of its own.
	/// </summary>
	private void DiggingsOpenComplete(WWW www,object _obj) {
		DiggingsComplete(www,"DiggingsOpenCompleteController");
	}

	private void StartMineDiggingsModel() {

		serverUrl = Globe.serverIP + "index.php/home/index/startmine";
		form = new WWWForm();

		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		form.AddField("type",MainPlayer.mainPlayer.diggings_type);
		form.AddField("size",MainPlayer.mainPlayer.diggings_size);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);

		Connect(serverUrl,form,StartMineDiggingsComplete);
	}

	private void StartMineDiggingsComplete(WWW www,object _obj) {
		// Reset first so the id stays 0 on any non-matching reply; on a match it copies
		// myMineDiggingsId, which DiggingsComplete has just refreshed from mine_id, so this must
		// run after that call.
		MainPlayer.mainPlayer.requestDiggingsId = 0;
		// A null controller stops DiggingsComplete from notifying, because this handler sends its
		// own message after the extra step.
		JsonData json = DiggingsComplete(www,null);
		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			MainPlayer.mainPlayer.requestDiggingsId = MainPlayer.mainPlayer.myMineDiggingsId;
		}
		gameObject.SendMessage("StartMineDiggingsCompleteController",json[0].ToString());
	}

	private void GetGoldInfoModel() {
		DiggingsConnect("goldinfo",GetGoldInfoComplete);
	}

	private void GetGoldInfoComplete(WWW www,object _obj) {
		JsonData json = DiggingsComplete(www,null);
		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			// boxes is read only on a matching reply; the other fields come from DiggingsComplete
			// above.
			MainPlayer.mainPlayer.diggingsBoxCount = int.Parse(json["boxes"].ToString());
		}
		gameObject.SendMessage("GetGoldInfoCompleteController",json[0].ToString());
	}

	private void GetGoldModel() {

		serverUrl = Globe.serverIP + "index.php/home/index/getgold";
		form = new WWWForm();

		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		form.AddField("mark",MainPlayer.mainPlayer.diggingsGetMark);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);

		Connect(serverUrl,form,GetGoldComplete);
	}

	private void GetGoldComplete(WWW www,object _obj) {
		JsonData json = DiggingsComplete(www,null);
		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			// The reply's char and items sub-objects go to the shared money and item setters.
			SetMoneyData(json["char"]);
			SetItems(json["items"]);
		}
		gameObject.SendMessage("GetGoldCompleteController",json[0].ToString());
	}
	#endregion

	#region Plunder
	/// <summary>
	/// 寻找掠夺对象 (花费金币)
	/// </summary>
	private void StartPlunderScerchModel() {

		serverUrl = Globe.serverIP + "index.php/home/index/search";
		form = new WWWForm();

		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		// The search filter comes from the saved "search" preference and falls back to "all" when
		// none is stored.
		form.AddField("search",PlayerPrefs.GetString("search","all"));
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);

		Connect(serverUrl,form,ScerchComplete);
	}

	/// <summary>
	/// 回击指定的角色
	/// </summary>
	private void AttackBackModel() {

		serverUrl = Globe.serverIP + "index.php/home/index/attackback";
		form = new WWWForm();

		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		form.AddField("target",MainPlayer.mainPlayer.attackBackCharId);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);

		// The attack-back reply has the same shape as a search reply, so it reuses ScerchComplete.
		Connect(serverUrl,form,ScerchComplete);
	}

	private void ScerchComplete(WWW www,object _obj) {
		JsonData json = DiggingsComplete(www,null);
		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			MainPlayer.mainPlayer.plunderData.againstChar = int.Parse(json["against"].ToString());
			MainPlayer.mainPlayer.plunderData.againstUnion = int.Parse(json["against_union"].ToString());
			MainPlayer.mainPlayer.plunderData.defenders.Clear();
			// defenders is a count turned into exactly three flags: 2 gives [1,1,0], 0 gives
			// [0,0,0], and 5 still gives [1,1,1].
			for(int i = 0; i < 3; i++) {
				MainPlayer.mainPlayer.plunderData.defenders.Add(i < int.Parse(json["defenders"].ToString()) ? 1 : 0);
			}
			SetMoneyData(json["char"]);
		}
		gameObject.SendMessage("ScerchCompleteController",json[0].ToString());
	}

	/// <summary>
	/// 掠夺对象的角色和出战宠物
	/// </summary>
	private void GetPlunderCharDataModel() {
		DiggingsConnect("plunderchar",GetPlunderCharDataComplete);
	}

	private void GetPlunderCharDataComplete(WWW www,object _obj) {

		// Parsed directly rather than through DiggingsComplete, so the mine status fields are left
		// unchanged here.
		JsonData json = JsonMapper.ToObject(www.text);

		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			CharBaseData target = new CharBaseData();
			target.charName = json["char"]["name"].ToString();
			target.charJob = int.Parse(json["char"]["job"].ToString());
			target.charSex = int.Parse(json["char"]["sex"].ToString());
			target.charLevel = int.Parse(json["char"]["lv"].ToString());
			target.vip_level = int.Parse(json["char"]["vip"].ToString());
			target.tactical = int.Parse(json["char"]["tactical"].ToString());
			target.justice_value = int.Parse(json["char"]["justice"].ToString());
			// unionname is set only when the union entry is not null; otherwise it keeps the
			// CharBaseData default.
			if(json["char"]["union"] != null) {
				target.unionname = json["char"]["union"].ToString();
			}
			MainPlayer.mainPlayer.plunderCharBase = target;
			// Cleared before refilling so pets from an earlier target do not stay; on a
			// non-matching reply the old list is kept.
			MainPlayer.mainPlayer.plunderPetData.Clear();
			for(int i = 0; i < json["pets"].Count; i++) {
				PetCard pet = PetFromJson(json["pets"][i]);
				int pos = int.Parse(json["pets"][i]["pos"].ToString());
				// Server positions become stand slots: 0 to 2 become 9 to 11, and 3 or more gain
				// 3, so 3 becomes 6 and 5 becomes 8.
				pet.standPos = pos >= 3 ? pos + 3 : pos + 9;
				MainPlayer.mainPlayer.plunderPetData.Add(pet);
			}
		}

		gameObject.SendMessage("GetPlunderCharDataCompleteController",json[0].ToString());
	}

	/// <summary>
	/// 掠夺和防守记录
	/// </summary>
	private void DefenderRecordOpenModel() {
		DiggingsConnect("defendlog",DefenderRecordOpenComplete);
	}

	private void DefenderRecordOpenComplete(WWW www,object _obj) {

		JsonData json = JsonMapper.ToObject(www.text);

		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			// today is a positional array of six numbers: plunder wins, plunder losses and gold
			// gained, then defence wins, defence losses and gold lost.
			MainPlayer.mainPlayer.todayPlunderWinCount = int.Parse(json["today"][0].ToString());
			MainPlayer.mainPlayer.todayPlunderFailCount = int.Parse(json["today"][1].ToString());
			MainPlayer.mainPlayer.todayPlunderGetGold = int.Parse(json["today"][2].ToString());
			MainPlayer.mainPlayer.todayDefenderWinCount = int.Parse(json["today"][3].ToString());
			MainPlayer.mainPlayer.todayDefenderFailCount = int.Parse(json["today"][4].ToString());
			MainPlayer.mainPlayer.todayDefenderLossGold = int.Parse(json["today"][5].ToString());
			MainPlayer.mainPlayer.defenderLogInfoList.Clear();
			for(int i = 0; i < json["logs"].Count; i++) {
				JsonData log = json["logs"][i];
				DefendLogInfo info = new DefendLogInfo();
				info.record_id = int.Parse(log["record_id"].ToString());
				info.attack_char = int.Parse(log["attack_char"].ToString());
				info.attack_name = log["attack_name"].ToString();
				info.defend_char = int.Parse(log["defend_char"].ToString());
				info.defend_name = log["defend_name"].ToString();
				info.attack_result = int.Parse(log["attack_result"].ToString());
				// The log's gold key is stored as attack_getGold.
				info.attack_getGold = int.Parse(log["gold"].ToString());
				MainPlayer.mainPlayer.defenderLogInfoList.Add(info);
			}
		}

		gameObject.SendMessage("DefenderRecordOpenCompleteController",json[0].ToString());
	}
	#endregion

	/// <summary>
	/// Builds a request carrying only char_id and sku_number; action is appended to the base path
	/// as the endpoint name.
	/// </summary>
	private void DiggingsConnect(string action,downFinishDelegate complete) {

		serverUrl = Globe.serverIP + "index.php/home/index/" + action;
		form = new WWWForm();

		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);

		Connect(serverUrl,form,complete);
	}

	/// <summary>
	/// 我的矿和掠夺对象 (controller不为空时通知它)
	/// </summary>
	private JsonData DiggingsComplete(WWW www,string controller) {

		// The same status fields are expected in every reply that goes through here, so a reply
		// missing one throws before any notification is sent.
		JsonData json = JsonMapper.ToObject(www.text);

		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			MainPlayer.mainPlayer.myMineDiggingsId = int.Parse(json["mine_id"].ToString());
			MainPlayer.mainPlayer.diggingsCanGetGold = int.Parse(json["can_get"].ToString());
			MainPlayer.mainPlayer.diggingsLoseGold = int.Parse(json["lose"].ToString());
			MainPlayer.mainPlayer.diggingsSurplusTime = int.Parse(json["surplus"].ToString());
			MainPlayer.mainPlayer.attackOtherDiggingsCount = int.Parse(json["count"].ToString());
			// target and target_gold describe the current plunder candidate, stored in
			// plunderData.
			MainPlayer.mainPlayer.plunderData.char_id = int.Parse(json["target"].ToString());
			MainPlayer.mainPlayer.plunderData.canGetGold = int.Parse(json["target_gold"].ToString());
			// Only the exact text "1" counts as a new record; any other value sets false.
			MainPlayer.mainPlayer.isHaveNewPlunderRecord = json["new_record"].ToString() == "1";
		}

		// Skipped when callers pass null, so they can update more state before sending their own
		// message.
		if(controller != null) {
			gameObject.SendMessage(controller,json[0].ToString());
		}
		return json;
	}
}
