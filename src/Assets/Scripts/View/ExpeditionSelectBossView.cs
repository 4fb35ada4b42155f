/*
 * Lists the expedition bosses on buttons and sends the chosen one to gameCore for saving.
 * OpenSucceed fills one button per entry of dict_UnionExpeditionMonsterConfig and hides the rest.
 * SelectBoss records the chosen ID and sends SaveExpeditionMonsterController, and SelectSucceed
 * hides the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using _BaseData;

/// <summary>
/// 选择远征首领 列出远征首领，选择后保存为公会的远征首领
/// </summary>
public class ExpeditionSelectBossView : MonoBehaviour {

	public List<UIButton> bossButtonList = new List<UIButton>();

	void Awake() {
		gameObject.transform.parent = Globe.UICamera.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = new Vector3(1,1,1);
		gameObject.transform.localEulerAngles = new Vector3(0,0,0);
	}

	void Start() {
		for(int i = 0; i < bossButtonList.Count; i++) {
			UIEventListener.Get(bossButtonList[i].gameObject).onClick += SelectBoss;
		}
	}

	void OpenSucceed() {
		int i = 0;
		// The config must have no more entries than bossButtonList, and every key must also exist
		// in dict_MonsterInfoConfig for the label.
		foreach(KeyValuePair<int,UnionActivityMonsterConf> boss in BaseData.dict_UnionExpeditionMonsterConfig) {
			bossButtonList[i].name = boss.Key.ToString();
			bossButtonList[i].transform.Find("Label").GetComponent<UILabel>().text = BaseData.dict_MonsterInfoConfig[boss.Key].name;
			bossButtonList[i].gameObject.SetActive(true);
			i++;
		}
		for(; i < bossButtonList.Count; i++) {
			bossButtonList[i].gameObject.SetActive(false);
		}
	}

	void SelectBoss(GameObject sender) {
		// The button name holds the boss ID written by OpenSucceed.
		MainPlayer.mainPlayer.expeditionNeedSaveMonsterId = int.Parse(sender.name);
		Globe.gameCore.SendMessage("SaveExpeditionMonsterController","expedition");
	}

	void SelectSucceed() {
		gameObject.SetActive(false);
	}
}
