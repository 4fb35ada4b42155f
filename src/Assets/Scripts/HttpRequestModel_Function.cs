using UnityEngine;
using LitJson;

public partial class HttpRequestModel : MonoBehaviour {

	#region FunctionRefresh
	/// <summary>
	/// 每日功能刷新 (签到、购买次数、免费宝箱、悬赏和掠夺次数)
	/// </summary>
	private void FunctionRefreshModel() {

		serverUrl = Globe.serverIP + "index.php/home/index/functionrefresh";
		form = new WWWForm();

		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);

		Connect(serverUrl,form,FunctionRefreshComplete);
	}

	private void FunctionRefreshComplete(WWW www,object _obj) {

		JsonData json = JsonMapper.ToObject(www.text);

		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			SetDailyData(json["char"]);
		}

		gameObject.SendMessage("FunctionRefreshCompleteController",json[0].ToString());
	}
	#endregion

	#region SparShopAppear
	/// <summary>
	/// 神秘商店出现状态保存
	/// </summary>
	private void SparShopAppearModel() {

		serverUrl = Globe.serverIP + "index.php/home/index/sparshop";
		form = new WWWForm();

		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		// sparIsAppear is the string read from the login reply's spar_appear, sent back as it
		// stands.
		form.AddField("spar_appear",MainPlayer.mainPlayer.sparIsAppear);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);

		Connect(serverUrl,form,GuideComplete);
	}
	#endregion
}
