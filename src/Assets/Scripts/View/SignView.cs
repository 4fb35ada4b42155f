/*
 * Builds the sign-in screen: a label with the days signed this month from MainPlayer.SignCount,
 * then one row for each SignInfo in BaseData.dict_SignConfig, filled by InitSignItemView.
 */
using UnityEngine;
using _BaseData;

/// <summary>
/// 签到界面 本月每天的签到奖励，已签到的打上标记
/// </summary>
public class SignView : MonoBehaviour {

	public UILabel signCountLabel;
	public Transform contentPanel;
	public GameObject instanceObj;

	void Awake() {
		gameObject.transform.parent = Globe.UICamera.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = new Vector3(1,1,1);
		gameObject.transform.localEulerAngles = new Vector3(0,0,0);
	}

	void SignListOpen() {
		signCountLabel.text = "本月已签到" + MainPlayer.mainPlayer.SignCount + "天";
		// Old rows are removed so that reopening does not duplicate the month.
		foreach(Transform item in contentPanel) {
			Destroy(item.gameObject);
		}
		foreach(SignInfo day in BaseData.dict_SignConfig.Values) {
			GameObject o = (GameObject)Instantiate(instanceObj);
			o.transform.parent = contentPanel;
			o.transform.localScale = new Vector3(1,1,1);
			// Each row is named with its mon_id.
			o.name = day.mon_id.ToString();
			o.GetComponent<InitSignItemView>().SignView(day);
		}
	}
}
