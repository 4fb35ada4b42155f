/*
 * Join-union screen: it lists the unions in MainPlayer.allUnion and, through a create panel,
 * collects an icon, a name and a notice. Clicks only store values on MainPlayer, show the loading
 * panel and send a message to Globe.gameCore; the view posts no requests itself.
 */
using UnityEngine;
using _BaseData;

/// <summary>
/// 加入公会界面 公会列表 (申请或撤销申请) 和创建公会
/// </summary>
public class JoinUnionView : MonoBehaviour {

	public Transform contentPanel;
	public GameObject instanceObj;
	public GameObject creatUnionPanel;
	public UIButton openCreatButton;
	public UIInput unionNameInput;
	public UIInput unionNoticeInput;
	public Transform iconPanel;
	public GameObject iconInstanceObj;
	public UIButton creatButton;

	void Awake() {
		// The view is parented under the UI camera with position, rotation and scale reset, so the
		// panel shows at the camera's origin.
		gameObject.transform.parent = Globe.UICamera.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = new Vector3(1,1,1);
		gameObject.transform.localEulerAngles = new Vector3(0,0,0);
	}

	void Start() {
		UIEventListener.Get(openCreatButton.gameObject).onClick += OpenCreatButtonClick;
		UIEventListener.Get(creatButton.gameObject).onClick += CreatButtonClick;
	}

	void JoinUnionListOpen() {
		// Old items are destroyed before rebuilding. Unity destroys them at the end of the frame,
		// so they still exist while the new ones are added.
		foreach(Transform item in contentPanel) {
			Destroy(item.gameObject);
		}
		foreach(UnionConf union in MainPlayer.mainPlayer.allUnion.Values) {
			GameObject o = (GameObject)Instantiate(instanceObj);
			o.transform.parent = contentPanel;
			o.transform.localScale = new Vector3(1,1,1);
			o.name = union.union_Id.ToString();
			UIButton btn = o.GetComponent<InitUnionItemView>().InitUnionItem(union.union_Id,union.union_Icon,union.union_Name,union.union_CurreutMember,union.union_Notice,union.union_Lv,union.uniom_MaxMember);
			UIEventListener.Get(btn.gameObject).onClick += JoinButtonClick;
		}
	}

	/// <summary>
	/// 申请加入 (再次点击申请中的公会为撤销)
	/// </summary>
	void JoinButtonClick(GameObject sender) {
		// sender is the button returned by InitUnionItem, and its name must be a union id for
		// int.Parse to succeed.
		MainPlayer.mainPlayer.joinUnionId = int.Parse(sender.name);
		Globe.SetLoadingPanelAtive();
		Globe.gameCore.SendMessage("ApplyUnionController");
	}

	void OpenCreatButtonClick(GameObject sender) {
		// Icon items are created only the first time, while iconPanel has no children; later
		// openings reuse them.
		if(iconPanel.childCount == 0) {
			foreach(string icon in BaseData.dict_UnionIconConf) {
				GameObject o = (GameObject)Instantiate(iconInstanceObj);
				o.transform.parent = iconPanel;
				o.transform.localScale = new Vector3(1,1,1);
				o.name = icon;
				o.GetComponent<InitUnionIconItemView>().InitItem(icon);
				UIEventListener.Get(o).onClick += IconClick;
			}
		}
		creatUnionPanel.SetActive(true);
	}

	void IconClick(GameObject sender) {
		MainPlayer.mainPlayer.creatUnionIcon = sender.name;
		foreach(Transform icon in iconPanel) {
			// Turns on the toggle of the icon whose name matches the clicked one and turns all the
			// others off.
			icon.GetComponent<InitUnionIconItemView>().toggle.value = icon.name == sender.name;
		}
	}

	void CreatButtonClick(GameObject sender) {
		// Name and notice are read from the inputs at click time, with no checks here.
		MainPlayer.mainPlayer.creatUnionName = unionNameInput.value;
		MainPlayer.mainPlayer.creatUnionNotice = unionNoticeInput.value;
		Globe.SetLoadingPanelAtive();
		Globe.gameCore.SendMessage("CreatUnionController");
	}
}
