/*
 * Handles union activity flows: choosing an opposing union, saving a boss or base, starting an
 * activity, loading participants, joining or cancelling, and opening union buildings. Each request
 * is forwarded to the Model method of the matching name on this object. Each Complete method
 * checks the code and, on success, messages MyUnionPanel, the activity panel or both. Join and
 * cancel results go to whichever panel matches the current activity's type in the union activity
 * time config.
 */
using UnityEngine;
using _BaseData;

public partial class GameController : MonoBehaviour {

	/// <summary>
	/// 正在保存的活动设置 ("expedition"远征首领 或 "baseWar"据点)
	/// </summary>
	private string saveMonsterKind;

	#region 公会活动设置
	void RequestAllUnionController() {
		gameObject.SendMessage("RequestAllUnionModel");
	}

	void SettingAgainstUnionController(string unionId) {
		gameObject.SendMessage("SettingAgainstUnionModel",unionId);
	}

	/// <summary>
	/// 保存远征首领 (expeditionNeedSaveMonsterId) 或据点 (baseWarSelectBase)
	/// </summary>
	void SaveExpeditionMonsterController(string kind) {
		// Stored for the completion callback, which receives only the code. A second save sent
		// before the first returns overwrites it.
		saveMonsterKind = kind;
		gameObject.SendMessage("SaveExpeditionMonsterModel",kind);
	}

	void SaveExpeditionMonsterCompleteController(string code) {
		// On success, only "baseWar" selects BaseWarSelectPanel; any other kind, including
		// "expedition", selects ExpeditionSelectBossPanel. MyUnionPanel is then told in both
		// cases.
		if(code != succeedCode) {
			ErrorOpereteController(ErrorText(code));
			return;
		}
		(saveMonsterKind == "baseWar" ? Globe.BaseWarSelectPanel : Globe.ExpeditionSelectBossPanel).SendMessage("SelectSucceed");
		Globe.MyUnionPanel.SendMessage("SaveAcitivityMonsterSucceed");
	}
	#endregion

	#region 公会活动进行
	/// <summary>
	/// 活动时间到 服务器确认活动开始
	/// </summary>
	void UnionActivityStartController() {
		gameObject.SendMessage("UnionActivityStartModel");
	}

	void UnionActivityStartCompleteController(string code) {
		if(code != succeedCode) {
			ErrorOpereteController(ErrorText(code));
			return;
		}
		// Invoking a null delegate throws, so when nothing is subscribed the start is acknowledged
		// silently.
		if(PublicStaticFunction._unionActivityStart != null) {
			PublicStaticFunction._unionActivityStart();
		}
	}

	void ExpeditionGetCharController() {
		gameObject.SendMessage("ExpeditionGetCharModel");
	}

	void BaseWarGetCharController() {
		gameObject.SendMessage("BaseWarGetCharModel");
	}

	void UnionBattleGetCharController() {
		gameObject.SendMessage("UnionBattleGetCharModel");
	}

	/// <summary>
	/// 参战成员已更新 打开当前活动界面
	/// </summary>
	void ExpeditionGetCharCompleteController(string code) {
		// The helper returns false after showing the error. The activity panel's message is
		// therefore sent only after MyUnionPanel has received its success message.
		if(ActivityOpenComplete(code,"ExpeditionOpenSucceed")) {
			Globe.ExpeditionPanel.SendMessage("InitOpenSucceed");
		}
	}

	void BaseWarGetCharCompleteController(string code) {
		if(ActivityOpenComplete(code,"BaseWarOpenSucceed")) {
			Globe.BaseWarBattlePanel.SendMessage("InitOpenSucceed");
		}
	}

	void UnionBattleGetCharCompleteController(string code) {
		if(ActivityOpenComplete(code,"UnionBattleOpenSucceed")) {
			Globe.UnionBuildPanel.SendMessage("UnionBattleOpen");
		}
	}

	private bool ActivityOpenComplete(string code,string message) {
		if(code != succeedCode) {
			ErrorOpereteController(ErrorText(code));
			return false;
		}
		Globe.MyUnionPanel.SendMessage(message);
		return true;
	}

	void JoinExpeditionController() {
		gameObject.SendMessage("JoinExpeditionModel");
	}

	void ChanelExpeditionController() {
		gameObject.SendMessage("ChanelExpeditionModel");
	}

	void JoinExpeditionCompleteController(string code) {
		ActivityPanelComplete(code,"JoinExpeditionSucceed");
	}

	void ChanelExpeditionCompleteController(string code) {
		ActivityPanelComplete(code,"ChanelExpeditionSucceed");
	}

	/// <summary>
	/// 通知当前活动类型的界面 (远征、据点战、公会战)
	/// </summary>
	private void ActivityPanelComplete(string code,string message) {
		if(code != succeedCode) {
			ErrorOpereteController(ErrorText(code));
			return;
		}
		// unionActivityCurrentId must be a key of dict_UnionActivityTimeConfig. Type 1000 goes to
		// ExpeditionPanel, 2000 to BaseWarBattlePanel and 3000 to UnionBuildPanel; any other type
		// notifies no panel and shows no error.
		switch(BaseData.dict_UnionActivityTimeConfig[MainPlayer.mainPlayer.unionActivityCurrentId].activityType) {
		case 1000:
			Globe.ExpeditionPanel.SendMessage(message);
			break;
		case 2000:
			Globe.BaseWarBattlePanel.SendMessage(message);
			break;
		case 3000:
			Globe.UnionBuildPanel.SendMessage(message);
			break;
		}
	}
	#endregion

	#region 公会建筑
	/// <summary>
	/// 建筑等级和守卫 (currentRequestUnionBuildingData.buildType_id)
	/// </summary>
	void OpenUnionBuildingController() {
		gameObject.SendMessage("OpenUnionBuildingModel");
	}

	void OpenUnionBuildingCompleteController(string code) {
		UnionBuildComplete(code,"OpenBuildingSucceed");
	}

	void DefenderBuildingController() {
		gameObject.SendMessage("DefenderBuildingModel");
	}

	void DefenderBuildingCompleteController(string code) {
		UnionBuildComplete(code,"DefenderSucceed");
	}

	/// <summary>
	/// Shared by both building requests. Every success messages UnionBuildPanel without a check, so
	/// it must exist.
	/// </summary>
	private void UnionBuildComplete(string code,string message) {
		if(code != succeedCode) {
			ErrorOpereteController(ErrorText(code));
			return;
		}
		Globe.UnionBuildPanel.SendMessage(message);
	}
	#endregion
}
