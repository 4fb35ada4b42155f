/*
 * Rebuilds the mail list from MainPlayer.myAllEmail when EmailListOpen is received. It destroys
 * the earlier entries, then instantiates one instanceObj per mail, named by mail ID and showing
 * the title, sender and send time.
 */
using UnityEngine;
using System.Collections.Generic;
using _BaseData;

/// <summary>
/// 邮件界面 邮件列表
/// </summary>
public class EmailView : MonoBehaviour {

	public Transform contentPanel;
	public GameObject instanceObj;

	void Awake() {
		gameObject.transform.parent = Globe.UICamera.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = new Vector3(1,1,1);
		gameObject.transform.localEulerAngles = new Vector3(0,0,0);
	}

	void EmailListOpen() {
		foreach(Transform item in contentPanel) {
			Destroy(item.gameObject);
		}
		foreach(KeyValuePair<int,EmailConf> mail in MainPlayer.mainPlayer.myAllEmail) {
			GameObject o = (GameObject)Instantiate(instanceObj);
			o.transform.parent = contentPanel;
			o.transform.localScale = new Vector3(1,1,1);
			o.name = mail.Key.ToString();
			o.GetComponent<InitEmailItemView>().InitEmailItem(mail.Value.emailName,mail.Value.emailSendName,mail.Value.emailSendTime);
		}
	}
}
