/*
 * Runs the login chain. The platform result arrives in UserExternalCall, which stores the user id
 * and asks for the game server login. On success, the notice is shown and configuration and UI are
 * loaded, after which LoginCompleteController opens either character creation or the main panel.
 * Character creation checks the name locally first and, on success, rejoins the same completion
 * path.
 */
using UnityEngine;
using System.Collections.Generic;
using anysdk;

public partial class GameController : MonoBehaviour {

	#region 登录
	/// <summary>
	/// 平台登录回调
	/// </summary>
	void UserExternalCall(string msg) {
		Dictionary<string,string> retDic = AnySDKUtil.stringToDictionary(msg);
		// Only code "0" counts as success, and then msg holds the user id. Any other code shows a
		// fixed failure text.
		if(retDic["code"] == "0") {
			MainPlayer.mainPlayer.user_ID = retDic["msg"];
			gameObject.SendMessage("UserLoginModel");
		}
		else {
			ErrorOpereteController("登录失败");
		}
	}

	/// <summary>
	/// 登录游戏服务器完成 显示公告，加载配置和UI
	/// </summary>
	void UserLoginCompleteController(string code) {
		if(code == succeedCode) {
			GameObject noticePanel = Globe.UICamera.transform.Find("NoticePanel").gameObject;
			noticePanel.SetActive(true);
			noticePanel.SendMessage("InitPublicNoticeView",MainPlayer.mainPlayer.noticeText);
			gameObject.SendMessage("LoadConfigAndUIModel");
		}
		else {
			ErrorOpereteController(ErrorText(code));
		}
	}

	/// <summary>
	/// 配置和UI加载完成 没有角色时创建角色，否则进入主界面
	/// </summary>
	void LoginCompleteController(string code) {
		Globe.SetLoadingPanelInAtive();
		// A charID of 0 means there is no character yet. Returning here leaves the main panel
		// uncreated and the background music unstarted.
		if(MainPlayer.mainPlayer.charID == 0) {
			Globe.UICamera.transform.Find("CreatCharPanel").gameObject.SetActive(true);
			return;
		}
		if(Globe.CreatCharPanel != null) {
			Globe.CreatCharPanel.SetActive(false);
		}
		Instantiate(Globe.allUiObject["MainPanel"]);
		Globe.BackGroundAudio.gameObject.SendMessage("StartLoadAudio");
	}
	#endregion

	#region 创建角色
	/// <summary>
	/// 创建角色 先检查角色名
	/// </summary>
	void CreatCharController() {
		string charName = MainPlayer.mainPlayer.charNameTemp.Trim();
		if(charName == string.Empty) {
			Globe.CreatCharPanel.SendMessage("ErrorOperete","角色名不能为空");
			return;
		}
		foreach(string badWord in _BaseData.BaseData.dict_badword) {
			// Empty entries are skipped because Contains("") is true for every name and would
			// reject them all.
			if(badWord != string.Empty && charName.Contains(badWord)) {
				Globe.CreatCharPanel.SendMessage("ErrorOperete","角色名含有非法字符");
				return;
			}
		}
		MainPlayer.mainPlayer.charNameTemp = charName;
		gameObject.SendMessage("CreatCharModel");
	}

	void CreatCharCompleteController(string code) {
		if(code == succeedCode) {
			// Runs the same login completion, so which panel opens still depends on charID at that
			// moment.
			LoginCompleteController(code);
		}
		else {
			Globe.CreatCharPanel.SendMessage("ErrorOperete",ErrorText(code));
		}
	}
	#endregion
}
