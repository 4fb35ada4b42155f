/*
 * Drives the trial map. SectionTestOpen, hooked to the shared refresh event, marks the current
 * node from MainPlayer.mainPlayer.sectionTestMark, moves a particle effect onto it, names the node
 * buttons after map points and sets each treasure box from its flag string. Clicking the node
 * shows the opponent, and the battle button hands off to the formation panel. Clicking a box
 * stores its index and asks gameCore to open it; the reply lands in SectionTestBoxOpenSucceed.
 * LateUpdate keeps the effect's render queue tied to this panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using _BaseData;

public class SectionTestView : MonoBehaviour
{
    public List<UISprite> sectionTestBoxClose = new List<UISprite>();     //地图上的所有宝箱的关闭状态
    public List<UISprite> sectionTestBoxOpen = new List<UISprite>();      //地图上的所有宝箱的打开图片的状态
    public List<UIButton> sectionTestNodeButton = new List<UIButton>();   //地图上的所有单位的按钮
    public List<GameObject> sectionTestMark = new List<GameObject>();     //地图上红色通关节点的标记
    public GameObject monsterPanel;                                       //怪物详细信息界面
    public List<GameObject> monsterItem = new List<GameObject>();         //怪物属性
    public UIButton goBattleButton;                                       //准备战斗
    public GameObject boxResultPanel;                                     //宝箱获得的道具界面
    public List<UISprite> boxItemQuality = new List<UISprite>();          //宝箱获得的道具
    public List<UISprite> boxItemIcon = new List<UISprite>();             //获得的道具icon
    public List<UILabel> boxItemCount = new List<UILabel>();              //获得道具的个数
    public List<GameObject> boxItemType = new List<GameObject>();         //显示魂在icon上
    public UILabel ruleLabel;                                             //规则文字
    public UIButton ruleButton;
    public UILabel describeLabel;                                         //关卡描述

    private GameObject magicObj;
    private GameObject t01;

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
        for (int i = 0; i < sectionTestNodeButton.Count; i++)
        {
            // Boxes are wired in the same loop, so sectionTestBoxClose needs at least as many
            // entries as sectionTestNodeButton.
            UIEventListener.Get(sectionTestNodeButton[i].gameObject).onClick += SectionTestNodeButtonClick;
            UIEventListener.Get(sectionTestBoxClose[i].gameObject).onClick += SectionTestBoxCloseClick;
        }
        UIEventListener.Get(goBattleButton.gameObject).onClick += GoBattleButtonCilck;
        UIEventListener.Get(ruleButton.gameObject).onClick += OpenRulePanel;

        PublicStaticFunction._functionRefresh += SectionTestOpen;
    }

    private void OpenRulePanel(GameObject sender)
    {
        ruleLabel.transform.parent.gameObject.SetActive(true);
        // The rule text is built once; later openings reuse it.
        if (ruleLabel.text != string.Empty)
            return;
        // Reads config keys 0 to Count-1 and joins them with newlines, so the keys must run
        // consecutively from 0.
        for (int i = 0; i < BaseData.dict_SectiontestRuleConfig.Count; i++)
        {
            if (i == 0)
            {
                ruleLabel.text = BaseData.dict_SectiontestRuleConfig[i];
            }
            else
            {
                ruleLabel.text = ruleLabel.text + "\n" + BaseData.dict_SectiontestRuleConfig[i];
            }
        }
    }

    void LateUpdate()
    {
        // Starts another coroutine every frame, so the render queue keeps being reapplied while
        // t01 exists.
        StartCoroutine("ChangeMagicQueue");
    }

    IEnumerator ChangeMagicQueue()
    {
        if (t01 != null)
        {
            yield return new WaitForSeconds(0.1f);
            // After 0.1 s, puts the effect's material 3 slots after the panel's starting render
            // queue, so its draw order follows the panel's first widgets.
            t01.renderer.materials[0].renderQueue = gameObject.GetComponent<UIPanel>().startingRenderQueue + 3;
        }

    }
    private void SectionTestOpen()      //打开考验界面
    {
        // A mark not found in the config means no node is current. The else branch then hides the
        // effect, disables every node and leaves unopened boxes clickable.
        if (BaseData.dict_Sceneinfo_SectionTestConfig.ContainsKey(MainPlayer.mainPlayer.sectionTestMark))
        {
            for (int i = 0; i < sectionTestNodeButton.Count; i++)
            {
                // The sixth character of the mark is the current node's 1-based number: for a mark
                // of 100013, "3" selects i = 2.
                if (MainPlayer.mainPlayer.sectionTestMark.ToString().Substring(5, 1) == (i + 1).ToString())
                {
                    sectionTestMark[i].SetActive(true);
                    // The effect is created once and is only moved and reactivated on later calls.
                    // t01 is its first child, the object whose material queue is adjusted.
                    if (magicObj == null)
                    {
                        magicObj = (GameObject)GameObject.Instantiate(Globe.allSceneMagicObject["T220006"]);
                        magicObj.transform.parent = gameObject.transform;
                        magicObj.transform.localScale = new Vector3(200, 200, 200);
                        magicObj.transform.localEulerAngles = new Vector3(-90, 0, 0);
                        magicObj.transform.position = sectionTestNodeButton[i].transform.position;
                        t01 =  magicObj.transform.GetChild(0).gameObject;
                        StartCoroutine("ChangeMagicQueue");
                    }
                    else
                    {
                        magicObj.SetActive(true);
                        magicObj.transform.position = sectionTestNodeButton[i].transform.position;
                    }
                    sectionTestNodeButton[i].isEnabled = true;

                }
                else               //不显示标志就是说明打过了或者没打过，如果没打过倒是还有点区别
                {
                    sectionTestMark[i].SetActive(false);
                    sectionTestNodeButton[i].isEnabled = false;
                }
                // Names each node after its map point; SectionTestNodeButtonClick later reads the
                // sixth character of this name.
                sectionTestNodeButton[i].gameObject.name = BaseData.dict_SectionTest_MapInfoConfig[MainPlayer.mainPlayer.sectionTestMapId].points[i].ToString();

                if (MainPlayer.mainPlayer.sectionTestBoxMark.Substring(i, 1) == "0")     //「0」表示宝箱未打开
                {
                    sectionTestBoxClose[i].gameObject.SetActive(true);
                    sectionTestBoxOpen[i].gameObject.SetActive(false);
                    // An unopened box before the current node is white and clickable; from the
                    // current node on, it is black with its collider off. With current node 3,
                    // boxes i = 0 and 1 are clickable and i = 2 is not.
                    if (int.Parse(MainPlayer.mainPlayer.sectionTestMark.ToString().Substring(5, 1)) <= i + 1)
                    {
                        sectionTestBoxClose[i].color = Color.black;
                        sectionTestBoxClose[i].GetComponent<BoxCollider>().enabled = false;
                    }
                    else
                    {
                        sectionTestBoxClose[i].color = new Color(1, 1, 1, 1);
                        sectionTestBoxClose[i].GetComponent<BoxCollider>().enabled = true;
                    }
                }
                else
                {
                    sectionTestBoxClose[i].gameObject.SetActive(false);
                    sectionTestBoxOpen[i].gameObject.SetActive(true);
                }
            }
        }
        else
        {
            if (magicObj != null)
            {
                magicObj.SetActive(false);
            }

            for (int i = 0; i < sectionTestNodeButton.Count; i++)
            {
                sectionTestMark[i].SetActive(false);
                sectionTestNodeButton[i].isEnabled = false;

                if (MainPlayer.mainPlayer.sectionTestBoxMark.Substring(i, 1) == "0")     //「0」表示宝箱未打开
                {
                    sectionTestBoxClose[i].gameObject.SetActive(true);
                    sectionTestBoxOpen[i].gameObject.SetActive(false);
                    sectionTestBoxClose[i].color = new Color(1, 1, 1, 1);
                    sectionTestBoxClose[i].GetComponent<BoxCollider>().enabled = true;
                }
                else
                {
                    sectionTestBoxClose[i].gameObject.SetActive(false);
                    sectionTestBoxOpen[i].gameObject.SetActive(true);
                }
            }
        }
        MainPlayer.viewEndTime = System.DateTime.Now;
    }

    private void SectionTestNodeButtonClick(GameObject sender)  //一旦有点击，就去加载 
    {
        // The sixth character of the point name picks the opponent: a name of 200052 indexes
        // sectionTestCharDate with 5.
        _BaseData.CharBaseData tempData = MainPlayer.mainPlayer.sectionTestCharDate[int.Parse(sender.name.Substring(5, 1))];
        // Opponents are drawn with VIP level 1, and the description comes from the current mark,
        // not from the clicked node.
        monsterPanel.GetComponent<InitHeadImageView>().InitHeadImage(tempData.charJob, tempData.charSex, tempData.charLevel, tempData.charName, 1);
        describeLabel.text = BaseData.dict_Sceneinfo_SectionTestConfig[MainPlayer.mainPlayer.sectionTestMark].scene_introduce;
        monsterPanel.SetActive(true);
    }

    private void GoBattleButtonCilck(GameObject sender)
    {
        monsterPanel.SetActive(false);
        // Hides the first five monster rows, so monsterItem needs at least five entries.
        for (int i = 0; i < 5; i++)
        {
            monsterItem[i].SetActive(false);
        }

        MainPlayer.mainPlayer.currentBattleType = battleType.SectionTest; //记录战斗类型
        Globe.SetLoadingPanelAtive();
        Globe.gameCore.SendMessage("EmBattlePanelOpenController");
    }

    private void SectionTestBoxCloseClick(GameObject sender)
    {
        // The box's object name must be its index in the box lists, because
        // SectionTestBoxOpenSucceed uses this number to flip the box sprites.
        MainPlayer.mainPlayer.sectionTestBoxPos = int.Parse(sender.name);
        Globe.LoadingPanel.SetActive(true);
        Globe.gameCore.SendMessage("SenctionTestBoxOpenController");
    }

    private void SectionTestBoxOpenSucceed()                //获得道具界面
    {
        Globe.LoadingPanel.SetActive(false);
        // Hides every result slot first, so slots from an earlier box don't stay visible.
        for (int i = 0; i < boxItemQuality.Count; i++)
        {
            boxItemQuality[i].gameObject.SetActive(false);
            boxItemType[i].gameObject.SetActive(false);
        }
        int k = 0;
        // Fills one slot per (item id, count) entry in enumeration order; the number of results
        // must not exceed the length of boxItemQuality.
        foreach (KeyValuePair<int, int> a in MainPlayer.mainPlayer.sectionTestBoxResult)
        {
            boxItemQuality[k].gameObject.SetActive(true);

            boxItemQuality[k].spriteName = BaseData.dict_ItemData[a.Key].itemQuality.ToString();

            boxItemIcon[k].spriteName = BaseData.dict_ItemData[a.Key].itemIcon;
            // A count of 1 shows no number.
            if (a.Value == 1)
            {
                boxItemCount[k].text = string.Empty;
            }
            else
            {
                boxItemCount[k].text = a.Value.ToString();
            }
            // Item types whose first digit is 2 get the overlay from boxItemType.
            if (BaseData.dict_ItemData[a.Key].itemType.ToString().Substring(0, 1) == "2")
            {
                boxItemType[k].SetActive(true);
            }
            else
            {
                boxItemType[k].SetActive(false);
            }
            k++;
        }
        sectionTestBoxClose[MainPlayer.mainPlayer.sectionTestBoxPos].gameObject.SetActive(false);
        sectionTestBoxOpen[MainPlayer.mainPlayer.sectionTestBoxPos].gameObject.SetActive(true);
        boxResultPanel.SetActive(true);




    }

    void OnDisable()
    {
        // DontRequireReceiver avoids an error when MainPanel has no RightFunctionOpen handler.
        Globe.MainPanel.SendMessage("RightFunctionOpen", SendMessageOptions.DontRequireReceiver);
    }
}
