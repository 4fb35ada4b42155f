/*
 * Sends the union requests of this partial HttpRequestModel and copies the union state the server
 * returns into MainPlayer. Every request method except GetBaseOwnerModel goes through
 * UnionConnect, which posts char_id, the given name/value pairs and sku_number to an action path
 * under Globe.serverIP. When the reply's first element equals a fixed marker string, the whole
 * reply goes to SetUnionData, which chains into SetUnionActivityData only for a player in a union.
 * The first element is then passed by SendMessage to a handler chosen from the message argument.
 * Each request overwrites the shared serverUrl and form fields before calling Connect.
 */
using UnityEngine;
using LitJson;
using _BaseData;

public partial class HttpRequestModel : MonoBehaviour {

	#region UnionList
	private void ShowAllUnionModel() {
		// The two nulls form one pair whose null name is skipped, so only char_id and sku_number
		// are posted. The null message routes the reply to ShowAllUnionCompleteController.
		UnionConnect("showunion",null,null,null);
	}

	/// <summary>
	/// This request bypasses UnionConnect, so its reply is not applied to the union data and no
	/// completion message is sent for it.
	/// </summary>
	private void GetBaseOwnerModel() {

		serverUrl = Globe.serverIP + "index.php/home/index/baseowner";
		form = new WWWForm();

		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);

