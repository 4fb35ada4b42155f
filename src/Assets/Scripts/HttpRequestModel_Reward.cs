/*
 * Sends the reward-list requests to the server and writes the replies into the shared MainPlayer
 * state. Each Model method follows the same steps. It puts the URL and a WWWForm with the
 * character ID and login mark into the shared serverUrl and form fields. It then passes them to
 * Connect along with its Complete callback. Each callback parses the reply with LitJson and
 * changes player data only when the first element equals the fixed status string. It always sends
 * that element to the matching Controller message, so the controller also receives other status
 * values. The open and refresh replies both go through SetRewardData.
 */
using UnityEngine;
using LitJson;

public partial class HttpRequestModel : MonoBehaviour {

	#region Reward
	/// <summary>
	/// 悬赏列表
	/// </summary>
	private void RewardOpenModel() {

		serverUrl = Globe.serverIP + "index.php/home/index/rewardopen";
		form = new WWWForm();

		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);

		Connect(serverUrl,form,RewardOpenComplete);
	}

	private void RewardOpenComplete(WWW www,object _obj) {

		JsonData json = JsonMapper.ToObject(www.text);

		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			SetRewardData(json);
		}

		gameObject.SendMessage("RewardOpenCompleteController",json[0].ToString());
	}

	/// <summary>
	/// 刷新悬赏列表
	/// </summary>
	private void RewardRefreshModel() {

		serverUrl = Globe.serverIP + "index.php/home/index/rewardrefresh";
		form = new WWWForm();

		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);

		Connect(serverUrl,form,RewardRefreshComplete);
	}

	private void RewardRefreshComplete(WWW www,object _obj) {

		JsonData json = JsonMapper.ToObject(www.text);

		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			SetRewardData(json);
		}

		gameObject.SendMessage("RewardRefreshCompleteController",json[0].ToString());
	}

	/// <summary>
	/// 花费点券清除刷新冷却
	/// </summary>
	private void RefreshRewardColdTimeModel() {

		serverUrl = Globe.serverIP + "index.php/home/index/rewardcold";
		form = new WWWForm();

		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);

		Connect(serverUrl,form,RefreshRewardColdTimeComplete);
	}

	private void RefreshRewardColdTimeComplete(WWW www,object _obj) {

		JsonData json = JsonMapper.ToObject(www.text);

		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			// The cold time is set to zero on the client here, not read from the reply;
			// SyncCharCoupon gets the reply's char object.
			MainPlayer.mainPlayer.rewardColdTime = 0;
			PublicStaticFunction.SyncCharCoupon(json["char"]);
		}

		gameObject.SendMessage("RefreshRewardColdTimeCompleteController",json[0].ToString());
	}

	/// <summary>
	/// 悬赏列表 (对手、头像、是否已挑战、冷却时间、剩余次数)
	/// </summary>
	private void SetRewardData(JsonData json) {
		// Both lists are cleared and refilled together, so index i of rewardMatchId and
		// rewardMatchIcon describes the same opponent. The loop count comes from reward_id, so
		// reward_icon must have at least as many entries.
		MainPlayer.mainPlayer.rewardMatchId.Clear();
		MainPlayer.mainPlayer.rewardMatchIcon.Clear();
		for(int i = 0; i < json["reward_id"].Count; i++) {
			MainPlayer.mainPlayer.rewardMatchId.Add(int.Parse(json["reward_id"][i].ToString()));
			MainPlayer.mainPlayer.rewardMatchIcon.Add(json["reward_icon"][i].ToString());
		}
		// reward_battle is stored as text without parsing, while cold time and count go through
		// int.Parse, which throws on a non-numeric value.
		MainPlayer.mainPlayer.rewardCanBattle = json["reward_battle"].ToString();
		MainPlayer.mainPlayer.rewardColdTime = int.Parse(json["reward_cold"].ToString());
		MainPlayer.mainPlayer.rewardCurrentCount = int.Parse(json["reward_count"].ToString());
	}
	#endregion
}
