/*
 * Sends the draw-box, gold or stamina purchase, task reward, union name and redeem-code requests,
 * and writes their replies into MainPlayer. Every request takes the same path. A Model method
 * fills the shared serverUrl and form fields with the character ID, any request-specific values
 * read from MainPlayer, and the login mark. It then calls Connect with its Complete callback. The
 * callback parses the reply and changes player data only when the first element equals the fixed
 * status string. It always forwards that element to a Controller message of the same name. Because
 * of this, inputs such as boxOpenOnceOrNo, addType or completeTaskId must be set on MainPlayer
 * before the Model method runs.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using _BaseData;

public partial class HttpRequestModel : MonoBehaviour {

	#region Box
	/// <summary>
	/// 抽卡台 (免费次数和免费冷却)
	/// </summary>
	private void BoxOpenModel() {

		serverUrl = Globe.serverIP + "index.php/home/index/boxopen";
		form = new WWWForm();

		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);

		Connect(serverUrl,form,BoxOpenComplete);
	}

	private void BoxOpenComplete(WWW www,object _obj) {

		JsonData json = JsonMapper.ToObject(www.text);

		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			SetBoxFree(json);
		}

		gameObject.SendMessage("BoxOpenCompleteController",json[0].ToString());
	}

	/// <summary>
	/// 抽卡 单抽或十连抽
	/// </summary>
	private void DoOpenBoxModel() {

		serverUrl = Globe.serverIP + "index.php/home/index/boxdraw";
		form = new WWWForm();

		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		// count is 1 when boxOpenOnceOrNo is Once and 10 for any other value.
		form.AddField("count",MainPlayer.mainPlayer.boxOpenOnceOrNo == BoxIsOnce.Once ? 1 : 10);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);

		Connect(serverUrl,form,DoOpenBoxComplete);
	}

	private void DoOpenBoxComplete(WWW www,object _obj) {

		JsonData json = JsonMapper.ToObject(www.text);

		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			// The four result lists are cleared together. After the loop, boxItemId, boxItemCount
			// and boxItemType hold one entry per drawn element at the same index, while
			// boxPetTypeList holds only the ids of entries that are not items.
			MainPlayer.mainPlayer.boxItemId.Clear();
			MainPlayer.mainPlayer.boxItemCount.Clear();
			MainPlayer.mainPlayer.boxItemType.Clear();
			MainPlayer.mainPlayer.boxPetTypeList.Clear();
			for(int i = 0; i < json["drawn"].Count; i++) {
				int id = int.Parse(json["drawn"][i]["id"].ToString());
				int count = int.Parse(json["drawn"][i]["count"].ToString());
				int type = int.Parse(json["drawn"][i]["type"].ToString());
				MainPlayer.mainPlayer.boxItemId.Add(id);
				MainPlayer.mainPlayer.boxItemCount.Add(count);
				MainPlayer.mainPlayer.boxItemType.Add(type);
				if(type == BagItemType.道具) {
					// Drawn items are added to the bag count. For example, if id 5 is already held
					// 3 times and count is 2, it becomes 5; an id not yet held starts from 0 and
					// becomes 2.
					MainPlayer.mainPlayer.allEquipID[id] = (MainPlayer.mainPlayer.allEquipID.ContainsKey(id) ? MainPlayer.mainPlayer.allEquipID[id] : 0) + count;
				}
				else {
					MainPlayer.mainPlayer.boxPetTypeList.Add(id);
				}
			}
			// After the drawn list is recorded, pets, task progress, free-draw data and currency
			// are all refreshed from the same reply.
			for(int i = 0; i < json["pets"].Count; i++) {
				SetPetCard(json["pets"][i]);
			}
			SetTaskData(json["tasks"]);
			SetBoxFree(json);
			SetMoneyData(json["char"]);
		}

		gameObject.SendMessage("DoOpenBoxCompleteController",json[0].ToString());
	}

	private void SetBoxFree(JsonData json) {
		// Used by both the box-open reply and the draw reply, so both replies must carry box_free
		// and box_free_time.
		MainPlayer.mainPlayer.boxFreeCount = int.Parse(json["box_free"].ToString());
		MainPlayer.mainPlayer.boxFreeTimeLimit = int.Parse(json["box_free_time"].ToString());
	}
	#endregion

	#region AddGoldOrPower
	/// <summary>
	/// 购买金币或体力 (addType, requestAddCount)
	/// </summary>
	private void AddGoldOrPowerModel() {

		serverUrl = Globe.serverIP + "index.php/home/index/addgoldpower";
		form = new WWWForm();

		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		// addType is sent as its ToString text, and requestAddCount as the count.
		form.AddField("type",MainPlayer.mainPlayer.addType.ToString());
		form.AddField("count",MainPlayer.mainPlayer.requestAddCount);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);

		Connect(serverUrl,form,AddGoldOrPowerComplete);
	}

	private void AddGoldOrPowerComplete(WWW www,object _obj) {

		JsonData json = JsonMapper.ToObject(www.text);

		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			// add_gold and add_power replace the stored values; they are not added to them.
			MainPlayer.mainPlayer.addGoldCount = int.Parse(json["add_gold"].ToString());
			MainPlayer.mainPlayer.addPowerCount = int.Parse(json["add_power"].ToString());
			SetMoneyData(json["char"]);
		}

		gameObject.SendMessage("AddGoldOrPowerCompleteController",json[0].ToString());
	}
	#endregion

	#region TaskSubmit
	/// <summary>
	/// 领取任务奖励
	/// </summary>
	private void TaskSubmitModel() {

		serverUrl = Globe.serverIP + "index.php/home/index/tasksubmit";
		form = new WWWForm();

		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		form.AddField("task_id",MainPlayer.mainPlayer.completeTaskId);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);

		Connect(serverUrl,form,TaskSubmitComplete);
	}

	private void TaskSubmitComplete(WWW www,object _obj) {

		JsonData json = JsonMapper.ToObject(www.text);

		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			// Every call passes a new, empty dictionary as the second argument of AddItems.
			AddItems(json["items"],new Dictionary<int,int>());
			SetCharLevel(json["char"]);
			SetTaskData(json["tasks"]);
		}

		gameObject.SendMessage("TaskSubmitCompleteController",json[0].ToString());
	}
	#endregion

	#region RoleBaseInfo
	/// <summary>
	/// 公会名 (角色信息界面)
	/// </summary>
	private void GetUnionNameModel() {

		serverUrl = Globe.serverIP + "index.php/home/index/unionname";
		form = new WWWForm();

		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);

		Connect(serverUrl,form,GetUnionNameComplete);
	}

	private void GetUnionNameComplete(WWW www,object _obj) {

		JsonData json = JsonMapper.ToObject(www.text);

		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			// Only the union_Name field of myUnionData is overwritten.
			MainPlayer.mainPlayer.myUnionData.union_Name = json["union_name"].ToString();
		}

		gameObject.SendMessage("GetUnionNameCompleteController",json[0].ToString());
	}

	/// <summary>
	/// 兑换码
	/// </summary>
	private void ExChangeModel() {

		serverUrl = Globe.serverIP + "index.php/home/index/exchange";
		form = new WWWForm();

		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		form.AddField("code",MainPlayer.mainPlayer.exChangeNumber);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);

		Connect(serverUrl,form,ExChangeComplete);
	}

	private void ExChangeComplete(WWW www,object _obj) {

		JsonData json = JsonMapper.ToObject(www.text);

		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			// Only the char object is applied; this reply is not read for an item list.
			SetMoneyData(json["char"]);
		}

		gameObject.SendMessage("ExChangeCompleteController",json[0].ToString());
	}
	#endregion
}
