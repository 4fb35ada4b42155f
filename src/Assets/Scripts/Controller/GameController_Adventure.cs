/*
 * Handles the adventure map and section-test flows: opening each feature, sweeping, and opening a
 * section box. Each is forwarded to its Model method and answered by a Complete method, which
 * either notifies MainPanel and the feature panel or shows the mapped error.
 */
using UnityEngine;

public partial class GameController : MonoBehaviour {

	#region 冒险
	void AdventureOpenController() {
		gameObject.SendMessage("AdventureOpenModel");
	}

	void AdventureOpenCompleteController(string code) {
		if(code == succeedCode) {
			Globe.MainPanel.SendMessage("AdventureOpenSucceed");
			Globe.AdventurePanel.SendMessage("AdventureMapOpen");
		}
		else {
			ErrorOpereteController(ErrorText(code));
		}
	}

	/// <summary>
	/// 扫荡一次
	/// </summary>
	void SweepingBattleController() {
		// The one-time and ten-time sweeps share SweepingBattleModel and differ only in the count
		// argument: 1 here and 10 below.
		gameObject.SendMessage("SweepingBattleModel",1);
	}

	/// <summary>
	/// 扫荡十次
	/// </summary>
	void SweepingBattleTenCountController() {
		gameObject.SendMessage("SweepingBattleModel",10);
	}

	void SweepingBattleCompleteController(string code) {
		if(code == succeedCode) {
			Globe.AdventureDesPanel.SendMessage("SweepingBattleOpenSucceed");
			// Checked only after a successful sweep, so a level gained while sweeping triggers
			// CharLevleUp on MainPanel.
			if(MainPlayer.mainPlayer.isLevelUp) {
				Globe.MainPanel.SendMessage("CharLevleUp");
			}
		}
		else {
			ErrorOpereteController(ErrorText(code));
		}
	}
	#endregion

	#region 闯天关
	void SectionTestOpenController() {
		gameObject.SendMessage("SectionTestOpenModel");
	}

	void SectionTestOpenCompleteController(string code) {
		if(code == succeedCode) {
			Globe.MainPanel.SendMessage("SectionTestOpenSucceed");
			Globe.SectionTestPanel.SendMessage("SectionTestOpen");
		}
		else {
			ErrorOpereteController(ErrorText(code));
		}
	}

	/// <summary>
	/// 打开通关节点的宝箱
	/// </summary>
	void SenctionTestBoxOpenController() {
		gameObject.SendMessage("SectionTestBoxOpenModel");
	}

	void SectionTestBoxOpenCompleteController(string code) {
		if(code == succeedCode) {
			Globe.SectionTestPanel.SendMessage("SectionTestBoxOpenSucceed");
		}
		else {
			ErrorOpereteController(ErrorText(code));
		}
	}
	#endregion
}
