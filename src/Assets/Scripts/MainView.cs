/*
 * Runs the main menu screen. Awake parents it under the UI camera. Start binds the currency labels
 * and head image from MainPlayer.mainPlayer, attaches click handlers, starts AnySDK analytics,
 * queues effect bundle downloads and starts a one-minute tick and a ten-second heartbeat. Many
 * feature buttons collapse the menu tween, show the loading panel and send a "...Controller"
 * message to Globe.gameCore. A matching "...Succeed" method then builds the panel prefab from
 * Globe.allUiObject once, caches it in a Globe field, and only reactivates it afterwards. A step
 * counter in MainPlayer drives the new-player guide. Broadcast strings queue in scrollStrList and
 * scroll one at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using anysdk;

/// <summary>
/// 系统主界面
/// </summary>
public class MainView : MonoBehaviour
{
    #region 属性列表
    /// <summary>
    /// Shows charCouponCount; MoneyIsChange rewrites it and caps the value shown at 999999999.
    /// </summary>
    public UILabel couponCountLabel;
    /// <summary>
    /// Shows charGoldCoinCount; MoneyIsChange applies the same 999999999 display cap.
    /// </summary>
    public UILabel goldCoinCountLabel;
    /// <summary>
    /// Shows power as "count/600"; OneMinuteTick and MoneyIsChange both rewrite it with the same
    /// "/600" suffix.
    /// </summary>
    public UILabel powerCountLabel;

    /// <summary>
    /// Start wires each of these trigger buttons to its open handler; the guide coroutine also uses
    /// several of them as the target it points at.
    /// </summary>
    public UIButton arenaTriggerButton;
    public UIToggle rightCheckBox;
    public InitHeadImageView headImageInfo;//初始化头像工具
    public UIButton bagTriggerButton;
    public UIButton shopTriggerButton;
    public UIButton smeltingTriggerButton;
    public UIButton petInfoTriggerButton;
    public UIButton adventureTriggerButton;
    public UIButton rewardTriggerButton;
    public UIButton boxTriggerButton;

    public UIButton taskTriggerButton;
    public UIButton acitveTriggerButton;
    public UIButton unionTriggerButton;
    public UIButton blastQuestRelatedTriggerButton;
    public UIButton diggingsTriggerButton;
    public UIButton mallTriggerButton;
    /// <summary>
    /// A plain GameObject rather than a UIButton, so its listener is attached directly in Start.
    /// </summary>
    public GameObject roleBaseInfoTrigger;
    public UIButton signTriggerButton;
    public UIButton FestivalActivityButton;
    public UIButton AchievementsButton;
    /// <summary>
    /// Also a plain GameObject; clicking it opens the activity guide panel.
    /// </summary>
    public GameObject ActivityGuideButton;
	public UIButton sparShopTriggerButton;
	public UIButton firstPayTriggerButton;
    public UIButton emailTriggerButton;
    /// <summary>
    /// Marker shown by HeartBeatSucceed while MainPlayer reports new mail (isHaveNewEmail == 1).
    /// </summary>
    public GameObject isHaveNewEmail;
    /// <summary>
    /// A value of true means background music is on: Start sets false when the "IsMute" preference
    /// is "true", and MuteUIToggleClick maps true to volume 1.
    /// </summary>
    public UIToggle muteUIToggle;
	//已解锁等级提示
	public GameObject levelTips;
	/// <summary>
	/// Takes the text for the current tipsLevel from dict_LevelTipsConfig in CharLevleUp.
	/// </summary>
	public UILabel levelTipsContent;
    
    /// <summary>
    /// Tween for the right-hand function menu. The UIToggle on the same object records the last
    /// direction played. Feature handlers play it backward and set the toggle true;
    /// RightFunctionOpen plays it forward and sets the toggle false. Clicking it also re-enters the
    /// guide while a guide step is pending.
    /// </summary>
    public UIPlayTween uiPlay;

    public UIButton addCouponButton;
    public UIButton addGoldButton;
    public UIButton addPowerButton;
    /// <summary>
    /// Holds the single-purchase confirmation; AddPowerOpen and AddGoldOpen fill it in and show it.
    /// </summary>
    public GameObject addPanelOne;
    /// <summary>
    /// Holds the bulk-purchase summary; AddAllButtonClick fills it in and shows it. The open
    /// handlers hide it again.
    /// </summary>
    public GameObject addPanelTwo;
    public UIButton addOneButton;
    public UIButton addAllButton;
    public UIButton addAllOkButton;
    public UILabel addPanelOneTitleLabel;
    public UILabel addPanelOneContentLabel;
    public UILabel addPanelTwoTitleLabel;
    public UILabel addPanelTwoNeedLabel;
    public UILabel addPanelTwoGetLabel;
    /// <summary>
    /// Switched to "GoldCoin" or "tili" in AddAllButtonClick to match the type being bought.
    /// </summary>
    public UISprite addIconSprite;
    /// <summary>
    /// Root of both purchase panels; CloseAddPanel and AddGoldPowerSucceed hide it.
    /// </summary>
    public GameObject addPanel;
    public UIButton closeAddPanelButton;

    /// <summary>
    /// Badge markers. FunctionStateChange sets each from a functionState flag (1 = visible), and
    /// the open handlers clear the bag, task and activity ones.
    /// </summary>
    public GameObject bagState;
    public GameObject diggingState;
    public GameObject shopState;
    public GameObject acitveState;
    public GameObject petState;
    public GameObject taskState;

    /// <summary>
    /// Text is always the fixed prefix followed by MainPlayer.allTactical; Start and
    /// AllTacticalChange write it.
    /// </summary>
    public UILabel allTacticalLabel;
    // 首次充值面板
    public UIButton payButton;
    /// <summary>
    /// Item slots in the first-pay panel. FirstPayOpen writes into index 3, so the list needs at
    /// least four entries. Each slot's GameObject name is set to its item id so ShowFirstPayItem
    /// can parse it back.
    /// </summary>
    public List<InitEquipItemView> payItemList;
    /// <summary>
    /// Item view inside the tip popup that ShowFirstPayItem fills for the clicked slot.
    /// </summary>
    public InitEquipItemView firstPayItemTip;
    public GameObject firstPayTip;
    public UILabel firstPayTipName;
    public UILabel firstPayTipLv;
    public UILabel firstPayTipDes;

    /// <summary>
    /// Holds the broadcast string currently scrolling; Scroll_Label sizes the tween from its width.
    /// </summary>
    public UILabel scrollLabel;
    /// <summary>
    /// Horizontal move tween for the broadcast; Scroll_Label sets its duration and end point per
    /// message.
    /// </summary>
    public TweenPosition scrollTween;
    /// <summary>
    /// Active only while a broadcast is scrolling. HeartBeatSucceed treats an inactive object as
    /// "idle" and starts the next message.
    /// </summary>
    public GameObject scrollGameObject;
    /// <summary>
    /// Disabled in Start while a guide step is pending, so the player can't scroll away from the
    /// highlighted button; guide step 106 enables it again.
    /// </summary>
    public UIScrollView scrollView;
    /// <summary>
    /// These four text objects appear at levels 15, 20, 25 and 30 in SetButtonText.
    /// </summary>
    public GameObject myUnion_text_obj;
    public GameObject Reward_text_obj;
    public GameObject digging_text_obj;
    public GameObject SectionTest_text_obj;
    /// <summary>
    /// Blinking marker for a new digging plunder. HeartBeatSucceed shows it; clicking it clears the
    /// flag and opens the digging view.
    /// </summary>
    public UIButton MessageMarkButton;

    /// <summary>
    /// Holds the last pause state from OnApplicationPause.
    /// </summary>
    private bool isPause = true;
    /// <summary>
    /// Effect placed on the pay button. FirstPayOpen creates it once, and a non-null value tells
    /// the scroll code to reapply the render queue fix.
    /// </summary>
    private GameObject firstPayMagicObj;
    /// <summary>
    /// Child "t01" of the first-pay effect; ChangeMagicQueue adjusts its material render queue.
    /// </summary>
    private GameObject t001Queue;
    private GameObject t002Queue;
    private GameObject t03Queue;
    /// <summary>
    /// Real time of the last broadcast refill in Update. It starts at 0, so the first refill
    /// happens once 60 seconds have passed since startup.
    /// </summary>
    private float lastScrolleLabelTime;
    #endregion
    #region 公会活动是否开始的判断
    // 定义一个公会活动是否开始的委托
    public delegate void CloseUnionActivity();
    // 定义一个公会活动是否开始的 事件
    public static event CloseUnionActivity _closeUnionActivity;
    #endregion
    // 程序暂停回调
    void OnApplicationPause(bool pauseStatus)
    {
        // Unity calls this with true on pause and false on resume; each call ends or restarts the
        // analytics session.
        isPause = pauseStatus;
        if (isPause == true)
        {
            Debug.Log("进入暂停");
            // Ends the analytics session so background time is not counted.
            AnySDKAnalytics.getInstance().stopSession();
        }
        else
        {
            Debug.Log("恢复运行");
            // 统计开始
            SetAccount();
            // Account data was pushed just above, so the restarted session carries the current
            // player details.
            AnySDKAnalytics.getInstance().startSession();
            // The SDK's "pause" function is called only when the user plugin reports it supported.
            if (AnySDKUser.getInstance().isFunctionSupported("pause"))
            {
                AnySDKUser.getInstance().callFuncWithParam("pause");
            }
        }
    }

    /// <summary>
    /// Builds the analytics account record from MainPlayer. It is called at start, on resume and on
    /// level up, so the level sent stays current.
    /// </summary>
    void SetAccount()
    {
        // Every value is a string; ids and level come from MainPlayer, while type, age, operate
        // and gender are fixed values.
        Dictionary<string, string> kv = new Dictionary<string, string>();
        // 总SDK之  SetAccount 基本信息
        kv["Account_Id"] = MainPlayer.mainPlayer.charID.ToString();
        kv["Account_Name"] = MainPlayer.mainPlayer.charName;
        kv["Account_Type"] = Convert.ToString(1);
        kv["Account_Level"] = MainPlayer.mainPlayer.charLevle.ToString();
        kv["Account_Age"] = "1";
        kv["Account_Operate"] = Convert.ToString(0);
        kv["Account_Gender"] = Convert.ToString(0);
        // The server id comes from the "servernum" preference and defaults to "1" when that key is
        // missing.
        kv["Server_Id"] = PlayerPrefs.GetString("servernum", "1");

        AnySDKParam AnyKv = new AnySDKParam(kv);
        // The dictionary is wrapped in AnySDKParam because callFuncWithParam takes the SDK's
        // parameter type.
        AnySDKAnalytics.getInstance().callFuncWithParam("setAccount", AnyKv);
    }

    void Awake()
    {
        // Frees assets no longer referenced before the main UI is built on top of them.
        Resources.UnloadUnusedAssets();
        // Parents the view under the UI camera and resets the local transform, so it sits at the
        // camera origin with unit scale and no rotation whatever its prefab transform was.
        gameObject.transform.parent = Globe.UICamera.transform;
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.transform.localScale = new Vector3(1, 1, 1);
        gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);

        // Publishes this object globally so other code can reach the main panel.
        Globe.MainPanel = gameObject;
    }

    void Start()
    {
        // 首次充值任务显示判断
        FunctionStateChange();
        // 统计初始化
        AnySDKAnalytics.getInstance().startSession();
        // Sets the session continuation window to 3600000 ms, which is 60 minutes.
        AnySDKAnalytics.getInstance().setSessionContinueMillis(3600000L);
        // Asks analytics to capture uncaught exceptions for the session.
        AnySDKAnalytics.getInstance().setCaptureUncaughtException(true);
        // Sends account data right after the session starts.
        SetAccount();

        // These are static events: the handlers stay attached to class-wide delegates while this
        // object lives. The events refresh the money labels, the tactical label and the sign
        // effect.
        PublicStaticFunction._updateCharGold += MoneyIsChange;
        PublicStaticFunction._allTacticalChange += AllTacticalChange;
        PublicStaticFunction._functionRefresh += FunctionRefresh;
        // 加载魔法特效资源
        Globe.gameCore.GetComponent<MyResourceManager>().AddDownRequest(Globe.filePath + Globe.StringEncryption("AllSceneMagic") + ".unity3d", LoadMainSceneMagic, null);

        // The preference is stored as the string "true" or "false". A missing key counts as
        // "false", so sound is on by default and the toggle shows true.
        if (PlayerPrefs.GetString("IsMute", "false") == "true")
        {
            Globe.BackGroundAudio.volume = 0;
            muteUIToggle.value = false;
        }
        else
        {
            Globe.BackGroundAudio.volume = 1;
            muteUIToggle.value = true;
        }

        //主界面基本数据绑定
        couponCountLabel.text = MainPlayer.mainPlayer.charCouponCount.ToString();
        // Gold and power labels start as plain numbers here; later updates wrap them in colour
        // tags.
        goldCoinCountLabel.text = MainPlayer.mainPlayer.charGoldCoinCount.ToString();
        // Power is shown against the fixed cap of 600 that OneMinuteTick also uses.
        powerCountLabel.text = MainPlayer.mainPlayer.charPowerCount.ToString() + "/600";
        // The head image receives job, sex, level, name and VIP level; ChangeVipLv and CharLevleUp
        // repeat this call when those values change.
        headImageInfo.InitHeadImage(MainPlayer.mainPlayer.charJob, MainPlayer.mainPlayer.charSex, MainPlayer.mainPlayer.charLevle, MainPlayer.mainPlayer.charName, MainPlayer.mainPlayer.vip_level);
        // The same prefix-plus-value format is used again in AllTacticalChange.
        allTacticalLabel.text = "平民 " + MainPlayer.mainPlayer.allTactical;
        //主界面按钮监听
        UIEventListener.Get(arenaTriggerButton.gameObject).onClick += ArenaTriggerButtonClick;
        // This handler is wired up before the spar shop button's visibility is decided.
        UIEventListener.Get(shopTriggerButton.gameObject).onClick += ShopTriggerButtonClick;
        // Any VIP level above 0 always shows the spar shop button. Otherwise it shows only when
        // sparIsAppear is "1", a state OneMinuteTick can set later.
        if (MainPlayer.mainPlayer.vip_level > 0)
        {
            sparShopTriggerButton.gameObject.SetActive(true);
        }
        else
        {
            if (MainPlayer.mainPlayer.sparIsAppear == "1")
            {
                sparShopTriggerButton.gameObject.SetActive(true);
            }
            else
            {
                sparShopTriggerButton.gameObject.SetActive(false);
            }
        }
        // The listener is attached even while the button is hidden, so it works as soon as the
        // button is shown.
        UIEventListener.Get(sparShopTriggerButton.gameObject).onClick += SparShopTriggerButtonClick;
        UIEventListener.Get(bagTriggerButton.gameObject).onClick += BagTriggerButtonClick;
        UIEventListener.Get(smeltingTriggerButton.gameObject).onClick += SsmeltingTriggerButtonClick;
        UIEventListener.Get(petInfoTriggerButton.gameObject).onClick += PetInfoTriggerButtonClick;
        UIEventListener.Get(adventureTriggerButton.gameObject).onClick += AdventureTriggerButtonClick;
        UIEventListener.Get(rewardTriggerButton.gameObject).onClick += RewardTriggerButtonClick;
        UIEventListener.Get(boxTriggerButton.gameObject).onClick += BoxTriggerButtonClick;
        UIEventListener.Get(taskTriggerButton.gameObject).onClick += TaskOpen;
        UIEventListener.Get(acitveTriggerButton.gameObject).onClick += AcitveOpen;
        UIEventListener.Get(unionTriggerButton.gameObject).onClick += UnionOpen;
        UIEventListener.Get(emailTriggerButton.gameObject).onClick += EmailOpen;
        UIEventListener.Get(blastQuestRelatedTriggerButton.gameObject).onClick += BlastQuestRelatedOpen;
        UIEventListener.Get(diggingsTriggerButton.gameObject).onClick += DiggingsOpen;
        UIEventListener.Get(mallTriggerButton.gameObject).onClick += MallOpen;
        // 首冲监听
        UIEventListener.Get(firstPayTriggerButton.gameObject).onClick += FirstPayOpen;
        // The pay button does double duty: it claims the reward or opens the mall, depending on
        // cost_rmb.
        UIEventListener.Get(payButton.gameObject).onClick += PayButtonClick;

        UIEventListener.Get(FestivalActivityButton.gameObject).onClick += FestivalActivityButtonClick;
        UIEventListener.Get(AchievementsButton.gameObject).onClick += AchievementsButtonClick;
        // ActivityGuideButton is already a GameObject, so it is passed without .gameObject.
        UIEventListener.Get(ActivityGuideButton).onClick += ActivityGuideButtonClick;

        // Every first-pay item slot shares one handler; the handler tells them apart by the slot's
        // GameObject name.
        for (int i = 0; i < payItemList.Count; i++)
        {
            UIEventListener.Get(payItemList[i].gameObject).onClick += ShowFirstPayItem;
        }

        // The coupon "+" button reuses MallOpen instead of a purchase panel of its own.
        UIEventListener.Get(addCouponButton.gameObject).onClick += MallOpen;
        // Power and gold use the shared add panel; AddPowerOpen and AddGoldOpen set addType so the
        // later buttons know which resource to buy.
        UIEventListener.Get(addPowerButton.gameObject).onClick += AddPowerOpen;
        UIEventListener.Get(addGoldButton.gameObject).onClick += AddGoldOpen;

        // These three buttons act on whichever resource addType currently names.
        UIEventListener.Get(addOneButton.gameObject).onClick += AddOneButtonClick;
        UIEventListener.Get(addAllButton.gameObject).onClick += AddAllButtonClick;
        UIEventListener.Get(addAllOkButton.gameObject).onClick += AddAllOkButtonClick;
        UIEventListener.Get(closeAddPanelButton.gameObject).onClick += CloseAddPanel;
        // Clicking the head image opens role info; RoleBaseInfoOpen ignores it while a guide step
        // is pending.
        UIEventListener.Get(roleBaseInfoTrigger).onClick += RoleBaseInfoOpen;


        // Sign_Open builds the sign panel on first use and later reopens the cached one.
        UIEventListener.Get(signTriggerButton.gameObject).onClick += Sign_Open;




        // TipsPanel is found by path under this view's parent. Close and Cancel both route to
        // TipsCancelButtonClick, so closing behaves like cancelling.
        UIEventListener.Get(transform.parent.transform.Find("TipsPanel/CancelButton").gameObject).onClick += TipsCancelButtonClick;
        UIEventListener.Get(transform.parent.transform.Find("TipsPanel/OkButton").gameObject).onClick += TipsOKButtonClick;
        UIEventListener.Get(transform.parent.transform.Find("TipsPanel/CloseButton").gameObject).onClick += TipsCancelButtonClick;
        // Only clicks are listened to, so the volume follows the toggle's value after the click.
        UIEventListener.Get(muteUIToggle.gameObject).onClick += MuteUIToggleClick;
        UIEventListener.Get(MessageMarkButton.gameObject).onClick += MessageMarkButtonClick;

        // Records when the main view was entered.
        MainPlayer.viewEndTime = DateTime.Now;
        // The minute tick fires immediately and then every 60 seconds; the heartbeat fires
        // immediately and then every 10 seconds. InvokeRepeating calls both by method name.
        InvokeRepeating("OneMinuteTick", 0, 60);
        InvokeRepeating("Heartbeat", 0, 10);

        // Skill effects are downloaded only while the cache is empty, so re-entering this view
        // does not add the same keys again.
        if (Globe.allMagicObject.Count == 0)
        {
            Globe.gameCore.GetComponent<MyResourceManager>().AddDownRequest(Globe.filePath + Globe.StringEncryption("AllSkillMagic") + ".unity3d", LoadSkillMagicComplete, null);
        }

        // Clicking the menu tween restarts the guide coroutine when a guide step is pending.
        UIEventListener.Get(uiPlay.gameObject).onClick += GuideOpenRightFunction;

        // Started by name so GuideOpenRightFunction can start it again with the same string.
        StartCoroutine("NewPlayerGuideFunction");

        // A guide in progress locks the scroll view; NewPlayerGuideFunction enables it again at
        // step 106.
        if (MainPlayer.mainPlayer.guideStepCount != 0)
        {
            scrollView.enabled = false;
        }
        else
        {
            scrollView.enabled = true;
        }

        // Once firstPayTask is set the first-pay entry is hidden. FirstPaySucceed hides it the
        // same way after a claim.
        if (MainPlayer.mainPlayer.firstPayTask)
        {
            firstPayTriggerButton.gameObject.SetActive(false);
        }
        else
        {
            firstPayTriggerButton.gameObject.SetActive(true);
        }
        // Reveals the level-gated captions for the current level.
        SetButtonText();
    }

    void MessageMarkButtonClick(GameObject go)
    {
        // Hides the marker and clears the plunder flag at once. Setting isHaveNewPlunderRecord
        // then lets the digging view show the record, and DiggingsOpen still applies its level-25
        // gate.
        MessageMarkButton.gameObject.SetActive(false);
        MainPlayer.mainPlayer.isHaveNewDiggingPlunder = 0;
        MainPlayer.mainPlayer.isHaveNewPlunderRecord = true;
        DiggingsOpen(diggingsTriggerButton.gameObject);
    }

    /// <summary>
    /// 活动引导
    /// </summary>
    /// <param name="go"></param>
    void ActivityGuideButtonClick(GameObject go)
    {
        // Collapses the menu first if it is not already collapsed, the same step most panel
        // openers take.
        if (!uiPlay.GetComponent<UIToggle>().value)
        {
            uiPlay.Play(false);
            uiPlay.GetComponent<UIToggle>().value = true;
        }
        // The first open asks the game core for data; GetActivityGuideNumSucceed then creates the
        // panel. Later opens reuse the cached panel and resend "ActivityGuideOpen".
        if (Globe.ActivityGuidePanel == null)
        {
            Globe.gameCore.SendMessage("GetActivityGuideNumController");
        }
        else
        {
            Globe.ActivityGuidePanel.SetActive(true);
            Globe.ActivityGuidePanel.SendMessage("ActivityGuideOpen");
        }
    }

    /// <summary>
    /// 获取活动引导数量成功
    /// </summary>
    void GetActivityGuideNumSucceed()
    {
        // Builds the activity guide panel from its prefab, caches it globally, and tells it to
        // open.
        Globe.ActivityGuidePanel = (GameObject)Instantiate(Globe.allUiObject["ActivityGuidePanel"]);
        Globe.ActivityGuidePanel.SendMessage("ActivityGuideOpen");
    }

    /// <summary>
    /// 设置按钮底部文字
    /// </summary>
    public void SetButtonText()
    {
        // Level thresholds 15, 20, 25 and 30 each reveal one more caption. They match the gates in
        // UnionOpen, RewardTriggerButtonClick, DiggingsOpen and BlastQuestRelatedOpen. At level
        // 22, union and reward captions show while digging and section-test captions stay hidden.
        if (MainPlayer.mainPlayer.charLevle < 15)
        {
            myUnion_text_obj.SetActive(false);
            Reward_text_obj.SetActive(false);
            digging_text_obj.SetActive(false);
            SectionTest_text_obj.SetActive(false);
        }
        else if (MainPlayer.mainPlayer.charLevle < 20)
        {
            myUnion_text_obj.SetActive(true);
            Reward_text_obj.SetActive(false);
            digging_text_obj.SetActive(false);
            SectionTest_text_obj.SetActive(false);
        }
        else if (MainPlayer.mainPlayer.charLevle < 25)
        {
            myUnion_text_obj.SetActive(true);
            Reward_text_obj.SetActive(true);
            digging_text_obj.SetActive(false);
            SectionTest_text_obj.SetActive(false);
        }
        else if (MainPlayer.mainPlayer.charLevle < 30)
        {
            myUnion_text_obj.SetActive(true);
            Reward_text_obj.SetActive(true);
            digging_text_obj.SetActive(true);
            SectionTest_text_obj.SetActive(false);
        }
        else
        {
            myUnion_text_obj.SetActive(true);
            Reward_text_obj.SetActive(true);
            digging_text_obj.SetActive(true);
            SectionTest_text_obj.SetActive(true);
        }
    }


    /// <summary>
    /// 刷新按钮特效
    /// </summary>
    void FunctionRefresh()
    {
        // Globe.SignMagic stays null until LoadMainSceneMagic has created it, so an early refresh
        // event does nothing.
        if (Globe.SignMagic != null)
        {
            Globe.SignMagic.SetActive(true);
        }
    }

    /// <summary>
    /// 节日活动按钮
    /// </summary>
    /// <param name="go"></param>
    void FestivalActivityButtonClick(GameObject go)
    {
        // The activity type is stored before branching, so it is set whether the config still has
        // to be fetched or the panel opens directly.
        MainPlayer.mainPlayer._festivalActivityType = _BaseData.FestivalActivityType.FestivalActivity;
        // An empty config dictionary means the festival config has not been loaded yet; the
        // loading panel shows while the game core fetches it.
        if (_BaseData.BaseData.dict_FestivalActivityConfig.Count == 0)
        {
            Globe.SetLoadingPanelAtive();
            Globe.gameCore.SendMessage("GetFestivalActivityConfController");
        }
        else
        {
            if (!uiPlay.GetComponent<UIToggle>().value)
            {
                uiPlay.Play(false);
                uiPlay.GetComponent<UIToggle>().value = true;
            }
            // This branch uses Globe.FestivalActivityPanel without a null check, so it relies on
            // the panel existing whenever the config dictionary is filled.
            Globe.FestivalActivityPanel.SetActive(true);
            Globe.FestivalActivityPanel.SendMessage("FestivalActivityOpen");
        }
    }

    /// <summary>
    /// 打开节日活动成功
    /// </summary>
    /// <returns></returns>
    IEnumerator FestivalActivityOpenSucceed()
    {
        // Collapses the menu, then creates or reactivates the shared festival panel.
        if (!uiPlay.GetComponent<UIToggle>().value)
        {
            uiPlay.Play(false);
            uiPlay.GetComponent<UIToggle>().value = true;
        }
        if (Globe.FestivalActivityPanel == null)
        {
            // The assignment inside the yield stores the new instance in the Globe field and
            // yields it, which only pauses the coroutine for a frame. The other "...Succeed"
            // coroutines use the same pattern.
            yield return Globe.FestivalActivityPanel = (GameObject)Instantiate(Globe.allUiObject["FestivalActivityPanel"]);
        }
        else
        {
            Globe.FestivalActivityPanel.SetActive(true);
        }
    }

    /// <summary>
    /// 成就按钮
    /// </summary>
    /// <param name="go"></param>
    void AchievementsButtonClick(GameObject go)
    {
        // Same flow as the festival button and the same panel and config; only the stored activity
        // type differs.
        MainPlayer.mainPlayer._festivalActivityType = _BaseData.FestivalActivityType.Achievements;
        if (_BaseData.BaseData.dict_FestivalActivityConfig.Count == 0)
        {
            Globe.SetLoadingPanelAtive();
            Globe.gameCore.SendMessage("GetFestivalActivityConfController");
        }
        else
        {
            if (!uiPlay.GetComponent<UIToggle>().value)
            {
                uiPlay.Play(false);
                uiPlay.GetComponent<UIToggle>().value = true;
            }
            Globe.FestivalActivityPanel.SetActive(true);
            Globe.FestivalActivityPanel.SendMessage("FestivalActivityOpen");
        }
    }

    /// <summary>
    /// 显示首冲物品tip
    /// </summary>
    /// <param name="go"></param>
    void ShowFirstPayItem(GameObject go)
    {
        // The slot's GameObject name holds the item id that FirstPayOpen wrote. A name that is not
        // an integer throws in int.Parse, and an id missing from dict_ItemData throws on lookup.
        _BaseData.ItemDataConfig itemConf = _BaseData.BaseData.dict_ItemData[int.Parse(go.name)];
        // The tip view is initialised with a count of 0; only the id matters for the description.
        firstPayItemTip.InitItem(int.Parse(go.name), 0);
        firstPayTipLv.text = "等级需求 : " + itemConf.itemLv;
        firstPayTipName.text = itemConf.itemName;
        firstPayTipDes.text = itemConf.itemDes;
        firstPayTip.SetActive(true);
    }

    /// <summary>
    /// 全局战术值改变
    /// </summary>
    void AllTacticalChange()
    {
        // Called through the _allTacticalChange event whenever the tactical value changes.
        allTacticalLabel.text = "平民 " + MainPlayer.mainPlayer.allTactical;
    }

    /// <summary>
    /// VIP等级改变
    /// </summary>
    void ChangeVipLv()
    {
        // Redraws the head image with the new VIP level.
        headImageInfo.InitHeadImage(MainPlayer.mainPlayer.charJob, MainPlayer.mainPlayer.charSex, MainPlayer.mainPlayer.charLevle, MainPlayer.mainPlayer.charName, MainPlayer.mainPlayer.vip_level);
        // Shows the spar shop button without checking sparIsAppear.
        sparShopTriggerButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// 新手引导第一步
    /// </summary>
    /// <param name="sender"></param>
    void GuideFirstStep(GameObject sender)
    {
        // Acts only on guide step 1. The step moves 1 → 2, so the inner check always passes; the
        // guide then points at the box button and the step moves on to 3 before the game core is
        // told.
        if (MainPlayer.mainPlayer.guideStepCount == 1)
        {
            // Hides the intro guide overlay before the next step's pointer is placed.
            Globe.GuidePanel.SetActive(false);
            MainPlayer.mainPlayer.guideStepCount++;                             
            if(MainPlayer.mainPlayer.guideStepCount == 2)
            {
            	Globe.guide_View.NewPlayerGuide(boxTriggerButton.transform,boxTriggerButton.transform.parent,2);
            	MainPlayer.mainPlayer.guideStepCount++;
            	Globe.gameCore.SendMessage("GuideController");
            }
        }
    }

    //加载技能魔法
    void LoadSkillMagicComplete(WWW www, object _obj)
    {
        // Each key equals its asset name in the bundle. Any exception, such as Add finding a key
        // already present, stops the remaining adds; the exception is only logged and earlier
        // entries stay cached.
        try
        {
            // The "as GameObject" cast stores null for an asset that is missing or not a
            // GameObject, instead of throwing.
            Globe.allMagicObject.Add("T140001", www.assetBundle.Load("T140001") as GameObject);
            Globe.allMagicObject.Add("T210000", www.assetBundle.Load("T210000") as GameObject);
            Globe.allMagicObject.Add("T210031", www.assetBundle.Load("T210031") as GameObject);
            Globe.allMagicObject.Add("T210032", www.assetBundle.Load("T210032") as GameObject);
            Globe.allMagicObject.Add("T210033", www.assetBundle.Load("T210033") as GameObject);
            Globe.allMagicObject.Add("T210034", www.assetBundle.Load("T210034") as GameObject);
            Globe.allMagicObject.Add("T210035", www.assetBundle.Load("T210035") as GameObject);
            Globe.allMagicObject.Add("T210036", www.assetBundle.Load("T210036") as GameObject);
            Globe.allMagicObject.Add("T210037", www.assetBundle.Load("T210037") as GameObject);
            Globe.allMagicObject.Add("T210038", www.assetBundle.Load("T210038") as GameObject);
            Globe.allMagicObject.Add("T210039", www.assetBundle.Load("T210039") as GameObject);
            Globe.allMagicObject.Add("T210040", www.assetBundle.Load("T210040") as GameObject);
            Globe.allMagicObject.Add("T210041", www.assetBundle.Load("T210041") as GameObject);
            Globe.allMagicObject.Add("T210093", www.assetBundle.Load("T210093") as GameObject);
            Globe.allMagicObject.Add("T210094", www.assetBundle.Load("T210094") as GameObject);
            Globe.allMagicObject.Add("T210095", www.assetBundle.Load("T210095") as GameObject);
            Globe.allMagicObject.Add("T210096", www.assetBundle.Load("T210096") as GameObject);
            Globe.allMagicObject.Add("T210097", www.assetBundle.Load("T210097") as GameObject);
            Globe.allMagicObject.Add("T210098", www.assetBundle.Load("T210098") as GameObject);
            Globe.allMagicObject.Add("T210099", www.assetBundle.Load("T210099") as GameObject);
            Globe.allMagicObject.Add("T210100", www.assetBundle.Load("T210100") as GameObject);
            Globe.allMagicObject.Add("T210101", www.assetBundle.Load("T210101") as GameObject);
            Globe.allMagicObject.Add("T210102", www.assetBundle.Load("T210102") as GameObject);
            Globe.allMagicObject.Add("T210103", www.assetBundle.Load("T210103") as GameObject);
            Globe.allMagicObject.Add("T210104", www.assetBundle.Load("T210104") as GameObject);
            Globe.allMagicObject.Add("T210105", www.assetBundle.Load("T210105") as GameObject);
            Globe.allMagicObject.Add("T210106", www.assetBundle.Load("T210106") as GameObject);
            Globe.allMagicObject.Add("T210107", www.assetBundle.Load("T210107") as GameObject);
            Globe.allMagicObject.Add("T210108", www.assetBundle.Load("T210108") as GameObject);
            Globe.allMagicObject.Add("T220027", www.assetBundle.Load("T220027") as GameObject);
            Globe.allMagicObject.Add("T220030", www.assetBundle.Load("T220030") as GameObject);
            Globe.allMagicObject.Add("T230012", www.assetBundle.Load("T230012") as GameObject);
            Globe.allMagicObject.Add("T230013", www.assetBundle.Load("T230013") as GameObject);
            Globe.allMagicObject.Add("T230014", www.assetBundle.Load("T230014") as GameObject);
            Globe.allMagicObject.Add("T230015", www.assetBundle.Load("T230015") as GameObject);
            Globe.allMagicObject.Add("T230016", www.assetBundle.Load("T230016") as GameObject);
            Globe.allMagicObject.Add("T230017", www.assetBundle.Load("T230017") as GameObject);
            Globe.allMagicObject.Add("T230018", www.assetBundle.Load("T230018") as GameObject);
            Globe.allMagicObject.Add("T230019", www.assetBundle.Load("T230019") as GameObject);
            Globe.allMagicObject.Add("T230020", www.assetBundle.Load("T230020") as GameObject);
            Globe.allMagicObject.Add("T230021", www.assetBundle.Load("T230021") as GameObject);
            Globe.allMagicObject.Add("T230064", www.assetBundle.Load("T230064") as GameObject);
            Globe.allMagicObject.Add("T230066", www.assetBundle.Load("T230066") as GameObject);
            Globe.allMagicObject.Add("T230067", www.assetBundle.Load("T230067") as GameObject);
            Globe.allMagicObject.Add("T230068", www.assetBundle.Load("T230068") as GameObject);
            Globe.allMagicObject.Add("T230069", www.assetBundle.Load("T230069") as GameObject);
            Globe.allMagicObject.Add("T230070", www.assetBundle.Load("T230070") as GameObject);
            Globe.allMagicObject.Add("T230080", www.assetBundle.Load("T230080") as GameObject);
            Globe.allMagicObject.Add("T230081", www.assetBundle.Load("T230081") as GameObject);
            Globe.allMagicObject.Add("T230082", www.assetBundle.Load("T230082") as GameObject);
            Globe.allMagicObject.Add("T230084", www.assetBundle.Load("T230084") as GameObject);
            Globe.allMagicObject.Add("T230085", www.assetBundle.Load("T230085") as GameObject);
            Globe.allMagicObject.Add("T230086", www.assetBundle.Load("T230086") as GameObject);
            Globe.allMagicObject.Add("T230087", www.assetBundle.Load("T230087") as GameObject);
            Globe.allMagicObject.Add("T230088", www.assetBundle.Load("T230088") as GameObject);
            Globe.allMagicObject.Add("T210002", www.assetBundle.Load("T210002") as GameObject);
            Globe.allMagicObject.Add("T210003", www.assetBundle.Load("T210003") as GameObject);
            Globe.allMagicObject.Add("T230091", www.assetBundle.Load("T230091") as GameObject);
            Globe.allMagicObject.Add("T230093", www.assetBundle.Load("T230093") as GameObject);
            Globe.allMagicObject.Add("T230094", www.assetBundle.Load("T230094") as GameObject);
            Globe.allMagicObject.Add("T230095", www.assetBundle.Load("T230095") as GameObject);
            Globe.allMagicObject.Add("T230096", www.assetBundle.Load("T230096") as GameObject);
            Globe.allMagicObject.Add("T230097", www.assetBundle.Load("T230097") as GameObject);
            Globe.allMagicObject.Add("T230098", www.assetBundle.Load("T230098") as GameObject);
            Globe.allMagicObject.Add("T230099", www.assetBundle.Load("T230099") as GameObject);
            Globe.allMagicObject.Add("T230100", www.assetBundle.Load("T230100") as GameObject);
            Globe.allMagicObject.Add("T230101", www.assetBundle.Load("T230101") as GameObject);
            Globe.allMagicObject.Add("T230102", www.assetBundle.Load("T230102") as GameObject);
            Globe.allMagicObject.Add("T220050", www.assetBundle.Load("T220050") as GameObject);
            Globe.allMagicObject.Add("T220051", www.assetBundle.Load("T220051") as GameObject);
            Globe.allMagicObject.Add("T220052", www.assetBundle.Load("T220052") as GameObject);
            Globe.allMagicObject.Add("T220053", www.assetBundle.Load("T220053") as GameObject);
            Globe.allMagicObject.Add("T220054", www.assetBundle.Load("T220054") as GameObject);
            Globe.allMagicObject.Add("T230103", www.assetBundle.Load("T230103") as GameObject);
            Globe.allMagicObject.Add("T230104", www.assetBundle.Load("T230104") as GameObject);
            Globe.allMagicObject.Add("T230105", www.assetBundle.Load("T230105") as GameObject);
            // The purely numeric keys follow the same rule: key and bundle asset name are the same
            // string.
            Globe.allMagicObject.Add("151001", www.assetBundle.Load("151001") as GameObject);
            Globe.allMagicObject.Add("151002", www.assetBundle.Load("151002") as GameObject);
            Globe.allMagicObject.Add("151003", www.assetBundle.Load("151003") as GameObject);
            Globe.allMagicObject.Add("151004", www.assetBundle.Load("151004") as GameObject);
            Globe.allMagicObject.Add("151005", www.assetBundle.Load("151005") as GameObject);
            Globe.allMagicObject.Add("151006", www.assetBundle.Load("151006") as GameObject);
            Globe.allMagicObject.Add("151007", www.assetBundle.Load("151007") as GameObject);

            Globe.allMagicObject.Add("152001", www.assetBundle.Load("152001") as GameObject);
            Globe.allMagicObject.Add("152002", www.assetBundle.Load("152002") as GameObject);
            Globe.allMagicObject.Add("152003", www.assetBundle.Load("152003") as GameObject);
            Globe.allMagicObject.Add("152004", www.assetBundle.Load("152004") as GameObject);
            Globe.allMagicObject.Add("152005", www.assetBundle.Load("152005") as GameObject);
            Globe.allMagicObject.Add("152006", www.assetBundle.Load("152006") as GameObject);
            Globe.allMagicObject.Add("152007", www.assetBundle.Load("152007") as GameObject);

            Globe.allMagicObject.Add("153001", www.assetBundle.Load("153001") as GameObject);
            Globe.allMagicObject.Add("153002", www.assetBundle.Load("153002") as GameObject);
            Globe.allMagicObject.Add("153003", www.assetBundle.Load("153003") as GameObject);
            Globe.allMagicObject.Add("153004", www.assetBundle.Load("153004") as GameObject);
            Globe.allMagicObject.Add("153005", www.assetBundle.Load("153005") as GameObject);
            Globe.allMagicObject.Add("153006", www.assetBundle.Load("153006") as GameObject);
            Globe.allMagicObject.Add("153007", www.assetBundle.Load("153007") as GameObject);

            Globe.allMagicObject.Add("154001", www.assetBundle.Load("154001") as GameObject);
            Globe.allMagicObject.Add("154002", www.assetBundle.Load("154002") as GameObject);
            Globe.allMagicObject.Add("154003", www.assetBundle.Load("154003") as GameObject);
            Globe.allMagicObject.Add("154004", www.assetBundle.Load("154004") as GameObject);
            Globe.allMagicObject.Add("154005", www.assetBundle.Load("154005") as GameObject);
            Globe.allMagicObject.Add("154006", www.assetBundle.Load("154006") as GameObject);
            Globe.allMagicObject.Add("154007", www.assetBundle.Load("154007") as GameObject);



        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
        // Unload(false) releases the bundle but keeps the loaded objects, so the cached prefabs
        // stay usable.
        www.assetBundle.Unload(false);
    }

    //加载场景魔法
    void LoadMainSceneMagic(WWW www, object _obj)
    {
        // Scene effects are cached under their asset names. An exception is swallowed silently,
        // and the code below still runs.
        try
        {
            Globe.allSceneMagicObject.Add("T220004", www.assetBundle.Load("T220004") as GameObject);
            Globe.allSceneMagicObject.Add("T220010", www.assetBundle.Load("T220010") as GameObject);
            Globe.allSceneMagicObject.Add("T220015", www.assetBundle.Load("T220015") as GameObject);
            Globe.allSceneMagicObject.Add("T220016", www.assetBundle.Load("T220016") as GameObject);
            Globe.allSceneMagicObject.Add("T220054", www.assetBundle.Load("T220054") as GameObject);
            Globe.allSceneMagicObject.Add("T220031", www.assetBundle.Load("T220031") as GameObject);
            Globe.allSceneMagicObject.Add("T220032", www.assetBundle.Load("T220032") as GameObject);
            Globe.allSceneMagicObject.Add("T220033", www.assetBundle.Load("T220033") as GameObject);
            Globe.allSceneMagicObject.Add("T220034", www.assetBundle.Load("T220034") as GameObject);
            Globe.allSceneMagicObject.Add("T220035", www.assetBundle.Load("T220035") as GameObject);
            Globe.allSceneMagicObject.Add("T220006", www.assetBundle.Load("T220006") as GameObject);
            Globe.allSceneMagicObject.Add("T220009", www.assetBundle.Load("T220009") as GameObject);
            Globe.allSceneMagicObject.Add("T220017", www.assetBundle.Load("T220017") as GameObject);
            Globe.allSceneMagicObject.Add("T220018", www.assetBundle.Load("T220018") as GameObject);
            Globe.allSceneMagicObject.Add("T220019", www.assetBundle.Load("T220019") as GameObject);
            Globe.allSceneMagicObject.Add("T220020", www.assetBundle.Load("T220020") as GameObject);
            Globe.allSceneMagicObject.Add("T220021", www.assetBundle.Load("T220021") as GameObject);
            Globe.allSceneMagicObject.Add("T220022", www.assetBundle.Load("T220022") as GameObject);
            Globe.allSceneMagicObject.Add("T220023", www.assetBundle.Load("T220023") as GameObject);
            Globe.allSceneMagicObject.Add("T220024", www.assetBundle.Load("T220024") as GameObject);
            Globe.allSceneMagicObject.Add("T220025", www.assetBundle.Load("T220025") as GameObject);
            Globe.allSceneMagicObject.Add("T220026", www.assetBundle.Load("T220026") as GameObject);
            Globe.allSceneMagicObject.Add("T220027", www.assetBundle.Load("T220027") as GameObject);
            Globe.allSceneMagicObject.Add("T220028", www.assetBundle.Load("T220028") as GameObject);
        }
        catch (Exception)
        {
        }

        // The "tishitx" highlight effect is instantiated at the sign button, parented to it,
        // turned -90° on X, centred, and scaled by 450 to suit UI units.
        GameObject tishitx = (GameObject)Instantiate(www.assetBundle.Load("tishitx"), signTriggerButton.transform.position, signTriggerButton.transform.rotation);
        tishitx.transform.parent = signTriggerButton.transform;
        tishitx.transform.localEulerAngles = new Vector3(-90, 0, 0);
        tishitx.transform.localPosition = new Vector3(0, 0, 0);
        tishitx.transform.localScale = new Vector3(450, 450, 450);
        // Kept globally so FunctionRefresh can show the sign highlight again after a refresh.
        Globe.SignMagic = tishitx;
        // If today's sign-in is already done, the highlight starts hidden.
        if (MainPlayer.mainPlayer.HaveSigned)
        {
            Globe.SignMagic.SetActive(false);
        }

        // The mall, first-pay, festival and achievement buttons get the same highlight with the
        // same transform; only the sign effect is stored for later toggling.
        GameObject tishitx1 = (GameObject)Instantiate(www.assetBundle.Load("tishitx"), mallTriggerButton.transform.position, mallTriggerButton.transform.rotation);
        tishitx1.transform.parent = mallTriggerButton.transform;
        tishitx1.transform.localEulerAngles = new Vector3(-90, 0, 0);
        tishitx1.transform.localPosition = new Vector3(0, 0, 0);
        tishitx1.transform.localScale = new Vector3(450, 450, 450);

        GameObject tishitx2 = (GameObject)Instantiate(www.assetBundle.Load("tishitx"), firstPayTriggerButton.transform.position, firstPayTriggerButton.transform.rotation);
        tishitx2.transform.parent = firstPayTriggerButton.transform;
        tishitx2.transform.localEulerAngles = new Vector3(-90, 0, 0);
        tishitx2.transform.localPosition = new Vector3(0, 0, 0);
        tishitx2.transform.localScale = new Vector3(450, 450, 450);

        GameObject tishitx3 = (GameObject)Instantiate(www.assetBundle.Load("tishitx"), FestivalActivityButton.transform.position, FestivalActivityButton.transform.rotation);
        tishitx3.transform.parent = FestivalActivityButton.transform;
        tishitx3.transform.localEulerAngles = new Vector3(-90, 0, 0);
        tishitx3.transform.localPosition = new Vector3(0, 0, 0);
        tishitx3.transform.localScale = new Vector3(450, 450, 450);

        GameObject tishitx4 = (GameObject)Instantiate(www.assetBundle.Load("tishitx"), AchievementsButton.transform.position, AchievementsButton.transform.rotation);
        tishitx4.transform.parent = AchievementsButton.transform;
        tishitx4.transform.localEulerAngles = new Vector3(-90, 0, 0);
        tishitx4.transform.localPosition = new Vector3(0, 0, 0);
        tishitx4.transform.localScale = new Vector3(450, 450, 450);

        // The box effect is created at its default pose and then placed purely by localPosition,
        // 100 units above the box button.
        GameObject baoxiangtx = (GameObject)Instantiate(www.assetBundle.Load("baoxiangtx"));
        baoxiangtx.transform.parent = boxTriggerButton.transform;
        baoxiangtx.transform.localEulerAngles = new Vector3(-90, 0, 0);
        baoxiangtx.transform.localPosition = new Vector3(0, 100, 0);

        // The mail and mine effects are offset 141 and 107 units above their buttons.
        GameObject xinxiangtx = (GameObject)Instantiate(www.assetBundle.Load("xinxiangtx"), emailTriggerButton.transform.position, emailTriggerButton.transform.rotation);
        xinxiangtx.transform.parent = emailTriggerButton.transform;
        xinxiangtx.transform.localEulerAngles = new Vector3(-90, 0, 0);
        xinxiangtx.transform.localPosition = new Vector3(0, 141, 0);

        GameObject kuangshantx = (GameObject)Instantiate(www.assetBundle.Load("kuangshantx"), diggingsTriggerButton.transform.position, diggingsTriggerButton.transform.rotation);
        kuangshantx.transform.parent = diggingsTriggerButton.transform;
        kuangshantx.transform.localEulerAngles = new Vector3(-90, 0, 0);
        kuangshantx.transform.localPosition = new Vector3(0, 107, 0);
        // The bundle is unloaded only after every Load above, since Load needs the bundle still
        // loaded.
        www.assetBundle.Unload(false);
    }

    /// <summary>
    /// 背景音乐静音
    /// </summary>
    /// <param name="sender"></param>
    void MuteUIToggleClick(GameObject sender)
    {
        // The toggle has already flipped when the click arrives, so true means the player just
        // turned sound on. The choice is saved for Start to restore next time.
        if (muteUIToggle.value)
        {
            Globe.BackGroundAudio.volume = 1;
            PlayerPrefs.SetString("IsMute", "false");
        }
        else
        {
            Globe.BackGroundAudio.volume = 0;
            PlayerPrefs.SetString("IsMute", "true");
        }
    }

    /// <summary>
    /// 方便引导
    /// </summary>
    void RightFunctionOpen()
    {
        // This is the reverse of the collapse step in the panel openers: it runs only when the
        // toggle is true, plays the tween forward and clears the toggle.
        if (uiPlay.GetComponent<UIToggle>().value)
        {
            uiPlay.Play(true);
            uiPlay.GetComponent<UIToggle>().value = false;
        }
    }

    /// <summary>
    /// 打开首次购买面板
    /// </summary>
    void FirstPayOpen(GameObject sender)
    {
        // The pay-button effect is built once from the scene effect cache. It needs "T220004" from
        // LoadMainSceneMagic, and an earlier call throws KeyNotFoundException.
        if (firstPayMagicObj == null)
        {
            GameObject magic = (GameObject)Instantiate(Globe.allSceneMagicObject["T220004"]);
            magic.transform.parent = payButton.transform;
            magic.transform.localPosition = new Vector3(0, 0, 0);
            magic.transform.localScale = new Vector3(200, 200, 200);
            magic.transform.localEulerAngles = new Vector3(90, 0, 0);
            firstPayMagicObj = magic;
            // Keeps the "t01" child so ChangeMagicQueue can raise its render queue.
            t001Queue = magic.transform.Find("t01").gameObject;
        }
        // The render queue is adjusted shortly after opening rather than immediately; see
        // ChangeMagicQueue.
        StartCoroutine("ChangeMagicQueue");
        // Any recharge of 1 or more turns the button into a claim button; otherwise it leads to
        // recharge.
        if (MainPlayer.mainPlayer.cost_rmb >= 1)
        {
            payButton.transform.Find("Label").GetComponent<UILabel>().text = "领 取";
        }
        else
        {
            payButton.transform.Find("Label").GetComponent<UILabel>().text = "充 值";
        }
        // Fills slots in the order task 3121's equipReward dictionary enumerates. Each slot is
        // named with its item id for ShowFirstPayItem. More rewards than slots would throw
        // ArgumentOutOfRangeException.
        int num = 0;
        foreach (KeyValuePair<int, int> item in _BaseData.BaseData.dict_TaskConfig[3121].equipReward)
        {
            payItemList[num].InitItem(item.Key, item.Value);
            payItemList[num].name = item.Key.ToString();
            num++;
        }
        // Slot 3 always shows item 231003 with taskGold as its count, overwriting any equipment
        // placed there. With three equipment rewards, slots 0–2 hold them and slot 3 holds this
        // entry.
        payItemList[3].InitItem(231003, _BaseData.BaseData.dict_TaskConfig[3121].taskGold);
        payItemList[3].name = "231003";
        // The pay button's parent is the first-pay panel, so this shows the whole panel.
        payButton.transform.parent.gameObject.SetActive(true);
    }

    IEnumerator ChangeMagicQueue()
    {
        // Waits 0.1 s before reading the panel's startingRenderQueue.
        yield return new WaitForSeconds(0.1f);
        // The effect material's queue is set 5 above the panel's starting queue so it draws after
        // the panel's widgets; a panel starting at 3000 gives 3005.
        t001Queue.renderer.materials[0].renderQueue = payButton.transform.parent.GetComponent<UIPanel>().startingRenderQueue + 5;
    }

    /// <summary>
    /// 充值领取按钮点击
    /// </summary>
    /// <param name="go"></param>
    void PayButtonClick(GameObject go)
    {
        // A recharge of at least 1 submits task 3121 as complete. Without one, the mall opens and
        // the first-pay panel closes.
        if (MainPlayer.mainPlayer.cost_rmb >= 1)
        {
            MainPlayer.mainPlayer.completeTaskId = 3121;
            Globe.gameCore.SendMessage("TaskSubmitController");
        }
        else
        {
            MallOpen(addCouponButton.gameObject);
            payButton.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 首冲领取成功
    /// </summary>
    void FirstPaySucceed()
    {
        // After a successful claim both the entry button and the panel are hidden.
        firstPayTriggerButton.gameObject.SetActive(false);
        payButton.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// 角色升级
    /// </summary>
    void CharLevleUp()
    {
        // The level changed, so account data is pushed again and the head image and captions are
        // redrawn.
        SetAccount();
        headImageInfo.InitHeadImage(MainPlayer.mainPlayer.charJob, MainPlayer.mainPlayer.charSex, MainPlayer.mainPlayer.charLevle, MainPlayer.mainPlayer.charName, MainPlayer.mainPlayer.vip_level);
        SetButtonText();
        // The level-up effect plays only if "T230103" was loaded from the skill bundle.
        if (Globe.allMagicObject.ContainsKey("T230103"))
        {
            // With the task panel open, the level-up panel is shown as well as the effect; it is
            // built once and re-initialised on each level up.
            if (Globe.TaskPanel != null && Globe.TaskPanel.activeSelf)
            {
                GameObject magic = (GameObject)Instantiate(Globe.allMagicObject["T230103"], Globe.UICamera.transform.position, Globe.UICamera.transform.rotation);
                magic.transform.localEulerAngles = new Vector3(0, 0, 0);
                magic.transform.parent = Globe.UICamera.transform;
                // The effect is parented to the UI camera and gets a setTime component added.
                magic.AddComponent<setTime>();
                if (Globe.CharLevelUpPanel == null)
                {
                    Globe.CharLevelUpPanel = (GameObject)Instantiate(Globe.allUiObject["CharLevelUp"]);
                    Globe.CharLevelUpPanel.SetActive(true);
                    Globe.CharLevelUpPanel.GetComponent<CharLevelUpView>().InitCharLevelUp();
                }
                else
                {
                    Globe.CharLevelUpPanel.SetActive(true);
                    Globe.CharLevelUpPanel.GetComponent<CharLevelUpView>().InitCharLevelUp();
                }
            }
            // When both the adventure description and fight panels are active, only the effect is
            // shown, with no level-up panel.
            if (Globe.AdventureDesPanel != null && Globe.AdventureDesPanel.activeSelf && Globe.FightPanel != null && Globe.FightPanel.activeSelf)
            {
                GameObject magic = (GameObject)Instantiate(Globe.allMagicObject["T230103"], Globe.UICamera.transform.position, Globe.UICamera.transform.rotation);
                magic.transform.localEulerAngles = new Vector3(0, 0, 0);
                magic.transform.parent = Globe.UICamera.transform;
                magic.AddComponent<setTime>();
            }

        }
        // tipsLevel is the next level that has a tip. When it is reached, that tip is shown and
        // tipsLevel moves to the next key in the order dict_LevelTipsConfig enumerates. After the
        // last key it becomes 200. With keys 10, 20, 30 and tipsLevel 20, reaching level 21 shows
        // tip 20 and sets tipsLevel to 30. Only one tip is shown per call.
        if (MainPlayer.mainPlayer.charLevle >= MainPlayer.mainPlayer.tipsLevel)
		{
			levelTipsContent.text = _BaseData.BaseData.dict_LevelTipsConfig[MainPlayer.mainPlayer.tipsLevel];
			levelTips.SetActive(true);
			List<int> levelTipsDictTemp = new List<int>(_BaseData.BaseData.dict_LevelTipsConfig.Keys);
			if(levelTipsDictTemp.IndexOf(MainPlayer.mainPlayer.tipsLevel) + 1 == levelTipsDictTemp.Count)
			{
				MainPlayer.mainPlayer.tipsLevel = 200;
			}
			else
			{
				MainPlayer.mainPlayer.tipsLevel = levelTipsDictTemp[levelTipsDictTemp.IndexOf(MainPlayer.mainPlayer.tipsLevel)+1];
			}
			// Tells the game core that tipsLevel advanced.
			Globe.gameCore.SendMessage("LevelTipsController");
		}
    }

    void CloseAddPanel(GameObject sender)
    {
        addPanel.SetActive(false);
    }
    /// <summary>
    /// 打开购买体力
    /// </summary>
    void AddPowerOpen(GameObject sender)
    {
        // addType decides which resource the shared one-time and bulk buttons buy.
        MainPlayer.mainPlayer.addType = _BaseData.AddGoldOrPowerType.power;
        addPanelOneTitleLabel.text = "体力购买";
        // The VIP config for the current level supplies free, total and paid purchase counts.
        _BaseData.VipPrivilegeConf vipPrivilegeConf = _BaseData.BaseData.dict_vipPrivilegeConfig[MainPlayer.mainPlayer.vip_level];
        // While free purchases remain, the price shown is 0 and the amount comes from config entry
        // 0.
        if (vipPrivilegeConf.freePowerCount - MainPlayer.mainPlayer.addPowerCount > 0)
        {
            addPanelOneContentLabel.text = "消费[00ffff]0[-]钻石购买[00ffff]" + _BaseData.BaseData.dict_AddGoldPowerConfig[0].getPower + "[-]点体力，是否继续？(今日已购买[00ffff]" + MainPlayer.mainPlayer.addPowerCount + "/" + vipPrivilegeConf.powerCount + "[-]次)";
        }
        else if (MainPlayer.mainPlayer.addPowerCount == vipPrivilegeConf.powerCount)
        {
            addPanelOneContentLabel.text = "本日可购买次数已用完，请到商城充值提高VIP等级增加次数。";
        }
        else
        {
            // Paid purchases index the config as addPowerCount - freePowerCount + 1, so entry 1 is
            // the first paid purchase. With 2 free and 3 already bought, entry 2 sets the price
            // and amount.
            addPanelOneContentLabel.text = "消费[00ffff]" + _BaseData.BaseData.dict_AddGoldPowerConfig[MainPlayer.mainPlayer.addPowerCount - vipPrivilegeConf.freePowerCount + 1].addPowerNeedCoupon + "[-]钻石购买[00ffff]" + _BaseData.BaseData.dict_AddGoldPowerConfig[MainPlayer.mainPlayer.addPowerCount - vipPrivilegeConf.freePowerCount + 1].getPower + "[-]点体力，是否继续？(今日已购买[00ffff]" + MainPlayer.mainPlayer.addPowerCount + "/" + vipPrivilegeConf.powerCount + "[-]次)";
        }
        // Both buy buttons are disabled exactly when the daily count has reached the VIP limit.
        if (MainPlayer.mainPlayer.addPowerCount == vipPrivilegeConf.powerCount)
        {
            addOneButton.isEnabled = false;
            addAllButton.isEnabled = false;
        }
        else
        {
            addOneButton.isEnabled = true;
            addAllButton.isEnabled = true;
        }
        addPanelTwo.SetActive(false);
        addPanelOne.SetActive(true);
        addPanel.SetActive(true);
    }

    /// <summary>
    /// 打开购买金币面板
    /// </summary>
    void AddGoldOpen(GameObject sender)
    {
        // Same logic as AddPowerOpen, using the gold counters and gold amounts.
        MainPlayer.mainPlayer.addType = _BaseData.AddGoldOrPowerType.gold;
        addPanelOneTitleLabel.text = "金币购买";
        _BaseData.VipPrivilegeConf vipPrivilegeConf = _BaseData.BaseData.dict_vipPrivilegeConfig[MainPlayer.mainPlayer.vip_level];
        if (vipPrivilegeConf.freeGoldCount - MainPlayer.mainPlayer.addGoldCount > 0)
        {
            addPanelOneContentLabel.text = "消费[00ffff]0[-]钻石购买[00ffff]" + _BaseData.BaseData.dict_AddGoldPowerConfig[0].getGold + "[-]点金币，是否继续？(今日已购买[00ffff]" + MainPlayer.mainPlayer.addGoldCount + "/" + vipPrivilegeConf.goldCount + "[-]次)";
        }
        else if (MainPlayer.mainPlayer.addGoldCount == vipPrivilegeConf.goldCount)
        {
            addPanelOneContentLabel.text = "本日可购买次数已用完，请到商城充值提高VIP等级增加次数。";
        }
        else
        {
            addPanelOneContentLabel.text = "消费[00ffff]" + _BaseData.BaseData.dict_AddGoldPowerConfig[MainPlayer.mainPlayer.addGoldCount - vipPrivilegeConf.freeGoldCount + 1].addGoldNeedCoupon + "[-]钻石购买[00ffff]" + _BaseData.BaseData.dict_AddGoldPowerConfig[MainPlayer.mainPlayer.addGoldCount - vipPrivilegeConf.freeGoldCount + 1].getGold + "[-]点金币，是否继续？(今日已购买[00ffff]" + MainPlayer.mainPlayer.addGoldCount + "/" + vipPrivilegeConf.goldCount + "[-]次)";
        }
        if (MainPlayer.mainPlayer.addGoldCount == vipPrivilegeConf.goldCount)
        {
            addOneButton.isEnabled = false;
            addAllButton.isEnabled = false;
        }
        else
        {
            addOneButton.isEnabled = true;
            addAllButton.isEnabled = true;
        }
        addPanelTwo.SetActive(false);
        addPanelOne.SetActive(true);
        addPanel.SetActive(true);
    }

    /// <summary>
    /// 购买一次按钮
    /// </summary>
    /// <param name="sender"></param>
    void AddOneButtonClick(GameObject sender)
    {
        // A single purchase always requests a count of 1.
        MainPlayer.mainPlayer.requestAddCount = 1;
        Globe.SetLoadingPanelAtive();
        Globe.gameCore.SendMessage("AddGoldOrPowerController");
    }
    /// <summary>
    /// 购买多次按钮
    /// </summary>
    /// <param name="sender"></param>
    void AddAllOkButtonClick(GameObject sender)
    {
        // Uses the requestAddCount that AddAllButtonClick stored, so that panel must have been
        // filled first.
        Globe.SetLoadingPanelAtive();
        Globe.gameCore.SendMessage("AddGoldOrPowerController");
    }

    void AddGoldPowerSucceed()
    {
        // Hides the loading and purchase panels once the game core reports success.
        Globe.SetLoadingPanelInAtive();
        addPanel.SetActive(false);
    }
    /// <summary>
    /// 批量购买点击
    /// </summary>
    /// <param name="sender"></param>
    void AddAllButtonClick(GameObject sender)
    {
        // Builds the bulk-purchase summary for every purchase left today, for whichever type
        // addType names.
        _BaseData.VipPrivilegeConf vipPrivilegeConf = _BaseData.BaseData.dict_vipPrivilegeConfig[MainPlayer.mainPlayer.vip_level];
        if (MainPlayer.mainPlayer.addType == _BaseData.AddGoldOrPowerType.gold)
        {
            // The number left is the daily VIP limit minus today's purchases.
            addPanelTwoTitleLabel.text = "[000000]连续购买金币[e60012]" + (vipPrivilegeConf.goldCount - MainPlayer.mainPlayer.addGoldCount) + "[-]次[-]";
            // The total gained uses config entry 1's gold amount for every purchase.
            addPanelTwoGetLabel.text = ((vipPrivilegeConf.goldCount - MainPlayer.mainPlayer.addGoldCount) * _BaseData.BaseData.dict_AddGoldPowerConfig[1].getGold).ToString();
            int count;
            int allNeedCoupon = 0;
            // Only paid purchases are priced. If the free ones are used up, count is the number
            // left; otherwise count is the paid allowance goldCount - freeGoldCount.
            if (MainPlayer.mainPlayer.addGoldCount - vipPrivilegeConf.freeGoldCount >= 0)
            {
                count = vipPrivilegeConf.goldCount - MainPlayer.mainPlayer.addGoldCount;
            }
            else
            {
                count = vipPrivilegeConf.goldCount - vipPrivilegeConf.freeGoldCount;
            }
            // Adds up the coupon cost of config entries 1 to count. With a limit of 5, 2 free and
            // 1 bought, count is 3 and entries 1, 2 and 3 are summed.
            for (int i = 1; i <= count; i++)
            {
                allNeedCoupon += _BaseData.BaseData.dict_AddGoldPowerConfig[i].addGoldNeedCoupon;
            }
            addIconSprite.spriteName = "GoldCoin";
            addPanelTwoNeedLabel.text = allNeedCoupon.ToString();
            // The request count includes any remaining free purchases, not just the paid ones
            // summed above.
            MainPlayer.mainPlayer.requestAddCount = vipPrivilegeConf.goldCount - MainPlayer.mainPlayer.addGoldCount;
        }
        else if (MainPlayer.mainPlayer.addType == _BaseData.AddGoldOrPowerType.power)
        {
            // Same calculation as the gold branch, using power counts and costs.
            addPanelTwoTitleLabel.text = "[000000]连续购买体力[e60012]" + (vipPrivilegeConf.powerCount - MainPlayer.mainPlayer.addPowerCount) + "[-]次[-]";
            addPanelTwoGetLabel.text = ((vipPrivilegeConf.powerCount - MainPlayer.mainPlayer.addPowerCount) * _BaseData.BaseData.dict_AddGoldPowerConfig[1].getPower).ToString();
            int count;
            int allNeedCoupon = 0;
            if (MainPlayer.mainPlayer.addPowerCount - vipPrivilegeConf.freePowerCount >= 0)
            {
                count = vipPrivilegeConf.powerCount - MainPlayer.mainPlayer.addPowerCount;
            }
            else
            {
                count = vipPrivilegeConf.powerCount - vipPrivilegeConf.freePowerCount;
            }
            for (int i = 1; i <= count; i++)
            {
                allNeedCoupon += _BaseData.BaseData.dict_AddGoldPowerConfig[i].addPowerNeedCoupon;
            }
            addIconSprite.spriteName = "tili";
            addPanelTwoNeedLabel.text = allNeedCoupon.ToString();
            MainPlayer.mainPlayer.requestAddCount = vipPrivilegeConf.powerCount - MainPlayer.mainPlayer.addPowerCount;
        }
        // The bulk panel opens on top of the single-purchase panel.
        addPanelTwo.SetActive(true);
    }

    /// <summary>
    /// 一分钟定时器
    /// </summary>
    void OneMinuteTick()
    {
        // 判断神秘商店按钮状态
        if (MainPlayer.mainPlayer.sparCanAppear == "1" && PublicStaticFunction.IfShopNeedUpdate(MainPlayer.mainPlayer.sparShopLastRefreshTime))
        {
            // Stamping the refresh time before rolling means the roll happens at most once per
            // refresh window. Random.value >= 0.75 gives about a 25% chance that the spar shop
            // appears.
            MainPlayer.mainPlayer.sparShopLastRefreshTime = System.DateTime.Now;
            if (UnityEngine.Random.value >= 0.75f)
            {
                sparShopTriggerButton.gameObject.SetActive(true);
                MainPlayer.mainPlayer.sparCanAppear = "1";
                MainPlayer.mainPlayer.sparIsAppear = "1";
                // The appearance is reported to the game core after the local flags are set.
                Globe.gameCore.SendMessage("SparShopAppearController");
            }
        }

        // This runs after the block above, which may have just reset sparShopLastRefreshTime. A
        // non-VIP player loses a visible spar shop button once its refresh window runs out.
        if (sparShopTriggerButton.gameObject.activeSelf && MainPlayer.mainPlayer.vip_level == 0 && PublicStaticFunction.IfShopNeedUpdate(MainPlayer.mainPlayer.sparShopLastRefreshTime))
        {
            sparShopTriggerButton.gameObject.SetActive(false);
        }

        // When the daily function refresh time has passed, the game core is asked to refresh.
        if (PublicStaticFunction.IsActionNeedRefresh(MainPlayer.mainPlayer.functionLastRefreshTime))
        {
            Globe.gameCore.SendMessage("FunctionRefreshController");
        }

        // A union activity can start only while the union panel is open and no activity is
        // running. The current hour must be a key in dict_UnionActivityTimeConfig and the minute
        // below 50.
        if (Globe.MyUnionPanel != null && Globe.MyUnionPanel.activeSelf && !MainPlayer.mainPlayer.isUnionActivityStart)
        {
            if (_BaseData.BaseData.dict_UnionActivityTimeConfig.ContainsKey(DateTime.Now.Hour))
            {
                if (DateTime.Now.Minute < 50)
                {
                    // Type 2000 is skipped when the union has no base war id, and type 3000 when
                    // its battle union name is "0".
                    bool skipActivity = (_BaseData.BaseData.dict_UnionActivityTimeConfig[DateTime.Now.Hour].activityType == 2000 && MainPlayer.mainPlayer.myUnionData.unionBaseWarBaseId == 0)
                        || (_BaseData.BaseData.dict_UnionActivityTimeConfig[DateTime.Now.Hour].activityType == 3000 && MainPlayer.mainPlayer.myUnionData.unionBattleUnionName == "0");
                    if (!skipActivity)
                    {
                        Globe.gameCore.SendMessage("UnionActivityStartController");
                    }
                }
            }
        }
        // Minutes 50–59 of a configured hour end a running activity: the flag clears and the
        // static _closeUnionActivity event fires if anything subscribed. The panel only has to
        // exist here, not be visible.
        if (Globe.MyUnionPanel != null && MainPlayer.mainPlayer.isUnionActivityStart)
        {
            if (_BaseData.BaseData.dict_UnionActivityTimeConfig.ContainsKey(DateTime.Now.Hour))
            {
                if (DateTime.Now.Minute >= 50)
                {
                    MainPlayer.mainPlayer.isUnionActivityStart = false;
                    if (_closeUnionActivity != null)
                    {
                        //关闭活动
                        _closeUnionActivity();
                    }
                }
            }
        }

        // Power regenerates by 1 per tick up to 600; from 598 two ticks reach 600 and it stays
        // there. The label is written directly here rather than through MoneyIsChange.
        if (MainPlayer.mainPlayer.charPowerCount < 600)
        {
            MainPlayer.mainPlayer.charPowerCount++;
            powerCountLabel.text = "[ffffff]" + MainPlayer.mainPlayer.charPowerCount + "/600[-]";
        }

    }

    /// <summary>
    /// 打开签到界面
    /// </summary>
    /// <param name="sender"></param>
    void Sign_Open(GameObject sender)
    {
        // Collapses the menu, then opens or refreshes the sign panel.
        if (!uiPlay.GetComponent<UIToggle>().value)
        {
            uiPlay.Play(false);
            uiPlay.GetComponent<UIToggle>().value = true;
        }
        // The first open always goes through the game core with the loading panel shown.
        if (Globe.SignPanel == null)
        {
            Globe.LoadingPanel.SetActive(true);
            Globe.gameCore.SendMessage("SignOpenController");
        }
        else
        {
            // Once lastSignDateTime needs a refresh the sign data is requested again; otherwise
            // the cached panel is shown.
            if (PublicStaticFunction.IsActionNeedRefresh(MainPlayer.mainPlayer.lastSignDateTime))
            {
                Globe.SetLoadingPanelAtive();
                Globe.gameCore.SendMessage("SignOpenController");
            }
            else
            {
                Globe.SignPanel.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 打开签到界面成功
    /// </summary>
    /// <returns></returns>
    IEnumerator SignOpenSucceed()
    {
        // Hides the loading panel, then builds or reactivates the sign panel.
        Globe.LoadingPanel.SetActive(false);
        if (Globe.SignPanel == null)
        {
            yield return Globe.SignPanel = (GameObject)Instantiate(Globe.allUiObject["SignPanel"]);
        }
        else
        {
            Globe.SignPanel.SetActive(true);
        }
    }



    /// <summary>
    /// 角色头像打开
    /// </summary>
    /// <param name="sender"></param>
    void RoleBaseInfoOpen(GameObject sender)
    {
        // Role info is unavailable during the guide.
        if (MainPlayer.mainPlayer.guideStepCount != 0)
        {
            return;
        }
        // The union name is fetched only when the panel does not exist yet and the player is in a
        // union. Otherwise the completion controller is called directly with a fixed argument.
        if (Globe.RoleBaseInfoPanel == null && MainPlayer.mainPlayer.unionId != 0)
        {
            Globe.gameCore.SendMessage("GetUnionNameController");
        }
        else
        {
            Globe.gameCore.SendMessage("GetUnionNameCompleteController", "f899139df5e1059396431415e770c6dd");
        }
    }
    /// <summary>
    /// 角色头像打开成功
    /// </summary>
    /// <returns></returns>
    IEnumerator RoleBaseInfoOpenSucceed()
    {
        // Builds the role info panel once, then only reactivates it.
        if (Globe.RoleBaseInfoPanel == null)
        {
            yield return Globe.RoleBaseInfoPanel = (GameObject)Instantiate(Globe.allUiObject["RoleBaseInfoPanel"]);
        }
        else
        {
            Globe.RoleBaseInfoPanel.SetActive(true);
        }
    }
    /// <summary>
    /// 打开商城
    /// </summary>
    public void MallOpen(GameObject sender)
    {
        // Opening the mall goes through MallOpenSucceed on this same object, not through a request
        // to Globe.gameCore.
        if (!uiPlay.GetComponent<UIToggle>().value)
        {
            uiPlay.Play(false);
            uiPlay.GetComponent<UIToggle>().value = true;
        }
        Globe.SetLoadingPanelAtive();
        gameObject.SendMessage("MallOpenSucceed");
    }
    //打开商城成功
    IEnumerator MallOpenSucceed()
    {
        // Hides every other feature panel that is currently active, so only the mall stays open. A
        // new feature panel must be added to this list to get the same behaviour.
        if (Globe.BagPanel != null && Globe.BagPanel.activeSelf)
        {
            Globe.BagPanel.SetActive(false);
        }
        if (Globe.SmeltingPanel != null && Globe.SmeltingPanel.activeSelf)
        {
            Globe.SmeltingPanel.SetActive(false);
        }

        if (Globe.PetBagPanel != null && Globe.PetBagPanel.activeSelf)
        {
            Globe.PetBagPanel.SetActive(false);
        }

        if (Globe.TaskPanel != null && Globe.TaskPanel.activeSelf)
        {
            Globe.TaskPanel.SetActive(false);
        }

        if (Globe.AcitvePanel != null && Globe.AcitvePanel.activeSelf)
        {
            Globe.AcitvePanel.SetActive(false);
        }

        if (Globe.DiggingsPanel != null && Globe.DiggingsPanel.activeSelf)
        {
            Globe.DiggingsPanel.SetActive(false);
        }

        if (Globe.AdventurePanel != null && Globe.AdventurePanel.activeSelf)
        {
            Globe.AdventurePanel.SetActive(false);
        }

        if (Globe.AdventureDesPanel != null && Globe.AdventureDesPanel.activeSelf)
        {
            Globe.AdventureDesPanel.SetActive(false);
        }
        if (Globe.SectionTestPanel != null && Globe.SectionTestPanel.activeSelf)
        {
            Globe.SectionTestPanel.SetActive(false);
        }
        if (Globe.ShopPanel != null && Globe.ShopPanel.activeSelf)
        {
            Globe.ShopPanel.SetActive(false);
        }
        if (Globe.SparShopPanel != null && Globe.SparShopPanel.activeSelf)
        {
            Globe.SparShopPanel.SetActive(false);
        }
        if (Globe.RewardPanel != null && Globe.RewardPanel.activeSelf)
        {
            Globe.RewardPanel.SetActive(false);
        }
        if (Globe.BoxPanel != null && Globe.BoxPanel.activeSelf)
        {
            Globe.BoxPanel.SetActive(false);
        }
        if (Globe.ArenaPanel != null && Globe.ArenaPanel.activeSelf)
        {
            Globe.ArenaPanel.SetActive(false);
        }
        if (Globe.SignPanel != null && Globe.SignPanel.activeSelf)
        {
            Globe.SignPanel.SetActive(false);
        }
        if (Globe.FestivalActivityPanel != null && Globe.FestivalActivityPanel.activeSelf)
        {
            Globe.FestivalActivityPanel.SetActive(false);
        }
        if (Globe.ActivityGuidePanel != null && Globe.ActivityGuidePanel.activeSelf)
        {
            Globe.ActivityGuidePanel.SetActive(false);
        }
        // The mall panel is built once. "MallOpen" is then sent to it on every open, new or
        // reused.
        if (Globe.MallPanel == null)
        {
            yield return Globe.MallPanel = (GameObject)Instantiate(Globe.allUiObject["MallPanel"]);
        }
        else
        {
            Globe.MallPanel.SetActive(true);
        }
        Globe.MallPanel.SendMessage("MallOpen");
    }

    /// <summary>
    /// 打开采矿
    /// </summary>
    /// <param name="sender"></param>
    public void DiggingsOpen(GameObject sender)
    {
        // Below level 25 a tip is shown through OpereteTips with the message and "0", and nothing
        // opens.
        if (MainPlayer.mainPlayer.charLevle < 25)
        {
            List<string> _list = new List<string>();
            _list.Add("等级不足，矿山25级开放");
            _list.Add("0");
            OpereteTips(_list);
            return;
        }
        if (!uiPlay.GetComponent<UIToggle>().value)
        {
            uiPlay.Play(false);
            uiPlay.GetComponent<UIToggle>().value = true;
        }
        // Loading stays visible until DiggingsOpenSucceed hides it.
        Globe.LoadingPanel.SetActive(true);
        Globe.gameCore.SendMessage("DiggingsOpenController");
    }


    /// <summary>
    /// 打开采矿成功
    /// </summary>
    /// <returns></returns>
    IEnumerator DiggingsOpenSucceed()
    {
        // Hides the loading panel, then builds or reactivates the digging panel.
        Globe.LoadingPanel.SetActive(false);
        if (Globe.DiggingsPanel == null)
        {
            yield return Globe.DiggingsPanel = (GameObject)Instantiate(Globe.allUiObject["DiggingsPanel"]);
        }
        else
        {
            Globe.DiggingsPanel.SetActive(true);
        }
    }

    /// <summary>
    /// 打开爆破任务
    /// </summary>
    /// <param name="sender"></param>
    public void BlastQuestRelatedOpen(GameObject sender)
    {
        // Level-30 gate using the same tip mechanism as the other gated buttons.
        if (MainPlayer.mainPlayer.charLevle < 30)
        {
            List<string> _list = new List<string>();
            _list.Add("等级不足，闯天关30级开放");
            _list.Add("0");
            OpereteTips(_list);
            return;
        }
        if (!uiPlay.GetComponent<UIToggle>().value)
        {
            uiPlay.Play(false);
            uiPlay.GetComponent<UIToggle>().value = true;
        }
        // The battle type is set before the request so it is already in place when the
        // section-test data comes back.
        MainPlayer.mainPlayer.currentBattleType = _BaseData.battleType.SectionTest;
        Globe.LoadingPanel.SetActive(true);
		Globe.gameCore.SendMessage("SectionTestOpenController");
    }

    //打开爆破任务 成功
    void SectionTestOpenSucceed()
    {
        // Builds the section-test panel once; this is a plain method, not a coroutine.
        Globe.LoadingPanel.SetActive(false);
        if (Globe.SectionTestPanel == null)
        {
            Globe.SectionTestPanel = (GameObject)Instantiate(Globe.allUiObject["SectionTestPanel"]);
        }
        else
        {
            Globe.SectionTestPanel.SetActive(true);
        }
    }

    /// <summary>
    /// 打开邮件界面
    /// </summary>
    /// <param name="sender"></param>
    public void EmailOpen(GameObject sender)
    {
        // Mail always asks the game core, even when the panel exists, so the contents are
        // refreshed on every open.
        if (!uiPlay.GetComponent<UIToggle>().value)
        {
            uiPlay.Play(false);
            uiPlay.GetComponent<UIToggle>().value = true;
        }
        Globe.LoadingPanel.SetActive(true);
        Globe.gameCore.SendMessage("EmailOpenController");
    }

    /// <summary>
    /// 打开邮件界面成功
    /// </summary>
    /// <returns></returns>
    IEnumerator OpenEmailSucceed()
    {
        // Hides the loading panel, then builds or reactivates the mail panel.
        Globe.LoadingPanel.SetActive(false);
        if (Globe.EmailPanel == null)
        {
            yield return Globe.EmailPanel = (GameObject)Instantiate(Globe.allUiObject["EmailPanel"]);
        }
        else
        {
            Globe.EmailPanel.SetActive(true);
        }
    }

    /// <summary>
    /// 公会法术
    /// </summary>
    /// <param name="sender"></param>
    public void UnionOpen(GameObject sender)
    {
        // Below level 15 only the level tip is shown.
        if (MainPlayer.mainPlayer.charLevle < 15)
        {
            List<string> _list = new List<string>();
            _list.Add("等级不足，公会15级开放");
            _list.Add("0");
            OpereteTips(_list);
            return;
        }
        if (!uiPlay.GetComponent<UIToggle>().value)
        {
            uiPlay.Play(false);
            uiPlay.GetComponent<UIToggle>().value = true;
        }
        Globe.LoadingPanel.SetActive(true);
        // Two requests are sent back to back: the base owner and then the full union list.
        Globe.gameCore.SendMessage("GetBaseOwnerController");
        Globe.gameCore.SendMessage("ShowAllUnionController");
    }


    /// <summary>
    /// 展示全部公会成功
    /// </summary>
    /// <returns></returns>
    IEnumerator ShowAllUnion()
    {
        // Shows the join-union list panel; this is the view for players outside a union.
        Globe.LoadingPanel.SetActive(false);
        if (Globe.JoinUnionPanel == null)
        {
            yield return Globe.JoinUnionPanel = (GameObject)Instantiate(Globe.allUiObject["JoinUnionPanel"]);
        }
        else
        {
            Globe.JoinUnionPanel.SetActive(true);
        }
    }
    /// <summary>
    /// 展示我的公会成功
    /// </summary>
    /// <returns></returns>
    IEnumerator ShowMyUnionSucceed()
    {
        // Shows the player's own union panel.
        Globe.LoadingPanel.SetActive(false);
        if (Globe.MyUnionPanel == null)
        {
            yield return Globe.MyUnionPanel = (GameObject)Instantiate(Globe.allUiObject["MyUnionPanel"]);
        }
        else
        {
            Globe.MyUnionPanel.SetActive(true);
        }
        // Once the player's union is shown, the join list is destroyed and its Globe field
        // cleared, so a later ShowAllUnion builds a fresh one.
        if (Globe.JoinUnionPanel != null)
        {
            Destroy(Globe.JoinUnionPanel);
            Globe.JoinUnionPanel = null;
        }
    }

    /// <summary>
    /// 打开宝箱
    /// </summary>
    /// <param name="sender"></param>
    public void BoxTriggerButtonClick(GameObject sender)
    {
        // Clicking the box while the guide overlay is visible closes the overlay, since guide step
        // 2 points at this button.
        if (Globe.GuidePanel != null && Globe.GuidePanel.activeSelf)
        {
            Globe.guide_View.CloseGuidePanel();
        }
        if (!uiPlay.GetComponent<UIToggle>().value)
        {
            uiPlay.Play(false);
            uiPlay.GetComponent<UIToggle>().value = true;
        }
        // Only the first open requests data; later opens reuse the cached box panel.
        if (Globe.BoxPanel == null)
        {
            Globe.LoadingPanel.SetActive(true);
            Globe.gameCore.SendMessage("BoxOpenController");
        }
        else
        {
            Globe.BoxPanel.SetActive(true);
        }
    }

    /// <summary>
    /// 打开宝箱成功
    /// </summary>
    /// <returns></returns>
    IEnumerator BoxOpenSucceed()
    {
        // Here the loading panel is hidden after the box panel exists, not before.
        if (Globe.BoxPanel == null)
        {
            yield return Globe.BoxPanel = (GameObject)Instantiate(Globe.allUiObject["BoxPanel"]);
        }
        else
        {
            Globe.BoxPanel.SetActive(true);
        }
        Globe.LoadingPanel.SetActive(false);
    }

    /// <summary>
    /// 移除活动或任务标注符号
    /// </summary>
    void RemoveTaskMark()
    {
        // Clears the badge for whichever of task or activity was opened last, as recorded in
        // taskOrAcitve by TaskOpen or AcitveOpen. The model is told only when a badge was actually
        // set.
        if (MainPlayer.mainPlayer.taskOrAcitve == _BaseData.TaskOrAcitve.task)
        {
            if (MainPlayer.mainPlayer.functionState.taskState == 1)
            {
                taskState.SetActive(false);
                MainPlayer.mainPlayer.functionState.taskState = 0;
                Globe.gameCore.SendMessage("FunctionStateChangeModel");
            }
        }
        else
        {
            if (MainPlayer.mainPlayer.functionState.acticityState == 1)
            {
                acitveState.SetActive(false);
                MainPlayer.mainPlayer.functionState.acticityState = 0;
                Globe.gameCore.SendMessage("FunctionStateChangeModel");
            }
        }
    }

    /// <summary>
    /// 打开任务
    /// </summary>
    /// <param name="sender"></param>
    void TaskOpen(GameObject sender)
    {
        // Tasks and activities share "TaskOpenController"; taskOrAcitve, set just below, tells the
        // two apart.
        if (Globe.GuidePanel != null && Globe.GuidePanel.activeSelf)
        {
            Globe.guide_View.CloseGuidePanel();
        }
        if (!uiPlay.GetComponent<UIToggle>().value)
        {
            uiPlay.Play(false);
            uiPlay.GetComponent<UIToggle>().value = true;
        }
        MainPlayer.mainPlayer.taskOrAcitve = _BaseData.TaskOrAcitve.task;
        // The first open requests data. Later opens act only when the panel is hidden.
        if (Globe.TaskPanel == null)
        {
            Globe.LoadingPanel.SetActive(true);
            Globe.gameCore.SendMessage("TaskOpenController");
        }
        else
        {
            if (!Globe.TaskPanel.activeSelf)
            {
                // If ifTaskViewNeedRefresh is set, the completion controller rebuilds the view
                // with a fixed argument; otherwise the panel is simply shown.
                if (MainPlayer.mainPlayer.ifTaskViewNeedRefresh)
                {
                    Globe.gameCore.SendMessage("TaskOpenCompleteController", "f899139df5e1059396431415e770c6dd");
                }
                else
                {
                    Globe.TaskPanel.SetActive(true);
                }
                // The pet, bag, activity and smelting panels share screen space with the task
                // panel, so they are hidden.
                if (Globe.PetBagPanel != null)
                {
                    Globe.PetBagPanel.SetActive(false);
                }
                if (Globe.BagPanel != null)
                {
                    Globe.BagPanel.SetActive(false);
                }
                if (Globe.AcitvePanel != null)
                {
                    Globe.AcitvePanel.SetActive(false);
                }
                if (Globe.SmeltingPanel != null && Globe.SmeltingPanel.activeSelf)
                {
                    Globe.SmeltingPanel.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 打开任务成功
    /// </summary>
    /// <returns></returns>
    IEnumerator TaskOpenSucceed()
    {
        // Builds or shows the task panel, hides loading, and hides the sibling panels and the box
        // panel.
        if (Globe.TaskPanel == null)
        {
            yield return Globe.TaskPanel = (GameObject)Instantiate(Globe.allUiObject["TaskPanel"]);
        }
        else
        {
            Globe.TaskPanel.SetActive(true);
        }
        Globe.LoadingPanel.SetActive(false);
        if (Globe.PetBagPanel != null)
        {
            Globe.PetBagPanel.SetActive(false);
        }
        if (Globe.BagPanel != null)
        {
            Globe.BagPanel.SetActive(false);
        }
        if (Globe.AcitvePanel != null)
        {
            Globe.AcitvePanel.SetActive(false);
        }
        if (Globe.SmeltingPanel != null && Globe.SmeltingPanel.activeSelf)
        {
            Globe.SmeltingPanel.SetActive(false);
        }
        if (Globe.BoxPanel != null)
        {
            Globe.BoxPanel.SetActive(false);
        }
    }

    /// <summary>
    /// 打开活动
    /// </summary>
    /// <param name="sender"></param>
    void AcitveOpen(GameObject sender)
    {
        // Mirror of TaskOpen for the activity panel, sharing its controller and refresh flag.
        if (Globe.GuidePanel != null && Globe.GuidePanel.activeSelf)
        {
            Globe.guide_View.CloseGuidePanel();
        }
        if (!uiPlay.GetComponent<UIToggle>().value)
        {
            uiPlay.Play(false);
            uiPlay.GetComponent<UIToggle>().value = true;
        }
        // Marks activity as the target before the shared request is sent.
        MainPlayer.mainPlayer.taskOrAcitve = _BaseData.TaskOrAcitve.acitve;
        if (Globe.AcitvePanel == null)
        {
            Globe.LoadingPanel.SetActive(true);
            Globe.gameCore.SendMessage("TaskOpenController");
        }
        else
        {
            if (!Globe.AcitvePanel.activeSelf)
            {
                if (MainPlayer.mainPlayer.ifTaskViewNeedRefresh)
                {
                    Globe.gameCore.SendMessage("TaskOpenCompleteController", "f899139df5e1059396431415e770c6dd");
                }
                else
                {
                    Globe.AcitvePanel.SetActive(true);
                }
                if (Globe.PetBagPanel != null)
                {
                    Globe.PetBagPanel.SetActive(false);
                }
                if (Globe.BagPanel != null)
                {
                    Globe.BagPanel.SetActive(false);
                }
                if (Globe.TaskPanel != null)
                {
                    Globe.TaskPanel.SetActive(false);
                }
                if (Globe.SmeltingPanel != null && Globe.SmeltingPanel.activeSelf)
                {
                    Globe.SmeltingPanel.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// 打开活动成功
    /// </summary>
    /// <returns></returns>
    IEnumerator AcitveOpenSucceed()
    {
        // Builds or shows the activity panel and hides the task panel and the other siblings.
        if (Globe.AcitvePanel == null)
        {
            yield return Globe.AcitvePanel = (GameObject)Instantiate(Globe.allUiObject["AcitvePanel"]);
        }
        else
        {
            Globe.AcitvePanel.SetActive(true);
        }
        // The loading panel is hidden only if it is showing, since a cached panel opens without
        // it.
        if (Globe.LoadingPanel.activeSelf)
        {
            Globe.LoadingPanel.SetActive(false);
        }
        if (Globe.PetBagPanel != null)
        {
            Globe.PetBagPanel.SetActive(false);
        }
        if (Globe.BagPanel != null)
        {
            Globe.BagPanel.SetActive(false);
        }
        if (Globe.TaskPanel != null)
        {
            Globe.TaskPanel.SetActive(false);
        }
        if (Globe.SmeltingPanel != null && Globe.SmeltingPanel.activeSelf)
        {
            Globe.SmeltingPanel.SetActive(false);
        }
    }

    /// <summary>
    /// 打开论剑台
    /// </summary>
    /// <param name="sender"></param>
    public void ArenaTriggerButtonClick(GameObject sender)
    {
        // Sets the arena battle type before opening, so later battle flow can tell which mode
        // started it.
        if (!uiPlay.GetComponent<UIToggle>().value)
        {
            uiPlay.Play(false);
            uiPlay.GetComponent<UIToggle>().value = true;
        }
        MainPlayer.mainPlayer.currentBattleType = _BaseData.battleType.Arena;
        if (Globe.ArenaPanel == null)
        {
            Globe.LoadingPanel.SetActive(true);
            Globe.gameCore.SendMessage("ArenaOpenController");
        }
        else
        {
            Globe.ArenaPanel.SetActive(true);
        }
    }

    /// <summary>
    /// 打开论剑台成功
    /// </summary>
    /// <returns></returns>
    IEnumerator ArenaOpenSucceed()
    {
        // Builds or shows the arena panel, then hides loading.
        if (Globe.ArenaPanel == null)
        {
            yield return Globe.ArenaPanel = (GameObject)Instantiate(Globe.allUiObject["ArenaPanel"]);
        }
        else
        {
            Globe.ArenaPanel.SetActive(true);
        }
        Globe.LoadingPanel.SetActive(false);
    }

    /// <summary>
    /// 打开VIP神秘商店
    /// </summary>
    /// <param name="sender"></param>
    void SparShopTriggerButtonClick(GameObject sender)
    {
        // The spar shop uses the same "ShopOpenController" as the normal shop; shop_Type, set
        // first, tells them apart.
        MainPlayer.mainPlayer.shop_Type = _BaseData.ShopType.SparShop;
        if (Globe.SparShopPanel == null)
        {
            Globe.SetLoadingPanelAtive();
            Globe.gameCore.SendMessage("ShopOpenController");
        }
        else
        {
            // A cached spar shop panel is reused until IfShopNeedUpdate reports the refresh window
            // has passed.
            if (PublicStaticFunction.IfShopNeedUpdate(MainPlayer.mainPlayer.sparShopLastRefreshTime))
            {
                Globe.SetLoadingPanelAtive();
                Globe.gameCore.SendMessage("ShopOpenController");
            }
            else
            {
                Globe.SparShopPanel.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 打开VIP神秘商店成功
    /// </summary>
    void SparShopOpenSucceed()
    {
        // Built from the same "ShopPanel" prefab as the normal shop but cached in its own Globe
        // field, so the two shops are separate instances.
        if (Globe.SparShopPanel == null)
        {
            Globe.SparShopPanel = (GameObject)Instantiate(Globe.allUiObject["ShopPanel"]);

        }
        else
        {
            Globe.SparShopPanel.SetActive(true);
        }
        Globe.LoadingPanel.SetActive(false);
    }

    /// <summary>
    /// 打开商店
    /// </summary>
    /// <param name="sender"></param>
    public void ShopTriggerButtonClick(GameObject sender)
    {
        // Marks the normal shop before any request so the shared controller serves it.
        MainPlayer.mainPlayer.shop_Type = _BaseData.ShopType.NormalShop;
        if (Globe.GuidePanel != null && Globe.GuidePanel.activeSelf)
        {
            Globe.guide_View.CloseGuidePanel();
        }
        if (!uiPlay.GetComponent<UIToggle>().value)
        {
            uiPlay.Play(false);
            uiPlay.GetComponent<UIToggle>().value = true;
        }
        // A year of 1 means lastRefreshTime still holds the default DateTime, so the shop has
        // never loaded and must be requested.
        if (MainPlayer.mainPlayer.lastRefreshTime.Year == 1)
        {
            Globe.gameCore.SendMessage("ShopOpenController");
            Globe.LoadingPanel.SetActive(true);
        }
        else if (MainPlayer.mainPlayer.lastRefreshTime.Hour >= 6 && MainPlayer.mainPlayer.lastRefreshTime.Hour < 12)
        {
            // The shop refreshes at 06:00, 12:00, 18:00 and midnight. A refresh made in [06,12)
            // goes stale from 12:00 or on a later date. Last refreshed 09:30 today: at 13:00 it
            // requests again, at 11:00 it shows the cached panel.
            if (DateTime.Now.Hour >= 12 || DateTime.Now.Date > MainPlayer.mainPlayer.lastRefreshTime.Date)
            {
                Globe.gameCore.SendMessage("ShopOpenController");
                Globe.LoadingPanel.SetActive(true);
            }
            else
            {
                Globe.ShopPanel.SetActive(true);
            }
        }
        else if (MainPlayer.mainPlayer.lastRefreshTime.Hour >= 12 && MainPlayer.mainPlayer.lastRefreshTime.Hour < 18)
        {
            // A refresh made in [12,18) goes stale from 18:00 or on any later date.
            if (DateTime.Now.Hour >= 18 || DateTime.Now.Date > MainPlayer.mainPlayer.lastRefreshTime.Date)
            {
                Globe.gameCore.SendMessage("ShopOpenController");
                Globe.LoadingPanel.SetActive(true);
            }
            else
            {
                Globe.ShopPanel.SetActive(true);
            }
        }
        else if (MainPlayer.mainPlayer.lastRefreshTime.Hour >= 18 && MainPlayer.mainPlayer.lastRefreshTime.Hour < 24)
        {
            // A refresh made in [18,24) goes stale only when the date changes.
            if (DateTime.Now.Date > MainPlayer.mainPlayer.lastRefreshTime.Date)
            {
                Globe.gameCore.SendMessage("ShopOpenController");
                Globe.LoadingPanel.SetActive(true);
            }
            else
            {
                Globe.ShopPanel.SetActive(true);
            }
        }
        else if (MainPlayer.mainPlayer.lastRefreshTime.Hour < 6)
        {
            // A refresh made before 06:00 goes stale from 06:00 the same day or on a later date.
            if (DateTime.Now.Hour >= 6 || DateTime.Now.Date > MainPlayer.mainPlayer.lastRefreshTime.Date)
            {
                Globe.gameCore.SendMessage("ShopOpenController");
                Globe.LoadingPanel.SetActive(true);
            }
            else
            {
                Globe.ShopPanel.SetActive(true);
            }
        }
        else
        {
            Globe.ShopPanel.SetActive(true);
        }
    }

    /// <summary>
    /// 打开商店成功
    /// </summary>
    void ShopOpenSucceed()
    {
        // Builds the normal shop panel once, then hides loading.
        if (Globe.ShopPanel == null)
        {
            Globe.ShopPanel = (GameObject)Instantiate(Globe.allUiObject["ShopPanel"]);

        }
        else
        {
            Globe.ShopPanel.SetActive(true);
        }
        Globe.LoadingPanel.SetActive(false);
    }

    /// <summary>
    /// 背包
    /// </summary>
    /// <param name="sender"></param>
    void BagTriggerButtonClick(GameObject sender)
    {
        // Opening the bag clears its badge and tells the model.
        if (!uiPlay.GetComponent<UIToggle>().value)
        {
            uiPlay.Play(false);
            uiPlay.GetComponent<UIToggle>().value = true;
        }
        if (MainPlayer.mainPlayer.functionState.bagState == 1)
        {
            bagState.SetActive(false);
            MainPlayer.mainPlayer.functionState.bagState = 0;
            Globe.gameCore.SendMessage("FunctionStateChangeModel");
        }
        // The first open requests bag data; later opens show the cached panel and hide the sibling
        // panels.
        if (Globe.BagPanel == null)
        {
            Globe.LoadingPanel.SetActive(true);
            Globe.gameCore.SendMessage("BagOpenController");
        }
        else
        {
            if (Globe.BagPanel == null)
            {
                Globe.BagPanel = (GameObject)Instantiate(Globe.allUiObject["BagPanel"]);
            }
            else
            {
                Globe.BagPanel.SetActive(true);
            }
            // The pet, task, activity, smelting and digging panels would overlap the bag, so they
            // are hidden.
            if (Globe.PetBagPanel != null)
            {
                Globe.PetBagPanel.SetActive(false);
            }
            if (Globe.TaskPanel != null)
            {
                Globe.TaskPanel.SetActive(false);
            }
            if (Globe.AcitvePanel != null)
            {
                Globe.AcitvePanel.SetActive(false);
            }
            if (Globe.SmeltingPanel != null && Globe.SmeltingPanel.activeSelf)
            {
                Globe.SmeltingPanel.SetActive(false);
            }
            if (Globe.DiggingsPanel != null)
            {
                Globe.DiggingsPanel.SetActive(false);
            }
        }

    }
    /// <summary>
    /// 背包成功
    /// </summary>
    /// <returns></returns>
    IEnumerator BagOpenSucceed()
    {
        // Builds or shows the bag panel and hides the same siblings as the cached path.
        Globe.LoadingPanel.SetActive(false);
        if (Globe.BagPanel == null)
        {
            yield return Globe.BagPanel = (GameObject)Instantiate(Globe.allUiObject["BagPanel"]);
        }
        else
        {
            Globe.BagPanel.SetActive(true);
        }
        if (Globe.PetBagPanel != null)
        {
            Globe.PetBagPanel.SetActive(false);
        }
        if (Globe.TaskPanel != null)
        {
            Globe.TaskPanel.SetActive(false);
        }
        if (Globe.AcitvePanel != null)
        {
            Globe.AcitvePanel.SetActive(false);
        }
        if (Globe.SmeltingPanel != null && Globe.SmeltingPanel.activeSelf)
        {
            Globe.SmeltingPanel.SetActive(false);
        }
        if (Globe.DiggingsPanel != null)
        {
            Globe.DiggingsPanel.SetActive(false);
        }
    }

    /// <summary>
    /// 锻造熔炼
    /// </summary>
    /// <param name="go"></param>
    void SsmeltingTriggerButtonClick(GameObject go)
    {
        // Below level 35 only the tip is shown.
        if (MainPlayer.mainPlayer.charLevle < 35)
        {
            List<string> _list = new List<string>();
            _list.Add("等级不足，熔炼35级开放");
            _list.Add("0");
            OpereteTips(_list);
            return;
        }
        if (!uiPlay.GetComponent<UIToggle>().value)
        {
            uiPlay.Play(false);
            uiPlay.GetComponent<UIToggle>().value = true;
        }
        // Smelting is built locally without a game core request. "SmeltingOpenSucceed" is sent to
        // the panel on both the new and the cached path.
        if (Globe.SmeltingPanel == null)
        {
            Globe.SmeltingPanel = (GameObject)Instantiate(Globe.allUiObject["SmeltingPanel"]);
            Globe.SmeltingPanel.SendMessage("SmeltingOpenSucceed");
            if (Globe.PetBagPanel != null)
            {
                Globe.PetBagPanel.SetActive(false);
            }
            if (Globe.TaskPanel != null)
            {
                Globe.TaskPanel.SetActive(false);
            }
            if (Globe.AcitvePanel != null)
            {
                Globe.AcitvePanel.SetActive(false);
            }
            if (Globe.BagPanel != null && Globe.BagPanel.activeSelf)
            {
                Globe.BagPanel.SetActive(false);
            }
        }
        else
        {
            Globe.SmeltingPanel.SetActive(true);
            Globe.SmeltingPanel.SendMessage("SmeltingOpenSucceed");
            if (Globe.PetBagPanel != null)
            {
                Globe.PetBagPanel.SetActive(false);
            }
            if (Globe.TaskPanel != null)
            {
                Globe.TaskPanel.SetActive(false);
            }
            if (Globe.AcitvePanel != null)
            {
                Globe.AcitvePanel.SetActive(false);
            }
            if (Globe.BagPanel != null && Globe.BagPanel.activeSelf)
            {
                Globe.BagPanel.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 召唤系
    /// </summary>
    /// <param name="sender"></param>
    void PetInfoTriggerButtonClick(GameObject sender)
    {
        // Closes a visible guide overlay, since several guide steps point at this button.
        if (Globe.GuidePanel != null && Globe.GuidePanel.activeSelf)
        {
            Globe.guide_View.CloseGuidePanel();
        }
        if (!uiPlay.GetComponent<UIToggle>().value)
        {
            uiPlay.Play(false);
            uiPlay.GetComponent<UIToggle>().value = true;
        }
        // The first open requests pet data; later opens show the cached panel and hide the bag,
        // task, activity and smelting panels.
        if (Globe.PetBagPanel == null)
        {
            Globe.LoadingPanel.SetActive(true);
            Globe.gameCore.SendMessage("PetBagOpenController");
        }
        else
        {
            if (Globe.PetBagPanel == null)
            {
                Globe.PetBagPanel = (GameObject)Instantiate(Globe.allUiObject["PetBagPanel"]);
            }
            else
            {
                Globe.PetBagPanel.SetActive(true);
            }
            if (Globe.BagPanel != null)
            {
                Globe.BagPanel.SetActive(false);
            }
            if (Globe.TaskPanel != null)
            {
                Globe.TaskPanel.SetActive(false);
            }
            if (Globe.AcitvePanel != null)
            {
                Globe.AcitvePanel.SetActive(false);
            }
            if (Globe.SmeltingPanel != null && Globe.SmeltingPanel.activeSelf)
            {
                Globe.SmeltingPanel.SetActive(false);
            }
        }

    }
    /// <summary>
    /// 宠物背包成功
    /// </summary>
    /// <returns></returns>
    IEnumerator PetBagOpenSucceed()
    {

        // Hides loading, builds or shows the pet panel, and hides its siblings.
        Globe.LoadingPanel.SetActive(false);
        if (Globe.PetBagPanel == null)
        {
            yield return Globe.PetBagPanel = (GameObject)Instantiate(Globe.allUiObject["PetBagPanel"]);
        }
        else
        {
            Globe.PetBagPanel.SetActive(true);
        }
        if (Globe.BagPanel != null)
        {
            Globe.BagPanel.SetActive(false);
        }
        if (Globe.TaskPanel != null)
        {
            Globe.TaskPanel.SetActive(false);
        }
        if (Globe.AcitvePanel != null)
        {
            Globe.AcitvePanel.SetActive(false);
        }
        if (Globe.SmeltingPanel != null && Globe.SmeltingPanel.activeSelf)
        {
            Globe.SmeltingPanel.SetActive(false);
        }
    }
    /// <summary>
    /// 闯天关
    /// </summary>
    /// <param name="sender"></param>
    public void AdventureTriggerButtonClick(GameObject sender)
    {
        // Sets the adventure battle type before opening.
        if (!uiPlay.GetComponent<UIToggle>().value)
        {
            uiPlay.Play(false);
            uiPlay.GetComponent<UIToggle>().value = true;
        }
        MainPlayer.mainPlayer.currentBattleType = _BaseData.battleType.Adventure;
        // Only the first open requests data; later opens reuse the cached panel.
        if (Globe.AdventurePanel == null)
        {
            Globe.LoadingPanel.SetActive(true);
            Globe.gameCore.SendMessage("AdventureOpenController");
        }
        else
        {
            Globe.AdventurePanel.SetActive(true);
        }
    }

    /// <summary>
    /// 闯天关成功
    /// </summary>
    /// <returns></returns>
    IEnumerator AdventureOpenSucceed()
    {
        // Hides loading, then builds or reactivates the adventure panel.
        Globe.LoadingPanel.SetActive(false);
        if (Globe.AdventurePanel == null)
        {
            yield return Globe.AdventurePanel = (GameObject)Instantiate(Globe.allUiObject["AdventurePanel"]);
        }
        else
        {
            Globe.AdventurePanel.SetActive(true);
        }
    }

	/// <summary>
	/// 闯天关节点打开
	/// </summary>
	/// <returns></returns>
	IEnumerator AdventureNodeOpen()
	{
		// Builds the adventure description panel once; CharLevleUp checks it when placing level-up
		// effects.
		if (Globe.AdventureDesPanel == null)
		{
			yield return Globe.AdventureDesPanel = (GameObject)Instantiate(Globe.allUiObject["AdventureDesPanel"]);
		}
		else
		{
			Globe.AdventureDesPanel.SetActive(true);
		}
	}

    /// <summary>
    /// 悬赏
    /// </summary>
    /// <param name="sender"></param>
    public void RewardTriggerButtonClick(GameObject sender)
    {
        // Below level 20 only the tip is shown.
        if (MainPlayer.mainPlayer.charLevle < 20)
        {
            List<string> _list = new List<string>();
            _list.Add("等级不足，悬赏20级开放");
            _list.Add("0");
            OpereteTips(_list);
            return;
        }
        if (!uiPlay.GetComponent<UIToggle>().value)
        {
            uiPlay.Play(false);
            uiPlay.GetComponent<UIToggle>().value = true;
        }
        // Sets the reward battle type before opening.
        MainPlayer.mainPlayer.currentBattleType = _BaseData.battleType.Reward;
        if (Globe.RewardPanel == null)
        {
            Globe.LoadingPanel.SetActive(true);
            Globe.gameCore.SendMessage("RewardOpenController");
        }
        else
        {
            if (Globe.RewardPanel == null)
            {
                Globe.RewardPanel = (GameObject)Instantiate(Globe.allUiObject["RewardPanel"]);
            }
            else
            {
                Globe.RewardPanel.SetActive(true);
            }
        }
    }
    /// <summary>
    /// 悬赏成功
    /// </summary>
    /// <returns></returns>
    IEnumerator RewardOpenSucceed()
    {
        // Hides loading, then builds or reactivates the reward panel.
        Globe.LoadingPanel.SetActive(false);
        if (Globe.RewardPanel == null)
        {
            yield return Globe.RewardPanel = (GameObject)Instantiate(Globe.allUiObject["RewardPanel"]);
        }
        else
        {
            Globe.RewardPanel.SetActive(true);
        }
    }

    /// <summary>
    /// 提示界面确定按钮
    /// </summary>
    /// <param name="sender"></param>
    void TipsOKButtonClick(GameObject sender)
    {
        // httpConnectType records which action the tips panel is confirming. Loading is shown for
        // every type except None, Normal and disConnection.
        if (MainPlayer.mainPlayer.httpConnectType != _BaseData.HttpConnectType.None && MainPlayer.mainPlayer.httpConnectType != _BaseData.HttpConnectType.Normal && MainPlayer.mainPlayer.httpConnectType != _BaseData.HttpConnectType.disConnection)
        {
            Globe.LoadingPanel.SetActive(true);
        }
        // Each branch resets the type to Normal before acting, so a repeated OK click matches no
        // branch and does nothing.
        if (MainPlayer.mainPlayer.httpConnectType == _BaseData.HttpConnectType.refreshShop)
        {
            MainPlayer.mainPlayer.httpConnectType = _BaseData.HttpConnectType.Normal;
            Globe.gameCore.SendMessage("ShopRefreshController");
        }
        else if (MainPlayer.mainPlayer.httpConnectType == _BaseData.HttpConnectType.refreshArenaColdTime)
        {
            MainPlayer.mainPlayer.httpConnectType = _BaseData.HttpConnectType.Normal;
            Globe.gameCore.SendMessage("ArenaOpenController");
        }
        else if (MainPlayer.mainPlayer.httpConnectType == _BaseData.HttpConnectType.refreshRewardColdTime)
        {
            MainPlayer.mainPlayer.httpConnectType = _BaseData.HttpConnectType.Normal;
            Globe.gameCore.SendMessage("RefreshRewardColdTimeController");
        }
        else if (MainPlayer.mainPlayer.httpConnectType == _BaseData.HttpConnectType.dissolveUnion)
        {
            MainPlayer.mainPlayer.httpConnectType = _BaseData.HttpConnectType.Normal;
            Globe.gameCore.SendMessage("DissolveUnionController");
        }
        else if (MainPlayer.mainPlayer.httpConnectType == _BaseData.HttpConnectType.changeUnionLimit)
        {
            MainPlayer.mainPlayer.httpConnectType = _BaseData.HttpConnectType.Normal;
            Globe.gameCore.SendMessage("UnionChangeLimitController");
        }
        else if (MainPlayer.mainPlayer.httpConnectType == _BaseData.HttpConnectType.disConnection)
        {
            // After a disconnection, OK clears the player data and reloads scene 0.
            MainPlayer.mainPlayer.httpConnectType = _BaseData.HttpConnectType.Normal;
            MainPlayer.mainPlayer.Init();
            Application.LoadLevel(0);
        }
        else if (MainPlayer.mainPlayer.httpConnectType == _BaseData.HttpConnectType.quitApp)
        {
            // On quit, the analytics session ends and the SDK "destroy" runs if supported, before
            // the application quits.
            AnySDKAnalytics.getInstance().stopSession();
            if (AnySDKUser.getInstance().isFunctionSupported("destroy"))
            {
                AnySDKUser.getInstance().callFuncWithParam("destroy");
            }
            Application.Quit(); 
        }
    }
    /// <summary>
    /// 提示界面取消按钮
    /// </summary>
    /// <param name="sender"></param>
    void TipsCancelButtonClick(GameObject sender)
    {
        // Cancelling a disconnection prompt quits the app the same way as quitApp. Any other
        // cancel just drops the pending action.
        if (MainPlayer.mainPlayer.httpConnectType == _BaseData.HttpConnectType.disConnection)
        {
            AnySDKAnalytics.getInstance().stopSession();
            if (AnySDKUser.getInstance().isFunctionSupported("destroy"))
            {
                AnySDKUser.getInstance().callFuncWithParam("destroy");
            }
            Application.Quit();
        }
        else
        {
            MainPlayer.mainPlayer.httpConnectType = _BaseData.HttpConnectType.Normal;
        }

    }
    /// <summary>
    /// 客户端错误信息
    /// </summary>
    /// <param name="txt"></param>
    void ErrorOperete(string txt)
    {
		((UILabel)Globe.tipsPanel.transform.Find("Label").GetComponent(typeof(UILabel))).text = txt;
		// Shows the global tips panel and hides loading, so a client-side error message replaces
		// any spinner.
		Globe.tipsPanel.SetActive(true);
		Globe.LoadingPanel.SetActive(false);
    }
    /// <summary>
    /// 提示界面
    /// </summary>
    /// <param name="_list"></param>
    void OpereteTips(List<string> _list)
    {
        // Each call hides loading and creates a new tips instance under the UI camera with a reset
        // transform; nothing is cached. The list's first entry is the message text in every caller
        // here.
        Globe.SetLoadingPanelInAtive();
        GameObject OpereteTipsPanel = (GameObject)Instantiate(Globe.allUiObject["OpereteTipsPanel"]);
        OpereteTipsPanel.transform.parent = Globe.UICamera.transform;
        OpereteTipsPanel.transform.localPosition = new Vector3(0, 0, 0);
        OpereteTipsPanel.transform.localScale = new Vector3(1, 1, 1);
        OpereteTipsPanel.transform.localEulerAngles = new Vector3(0, 0, 0);
        OpereteTipsView opereteTipsView = OpereteTipsPanel.GetComponent<OpereteTipsView>();
        opereteTipsView.OpereteStart(_list);
    }
    /// <summary>
    /// 货币变化
    /// </summary>
    /// <param name="_moneyType"></param>
    void MoneyIsChange(_BaseData.moneyType _moneyType)
    {
        // Runs from the _updateCharGold event and refreshes only the label for the resource that
        // changed.
        switch (_moneyType)
        {
            case _BaseData.moneyType.Coupon:
                // Coupon and gold displays are capped at 999999999; a balance of 1234567890 shows
                // as 999999999.
                if (MainPlayer.mainPlayer.charCouponCount > 999999999)
                {
                    couponCountLabel.text = "[ffffff]" + 999999999 + "[-]";
                }
                else
                {
                    couponCountLabel.text = "[ffffff]" + MainPlayer.mainPlayer.charCouponCount + "[-]";
                }
                break;
            case _BaseData.moneyType.GoldCoin:
                if (MainPlayer.mainPlayer.charGoldCoinCount > 999999999)
                {
                    goldCoinCountLabel.text = "[ffffff]" + 999999999 + "[-]";
                }
                else
                {
                    goldCoinCountLabel.text = "[ffffff]" + MainPlayer.mainPlayer.charGoldCoinCount + "[-]";
                }
                break;
            case _BaseData.moneyType.Power:
                // A negative power value is shown as 0 against the 600 cap.
                if (MainPlayer.mainPlayer.charPowerCount < 0)
                {
                    powerCountLabel.text = "[ffffff]0/600[-]";
                }
                else
                {
                    powerCountLabel.text = "[ffffff]" + MainPlayer.mainPlayer.charPowerCount + "/600[-]";
                }
                break;
            default: break;
        }
    }
    /// <summary>
    /// 预战斗打开
    /// </summary>
    /// <returns></returns>
    IEnumerator EmBattleOpen()
    {
        // Hides loading, then builds or reactivates the pre-battle panel.
        Globe.LoadingPanel.SetActive(false);
        if (Globe.EmBattlePanel == null)
        {
            yield return Globe.EmBattlePanel = (GameObject)Instantiate(Globe.allUiObject["EmBattlePanel"]);
        }
        else
        {
            Globe.EmBattlePanel.SetActive(true);
        }
    }

    /// <summary>
    /// 打开战斗结算界面
    /// </summary>
    /// <returns></returns>
    IEnumerator BattlePanelOpen()
    {
        // Builds the fight panel once. ShowFightComplete and CharLevleUp use the cached instance.
        if (Globe.FightPanel == null)
        {
            yield return Globe.FightPanel = (GameObject)Instantiate(Globe.allUiObject["FightPanel"]);
        }
        else
        {
            Globe.FightPanel.SetActive(true);
        }
    }
    /// <summary>
    /// 帐户信息 成功
    /// </summary>
    /// <returns></returns>
    IEnumerator AccountPanelOpen()
    {
        // Builds the account panel once, then only reactivates it.
        if (Globe.AccountPanel == null)
        {
            yield return Globe.AccountPanel = (GameObject)Instantiate(Globe.allUiObject["AccountPanel"]);
        }
        else
        {
            Globe.AccountPanel.SetActive(true);
        }
    }

    /// <summary>
    /// 心跳检测
    /// </summary>
    void Heartbeat()
    {
        // Called every 10 seconds by InvokeRepeating; the null check skips the message while the
        // game core is gone.
        if (Globe.gameCore != null)
        {
            Globe.gameCore.SendMessage("HeartbeatController");
        }
    }

    /// <summary>
    /// 心跳成功
    /// </summary>
    void HeartBeatSucceed()
    {
        // Syncs the mail marker with the flag the heartbeat updated.
        if (MainPlayer.mainPlayer.isHaveNewEmail == 1)
        {
            isHaveNewEmail.SetActive(true);
        }
        else
        {
            isHaveNewEmail.SetActive(false);
        }

        // For a new plunder, the marker fades from opaque to transparent in a one-second loop.
        if (MainPlayer.mainPlayer.isHaveNewDiggingPlunder == 1)
        {
            MessageMarkButton.gameObject.SetActive(true);
            MessageMarkButton.GetComponent<TweenColor>().from = new Color(1f,1f,1f,1f);
            MessageMarkButton.GetComponent<TweenColor>().to = new Color(1f,1f,1f,0f);
            MessageMarkButton.GetComponent<TweenColor>().style = UITweener.Style.Loop;
            MessageMarkButton.GetComponent<TweenColor>().duration = 1f;
            MessageMarkButton.GetComponent<TweenColor>().enabled = true;
            MessageMarkButton.GetComponent<TweenColor>().PlayForward();
        }
        else
        {
            MessageMarkButton.gameObject.SetActive(false);
        }

        // Starts the next broadcast only when none is scrolling; Scroll_Label_Over chains the
        // rest.
        if (!scrollGameObject.activeSelf)
        {
            Scroll_Label();
        }
    }


    void Scroll_Label()
    {
        // Shows the head of scrollStrList without removing it; Scroll_Label_Over removes it when
        // the scroll finishes.
        if (MainPlayer.mainPlayer.scrollStrList.Count > 0)
        {
            // Strings under 10 characters scroll at 1 s per character and longer ones at 0.5 s per
            // character. 8 characters take 8 s and 20 take 10 s.
            if (MainPlayer.mainPlayer.scrollStrList[0].Length < 10)
            {
                scrollTween.duration = MainPlayer.mainPlayer.scrollStrList[0].Length * 1.0f;
            }
            else
            {
                scrollTween.duration = MainPlayer.mainPlayer.scrollStrList[0].Length * 0.5f;
            }
            scrollLabel.text = MainPlayer.mainPlayer.scrollStrList[0];
            // The end point lies the label's width plus 700 units left of the start, so the whole
            // text leaves the view. With from.x 400 and width 300 the target is -600.
            scrollTween.to = new Vector3(scrollTween.from.x - scrollLabel.width - 700, 0, 0);
            scrollTween.PlayForward();
            scrollGameObject.SetActive(true);
            // The scroll bar changes the UI layering, so the first-pay effect's render queue is
            // reapplied.
            if (firstPayMagicObj != null)
            {
                StartCoroutine("ChangeMagicQueue");
            }
        }
    }
    void Update()
    {
        // Once per 60 real seconds, each key in needScrollStrDict is added to scrollStrList once
        // and its remaining count drops by 1. A key is removed at 0, so {"A": 2} queues "A" now
        // and again a minute later.
        if (Time.realtimeSinceStartup - lastScrolleLabelTime >= 60.0f)
        {
            // The keys are copied first because the dictionary is changed inside the loop.
            List<string> tempList = new List<string>(MainPlayer.mainPlayer.needScrollStrDict.Keys);
            for (int i = 0; i < tempList.Count; i++)
            {
                MainPlayer.mainPlayer.scrollStrList.Add(tempList[i]);
                MainPlayer.mainPlayer.needScrollStrDict[tempList[i]]--;
                if (MainPlayer.mainPlayer.needScrollStrDict[tempList[i]] == 0)
                {
                    MainPlayer.mainPlayer.needScrollStrDict.Remove(tempList[i]);
                }
            }
            lastScrolleLabelTime = Time.realtimeSinceStartup;
        }



    }

    /// <summary>
    /// Ends one broadcast: it resets the tween, removes the string just shown, and either starts
    /// the next one or hides the bar. The list must not be empty when this runs.
    /// </summary>
    public void Scroll_Label_Over()
    {
        scrollTween.ResetToBeginning();
        MainPlayer.mainPlayer.scrollStrList.RemoveAt(0);
        if (MainPlayer.mainPlayer.scrollStrList.Count != 0)
        {
            Scroll_Label();
        }
        else
        {
            scrollGameObject.SetActive(false);
            if (firstPayMagicObj != null)
            {
                StartCoroutine("ChangeMagicQueue");
            }
        }
    }

    /// <summary>
    /// Copies the four functionState flags to their badges; 1 shows a badge and any other value
    /// hides it.
    /// </summary>
    void FunctionStateChange()
    {
        if (MainPlayer.mainPlayer.functionState.bagState == 1)
        {
            bagState.SetActive(true);
        }
        else
        {
            bagState.SetActive(false);
        }
        if (MainPlayer.mainPlayer.functionState.taskState == 1)
        {
            taskState.SetActive(true);
        }
        else
        {
            taskState.SetActive(false);
        }
        if (MainPlayer.mainPlayer.functionState.acticityState == 1)
        {
            acitveState.SetActive(true);
        }
        else
        {
            acitveState.SetActive(false);
        }
        if (MainPlayer.mainPlayer.functionState.petState == 1)
        {
            petState.SetActive(true);
        }
        else
        {
            petState.SetActive(false);
        }
    }

    /// <summary>
    /// 新手引导
    /// </summary>
    /// <returns></returns>
    IEnumerator NewPlayerGuideFunction()
    {
        // Runs only while a guide step is pending. Each listed step points the guide at one button
        // and moves the counter on by one, so the next run does not repeat it. Any value not
        // listed hides the guide panel.
        if (MainPlayer.mainPlayer.guideStepCount != 0)
        {
            if (Globe.GuidePanel == null)
            {
                // On first creation the GuideView is cached and the overlay's "Sprite" is wired to
                // GuideFirstStep. That wiring happens only here, when the panel is built.
                yield return Globe.GuidePanel = (GameObject)Instantiate(Globe.allUiObject["GuidePanel"]);
                Globe.guide_View = Globe.GuidePanel.GetComponent<GuideView>();
                UIEventListener.Get(Globe.GuidePanel.transform.Find("Sprite").gameObject).onClick += GuideFirstStep;
            }
            if (MainPlayer.mainPlayer.guideStepCount == 1)
            {
                // Step 1 shows the guide with no target and waits for GuideFirstStep.
                Globe.guide_View.NewPlayerGuide(null, null, 1);
            }
            else if (MainPlayer.mainPlayer.guideStepCount == 2)
            {
                // Step 2 moves the counter on before pointing at the box button, then tells the
                // game core.
                MainPlayer.mainPlayer.guideStepCount++;
                Globe.guide_View.NewPlayerGuide(boxTriggerButton.transform, boxTriggerButton.transform.parent, 2);
                Globe.gameCore.SendMessage("GuideController");
            }
            else if (MainPlayer.mainPlayer.guideStepCount == 7)
            {
				Globe.guide_View.NewPlayerGuide (shopTriggerButton.transform, shopTriggerButton.transform.parent, 7);
				MainPlayer.mainPlayer.guideStepCount++;
				Globe.gameCore.SendMessage ("GuideController");
            }
            else if (MainPlayer.mainPlayer.guideStepCount == 11)
            {
                // Step 11 waits 0.3 s before pointing at the pet button.
                yield return new WaitForSeconds(0.3f);
				Globe.guide_View.NewPlayerGuide (petInfoTriggerButton.transform, petInfoTriggerButton.transform.parent, 11);
				MainPlayer.mainPlayer.guideStepCount += 1; 
            }
            else if (MainPlayer.mainPlayer.guideStepCount == 16)
            {
                // Several steps close the current pointer and wait 0.2 s before placing the next
                // one.
                Globe.guide_View.CloseGuidePanel();
                yield return new WaitForSeconds(0.2f);
				Globe.guide_View.NewPlayerGuide (taskTriggerButton.transform, taskTriggerButton.transform.parent, 16);
				MainPlayer.mainPlayer.guideStepCount += 1;
            }
            else if (MainPlayer.mainPlayer.guideStepCount == 20)
            {
                Globe.guide_View.CloseGuidePanel();
                yield return new WaitForSeconds(0.2f);
				Globe.guide_View.NewPlayerGuide (petInfoTriggerButton.transform, petInfoTriggerButton.transform.parent, 20);
				MainPlayer.mainPlayer.guideStepCount += 1;
            }
            else if (MainPlayer.mainPlayer.guideStepCount == 25)
            {
				Globe.guide_View.NewPlayerGuide (adventureTriggerButton.transform, adventureTriggerButton.transform.parent, 25);
				MainPlayer.mainPlayer.guideStepCount += 1; 
            }
            else if (MainPlayer.mainPlayer.guideStepCount == 36)
            {
                yield return new WaitForSeconds(0.2f);
				Globe.guide_View.NewPlayerGuide (petInfoTriggerButton.transform, petInfoTriggerButton.transform.parent, 36);
				MainPlayer.mainPlayer.guideStepCount += 1;
            }
            else if (MainPlayer.mainPlayer.guideStepCount == 44)
            {
                // At step 44 the game core is told before the arena pointer appears.
                Globe.gameCore.SendMessage("GuideController");
				Globe.guide_View.NewPlayerGuide (arenaTriggerButton.transform, arenaTriggerButton.transform.parent, 44);
				MainPlayer.mainPlayer.guideStepCount += 1; 
            }
            else if (MainPlayer.mainPlayer.guideStepCount == 49)
            {
                Globe.guide_View.CloseGuidePanel();
                yield return new WaitForSeconds(0.2f);
				Globe.guide_View.NewPlayerGuide (acitveTriggerButton.transform, acitveTriggerButton.transform.parent, 49);
				MainPlayer.mainPlayer.guideStepCount += 1;
            }
            else if (MainPlayer.mainPlayer.guideStepCount == 53)
            {
                Globe.guide_View.CloseGuidePanel();
				Globe.guide_View.NewPlayerGuide (adventureTriggerButton.transform, adventureTriggerButton.transform.parent, 53);
				MainPlayer.mainPlayer.guideStepCount += 1;
            }
            else if (MainPlayer.mainPlayer.guideStepCount == 60)
            {
                Globe.guide_View.CloseGuidePanel();
                yield return new WaitForSeconds(0.2f);
				Globe.guide_View.NewPlayerGuide (taskTriggerButton.transform, taskTriggerButton.transform.parent, 60);
				MainPlayer.mainPlayer.guideStepCount += 1;
            }
            else if (MainPlayer.mainPlayer.guideStepCount == 64)
            {
                Globe.guide_View.CloseGuidePanel();
                yield return new WaitForSeconds(0.2f);
				Globe.guide_View.NewPlayerGuide (petInfoTriggerButton.transform, petInfoTriggerButton.transform.parent, 64);
				MainPlayer.mainPlayer.guideStepCount += 1;
            }
            else if (MainPlayer.mainPlayer.guideStepCount == 76)
            {
                Globe.guide_View.CloseGuidePanel();
                yield return new WaitForSeconds(0.2f);
				Globe.guide_View.NewPlayerGuide (taskTriggerButton.transform, taskTriggerButton.transform.parent, 76);
				MainPlayer.mainPlayer.guideStepCount += 1;
            }
            else if (MainPlayer.mainPlayer.guideStepCount == 80)
            {
                Globe.guide_View.CloseGuidePanel();
                yield return new WaitForSeconds(0.2f);
				Globe.guide_View.NewPlayerGuide (petInfoTriggerButton.transform, petInfoTriggerButton.transform.parent, 80);
				MainPlayer.mainPlayer.guideStepCount += 1;
            }
            else if (MainPlayer.mainPlayer.guideStepCount == 95)
            {
                Globe.guide_View.CloseGuidePanel();
                yield return new WaitForSeconds(0.2f);
				Globe.guide_View.NewPlayerGuide (taskTriggerButton.transform, taskTriggerButton.transform.parent, 95);
				MainPlayer.mainPlayer.guideStepCount += 1;
            }
            else if (MainPlayer.mainPlayer.guideStepCount == 99)
            {
                Globe.guide_View.CloseGuidePanel();
                yield return new WaitForSeconds(0.2f);
				Globe.guide_View.NewPlayerGuide (petInfoTriggerButton.transform, petInfoTriggerButton.transform.parent, 99);
				MainPlayer.mainPlayer.guideStepCount += 1;
            }
            else if (MainPlayer.mainPlayer.guideStepCount == 105)
            {
                Globe.guide_View.CloseGuidePanel();
                // Step 105 shows a guide frame with no target button.
                Globe.guide_View.NewPlayerGuide(null, null, 105);
                MainPlayer.mainPlayer.guideStepCount += 1;
            }
            else if (MainPlayer.mainPlayer.guideStepCount == 106)
            {
                // Step 106 ends the guide: the counter returns to 0, the game core is told, the
                // overlay hides and the scroll view unlocks.
                MainPlayer.mainPlayer.guideStepCount = 0;
                Globe.gameCore.SendMessage("GuideController");
                Globe.GuidePanel.SetActive(false);
                scrollView.enabled = true;
            }
            else
            {
                Globe.GuidePanel.SetActive(false);

            }

        }
    }

    void GuideOpenRightFunction(GameObject sender)
    {
        // The menu toggle restarts the guide coroutine during the guide, so the step reached
        // through it is shown.
        if(MainPlayer.mainPlayer.guideStepCount != 0)
        {
            StartCoroutine("NewPlayerGuideFunction");
        }
        
    }

    //引导需要暂时关闭战斗界面
    IEnumerator ShowFightComplete()
    {
        // Shows the story-over panel and waits until the end of the frame before setting its text,
        // then hides the fight panel.
        Globe.UICamera.transform.Find("ShowStoryOverPanel").gameObject.SetActive(true);
        yield return new WaitForEndOfFrame();
        Globe.UICamera.transform.Find("ShowStoryOverPanel/Label").GetComponent<UILabel>().text = "为促进召唤系法术的发展，奥术学院定期举办宠物\n格斗大赛。\n彩票财阀和不明组织的推波助澜，巨额的奖金，一\n夜暴富名扬四方的神话，使得无数人为之疯狂。\n这一天，新一届“天下至尊酷宠争霸赛”的报名通\n告贴上了市政厅的公告栏...";
        Globe.FightPanel.SetActive(false);
    }
}
