/*
 * Runs the union town screen. It puts particle effects on the building buttons and opens a
 * building detail panel from server replies. It also handles defending a building, joining or
 * leaving the union battle, and replaying a battle result as a runner that moves from building to
 * building. Building, defend and join clicks show the loading panel and send a request name to
 * Globe.gameCore; the matching success method (OpenBuildingSucceed, DefenderSucceed,
 * JoinExpeditionSucceed or ChanelExpeditionSucceed) hides it and fills the UI from
 * MainPlayer.mainPlayer and the _BaseData tables. The replay is a loop through
 * BattlePlayBackButtonButtonClick, MoveToWayPoint and BattleMagicOver, and these share pointIndex,
 * runManMagic, battleMagic and allOverMagic.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


//家族城镇View
public class UnionBuildView : MonoBehaviour 
{
	
	/// <summary>
	/// Start wires each of the eight building buttons to BuildPanelOpen. That method parses the
	/// button's GameObject name as the building type id, so every name must be a plain integer such
	/// as 341004.
	/// </summary>
	public UIButton expeditionButton;//远征
	
	public UIButton BoardroomButton;//会议室

	public UIButton DevelopmentCenterButton;//研发中心

	public UIButton UnionShopButton;//家族商店

	public UIButton FortBarbetteButton;//城防炮台

	public UIButton GoldPoolButton;//金池

	public UIButton MilitaryCampButton;//军营

	public UIButton TrainingFieldButton;//试炼场
	
	/// <summary>
	/// Disabled while a battle replay runs and enabled again when the replay ends, so the screen
	/// cannot be closed mid-animation.
	/// </summary>
	public UIButton closeButton;//关闭按钮
	
	/// <summary>
	/// Stays hidden until OpenBuildingSucceed has filled the name, icon, description, wage and
	/// tactical labels.
	/// </summary>
	public GameObject buildPanel;//建筑详情框

	public UILabel buildNameLabel;//建筑名称

	public UISprite buildIcon;//建筑图片

	public UILabel buildDescribe;//建筑描述

	public UILabel getGoldLabel;//每日工资

	public UILabel tacticalLabel;//战术值

	/// <summary>
	/// OpenBuildingSucceed shows, relabels or hides this button by building type id, and
	/// EnterBuilding switches on the same id.
	/// </summary>
	public UIButton enterButton;//进入按钮

	/// <summary>
	/// Enabled only when MainPlayer.mainPlayer.isCurrentDefender is 0. It sits at x 0 when the
	/// enter button is hidden and at x 89 when both buttons are shown.
	/// </summary>
	public UIButton defendButton;//守卫按钮

	/// <summary>
	/// The replay reads entries 0 to 7. Entry i is the building reached at wayPoints[i+1], and it
	/// matches entry i of unionBattleResultList.
	/// </summary>
	public List<UIButton> allButtonList = new List<UIButton>();//所有建筑按钮列表

	/// <summary>
	/// These five effects are created once in Start and parented under their buttons;
	/// ChangeMagicQueue keeps resetting their render queues.
	/// </summary>
	private GameObject goldPoolMagic;//金池特效
	private GameObject developmentCenterMagic;//研发中心特效
	private GameObject boardroomMagic;//会议室特效
	private GameObject militaryCampMagic;//军营特效
	private GameObject expeditionMagic;//远征特效


	/// <summary>
	/// Shown by UnionBattleOpen and ShowResultOpenSucceed and hidden by OpenUnionBuildSucceed. The
	/// replay's battle effect is parented to it.
	/// </summary>
	public GameObject unionBattleRewardObj;//家族战报酬界面
	public UILabel unionNameLabel;//参战家族名字
	public UILabel activityDescribeLabel;//家族战日期
	public UILabel rewardGoldLabel;//获得金币
	public UILabel rewardCouponLabel;//获得家族战贡献
	/// <summary>
	/// Item slots are all hidden first, then filled in order from a drop table. The list needs at
	/// least as many slots as that drop has entries.
	/// </summary>
	public List<InitEquipItemView> getItemList=new List<InitEquipItemView>();//获得物品列表
	/// <summary>
	/// The GameObject name of this button, "noJoin" or "haveJoin", is the join state that
	/// JoinOrChanelActivity reads.
	/// </summary>
	public UIButton joinButton;//参战按钮
	public UIButton battlePlayBackButton;//参战回放按钮
	public UIButton getRewardButton;//领取奖励
	/// <summary>
	/// The success handlers parse this text back to an int and add or subtract one, so it must
	/// always hold a plain integer.
	/// </summary>
	public UILabel joinCountLabel;//参战人数

	/// <summary>
	/// Index 0 is where the runner starts, and indexes 1 to 8 are its successive targets, so at
	/// least nine transforms are needed.
	/// </summary>
	public UnityEngine.Transform[] wayPoints;//走过的路径
	
	/// <summary>
	/// The waypoint the runner is heading to. Each replay resets it to 1, MoveToWayPoint raises it
	/// on each arrival, and it stops at 9, the value that ends the replay.
	/// </summary>
	private int pointIndex=1;//当前路径下标
	
	/// <summary>
	/// Created from "T230093" on the first replay and reused by later replays.
	/// </summary>
	private GameObject runManMagic;//跑步小人

	/// <summary>
	/// Moved to the building just reached each time the runner arrives.
	/// </summary>
	private GameObject battleMagic;//战斗特效

	/// <summary>
	/// Collects the effects left on buildings whose result is "1" during a replay. They are
	/// destroyed when the replay stops.
	/// </summary>
	private List<GameObject> allOverMagic=new List<GameObject>();//所有结束特效

	public UnionBuildView (){}
	//加载resource中的资源、初始化
	void Awake () {
		
		// The prefab's own transform is replaced: the view is put under the UI camera, centred, at
		// unit scale and with no rotation.
		gameObject.transform.parent = Globe.UICamera.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = new Vector3(1f,1f, 1f);
		gameObject.transform.localEulerAngles = new Vector3(0f,0f, 0f);
	}

	void Start ()
	{
		// The null checks create each effect only once. Each effect goes under its button, rotated
		// -90 degrees about X and scaled 200, and the offset differs per building (for example y
		// 100 for the development centre and (-27,-48) for the expedition button).
		if(goldPoolMagic==null)
		{
			goldPoolMagic = (GameObject)Instantiate(Globe.allSceneMagicObject["T220031"]);
			goldPoolMagic.transform.parent=GoldPoolButton.transform;
			goldPoolMagic.transform.localEulerAngles=new Vector3(-90,0,0);
			goldPoolMagic.transform.localPosition=new Vector3(0,0,0);
			goldPoolMagic.transform.localScale=new Vector3(200,200,200);
		}

		if(developmentCenterMagic==null)
		{
			developmentCenterMagic = (GameObject)Instantiate(Globe.allSceneMagicObject["T220032"]);
			developmentCenterMagic.transform.parent=DevelopmentCenterButton.transform;
			developmentCenterMagic.transform.localEulerAngles=new Vector3(-90,0,0);
			developmentCenterMagic.transform.localPosition=new Vector3(0,100,0);
			developmentCenterMagic.transform.localScale=new Vector3(200,200,200);
		}

		if(boardroomMagic==null)
		{
			boardroomMagic = (GameObject)Instantiate(Globe.allSceneMagicObject["T220033"]);
			boardroomMagic.transform.parent=BoardroomButton.transform;
			boardroomMagic.transform.localEulerAngles=new Vector3(-90,0,0);
			boardroomMagic.transform.localPosition=new Vector3(0,0,0);
			boardroomMagic.transform.localScale=new Vector3(200,200,200);
		}

		if(militaryCampMagic==null)
		{
			militaryCampMagic = (GameObject)Instantiate(Globe.allSceneMagicObject["T220034"]);
			militaryCampMagic.transform.parent=MilitaryCampButton.transform;
			militaryCampMagic.transform.localEulerAngles=new Vector3(-90,0,0);
			militaryCampMagic.transform.localPosition=new Vector3(0,27,0);
			militaryCampMagic.transform.localScale=new Vector3(200,200,200);
		}

		if(expeditionMagic==null)
		{
			expeditionMagic = (GameObject)Instantiate(Globe.allSceneMagicObject["T220035"]);
			expeditionMagic.transform.parent=expeditionButton.transform;
			expeditionMagic.transform.localEulerAngles=new Vector3(-90,0,0);
			expeditionMagic.transform.localPosition=new Vector3(-27,-48,0);
			expeditionMagic.transform.localScale=new Vector3(200,200,200);
		}

		// The first render-queue pass. LateUpdate also starts a new pass every frame, so effects
		// that spawn late are covered too.
		StartCoroutine("ChangeMagicQueue");
		UIEventListener.Get(expeditionButton.gameObject).onClick +=BuildPanelOpen;
		UIEventListener.Get(BoardroomButton.gameObject).onClick +=BuildPanelOpen;
		UIEventListener.Get(DevelopmentCenterButton.gameObject).onClick +=BuildPanelOpen;
		UIEventListener.Get(FortBarbetteButton.gameObject).onClick +=BuildPanelOpen;
		UIEventListener.Get(GoldPoolButton.gameObject).onClick +=BuildPanelOpen;
		UIEventListener.Get(MilitaryCampButton.gameObject).onClick +=BuildPanelOpen;
		UIEventListener.Get(TrainingFieldButton.gameObject).onClick +=BuildPanelOpen;
		UIEventListener.Get(UnionShopButton.gameObject).onClick +=BuildPanelOpen;
		// Enter, defend, reward, playback and join clicks are wired to their handlers here.
		UIEventListener.Get(enterButton.gameObject).onClick +=EnterBuilding;
		UIEventListener.Get(defendButton.gameObject).onClick +=DefenderBuilding;
		UIEventListener.Get(getRewardButton.gameObject).onClick +=GetRewardButtonClick;
		UIEventListener.Get(battlePlayBackButton.gameObject).onClick+=BattlePlayBackButtonButtonClick;
		UIEventListener.Get(joinButton.gameObject).onClick +=JoinOrChanelActivity;
	}
	
	//远征按钮点击
	void ExpeditionButtonClick(GameObject sender)
	{
		// The first time, instantiates the boss panel from Globe.allUiObject and stores it in
		// Globe; after that it only reactivates the stored panel. In both cases it then sends
		// "OpenSucceed" to the panel. EnterBuilding repeats this for id 341004.
		if(Globe.ExpeditionSelectBossPanel==null)
		{
			Globe.ExpeditionSelectBossPanel=	(GameObject)Instantiate(Globe.allUiObject["ExpeditionSelectBossPanel"]);
		
		} else
		{
			Globe.ExpeditionSelectBossPanel.SetActive(true);
		}
		if(Globe.ExpeditionSelectBossPanel!=null)
		{
			Globe.ExpeditionSelectBossPanel.SendMessage("OpenSucceed");	
		}
	}

	//家族战表关
	void OpenUnionBuildSucceed ()
	{
		// Hides the union battle reward panel so only the town is visible.
		unionBattleRewardObj.SetActive(false);
	}

	//建筑按钮点击
	void BuildPanelOpen(GameObject sender)
	{
		// The id is stored in currentRequestUnionBuildingData before the request is sent. The
		// controller and OpenBuildingSucceed both read the building from there.
		Globe.SetLoadingPanelAtive();
		MainPlayer.mainPlayer.currentRequestUnionBuildingData.buildType_id=int.Parse(sender.name);
		Globe.gameCore.SendMessage("OpenUnionBuildingController");
	}

	void LateUpdate()
	{
		// Starts one more ChangeMagicQueue every frame. Each copy waits 0.1 s and then writes the
		// same queue values.
		StartCoroutine("ChangeMagicQueue");
	}

	IEnumerator ChangeMagicQueue()
	{
		//0.1秒钟之后执行改变特效层级
		yield return new WaitForSeconds(0.1f);
		// Every child of each effect must carry a ParticleRenderer (or, for the boardroom child
		// "t03", a Renderer). Each child's first material is set to the panel's starting queue
		// plus 2, so it draws after materials at the panel's lower queues.
		foreach(Transform _obj in goldPoolMagic.transform)
		{		
			_obj.GetComponent<ParticleRenderer>().materials[0].renderQueue=gameObject.GetComponent<UIPanel>().startingRenderQueue+2;
		}

		foreach(Transform _obj in developmentCenterMagic.transform)
		{		
			_obj.GetComponent<ParticleRenderer>().materials[0].renderQueue=gameObject.GetComponent<UIPanel>().startingRenderQueue+2;
		}

		foreach(Transform _obj in boardroomMagic.transform)
		{		
			// The child named "t03" uses a plain Renderer, not a ParticleRenderer, so it takes the
			// other branch.
			if(_obj.name=="t03")
			{
				_obj.GetComponent<Renderer>().materials[0].renderQueue=gameObject.GetComponent<UIPanel>().startingRenderQueue+2;
			}else{
			_obj.GetComponent<ParticleRenderer>().materials[0].renderQueue=gameObject.GetComponent<UIPanel>().startingRenderQueue+2;
			}
		}

		foreach(Transform _obj in militaryCampMagic.transform)
		{		
			_obj.GetComponent<ParticleRenderer>().materials[0].renderQueue=gameObject.GetComponent<UIPanel>().startingRenderQueue+2;
		}

		foreach(Transform _obj in expeditionMagic.transform)
		{		
			_obj.GetComponent<ParticleRenderer>().materials[0].renderQueue=gameObject.GetComponent<UIPanel>().startingRenderQueue+2;
		}
	}

	//打开建筑成功
	void OpenBuildingSucceed()
	{
		// Runs after the server reply: hides the loading panel, then configures and shows the
		// detail panel for the stored building id.
		Globe.SetLoadingPanelInAtive();

		if(MainPlayer.mainPlayer.isCurrentDefender==0)
			{
				defendButton.isEnabled=true;
		} else
		{
				defendButton.isEnabled=false;
		}
		
		// The level-config key is the id and level joined as decimal text. For example, id 341004
		// at level 12 gives "34100412", which parses to 34100412. A level of four or more digits
		// would go beyond int range, and int.Parse would throw.
		_BaseData.UnionBuildingLvConf unionBuildingLvConfig=_BaseData.BaseData.dict_UnionBuildLvConfig[int.Parse(MainPlayer.mainPlayer.currentRequestUnionBuildingData.buildType_id.ToString()+MainPlayer.mainPlayer.currentRequestUnionBuildingData.buildLv.ToString())];
		_BaseData.UnionBuildingConf unionBuildingConfig=_BaseData.BaseData.dict_UnionBuildConfig[MainPlayer.mainPlayer.currentRequestUnionBuildingData.buildType_id];
		// Ids 341001-341003 and 341008 hide the enter button and centre the defend button. Ids
		// 341004-341006 show an enabled enter button labelled "进 入" and move defend to x 89. Any
		// other id leaves both buttons as they were.
		switch(MainPlayer.mainPlayer.currentRequestUnionBuildingData.buildType_id)
		{
				case 341001:
				enterButton.gameObject.SetActive(false);
				defendButton.transform.localPosition=new Vector3(0,-230,0);
				break;
				case 341002:
				enterButton.gameObject.SetActive(false);
				defendButton.transform.localPosition=new Vector3(0,-230,0);
				break;
				case 341003:
				enterButton.gameObject.SetActive(false);
				defendButton.transform.localPosition=new Vector3(0,-230,0);
				break;
				case 341004:
				enterButton.gameObject.SetActive(true);
				enterButton.isEnabled=true;
				enterButton.transform.Find("Label").GetComponent<UILabel>().text="进 入";
				defendButton.transform.localPosition=new Vector3(89,-230,0);
				break;
				case 341005:
				enterButton.gameObject.SetActive(true);
				enterButton.isEnabled=true;
				enterButton.transform.Find("Label").GetComponent<UILabel>().text="进 入";
				defendButton.transform.localPosition=new Vector3(89,-230,0);
				break;
				case 341006:
				enterButton.gameObject.SetActive(true);
				enterButton.isEnabled=true;
				enterButton.transform.Find("Label").GetComponent<UILabel>().text="进 入";
				defendButton.transform.localPosition=new Vector3(89,-230,0);
				break;
				// This case relabels the enter button with the daily wage text but does not set
				// isEnabled, so it keeps whatever state it had.
				case 341007:
				defendButton.transform.localPosition=new Vector3(89,-230,0);
				enterButton.transform.Find("Label").GetComponent<UILabel>().text="每日工资";
				enterButton.gameObject.SetActive(true);
				break;
				case 341008:
				enterButton.gameObject.SetActive(false);
				defendButton.transform.localPosition=new Vector3(0,-230,0);
				break;
		}
		buildNameLabel.text=unionBuildingConfig.buildName;
		buildIcon.spriteName=unionBuildingConfig.buildIcon;
		buildDescribe.text=unionBuildingConfig.buildDescribe;
		// For example, a level tactical of 120 and a defender tactical of 35 give "守卫战力 :
		// +120(+35)".
		tacticalLabel.text="守卫战力 : +"+unionBuildingLvConfig.tactical+"(+"+MainPlayer.mainPlayer.currentRequestUnionBuildingData.unionBuildingDefenderTactical+")";
		getGoldLabel.text=unionBuildingLvConfig.outPutGold.ToString();
		buildPanel.SetActive(true);
	}

	void EnterBuilding(GameObject sender)
	{
		// Uses the building id stored by BuildPanelOpen. Ids other than 341004-341007 do nothing.
		switch(MainPlayer.mainPlayer.currentRequestUnionBuildingData.buildType_id)
		{
			case 341004:
				
				if(Globe.ExpeditionSelectBossPanel==null)
				{
					Globe.ExpeditionSelectBossPanel=(GameObject)Instantiate(Globe.allUiObject["ExpeditionSelectBossPanel"]);
					
				} else
				{
					Globe.ExpeditionSelectBossPanel.SetActive(true);
				}
				if(Globe.ExpeditionSelectBossPanel!=null)
				{
					Globe.ExpeditionSelectBossPanel.SendMessage("OpenSucceed");	
				}
				break;
			case 341005:
				
				// These MyUnionView handlers are called with a null sender, so they must not read
				// it.
				Globe.MyUnionPanel.GetComponent<MyUnionView>().ResearchCenterOpen(null);
				break;
			case 341006:
		
				Globe.MyUnionPanel.GetComponent<MyUnionView>().UnionShopOpen(null);
				break;
			case 341007:
				
				Globe.MyUnionPanel.GetComponent<MyUnionView>().MainGetGoldButtonClick(null);
				break;
		
		}
		
	}
	//防守按钮点击
	void DefenderBuilding(GameObject sender)
	{
		// No building id is passed. The controller works from the building stored earlier in
		// currentRequestUnionBuildingData.
		Globe.SetLoadingPanelAtive();
		Globe.gameCore.SendMessage("DefenderBuildingController");
	}

	//防守成功
	void DefenderSucceed ()
	{
		Globe.SetLoadingPanelInAtive();
		// Rebuilds the tactical label from the refreshed defender tactical, using the same
		// id-plus-level key as OpenBuildingSucceed.
		_BaseData.UnionBuildingLvConf unionBuildingLvConfig=_BaseData.BaseData.dict_UnionBuildLvConfig[int.Parse(MainPlayer.mainPlayer.currentRequestUnionBuildingData.buildType_id.ToString()+MainPlayer.mainPlayer.currentRequestUnionBuildingData.buildLv.ToString())];
		tacticalLabel.text="守卫战力 : +"+unionBuildingLvConfig.tactical+"(+"+MainPlayer.mainPlayer.currentRequestUnionBuildingData.unionBuildingDefenderTactical+")";
		// Disabled after a successful defend, matching the isCurrentDefender check in
		// OpenBuildingSucceed.
		defendButton.isEnabled=false;
	}

	//打开UnionBattle
	void UnionBattleOpen()
	{
		// Switches the reward panel to sign-up mode: only the join button is visible, and playback
		// and reward stay hidden.
		joinButton.gameObject.SetActive(true);
		battlePlayBackButton.gameObject.SetActive(false);
		getRewardButton.gameObject.SetActive(false);
		unionNameLabel.text=MainPlayer.mainPlayer.againstUnionName;
		activityDescribeLabel.text=_BaseData.BaseData.dict_UnionActivityTimeConfig[MainPlayer.mainPlayer.unionActivityCurrentId].activityDescribe;
		// The player counts as joined when their charID is in joinActivityUnionCharId. IndexOf
		// returns -1 when it is absent, which gives the "参 战" label and the "noJoin" state.
		if(MainPlayer.mainPlayer.joinActivityUnionCharId.IndexOf(MainPlayer.mainPlayer.charID)==-1)//没有参加
		{
			joinButton.transform.Find("Label").GetComponent<UILabel>().text="参 战";
			joinButton.name="noJoin";

		} else
		{
			joinButton.transform.Find("Label").GetComponent<UILabel>().text="取消参战";
			joinButton.name="haveJoin";
		}
		// Sign-up mode always previews drop entry 1001 and shows its gold and donate values.
		rewardGoldLabel.text=_BaseData.BaseData.dict_UnionDropConfig[1001].gold.ToString();
		rewardCouponLabel.text=_BaseData.BaseData.dict_UnionDropConfig[1001].donate.ToString();
		// Every slot is hidden first so that no slot keeps an item from an earlier fill.
		for(int i=0;i<getItemList.Count;i++)
		{
			getItemList[i].gameObject.SetActive(false);
		}
		int j=0;
		// Only the first drop id of entry 1001 is read, and its items fill slots 0, 1, 2... in the
		// order the table enumerates them.
		foreach(KeyValuePair<int,int> equipItem in _BaseData.BaseData.dict_DropConfig[_BaseData.BaseData.dict_UnionDropConfig[1001].dropList[0]].drop_item)
		{
			getItemList[j].gameObject.SetActive(true);
			getItemList[j].InitItem(equipItem.Key,equipItem.Value);
			j++;
		}
		// The starting count comes from the joined list. After this, the success handlers change
		// the label text directly.
		joinCountLabel.text=MainPlayer.mainPlayer.joinActivityUnionCharId.Count.ToString();
		unionBattleRewardObj.SetActive(true);
	}
	
	void JoinOrChanelActivity(GameObject sender)
	{
		// The button's name decides whether to send a join or a cancel request. Any other name
		// sends nothing.
		if(sender.name=="noJoin")
		{
			Globe.SetLoadingPanelAtive();
			Globe.gameCore.SendMessage("JoinExpeditionController");
		} else if(sender.name=="haveJoin"){
			
			Globe.SetLoadingPanelAtive();
			Globe.gameCore.SendMessage("ChanelExpeditionController");
		}
	}

	//参加家族战活动成功
	void JoinExpeditionSucceed ()
	{
		Globe.SetLoadingPanelInAtive();
		joinButton.transform.Find("Label").GetComponent<UILabel>().text="取消参战";
		joinButton.name="haveJoin";
		// For example, a label of "7" becomes "8" after joining, and ChanelExpeditionSucceed turns
		// "8" back into "7".
		joinCountLabel.text=(int.Parse(joinCountLabel.text)+1).ToString();
	}

	//取消参加家族战活动成功
	void ChanelExpeditionSucceed ()
	{
		Globe.SetLoadingPanelInAtive();
		joinButton.transform.Find("Label").GetComponent<UILabel>().text="参 战";
		joinButton.name="noJoin";
		joinCountLabel.text=(int.Parse(joinCountLabel.text)-1).ToString();
	}

	//获得家族战战报成功
	void ShowResultOpenSucceed ()
	{
		// Switches the reward panel to result mode: join is hidden, and playback and reward are
		// shown.
		joinButton.gameObject.SetActive(false);
		battlePlayBackButton.gameObject.SetActive(true);
		getRewardButton.gameObject.SetActive(true);
		activityDescribeLabel.text=_BaseData.BaseData.dict_UnionActivityTimeConfig[MainPlayer.mainPlayer.unionBattleResultId].activityDescribe;
		unionNameLabel.text=MainPlayer.mainPlayer.unionBattleResultUnionName;
		joinCountLabel.text=MainPlayer.mainPlayer.unionBattleResultCount.ToString();
		
		// Drop entry 1001 is used only when the result list has exactly eight entries and the last
		// one is "1". Any other list, including a shorter one, uses entry 1002.
		if(MainPlayer.mainPlayer.unionBattleResultList.Count==8&&MainPlayer.mainPlayer.unionBattleResultList[MainPlayer.mainPlayer.unionBattleResultList.Count-1]=="1")
		{
			rewardGoldLabel.text=_BaseData.BaseData.dict_UnionDropConfig[1001].gold.ToString();
			rewardCouponLabel.text=_BaseData.BaseData.dict_UnionDropConfig[1001].coupon.ToString();
		for(int i=0;i<getItemList.Count;i++)
			{
					getItemList[i].gameObject.SetActive(false);
			}
			int j=0;
			foreach(KeyValuePair<int,int> equipItem in _BaseData.BaseData.dict_DropConfig[_BaseData.BaseData.dict_UnionDropConfig[1001].dropList[0]].drop_item)
			{
				getItemList[j].gameObject.SetActive(true);
				getItemList[j].InitItem(equipItem.Key,equipItem.Value);
				j++;
			}
		} else
		{
			// Mode 1002 fills gold, coupon and items the same way as 1001.
			rewardGoldLabel.text=_BaseData.BaseData.dict_UnionDropConfig[1002].gold.ToString();
			rewardCouponLabel.text=_BaseData.BaseData.dict_UnionDropConfig[1002].coupon.ToString();
			for(int i=0;i<getItemList.Count;i++)
			{
				getItemList[i].gameObject.SetActive(false);
			}
			int j=0;
			foreach(KeyValuePair<int,int> equipItem in _BaseData.BaseData.dict_DropConfig[_BaseData.BaseData.dict_UnionDropConfig[1002].dropList[0]].drop_item)
			{
				getItemList[j].gameObject.SetActive(true);
				getItemList[j].InitItem(equipItem.Key,equipItem.Value);
				j++;
			}
		}
		unionBattleRewardObj.SetActive(true);
	}

	void GetRewardButtonClick(GameObject sender)
	{
		// The reward itself is collected through the mail view, which this button opens with a
		// null sender.
		Globe.MainPanel.GetComponent<MainView>().EmailOpen(null);
	}

	void BattlePlayBackButtonButtonClick(GameObject sender)
	{
		// Resets the replay to the first target waypoint and disables the controls until
		// BattleMagicOver enables them again.
		pointIndex=1;
		battlePlayBackButton.isEnabled=false;
		getRewardButton.isEnabled=false;
		closeButton.isEnabled=false;
		// An empty Globe.allMagicObject means the effect bundle has not been loaded. The replay
		// then starts in LoadSkillMagicComplete when the download finishes.
		if(Globe.allMagicObject.Count==0)
		{  
			Globe.gameCore.GetComponent<MyResourceManager>().AddDownRequest(Globe.filePath+Globe.StringEncryption("AllSkillMagic")+".unity3d",LoadSkillMagicComplete,null);
		
		} else
		{
			if(runManMagic==null)
			{
				runManMagic = (GameObject)Instantiate(Globe.allMagicObject["T230093"]);
				runManMagic.transform.parent=wayPoints[0].transform.parent;
				runManMagic.transform.localPosition=wayPoints[0].transform.localPosition;
				runManMagic.transform.localEulerAngles=new Vector3(-90f,0f,-180f);
				// Sends a Transform as the target. On arrival, iTween calls MoveToWayPoint on this
				// gameObject, which keeps the replay loop going.
				iTween.MoveTo(runManMagic,iTween.Hash("position",wayPoints[pointIndex],"speed",0.4f,"movetopath",true,"easetype", "linear","oncomplete","MoveToWayPoint","oncompletetarget",gameObject));
					
			} else
			{
				runManMagic.SetActive(true);
				runManMagic.transform.localEulerAngles=new Vector3(-90f,0f,-180f);
				runManMagic.transform.localPosition=wayPoints[0].transform.localPosition;
				iTween.MoveTo(runManMagic,iTween.Hash("position",wayPoints[pointIndex],"speed",0.4f,"movetopath",true,"easetype", "linear","oncomplete","MoveToWayPoint","oncompletetarget",gameObject));
			}
		}
	}

	void LoadSkillMagicComplete (WWW www,object _obj)
	{
		try
		{
			// Any Add that throws stops the rest of the list from being added, and only its
			// message is logged. T230093, which the runner needs, is near the end of the list.
			Globe.allMagicObject.Add("T140001",www.assetBundle.Load("T140001") as GameObject);
			Globe.allMagicObject.Add("T210000",www.assetBundle.Load("T210000") as GameObject);
			Globe.allMagicObject.Add("T210031",www.assetBundle.Load("T210031") as GameObject);
			Globe.allMagicObject.Add("T210032",www.assetBundle.Load("T210032") as GameObject);
			Globe.allMagicObject.Add("T210033",www.assetBundle.Load("T210033") as GameObject);
			Globe.allMagicObject.Add("T210034",www.assetBundle.Load("T210034") as GameObject);
			Globe.allMagicObject.Add("T210035",www.assetBundle.Load("T210035") as GameObject);
			Globe.allMagicObject.Add("T210036",www.assetBundle.Load("T210036") as GameObject);
			Globe.allMagicObject.Add("T210037",www.assetBundle.Load("T210037") as GameObject);
			Globe.allMagicObject.Add("T210038",www.assetBundle.Load("T210038") as GameObject);
			Globe.allMagicObject.Add("T210039",www.assetBundle.Load("T210039") as GameObject);
			
			Globe.allMagicObject.Add("T210040",www.assetBundle.Load("T210040") as GameObject);
			Globe.allMagicObject.Add("T210041",www.assetBundle.Load("T210041") as GameObject);
			Globe.allMagicObject.Add("T210093",www.assetBundle.Load("T210093") as GameObject);
			Globe.allMagicObject.Add("T210094",www.assetBundle.Load("T210094") as GameObject);
			Globe.allMagicObject.Add("T210095",www.assetBundle.Load("T210095") as GameObject);
			Globe.allMagicObject.Add("T210096",www.assetBundle.Load("T210096") as GameObject);
			Globe.allMagicObject.Add("T210097",www.assetBundle.Load("T210097") as GameObject);
			Globe.allMagicObject.Add("T210098",www.assetBundle.Load("T210098") as GameObject);
			Globe.allMagicObject.Add("T210099",www.assetBundle.Load("T210099") as GameObject);
			Globe.allMagicObject.Add("T210100",www.assetBundle.Load("T210100") as GameObject);
			
			Globe.allMagicObject.Add("T210101",www.assetBundle.Load("T210101") as GameObject);
			Globe.allMagicObject.Add("T210102",www.assetBundle.Load("T210102") as GameObject);
			Globe.allMagicObject.Add("T210103",www.assetBundle.Load("T210103") as GameObject);
			Globe.allMagicObject.Add("T210104",www.assetBundle.Load("T210104") as GameObject);
			Globe.allMagicObject.Add("T210105",www.assetBundle.Load("T210105") as GameObject);
			Globe.allMagicObject.Add("T210106",www.assetBundle.Load("T210106") as GameObject);
			Globe.allMagicObject.Add("T210107",www.assetBundle.Load("T210107") as GameObject);
			Globe.allMagicObject.Add("T210108",www.assetBundle.Load("T210108") as GameObject);
			Globe.allMagicObject.Add("T220027",www.assetBundle.Load("T220027") as GameObject);
			
			Globe.allMagicObject.Add("T220030",www.assetBundle.Load("T220030") as GameObject);
			
			Globe.allMagicObject.Add("T230012",www.assetBundle.Load("T230012") as GameObject);
			Globe.allMagicObject.Add("T230013",www.assetBundle.Load("T230013") as GameObject);
			Globe.allMagicObject.Add("T230014",www.assetBundle.Load("T230014") as GameObject);
			Globe.allMagicObject.Add("T230015",www.assetBundle.Load("T230015") as GameObject);
			Globe.allMagicObject.Add("T230016",www.assetBundle.Load("T230016") as GameObject);
			Globe.allMagicObject.Add("T230017",www.assetBundle.Load("T230017") as GameObject);
			Globe.allMagicObject.Add("T230018",www.assetBundle.Load("T230018") as GameObject);
			Globe.allMagicObject.Add("T230019",www.assetBundle.Load("T230019") as GameObject);
			Globe.allMagicObject.Add("T230020",www.assetBundle.Load("T230020") as GameObject);
			Globe.allMagicObject.Add("T230021",www.assetBundle.Load("T230021") as GameObject);
			
			Globe.allMagicObject.Add("T230064",www.assetBundle.Load("T230064") as GameObject);
			Globe.allMagicObject.Add("T230066",www.assetBundle.Load("T230066") as GameObject);
			Globe.allMagicObject.Add("T230067",www.assetBundle.Load("T230067") as GameObject);
			Globe.allMagicObject.Add("T230068",www.assetBundle.Load("T230068") as GameObject);
			Globe.allMagicObject.Add("T230069",www.assetBundle.Load("T230069") as GameObject);
			
			Globe.allMagicObject.Add("T230070",www.assetBundle.Load("T230070") as GameObject);
			Globe.allMagicObject.Add("T230080",www.assetBundle.Load("T230080") as GameObject);
			Globe.allMagicObject.Add("T230081",www.assetBundle.Load("T230081") as GameObject);
			Globe.allMagicObject.Add("T230082",www.assetBundle.Load("T230082") as GameObject);
			Globe.allMagicObject.Add("T230084",www.assetBundle.Load("T230084") as GameObject);
			Globe.allMagicObject.Add("T230085",www.assetBundle.Load("T230085") as GameObject);
			Globe.allMagicObject.Add("T230086",www.assetBundle.Load("T230086") as GameObject);
			Globe.allMagicObject.Add("T230087",www.assetBundle.Load("T230087") as GameObject);
			Globe.allMagicObject.Add("T230088",www.assetBundle.Load("T230088") as GameObject);
		
		
		
			Globe.allMagicObject.Add("T210002",www.assetBundle.Load("T210002") as GameObject);
			Globe.allMagicObject.Add("T210003",www.assetBundle.Load("T210003") as GameObject);
			
			Globe.allMagicObject.Add("T230091",www.assetBundle.Load("T230091") as GameObject);
			Globe.allMagicObject.Add("T230093",www.assetBundle.Load("T230093") as GameObject);
			Globe.allMagicObject.Add("T230094",www.assetBundle.Load("T230094") as GameObject);
			Globe.allMagicObject.Add("T230095",www.assetBundle.Load("T230095") as GameObject);
			
			Globe.allMagicObject.Add("T230096",www.assetBundle.Load("T230096") as GameObject);
			Globe.allMagicObject.Add("T230097",www.assetBundle.Load("T230097") as GameObject);
			Globe.allMagicObject.Add("T230098",www.assetBundle.Load("T230098") as GameObject);
			Globe.allMagicObject.Add("T230099",www.assetBundle.Load("T230099") as GameObject);
			
			Globe.allMagicObject.Add("T230100",www.assetBundle.Load("T230100") as GameObject);
			Globe.allMagicObject.Add("T230101",www.assetBundle.Load("T230101") as GameObject);
			Globe.allMagicObject.Add("T230102",www.assetBundle.Load("T230102") as GameObject);
			
			Globe.allMagicObject.Add("T220050",www.assetBundle.Load("T220050") as GameObject);
			Globe.allMagicObject.Add("T220051",www.assetBundle.Load("T220051") as GameObject);
			Globe.allMagicObject.Add("T220052",www.assetBundle.Load("T220052") as GameObject);
			Globe.allMagicObject.Add("T220053",www.assetBundle.Load("T220053") as GameObject);
			Globe.allMagicObject.Add("T220054",www.assetBundle.Load("T220054") as GameObject);
			Globe.allMagicObject.Add("T230103",www.assetBundle.Load("T230103") as GameObject);
			Globe.allMagicObject.Add("T230104",www.assetBundle.Load("T230104") as GameObject);
			Globe.allMagicObject.Add("T230105",www.assetBundle.Load("T230105") as GameObject);
			
			Globe.allMagicObject.Add("151001",www.assetBundle.Load("151001") as GameObject);
			Globe.allMagicObject.Add("151002",www.assetBundle.Load("151002") as GameObject);
			Globe.allMagicObject.Add("151003",www.assetBundle.Load("151003") as GameObject);
			Globe.allMagicObject.Add("151004",www.assetBundle.Load("151004") as GameObject);
			Globe.allMagicObject.Add("151005",www.assetBundle.Load("151005") as GameObject);
			Globe.allMagicObject.Add("151006",www.assetBundle.Load("151006") as GameObject);
			Globe.allMagicObject.Add("151007",www.assetBundle.Load("151007") as GameObject);
			
			Globe.allMagicObject.Add("152001",www.assetBundle.Load("152001") as GameObject);
			Globe.allMagicObject.Add("152002",www.assetBundle.Load("152002") as GameObject);
			Globe.allMagicObject.Add("152003",www.assetBundle.Load("152003") as GameObject);
			Globe.allMagicObject.Add("152004",www.assetBundle.Load("152004") as GameObject);
			Globe.allMagicObject.Add("152005",www.assetBundle.Load("152005") as GameObject);
			Globe.allMagicObject.Add("152006",www.assetBundle.Load("152006") as GameObject);
			Globe.allMagicObject.Add("152007",www.assetBundle.Load("152007") as GameObject);
			
			Globe.allMagicObject.Add("153001",www.assetBundle.Load("153001") as GameObject);
			Globe.allMagicObject.Add("153002",www.assetBundle.Load("153002") as GameObject);
			Globe.allMagicObject.Add("153003",www.assetBundle.Load("153003") as GameObject);
			Globe.allMagicObject.Add("153004",www.assetBundle.Load("153004") as GameObject);
			Globe.allMagicObject.Add("153005",www.assetBundle.Load("153005") as GameObject);
			Globe.allMagicObject.Add("153006",www.assetBundle.Load("153006") as GameObject);
			Globe.allMagicObject.Add("153007",www.assetBundle.Load("153007") as GameObject);
			
			Globe.allMagicObject.Add("154001",www.assetBundle.Load("154001") as GameObject);
			Globe.allMagicObject.Add("154002",www.assetBundle.Load("154002") as GameObject);
			Globe.allMagicObject.Add("154003",www.assetBundle.Load("154003") as GameObject);
			Globe.allMagicObject.Add("154004",www.assetBundle.Load("154004") as GameObject);
			Globe.allMagicObject.Add("154005",www.assetBundle.Load("154005") as GameObject);
			Globe.allMagicObject.Add("154006",www.assetBundle.Load("154006") as GameObject);
			Globe.allMagicObject.Add("154007",www.assetBundle.Load("154007") as GameObject);
		
		} catch(System.Exception e)
		{
			
			Debug.Log(e.Message);
		}
		
		// Unload(false) frees the bundle but keeps the prefabs already loaded from it, so the
		// entries added above stay usable.
		www.assetBundle.Unload(false);
		// From here on this matches the cached path in BattlePlayBackButtonButtonClick: create or
		// reuse the runner at wayPoints[0] and move it toward wayPoints[pointIndex].
		if(runManMagic==null)
		{
			runManMagic = (GameObject)Instantiate(Globe.allMagicObject["T230093"]);
			runManMagic.transform.parent=wayPoints[0].transform.parent;
			runManMagic.transform.localPosition=wayPoints[0].transform.localPosition;
			runManMagic.transform.localEulerAngles=new Vector3(-90f,0f,-180f);
			iTween.MoveTo(runManMagic,iTween.Hash("position",wayPoints[pointIndex],"speed",0.4f,"movetopath",true,"easetype", "linear","oncomplete","MoveToWayPoint","oncompletetarget",gameObject));
			
		} else
		{
			runManMagic.SetActive(true);
			runManMagic.transform.localEulerAngles=new Vector3(-90f,0f,-180f);
			runManMagic.transform.localPosition=wayPoints[0].transform.localPosition;
			iTween.MoveTo(runManMagic,iTween.Hash("position",wayPoints[pointIndex],"speed",0.4f,"movetopath",true,"easetype", "linear","oncomplete","MoveToWayPoint","oncompletetarget",gameObject));
		}
	}
	
	void MoveToWayPoint()
	{
		// Called on arrival at wayPoints[pointIndex]. The runner is hidden and the battle effect
		// appears at the building whose index is pointIndex-1.
		runManMagic.SetActive(false);
		if(battleMagic==null)
		{
			battleMagic = (GameObject)Instantiate(Globe.allMagicObject["T230094"]);
			battleMagic.transform.parent=unionBattleRewardObj.transform;
			// For example, arriving at waypoint 1 puts the battle at allButtonList[0], and
			// arriving at waypoint 8 puts it at allButtonList[7].
			battleMagic.transform.localPosition=allButtonList[pointIndex-1].transform.localPosition;
			battleMagic.transform.localEulerAngles=new Vector3(-90f,0f,0f);
	
		} else
		{
			battleMagic.SetActive(true);
			battleMagic.transform.localPosition=allButtonList[pointIndex-1].transform.localPosition;
		}
		// Raising pointIndex here means BattleMagicOver sees pointIndex-2 as the building just
		// reached. The cap at 9 marks the final building.
		if(pointIndex<9)
		{
			
			pointIndex++;
			
		}
		
		// Pauses the battle display before deciding whether the runner moves on.
		StartCoroutine("BattleMagicOver");
		
	}
	
	IEnumerator BattleMagicOver()
	{
		yield return new WaitForSeconds(1.5f);
		// pointIndex is 9 only after the arrival at wayPoints[8], so this branch handles the
		// eighth building and then ends the replay.
		if(pointIndex==9)
		{
			
			runManMagic.SetActive(false);
			battleMagic.SetActive(false);
			// With pointIndex at 9, this reads result index 7, the eighth building. A "1" there
			// adds the short-lived effect (destroyed after 0.2 s) and the lingering effect on that
			// button, then waits 0.5 s.
			if(MainPlayer.mainPlayer.unionBattleResultList[pointIndex-2]=="1")
			{
				GameObject dieMagic = (GameObject)Instantiate(Globe.allMagicObject["T230095"]);
				dieMagic.transform.parent=allButtonList[pointIndex-2].transform;
				dieMagic.transform.localPosition=new Vector3(0,0,0);
				dieMagic.transform.localEulerAngles=new Vector3(-90f,0f,0f);
				Destroy(dieMagic,0.2f);
				GameObject overMagic = (GameObject)Instantiate(Globe.allMagicObject["T230096"]);
				overMagic.transform.parent=allButtonList[pointIndex-2].transform;
				overMagic.transform.localPosition=new Vector3(0,0,0);
				overMagic.transform.localEulerAngles=new Vector3(-90f,0f,0f);
				allOverMagic.Add(overMagic);
				yield return new WaitForSeconds(0.5f);
			}
			
			battlePlayBackButton.isEnabled=true;
			getRewardButton.isEnabled=true;
			closeButton.isEnabled=true;
			// All eight building buttons are enabled again, including any disabled during the run,
			// and the collected lingering effects are destroyed.
			for(int i=0;i<8;i++)
			{
				allButtonList[i].isEnabled=true;
				
			}
			
			for(int i=0;i<allOverMagic.Count;i++)
			{
				Destroy(allOverMagic[i]);
			}
				
		} else
		{
			// For pointIndex 2 to 8, the result for the building just reached decides the next
			// step: "1" continues to the next waypoint, and any other value ends the replay there.
			if(MainPlayer.mainPlayer.unionBattleResultList[pointIndex-2]=="1")
			{
				
				runManMagic.SetActive(true);
				battleMagic.SetActive(false);
				GameObject dieMagic = (GameObject)Instantiate(Globe.allMagicObject["T230095"]);
			
				dieMagic.transform.parent=allButtonList[pointIndex-2].transform;
				dieMagic.transform.localPosition=new Vector3(0,0,0);
				dieMagic.transform.localEulerAngles=new Vector3(-90f,0f,0f);
				Destroy(dieMagic,0.2f);
				GameObject overMagic = (GameObject)Instantiate(Globe.allMagicObject["T230096"]);
				overMagic.transform.parent=allButtonList[pointIndex-2].transform;
			
				overMagic.transform.localPosition=new Vector3(0,0,0);
				overMagic.transform.localEulerAngles=new Vector3(-90f,0f,0f);
				allOverMagic.Add(overMagic);
				// The building that was passed is disabled until the replay ends.
				allButtonList[pointIndex-2].isEnabled=false;
				// Chains the next leg to wayPoints[pointIndex]. When the runner arrives,
				// MoveToWayPoint runs again.
				iTween.MoveTo(runManMagic,iTween.Hash("position",wayPoints[pointIndex],"speed",0.4f,"movetopath",true,"easetype", "linear","oncomplete","MoveToWayPoint","oncompletetarget",gameObject));
				yield return new WaitForSeconds(0.3f);
				// From the move toward waypoint 6 onward, the runner is turned to a 0 degree Z
				// rotation instead of -180.
				if(pointIndex>5)
				{
					runManMagic.transform.localEulerAngles=new Vector3(-90f,0f,0f);
				}
			} else
			{
			
				// The replay stops early here. Everything is hidden, the controls and building
				// buttons are restored, and the lingering effects are destroyed, the same as the
				// final branch.
				runManMagic.SetActive(false);
				battleMagic.SetActive(false);
				battlePlayBackButton.isEnabled=true;
				getRewardButton.isEnabled=true;
				closeButton.isEnabled=true;
				
				for(int i=0;i<8;i++)
				{
					allButtonList[i].isEnabled=true;
					
				}
				for(int i=0;i<allOverMagic.Count;i++)
				{
					Destroy(allOverMagic[i]);
				}
				
			}
		}
	}
}
