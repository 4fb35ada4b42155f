/*
 * Lists the player's current task nodes whose config taskType matches this view's taskType, one
 * row each. The row's submit button sends the task id to TaskSubmitController through
 * MainPlayer.completeTaskId.
 */
using UnityEngine;
using _BaseData;

/// <summary>
/// 任务和活跃界面 列出可领取的任务 (taskType: 1任务 2活跃)，领取按钮提交任务
/// </summary>
public class TaskView : MonoBehaviour {

	/// <summary>
	/// Compared with TaskConfig.taskType, so the same component can drive both screens.
	/// </summary>
	public int taskType;
	public Transform contentPanel;
	public GameObject instanceObj;

	void Awake() {
		gameObject.transform.parent = Globe.UICamera.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = new Vector3(1,1,1);
		gameObject.transform.localEulerAngles = new Vector3(0,0,0);
	}

	public void TaskListOpen() {
		foreach(Transform item in contentPanel) {
			Destroy(item.gameObject);
		}
		foreach(int taskId in MainPlayer.mainPlayer.currentTaskNode) {
			// Each id in currentTaskNode must be a key of dict_TaskConfig, or the lookup throws.
			if(BaseData.dict_TaskConfig[taskId].taskType != taskType) {
				continue;
			}
			GameObject o = (GameObject)Instantiate(instanceObj);
			o.transform.parent = contentPanel;
			o.transform.localScale = new Vector3(1,1,1);
			o.name = taskId.ToString();
			UIButton btn = o.GetComponent<InitTaskItemView>().InitTaskItem(taskId);
			// The button itself is named with the task id because the click reaches
			// TaskSubmitClick with the button, not the row, as sender.
			btn.name = taskId.ToString();
			UIEventListener.Get(btn.gameObject).onClick += TaskSubmitClick;
		}
	}

	void TaskSubmitClick(GameObject sender) {
		MainPlayer.mainPlayer.completeTaskId = int.Parse(sender.name);
		Globe.SetLoadingPanelAtive();
		Globe.gameCore.SendMessage("TaskSubmitController");
	}
}
