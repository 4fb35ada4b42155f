/*
 * Runs the reward-recovery panel from the shared MainPlayer.mainPlayer: it lists reward matches
 * with level, gold and alive state, tracks remaining challenges and the refresh cooldown, and
 * starts a battle for a clicked entry. Requests go to Globe.gameCore via SendMessage.
 * RewardPanelIsOpen, AccelerateComplete and RewardReduce are not called inside this class; they
 * are reached by name, which SendMessage allows for private methods.
 */
using UnityEngine;
using System.Collections.Generic;
using _BaseData;

public class RewardView : MonoBehaviour
{

    public UILabel rewardCanUseCount;
    public UILabel timeCount;

    public UIButton accelerate;
    public UIButton refreshButton;
    public UIButton ruleButton;

    public List<UIButton> allButton = new List<UIButton>();      //所有的奖励找回button
    public List<UISprite> itemHeadImage = new List<UISprite>();  //所有的头像
    public List<UILabel> itemName = new List<UILabel>();         //所有的名字Lable
    public List<UILabel> itemLevel = new List<UILabel>();        //所有的等级Lable
    public List<UILabel> itemTactical = new List<UILabel>();     //所有的战斗力Lable
    public List<UILabel> canGetGold = new List<UILabel>();       //当前地图刷出来的找回金钱
    public List<GameObject> isDieSprite = new List<GameObject>();//角色阵亡