		Connect(serverUrl,form,GetBaseOwnerComplete);
	}

	/// <summary>
	/// Parses the baseowner reply and changes nothing unless its first element equals the marker
	/// string.
	/// </summary>
	private void GetBaseOwnerComplete(WWW www,object _obj) {

		JsonData json = JsonMapper.ToObject(www.text);

		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			for(int i = 0; i < json["owners"].Count; i++) {
				// Each owner entry's uid selects a dict_UnionBaseWarConfig entry whose
				// ownUnionName is overwritten. No entries are added, and bases missing from the
				// reply keep their previous owner name.
				BaseData.dict_UnionBaseWarConfig[int.Parse(json["owners"][i]["uid"].ToString())].ownUnionName = json["owners"][i]["owner"].ToString();
			}
		}
	}

	private void ApplyUnionModel() {
		// joinUnionId is set from the clicked list item in JoinUnionView.JoinButtonClick and is
		// posted under the name union.
		UnionConnect("applyunion",null,"union",MainPlayer.mainPlayer.joinUnionId.ToString());
	}

	private void CreatUnionModel() {
		// Posts the values captured by JoinUnionView: the icon comes from IconClick and the two
		// texts from CreatButtonClick. If no icon was clicked, creatUnionIcon keeps whatever it
		// held before.
		UnionConnect("creatunion",null,"name",MainPlayer.mainPlayer.creatUnionName,"icon",MainPlayer.mainPlayer.creatUnionIcon,"notice",MainPlayer.mainPlayer.creatUnionNotice);
	}
	#endregion

	#region MyUnion
	private void ChangeUnionNoticeModel() {
		// A message without the Controller suffix reaches UnionCompleteController joined to the
		// reply code, here as the code, a comma and ChangeUnionNoticeSucceed.
		UnionConnect("unionnotice","ChangeUnionNoticeSucceed","notice",MainPlayer.mainPlayer.unionNewNotice);
	}

	private void OpenUnionDonateModel() {
		UnionConnect("uniondonateopen","OpenUnionDonateSucceed");
	}

	/// <summary>
	/// The button string is posted unchanged under the name button.
	/// </summary>
	private void DonateMaterialModel(string button) {
		UnionConnect("uniondonate","DonateMaterialSucceed","button",button);
	}

	private void EnterSkillOrPetModel() {
		UnionConnect("unionresearch","EnterSkillOrPetSucceed");
	}

	private void SkillPetDonateMaterialModel() {
		// Posts the id of currentRequestUnionSkillPetData. When the reply's skills include that
		// id, SetUnionData writes the new level back into the same object.
		UnionConnect("unionskill","SkillPetDonateMaterialSucceed","skill",MainPlayer.mainPlayer.currentRequestUnionSkillPetData.buildType_id.ToString());
	}

	private void GetUnionGoldCountModel() {
		UnionConnect("uniongoldcount","GetUnionGoldCountSucceed");
	}

	private void GetUnionGoldModel() {
		UnionConnect("uniongold","GetUnionGoldSucceed");
	}

	private void GetUnionRecordModel() {
		UnionConnect("unionrecord","GetUnionRecordSucceed");
	}

	private void ManagerJoinCheckModel() {
		// ManagerJoinUnionCheckOpen does not end in Controller, so it also reaches
		// UnionCompleteController rather than being called directly.
		UnionConnect("joincheck","ManagerJoinUnionCheckOpen");
	}

	private void AllowOrNotJoinUnionModel() {
		// Both values are turned into strings with ToString, so the server receives their text
		// form.
		UnionConnect("allowjoin","CheckJoinUnionSucceed","target",MainPlayer.mainPlayer.unionCheckCharId.ToString(),"allow",MainPlayer.mainPlayer.allowOrNotJoin.ToString());
	}

	private void DeleteUnionMemberManagerModel() {
		UnionConnect("deletemember","DeleteUnionMemberSucceed","target",MainPlayer.mainPlayer.unionManagerCharID.ToString());
	}

	private void UnionChangeLimitModel() {
		UnionConnect("changelimit","UnionChangeLimitSucceed","target",MainPlayer.mainPlayer.unionManagerCharID.ToString(),"limit",MainPlayer.mainPlayer.changeLimitLevel.ToString());
	}

	private void QuitUnionModel() {
		UnionConnect("quitunion","QuitUnionSucceed");
	}

	private void DissolveUnionModel() {
		// A null message routes this reply, like the union list, to
		// ShowAllUnionCompleteController.
		UnionConnect("dissolveunion",null);
	}
	#endregion

	#region UnionActivity
	private void RequestAllUnionModel() {
		UnionConnect("requestallunion","RequestAllUnionSucceed");
	}

	private void SettingAgainstUnionModel(string unionId) {
		UnionConnect("settingagainst","SettingAgainstUnionSucceed","union",unionId);
	}

	private void SaveExpeditionMonsterModel(string kind) {
		// Only the exact kind baseWar selects baseWarSelectBase. Any other kind, such as
		// expedition, posts expeditionNeedSaveMonsterId.
		int id = kind == "baseWar" ? MainPlayer.mainPlayer.baseWarSelectBase : MainPlayer.mainPlayer.expeditionNeedSaveMonsterId;
		// The message ends in Controller, so SendMessage calls
		// SaveExpeditionMonsterCompleteController itself with the reply code.
		UnionConnect("saveactivitymonster","SaveExpeditionMonsterCompleteController","kind",kind,"id",id.ToString());
	}

	private void UnionActivityStartModel() {
		// The hour comes from the device's local clock as 0 to 23, so the posted value follows the
		// player's time zone.
		UnionConnect("activitystart","UnionActivityStartCompleteController","hour",System.DateTime.Now.Hour.ToString());
	}

	private void ExpeditionGetCharModel() {
		UnionConnect("expeditionchars","ExpeditionGetCharCompleteController");
	}

	private void BaseWarGetCharModel() {
		UnionConnect("basewarchars","BaseWarGetCharCompleteController");
	}

	private void UnionBattleGetCharModel() {
		UnionConnect("unionbattlechars","UnionBattleGetCharCompleteController");
	}

	private void JoinExpeditionModel() {
		UnionConnect("joinactivity","JoinExpeditionCompleteController");
	}

	private void ChanelExpeditionModel() {
		UnionConnect("chanelactivity","ChanelExpeditionCompleteController");
	}

	private void OpenUnionBuildingModel() {
		// The reply's building object, when present, updates buildLv and the defender figures of
		// this same currentRequestUnionBuildingData in SetUnionActivityData.
		UnionConnect("openbuilding","OpenUnionBuildingCompleteController","type",MainPlayer.mainPlayer.currentRequestUnionBuildingData.buildType_id.ToString());
	}

	private void DefenderBuildingModel() {
		UnionConnect("defendbuilding","DefenderBuildingCompleteController","type",MainPlayer.mainPlayer.currentRequestUnionBuildingData.buildType_id.ToString());
	}
	#endregion

	/// <summary>
	/// 公会请求 (参数名、参数值成对)；完成后更新公会数据，message为空时交给ShowAllUnionCompleteController，为…Controller时交给它，否则通知我的公会界面的message
	/// </summary>
	private void UnionConnect(string action,string message,params string[] fields) {

		// Each call rebuilds the shared serverUrl and form, so the form passed to Connect holds
		// only this request's fields.
		serverUrl = Globe.serverIP + "index.php/home/index/" + action;
		form = new WWWForm();

		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		// Fields are read as name/value pairs. A trailing unpaired name is dropped by the i + 1
		// bound, and a pair with a null name is skipped. Example: {kind, baseWar, id, 3} adds
		// kind=baseWar at i = 0 and id=3 at i = 2.
		for(int i = 0; fields != null && i + 1 < fields.Length; i += 2) {
			if(fields[i] != null) {
				form.AddField(fields[i],fields[i + 1]);
			}
		}
		// sku_number is always added after the request's own fields.
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);

		// The callback closes over message, so each request keeps its own routing even when
		// replies arrive later.
		Connect(serverUrl,form,delegate(WWW www,object _obj) {
			JsonData json = JsonMapper.ToObject(www.text);
			// Union data is applied only for the marker reply, but the routing below runs for
			// every reply. Handlers therefore also receive other codes and must check them.
			if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
				SetUnionData(json);
			}
			if(message == null) {
				// SendMessage targets this GameObject; with Unity's default options, a missing
				// receiver method logs an error.
				gameObject.SendMessage("ShowAllUnionCompleteController",json[0].ToString());
			}
			else if(message.EndsWith("Controller")) {
				gameObject.SendMessage(message,json[0].ToString());
			}
			else {
				// Example: a quit reply arrives as one string made of the code, a comma and
				// QuitUnionSucceed.
				gameObject.SendMessage("UnionCompleteController",json[0].ToString() + "," + message);
			}
		});
	}

	/// <summary>
	/// 公会数据 没有公会时为公会列表和申请状态，否则为我的公会、职位、成员(按捐赠排序)、申请者、研究和工资
	/// </summary>
	private void SetUnionData(JsonData json) {
		// Money data from the char object is applied before the union_id branch, so it is updated
		// both with and without a union.
		SetMoneyData(json["char"]);
		MainPlayer.mainPlayer.unionId = int.Parse(json["union_id"].ToString());
		// A union_id of 0 takes the no-union path. Job and member list are reset, myUnionData is
		// replaced by a fresh UnionConf, and the union list is rebuilt. The method then returns
		// without calling SetUnionActivityData, so the activity fields keep their previous values.
		if(MainPlayer.mainPlayer.unionId == 0) {
			MainPlayer.mainPlayer.unionJob = 0;
			MainPlayer.mainPlayer.myUnionData = new UnionConf();
			MainPlayer.mainPlayer.myUnionMemberList.Clear();
			MainPlayer.mainPlayer.allUnion.Clear();
			for(int i = 0; i < json["unions"].Count; i++) {
				JsonData u = json["unions"][i];
				UnionConf info = new UnionConf();
				info.union_Id = int.Parse(u["id"].ToString());
				info.union_Name = u["name"].ToString();
				info.union_Icon = u["icon"].ToString();
				info.union_Lv = int.Parse(u["lv"].ToString());
				info.union_Notice = u["notice"].ToString();
				info.union_CurreutMember = int.Parse(u["members"].ToString());
				info.uniom_MaxMember = int.Parse(u["max"].ToString());
				// allUnion is keyed by union id, and JoinUnionView creates one list item per
				// value.
				MainPlayer.mainPlayer.allUnion.Add(info.union_Id,info);
			}
			MainPlayer.mainPlayer.applyUnionStat = int.Parse(json["apply"].ToString());
			return;
		}
		JsonData union = json["union"];
		UnionConf data = MainPlayer.mainPlayer.myUnionData;
		data.union_Id = MainPlayer.mainPlayer.unionId;
		data.union_Name = union["name"].ToString();
		data.union_Icon = union["icon"].ToString();
		data.union_Lv = int.Parse(union["lv"].ToString());
		data.union_Build = int.Parse(union["build"].ToString());
		data.union_Notice = union["notice"].ToString();
		data.uniom_MaxMember = int.Parse(union["max"].ToString());
		// The member count is the length of the members array, whereas the union list path reads a
		// members number sent by the server.
		data.union_CurreutMember = json["members"].Count;
		data.unionBaseWarBaseId = int.Parse(union["base_id"].ToString());
		data.unionBattleUnionName = union["battle_union"].ToString();
		data.unionExpeditionMonsterId = int.Parse(union["monster_id"].ToString());
		MainPlayer.mainPlayer.unionJob = int.Parse(json["job"].ToString());
		MainPlayer.mainPlayer.myUnionBuild = int.Parse(json["my_build"].ToString());
		MainPlayer.mainPlayer.charUnionDonate = int.Parse(json["donate"].ToString());
		MainPlayer.mainPlayer.myUnionMemberList.Clear();
		// The tactical total is reset before summing so repeated replies do not accumulate;
		// members with 120 and 80 give 200.
		MainPlayer.mainPlayer.unionAllTactical = 0;
		for(int i = 0; i < json["members"].Count; i++) {
			CharBaseData member = UnionChar(json["members"][i]);
			// Members are keyed by charId, the same key used for applicants in needCheckCharData.
			MainPlayer.mainPlayer.myUnionMemberList.Add(member.charId,member);
			MainPlayer.mainPlayer.unionAllTactical += member.tactical;
		}
		MainPlayer.mainPlayer.needCheckCharData.Clear();
		for(int i = 0; i < json["applicants"].Count; i++) {
			CharBaseData applicant = UnionChar(json["applicants"][i]);
			MainPlayer.mainPlayer.needCheckCharData.Add(applicant.charId,applicant);
		}
		// The flag is 1 while at least one applicant is waiting and 0 otherwise.
		MainPlayer.mainPlayer.isHaveUnionCheck = json["applicants"].Count > 0 ? 1 : 0;
		MainPlayer.mainPlayer.unionSkillAndLv.Clear();
		for(int i = 0; i < json["skills"].Count; i++) {
			MainPlayer.mainPlayer.unionSkillAndLv.Add(int.Parse(json["skills"][i]["id"].ToString()),int.Parse(json["skills"][i]["lv"].ToString()));
		}
		// The level of the currently requested skill or pet is refreshed only when its id is among
		// the returned skills; otherwise buildLv keeps its previous value.
		if(MainPlayer.mainPlayer.unionSkillAndLv.ContainsKey(MainPlayer.mainPlayer.currentRequestUnionSkillPetData.buildType_id)) {
			MainPlayer.mainPlayer.currentRequestUnionSkillPetData.buildLv = MainPlayer.mainPlayer.unionSkillAndLv[MainPlayer.mainPlayer.currentRequestUnionSkillPetData.buildType_id];
		}
		JsonData salary = json["salary"];
		MainPlayer.mainPlayer.salaryBuildOutPutGold = int.Parse(salary["build"].ToString());
		MainPlayer.mainPlayer.salaryAttackOutPutGold = int.Parse(salary["attack"].ToString());
		MainPlayer.mainPlayer.salaryLoseGold = int.Parse(salary["lose"].ToString());
		MainPlayer.mainPlayer.salaryPointOutPutGold = int.Parse(salary["point"].ToString());
		MainPlayer.mainPlayer.salaryMyGetGoldGold = int.Parse(salary["mine"].ToString());
		MainPlayer.mainPlayer.salaryUnionGoldGold = int.Parse(salary["union_gold"].ToString());
		// Activity data is read only on the in-union path.
		SetUnionActivityData(json);
	}

	/// <summary>
	/// 公会活动数据 进行中的活动和参战成员、其他公会、结束活动的战报和公会战结果、公会战记录、请求的建筑
	/// </summary>
	private void SetUnionActivityData(JsonData json) {
		// A battle_union of "0" means no enemy union and is stored as an empty name. This reads
		// myUnionData, which SetUnionData has just filled.
		MainPlayer.mainPlayer.againstUnionName = MainPlayer.mainPlayer.myUnionData.unionBattleUnionName == "0" ? string.Empty : MainPlayer.mainPlayer.myUnionData.unionBattleUnionName;
		// Only the text "1" counts as running. When the activity is not running,
		// unionActivityCurrentId keeps the last id.
		if(json["activity"]["running"].ToString() == "1") {
			MainPlayer.mainPlayer.isUnionActivityStart = true;
			MainPlayer.mainPlayer.unionActivityCurrentId = int.Parse(json["activity"]["id"].ToString());
		}
		else {
			MainPlayer.mainPlayer.isUnionActivityStart = false;
		}
		MainPlayer.mainPlayer.joinActivityUnionCharId.Clear();
		for(int i = 0; i < json["activity"]["joined"].Count; i++) {
			MainPlayer.mainPlayer.joinActivityUnionCharId.Add(int.Parse(json["activity"]["joined"][i].ToString()));
		}
		// Both collections are rebuilt from others on each reply.
		MainPlayer.mainPlayer.allUnionDict.Clear();
		MainPlayer.mainPlayer.joinActivityUnionData.Clear();
		for(int i = 0; i < json["others"].Count; i++) {
			UnionConf other = new UnionConf();
			other.union_Id = int.Parse(json["others"][i]["id"].ToString());
			other.union_Name = json["others"][i]["name"].ToString();
			other.union_Icon = json["others"][i]["icon"].ToString();
			other.union_Lv = int.Parse(json["others"][i]["lv"].ToString());
			other.unionBaseWarBaseId = int.Parse(json["others"][i]["base_id"].ToString());
			MainPlayer.mainPlayer.allUnionDict.Add(other.union_Id,other);
			// Another union is listed as joining only when it shares our non-zero base id. With
			// our base at 3, others at 3 are added and others at 0 are not.
			if(other.unionBaseWarBaseId != 0 && other.unionBaseWarBaseId == MainPlayer.mainPlayer.myUnionData.unionBaseWarBaseId) {
				MainPlayer.mainPlayer.joinActivityUnionData.Add(other);
			}
		}
		// The report dictionary is cleared on every reply and afterwards holds at most one report,
		// keyed by its activity id.
		BaseData.dict_UnionActivityReport.Clear();
		JsonData report = json["report"];
		if(report != null) {
			UnionActivityReport data = new UnionActivityReport();
			data.activityId = int.Parse(report["activity_id"].ToString());
			data.isWin = int.Parse(report["is_win"].ToString());
			data.unionTactical = int.Parse(report["tactical"].ToString());
			data.monsterId = int.Parse(report["monster_id"].ToString());
			data.lastBlood = int.Parse(report["last_blood"].ToString());
			data.union_Id = int.Parse(report["union_id"].ToString());
			data.pointId = int.Parse(report["point_id"].ToString());
			for(int i = 0; i < report["chars"].Count; i++) {
				CharBaseData joined = new CharBaseData();
				joined.charName = report["chars"][i]["name"].ToString();
				joined.charJob = int.Parse(report["chars"][i]["job"].ToString());
				joined.charSex = int.Parse(report["chars"][i]["sex"].ToString());
				data.unionCharList.Add(joined);
			}
			// first and blood are read with the same index, so blood needs at least as many
			// entries as first.
			for(int i = 0; i < report["first"].Count; i++) {
				data.firstAttack.Add(report["first"][i].ToString());
				data.loseBlood.Add(report["blood"][i].ToString());
			}
			BaseData.dict_UnionActivityReport.Add(data.activityId,data);
		}
		// The point list is cleared on every reply, but unionBattleResultId, the union name and
		// the count keep their last values when no battle_result is sent.
		MainPlayer.mainPlayer.unionBattleResultList.Clear();
		JsonData result = json["battle_result"];
		if(result != null) {
			MainPlayer.mainPlayer.unionBattleResultId = int.Parse(result["id"].ToString());
			MainPlayer.mainPlayer.unionBattleResultUnionName = result["union_name"].ToString();
			MainPlayer.mainPlayer.unionBattleResultCount = int.Parse(result["count"].ToString());
			for(int i = 0; i < result["points"].Count; i++) {
				MainPlayer.mainPlayer.unionBattleResultList.Add(result["points"][i].ToString());
			}
		}
		JsonData records = json["records"];
		// records is read without a null check, so every in-union reply must carry it.
		MainPlayer.mainPlayer.unionBattleAttackWinCount = int.Parse(records["attack_win"].ToString());
		MainPlayer.mainPlayer.unionBattleAttackFailCount = int.Parse(records["attack_fail"].ToString());
		MainPlayer.mainPlayer.unionBattleAttackGetGold = int.Parse(records["attack_gold"].ToString());
		MainPlayer.mainPlayer.unionBattleDefenderWinCount = int.Parse(records["defend_win"].ToString());
		MainPlayer.mainPlayer.unionBattleDefenderFailCount = int.Parse(records["defend_fail"].ToString());
		MainPlayer.mainPlayer.unionBattleDefenderLoseGold = int.Parse(records["defend_lose"].ToString());
		MainPlayer.mainPlayer.unionBattleAttackRecord.Clear();
		MainPlayer.mainPlayer.unionBattleDefenderRecord.Clear();
		// Each record goes to the attack list when its attack value is "1" and to the defender
		// list otherwise.
		for(int i = 0; i < records["list"].Count; i++) {
			UnionBattleRecordConf record = new UnionBattleRecordConf();
			record.id = int.Parse(records["list"][i]["id"].ToString());
			record.unionName = records["list"][i]["union"].ToString();
			record.result = int.Parse(records["list"][i]["result"].ToString());
			record.gold = int.Parse(records["list"][i]["gold"].ToString());
			(records["list"][i]["attack"].ToString() == "1" ? MainPlayer.mainPlayer.unionBattleAttackRecord : MainPlayer.mainPlayer.unionBattleDefenderRecord).Add(record);
		}
		JsonData building = json["building"];
		// building is optional. When present, it updates the requested building's level, its
		// defender tactical total and isCurrentDefender.
		if(building != null) {
			MainPlayer.mainPlayer.currentRequestUnionBuildingData.buildLv = int.Parse(building["lv"].ToString());
			MainPlayer.mainPlayer.currentRequestUnionBuildingData.unionBuildingDefenderTactical = int.Parse(building["tactical"].ToString());
			MainPlayer.mainPlayer.isCurrentDefender = int.Parse(building["defender"].ToString());
		}
	}

	/// <summary>
	/// Shared by members and applicants. All ten fields must be present, and the numeric ones must
	/// parse as integers or int.Parse throws.
	/// </summary>
	private CharBaseData UnionChar(JsonData c) {
		CharBaseData info = new CharBaseData();
		info.charId = int.Parse(c["id"].ToString());
		info.charName = c["name"].ToString();
		info.charJob = int.Parse(c["job"].ToString());
		info.charSex = int.Parse(c["sex"].ToString());
		info.charLevel = int.Parse(c["lv"].ToString());
		info.vip_level = int.Parse(c["vip"].ToString());
		info.tactical = int.Parse(c["tactical"].ToString());
		info.union_limit = int.Parse(c["limit"].ToString());
		info.union_donate = int.Parse(c["donate"].ToString());
		info.allUnionDonate = int.Parse(c["all_donate"].ToString());
		return info;
	}
}
