/*
 * Writes one line of text per VIP level into a fixed set of labels, built from
 * BaseData.dict_vipPrivilegeConfig.
 */
using UnityEngine;
using System.Collections.Generic;
using _BaseData;

/// <summary>
/// VIP特权说明 每个VIP等级的充值要求和特权
/// </summary>
public class VipDesView : MonoBehaviour {

	public List<UILabel> vipLabelList = new List<UILabel>();

	void Awake() {
		gameObject.transform.parent = Globe.UICamera.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = new Vector3(1,1,1);
		gameObject.transform.localEulerAngles = new Vector3(0,0,0);
	}

	void VipDesPanelOpen() {
		// i counts the entries so that the n-th dictionary entry fills the n-th label.
		// vipLabelList needs at least as many labels as there are config entries.
		int i = 0;
		foreach(KeyValuePair<int,VipPrivilegeConf> vip in BaseData.dict_vipPrivilegeConfig) {
			// The level shown is the dictionary key, not the entry's vip_lv field.
			vipLabelList[i].text = "VIP" + vip.Key + "：累计充值" + vip.Value.need_rmb + "元，每日可购买体力" + vip.Value.powerCount + "次(免费" + vip.Value.freePowerCount + "次)，购买金币" + vip.Value.goldCount + "次(免费" + vip.Value.freeGoldCount + "次)";
			i++;
		}
	}
}
