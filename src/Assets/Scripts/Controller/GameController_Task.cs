/*
 * Handles the task and activity lists, sign-in, mail, festival activity and achievement rewards,
 * and the activity guide count. Each request is forwarded to its Model method on this object. Each
 * Complete method checks the code, then either notifies MainPanel and the feature panel or shows
 * the mapped error. TaskOpenCompleteController is also called directly by the task reward
 * completion.
 */
using UnityEngine;
using _BaseData;

public partial class GameController : MonoBehaviour {

	#region 任务和活跃
	void TaskOpenController() {
		gameObject.SendMessage("TaskOpenModel");
	}

	/// <summary>
	/// 任务数据就绪 打开任务或活跃界面并刷新列表
	/// </summary>
	void TaskOpenCompleteController(string code) {
		if(code != succeedCode) {
			ErrorOpereteController(ErrorText(code));
			return;
		}
		// Anything other than TaskOrAcitve.task opens the activity panel instead of the task
		// panel.
		if(MainPlayer.mainPlayer.taskOrAcitve == TaskOrAcitve.task) {
			Globe.MainPanel.SendMessage("TaskOpenSucceed");
			Globe.TaskPanel.SendMessage("TaskListOpen");
		}
		else {
			Globe.MainPanel.SendMessage("AcitveOpenSucceed");
			Globe.AcitvePanel.SendMessage("TaskListOpen");
		}
		// 另一个列表也按新数据刷新
		GameObject other = MainPlayer.mainPlayer.taskOrAcitve == TaskOrAcitve.task ? Globe.AcitvePanel : Globe.TaskPanel;
		// The other panel is null until it has been created. When it exists it is refreshed
		// through a direct TaskView call, so it must carry a TaskView component.
		if(other != null) {
			other.GetComponent<TaskView>().TaskListOpen();
		}
		Globe.MainPanel.SendMessage("RemoveTaskMark");
		// Cleared only after both lists are refreshed and the task mark is removed. An error
		// return above leaves the flag set.
		MainPlayer.mainPlayer.ifTaskViewNeedRefresh = false;
	}
	#endregion

	#region 签到
	void SignOpenController() {
		gameObject.SendMessage("SignOpenModel");
	}

	void SignOpenCompleteController(string code) {
		if(code == succeedCode) {
			Globe.MainPanel.SendMessage("SignOpenSucceed");
			Globe.SignPanel.SendMessage("SignListOpen");
			// SignMagic may be absent, so it is hidden only when it exists.
			if(Globe.SignMagic != null) {
				Globe.SignMagic.SetActive(false);
			}
		}
		else {
			ErrorOpereteController(ErrorText(code));
		}
	}
	#endregion

	#region 邮件
	void EmailOpenController() {
		gameObject.SendMessage("EmailOpenModel");
	}

	void EmailOpenCompleteController(string code) {
		if(code == succeedCode) {
			Globe.MainPanel.SendMessage("OpenEmailSucceed");
			Globe.EmailPanel.SendMessage("EmailListOpen");
		}
		else {
			ErrorOpereteController(ErrorText(code));
		}
	}
	#endregion

	#region 节日活动和成就
	void GetFestivalActivityConfController() {
		gameObject.SendMessage("GetFestivalActivityConfModel");
	}

	void GetFestivalActivityConfCompleteController(string code) {
		if(code == succeedCode) {
			Globe.MainPanel.SendMessage("FestivalActivityOpenSucceed");
			Globe.FestivalActivityPanel.SendMessage("FestivalActivityOpen");
		}
		else {
			ErrorOpereteController(ErrorText(code));
		}
	}

	/// <summary>
	/// 领取节日活动或成就奖励 (festivalActivitySubmit)
	/// </summary>
	void FestivalActivitySubmitController() {
		gameObject.SendMessage("FestivalActivitySubmitModel");
	}

	void FestivalActivitySubmitCompleteController(string code) {
		if(code == succeedCode) {
			// Success hides the loading panel, then sends the same FestivalActivityOpen message
			// that is used when the panel opens.
			Globe.SetLoadingPanelInAtive();
			Globe.FestivalActivityPanel.SendMessage("FestivalActivityOpen");
		}
		else {
			ErrorOpereteController(ErrorText(code));
		}
	}
	#endregion

	#region 活动引导
	void GetActivityGuideNumController() {
		gameObject.SendMessage("GetActivityGuideNumModel");
	}

	void GetActivityGuideNumCompleteController(string code) {
		if(code == succeedCode) {
			Globe.MainPanel.SendMessage("GetActivityGuideNumSucceed");
		}
		else {
			ErrorOpereteController(ErrorText(code));
		}
	}
	#endregion
}
