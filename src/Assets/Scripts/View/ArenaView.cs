/*
 * Fills the arena panel with the player's rank, the remaining challenge count, and one head image
 * with combat power for each matched enemy. ArenaOpen is received as a message and ends by calling
 * FunctionRefresh, which updates only the count label.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 论剑台 我的排名、剩余挑战次数和排名在前的对手
/// </summary>
public class ArenaView : MonoBehaviour {

	public UILabel myRankLabel;
	public UILabel countLabel;
	public List<InitHeadImageView> enemyList = new List<InitHeadImageView>();
	public List<UILabel> enemyTacticalList = new List<UILabel>();

	void Awake() {
		gameObject.transform.parent = Globe.UICamera.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = new Vector3(1,1,1);
		gameObject.transform.localEulerAngles = new Vector3(0,0,0);
	}

	void ArenaOpen() {
		myRankLabel.text = "我的排名：" + MainPlayer.mainPlayer.myArenaRank;
		for(int i = 0; i < enemyList.Count; i++) {
			// Slots beyond the enemy list are hidden. enemyTacticalList needs at least as many
			// entries as there are shown enemies.
			enemyList[i].gameObject.SetActive(i < MainPlayer.mainPlayer.arenaMatchEnemyInfo.Count);
			if(i < MainPlayer.mainPlayer.arenaMatchEnemyInfo.Count) {
				_BaseData.CharBaseData enemy = MainPlayer.mainPlayer.arenaMatchEnemyInfo[i];
				enemyList[i].InitHeadImage(enemy.charJob,enemy.charSex,enemy.charLevel,enemy.charName,0);
				enemyTacticalList[i].text = "战斗力 " + enemy.tactical;
			}
		}
		FunctionRefresh();
	}

	/// <summary>
	/// 剩余挑战次数
	/// </summary>
	void FunctionRefresh() {
		countLabel.text = "剩余挑战次数：" + MainPlayer.mainPlayer.arenaCurrentCount;
	}
}
