/*
 * Union screens in GameController: most methods only relay a request by SendMessage to the
 * matching *Model handler on the same GameObject. The completion handlers check the returned code,
 * show an error text through ErrorOpereteController on failure, and on success drive the union
 * panels held in Globe. Transferring the leader and dissolving the union are two-step. While
 * httpConnectType still holds the matching value, the first call only shows a confirmation. The
 * request is sent on a later call, once that value has been changed back.
 */
using UnityEngine;
using _BaseData;

public partial class GameController : MonoBehaviour {

	#region 公会列表和创建
	void ShowAllUnionController() {
		gameObject.SendMessage("ShowAllUnionModel");
	}

	/// <summary>
	/// 没有公会时打开公会列表，否则打开我的公会
	/// </summary>
	void ShowAllUnionCompleteController(string code) {
		// Any code other than succeedCode shows its error text and returns, so no panel is opened
		// or hidden.
		if(code != succeedCode) {
			ErrorOpereteController(ErrorText(code));
			return;
		}
		// A unionId of 0 means the player has no union. The my-union panel is hidden if it exists,
		// and the union list opens instead.
		if(MainPlayer.mainPlayer.unionId == 0) {
			if(Globe.MyUnionPanel != null) {
				Globe.MyUnionPanel.SetActive(false);
			}
			Globe.MainPanel.SendMessage("ShowAllUnion");
			Globe.JoinUnionPanel.SendMessage("JoinUnionListOpen");
		}
		else {
			Globe.MainPanel.SendMessage("ShowMyUnionSucceed");
			Globe.MyUnionPanel.SendMessage("MyUnionOpen");
		}
	}

	/// <summary>
	/// 据点的占领公会
	/// </summary>
	void GetBaseOwnerController() {
		gameObject.SendMessage("GetBaseOwnerModel");
	}

	/// <summary>
	/// 申请加入或撤销申请 (joinUnionId)
	/// </summary>
	void ApplyUnionController() {
		gameObject.SendMessage("ApplyUnionModel");
	}

	/// <summary>
	/// 创建公会 (creatUnionName, creatUnionIcon, creatUnionNotice)
	/// </summary>
	void CreatUnionController() {
		gameObject.SendMessage("CreatUnionModel");
	}
	#endregion

	#region 我的公会
	void ChangeUnionNoticeController() {
		gameObject.SendMessage("ChangeUnionNoticeModel");
	}

	void OpenUnionDonateController() {
		gameObject.SendMessage("OpenUnionDonateModel");
	}

	void DonateMaterialController(string button) {
		// The pressed button's name is passed through unchanged as the argument of the model
		// message.
		gameObject.SendMessage("DonateMaterialModel",button);
	}

	void EnterSkillOrPetController() {
		gameObject.SendMessage("EnterSkillOrPetModel");
	}

	void SkillPetDonateMaterialController(string kind) {
		gameObject.SendMessage("SkillPetDonateMaterialModel");
	}

	void GetUnionGoldCountController() {
		gameObject.SendMessage("GetUnionGoldCountModel");
	}

	void GetUnionGoldController() {
		gameObject.SendMessage("GetUnionGoldModel");
	}

	void GetUnionRecordController() {
		gameObject.SendMessage("GetUnionRecordModel");
	}

	void ManagerJoinCheckController() {
		gameObject.SendMessage("ManagerJoinCheckModel");
	}

	void AllowOrNotJoinUnionController() {
		gameObject.SendMessage("AllowOrNotJoinUnionModel");
	}

	void DeleteUnionMemberManagerController() {
		gameObject.SendMessage("DeleteUnionMemberManagerModel");
	}

	/// <summary>
	/// 调整职位 转让会长先确认，确定后(httpConnectType已改回Normal)再请求
	/// </summary>
	void UnionChangeLimitController() {
		// On the first call the type is still changeUnionLimit, so only a confirmation naming the
		// chosen member is shown. The name is looked up in myUnionMemberList by
		// unionManagerCharID, so that member must be in the list or the lookup fails. Nothing is
		// sent until the method is called again with a different type.
		if(MainPlayer.mainPlayer.httpConnectType == HttpConnectType.changeUnionLimit) {
			ErrorOpereteController("确定将会长转让给" + MainPlayer.mainPlayer.myUnionMemberList[MainPlayer.mainPlayer.unionManagerCharID].charName + "吗？");
			return;
		}
		gameObject.SendMessage("UnionChangeLimitModel");
	}

	void QuitUnionController() {
		gameObject.SendMessage("QuitUnionModel");
	}

	/// <summary>
	/// 解散公会 先确认，确定后(httpConnectType已改回Normal)再请求，完成后回到公会列表
	/// </summary>
	void DissolveUnionController() {
		// Same two-step pattern as the leader transfer: confirm first, then send
		// DissolveUnionModel on the next call.
		if(MainPlayer.mainPlayer.httpConnectType == HttpConnectType.dissolveUnion) {
			ErrorOpereteController("确定解散公会吗？");
			return;
		}
		gameObject.SendMessage("DissolveUnionModel");
	}

	/// <summary>
	/// 公会请求完成 成功时通知我的公会界面
	/// </summary>
	void UnionCompleteController(string result) {
		// result is expected as "code,messageName". For example, "X,Foo" with X equal to
		// succeedCode sends "Foo" to MyUnionPanel. On success the string must contain a comma,
		// because element 1 is read.
		string[] codeAndMessage = result.Split(',');
		if(codeAndMessage[0] == succeedCode) {
			Globe.MyUnionPanel.SendMessage(codeAndMessage[1]);
		}
		else {
			ErrorOpereteController(ErrorText(codeAndMessage[0]));
		}
	}
	#endregion
}
