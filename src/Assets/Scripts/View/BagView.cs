/*
 * Lists every bag item from MainPlayer.allEquipID as a copy of instanceObj under contentPanel, and
 * rebuilds the list each time the panel is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 背包 列出所有道具
/// </summary>
public class BagView : MonoBehaviour {

	public Transform contentPanel;
	public GameObject instanceObj;

	void Awake() {
		gameObject.transform.parent = Globe.UICamera.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = new Vector3(1,1,1);
		gameObject.transform.localEulerAngles = new Vector3(0,0,0);
	}

	/// <summary>
	/// 每次显示时重新列出
	/// </summary>
	void OnEnable() {
		BagListOpen();
	}

	void BagListOpen() {
		// Old entries are destroyed first. Destroy only takes effect at the end of the frame, so
		// the old children still exist while the new ones are added.
		foreach(Transform item in contentPanel) {
			Destroy(item.gameObject);
		}
		foreach(KeyValuePair<int,int> item in MainPlayer.mainPlayer.allEquipID) {
			GameObject o = (GameObject)Instantiate(instanceObj);
			o.transform.parent = contentPanel;
			o.transform.localScale = new Vector3(1,1,1);
			// Each entry is named by its item id and shows that item's count.
			o.name = item.Key.ToString();
			o.GetComponent<InitEquipItemView>().InitItem(item.Key,item.Value);
		}
	}
}
