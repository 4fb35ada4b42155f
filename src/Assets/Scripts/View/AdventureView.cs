/*
 * Shows the stage nodes of the current adventure map and opens the stage detail when a node is
 * clicked. Awake attaches the panel under the UI camera, and Start hooks every node button to
 * NodeButtonClick. AdventureMapOpen, received as a message, fills the buttons from the map's
 * points.
 */
using UnityEngine;
using System.Collections.Generic;
using _BaseData;

/// <summary>
/// 冒险地图 显示当前地图的关卡节点，最新开放的关卡之后的节点锁住
/// </summary>
public class AdventureView : MonoBehaviour {

	public UILabel mapName;
	public List<UIButton> nodeButtonList = new List<UIButton>();

	void Awake() {
		gameObject.transform.parent = Globe.UICamera.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = new Vector3(1,1,1);
		gameObject.transform.localEulerAngles = new Vector3(0,0,0);
	}

	void Start() {
		for(int i = 0; i < nodeButtonList.Count; i++) {
			UIEventListener.Get(nodeButtonList[i].gameObject).onClick += NodeButtonClick;
		}
	}

	/// <summary>
	/// 显示地图节点 (按钮名为关卡ID)
	/// </summary>
	void AdventureMapOpen() {
		MapInfoConfig map = BaseData.dict_MapInfoConfig[MainPlayer.mainPlayer.currentMapId];
		mapName.text = map.map_name;
		// Nodes up to and including currentSceneNodeId are enabled, and every node after it is
		// disabled. For example, points [11,12,13] with current 12 leave 11 and 12 enabled and 13
		// disabled. If the current ID is not on the map, all nodes stay enabled.
		bool locked = false;
		for(int i = 0; i < nodeButtonList.Count; i++) {
			// Buttons past the end of the point list, or whose point is 0, are hidden.
			if(i >= map.points.Count || map.points[i] == 0) {
				nodeButtonList[i].gameObject.SetActive(false);
				continue;
			}
			nodeButtonList[i].gameObject.SetActive(true);
			// The button name holds the stage ID, which NodeButtonClick parses back.
			nodeButtonList[i].name = map.points[i].ToString();
			nodeButtonList[i].transform.Find("Label").GetComponent<UILabel>().text = BaseData.dict_SceneInfo_AdventureConfig[map.points[i]].scnen_name;
			nodeButtonList[i].isEnabled = !locked;
			if(map.points[i] == MainPlayer.mainPlayer.currentSceneNodeId) {
				locked = true;
			}
		}
	}

	/// <summary>
	/// 选择关卡 打开关卡详情
	/// </summary>
	void NodeButtonClick(GameObject sender) {
		MainPlayer.mainPlayer.currentSelectSceneId = int.Parse(sender.name);
		Globe.MainPanel.SendMessage("AdventureNodeOpen");
		Globe.AdventureDesPanel.SendMessage("AdventureDesPanelOpen");
	}
}
