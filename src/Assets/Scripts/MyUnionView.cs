/*
 * Drives the guild ("union") window. The main page shows members and activity logs, and side
 * panels cover donation, the research center, salary, battle records, applicant review, member
 * management and activity settings. Most buttons follow one pattern: the click handler shows the
 * loading panel, sets fields on MainPlayer.mainPlayer and sends a named message to Globe.gameCore.
 * A matching ...Succeed method, which has no caller in this class, then reads
 * MainPlayer.mainPlayer, rebuilds the affected rows and hides the loading panel. Rows are prefabs
 * placed under a UIGrid and tracked in lists or dictionaries, so each rebuild can destroy the old
 * rows before creating new ones. Member rows and log rows encode their meaning in their GameObject
 * names, and later click handlers parse those names.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using _BaseData;

public class MyUnionView : MonoBehaviour {

	public UILabel mainUnionName;
	public UILabel mainUnionId;
	public UILabel mainUnionMemberCount;
	public UILabel mainUnionLevel;
	public UILabel mainUnionBuild;
	public UILabel mainMyBuild;

	public UIInput mainNotice;
	public UIButton mainUnionActivity;
	public UIButton mainUnionMember;
	public UIButton mainUnionShop;
	public UIButton mainResearchCenter;
	public UIButton mainUnionPoint;
	public UIButton mainUnionDonation;


	

	/// <summary>
	/// Prefab for one member row. MyUnionOpen and CheckJoinUnionSucceed clone it under
	/// mainMemberItemPanel and name each clone with a one-digit rank followed by the char id.
	/// </summary>
	public GameObject mainInstanceMemberObj;
	public GameObject mainInstanceLogObj;


	public Transform mainMemberItemPanel;
	public Transform mainLogItemPanel;

	public UISprite mainUnionIcon;

	public UIButton mainChangeNoticeOk;

	/// <summary>
	/// Research-center rows built by EnterSkillOrPetSucceed, each named with its skill id.
	/// SkillPetDonateMaterialSucceed finds the row to redraw by comparing these names.
	/// </summary>
	List<GameObject> unionSkillObj = new List<GameObject>();

	//捐赠排行榜
	List<GameObject> donateItemList = new List<GameObject>();

	//公会成员list
	Dictionary<int,GameObject> unionMemberItem = new Dictionary<int, GameObject>();

	//公会日志
	Dictionary<string,GameObject> unionLogItemDict = new Dictionary<string, GameObject>();
	/// <summary>
	/// Keeps the same keys as unionLogItemDict so that every log row can be destroyed by walking a
	/// list. Both collections must be changed together.
	/// </summary>
	List<string> unionLogItemNameList = new List<string>();

	//验证相关
	public GameObject newJoinCheckSprite;//玩家申请红点
	/// <summary>
	/// Applicant rows, each named with the applicant's char id. CheckJoinUnionSucceed matches those
	/// names against unionCheckCharId.
	/// </summary>
	List<GameObject> checkMemberItemList = new List<GameObject>();//验证列表
	/// <summary>
	/// Holds the accept (index 0) and reject (index 1) buttons of the applicant row built last.
	/// ManagerJoinUnionCheckOpen overwrites it for every row.
	/// </summary>
	UIButton[] allowOrNot = new UIButton[2];

	public UIButton mainGetGoldButton;//领取工资
	public UIButton mainUninonActivityRecordButton;//公会日志
	public UIButton mainUninonActivityManagerButton;//管理活动开放时间面板
	public UIButton mainUnionActivityStateButton;//三个活动状态面板
	public UIButton mainUnionQuitUnionButton;//退出公会
	public UIButton mainUnionDissolveUnionButton;//解散公会
	public UIButton mainUnionCheckButton;//审核按钮
	public UIButton mainUnionInviteButton;//邀请按钮
	
	//活动设置监听
	public List<InitMyUnionItemView> acitveManagerInitItemView = new List<InitMyUnionItemView>();
	/// <summary>
	/// Each button's GameObject name selects the branch in SettingActivityMonster, so the names
	/// must match its cases.
	/// </summary>
	public List<UIButton> acitveManagerSettingButton = new List<UIButton>();
	
	//扩建面板
	public GameObject ResearchCenterPanel;
	public GameObject researchCenterInstanceObj;
	public Transform researchCenterItemPanel;
	public UILabel researchCenterDonateLabel;
	
	//捐赠面板
	public GameObject donatePanel;
	public UILabel donateUnionName;
	public UILabel donateUnionIdLabel;
	public UILabel donateUnionMemberCount;
	public UILabel donateUnionBuild;
	public UILabel donateMyDonate;
	public UILabel donateUnionLv;
	public UISlider donateBuildSlider;
	/// <summary>
	/// Start hooks the first four entries by index, so the list needs at least four. Each button's
	/// name is passed on as the donation message argument.
	/// </summary>
	public List<UIButton> donateButton;
	public Transform donateRankItemPanel;
	public GameObject donateRankItem;
	public UISprite donateUnionIcon;
	public UILabel donateSliderBuildLabel;
	
	static Dictionary<string, int> dt;
	
	
	//验证面板
	public GameObject joinCheckPanel;
	public GameObject noJoinChenkBg;
	public GameObject checkMemberItem;
	public Transform checkMemberItemPanel;
	public UIGrid checkPanelGrid;

	//管理面板
	public GameObject managerItem;
	public UIButton deleteUnionMemberButton;
	public UIButton privateLetterButton;
	public InitMyUnionItemView managerItemHeadView;
	public UILabel managerItemContribute;
	public UILabel managerItemTactical;
	public UIPopupList managerItemPopupList;

	//公会活动设置面板
	public GameObject acitveManagerPanel;
	public UILabel acitveUnionMemberCountLabel;
	public UIButton acitveManagerPanelCloseButton;
	
	//总动员面板
	public UILabel unionBattleMemberCountLabel;
	public GameObject unionBattleSettingPanel;
	public UIButton nextButton;
	public UIButton previousButton;	

	//工资界面
	public List<GameObject> unionBttleUnionList = new List<GameObject>();
	/// <summary>
	/// Paired by index with unionBttleUnionList. Both lists need 15 entries, because the paging
	/// code fills slots 0 to 14.
	/// </summary>
	public List<UILabel> unionBattleUnionNameList = new List<UILabel>();
	public GameObject getGameObj;
	public UILabel buildOutPutLabel;
	public UILabel attackOutPutLabel;
	public UILabel loseLabel;
	public UILabel myGetGoldLabel;
	public UILabel pointOutPutLabel;
	public UILabel unionGoldLabel;
	public UILabel unionJobLabel;
	public UIButton getButton;

	//战报界面
	public GameObject recordPanel;
	public UILabel recordUnionMemberCount;
	public UILabel recordUnionAttackSucceed;
	public UILabel recordUnionAttackFail;
	public UILabel recordUnionAttackGetGold;
	public UILabel recordUnionDefendSucceed;
	public UILabel recordUnionDefendFail;
	public UILabel recordUnionDefendLossGold;
	/// <summary>
	/// Battle-record rows keyed by record id. GetUnionRecordSucceed only adds ids it has not seen,
	/// and nothing here clears the dictionary, so rows persist across openings.
	/// </summary>
	Dictionary<int,GameObject> recordItemDict = new Dictionary<int, GameObject>();
	public GameObject recordInstanceObj;
	public Transform recordItemPanel;

	//UI父物体细节设置
	void Awake()
	{
		// Parents the window under the UI camera and resets its local transform, so it appears at
		// the camera origin at unit scale whatever the prefab held.
		gameObject.transform.parent = Globe.UICamera.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = new Vector3(1f,1f,1f);
		gameObject.transform.localEulerAngles = new Vector3(0,0,0);
	}
	
	// Use this for initialization
	void Start () {
		// All click handlers are added with +=, and Start runs once per component, so each button
		// gets exactly one handler.
		UIEventListener.Get(mainUnionMember.gameObject).onClick += UnionMemberButtonClick;
		UIEventListener.Get(mainUnionActivity.gameObject).onClick += UnionActivityButtonClick;
		UIEventListener.Get(mainUnionShop.gameObject).onClick += UnionShopOpen;
		UIEventListener.Get(mainResearchCenter.gameObject).onClick += ResearchCenterOpen;
		UIEventListener.Get(mainUnionPoint.gameObject).onClick += UnionBuildButtonClick;
		UIEventListener.Get(mainUnionDonation.gameObject).onClick += UnionDonationButtonClick;
		UIEventListener.Get(mainChangeNoticeOk.gameObject).onClick += ChangeUnionNoticeButtonClick;

		UIEventListener.Get(mainUnionCheckButton.gameObject).onClick += ManagerJoinUnionCheckButtonClick;
		// Also subscribes to the static events PublicStaticFunction._unionActivityStart and
		// MainView._closeUnionActivity. Those events then reference this instance.
		PublicStaticFunction._unionActivityStart += UnionActivityStart;


		UIEventListener.Get(deleteUnionMemberButton.gameObject).onClick += DeleteUnionMemberManager;
		UIEventListener.Get(mainUnionQuitUnionButton.gameObject).onClick += QuitUnionButtonClick;
		UIEventListener.Get(mainUnionDissolveUnionButton.gameObject).onClick += DissolveUnionButtonClick;
		UIEventListener.Get(mainUninonActivityManagerButton.gameObject).onClick += ActivityManagerOpen;
		for(int i = 0;i < acitveManagerSettingButton.Count;i++)
		{
			UIEventListener.Get(acitveManagerSettingButton[i].gameObject).onClick += SettingActivityMonster;
		}
		UIEventListener.Get(acitveManagerPanelCloseButton.gameObject).onClick += ActivityManagerPanelClose;
		for(int i = 0;i < unionBttleUnionList.Count;i++)
		{
			UIEventListener.Get(unionBttleUnionList[i]).onClick += SettingAgainstUnion;
		}
		// Assumes donateButton has at least four entries; a shorter list throws here.
		for(int i = 0;i < 4;i++)
		{
			UIEventListener.Get(donateButton[i].gameObject).onClick += DonateButtonClick;
		}

		UIEventListener.Get(mainGetGoldButton.gameObject).onClick += MainGetGoldButtonClick;
		UIEventListener.Get(getButton.gameObject).onClick += GetMyGoldEveryDay;
		UIEventListener.Get(mainUninonActivityRecordButton.gameObject).onClick += MainUninonActivityRecordButtonClick;
		MainView._closeUnionActivity += UnionActivityClose;
	}


	void MainUninonActivityRecordButtonClick(GameObject go)
	{
		// The response arrives at GetUnionRecordSucceed, which fills and opens recordPanel.
		Globe.SetLoadingPanelAtive();
		Globe.gameCore.SendMessage("GetUnionRecordController");
	}

	public void MainGetGoldButtonClick(GameObject go)
	{
		// Sets the building type on the shared request object before sending, so the controller
		// reads it from MainPlayer rather than from a message argument.
		MainPlayer.mainPlayer.currentRequestUnionBuildingData.buildType_id = 341007;
		Globe.gameCore.SendMessage("GetUnionGoldCountController");
		Globe.SetLoadingPanelAtive();
	}

	/// <summary>
	/// Salary response: copies the six salary figures into their labels and opens getGameObj.
	/// </summary>
	void GetUnionGoldCountSucceed()
	{
		buildOutPutLabel.text = MainPlayer.mainPlayer.salaryBuildOutPutGold.ToString();
		attackOutPutLabel.text = MainPlayer.mainPlayer.salaryAttackOutPutGold.ToString();
		loseLabel.text = MainPlayer.mainPlayer.salaryLoseGold.ToString();
		myGetGoldLabel.text = MainPlayer.mainPlayer.salaryMyGetGoldGold.ToString();
		pointOutPutLabel.text = MainPlayer.mainPlayer.salaryPointOutPutGold.ToString();
		unionGoldLabel.text = MainPlayer.mainPlayer.salaryUnionGoldGold.ToString();
		// Maps unionJob 1 to 4 to four rank captions. Any other value leaves the previous caption
		// in place.
		switch(MainPlayer.mainPlayer.unionJob)
		{
		case 1:
			unionJobLabel.text = "(会长)";
			break;
		case 2:
			unionJobLabel.text = "(长老)";
			break;
		case 3:
			unionJobLabel.text = "(精英)";
			break;
		case 4:
			unionJobLabel.text = "(成员)";
			break;
		default:
			break;
		}
		// The claim button is enabled only when the player's share is nonzero. For example, a
		// share of 0 greys it out, and 120 enables it.
		if(MainPlayer.mainPlayer.salaryMyGetGoldGold == 0)
		{
			getButton.isEnabled = false;
		}
		else
		{
			getButton.isEnabled = true;
		}
		getGameObj.SetActive(true);
		Globe.SetLoadingPanelInAtive();
	}

	void GetMyGoldEveryDay(GameObject sender)
	{
		Globe.SetLoadingPanelAtive();
		Globe.gameCore.SendMessage("GetUnionGoldController");
	}
	/// <summary>
	/// After a successful claim the personal share is shown as 0 and the button disabled, while the
	/// guild total is re-read from MainPlayer.
	/// </summary>
	void GetUnionGoldSucceed()
	{
		Globe.SetLoadingPanelInAtive();
		myGetGoldLabel.text = "0";
		unionGoldLabel.text = MainPlayer.mainPlayer.salaryUnionGoldGold.ToString();
		getButton.isEnabled = false;
	}

	//捐赠
	void DonateButtonClick(GameObject go)
	{
		Globe.SetLoadingPanelAtive();
		MainPlayer.mainPlayer.currentRequestUnionBuildingData.buildType_id = 341001;
		// The clicked button's name goes to the donate controller as the message argument, which
		// tells the four donate buttons apart.
		Globe.gameCore.SendMessage("DonateMaterialController",go.name);
	}
	/// <summary>
	/// Donation response: refreshes the donate panel, rebuilds the donation ranking and then
	/// updates the member row and main-page labels that show the same totals.
	/// </summary>
	void DonateMaterialSucceed()
	{
		Globe.SetLoadingPanelInAtive();
		donateUnionMemberCount.text = MainPlayer.mainPlayer.myUnionMemberList.Count + "/" + MainPlayer.mainPlayer.myUnionData.uniom_MaxMember;
		donateUnionBuild.text = MainPlayer.mainPlayer.myUnionData.union_Build.ToString();
		donateMyDonate.text = MainPlayer.mainPlayer.myUnionBuild.ToString();
		donateUnionLv.text = "Lv." + MainPlayer.mainPlayer.myUnionData.union_Lv.ToString();
		donateSliderBuildLabel.text = MainPlayer.mainPlayer.myUnionData.union_Build.ToString();
		// The level-config key is built by appending the guild level to the digits 341001. Level 3
		// gives int.Parse("3410013") = 3410013. If that key is missing, the slider falls back to
		// 0.
		if(BaseData.dict_UnionBuildLvConfig.ContainsKey(int.Parse("341001" + MainPlayer.mainPlayer.myUnionData.union_Lv.ToString()))){
			// Progress is build points divided by buildNeedExp as floats. For example, 500 / 2000
			// sets the slider to 0.25.
			donateBuildSlider.value = (float)MainPlayer.mainPlayer.myUnionData.union_Build/(float)BaseData.dict_UnionBuildLvConfig[int.Parse("341001" + MainPlayer.mainPlayer.myUnionData.union_Lv.ToString())].buildNeedExp;
		}
		else
		{
			donateBuildSlider.value = 0;
		}
		
		// Destroys the previous ranking rows first so that repeated donations do not stack
		// duplicates.
		for(int i = 0;i < donateItemList.Count;i ++)
		{
			Destroy(donateItemList[i]);
		}
		donateItemList.Clear();
		
		// Places are numbered in the enumeration order of myUnionMemberList, with 1 for the first
		// member. No sort happens here, so the ranking order is whatever that dictionary yields.
		int place = 1;
		foreach(KeyValuePair<int,CharBaseData> pair in MainPlayer.mainPlayer.myUnionMemberList)
		{
			GameObject obj = Instantiate(donateRankItem) as GameObject;
			obj.transform.parent = donateRankItemPanel;
			obj.transform.localScale = new Vector3(1f,1f,1f);
			obj.transform.localPosition = new Vector3(0f,0f,0f);
			obj.transform.localEulerAngles = new Vector3(0f,0f,0f);
			obj.GetComponent<InitDonateRankView>().Init(place,pair.Value.charName,pair.Value.union_donate);
			obj.name = place.ToString();
			place++;
			donateRankItemPanel.GetComponent<UIGrid>().repositionNow = true;
			donateItemList.Add(obj);

			// Only the local player's member row is redrawn with the new donation. This indexer
			// expects MyUnionOpen to have already created that row.
			if(pair.Key == MainPlayer.mainPlayer.charID)
			{
				unionMemberItem[MainPlayer.mainPlayer.charID].GetComponent<InitMyUnionItemView>().InitMyUnionItem(pair.Value.charSex,pair.Value.charJob,pair.Value.charLevel,pair.Value.charName,pair.Value.union_limit,pair.Value.vip_level,pair.Value.union_donate);
			}
		}
		mainUnionMemberCount.text =  MainPlayer.mainPlayer.myUnionMemberList.Count + "/" + MainPlayer.mainPlayer.myUnionData.uniom_MaxMember;
		mainUnionBuild.text = MainPlayer.mainPlayer.myUnionData.union_Build.ToString();
		mainUnionLevel.text = "Lv." + MainPlayer.mainPlayer.myUnionData.union_Lv.ToString();
		mainMyBuild.text = MainPlayer.mainPlayer.myUnionBuild.ToString();
	}

	//工会活动开关
	void ActivityManagerOpen(GameObject sender)
	{
		// Uses union_CurreutMember from the guild data, while other labels count
		// myUnionMemberList.
		acitveUnionMemberCountLabel.text = MainPlayer.mainPlayer.myUnionData.union_CurreutMember  + "/" + MainPlayer.mainPlayer.myUnionData.uniom_MaxMember;
		for(int i = 0;i < acitveManagerInitItemView.Count;i ++){
			// Each activity row's GameObject name must parse as an int, because that number is the
			// id the row initialises from.
			acitveManagerInitItemView[i].InitActivityManagerItem(int.Parse(acitveManagerInitItemView[i].gameObject.name));	
		}
		acitveManagerPanel.SetActive(true);
	}
	//设置怪物
	void SettingActivityMonster(GameObject sender)
	{
		// The clicked button's name picks the activity: "1000" and "2000" open selection panels,
		// and "3000" requests the list of all guilds.
		switch (sender.name){
		case "1000":
			// The panel is created once from Globe.allUiObject, and later clicks only reactivate
			// the cached instance. OpenSucceed is sent in both cases.
			if(Globe.ExpeditionSelectBossPanel == null)
			{
				Globe.ExpeditionSelectBossPanel = Instantiate(Globe.allUiObject["ExpeditionSelectBossPanel"]) as GameObject;
			}
			else
			{
				Globe.ExpeditionSelectBossPanel.SetActive(true);
			}
			if(Globe.ExpeditionSelectBossPanel != null)
			{
				Globe.ExpeditionSelectBossPanel.SendMessage("OpenSucceed");
			}
			break;

		case "2000":
			// Unlike the "1000" branch, OpenSucceed is sent only right after the panel is created.
			// A reactivated panel receives no message.
			if(Globe.BaseWarSelectPanel == null)
			{
				Globe.BaseWarSelectPanel = Instantiate(Globe.allUiObject["BaseWarSelectPanel"]) as GameObject;
				if(Globe.BaseWarSelectPanel != null)
				{
					Globe.BaseWarSelectPanel.SendMessage("OpenSucceed");
				}
			}
			else
			{
				Globe.BaseWarSelectPanel.SetActive(true);
			}
			break;

		case "3000":
			Globe.SetLoadingPanelAtive();
			// The guild list arrives at RequestAllUnionSucceed, which fills the 15-slot opponent
			// picker.
			Globe.gameCore.SendMessage("RequestAllUnionController");
			break;
		}
	}

	/// <summary>
	/// Redraws every activity row after the chosen monster is saved, using the same name-as-id rule
	/// as ActivityManagerOpen.
	/// </summary>
	void SaveAcitivityMonsterSucceed()
	{
		for(int i = 0;i < acitveManagerInitItemView.Count;i ++){
			acitveManagerInitItemView[i].InitActivityManagerItem(int.Parse(acitveManagerInitItemView[i].gameObject.name));
			
		}
	}

	//关闭活动开关面板
	void ActivityManagerPanelClose(GameObject sender)
	{
		acitveManagerPanel.SetActive(false);
	}


	//获取所有公会
	void RequestAllUnionSucceed()
	{
		Globe.SetLoadingPanelInAtive();
		unionBattleMemberCountLabel.text = MainPlayer.mainPlayer.myUnionData.union_CurreutMember + "/" + MainPlayer.mainPlayer.myUnionData.uniom_MaxMember;
		if(MainPlayer.mainPlayer.allUnionDict.Count <= 15)
		{
			nextButton.gameObject.SetActive(false);
			previousButton.gameObject.SetActive(false);
			int i = 0;
			// Slots follow the enumeration order of allUnionDict. Each slot's GameObject name
			// becomes the guild id that SettingAgainstUnion later sends.
			foreach(KeyValuePair<int,UnionConf> pair in MainPlayer.mainPlayer.allUnionDict){
				unionBattleUnionNameList[i].text = pair.Value.union_Name;
				unionBttleUnionList[i].name = pair.Value.union_Id.ToString();
				unionBttleUnionList[i].SetActive(true);
				i++;
			}
			// Hides the leftover slots. For example, 9 guilds leave slots 9 to 14 inactive.
			for(int j = MainPlayer.mainPlayer.allUnionDict.Count;j < 15;j ++){
				unionBttleUnionList[j].SetActive(false);
			}
		}
		else
		{
			// Copies the keys into a list so that page offsets can index guilds by position.
			List<int> unionIdList = new List<int>(MainPlayer.mainPlayer.allUnionDict.Keys);
			for(int i = 0;i < 15;i ++){
				unionBattleUnionNameList[i].text = MainPlayer.mainPlayer.allUnionDict[unionIdList[i]].union_Name;
				unionBttleUnionList[i].name = MainPlayer.mainPlayer.allUnionDict[unionIdList[i]].union_Id.ToString();
				unionBttleUnionList[i].SetActive(true);
			}
			previousButton.gameObject.SetActive(false);
			nextButton.gameObject.SetActive(true);
		}
		unionBattleSettingPanel.SetActive(true);
	}
	
	/// <summary>
	/// One-based page index of the opponent picker. Slot j on page p shows guild (p-1)*15 + j.
	/// </summary>
	int currentPage = 1;//当前页
	/// <summary>
	/// Steps back one page and refills all 15 slots. Page 1 hides the Previous button. Every
	/// earlier page is full, so no slot is hidden here.
	/// </summary>
	void PreviousButtonClick(GameObject sender)
	{
		currentPage --;
		if(currentPage == 1)
		{
			previousButton.gameObject.SetActive(false);
		}
		List<int> unionIdList = new List<int>(MainPlayer.mainPlayer.allUnionDict.Keys);				

		int j = 0;
		for(int i = (currentPage - 1) *15;i < currentPage * 15;i ++){
			unionBattleUnionNameList[j].text = MainPlayer.mainPlayer.allUnionDict[unionIdList[i]].union_Name;
			unionBttleUnionList[j].name = MainPlayer.mainPlayer.allUnionDict[unionIdList[i]].union_Id.ToString();
			unionBttleUnionList[j].SetActive(true);
			j ++;
		}
		nextButton.gameObject.SetActive(true);
	}
	/// <summary>
	/// Steps forward one page. With 37 guilds, page 3 has 37 - 30 = 7 entries, so guilds 30 to 36
	/// fill slots 0 to 6 and slots 7 to 14 are hidden, while Next is turned off.
	/// </summary>
	void NextButtonClick(GameObject sender)
	{
		previousButton.gameObject.SetActive(true);
		currentPage ++;
		List<int> unionIdList = new List<int>(MainPlayer.mainPlayer.allUnionDict.Keys);
		// Counts the guilds left from this page's first index and treats 15 or fewer as the last
		// page.
		if(MainPlayer.mainPlayer.allUnionDict.Count - (currentPage - 1) * 15 <= 15)
		{
			nextButton.gameObject.SetActive(false);
			int j = 0;
			// Last-page slots are renamed and relabelled without SetActive(true). They rely on
			// still being active from the page before.
			for(int i = (currentPage - 1) *15;i < MainPlayer.mainPlayer.allUnionDict.Count;i ++){
				unionBattleUnionNameList[j].text = MainPlayer.mainPlayer.allUnionDict[unionIdList[i]].union_Name;
				unionBttleUnionList[j].name = MainPlayer.mainPlayer.allUnionDict[unionIdList[i]].union_Id.ToString();
				j ++;
			}
			for(int k = MainPlayer.mainPlayer.allUnionDict.Count -  (currentPage - 1) *15;k < 15;k ++){
				unionBttleUnionList[k].SetActive(false);
			}
		}
		else
		{
			int j = 0;
			for(int i = (currentPage - 1) * 15;i < currentPage * 15;i ++){
				unionBattleUnionNameList[j].text = MainPlayer.mainPlayer.allUnionDict[unionIdList[i]].union_Name ;
				unionBttleUnionList[j].name = MainPlayer.mainPlayer.allUnionDict[unionIdList[i]].union_Id.ToString();
				unionBttleUnionList[j].SetActive(true);
				j ++;
			}
			nextButton.gameObject.SetActive(true);
		}
	}
	/// <summary>
	/// Sends the clicked slot's name, which is a guild id, as the chosen opponent.
	/// </summary>
	void SettingAgainstUnion(GameObject sender)
	{
		Globe.SetLoadingPanelAtive();
		Globe.gameCore.SendMessage("SettingAgainstUnionController",sender.name);
	}
	/// <summary>
	/// After the opponent is saved, the activity rows are redrawn and the picker closed.
	/// </summary>
	void SettingAgainstUnionSucceed()
	{
		Globe.SetLoadingPanelInAtive();
		for(int i = 0;i < acitveManagerInitItemView.Count;i ++){
			acitveManagerInitItemView[i].InitActivityManagerItem(int.Parse(acitveManagerInitItemView[i].gameObject.name));
		}
		unionBattleSettingPanel.SetActive(false);
	}



	//修改公告
	void ChangeUnionNoticeButtonClick(GameObject sender)
	{
		// Copies the input text into unionNewNotice before sending, because the controller is not
		// given the text as an argument.
		Globe.LoadingPanel.SetActive(true);
		MainPlayer.mainPlayer.unionNewNotice = mainNotice.value;
		Globe.gameCore.SendMessage("ChangeUnionNoticeController");
	}
	/// <summary>
	/// Only hides the loading panel; the notice already shows the edited text.
	/// </summary>
	void ChangeUnionNoticeSucceed()
	{
		Globe.LoadingPanel.SetActive(false);
	}
	//工会捐赠界面打开
	void UnionDonationButtonClick(GameObject go)
	{
		Globe.SetLoadingPanelAtive();
		Globe.gameCore.SendMessage("OpenUnionDonateController");
	}
	/// <summary>
	/// Opening the donate panel draws the same figures and ranking as DonateMaterialSucceed, but it
	/// also sets the icon and name and activates the panel.
	/// </summary>
	void OpenUnionDonateSucceed()
	{
		donateUnionIcon.spriteName = MainPlayer.mainPlayer.myUnionData.union_Icon;
		donateUnionName.text =  MainPlayer.mainPlayer.myUnionData.union_Name + "(Lv:" + MainPlayer.mainPlayer.myUnionData.union_Lv + ")";
		donateUnionIdLabel.text = MainPlayer.mainPlayer.myUnionData.union_Id.ToString();
		donateUnionMemberCount.text = MainPlayer.mainPlayer.myUnionMemberList.Count + "/" + MainPlayer.mainPlayer.myUnionData.uniom_MaxMember;
		donateUnionBuild.text = MainPlayer.mainPlayer.myUnionData.union_Build.ToString();
		donateMyDonate.text = MainPlayer.mainPlayer.myUnionBuild.ToString();
		donateUnionLv.text = "Lv." + MainPlayer.mainPlayer.myUnionData.union_Lv.ToString();
		// Same key rule as in DonateMaterialSucceed: "341001" plus the level, with a slider of 0
		// when no config row matches.
		if(BaseData.dict_UnionBuildLvConfig.ContainsKey(int.Parse("341001" + MainPlayer.mainPlayer.myUnionData.union_Lv.ToString()))){
			donateBuildSlider.value = (float)MainPlayer.mainPlayer.myUnionData.union_Build/(float)BaseData.dict_UnionBuildLvConfig[int.Parse("341001" + MainPlayer.mainPlayer.myUnionData.union_Lv.ToString())].buildNeedExp;
		}
		else
		{
			donateBuildSlider.value = 0;
		}
		
		for(int i = 0;i < donateItemList.Count;i ++)
		{
			Destroy(donateItemList[i]);
		}
		donateItemList.Clear();
		
		
		int place = 1;
		// Ranking rows are numbered from 1 in myUnionMemberList order, as in
		// DonateMaterialSucceed, but the member rows are not redrawn here.
		foreach(KeyValuePair<int,CharBaseData> pair in MainPlayer.mainPlayer.myUnionMemberList)
		{
			GameObject obj = Instantiate(donateRankItem) as GameObject;
			obj.transform.parent = donateRankItemPanel;
			obj.transform.localScale = new Vector3(1f,1f,1f);
			obj.transform.localPosition = new Vector3(0f,0f,0f);
			obj.transform.localEulerAngles = new Vector3(0f,0f,0f);
			obj.GetComponent<InitDonateRankView>().Init(place,pair.Value.charName,pair.Value.union_donate);
			obj.name = place.ToString();
			place++;
			donateRankItemPanel.GetComponent<UIGrid>().repositionNow = true;
			donateItemList.Add(obj);

		}
		donateSliderBuildLabel.text = MainPlayer.mainPlayer.myUnionData.union_Build.ToString();
		donatePanel.SetActive(true);
		mainUnionMemberCount.text =  MainPlayer.mainPlayer.myUnionMemberList.Count + "/" + MainPlayer.mainPlayer.myUnionData.uniom_MaxMember;
		mainUnionBuild.text = MainPlayer.mainPlayer.myUnionData.union_Build.ToString();
		mainUnionLevel.text = "Lv." + MainPlayer.mainPlayer.myUnionData.union_Lv.ToString();
		Globe.SetLoadingPanelInAtive();
	}
	//建造界面
	void UnionBuildButtonClick(GameObject sender)
	{
		if(Globe.UnionBuildPanel == null)
		{
			Globe.UnionBuildPanel = Instantiate(Globe.allUiObject["UnionBuildPanel"]) as GameObject;
			Globe.UnionBuildPanel.SendMessage("OpenUnionBuildSucceed");
		}
		else
		{
			Globe.UnionBuildPanel.SetActive(true);
			Globe.UnionBuildPanel.SendMessage("OpenUnionBuildSucceed");
		}
	}
	public void ResearchCenterOpen(GameObject go)
	{
		// Stores the building type in the shared request object, which the controller reads when
		// the message arrives.
		MainPlayer.mainPlayer.currentRequestUnionBuildingData.buildType_id = 341005;
		Globe.SetLoadingPanelAtive();
		Globe.gameCore.SendMessage("EnterSkillOrPetController");
	}
	//打开攻会研究所回调
	void EnterSkillOrPetSucceed()
	{
		for(int i = 0;i < unionSkillObj.Count;i ++)
		{
			Destroy(unionSkillObj[i]);
		}
		unionSkillObj.Clear();
		researchCenterItemPanel.GetComponent<UIGrid>().repositionNow = true;
		foreach(KeyValuePair<int,int> pair in MainPlayer.mainPlayer.unionSkillAndLv)
		{
			GameObject obj = Instantiate(researchCenterInstanceObj) as GameObject;
			
			obj.transform.parent = researchCenterItemPanel;
			obj.transform.localPosition = new Vector3(0,0,0);
			obj.transform.localEulerAngles = new Vector3(0,0,0);
			obj.transform.localScale = new Vector3(1f,1f,1f);
			obj.name = pair.Key.ToString();
			unionSkillObj.Add(obj);
			
			UIButton img;
			
			// Config keys append the level to the skill id. A skill with id 42 at level 4 uses key
			// 424. Level 10 uses the level-9 row, and the button is disabled because that level is
			// the cap.
			if(pair.Value == 10){
				img = obj.GetComponent<InitUnionSkillPetView>().InitSkillPet(BaseData.dict_UnionBuildLvConfig[int.Parse(pair.Key.ToString() + "9")],BaseData.dict_UnionSkillConfig[pair.Key]);
				img.isEnabled = false;
			}
			else
			{
				img = obj.GetComponent<InitUnionSkillPetView>().InitSkillPet(BaseData.dict_UnionBuildLvConfig[int.Parse(pair.Key.ToString() + pair.Value.ToString())],BaseData.dict_UnionSkillConfig[pair.Key]);
			}
			// Rows are new objects on every rebuild, so each button gets one handler.
			UIEventListener.Get(img.gameObject).onClick += UnionSkillLevelUpClick;
		}
		researchCenterDonateLabel.text = MainPlayer.mainPlayer.charUnionDonate.ToString();
		researchCenterItemPanel.GetComponent<UIGrid>().repositionNow = true;
		ResearchCenterPanel.SetActive(true);
		Globe.SetLoadingPanelInAtive();
	}
	//升级
	void UnionSkillLevelUpClick(GameObject go)
	{
		// The clicked object's name must parse as the skill id; it is stored for
		// SkillPetDonateMaterialSucceed to match against.
		MainPlayer.mainPlayer.currentRequestUnionSkillPetData.buildType_id = int.Parse(go.name);
		Globe.gameCore.SendMessage("SkillPetDonateMaterialController","1");
		Globe.SetLoadingPanelAtive();
	}

	/// <summary>
	/// Fills the battle-record panel. NGUI colour tags such as [00ff00]…[-] colour the labels.
	/// Defence records pass "1" and attack records pass "0" as the first Init argument.
	/// </summary>
	void GetUnionRecordSucceed()
	{
		recordUnionMemberCount.text ="[fbff96]公会人数 : [-]" +  MainPlayer.mainPlayer.myUnionMemberList.Count + "/" + MainPlayer.mainPlayer.myUnionData.uniom_MaxMember 				+ "\n[fbff96]公会战力 :[-] " + MainPlayer.mainPlayer.unionAllTactical;
		recordUnionAttackSucceed.text ="[00ff00]胜[-]" + MainPlayer.mainPlayer.unionBattleAttackWinCount;
		recordUnionAttackFail.text = "[ff0000]败[-]" + MainPlayer.mainPlayer.unionBattleAttackFailCount;
		recordUnionAttackGetGold.text = "+" + MainPlayer.mainPlayer.unionBattleAttackGetGold.ToString();
		recordUnionDefendSucceed.text = "[00ff00]胜[-]" + MainPlayer.mainPlayer.unionBattleDefenderWinCount;
		recordUnionDefendFail.text = "[ff0000]败[-]" +  MainPlayer.mainPlayer.unionBattleDefenderFailCount;
		recordUnionDefendLossGold.text = "-" + MainPlayer.mainPlayer.unionBattleDefenderLoseGold.ToString();

		// Rows are added only for record ids not yet in recordItemDict, so reopening the panel
		// does not duplicate earlier rows.
		foreach(UnionBattleRecordConf conf in MainPlayer.mainPlayer.unionBattleDefenderRecord)
		{
			if(!recordItemDict.ContainsKey(conf.id))
			{
				GameObject obj = Instantiate(recordInstanceObj) as GameObject;
				obj.transform.parent = recordItemPanel.transform;
				obj.transform.localScale = new Vector3(1f,1f,1f);
				obj.transform.localPosition = new Vector3(0f,0f,0f);
				obj.transform.localEulerAngles = new Vector3(0f,0f,0f);
				obj.name = conf.id.ToString();
				obj.GetComponent<InitUnionRecordItemView>().Init("1",conf.unionName,conf.result,conf.gold);
				recordItemDict.Add(conf.id,obj);
				recordItemPanel.GetComponent<UIGrid>().repositionNow = true;
			}
		}

		foreach(UnionBattleRecordConf conf in MainPlayer.mainPlayer.unionBattleAttackRecord)
		{
			if(!recordItemDict.ContainsKey(conf.id))
			{
				GameObject obj = Instantiate(recordInstanceObj) as GameObject;
				obj.transform.parent = recordItemPanel.transform;
				obj.transform.localScale = new Vector3(1f,1f,1f);
				obj.transform.localPosition = new Vector3(0f,0f,0f);
				obj.transform.localEulerAngles = new Vector3(0f,0f,0f);
				obj.name = conf.id.ToString();
				obj.GetComponent<InitUnionRecordItemView>().Init("0",conf.unionName,conf.result,conf.gold);
				recordItemDict.Add(conf.id,obj);
				recordItemPanel.GetComponent<UIGrid>().repositionNow = true;
			}
		}
		
		recordPanel.SetActive(true);
		Globe.SetLoadingPanelInAtive();
	}

	//升级成功回调
	void SkillPetDonateMaterialSucceed()
	{
		
		researchCenterDonateLabel.text = MainPlayer.mainPlayer.charUnionDonate.ToString();
		for(int i = 0;i < unionSkillObj.Count;i ++)
		{
			if(unionSkillObj[i].name == MainPlayer.mainPlayer.currentRequestUnionSkillPetData.buildType_id.ToString())
			{
				if(MainPlayer.mainPlayer.currentRequestUnionSkillPetData.buildLv == 10)
				{
					UIButton img = unionSkillObj[i].GetComponent<InitUnionSkillPetView>().InitSkillPet(BaseData.dict_UnionBuildLvConfig[int.Parse(MainPlayer.mainPlayer.currentRequestUnionSkillPetData.buildType_id.ToString() + "9")],BaseData.dict_UnionSkillConfig[MainPlayer.mainPlayer.currentRequestUnionSkillPetData.buildType_id]);
					img.isEnabled = false;
				}
				else
				{
					unionSkillObj[i].GetComponent<InitUnionSkillPetView>().InitSkillPet(BaseData.dict_UnionBuildLvConfig[int.Parse(MainPlayer.mainPlayer.currentRequestUnionSkillPetData.buildType_id.ToString() + MainPlayer.mainPlayer.currentRequestUnionSkillPetData.buildLv.ToString())],BaseData.dict_UnionSkillConfig[MainPlayer.mainPlayer.currentRequestUnionSkillPetData.buildType_id]);
				}
				// Row names are unique skill ids, so the search stops at the first match.
				break;
			}
		}
		Globe.SetLoadingPanelInAtive();
	}
	//公会活动界面打开
	void UnionActivityButtonClick(GameObject go)
	{
		mainLogItemPanel.gameObject.SetActive(true);
		mainMemberItemPanel.gameObject.SetActive(false);
		
		mainUninonActivityRecordButton.gameObject.SetActive(true);
		mainUninonActivityManagerButton.gameObject.SetActive(true);
		mainUnionActivityStateButton.gameObject.SetActive(true);
		mainUnionQuitUnionButton.gameObject.SetActive(false);
		mainUnionDissolveUnionButton.gameObject.SetActive(false);
		mainUnionCheckButton.gameObject.SetActive(false);
		mainUnionInviteButton.gameObject.SetActive(false);
	}
	//公会成员界面打开
	void UnionMemberButtonClick(GameObject sender)
	{
		mainLogItemPanel.gameObject.SetActive(false);
		mainMemberItemPanel.gameObject.SetActive(true);
		
		mainUninonActivityRecordButton.gameObject.SetActive(false);
		mainUninonActivityManagerButton.gameObject.SetActive(false);
		mainUnionActivityStateButton.gameObject.SetActive(false);
		if(MainPlayer.mainPlayer.unionJob == 1)
		{
			mainUnionQuitUnionButton.isEnabled = false;
		}
		else
		{
			mainUnionQuitUnionButton.isEnabled = true;
		}
		if(MainPlayer.mainPlayer.unionJob < 3)
		{
			mainUnionCheckButton.isEnabled = true;
		}
		else
		{
			mainUnionCheckButton.isEnabled = false;
		}
		// Quit and Dissolve are mutually exclusive: exactly one is active, depending on whether
		// the player is the leader.
		mainUnionQuitUnionButton.gameObject.SetActive(MainPlayer.mainPlayer.unionJob != 1);
		mainUnionDissolveUnionButton.gameObject.SetActive(MainPlayer.mainPlayer.unionJob == 1);
		mainUnionCheckButton.gameObject.SetActive(true);
		mainUnionInviteButton.gameObject.SetActive(true);
	}
	//我的公会界面
	void MyUnionOpen()
	{
		
		mainUninonActivityRecordButton.gameObject.SetActive(true);
		mainUninonActivityManagerButton.gameObject.SetActive(true);
		mainUnionActivityStateButton.gameObject.SetActive(true);
		mainUnionQuitUnionButton.gameObject.SetActive(false);
		mainUnionDissolveUnionButton.gameObject.SetActive(false);
		mainUnionCheckButton.gameObject.SetActive(false);
		mainUnionInviteButton.gameObject.SetActive(false);
		// Only the leader sees the notice-confirm button. For anyone else the input's BoxCollider
		// is disabled, so the notice cannot be clicked to edit it.
		if(MainPlayer.mainPlayer.unionJob == 1)
		{
			mainChangeNoticeOk.gameObject.SetActive(true);
		}
		else
		{
			mainNotice.GetComponent<BoxCollider>().enabled = false;
			mainChangeNoticeOk.gameObject.SetActive(false);
		}
		
		mainUnionIcon.spriteName = MainPlayer.mainPlayer.myUnionData.union_Icon;
		mainUnionName.text =  MainPlayer.mainPlayer.myUnionData.union_Name + "(Lv:" + MainPlayer.mainPlayer.myUnionData.union_Lv + ")";
		mainUnionId.text = MainPlayer.mainPlayer.myUnionData.union_Id.ToString();
		mainUnionMemberCount.text =  MainPlayer.mainPlayer.myUnionMemberList.Count + "/" + MainPlayer.mainPlayer.myUnionData.uniom_MaxMember;
		mainNotice.value = MainPlayer.mainPlayer.myUnionData.union_Notice;
		mainUnionBuild.text = MainPlayer.mainPlayer.myUnionData.union_Build.ToString();
		mainMyBuild.text = MainPlayer.mainPlayer.myUnionBuild.ToString();
		mainUnionLevel.text = "Lv." + MainPlayer.mainPlayer.myUnionData.union_Lv.ToString();
		
		// Copies the keys first because the loop indexes them by position. The dictionary is
		// cleared only after every row is destroyed.
		List<int> unionMemberList = new List<int>(unionMemberItem.Keys);
		for(int i = 0;i < unionMemberItem.Count; i++)
		{
			Destroy(unionMemberItem[unionMemberList[i]]);
		}
		unionMemberItem.Clear();
		foreach(KeyValuePair<int,CharBaseData> pair in MainPlayer.mainPlayer.myUnionMemberList)
		{
			
			GameObject obj = Instantiate(mainInstanceMemberObj) as GameObject;
			obj.transform.parent = mainMemberItemPanel;
			obj.transform.localScale = new Vector3(1f,1f,1f);
			obj.transform.localPosition = new Vector3(0f,0f,0f);
			obj.transform.localEulerAngles = new Vector3(0f,0f,0f);

			obj.GetComponent<InitMyUnionItemView>().InitMyUnionItem(pair.Value.charSex,pair.Value.charJob,pair.Value.charLevel,pair.Value.charName,pair.Value.union_limit,pair.Value.vip_level,pair.Value.union_donate);
			// The row name is the rank digit followed by the char id. Rank 3 and id 1024 give
			// "31024", and OpenManagerItem strips the first character to recover 1024.
			obj.name = pair.Value.union_limit.ToString() + pair.Key;
			UIEventListener.Get(obj).onClick += OpenManagerItem;
			unionMemberItem.Add(pair.Key,obj);
			
			mainMemberItemPanel.GetComponent<UIGrid>().repositionNow = true;
		}
		
		// Log rows are all destroyed and both log collections cleared, so the log is rebuilt from
		// scratch on every open.
		for(int i = 0;i < unionLogItemNameList.Count; i++)
		{
			Destroy(unionLogItemDict[unionLogItemNameList[i]]);
		}
		unionLogItemNameList.Clear();
		unionLogItemDict.Clear();

		// Log keys use a one-character prefix: "0" for a live or countdown activity, "1" for a
		// result and "2" for a digging attacker. The prefix keeps ids from different sources from
		// colliding.
		if(BaseData.dict_UnionActivityReport.Count != 0)
		{
			List<int> activityReportList = new List<int>(BaseData.dict_UnionActivityReport.Keys);
			GameObject obj0 = Instantiate(mainInstanceLogObj) as GameObject;
			obj0.transform.parent = mainLogItemPanel.transform;
			obj0.transform.localScale = new Vector3(1f,1f,1f);
			obj0.transform.localPosition = new Vector3(0f,0f,0f);
			obj0.transform.localEulerAngles = new Vector3(0f,0f,0f);
			// Only the report at the first key position of dict_UnionActivityReport is shown.
			UIButton img0 = obj0.GetComponent<InitMyUnionItemView>().InitUnionActivityResultItem(BaseData.dict_UnionActivityReport[activityReportList[0]].activityId,BaseData.dict_UnionActivityReport[activityReportList[0]].isWin);
			UIEventListener.Get(img0.gameObject).onClick += ShowUnionActivityResult ;
			obj0.name = "1" +  BaseData.dict_UnionActivityReport[activityReportList[0]].activityId;
			unionLogItemDict.Add(obj0.name,obj0);
			unionLogItemNameList.Add(obj0.name);
			mainLogItemPanel.GetComponent<UIGrid>().repositionNow = true;
			
			
		}
		
		if(MainPlayer.mainPlayer.unionBattleResultList.Count != 0)
		{
			GameObject obj1 = Instantiate(mainInstanceLogObj) as GameObject;
			obj1.transform.parent = mainLogItemPanel.transform;
			obj1.transform.localScale = new Vector3(1f,1f,1f);
			obj1.transform.localPosition = new Vector3(0f,0f,0f);
			obj1.transform.localEulerAngles = new Vector3(0f,0f,0f);
			// Shows the guild-battle result using the last entry of unionBattleResultList, parsed
			// as an int. That entry must be numeric text.
			UIButton img1 = obj1.GetComponent<InitMyUnionItemView>().InitUnionActivityResultItem(MainPlayer.mainPlayer.unionBattleResultId,int.Parse(MainPlayer.mainPlayer.unionBattleResultList[MainPlayer.mainPlayer.unionBattleResultList.Count -1]));
			UIEventListener.Get(img1.gameObject).onClick += ShowUnionActivityResult;
			obj1.name = "1" + MainPlayer.mainPlayer.unionBattleResultId;
			unionLogItemDict.Add(obj1.name,obj1);
			unionLogItemNameList.Add(obj1.name);
			mainLogItemPanel.GetComponent<UIGrid>().repositionNow = true;
		}
		
		
		//挖矿记录
		foreach(DefendLogInfo info in MainPlayer.mainPlayer.unionDiggingDefenderLog)
		{
			// Keys on the attacker's char id, so several log entries from the same attacker
			// produce a single row.
			if(!unionLogItemDict.ContainsKey("2" + info.attack_char))
			{
				GameObject obj2 = Instantiate(mainInstanceLogObj) as GameObject;
				obj2.transform.parent = mainLogItemPanel.transform;
				obj2.transform.localScale = new Vector3(1f,1f,1f);
				obj2.transform.localPosition = new Vector3(0f,0f,0f);
				obj2.transform.localEulerAngles = new Vector3(0f,0f,0f);
				UIButton img2 = obj2.GetComponent<InitMyUnionItemView>().InitUnionDiggingDefenderItem(info);
				UIEventListener.Get(img2.gameObject).onClick += DiggingsAttackBack;
				obj2.name = "2" + info.attack_char;
				unionLogItemDict.Add(obj2.name,obj2);
				unionLogItemNameList.Add(obj2.name);
				mainLogItemPanel.GetComponent<UIGrid>().repositionNow = true;
			}
		}
		
		// Adds the running activity's row only if its "0" key is not already present. The key is
		// "0" + activityType + activityId from the current activity's time config.
		if(MainPlayer.mainPlayer.isUnionActivityStart && !unionLogItemDict.ContainsKey("0" + BaseData.dict_UnionActivityTimeConfig[MainPlayer.mainPlayer.unionActivityCurrentId].activityType + BaseData.dict_UnionActivityTimeConfig[MainPlayer.mainPlayer.unionActivityCurrentId].activityId))
		{
			UnionActivityStart();
		}
		
		mainLogItemPanel.gameObject.SetActive(true);
		mainMemberItemPanel.gameObject.SetActive(false);
		
		if(MainPlayer.mainPlayer.unionJob == 1)
		{
			mainUninonActivityManagerButton.isEnabled = true;
		}
		else
		{
			mainUninonActivityManagerButton.isEnabled = false;
		}
		
		if(!MainPlayer.mainPlayer.isUnionActivityStart)
		{
			// Without a running activity, shows a countdown to the next slot hour: 12, 13, 15, 17,
			// 19 or 21. At 14:30, Hour is 14, so the 15 slot is used. From 21:00 onward no
			// countdown row is added.
			if(DateTime.Now.Hour < 12)
			{
				InitCountDownItem(12);
			}
			else if(DateTime.Now.Hour < 13)
			{
				InitCountDownItem(13);
			}
			else if(DateTime.Now.Hour < 15)
			{
				InitCountDownItem(15);
			}
			else if(DateTime.Now.Hour < 17)
			{
				InitCountDownItem(17);
			}
			else if(DateTime.Now.Hour < 19)
			{
				InitCountDownItem(19);
			}
			else if(DateTime.Now.Hour < 21)
			{
				InitCountDownItem(21);
			}
			else
			{
				
			}
		}
	}



	/// <summary>
	/// The hour value is used directly as the key into dict_UnionActivityTimeConfig, so a config
	/// row must exist for each slot hour. The row's button is hidden, because a countdown cannot be
	/// joined.
	/// </summary>
	void InitCountDownItem(int activityid)
	{
		GameObject obj0 = Instantiate(mainInstanceLogObj) as GameObject;
		obj0.transform.parent = mainLogItemPanel.transform;
		obj0.transform.localScale = new Vector3(1f,1f,1f);
		obj0.transform.localPosition = new Vector3(0f,0f,0f);
		obj0.transform.localEulerAngles = new Vector3(0f,0f,0f);
		UIButton img0 = obj0.GetComponent<InitMyUnionItemView>().InitUnionActivityItem(activityid);
		obj0.name = "0" +  BaseData.dict_UnionActivityTimeConfig[activityid].activityType + BaseData.dict_UnionActivityTimeConfig[activityid].activityId;
		// Add throws if this "0" key already exists, so it relies on MyUnionOpen having cleared
		// the log first.
		unionLogItemDict.Add(obj0.name,obj0);
		unionLogItemNameList.Add(obj0.name);
		mainLogItemPanel.GetComponent<UIGrid>().repositionNow = true;
		obj0.GetComponent<InitMyUnionItemView>().InitCountDownLabel(activityid);
		img0.gameObject.SetActive(false);
	}

	/// <summary>
	/// Adds the joinable row for the running activity. Any row with the same "0" key, such as that
	/// activity's countdown, is destroyed and replaced, which keeps the dictionary and the name
	/// list free of duplicates.
	/// </summary>
	void UnionActivityStart()
	{
		GameObject obj0 = Instantiate(mainInstanceLogObj) as GameObject;
		obj0.transform.parent = mainLogItemPanel.transform;
		obj0.transform.localScale = new Vector3(1f,1f,1f);
		obj0.transform.localPosition = new Vector3(0f,0f,0f);
		obj0.transform.localEulerAngles = new Vector3(0f,0f,0f);
		UIButton img0 = obj0.GetComponent<InitMyUnionItemView>().InitUnionActivityItem(MainPlayer.mainPlayer.unionActivityCurrentId);
		obj0.name = "0" +  BaseData.dict_UnionActivityTimeConfig[MainPlayer.mainPlayer.unionActivityCurrentId].activityType + BaseData.dict_UnionActivityTimeConfig[MainPlayer.mainPlayer.unionActivityCurrentId].activityId;
		if(unionLogItemDict.ContainsKey(obj0.name))
		{
			Destroy(unionLogItemDict[obj0.name]);
		}
		// Remove on both collections is harmless when the key is absent, so this line runs
		// unconditionally after the optional Destroy.
		unionLogItemDict.Remove(obj0.name);
		unionLogItemNameList.Remove(obj0.name);
		unionLogItemDict.Add(obj0.name,obj0);
		unionLogItemNameList.Add(obj0.name);
		mainLogItemPanel.GetComponent<UIGrid>().repositionNow = true;
		UIEventListener.Get(img0.gameObject).onClick += JoinUnionActivity ;
	}

	/// <summary>
	/// Removes the running activity's row. The indexer needs the key to exist, so this expects a
	/// prior UnionActivityStart for the same unionActivityCurrentId.
	/// </summary>
	void UnionActivityClose()
	{
		Destroy(unionLogItemDict["0" +  BaseData.dict_UnionActivityTimeConfig[MainPlayer.mainPlayer.unionActivityCurrentId].activityType + BaseData.dict_UnionActivityTimeConfig[MainPlayer.mainPlayer.unionActivityCurrentId].activityId]);
		unionLogItemDict.Remove("0" +  BaseData.dict_UnionActivityTimeConfig[MainPlayer.mainPlayer.unionActivityCurrentId].activityType + BaseData.dict_UnionActivityTimeConfig[MainPlayer.mainPlayer.unionActivityCurrentId].activityId);
		unionLogItemNameList.Remove("0" +  BaseData.dict_UnionActivityTimeConfig[MainPlayer.mainPlayer.unionActivityCurrentId].activityType + BaseData.dict_UnionActivityTimeConfig[MainPlayer.mainPlayer.unionActivityCurrentId].activityId);
		mainLogItemPanel.GetComponent<UIGrid>().repositionNow = true;
	}

	//加入活动
	void JoinUnionActivity(GameObject sender)
	{
		// The join request depends on the current activity's type: 1000, 2000 and 3000 each send
		// their own controller message, and any other type does nothing.
		switch(BaseData.dict_UnionActivityTimeConfig[MainPlayer.mainPlayer.unionActivityCurrentId].activityType){
		case 1000:
			Globe.SetLoadingPanelAtive();
			Globe.gameCore.SendMessage("ExpeditionGetCharController");
			break;
		case 2000:
			Globe.SetLoadingPanelAtive();
			Globe.gameCore.SendMessage("BaseWarGetCharController");
			break;
		case 3000:
			Globe.SetLoadingPanelAtive();
			Globe.gameCore.SendMessage("UnionBattleGetCharController");
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Hides the loading panel and then creates the expedition panel once from Globe.allUiObject or
	/// reactivates it. Yielding the new object only ends the iterator; it has no other effect.
	/// </summary>
	IEnumerator ExpeditionOpenSucceed()
	{
		Globe.SetLoadingPanelInAtive();
		if(Globe.ExpeditionPanel == null)
		{
			yield return Globe.ExpeditionPanel = Instantiate(Globe.allUiObject["ExpeditionPanel"]) as GameObject;
		}
		else
		{
			Globe.ExpeditionPanel.SetActive(true);
		}
	}

	IEnumerator BaseWarOpenSucceed()
	{
		Globe.SetLoadingPanelInAtive();
		if(Globe.BaseWarBattlePanel == null)
		{
			yield return Globe.BaseWarBattlePanel = Instantiate(Globe.allUiObject["BaseWarBattlePanel"]) as GameObject;
		}
		else
		{
			Globe.BaseWarBattlePanel.SetActive(true);
		}
	}
	
	/// <summary>
	/// Shares Globe.UnionBuildPanel and its "UnionBuildPanel" prefab with UnionBuildButtonClick, so
	/// both paths reuse one instance.
	/// </summary>
	IEnumerator UnionBattleOpenSucceed()
	{
		Globe.SetLoadingPanelInAtive();
		if(Globe.UnionBuildPanel == null)
		{
			yield return Globe.UnionBuildPanel = Instantiate(Globe.allUiObject["UnionBuildPanel"]) as GameObject;
		}
		else
		{
			Globe.UnionBuildPanel.SetActive(true);
		}
	}
	/// <summary>
	/// The clicked button's name must parse as a key of dict_UnionActivityTimeConfig. Only the
	/// expedition panel receives that id with its ShowResultOpenSucceed message.
	/// </summary>
	void ShowUnionActivityResult(GameObject sender)
	{
		switch(BaseData.dict_UnionActivityTimeConfig[int.Parse(sender.name)].activityType){
		case 1000:
			if(Globe.ExpeditionPanel == null)
			{
				Globe.ExpeditionPanel = Instantiate(Globe.allUiObject["ExpeditionPanel"]) as GameObject;
			}
			else
			{
				Globe.ExpeditionPanel.SetActive(true);
			}
			Globe.ExpeditionPanel.SendMessage("ShowResultOpenSucceed" ,int.Parse(sender.name) );
			break;
		case 2000:
			if(Globe.BaseWarBattlePanel == null)
			{
				Globe.BaseWarBattlePanel = Instantiate(Globe.allUiObject["BaseWarBattlePanel"]) as GameObject;
			}
			else
			{
				Globe.BaseWarBattlePanel.SetActive(true);
			}
			Globe.BaseWarBattlePanel.SendMessage("ShowResultOpenSucceed");
			break;
		case 3000:
			if(Globe.UnionBuildPanel == null)
			{
				Globe.UnionBuildPanel = Instantiate(Globe.allUiObject["UnionBuildPanel"]) as GameObject;
			}
			else
			{
				Globe.UnionBuildPanel.SetActive(true);
			}
			Globe.UnionBuildPanel.SendMessage("ShowResultOpenSucceed");
			break;
		default:
			break;
		}
	}

	//反击者系统
	void DiggingsAttackBack(GameObject sender)
	{
		// The sender is the button returned by InitUnionDiggingDefenderItem, not the "2"-prefixed
		// row, so that button's name must parse as the attacker's char id.
		MainPlayer.mainPlayer.attackBackCharId = int.Parse(sender.name);
		Globe.MainPanel.GetComponent<MainView>().DiggingsOpen(null);
	}

	//公会商店打开
	public void UnionShopOpen(GameObject sender)
	{
		// The shop type is set first so the shared shop controller and panel know which shop they
		// serve.
		MainPlayer.mainPlayer.shop_Type = _BaseData.ShopType.UnionShop;
		// Fetches stock only when IfShopNeedUpdate says the last refresh time is stale. Otherwise
		// the existing Globe.UnionShopPanel is shown, so that panel must already exist on this
		// path.
		if(PublicStaticFunction.IfShopNeedUpdate(MainPlayer.mainPlayer.unionShopLastRefreshTime))
		{
			Globe.SetLoadingPanelAtive();
			Globe.gameCore.SendMessage("ShopOpenController");
		}
		else
		{
			Globe.UnionShopPanel.SetActive(true);
		}
	}
	//商店打开回调
	IEnumerator UnionShopOpenSucceed()
	{
		Globe.SetLoadingPanelInAtive();
		if(Globe.UnionShopPanel == null)
		{
			yield return Globe.UnionShopPanel = Instantiate(Globe.allUiObject["ShopPanel"]) as GameObject;
		}
		else
		{
			Globe.UnionShopPanel.SetActive(true);
		}
	}


	//收到公会申请心跳
	void UnionCheckHeartbeat()
	{
		// isHaveUnionCheck == 1 means applicants are pending, which shows the red dot. Any other
		// value hides it.
		if(MainPlayer.mainPlayer.isHaveUnionCheck == 1)
		{
			newJoinCheckSprite.SetActive(true);
		}
		else
		{
			newJoinCheckSprite.SetActive(false);
		}
	}

	//会长，精英审核按钮
	void ManagerJoinUnionCheckButtonClick(GameObject sender)
	{
		// Requests the applicant list only when one is pending. Otherwise it opens the review
		// panel straight away with its empty-state background.
		if(MainPlayer.mainPlayer.isHaveUnionCheck == 1)
		{
			Globe.LoadingPanel.SetActive(true);
			Globe.gameCore.SendMessage("ManagerJoinCheckController");
		}
		else
		{
			joinCheckPanel.SetActive(true);
			noJoinChenkBg.SetActive(true);
		}
	}

	//打开申请面板
	void ManagerJoinUnionCheckOpen()
	{
		Globe.LoadingPanel.SetActive(false);
		joinCheckPanel.SetActive(true);
		if(MainPlayer.mainPlayer.needCheckCharData.Count == 0)
		{
			noJoinChenkBg.SetActive(true);
		}
		else
		{
			noJoinChenkBg.SetActive(false);
		}
		
		for(int i = 0;i < checkMemberItemList.Count;i ++)
		{
			Destroy(checkMemberItemList[i]);
		}
		checkMemberItemList.Clear();
		foreach(KeyValuePair<int,CharBaseData> pair in MainPlayer.mainPlayer.needCheckCharData)
		{
			GameObject obj = Instantiate(checkMemberItem) as GameObject;
			obj.transform.parent = checkMemberItemPanel;
			obj.transform.localScale = new Vector3(1f,1f,1f);
			obj.transform.localPosition = new Vector3(0f,0f,0f);
			obj.transform.localEulerAngles = new Vector3(0f,0f,0f);
			// InitCheckItem returns the accept and reject buttons, which get the Allow and
			// NotAllow handlers.
			allowOrNot = obj.GetComponent<InitMyUnionItemView>().InitCheckItem(pair.Key,pair.Value.charSex,pair.Value.charJob,pair.Value.charLevel,pair.Value.charName);
			obj.name = pair.Key.ToString();
			UIEventListener.Get(allowOrNot[0].gameObject).onClick += AllowJoinUnion;
			UIEventListener.Get(allowOrNot[1].gameObject).onClick += NotAllowJoinUnion;
			checkMemberItemList.Add(obj);
			checkPanelGrid.repositionNow = true;
			
			
		}
	}

	//同意入会
	void AllowJoinUnion(GameObject sender)
	{
		Globe.SetLoadingPanelAtive();
		// The clicked button's name must parse as the applicant's char id. Code 100 marks
		// acceptance for the shared AllowOrNotJoinUnionController.
		MainPlayer.mainPlayer.unionCheckCharId = int.Parse(sender.name);
		MainPlayer.mainPlayer.allowOrNotJoin = 100;
		Globe.gameCore.SendMessage("AllowOrNotJoinUnionController");
	}
	
	//拒绝入会
	void NotAllowJoinUnion(GameObject sender)
	{
		
		Globe.SetLoadingPanelAtive();
		MainPlayer.mainPlayer.unionCheckCharId = int.Parse(sender.name);
		// Same request as AllowJoinUnion with code 101, which marks a rejection.
		MainPlayer.mainPlayer.allowOrNotJoin = 101;
		Globe.gameCore.SendMessage("AllowOrNotJoinUnionController");
	}
	//同意或拒绝回调
	void CheckJoinUnionSucceed()
	{
		Globe.SetLoadingPanelInAtive();
		if(MainPlayer.mainPlayer.allowOrNotJoin == 100)
		{
			
			for(int i = 0;i < checkMemberItemList.Count;i ++)
			{
				if(checkMemberItemList[i].name == MainPlayer.mainPlayer.unionCheckCharId.ToString())
				{
					Destroy(checkMemberItemList[i]);
					checkMemberItemList.RemoveAt(i);
				}
			}
			if(checkMemberItemList.Count == 0)
			{
				noJoinChenkBg.SetActive(true);
			}
			else
			{
				noJoinChenkBg.SetActive(false);
			}
			if(!unionMemberItem.ContainsKey(MainPlayer.mainPlayer.unionCheckCharId))
			{
				GameObject obj = Instantiate(mainInstanceMemberObj) as GameObject;
				obj.transform.parent = mainMemberItemPanel;
				obj.transform.localScale = new Vector3(1f,1f,1f);
				obj.transform.localPosition = new Vector3(0f,0f,0f);
				obj.transform.localEulerAngles = new Vector3(0f,0f,0f);
				// The new member is read from myUnionMemberList and shown with donation 0. The
				// char id must already be in that dictionary when this runs.
				obj.GetComponent<InitMyUnionItemView>().InitMyUnionItem(MainPlayer.mainPlayer.myUnionMemberList[MainPlayer.mainPlayer.unionCheckCharId].charSex,MainPlayer.mainPlayer.myUnionMemberList[MainPlayer.mainPlayer.unionCheckCharId].charJob,MainPlayer.mainPlayer.myUnionMemberList[MainPlayer.mainPlayer.unionCheckCharId].charLevel,MainPlayer.mainPlayer.myUnionMemberList[MainPlayer.mainPlayer.unionCheckCharId].charName,MainPlayer.mainPlayer.myUnionMemberList[MainPlayer.mainPlayer.unionCheckCharId].union_limit,MainPlayer.mainPlayer.myUnionMemberList[MainPlayer.mainPlayer.unionCheckCharId].vip_level,0);
				// The prefix "5" fills the one-character rank slot that OpenManagerItem strips, so
				// it can still parse the char id from the name.
				obj.name = 5 + MainPlayer.mainPlayer.unionCheckCharId.ToString();
				UIEventListener.Get(obj).onClick += OpenManagerItem;
				unionMemberItem.Add(MainPlayer.mainPlayer.unionCheckCharId,obj);
				mainMemberItemPanel.GetComponent<UIGrid>().repositionNow = true;
			}
			donateUnionMemberCount.text =  MainPlayer.mainPlayer.myUnionMemberList.Count + "/" + MainPlayer.mainPlayer.myUnionData.uniom_MaxMember;
			mainUnionMemberCount.text =  MainPlayer.mainPlayer.myUnionMemberList.Count + "/" + MainPlayer.mainPlayer.myUnionData.uniom_MaxMember;
			
		}
		else if(MainPlayer.mainPlayer.allowOrNotJoin == 101)
		{
			for(int i = 0;i < checkMemberItemList.Count;i ++)
			{
				if(checkMemberItemList[i].name == MainPlayer.mainPlayer.unionCheckCharId.ToString())
				{
					Destroy(checkMemberItemList[i]);
					checkMemberItemList.RemoveAt(i);
				}
			}
			if(checkMemberItemList.Count == 0)
			{
				noJoinChenkBg.SetActive(true);
			}
			else
			{
				noJoinChenkBg.SetActive(false);
			}
		}
		checkPanelGrid.repositionNow = true;
		if(MainPlayer.mainPlayer.needCheckCharData.Count == 0)
		{
			newJoinCheckSprite.SetActive(false);
			MainPlayer.mainPlayer.isHaveUnionCheck = 0;
		}
	}

	//打开管理面板
	void OpenManagerItem(GameObject sender)
	{
		// Opens the manage card only for another member whose rank number is larger than the
		// viewer's own. A job-2 viewer can manage ranks 3 and above, but not the leader or an
		// equal.
		if(int.Parse(sender.name.Substring(1,sender.name.Length - 1)) != MainPlayer.mainPlayer.charID && MainPlayer.mainPlayer.unionJob < MainPlayer.mainPlayer.myUnionMemberList[int.Parse(sender.name.Substring(1,sender.name.Length - 1))].union_limit)
		{
			managerItem.SetActive(true);
			MainPlayer.mainPlayer.unionManagerCharID = int.Parse(sender.name.Substring(1,sender.name.Length - 1));
			CharBaseData memberData = MainPlayer.mainPlayer.myUnionMemberList[MainPlayer.mainPlayer.unionManagerCharID];
			managerItemHeadView.InitUnionManagerItem(memberData.charSex,memberData.charJob,memberData.charLevel,memberData.charName,memberData.union_limit,string.Empty);
			managerItemTactical.text = memberData.tactical.ToString();
			// Popup items are ordered by rank, so rank r selects item r-1. Rank 2 selects the
			// second item.
			managerItemPopupList.value = managerItemPopupList.items[memberData.union_limit - 1];
			managerItemContribute.text = memberData.allUnionDonate.ToString();
		}
	}
	//删除成员
	void DeleteUnionMemberManager(GameObject sender)
	{
		// The controller reads the target from unionManagerCharID, which OpenManagerItem set.
		Globe.LoadingPanel.SetActive(true);
		Globe.gameCore.SendMessage("DeleteUnionMemberManagerController");
	}
	/// <summary>
	/// Removes the kicked member's row if present, refreshes both member counts from
	/// myUnionMemberList and closes the manage card.
	/// </summary>
	void DeleteUnionMemberSucceed()
	{
		Globe.LoadingPanel.SetActive(false);
		if(unionMemberItem.ContainsKey(MainPlayer.mainPlayer.unionManagerCharID))
		{
			Destroy(unionMemberItem[MainPlayer.mainPlayer.unionManagerCharID]);
			unionMemberItem.Remove(MainPlayer.mainPlayer.unionManagerCharID);
			mainMemberItemPanel.GetComponent<UIGrid>().repositionNow = true;
		}
		donateUnionMemberCount.text =  MainPlayer.mainPlayer.myUnionMemberList.Count + "/" + MainPlayer.mainPlayer.myUnionData.uniom_MaxMember;
		mainUnionMemberCount.text =  MainPlayer.mainPlayer.myUnionMemberList.Count + "/" + MainPlayer.mainPlayer.myUnionData.uniom_MaxMember;
		managerItem.SetActive(false);
	}
	void QuitUnionButtonClick(GameObject sender)
	{
		Globe.LoadingPanel.SetActive(true);
		Globe.gameCore.SendMessage("QuitUnionController");
	}
	//解散公会 先在提示界面确认
	void DissolveUnionButtonClick(GameObject sender)
	{
		// Sets the connection type to dissolveUnion before sending. Unlike quitting, no loading
		// panel is shown here.
		MainPlayer.mainPlayer.httpConnectType = HttpConnectType.dissolveUnion;
		Globe.gameCore.SendMessage("DissolveUnionController");
	}
	/// <summary>
	/// After quitting, the whole guild window is hidden through Globe.MyUnionPanel.
	/// </summary>
	void QuitUnionSucceed()
	{
		Globe.LoadingPanel.SetActive(false);
		Globe.MyUnionPanel.SetActive(false);
	}

	//调整权限
	public void OnPopListChange()
	{
		if(managerItemPopupList.items.IndexOf(managerItemPopupList.value)+1 != MainPlayer.mainPlayer.myUnionMemberList[MainPlayer.mainPlayer.unionManagerCharID].union_limit)
		{
			// The leader can set any rank. Choosing the top-rank caption switches the connection
			// type to changeUnionLimit, which changeLimitLevel == 1 later treats as a leadership
			// handover.
			if(MainPlayer.mainPlayer.unionJob == 1)
			{
				Globe.SetLoadingPanelAtive();
				if(managerItemPopupList.value == "会长")
				{
					MainPlayer.mainPlayer.httpConnectType = HttpConnectType.changeUnionLimit;
				}
				else
				{
					MainPlayer.mainPlayer.httpConnectType= HttpConnectType.Normal;
				}
				MainPlayer.mainPlayer.changeLimitLevel = managerItemPopupList.items.IndexOf(managerItemPopupList.value)+1;
				Globe.gameCore.SendMessage("UnionChangeLimitController");
			}
			else if(managerItemPopupList.items.IndexOf(managerItemPopupList.value)+1 > MainPlayer.mainPlayer.unionJob)
			{
				Globe.SetLoadingPanelAtive();
				MainPlayer.mainPlayer.httpConnectType = HttpConnectType.Normal;
				MainPlayer.mainPlayer.changeLimitLevel = managerItemPopupList.items.IndexOf(managerItemPopupList.value)+1;
				Globe.gameCore.SendMessage("UnionChangeLimitController");
			}
		}
	}
	//改变职位回调
	void UnionChangeLimitSucceed()
	{
		Globe.SetLoadingPanelInAtive();
		CharBaseData memberData = MainPlayer.mainPlayer.myUnionMemberList[MainPlayer.mainPlayer.unionManagerCharID];
		if(unionMemberItem.ContainsKey(memberData.charId))
		{
			unionMemberItem[memberData.charId].GetComponent<InitMyUnionItemView>().InitMyUnionItem(memberData.charSex,memberData.charJob,memberData.charLevel,memberData.charName,memberData.union_limit,memberData.vip_level,memberData.union_donate);
			unionMemberItem[memberData.charId].name = memberData.union_limit.ToString() + memberData.charId.ToString();
			mainMemberItemPanel.GetComponent<UIGrid>().repositionNow = true;
		}
		managerItem.SetActive(false);
		if(MainPlayer.mainPlayer.changeLimitLevel == 1)
		{
			managerItem.SetActive(false);
			mainUnionQuitUnionButton.isEnabled = true;
			mainUnionQuitUnionButton.gameObject.SetActive(true);
			mainUnionDissolveUnionButton.gameObject.SetActive(false);
			if(unionMemberItem.ContainsKey(MainPlayer.mainPlayer.charID))
			{
				// Redraws the player's own row from the MainPlayer fields, using unionJob as the
				// rank.
				unionMemberItem[MainPlayer.mainPlayer.charID].GetComponent<InitMyUnionItemView>().InitMyUnionItem(MainPlayer.mainPlayer.charSex,MainPlayer.mainPlayer.charJob,MainPlayer.mainPlayer.charLevle,MainPlayer.mainPlayer.charName,MainPlayer.mainPlayer.unionJob,MainPlayer.mainPlayer.vip_level,MainPlayer.mainPlayer.myUnionBuild);
				unionMemberItem[MainPlayer.mainPlayer.charID].name = MainPlayer.mainPlayer.unionJob.ToString() + MainPlayer.mainPlayer.charID.ToString();
				mainMemberItemPanel.GetComponent<UIGrid>().repositionNow = true;
			}
		}
	}
	/// <summary>
	/// When the window closes, tells the main panel to reopen its right-side functions, unless a
	/// digging panel exists and is active. DontRequireReceiver avoids an error when no receiver
	/// exists.
	/// </summary>
	void OnDisable()
	{
		if(Globe.DiggingsPanel == null)
		{
			Globe.MainPanel.SendMessage("RightFunctionOpen",SendMessageOptions.DontRequireReceiver);
		}
		else if(Globe.DiggingsPanel != null && Globe.DiggingsPanel.activeSelf == false)
		{
			Globe.MainPanel.SendMessage("RightFunctionOpen",SendMessageOptions.DontRequireReceiver);
		}
	}
	// Update is called once per frame
	void Update () {
	
	}

}
