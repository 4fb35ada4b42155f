/*
 * Lists the items in MainPlayer.allEquipID that can be smelted, one row per item, each showing its
 * id and owned count through InitEquipItemView.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 熔炼界面 列出可熔炼的道具
/// </summary>
public class SmeltingView : MonoBehaviour {

	public Transform contentPanel;
	public GameObject instanceObj;

	void Awake() {
		gameObject.transform.parent = Globe.UICamera.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = new Vector3(1,1,1);
		gameObject.transform.localEulerAngles = new Vector3(0,0,0);
	}

	void SmeltingOpenSucceed() {
		foreach(Transform item in contentPanel) {
			Destroy(item.gameObject);
		}
		// The key is the item id and the value is the count passed to InitItem.
		foreach(KeyValuePair<int,int> item in MainPlayer.mainPlayer.allEquipID) {
			// Only items whose config has is_refining equal to 1 are listed. Every owned id must
			// exist in dict_ItemData, because the indexer throws for a missing key.
			if(_BaseData.BaseData.dict_ItemData[item.Key].is_refining != 1) {
				continue;
			}
			GameObject o = (GameObject)Instantiate(instanceObj);
			o.transform.parent = contentPanel;
			o.transform.localScale = new Vector3(1,1,1);
			o.name = item.Key.ToString();
			o.GetComponent<InitEquipItemView>().InitItem(item.Key,item.Value);
		}
	}
}
