/*
 * Handles card draws, buying gold or stamina, task reward submission, role info with the union
 * name, and exchange codes. Each request goes to its Model method on this object. On success,
 * completions notify MainPanel, BoxPanel or RoleBaseInfoPanel; otherwise they show the mapped
 * error. Task submission reuses the task-list completion from the task flow.
 */
using UnityEngine;

public partial class GameController : MonoBehaviour {

	#region 抽卡
	void BoxOpenController() {
		gameObject.SendMessage("BoxOpenModel");
	}

	void BoxOpenCompleteController(string code) {
		if(code == succeedCode) {
			Globe.MainPanel.SendMessage("BoxOpenSucceed");
			Globe.BoxPanel.SendMessage("BoxOpenInit");
		}
		else {
			ErrorOpereteController(ErrorText(code));
		}
	}

	/// <summary>
	/// 抽卡 (单抽或十连抽由boxOpenOnceOrNo决定)
	/// </summary>
	void DoOpenBoxController() {
		gameObject.SendMessage("DoOpenBoxModel");
	}

	void DoOpenBoxCompleteController(string code) {
		if(code == succeedCode) {
			// BoxOpenInit is sent before BoxResultOpen, so the box view is reset before the draw
			// result opens.
			Globe.BoxPanel.SendMessage("BoxOpenInit");
			Globe.BoxPanel.SendMessage("BoxResultOpen");
		}
		else {
			ErrorOpereteController(ErrorText(code));
		}
	}
	#endregion

	#region 购买金币体力
	void AddGoldOrPowerController() {
		gameObject.SendMessage("AddGoldOrPowerModel");
	}

	void AddGoldOrPowerCompleteController(string code) {
		if(code == succeedCode) {
			Globe.MainPanel.SendMessage("AddGoldPowerSucceed");
		}
		else {
			ErrorOpereteController(ErrorText(code));
		}
	}
	#endregion

	#region 领取任务奖励
	/// <summary>
	/// 领取任务奖励 (completeTaskId)
	/// </summary>
	void TaskSubmitController() {
		gameObject.SendMessage("TaskSubmitModel");
	}

	void TaskSubmitCompleteController(string code) {
		if(code != succeedCode) {
			ErrorOpereteController(ErrorText(code));
			return;
		}
		// Task id 3121 only sets firstPayTask and sends FirstPaySucceed. Every other id passes the
		// success code to TaskOpenCompleteController, which reopens and refreshes the task and
		// activity lists.
		if(MainPlayer.mainPlayer.completeTaskId == 3121) {
			MainPlayer.mainPlayer.firstPayTask = true;
			Globe.MainPanel.SendMessage("FirstPaySucceed");
		}
		else {
			TaskOpenCompleteController(code);
		}
		// Checked after either branch, so a reward that raises the level also triggers
		// CharLevleUp.
		if(MainPlayer.mainPlayer.isLevelUp) {
			Globe.MainPanel.SendMessage("CharLevleUp");
		}
	}
	#endregion

	#region 角色信息和兑换码
	void GetUnionNameController() {
		gameObject.SendMessage("GetUnionNameModel");
	}

	void GetUnionNameCompleteController(string code) {
		if(code == succeedCode) {
			Globe.MainPanel.SendMessage("RoleBaseInfoOpenSucceed");
			Globe.RoleBaseInfoPanel.SendMessage("RoleBaseInfoOpen");
		}
		else {
			ErrorOpereteController(ErrorText(code));
		}
	}

	void ExChangeController() {
		gameObject.SendMessage("ExChangeModel");
	}

	void ExChangeCompleteController(string code) {
		if(code == succeedCode) {
			Globe.RoleBaseInfoPanel.SendMessage("ExChangeSucceed");
		}
		else {
			ErrorOpereteController(ErrorText(code));
		}
	}
	#endregion
}
