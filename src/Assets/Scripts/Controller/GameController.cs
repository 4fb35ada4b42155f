/*
 * Connects the UI panels to the request side. Each XController method forwards to an XModel method
 * on this same GameObject through SendMessage, and the reply comes back as
 * XCompleteController(code). A code equal to succeedCode leads to follow-up messages to the Globe
 * panels. Any other code is turned into text by ErrorText and shown by ErrorOpereteController.
 * Awake fills the shared Globe references before Start shows the loading panel and begins platform
 * login.
 */
using UnityEngine;
using System.Collections.Generic;
using anysdk;

/// <summary>
/// 游戏控制器 接收界面的请求，交给HttpRequestModel，再把结果通知界面 (按功能分多个文件)
/// </summary>
public partial class GameController : MonoBehaviour {

	/// <summary>
	/// 成功返回码
	/// </summary>
	private const string succeedCode = "f899139df5e1059396431415e770c6dd";

	/// <summary>
	/// 服务器返回码对应的提示
	/// </summary>
	private static Dictionary<string,string> errorTexts = new Dictionary<string, string>() {
		{Globe.StringEncryption("101"),"该角色名已被使用"},
		{Globe.StringEncryption("102"),"角色名不能为空"},
		{Globe.StringEncryption("103"),"点券不足"},
		{Globe.StringEncryption("104"),"登录已失效，请重新登录"},
		{Globe.StringEncryption("105"),"金币不足"},
		{Globe.StringEncryption("106"),"体力不足"},
		{Globe.StringEncryption("107"),"次数不足"},
		{Globe.StringEncryption("108"),"刷新冷却中"},
		{Globe.StringEncryption("109"),"扫荡券不足"},
		{Globe.StringEncryption("110"),"尚未通关"},
		{Globe.StringEncryption("111"),"宝箱已经打开过了"},
		{Globe.StringEncryption("112"),"兑换码无效或已使用"},
		{Globe.StringEncryption("113"),"今日购买次数已用完"},
		{Globe.StringEncryption("114"),"奖励已经领取过了"},
		{Globe.StringEncryption("115"),"任务尚未完成"},
		{Globe.StringEncryption("116"),"已达到最高品质"},
		{Globe.StringEncryption("117"),"材料不足"},
		{Globe.StringEncryption("118"),"正在挖矿中"},
		{Globe.StringEncryption("119"),"没有找到正在挖矿的玩家"},
		{Globe.StringEncryption("120"),"没有可领取的收益"},
		{Globe.StringEncryption("121"),"公会人数已满"},
		{Globe.StringEncryption("122"),"没有权限"},
		{Globe.StringEncryption("123"),"会长不能退出公会"},
		{Globe.StringEncryption("124"),"公会名不能为空"},
		{Globe.StringEncryption("125"),"该公会名已被使用"},
		{Globe.StringEncryption("126"),"活动尚未开启"},
		{Globe.StringEncryption("127"),"已经参加过了"},
		{Globe.StringEncryption("128"),"该物品已经购买过了"},
	};

	/// <summary>
	/// Requires scene objects named UICamera and BackGroundAudio, plus LoadingPanel and TipsPanel
	/// children under UICamera. Each Find result is dereferenced immediately.
	/// </summary>
	void Awake() {
		Globe.gameCore = gameObject;
		Globe.UICamera = GameObject.Find("UICamera");
		Globe.LoadingPanel = Globe.UICamera.transform.Find("LoadingPanel").gameObject;
		Globe.tipsPanel = Globe.UICamera.transform.Find("TipsPanel").gameObject;
		Globe.BackGroundAudio = GameObject.Find("BackGroundAudio").GetComponent<AudioSource>();
	}

	void Start() {
		Globe.SetLoadingPanelAtive();
		// The listener is registered before login, so the platform result is delivered by name to
		// UserExternalCall on this component.
		AnySDKUser.getInstance().setListener(this,"UserExternalCall");
		AnySDKUser.getInstance().login();
	}

	/// <summary>
	/// 返回码的提示文字
	/// </summary>
	private string ErrorText(string code) {
		// Keys are MD5 hashes of the plain codes, so a server code is matched in hashed form. For
		// example, the hash of "103" gives "点券不足", and any unlisted code gets the generic message
		// below.
		if(errorTexts.ContainsKey(code)) {
			return errorTexts[code];
		}
		return "操作失败，请稍后再试";
	}

	/// <summary>
	/// 错误提示 (主界面或创建角色界面，都没有时直接显示提示界面)
	/// </summary>
	void ErrorOpereteController(string txt) {
		// MainPanel takes the message whenever it exists, even if it is inactive. CreatCharPanel
		// is used only while it is active. Otherwise the text goes into the tips panel's "Label"
		// child and the loading panel is hidden.
		if(Globe.MainPanel != null) {
			Globe.MainPanel.SendMessage("ErrorOperete",txt);
		}
		else if(Globe.CreatCharPanel != null && Globe.CreatCharPanel.activeSelf) {
			Globe.CreatCharPanel.SendMessage("ErrorOperete",txt);
		}
		else {
			Globe.tipsPanel.transform.Find("Label").GetComponent<UILabel>().text = txt;
			Globe.tipsPanel.SetActive(true);
			Globe.SetLoadingPanelInAtive();
		}
	}
}
