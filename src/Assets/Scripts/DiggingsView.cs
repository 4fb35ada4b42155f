/*
 * Drives the mining-and-plunder screen, switching between three views: start a mine, watch your
 * own running mine, or view a found plunder target. Clicks send named requests through
 * Globe.gameCore.SendMessage, and the private ...Succeed, ScerchComplete and PlunderIsStart
 * methods, which nothing in this class calls, redraw the panels from MainPlayer.mainPlayer and the
 * _BaseData config tables. While a mine runs, a repeating UpdateSurplusTime invoke adds gold and
 * counts down the remaining time, guarded by heartBeatHaveStart. Two particle effects are parented
 * onto the mine and search buttons, and their render queue is kept just above the panel's.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Screen controller for mining and plunder; all per-player state is read from and written to
/// MainPlayer.mainPlayer rather than kept here.
/// </summary>
public class DiggingsView : MonoBehaviour
{
    public GameObject mineOrPlunderPanel;
    public GameObject myMinePanel;
    public UILabel mineOrPlunderPanelScerchCostLabel;
    public UIButton mineButton;
    public UIButton mineOrPlunderPanelScerchButton;
    public GameObject selectDiggingstypePanel;
    public GameObject selectDiggingsSizePanel;
    public UIButton goldMineButton;
    public UIButton otherMineButton;
    public UIButton bigMineButton;
    public UIButton mediumMineButton;
    /// <summary>
    /// Size buttons are told apart by GameObject name in MineSizeButtonClick, so these objects must
    /// keep the names "bigMineButton", "mediumMineButton" and "samllMineButton".
    /// </summary>
    public UIButton samllMineButton;
    /// <summary>
    /// Shown only while diggingsCanGetGold is non-zero, so it is visible exactly when there is
    /// unclaimed gold.
    /// </summary>
    public GameObject state;
    public UILabel plunderCountLabel;
    public UILabel myMinePnaelScerchCostLabel;
    public UILabel myAllGoldLabel;
    public UILabel myLoseLabel;
    public UILabel baiseGoldLabel;
    public UILabel surplusTimeLabel;
    public UIButton myDiggingsButton;
    public UIButton myPlunderButton;
    public UIButton scerchAgainButton;
    public UIButton defenderRecordLogButton;
    public UILabel diggingsSizeLabel;
    public UIButton attackButton;
    public UIButton getGoldButton;
    public GameObject plunderGoldPanel;
    public GameObject myMineInfoPanel;
    public UILabel plunderGoldCountLabel;
    public GameObject plunderSparObj;
    public GameObject plunderDonateObj;
    public GameObject plunderFightPanel;
    public InitHeadImageView plunderHeadImage;
    /// <summary>
    /// Slots for the target's pets; GetPlunderCharDataSucceed fills them by index, so the list
    /// needs at least as many entries as plunderPetData has.
    /// </summary>
    public List<InitPetItemView> plunderPetItemList;
    public UIButton plunderStartButton;
    public UILabel plunderTacticalLabel;
    public List<UISprite> noDefenderSprite = new List<UISprite>();
    /// <summary>
    /// Indexed 0 to 2 by ScerchComplete and DiggingsOpenSucceed, so this list and noDefenderSprite
    /// need at least three entries each.
    /// </summary>
    public List<UISprite> haveDefenderSprite = new List<UISprite>();
    /// <summary>
    /// Record rows created by DefenderRecordOpenSucceed; they are destroyed and the list cleared
    /// before each rebuild, so reopening the log does not duplicate rows.
    /// </summary>
    private List<GameObject> allRecordObjList = new List<GameObject>();
    public GameObject recordLogPanel;
    public GameObject instanceObj;
    public Transform content;
    public UIGrid grid;
    /// <summary>
    /// Holds the attack-back button of the row being built; it only lives for one loop pass in
    /// DefenderRecordOpenSucceed.
    /// </summary>
    private UIButton recordAttackBackButton;
    /// <summary>
    /// True while the repeating UpdateSurplusTime invoke runs; checked before starting it so the
    /// countdown is not scheduled twice.
    /// </summary>
    private bool heartBeatHaveStart;
    public UIButton ruleButton;
    public UILabel ruleLabel;
    public UIToggle allScerch;
    public UIToggle againstUnionScerch;
    public UIToggle againstScerch;
    private GameObject diggingButtonMagicObj;
    private GameObject searchButtonMagicObj;
    /// <summary>
    /// The "t01" child of the mine-button effect; ChangeMagicQueue sets its material render queue.
    /// </summary>
    private GameObject t220015;
    private GameObject t220016;
    public GameObject getPanel;
    public UILabel getLabel1;
    public UILabel getLabel2;
    public UILabel getLabel3;
    public UILabel getLabel4;
    public UILabel getLabel5;
    public UIButton getButton;
    public UIButton superGetButton;
    public UILabel todayPlunderWinCountLabel;
    public UILabel todayPlunderFailCountLabel;
    public UILabel todayPlunderGetGoldLabel;
    public UILabel todayDefenderWinCountLabel;
    public UILabel todayDefenderFailCountLabel;
    public UILabel todayDefenderLossGoldLabel;

    /// <summary>
    /// Attaches the view under the UI camera and resets its local transform so it sits at the
    /// camera origin at unit scale.
    /// </summary>
    private void Awake()
    {
        gameObject.transform.parent = Globe.UICamera.transform;
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.transform.localScale = new Vector3(1, 1, 1);
        gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
    }

	/// <summary>
	/// Hooks every button and toggle to its handler and subscribes FunctionRefresh to the shared
	/// refresh event; the Succeed callbacks are not wired here.
	/// </summary>
	private void Start () 
    {
        UIEventListener.Get(allScerch.gameObject).onClick += AllScerchClick;
        UIEventListener.Get(againstUnionScerch.gameObject).onClick += AgainstUnionScerchClick;
        UIEventListener.Get(againstScerch.gameObject).onClick += AgainstScerchClick;
        UIEventListener.Get(ruleButton.gameObject).onClick += OpenRulePanel;
        UIEventListener.Get(mineButton.gameObject).onClick += MineButtonClick;
        UIEventListener.Get(goldMineButton.gameObject).onClick += GoldMineButtonClick;
        UIEventListener.Get(bigMineButton.gameObject).onClick += MineSizeButtonClick;
        UIEventListener.Get(mediumMineButton.gameObject).onClick += MineSizeButtonClick;
        UIEventListener.Get(samllMineButton.gameObject).onClick += MineSizeButtonClick;
        UIEventListener.Get(mineOrPlunderPanelScerchButton.gameObject).onClick += PlunderScerchButtonClick;
        UIEventListener.Get(scerchAgainButton.gameObject).onClick += PlunderScerchAgainButtonClick;
        UIEventListener.Get(defenderRecordLogButton.gameObject).onClick += DefenderRecordLogButtonClick;
        UIEventListener.Get(myDiggingsButton.gameObject).onClick += MyDiggingsButtonClick;
        UIEventListener.Get(myPlunderButton.gameObject).onClick += MyPlunderButtonClick;
        UIEventListener.Get(attackButton.gameObject).onClick += GetCharBattleInfo;
        UIEventListener.Get(plunderStartButton.gameObject).onClick += AttackButtonClick;
        UIEventListener.Get(getGoldButton.gameObject).onClick += GetGoldButtonClick;
        UIEventListener.Get(getButton.gameObject).onClick += NormalGet;
        UIEventListener.Get(superGetButton.gameObject).onClick += SuperGet;
        PublicStaticFunction._functionRefresh += FunctionRefresh;
	}

    /// <summary>
    /// Marks the claim as the premium kind (diggingsGetMark 1) before asking the controller to pay
    /// out; NormalGet sends the same request with mark 0.
    /// </summary>
    private void SuperGet(GameObject go)
    {
        MainPlayer.mainPlayer.diggingsGetMark = 1;
        Globe.gameCore.SendMessage("GetGoldController");
    }

    private void NormalGet(GameObject go)
    {
        MainPlayer.mainPlayer.diggingsGetMark = 0;
        Globe.gameCore.SendMessage("GetGoldController");
    }

    /// <summary>
    /// Saves the search filter choice under the "search" PlayerPrefs key; DiggingsOpenSucceed reads
    /// it back to restore the toggles.
    /// </summary>
    private void AgainstUnionScerchClick(GameObject go)
    {
        PlayerPrefs.SetString("search", "againstunion");
    }

    private void AgainstScerchClick(GameObject go)
    {
        PlayerPrefs.SetString("search", "against");
    }

    private void AllScerchClick(GameObject go)
    {
        PlayerPrefs.SetString("search", "all");
    }

    /// <summary>
    /// Shows the rule panel and builds its text once, joining each config line with a newline;
    /// later opens find the label non-empty and reuse it.
    /// </summary>
    private void OpenRulePanel(GameObject sender)
    {
        ruleLabel.transform.parent.gameObject.SetActive(true);

        if (ruleLabel.text != string.Empty)
        {
            return;
        }

        // Reads entries by index 0 to Count-1, so the rule config must hold keys 0 to Count-1.
        for (int i = 0; i < _BaseData.BaseData.dict_DiggingRuleConfig.Count; i++)
        {
            if (i == 0)
            {
                ruleLabel.text = _BaseData.BaseData.dict_DiggingRuleConfig[i];
            }
            else
            {
                ruleLabel.text = ruleLabel.text + "\n" + _BaseData.BaseData.dict_DiggingRuleConfig[i];
            }
        }
    }

    /// <summary>
    /// Refreshes the search-cost labels and the "used/limit" plunder counter when the shared
    /// refresh event fires; if a config lookup throws, for example a missing key, the labels keep
    /// their old text.
    /// </summary>
    private void FunctionRefresh()
    {
        try
        {
            myMinePnaelScerchCostLabel.text = _BaseData.BaseData.dict_diggingsScerchGoldConfig[MainPlayer.mainPlayer.attackOtherDiggingsCount].scerch_cost.ToString();
            mineOrPlunderPanelScerchCostLabel.text = _BaseData.BaseData.dict_diggingsScerchGoldConfig[MainPlayer.mainPlayer.attackOtherDiggingsCount].scerch_cost.ToString();
            // Limit is 20 plus the VIP bonus; with 3 plunders used and add_arenaCount 5 the label
            // reads "3/25".
            plunderCountLabel.text = MainPlayer.mainPlayer.attackOtherDiggingsCount.ToString() + "/" + (20 + _BaseData.BaseData.dict_vipPrivilegeConfig[MainPlayer.mainPlayer.vip_level].add_arenaCount);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Runs once per repeating-invoke tick (60 s apart) while a mine is active: adds that tick's
    /// output, decrements the remaining count, and redraws the gold and time labels.
    /// </summary>
    private void UpdateSurplusTime()
    {
        // Per-tick gain is resource_output times (6 + ceil(level / 5)); with output 10 and level
        // 12, ceil(2.4) is 3, so 10 × 9 = 90 is added.
        MainPlayer.mainPlayer.diggingsCanGetGold = MainPlayer.mainPlayer.diggingsCanGetGold + _BaseData.BaseData.dict_DiggingsConfig[MainPlayer.mainPlayer.myMineDiggingsId].resource_output * (6 + Mathf.CeilToInt(MainPlayer.mainPlayer.charLevle / 5f));
        MainPlayer.mainPlayer.diggingsSurplusTime--;
        // At zero the mine is cleared (myMineDiggingsId 0), the collect button appears and the
        // repeating invoke is stopped, so no further ticks add gold.
        if (MainPlayer.mainPlayer.diggingsSurplusTime == 0)
        {
            MainPlayer.mainPlayer.diggingsSurplusTime = 0;
            MainPlayer.mainPlayer.myMineDiggingsId = 0;
            getGoldButton.gameObject.SetActive(true);
            CancelInvoke("UpdateSurplusTime");
            heartBeatHaveStart = false;
        }
        myAllGoldLabel.text = "+" + MainPlayer.mainPlayer.diggingsCanGetGold;
        // Base gold is what can still be collected plus what was lost to plunder, the amount
        // before losses.
        baiseGoldLabel.text = "+" + ((MainPlayer.mainPlayer.diggingsCanGetGold + MainPlayer.mainPlayer.diggingsLoseGold) * 1);
        // Pads the seconds part to two digits; a remaining value of 125 prints as "(2:05)", 130 as
        // "(2:10)".
        if ((MainPlayer.mainPlayer.diggingsSurplusTime % 60) < 10)
        {
            surplusTimeLabel.text = "(" + MainPlayer.mainPlayer.diggingsSurplusTime / 60 + ":" + "0" + MainPlayer.mainPlayer.diggingsSurplusTime % 60 + ")";
        }
        else
        {
            surplusTimeLabel.text = "(" + MainPlayer.mainPlayer.diggingsSurplusTime / 60 + ":" + MainPlayer.mainPlayer.diggingsSurplusTime % 60 + ")";
        }
    }

    /// <summary>
    /// Entry refresh when the screen opens: stops any running countdown, restores the search
    /// toggle, then shows either the start-mine view (no mine) or the own-mine view and restarts
    /// the countdown.
    /// </summary>
    private void DiggingsOpenSucceed()
    {
        // Cancelling first means the countdown restarted below is the only one running after
        // reopening.
        if (heartBeatHaveStart)
        {
            CancelInvoke("UpdateSurplusTime");
            heartBeatHaveStart = false;
        }

        // A missing key reads as "all"; an unknown stored value changes no toggle.
        if (PlayerPrefs.GetString("search", "all") == "all")
        {
            allScerch.value = true;
        }
        else if (PlayerPrefs.GetString("search", "all") == "against")
        {
            againstScerch.value = true;
        }
        else if (PlayerPrefs.GetString("search", "all") == "againstunion")
        {
            againstUnionScerch.value = true;
        }

        // Attack stays disabled until ScerchComplete or PlunderIsStart enables it for a valid
        // target.
        attackButton.isEnabled = false;
        if (MainPlayer.mainPlayer.myMineDiggingsId == 0)
        {
            // Each effect is created once and only if the scene has loaded that effect prefab;
            // later calls reuse the existing instance.
            if (diggingButtonMagicObj == null && Globe.allSceneMagicObject.ContainsKey("T220015"))
            {
                diggingButtonMagicObj = (GameObject)Instantiate(Globe.allSceneMagicObject["T220015"]);
                diggingButtonMagicObj.transform.parent = mineButton.transform;
                diggingButtonMagicObj.transform.localEulerAngles = new Vector3(-90, 0, 0);
                diggingButtonMagicObj.transform.localPosition = new Vector3(0, 0, 0);
                // Effect objects are scaled up to 200 because they are placed under UI widgets.
                diggingButtonMagicObj.transform.localScale = new Vector3(200, 200, 200);
                t220015 = diggingButtonMagicObj.transform.Find("t01").gameObject;
            }
            if (searchButtonMagicObj == null && Globe.allSceneMagicObject.ContainsKey("T220016"))
            {
                searchButtonMagicObj = (GameObject)Instantiate(Globe.allSceneMagicObject["T220016"]);
                searchButtonMagicObj.transform.parent = mineOrPlunderPanelScerchButton.transform;
                searchButtonMagicObj.transform.localEulerAngles = new Vector3(-90, 0, 0);
                searchButtonMagicObj.transform.localPosition = new Vector3(0, 0, 0);
                searchButtonMagicObj.transform.localScale = new Vector3(200, 200, 200);
                t220016 = searchButtonMagicObj.transform.Find("t01").gameObject;
            }
            StartCoroutine("ChangeMagicQueue");
            mineOrPlunderPanel.SetActive(true);
            myMinePanel.SetActive(false);
            if (MainPlayer.mainPlayer.diggingsCanGetGold == 0)
            {
                state.SetActive(false);
            }
            else
            {
                state.SetActive(true);
            }
            mineOrPlunderPanelScerchCostLabel.text = _BaseData.BaseData.dict_diggingsScerchGoldConfig[MainPlayer.mainPlayer.attackOtherDiggingsCount].scerch_cost.ToString();
            plunderCountLabel.text = MainPlayer.mainPlayer.attackOtherDiggingsCount.ToString() + "/" + (20 + _BaseData.BaseData.dict_vipPrivilegeConfig[MainPlayer.mainPlayer.vip_level].add_arenaCount);
            // Only when no plunder target is cached does the search button depend on the player
            // affording the current search cost; with a cached target its enabled state is left as
            // is.
            if (MainPlayer.mainPlayer.plunderData.char_id == 0)
            {
                if (MainPlayer.mainPlayer.charGoldCoinCount >= _BaseData.BaseData.dict_diggingsScerchGoldConfig[MainPlayer.mainPlayer.attackOtherDiggingsCount].scerch_cost)
                {
                    mineOrPlunderPanelScerchButton.isEnabled = true;
                }
                else
                {
                    mineOrPlunderPanelScerchButton.isEnabled = false;
                }
            }
        }
        else
        {
            mineOrPlunderPanel.SetActive(false);
            plunderGoldPanel.SetActive(false);
            myMineInfoPanel.SetActive(true);
            myMinePanel.SetActive(true);
            myDiggingsButton.isEnabled = false;
            myPlunderButton.isEnabled = true;
            getGoldButton.gameObject.SetActive(false);
            myAllGoldLabel.text = "+" + MainPlayer.mainPlayer.diggingsCanGetGold;
            baiseGoldLabel.text = "+" + ((MainPlayer.mainPlayer.diggingsCanGetGold + MainPlayer.mainPlayer.diggingsLoseGold) * 1);
            myLoseLabel.text = "-" + MainPlayer.mainPlayer.diggingsLoseGold;
            if ((MainPlayer.mainPlayer.diggingsSurplusTime % 60) < 10)
            {
                surplusTimeLabel.text = "(" + MainPlayer.mainPlayer.diggingsSurplusTime / 60 + ":" + "0" + MainPlayer.mainPlayer.diggingsSurplusTime % 60 + ")";
            }
            else
            {
                surplusTimeLabel.text = "(" + MainPlayer.mainPlayer.diggingsSurplusTime / 60 + ":" + MainPlayer.mainPlayer.diggingsSurplusTime % 60 + ")";
            }
            plunderCountLabel.text = MainPlayer.mainPlayer.attackOtherDiggingsCount.ToString() + "/" + (20 + _BaseData.BaseData.dict_vipPrivilegeConfig[MainPlayer.mainPlayer.vip_level].add_arenaCount);
            myMinePnaelScerchCostLabel.text = _BaseData.BaseData.dict_diggingsScerchGoldConfig[MainPlayer.mainPlayer.attackOtherDiggingsCount].scerch_cost.ToString();
            diggingsSizeLabel.text = ReturnDiggingsSize(MainPlayer.mainPlayer.myMineDiggingsId);
            // In the own-mine view all three defender markers are shown.
            for (int i = 0; i < 3; i++)
            {
                haveDefenderSprite[i].gameObject.SetActive(true);
            }
            // The first tick comes 60 s after opening, not right away.
            if (!heartBeatHaveStart)
            {
                heartBeatHaveStart = true;
                InvokeRepeating("UpdateSurplusTime", 60, 60);    
            }
        }
        //如果攻会战面板存在，那么刷新攻会战面板
        if (Globe.MyUnionPanel != null && Globe.MyUnionPanel.activeSelf)
        {
            // When the union attack panel is open, it is refreshed by sending the same request
            // that the attack-back button sends.
            Globe.gameCore.SendMessage("AttackBackController");
        }

        // A new plunder record opens the defence log automatically once, then the flag is cleared
        // so it does not reopen on the next refresh.
        if (MainPlayer.mainPlayer.isHaveNewPlunderRecord)
        {
            DefenderRecordLogButtonClick(defenderRecordLogButton.gameObject);
            MainPlayer.mainPlayer.isHaveNewPlunderRecord = false;
        }
        // Records when this refresh finished on MainPlayer.viewEndTime.
        MainPlayer.viewEndTime = System.DateTime.Now;
    }

    /// <summary>
    /// Reapplies the effect render queue every frame, so effects stay above the panel even if the
    /// panel's starting queue changes.
    /// </summary>
    private void LateUpdate()
    {
        StartCoroutine("ChangeMagicQueue");
    }

    /// <summary>
    /// Waits 0.1 s, then puts both "t01" effect materials one queue step above the panel's
    /// startingRenderQueue so they draw over its widgets.
    /// </summary>
    private IEnumerator ChangeMagicQueue()
    {
        yield return new WaitForSeconds(0.1f);
        // Only t220016 is checked before both effects are adjusted.
        if (t220016 != null)
        {
            t220016.renderer.materials[0].renderQueue = mineOrPlunderPanel.GetComponent<UIPanel>().startingRenderQueue + 1;
            t220015.renderer.materials[0].renderQueue = mineOrPlunderPanel.GetComponent<UIPanel>().startingRenderQueue + 1;
        }
    }

    #region 开始挖矿
    /// <summary>
    /// 开始挖矿
    /// </summary>
    /// <param name="sender"></param>
    private void MineButtonClick(GameObject sender)
    {
        // With gold still unclaimed, the mine button collects that gold instead of opening the
        // type choice.
        if (MainPlayer.mainPlayer.diggingsCanGetGold == 0)
        {
            selectDiggingstypePanel.SetActive(true);
        }
        else
        {
            GetGoldButtonClick(null);
        }
    }

    /// <summary>
    /// Handles the gold mine button by name; "goldMineButton" sets type 0, "otherMineButton" sets
    /// type 1, then moves from the type step to the size step.
    /// </summary>
    private void GoldMineButtonClick(GameObject sender)
    {
        if (sender.name == "goldMineButton")
        {
            MainPlayer.mainPlayer.diggings_type = 0;
        }
        else if (sender.name == "otherMineButton")
        {
            MainPlayer.mainPlayer.diggings_type = 1;
        }
        selectDiggingstypePanel.SetActive(false);
        selectDiggingsSizePanel.SetActive(true);
    }

    /// <summary>
    /// Maps the size button name to diggings_size (big 3, medium 2, small 1) and asks the
    /// controller to start the mine; an unmatched name keeps the previous size.
    /// </summary>
    private void MineSizeButtonClick(GameObject sender)
    {
        if (sender.name == "bigMineButton")
        {
            MainPlayer.mainPlayer.diggings_size = 3;
        }
        else if (sender.name == "mediumMineButton")
        {
            MainPlayer.mainPlayer.diggings_size = 2;
        }
        else if (sender.name == "samllMineButton")
        {
            MainPlayer.mainPlayer.diggings_size = 1;
        }
        Globe.LoadingPanel.SetActive(true);
        Globe.gameCore.SendMessage("StartMineDiggingsController");
    }

    /// <summary>
    /// After a mine starts, switches to the own-mine view, sets the full duration and starts the
    /// repeating countdown.
    /// </summary>
    private void StartMineDiggingsSucceed()
    {
        Globe.LoadingPanel.SetActive(false);
        selectDiggingsSizePanel.SetActive(false);
        mineOrPlunderPanel.SetActive(false);
        plunderGoldPanel.SetActive(false);
        myMineInfoPanel.SetActive(true);
        myMinePanel.SetActive(true);
        myDiggingsButton.isEnabled = false;
        myPlunderButton.isEnabled = true;
        getGoldButton.gameObject.SetActive(false);
        myAllGoldLabel.text = "+" + MainPlayer.mainPlayer.diggingsCanGetGold;
        // No losses yet on a fresh mine, so base gold equals collectable gold here.
        baiseGoldLabel.text = "+" + MainPlayer.mainPlayer.diggingsCanGetGold;
        myLoseLabel.text = "-" + MainPlayer.mainPlayer.diggingsLoseGold;
        // Duration is max_resource divided by resource_output with integer division; 3000 / 10
        // gives 300, shown as "(5:00)".
        MainPlayer.mainPlayer.diggingsSurplusTime = _BaseData.BaseData.dict_DiggingsConfig[MainPlayer.mainPlayer.requestDiggingsId].max_resource / _BaseData.BaseData.dict_DiggingsConfig[MainPlayer.mainPlayer.requestDiggingsId].resource_output;
        if ((MainPlayer.mainPlayer.diggingsSurplusTime % 60) < 10)
        {
            surplusTimeLabel.text = "(" + MainPlayer.mainPlayer.diggingsSurplusTime / 60 + ":" + "0" + MainPlayer.mainPlayer.diggingsSurplusTime % 60 + ")";
        }
        else
        {
            surplusTimeLabel.text = "(" + MainPlayer.mainPlayer.diggingsSurplusTime / 60 + ":" + MainPlayer.mainPlayer.diggingsSurplusTime % 60 + ")";
        }
        plunderCountLabel.text = MainPlayer.mainPlayer.attackOtherDiggingsCount.ToString() + "/" + (20 + _BaseData.BaseData.dict_vipPrivilegeConfig[MainPlayer.mainPlayer.vip_level].add_arenaCount);
        myMinePnaelScerchCostLabel.text = _BaseData.BaseData.dict_diggingsScerchGoldConfig[MainPlayer.mainPlayer.attackOtherDiggingsCount].scerch_cost.ToString();
        // The size label uses myMineDiggingsId while the duration above uses requestDiggingsId.
        diggingsSizeLabel.text = ReturnDiggingsSize(MainPlayer.mainPlayer.myMineDiggingsId);
        // Starts the countdown without checking heartBeatHaveStart, then sets the flag.
        InvokeRepeating("UpdateSurplusTime", 60, 60);
        heartBeatHaveStart = true;
    }
    #endregion

    #region 寻找掠夺对手
    /// <summary>
    /// The search button on the start-mine panel behaves like the plunder tab: search when no
    /// target is cached, else show the cached one.
    /// </summary>
    private void PlunderScerchButtonClick(GameObject sender)
    {
        MyPlunderButtonClick(null);
    }

    /// <summary>
    /// Always requests a new target, unlike PlunderScerchButtonClick, which reuses a cached one.
    /// </summary>
    private void PlunderScerchAgainButtonClick(GameObject sender)
    {
        Globe.LoadingPanel.SetActive(true);
        Globe.gameCore.SendMessage("StartPlunderScerchController");
    }

    /// <summary>
    /// Shows the search result; a target with no gold to take sends the user back to their own-mine
    /// view instead.
    /// </summary>
    private void ScerchComplete()
    {
        if (Globe.MyUnionPanel != null && Globe.MyUnionPanel.activeSelf)
        {
            Globe.MyUnionPanel.SetActive(false);
        }
        if (MainPlayer.mainPlayer.plunderData.canGetGold == 0)
        {
            MyDiggingsButtonClick(null);
        }
        else
        {
            Globe.LoadingPanel.SetActive(false);
            mineOrPlunderPanel.SetActive(false);
            plunderGoldPanel.SetActive(true);
            myMineInfoPanel.SetActive(false);
            myMinePanel.SetActive(true);
            myDiggingsButton.isEnabled = true;
            myPlunderButton.isEnabled = false;
            // Attack needs both plunder attempts left and gold on the target; the outer branch
            // already rules out zero gold here.
            if (MainPlayer.mainPlayer.attackOtherDiggingsCount == 0 || MainPlayer.mainPlayer.plunderData.canGetGold == 0)
            {
                attackButton.isEnabled = false;
            }
            else
            {
                attackButton.isEnabled = true;
            }
            recordLogPanel.SetActive(false);
            // Search-again is enabled only when the player's gold covers the cost for the current
            // plunder count.
            if (MainPlayer.mainPlayer.charGoldCoinCount >= _BaseData.BaseData.dict_diggingsScerchGoldConfig[MainPlayer.mainPlayer.attackOtherDiggingsCount].scerch_cost)
            {
                scerchAgainButton.isEnabled = true;
            }
            else
            {
                scerchAgainButton.isEnabled = false;
            }
            myMinePnaelScerchCostLabel.text = _BaseData.BaseData.dict_diggingsScerchGoldConfig[MainPlayer.mainPlayer.attackOtherDiggingsCount].scerch_cost.ToString();
            plunderGoldCountLabel.text = MainPlayer.mainPlayer.plunderData.canGetGold.ToString();
            if (MainPlayer.mainPlayer.plunderData.againstChar == 0)
            {
                plunderSparObj.SetActive(false);
            }
            else
            {
                plunderSparObj.SetActive(true);
            }
            if (MainPlayer.mainPlayer.plunderData.againstUnion == 0)
            {
                plunderDonateObj.SetActive(false);
            }
            else
            {
                plunderDonateObj.SetActive(true);
                // When the spar marker is hidden, the donate marker takes the upper slot (y 127)
                // instead of 92.2, so no gap is left.
                if (MainPlayer.mainPlayer.plunderData.againstChar == 0)
                {
                    plunderDonateObj.transform.localPosition = new Vector3(-335, 127, 0);
                }
                else
                {
                    plunderDonateObj.transform.localPosition = new Vector3(-335, 92.2f, 0);     
                }
            }
            // One pass per defender slot: a non-zero id shows the occupied marker, and the empty
            // marker is hidden either way.
            for (int i = 0; i < 3; i++)
            {
                if (MainPlayer.mainPlayer.plunderData.defenders[i] == 0)
                {
                    haveDefenderSprite[i].gameObject.SetActive(false);
                }
                else
                {
                    haveDefenderSprite[i].gameObject.SetActive(true);
                }
                noDefenderSprite[i].gameObject.SetActive(false);
            }
        }
    }
    #endregion

    #region 打开左下窗口页面逻辑
    /// <summary>
    /// Shows the player's own side: the start-mine panel when no mine runs, otherwise the mine info
    /// view; either way attack is disabled.
    /// </summary>
    private void MyDiggingsButtonClick(GameObject sender)
    {
        if (MainPlayer.mainPlayer.myMineDiggingsId == 0)
        {
            if (diggingButtonMagicObj == null && Globe.allSceneMagicObject.ContainsKey("T220015"))
            {
                diggingButtonMagicObj = (GameObject)Instantiate(Globe.allSceneMagicObject["T220015"]);
                diggingButtonMagicObj.transform.parent = mineButton.transform;
                diggingButtonMagicObj.transform.localEulerAngles = new Vector3(-90, 0, 0);
                diggingButtonMagicObj.transform.localPosition = new Vector3(0, 0, 0);
                diggingButtonMagicObj.transform.localScale = new Vector3(200, 200, 200);
                t220015 = diggingButtonMagicObj.transform.Find("t01").gameObject;
            }
            if (searchButtonMagicObj == null && Globe.allSceneMagicObject.ContainsKey("T220016"))
            {
                searchButtonMagicObj = (GameObject)Instantiate(Globe.allSceneMagicObject["T220016"]);
                searchButtonMagicObj.transform.parent = mineOrPlunderPanelScerchButton.transform;
                searchButtonMagicObj.transform.localEulerAngles = new Vector3(-90, 0, 0);
                searchButtonMagicObj.transform.localPosition = new Vector3(0, 0, 0);
                searchButtonMagicObj.transform.localScale = new Vector3(200, 200, 200);
                t220016 = searchButtonMagicObj.transform.Find("t01").gameObject;
            }
            StartCoroutine("ChangeMagicQueue");
            mineOrPlunderPanel.SetActive(true);
            myMinePanel.SetActive(false);
            if (MainPlayer.mainPlayer.diggingsCanGetGold == 0)
            {
                state.SetActive(false);
            }
            else
            {
                state.SetActive(true);
            }
            // Same affordability rule as in DiggingsOpenSucceed: only checked while no plunder
            // target is cached.
            if (MainPlayer.mainPlayer.plunderData.char_id == 0)
            {
                if (MainPlayer.mainPlayer.charGoldCoinCount >= _BaseData.BaseData.dict_diggingsScerchGoldConfig[MainPlayer.mainPlayer.attackOtherDiggingsCount].scerch_cost)
                {
                    mineOrPlunderPanelScerchButton.isEnabled = true;
                }
                else
                {
                    mineOrPlunderPanelScerchButton.isEnabled = false;
                }
            }
            mineOrPlunderPanelScerchCostLabel.text = _BaseData.BaseData.dict_diggingsScerchGoldConfig[MainPlayer.mainPlayer.attackOtherDiggingsCount].scerch_cost.ToString();
        }
        else
        {
            mineOrPlunderPanel.SetActive(false);
            plunderGoldPanel.SetActive(false);
            myMineInfoPanel.SetActive(true);
            myMinePanel.SetActive(true);
            myDiggingsButton.isEnabled = false;
            myPlunderButton.isEnabled = true;
            myMinePnaelScerchCostLabel.text = _BaseData.BaseData.dict_diggingsScerchGoldConfig[MainPlayer.mainPlayer.attackOtherDiggingsCount].scerch_cost.ToString();
        }
        attackButton.isEnabled = false;
    }

    /// <summary>
    /// Plunder tab: with no cached target (char_id 0) it requests a search, whose result comes back
    /// through ScerchComplete; otherwise it redraws the cached target directly.
    /// </summary>
    private void MyPlunderButtonClick(GameObject sender)
    {
        if (MainPlayer.mainPlayer.plunderData.char_id == 0)
        {
            Globe.LoadingPanel.SetActive(true);
            Globe.gameCore.SendMessage("StartPlunderScerchController");
        }
        else
        {
            ScerchComplete();
        }
    }

    #region 战斗记录相关
    #region 防守记录相关
    /// <summary>
    /// Shows the loading panel and requests the defence log; the data is shown by
    /// DefenderRecordOpenSucceed.
    /// </summary>
    private void DefenderRecordLogButtonClick(GameObject sender)
    {
        Globe.LoadingPanel.SetActive(true);
        Globe.gameCore.SendMessage("DefenderRecordOpenController");
    }

    /// <summary>
    /// Fills today's plunder and defence totals, then rebuilds the log rows from
    /// defenderLogInfoList, one instantiated row per entry.
    /// </summary>
    private void DefenderRecordOpenSucceed()
    {
        // The [00ff00]...[-] and [ff0000]...[-] parts are NGUI colour tags around the win and loss
        // words.
        todayPlunderWinCountLabel.text = "[00ff00]胜[-]" + MainPlayer.mainPlayer.todayPlunderWinCount;
        todayPlunderFailCountLabel.text = "[ff0000]败[-]" + MainPlayer.mainPlayer.todayPlunderFailCount;
        todayPlunderGetGoldLabel.text = "+"+MainPlayer.mainPlayer.todayPlunderGetGold;
        todayDefenderWinCountLabel.text = "[00ff00]胜[-]" + MainPlayer.mainPlayer.todayDefenderWinCount;
        todayDefenderFailCountLabel.text = "[ff0000]败[-]" + MainPlayer.mainPlayer.todayDefenderFailCount;
        todayDefenderLossGoldLabel.text = "-"+MainPlayer.mainPlayer.todayDefenderLossGold;
        Globe.LoadingPanel.SetActive(false);
        if (allRecordObjList.Count != 0)
        {
            for (int i = 0; i < allRecordObjList.Count; i++)
            {
                Destroy(allRecordObjList[i]);
            }
            allRecordObjList.Clear();
        }
        for (int i = 0; i < MainPlayer.mainPlayer.defenderLogInfoList.Count; i++)
        {
            GameObject tempObj = (GameObject)Instantiate(instanceObj);
            tempObj.transform.parent = content;
            tempObj.transform.localScale = new Vector3(1, 1, 1);
            tempObj.transform.localPosition = new Vector3(0, 0, 0);
            tempObj.transform.localEulerAngles = new Vector3(0, 0, 0);
            // Names the row 90000000 minus record_id, so a larger id gets a smaller name: record
            // 15 becomes "89999985"; when the grid orders children by name, higher ids come first.
            tempObj.name = (90000000 - MainPlayer.mainPlayer.defenderLogInfoList[i].record_id).ToString();
            recordAttackBackButton = tempObj.GetComponent<InitBlunderDefendItemView>().InitDefendItem(MainPlayer.mainPlayer.defenderLogInfoList[i]);
            // The attack-back button is named after the other player's id: the defender when this
            // player attacked, otherwise the attacker.
            if (MainPlayer.mainPlayer.charID == MainPlayer.mainPlayer.defenderLogInfoList[i].attack_char)
            {
                recordAttackBackButton.name = MainPlayer.mainPlayer.defenderLogInfoList[i].defend_char.ToString();
            }
            else
            {
                recordAttackBackButton.name = MainPlayer.mainPlayer.defenderLogInfoList[i].attack_char.ToString();
            }
            // 攻会战，战斗回击按钮绑定事件
            UIEventListener.Get(recordAttackBackButton.gameObject).onClick += AttACkBackButtonClick;
            allRecordObjList.Add(tempObj);
            // Asks the grid to lay its rows out again after a row is added.
            grid.repositionNow = true;
        }
        recordLogPanel.SetActive(true);
    }
    #endregion

    #region 攻击回击逻辑
    /// <summary>
    /// 攻击回击
    /// </summary>
    /// <param name="sender"></param>
    private void AttACkBackButtonClick(GameObject sender)
    {
        // The target id is read from the button name set when the log row was built.
        MainPlayer.mainPlayer.attackBackCharId = int.Parse(sender.name);
        Globe.LoadingPanel.SetActive(true);
        Globe.gameCore.SendMessage("AttackBackController");
    }
    #endregion
    #endregion

    #region 选择阵容开始战斗
    /// <summary>
    /// 获取角色信息准备开始战斗
    /// </summary>
    /// <param name="go"></param>
    private void GetCharBattleInfo(GameObject go)
    {
        Globe.SetLoadingPanelAtive();
        Globe.gameCore.SendMessage("GetPlunderCharDataController");
    }

    /// <summary>
    /// Hides every pet slot, then fills and shows only as many as plunderPetData holds, so slots
    /// from an earlier target do not linger.
    /// </summary>
    private void GetPlunderCharDataSucceed()
    {
        Globe.SetLoadingPanelInAtive();

        for (int i = 0; i < plunderPetItemList.Count; i++)
        {
            plunderPetItemList[i].gameObject.SetActive(false);
        }
        plunderHeadImage.InitHeadImage(MainPlayer.mainPlayer.plunderCharBase.charJob, MainPlayer.mainPlayer.plunderCharBase.charSex, MainPlayer.mainPlayer.plunderCharBase.charLevel, MainPlayer.mainPlayer.plunderCharBase.charName,MainPlayer.mainPlayer.plunderCharBase.vip_level);
        for (int i = 0; i < MainPlayer.mainPlayer.plunderPetData.Count; i++)
        {
            plunderPetItemList[i].InitPetItem(0, MainPlayer.mainPlayer.plunderPetData[i].name, MainPlayer.mainPlayer.plunderPetData[i].petIcon, MainPlayer.mainPlayer.plunderPetData[i].quality, MainPlayer.mainPlayer.plunderPetData[i].grade, false, false, MainPlayer.mainPlayer.plunderPetData[i].levle, 0);
            plunderPetItemList[i].gameObject.SetActive(true);
        }
        plunderTacticalLabel.text = "战斗力 : " + MainPlayer.mainPlayer.plunderCharBase.tactical;
        plunderFightPanel.SetActive(true);
    }

    /// <summary>
    /// Closes the preview and sets the battle type before deciding where to go; with no gold on the
    /// target it shows an error instead of a battle.
    /// </summary>
    private void AttackButtonClick(GameObject sender)
    {
        plunderFightPanel.SetActive(false);
        MainPlayer.mainPlayer.currentBattleType = _BaseData.battleType.BlunderAttack;
        if (MainPlayer.mainPlayer.plunderData.canGetGold == 0)
        {
            Globe.MainPanel.SendMessage("ErrorOperete", "没有矿可攻击！");
        }
        else
        {
            // The formation panel is loaded through the controller if it does not exist yet or no
            // pets are placed in it; otherwise the existing panel is reopened directly.
            if (Globe.EmBattlePanel == null)
            {
                Globe.SetLoadingPanelAtive();
                Globe.gameCore.SendMessage("EmBattlePanelOpenController");
            }
            else
            {
                if (MainPlayer.mainPlayer.petInEmBattle.Count == 0)
                {
                    Globe.SetLoadingPanelAtive();
                    Globe.gameCore.SendMessage("EmBattlePanelOpenController");
                }
                else
                {
                    Globe.EmBattlePanel.SetActive(true);
                    Globe.EmBattlePanel.SendMessage("EmBattleOpenSucceed");
                }
            }
        }
    }
    #endregion

    #region 收益窗口
    /// <summary>
    /// Fills the collect dialog: base gold (collectable plus lost), collectable, lost, insured
    /// refund and box count.
    /// </summary>
    private void GetGoldInfoSucceed()
    {
        getLabel1.text = "+" + ((MainPlayer.mainPlayer.diggingsCanGetGold + MainPlayer.mainPlayer.diggingsLoseGold) * 1);
        getLabel2.text = "+" + MainPlayer.mainPlayer.diggingsCanGetGold;
        getLabel3.text = "-" + MainPlayer.mainPlayer.diggingsLoseGold;
        int tempInsurance = _BaseData.BaseData.dict_vipPrivilegeConfig[MainPlayer.mainPlayer.vip_level].insurance;
        // The refund is the smaller of loss and VIP insurance: with insurance 500, a loss of 300
        // shows "+300", a loss of 800 shows "+500".
        if (tempInsurance > MainPlayer.mainPlayer.diggingsLoseGold)
        {
            getLabel4.text = "+" + MainPlayer.mainPlayer.diggingsLoseGold;
        }
        else
        {
            getLabel4.text = "+" + tempInsurance;
        }
        getLabel5.text = "x" + MainPlayer.mainPlayer.diggingsBoxCount;
        getPanel.SetActive(true);
    }

    /// <summary>
    /// Only requests the payout details; the dialog opens in GetGoldInfoSucceed.
    /// </summary>
    private void GetGoldButtonClick(GameObject sender)
    {
        Globe.gameCore.SendMessage("GetGoldInfoController");
    }

    /// <summary>
    /// After payout, hides the collect button and gold marker, then redraws the player's side
    /// through MyDiggingsButtonClick.
    /// </summary>
    private void GetGoldSucceed()
    {
        getGoldButton.gameObject.SetActive(false);
        state.SetActive(false);
        MyDiggingsButtonClick(null);
    }

    #endregion

    #region 其他事件回调
    /// <summary>
    /// Refreshes the plunder counter and search cost, and allows attacking only while the plunder
    /// count is non-zero.
    /// </summary>
    private void PlunderIsStart()
    {
        plunderCountLabel.text = MainPlayer.mainPlayer.attackOtherDiggingsCount.ToString() + "/" + (20 + _BaseData.BaseData.dict_vipPrivilegeConfig[MainPlayer.mainPlayer.vip_level].add_arenaCount);
        myMinePnaelScerchCostLabel.text = _BaseData.BaseData.dict_diggingsScerchGoldConfig[MainPlayer.mainPlayer.attackOtherDiggingsCount].scerch_cost.ToString();
        if (MainPlayer.mainPlayer.attackOtherDiggingsCount == 0)
        {
            attackButton.isEnabled = false;
        }
        else
        {
            attackButton.isEnabled = true;
        }
    }
    #endregion

    /// <summary>
    /// Maps a mine id to its display label: 12001, 12002 and 12003 each have their own text, and
    /// any other id, including 0, gets the same label as 12003.
    /// </summary>
    private string ReturnDiggingsSize(int _diggingsId)
    {
        switch (_diggingsId)
        {
            case 12001:
                return "小型金矿";
            case 12002:
                return "中型金矿";
            case 12003:
                return "大型金矿";
            default:
                return "大型金矿";
        }
    }
    #endregion
    /// <summary>
    /// Notifies the main panel when this view is disabled; DontRequireReceiver means no error if
    /// nothing there handles "RightFunctionOpen".
    /// </summary>
    private void OnDisable()
    {
        Globe.MainPanel.SendMessage("RightFunctionOpen", SendMessageOptions.DontRequireReceiver);
    }
}
