using UnityEngine;
using LitJson;
using _BaseData;

public partial class HttpRequestModel : MonoBehaviour {

	#region Adventure
	/// <summary>
	/// 冒险进度 (最新开放的关卡)
	/// </summary>
	private void AdventureOpenModel() {

		serverUrl = Globe.serverIP + "index.php/home/index/adventureopen";
		form = new WWWForm();

		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);

		Connect(serverUrl,form,AdventureOpenComplete);
	}

	private void AdventureOpenComplete(WWW www,object _obj) {

		JsonData json = JsonMapper.ToObject(www.text);

		// Only a matching status updates the node and map. The raw status is still forwarded
		// below.
		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			// The node id from the reply must be a key of dict_SceneInfo_AdventureConfig, or the
			// map lookup throws a KeyNotFoundException.
			MainPlayer.mainPlayer.currentSceneNodeId = int.Parse(json["node"].ToString());
			MainPlayer.mainPlayer.currentMapId = BaseData.dict_SceneInfo_AdventureConfig[MainPlayer.mainPlayer.currentSceneNodeId].map_id;
		}

		gameObject.SendMessage("AdventureOpenCompleteController",json[0].ToString());
	}

	/// <summary>
	/// 扫荡 (次数1或10)
	/// </summary>
	private void SweepingBattleModel(int count) {

		serverUrl = Globe.serverIP + "index.php/home/index/sweep";
		form = new WWWForm();

		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		form.AddField("scene_id",MainPlayer.mainPlayer.currentSelectSceneId);
		// count is the number of sweep runs requested, 1 or 10 per the method summary.
		form.AddField("count",count);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);

		Connect(serverUrl,form,SweepingBattleComplete);
	}

	private void SweepingBattleComplete(WWW www,object _obj) {

		JsonData json = JsonMapper.ToObject(www.text);

		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			// Earlier results are cleared first, so the list holds one AccountInfo per entry of
			// the reply's "sweeps" array. AddItems also adds each item to the bag.
			MainPlayer.mainPlayer.sweepingAcountInfo.Clear();
			for(int i = 0; i < json["sweeps"].Count; i++) {
				AccountInfo info = new AccountInfo();
				info.goldAdd = int.Parse(json["sweeps"][i]["gold"].ToString());
				info.charAddExp = int.Parse(json["sweeps"][i]["exp"].ToString());
				AddItems(json["sweeps"][i]["items"],info.itemAndCount);
				MainPlayer.mainPlayer.sweepingAcountInfo.Add(info);
			}
			MainPlayer.mainPlayer.sweepingBonusReward.Clear();
			for(int i = 0; i < json["bonus"].Count; i++) {
				// Bonus rewards are keyed by item id. A repeated id in the reply makes
				// Dictionary.Add throw.
				MainPlayer.mainPlayer.sweepingBonusReward.Add(int.Parse(json["bonus"][i]["id"].ToString()),int.Parse(json["bonus"][i]["count"].ToString()));
			}
			// The ticket count from the reply overwrites the bag count under this item id rather
			// than adding to it.
			MainPlayer.mainPlayer.allEquipID[231001] = int.Parse(json["tickets"].ToString());
			SetCharLevel(json["char"]);
		}

		gameObject.SendMessage("SweepingBattleCompleteController",json[0].ToString());
	}
	#endregion

	#region SectionTest
	/// <summary>
	/// 闯天关 (当前节点、地图、宝箱状态、各节点的守关者)
	/// </summary>
	private void SectionTestOpenModel() {

		serverUrl = Globe.serverIP + "index.php/home/index/sectiontest";
		form = new WWWForm();

		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);

		Connect(serverUrl,form,SectionTestOpenComplete);
	}

	private void SectionTestOpenComplete(WWW www,object _obj) {

		JsonData json = JsonMapper.ToObject(www.text);

		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			MainPlayer.mainPlayer.sectionTestMark = int.Parse(json["mark"].ToString());
			MainPlayer.mainPlayer.sectionTestMapId = int.Parse(json["map_id"].ToString());
			MainPlayer.mainPlayer.sectionTestBoxMark = json["box_mark"].ToString();
			// Guards are rebuilt from scratch and keyed by their node. Two guards on the same node
			// would make Add throw.
			MainPlayer.mainPlayer.sectionTestCharDate.Clear();
			for(int i = 0; i < json["guards"].Count; i++) {
				CharBaseData guard = new CharBaseData();
				guard.charName = json["guards"][i]["name"].ToString();
				guard.charJob = int.Parse(json["guards"][i]["job"].ToString());
				guard.charSex = int.Parse(json["guards"][i]["sex"].ToString());
				guard.charLevel = int.Parse(json["guards"][i]["lv"].ToString());
				MainPlayer.mainPlayer.sectionTestCharDate.Add(int.Parse(json["guards"][i]["node"].ToString()),guard);
			}
		}

		gameObject.SendMessage("SectionTestOpenCompleteController",json[0].ToString());
	}

	/// <summary>
	/// 打开宝箱
	/// </summary>
	private void SectionTestBoxOpenModel() {

		serverUrl = Globe.serverIP + "index.php/home/index/sectiontestbox";
		form = new WWWForm();

		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		form.AddField("pos",MainPlayer.mainPlayer.sectionTestBoxPos);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);

		Connect(serverUrl,form,SectionTestBoxOpenComplete);
	}

	private void SectionTestBoxOpenComplete(WWW www,object _obj) {

		JsonData json = JsonMapper.ToObject(www.text);

		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			// Clearing first leaves only this box's items, which AddItems also adds to the bag.
			MainPlayer.mainPlayer.sectionTestBoxResult.Clear();
			AddItems(json["items"],MainPlayer.mainPlayer.sectionTestBoxResult);
			int pos = MainPlayer.mainPlayer.sectionTestBoxPos;
			// The character at pos in the box mark becomes "1". For example, mark "000" with pos 1
			// gives "010". pos must be smaller than the mark's length, or Substring throws.
			MainPlayer.mainPlayer.sectionTestBoxMark = MainPlayer.mainPlayer.sectionTestBoxMark.Substring(0,pos) + "1" + MainPlayer.mainPlayer.sectionTestBoxMark.Substring(pos + 1);
		}

		gameObject.SendMessage("SectionTestBoxOpenCompleteController",json[0].ToString());
	}
	#endregion
}
