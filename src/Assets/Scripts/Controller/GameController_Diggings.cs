/*
 * Handles mine and plunder flows: opening the mine, starting mining, reading and collecting
 * income, searching for or striking back at a plunder target, loading the target's data, and
 * opening the defence record. Every completion here except DiggingsOpenCompleteController goes
 * through DiggingsPanelMessage. That helper sends a fixed message to DiggingsPanel on success or
 * shows the mapped error.
 */
using UnityEngine;

public partial class GameController : MonoBehaviour {

	#region 矿穴
	void DiggingsOpenController() {
		gameObject.SendMessage("DiggingsOpenModel");
	}

	/// <summary>
	/// MainPanel and DiggingsPanel both receive a message with the same name, DiggingsOpenSucceed.
	/// </summary>
	void DiggingsOpenCompleteController(string code) {
		if(code == succeedCode) {
			Globe.MainPanel.SendMessage("DiggingsOpenSucceed");
			Globe.DiggingsPanel.SendMessage("DiggingsOpenSucceed");
		}
		else {
			ErrorOpereteController(ErrorText(code));
		}
	}

	/// <summary>
	/// 开始挖矿 (diggings_type, diggings_size)
	/// </summary>
	void StartMineDiggingsController() {
		gameObject.SendMessage("StartMineDiggingsModel");
	}

	void StartMineDiggingsCompleteController(string code) {
		DiggingsPanelMessage(code,"StartMineDiggingsSucceed");
	}

	void GetGoldInfoController() {
		gameObject.SendMessage("GetGoldInfoModel");
	}

	void GetGoldInfoCompleteController(string code) {
		DiggingsPanelMessage(code,"GetGoldInfoSucceed");
	}

	/// <summary>
	/// 领取收益 (diggingsGetMark 0普通 1双倍)
	/// </summary>
	void GetGoldController() {
		gameObject.SendMessage("GetGoldModel");
	}

	void GetGoldCompleteController(string code) {
		DiggingsPanelMessage(code,"GetGoldSucceed");
	}
	#endregion

	#region 掠夺
	/// <summary>
	/// 寻找掠夺对象 (PlayerPrefs的search)
	/// </summary>
	void StartPlunderScerchController() {
		gameObject.SendMessage("StartPlunderScerchModel");
	}

	/// <summary>
	/// 回击 (attackBackCharId)
	/// </summary>
	void AttackBackController() {
		gameObject.SendMessage("AttackBackModel");
	}

	void ScerchCompleteController(string code) {
		DiggingsPanelMessage(code,"ScerchComplete");
	}

	void GetPlunderCharDataController() {
		gameObject.SendMessage("GetPlunderCharDataModel");
	}

	void GetPlunderCharDataCompleteController(string code) {
		DiggingsPanelMessage(code,"GetPlunderCharDataSucceed");
	}

	void DefenderRecordOpenController() {
		gameObject.SendMessage("DefenderRecordOpenModel");
	}

	void DefenderRecordOpenCompleteController(string code) {
		DiggingsPanelMessage(code,"DefenderRecordOpenSucceed");
	}

	/// <summary>
	/// 成功时通知矿穴界面，否则提示错误
	/// </summary>
	void DiggingsPanelMessage(string code,string message) {
		// DiggingsPanel is messaged without a check, so it must be non-null whenever a success
		// arrives.
		if(code == succeedCode) {
			Globe.DiggingsPanel.SendMessage(message);
		}
		else {
			ErrorOpereteController(ErrorText(code));
		}
	}
	#endregion
}
