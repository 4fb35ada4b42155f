/*
 * Lists either festival activities or achievements, chosen by _festivalActivityType, and starts a
 * reward claim when a claim button is pressed. FestivalActivityOpen rebuilds the list from the
 * group maps that the festival reply filled, and wires each entry's claim button to
 * GetButtonClick. ShowItemTips fills in an item's name and description and shows the tip.
 */
using UnityEngine;
using System.Collections.Generic;
using _BaseData;

/// <summary>
/// 节日活动和成就界面 列出_festivalActivityType的活动，领取按钮领取奖励，点击物品显示说明
/// </summary>
public class FestivalActivityView : MonoBehaviour {

	public Transform contentPanel;
	public GameObject instanceObj;
	public GameObject itemTips;
	public UILabel itemTipsName;
	public UILabel itemTipsDes;

	void Awake() {
		gameObject.transform.parent = Globe.UICamera.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = new Vector3(1,1,1);
		gameObject.transform.localEulerAngles = new Vector3(0,0,0);
	}

	void FestivalActivityOpen() {
		Globe.SetLoadingPanelInAtive();
		foreach(Transform item in contentPanel) {
			Destroy(item.gameObject);
		}
		Dictionary<int,List<int>> groups = MainPlayer.mainPlayer._festivalActivityType == FestivalActivityType.FestivalActivity ? MainPlayer.mainPlayer.festivalActivitys : MainPlayer.mainPlayer.achievementsctivitys;
		// Entries appear group by group, in each dictionary's enumeration order.
		foreach(List<int> rows in groups.Values) {
			foreach(int id in rows) {
				GameObject o = (GameObject)Instantiate(instanceObj);
				o.transform.parent = contentPanel;
				o.transform.localScale = new Vector3(1,1,1);
				o.name = id.ToString();
				UIButton btn = o.GetComponent<InitFestivalActivityItemView>().InitItem(id);
				UIEventListener.Get(btn.gameObject).onClick += GetButtonClick;
			}
		}
	}

	/// <summary>
	/// 领取 (按钮名为"1"+活动ID)
	/// </summary>
	void GetButtonClick(GameObject sender) {
		// The first character of the button name is dropped and the rest is parsed, so "1205"
		// gives ID 205.
		MainPlayer.mainPlayer.festivalActivitySubmit = int.Parse(sender.name.Substring(1));
		Globe.SetLoadingPanelAtive();
		Globe.gameCore.SendMessage("FestivalActivitySubmitController");
	}

	void ShowItemTips(int itemId) {
		itemTipsName.text = BaseData.dict_ItemData[itemId].itemName;
		itemTipsDes.text = BaseData.dict_ItemData[itemId].itemDes;
		itemTips.SetActive(true);
	}
}
