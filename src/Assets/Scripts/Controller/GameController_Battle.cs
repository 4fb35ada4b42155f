/*
 * Handles formation opening and the battle sequence. Once a battle is computed, the result is sent
 * for settlement while the loading panel is shown. Settlement success opens the battle view and
 * switches the music, and AccountOpenController later shows the results and restores normal music.
 * ShowFightController builds a scripted first battle from recorded positions and skips settlement.
 */
using UnityEngine;
using System.Collections.Generic;
using _BaseData;

public partial class GameController : MonoBehaviour {

	#region 布阵
	void EmBattlePanelOpenController() {
		gameObject.SendMessage("EmBattlePanelOpenModel");
	}

	void EmBattlePanelOpenCompleteController(string code) {
		if(code == succeedCode) {
			Globe.MainPanel.SendMessage("EmBattleOpen");
			Globe.EmBattlePanel.SendMessage("EmBattleOpenSucceed");
		}
		else {
			ErrorOpereteController(ErrorText(code));
		}
	}
	#endregion

	#region 战斗
	/// <summary>
	/// 战斗计算完成 把结果交给服务器结算
	/// </summary>
	void WaitForBattleResultCompleteController() {
		Globe.SetLoadingPanelAtive();
		gameObject.SendMessage("BattleResultModel");
	}

	/// <summary>
	/// 结算完成 播放战斗
	/// </summary>
	void BattleResultCompleteController(string code) {
		if(code != succeedCode) {
			ErrorOpereteController(ErrorText(code));
			return;
		}
		// Reward and plunder battles get an extra panel message before the battle panel opens.
		// Other battle types go straight to the shared steps.
		if(MainPlayer.mainPlayer.currentBattleType == battleType.Reward) {
			Globe.RewardPanel.SendMessage("RewardReduce");
		}
		else if(MainPlayer.mainPlayer.currentBattleType == battleType.BlunderAttack) {
			Globe.DiggingsPanel.SendMessage("PlunderIsStart");
		}
		Globe.MainPanel.SendMessage("BattlePanelOpen");
		Globe.FightPanel.SendMessage("BattleMagicStart");
		Globe.BackGroundAudio.gameObject.SendMessage("ChangeToBattleAudio");
	}

	/// <summary>
	/// 战斗播放结束 打开结算界面
	/// </summary>
	void AccountOpenController() {
		Globe.MainPanel.SendMessage("AccountPanelOpen");
		Globe.AccountPanel.SendMessage("AccountPanelOpen");
		Globe.BackGroundAudio.gameObject.SendMessage("ChangeAudioToNormal");
		if(MainPlayer.mainPlayer.isLevelUp) {
			Globe.MainPanel.SendMessage("CharLevleUp");
		}
	}

	/// <summary>
	/// 新手第一场战斗 播放配置好的剧情战斗 (不经过战斗计算)，站位取自战斗记录
	/// </summary>
	void ShowFightController() {
		MainPlayer.mainPlayer.currentBattleType = battleType.SingleDungeon;
		EmBattleView.ClearGrid(MainPlayer.mainPlayer.myBattlePetCard);
		EmBattleView.ClearGrid(MainPlayer.mainPlayer.heBattlePetCard_Group1);
		List<int> standPosList = new List<int>();
		// Collects positions from every recorded attack and defence. Repeated positions do no
		// harm, because the loop below only checks Contains.
		foreach(BattleInfo info in MainPlayer.mainPlayer.allBattleInfo.Values) {
			standPosList.Add(info.attack_Pos);
			standPosList.AddRange(info.defender_Pos);
		}
		int monsterId = 3010101;
		// Slots 0 to 11 are visited in order, and each used slot takes the next monster id. For
		// example, if slots 0, 2 and 7 were recorded, 0 gets 3010101, 2 gets 3010102 and 7 gets
		// 3010103. Slots below 6 go to the player's grid and the rest to enemy group 1. Every id
		// handed out must exist in dict_MonsterInfoConfig.
		for(int standPos = 0; standPos < 12; standPos++) {
			if(standPosList.Contains(standPos)) {
				PetCard card = EmBattleView.MonsterCard(monsterId,BaseData.dict_MonsterInfoConfig[monsterId].levle,standPos);
				EmBattleView.PlaceCard(standPos < 6 ? MainPlayer.mainPlayer.myBattlePetCard : MainPlayer.mainPlayer.heBattlePetCard_Group1,card);
				monsterId++;
			}
		}
		Globe.MainPanel.SendMessage("BattlePanelOpen");
		Globe.FightPanel.SendMessage("BattleMagicStart");
	}
	#endregion
}