    void Awake()
    {
        gameObject.transform.parent = Globe.UICamera.transform;
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.transform.localScale = new Vector3(1, 1, 1);
        gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);    //需要固定住4个角度 
    }

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(refreshButton.gameObject).onClick += RefreshButtonClick;
        UIEventListener.Get(accelerate.gameObject).onClick += AccelerateClick;

        for (int i = 0; i < allButton.Count; i++)
        {
            UIEventListener.Get(allButton[i].gameObject).onClick += ResquestEmBattleData;
        }
        PublicStaticFunction._functionRefresh += FunctionRefresh;
    }
    private void FunctionRefresh()
    {
        // The static refresh event can fire apart from this panel's life, so the label is checked
        // first.
        if (rewardCanUseCount != null)
        {
            // Shows current/maximum, where the maximum is 20 plus the VIP bonus: 5 left with a
            // bonus of 3 reads "5/23".
            rewardCanUseCount.text = MainPlayer.mainPlayer.rewardCurrentCount + "/" + (20 + _BaseData.BaseData.dict_vipPrivilegeConfig[MainPlayer.mainPlayer.vip_level].add_rewardCount);
        }
    }

    public void RefreshButtonClick(GameObject sender)
    {
        // In this class it is turned back on only by TimeCountOver or by RewardPanelIsOpen when
        // the cooldown is zero, which blocks repeated refresh requests.
        refreshButton.isEnabled = false;
        Globe.gameCore.SendMessage("RewardRefreshController");
        Globe.LoadingPanel.SetActive(true);
    }

    private void AccelerateClick(GameObject sender)
    {
        // Set on the shared player before the synchronous SendMessage, so the value is in place
        // when the controller runs.
        MainPlayer.mainPlayer.httpConnectType = HttpConnectType.refreshRewardColdTime;
        Globe.gameCore.SendMessage("RefreshRewardColdTimeController");

    }

    private void AccelerateComplete()
    {
        Globe.LoadingPanel.SetActive(false);
        timeCount.GetComponent<TimeCount>().TimeCountStart(MainPlayer.mainPlayer.rewardColdTime, "刷新冷却: ", new TimeCount.TimeCountFinishDelegate(TimeCountOver));
    }

    private void RewardPanelIsOpen()
    {
        // Every per-entry list and the rewardCanBattle string need at least as many items as
        // rewardMatchId.
        for (int i = 0; i < MainPlayer.mainPlayer.rewardMatchId.Count; i++)
        {
            // Encodes the slot and the match id in the button name for ResquestEmBattleData: slot
            // 0 with id 1203 becomes "11203". This works only while the slot number is one digit.
            allButton[i].name = (i + 1) + MainPlayer.mainPlayer.rewardMatchId[i].ToString();
            itemHeadImage[i].spriteName = MainPlayer.mainPlayer.rewardMatchIcon[i];
            // The displayed level is the config's monster_lv added to the player's level.
            itemLevel[i].text = (BaseData.dict_SceneInfo_RewardConfig[MainPlayer.mainPlayer.rewardMatchId[i]].monster_lv + MainPlayer.mainPlayer.charLevle).ToString();
            itemTactical[i].text = BaseData.dict_SceneInfo_RewardConfig[MainPlayer.mainPlayer.rewardMatchId[i]].scene_introduce.ToString();
            // Gold is golden × (2 + level/5), rounded up: golden 7 at level 3 gives 7 × 2.6 =
            // 18.2, shown as 19.
            canGetGold[i].text = Mathf.CeilToInt(BaseData.dict_SceneInfo_RewardConfig[MainPlayer.mainPlayer.rewardMatchId[i]].golden * (2f + MainPlayer.mainPlayer.charLevle / 5f)).ToString();
            // Qualities 2 to 5 each put their own NGUI color tag around the name; any other value
            // is white.
            switch (BaseData.dict_SceneInfo_RewardConfig[MainPlayer.mainPlayer.rewardMatchId[i]].monster_quality)
            {
                case 2:
                    itemName[i].text = "[00f900]" + BaseData.dict_SceneInfo_RewardConfig[MainPlayer.mainPlayer.rewardMatchId[i]].scnen_name + "[-]";
                    break;
                case 3:
                    itemName[i].text = "[2b84e2]" + BaseData.dict_SceneInfo_RewardConfig[MainPlayer.mainPlayer.rewardMatchId[i]].scnen_name + "[-]";
                    break;
                case 4:
                    itemName[i].text = "[ed3aed]" + BaseData.dict_SceneInfo_RewardConfig[MainPlayer.mainPlayer.rewardMatchId[i]].scnen_name + "[-]";
                    break;
                case 5:
                    itemName[i].text = "[fb6c03]" + BaseData.dict_SceneInfo_RewardConfig[MainPlayer.mainPlayer.rewardMatchId[i]].scnen_name + "[-]";
                    break;
                default:   //也就是品质为1的
                    itemName[i].text = "[ffffff]" + BaseData.dict_SceneInfo_RewardConfig[MainPlayer.mainPlayer.rewardMatchId[i]].scnen_name + "[-]";
                    break;
            }

            // Character i of rewardCanBattle is "0" for a usable entry; any other character shows
            // the dead marker and disables the button.
            if (MainPlayer.mainPlayer.rewardCanBattle.Substring(i, 1) == "0")
            {
                isDieSprite[i].SetActive(false);
                allButton[i].isEnabled = true;
            }
            else
            {
                isDieSprite[i].SetActive(true);
                allButton[i].isEnabled = false;
            }
        }

        // A nonzero cooldown locks refresh and offers accelerate while the countdown runs; zero
        // does the opposite and shows a placeholder.
        if (MainPlayer.mainPlayer.rewardColdTime != 0)
        {
            refreshButton.isEnabled = false;
            accelerate.isEnabled = true;

            timeCount.GetComponent<TimeCount>().TimeCountStart(MainPlayer.mainPlayer.rewardColdTime, "刷新冷却: ", new TimeCount.TimeCountFinishDelegate(TimeCountOver));
        }
        else
        {
            accelerate.isEnabled = false;
            refreshButton.isEnabled = true;
            timeCount.text = "刷新冷却:  - -";
        }

        rewardCanUseCount.text = MainPlayer.mainPlayer.rewardCurrentCount + "/" + (20 + _BaseData.BaseData.dict_vipPrivilegeConfig[MainPlayer.mainPlayer.vip_level].add_rewardCount);
        MainPlayer.viewEndTime = System.DateTime.Now;
    }

    private void RewardReduce()
    {
        // Takes one challenge off the shared count and redraws the label with the same maximum as
        // FunctionRefresh.
        MainPlayer.mainPlayer.rewardCurrentCount--;
        rewardCanUseCount.text = MainPlayer.mainPlayer.rewardCurrentCount + "/" + (20 + _BaseData.BaseData.dict_vipPrivilegeConfig[MainPlayer.mainPlayer.vip_level].add_rewardCount);

    }

    private void TimeCountOver(object obj = null)
    {
        accelerate.isEnabled = false;
        refreshButton.isEnabled = true;
    }

    private void ResquestEmBattleData(GameObject sender)
    {
        // Reverses the name encoding from RewardPanelIsOpen: "11203" gives match id 1203 and slot
        // 1.
        MainPlayer.mainPlayer.rewardBattleHeId = int.Parse(sender.name.Substring(1, sender.name.Length - 1));     //记录战斗地图
        MainPlayer.mainPlayer.rewardBattlePos = int.Parse(sender.name.Substring(0, 1));     //记录战斗布阵

        if (MainPlayer.mainPlayer.rewardCurrentCount > 0)
        {
            MainPlayer.mainPlayer.currentBattleType = battleType.Reward;
            // If there is no panel yet, or no pets are saved in the formation, gameCore builds the
            // formation panel. Otherwise the existing panel is shown again and told it opened.
            if (Globe.EmBattlePanel == null)           //如果为空，需要new一个EmBattlePanel
            {
                Globe.LoadingPanel.SetActive(true);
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
                    Globe.EmBattlePanel.SetActive(true);     //根据是否记录了布阵，如果没有记录，则new一个角色阵型
                    Globe.EmBattlePanel.SendMessage("EmBattleOpenSucceed");
                }
            }
        }
        else
        {
            Globe.gameCore.SendMessage("ErrorOpereteController", "挑战次数不足");
        }
    }

    void OnDisable()
    {
        // DontRequireReceiver lets this run without an error when MainPanel has no
        // RightFunctionOpen handler.
        Globe.MainPanel.SendMessage("RightFunctionOpen",SendMessageOptions.DontRequireReceiver);
    }
}
