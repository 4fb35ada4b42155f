/*
 * Drives a guild expedition window with two modes: a sign-up view that lists the members who
 * joined and lets the local player join or withdraw, and a report view that rebuilds the roster
 * from a stored battle report and replays it. InitOpenSucceed and ShowResultOpenSucceed each fill
 * the shared head dictionaries, monster card and reward slots for their mode. The playback button
 * stores the activity id in its name, and ShowBattle parses it back when the replay ends to
 * restore the report view. The replay needs the skill effects in Globe.allMagicObject, so the
 * first playback loads an asset bundle before it starts the one-second ShowBattle timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using _BaseData;

public class ExpeditionView : MonoBehaviour {

    public UIButton closeButton;

    /// <summary>
    /// Reads one fixed text in the sign-up view and another in the report view; each Init method
    /// sets it.
    /// </summary>
    public UILabel canGetOrMustGetLabel;
    /// <summary>
    /// Template cloned for every member head; it needs an InitHeadImageView component, and in
    /// report mode a child named "HpSlider" as well.
    /// </summary>
    public GameObject instanceObj;

    public UILabel monsterNameLabel;
    public UILabel activityDescribeLabel;

    public InitPetCardView monsterPetCard;

    public UILabel getGoldLabel;
    public UILabel getCouponLabel;

    /// <summary>
    /// Reward slots are reused: both views hide every slot, then fill them from the first, one per
    /// drop item.
    /// </summary>
    public List<InitEquipItemView> getItemList = new List<InitEquipItemView>();
    
	public UILabel noJoinLabel;

    public Transform charItemPanel;
    /// <summary>
    /// Heads shown in the panel. The report view keys them by roster index 0..n-1, and the sign-up
    /// view keys them by character id.
    /// </summary>
    private Dictionary<int, GameObject> charItemDict = new Dictionary<int, GameObject>();
    /// <summary>
    /// Report view only: the HP bar and the remaining HP of each roster index, removed together
    /// when that member is knocked out.
    /// </summary>
    private Dictionary<int, UISlider> charItemHpSliderDict = new Dictionary<int, UISlider>();
    private Dictionary<int, int> charItemHpDict = new Dictionary<int, int>();
    /// <summary>
    /// HP each member starts with in the replay, used as the denominator of the HP bar ratio.
    /// </summary>
    private int maxHp;

    /// <summary>
    /// Boss HP for the replay. Both fields start at the monster's tactical value and only bossHp
    /// drops.
    /// </summary>
    private int bossMaxHp;
    private int bossHp;


    public UIButton joinButton;
    public UIButton battlePlayBackButton;
    public UIButton getRewardButton;

    public GameObject haveDie;

	#region    战报相关变量 ...
	
	/// <summary>
	/// Index into the report's parallel lists firstAttack and loseBlood for the step ShowBattle
	/// will play next.
	/// </summary>
	int battleCount;
	
	/// <summary>
	/// Roster key of the front member that absorbs boss damage. Keys are removed only at this index
	/// before it advances, so the HP dictionary always holds the keys from here to n-1.
	/// </summary>
	int bossAttackIndex;
	
	/// <summary>
	/// Report being shown; set by ShowResultOpenSucceed and read by every ShowBattle tick.
	/// </summary>
	UnionActivityReport currentReportData;

	#endregion

    //显示战报时的boss技能特效
    private GameObject bossMagic;
    /// <summary>
    /// Children of bossMagic found by path; ChangeMagicQueue raises their render queues. t001 being
    /// non-null is the sign that bossMagic has been built.
    /// </summary>
    private GameObject t001;
    private GameObject t002;
    private GameObject t03;
    private GameObject t04;
    private GameObject t05; 


    /// <summary>
    /// Attaches the window under the UI camera and resets its local transform, so it opens at the
    /// camera origin at unit scale.
    /// </summary>
    void Awake() { 
		gameObject.transform.parent = Globe.UICamera.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = new Vector3(1, 1, 1);
		gameObject.transform.localEulerAngles = new Vector3(0, 0, 0); 
	}

    /// <summary>
    /// Wires the three buttons once. The join button dispatches on its current name, which both
    /// views and the success callbacks rewrite.
    /// </summary>
    void Start()
    { 

        UIEventListener.Get(joinButton.gameObject).onClick += JoinOrChanelActivity;
        UIEventListener.Get(getRewardButton.gameObject).onClick += GetRewardButtonClick;
        UIEventListener.Get(battlePlayBackButton.gameObject).onClick += BattlePlayBackButtonButtonClick;
	}

    /// <summary>
    /// Hands off to the main view's EmailOpen with no argument.
    /// </summary>
    void GetRewardButtonClick(GameObject sender)
    {
        Globe.MainPanel.GetComponent<MainView>().EmailOpen(null);
    }


    /// <summary>
    /// Starts the replay of the report whose view is open. The playback button is active only in
    /// that view, so currentReportData and the HP dictionaries are already filled.
    /// </summary>
    void BattlePlayBackButtonButtonClick(GameObject sender)
    {
        // An empty effect table means the bundle has not been loaded yet. The load callback then
        // runs the same start sequence, so one click is enough.
        if (Globe.allMagicObject.Count == 0)//技能特效全部加入内存 
            Globe.gameCore.GetComponent<MyResourceManager>().AddDownRequest(Globe.filePath + Globe.StringEncryption("AllSkillMagic") + ".unity3d", LoadSkillMagicComplete, null);
        else
        { 

            // Buttons stay disabled until ShowResultOpenSucceed runs at the end of the replay and
            // enables them again.
            closeButton.isEnabled = false;
            getRewardButton.isEnabled = false;
            battlePlayBackButton.isEnabled = false;

            haveDie.SetActive(false);
			
			battleCount = 0;
			bossAttackIndex = 0;
			
			// ShowBattle runs first after one second and then once a second, one report step per
			// tick, until it cancels itself.
			InvokeRepeating("ShowBattle", 1, 1);
        }
    }

    /// <summary>
    /// Fills Globe.allMagicObject with prefabs from the bundle and then starts the replay.
    /// Dictionary.Add throws on a key that is already present, which lands in the catch below;
    /// entries added before the throw stay in the table.
    /// </summary>
    void LoadSkillMagicComplete(WWW www, object _obj)
    {
        try
        { //技能底层 

            #region
            Globe.allMagicObject.Add("T140001", www.assetBundle.Load("T140001") as GameObject);

            //妹子技能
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

            //跑男技能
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

            //威皇技能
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
            #endregion

           
        }
        catch (System.Exception e)
        {
            // A failed load is only logged, and the replay still starts. ShowBattle later looks up
            // "T230091" directly, so that key must exist by then.
            Debug.Log(e.Message);
        }
        // Unload(false) drops the bundle but keeps the prefabs already loaded from it, so the
        // references in the table stay usable.
        www.assetBundle.Unload(false);
        // Same start sequence as the else branch of BattlePlayBackButtonButtonClick.
        closeButton.isEnabled = false;
        getRewardButton.isEnabled = false;
        battlePlayBackButton.isEnabled = false;

        haveDie.SetActive(false);
         
		battleCount = 0;
		bossAttackIndex = 0;

        InvokeRepeating("ShowBattle", 1, 1);
    }

	/// <summary>
	/// Plays one report step per tick. Entry "1" is a boss hit spread over members in key order;
	/// any other value is a hit on the boss. After the last step, or when every member is gone, it
	/// stops the timer and rebuilds the report view through the activity id kept in the playback
	/// button's name.
	/// </summary>
	void ShowBattle()
	{
        if (currentReportData.firstAttack[battleCount] == "1")//1为boss攻击方  2为玩家攻击方
		{
			// loseBlood is kept as strings parallel to firstAttack; int.Parse throws on any entry
			// that is not a number.
			int hitHp = int.Parse(currentReportData.loseBlood[battleCount]);
            // The effect removes itself: setTime gets a life of 1, matching the one-second tick.
            GameObject bossFlyInto = (GameObject)Instantiate(Globe.allMagicObject["T230091"], charItemPanel.position, charItemPanel.rotation);//boss 发起 
            bossFlyInto.transform.localEulerAngles = new Vector3(0, 0, 0);
            bossFlyInto.AddComponent<setTime>();
            bossFlyInto.GetComponent<setTime>().life = 1;

			//先让Boss抖动下
			iTween.RotateFrom(monsterPetCard.gameObject, iTween.Hash("z", 20, "easeType", "easeInOutBack", "time", 0.1f, "loopType", "none", "delay", 0.1));
            // Damage spills from the front member to the next. Example with maxHp 100 and a hit of
            // 250: members 0 and 1 are removed (150 left, then 50), and member 2 keeps 50, so its
            // bar shows 0.5.
            while (hitHp > 0)
            {
                // Checked before any lookup, because an empty dictionary means bossAttackIndex has
                // passed the last key. The replay then ends early, with the same ending as the
                // last step.
                if (charItemHpDict.Count == 0)//全军覆没 会中断
                {
					CancelInvoke("ShowBattle");
					if (currentReportData.isWin == 1)
					{
						haveDie.SetActive(true);
					}
					else
					{ 
						haveDie.SetActive(false);
                    }

					// Rebuilding the view re-enables the buttons and resets the heads and HP to
					// the report's starting state.
					ShowResultOpenSucceed(int.Parse(battlePlayBackButton.name));
					return;
				}

                // A hit that equals the member's HP also removes that member.
                if (hitHp >= charItemHpDict[bossAttackIndex])//攻击的血大于currIndex位持有血 则消灭该位置
				{ 
		 			charItemHpSliderDict[bossAttackIndex].value = 0;
		 			hitHp -= charItemHpDict[bossAttackIndex];
		 			charItemHpDict.Remove(bossAttackIndex);
                    charItemHpSliderDict.Remove(bossAttackIndex);
                    StartCoroutine(PlayFlyOutOfBattle(charItemDict[bossAttackIndex]));
                    charItemDict.Remove(bossAttackIndex); 

					// Runs after removing key 0, 7, 14 and so on. The remaining heads are packed
					// into slots from 1 in enumeration order.
					if (bossAttackIndex % 7 == 0)//如果裁剪区存在刷新上锁处理
					{
						int showIndex = 0;
						foreach (KeyValuePair<int,GameObject> obj in charItemDict)
						{
                            obj.Value.transform.localPosition = ReturnPosition(showIndex+1);
							showIndex++;
						}
					}

					// The removed key was the lowest one still present, so the increment moves on
					// to the next member.
					bossAttackIndex++;
				}
				else
				{
					// A partial hit ends the loop; the member stays at this index for the next
					// boss step.
					charItemHpDict[bossAttackIndex] = charItemHpDict[bossAttackIndex] - hitHp;
					hitHp = 0;
					charItemHpSliderDict[bossAttackIndex].value = (float)charItemHpDict[bossAttackIndex] / (float)maxHp;
				}
			} 
		}
		else
		{
            // Player attack: the effect spawns on the boss card, the card slides back from 0.2
            // units to the right, and bossHp drops by the step's value.
            GameObject finishAttack = (GameObject)Instantiate(Globe.allMagicObject["T230091"], monsterPetCard.transform.position, monsterPetCard.transform.rotation);
            finishAttack.transform.localEulerAngles = new Vector3(0, 0, 0);
            finishAttack.AddComponent<setTime>()   ;
            finishAttack.GetComponent<setTime>().life = 1;

            iTween.MoveFrom(monsterPetCard.gameObject, new Vector3(monsterPetCard.gameObject.transform.position.x + 0.2f, monsterPetCard.gameObject.transform.position.y, monsterPetCard.gameObject.transform.position.z), 0.5f);

			// The value is not clamped, so bossHp can go below zero.
			bossHp = bossHp - int.Parse(currentReportData.loseBlood[battleCount]);
			monsterPetCard.HpChange(bossHp, bossMaxHp);
		}
		
		// firstAttack.Count sets the number of steps. For example, 5 entries play indexes 0 to 4,
		// and the tick that plays index 4 ends the replay.
		if (battleCount < currentReportData.firstAttack.Count - 1)
		{
			battleCount++;
		}
		else
		{
			CancelInvoke("ShowBattle");
			
			if (currentReportData.isWin == 1)
			{
				haveDie.SetActive(true);
			}
			else
			{
				haveDie.SetActive(false);
			}
			
			ShowResultOpenSucceed(int.Parse(battlePlayBackButton.name));
		}
	} 

    /// <summary>
    /// Rebuilds the window for a finished activity from
    /// BaseData.dict_UnionActivityReport[_activityId]. It resets the heads and HP state for
    /// ShowBattle, shows the reward of the actual result, and leaves only the playback and reward
    /// buttons active. It also runs at the end of each replay.
    /// </summary>
    private void ShowResultOpenSucceed(int _activityId)//打开时播放该活动id的战报
    {
        #region ...  初始化 boss技能特效 攻防值

        bool isInitMagicObj = false;
        // The boss effect is built at most once per window, and only when the scene effect table
        // holds "T220054". Later calls reuse it.
        if (Globe.allSceneMagicObject.ContainsKey("T220054"))
        {
            if (bossMagic == null)
                isInitMagicObj = true;
        }
        if(isInitMagicObj)
        {

            bossMagic = (GameObject)Instantiate(Globe.allSceneMagicObject["T220054"], monsterPetCard.transform.position, monsterPetCard.transform.rotation);

            bossMagic.transform.localEulerAngles = new Vector3(0, 0, 0);
            bossMagic.transform.parent = monsterPetCard.transform;
            bossMagic.transform.localPosition = new Vector3(-1.92f, 0.24f, 0f);
            bossMagic.transform.localScale = new Vector3(390, 360, 360);

            t001 = bossMagic.transform.Find("t01/t001").gameObject;//祥云
            t002 = bossMagic.transform.Find("t01/t002").gameObject;//祥云
            t03 = bossMagic.transform.Find("t03").gameObject;
            t04 = bossMagic.transform.Find("t04").gameObject;
            t05 = bossMagic.transform.Find("t05").gameObject;//地面阴影

        }

        // Puts the clipped head panel back at its start position and offset, so slot positions
        // from ReturnPosition line up with the visible area.
        charItemPanel.transform.localPosition = new Vector3(-232f, 71f, 0f);
        charItemPanel.GetComponent<UIPanel>().clipOffset = new Vector2(0f, 0f);

        canGetOrMustGetLabel.text = "获得奖励 :"; 

        #endregion

        #region ... 初始化12个玩家头像及其血条,移除之前默认的角色头像战报

        // Destroys every head left from either view before rebuilding. The three dictionaries are
        // cleared together so their keys stay aligned.
        foreach (var obj in charItemDict)
        {
            Destroy(obj.Value.gameObject);
        }
		
        charItemDict.Clear();
        charItemHpSliderDict.Clear();
        charItemHpDict.Clear();
          
        #endregion 

        #region ... 初始化对应12人自己的播放战报值
        PetCard petCard = new PetCard();
        UnionActivityMonsterConf activityMonsterConf = new UnionActivityMonsterConf(); 
        for (int index = 0; index < BaseData.dict_UnionActivityReport[_activityId].unionCharList.Count; index++)
        {
            GameObject joinCharObj = (GameObject)Instantiate(instanceObj);
            joinCharObj.transform.parent = charItemPanel;
            joinCharObj.transform.localScale = new Vector3(1, 1, 1);
            joinCharObj.transform.localPosition = ReturnPosition(index + 1);
            joinCharObj.transform.localEulerAngles = new Vector3(0, 0, 0);

            joinCharObj.GetComponent<InitHeadImageView>().InitHeadImage(BaseData.dict_UnionActivityReport[_activityId].unionCharList[index].charJob, BaseData.dict_UnionActivityReport[_activityId].unionCharList[index].charSex, 0, BaseData.dict_UnionActivityReport[_activityId].unionCharList[index].charName, 0);
            joinCharObj.name = index.ToString();

            // Each member gets an equal share of the guild total, truncated: 1000 over 12 members
            // gives 83.33, stored as 83. maxHp uses the same formula, so a full bar is exactly 1.
            charItemHpDict.Add(index, (int)((float)BaseData.dict_UnionActivityReport[_activityId].unionTactical / (float)BaseData.dict_UnionActivityReport[_activityId].unionCharList.Count));
            charItemHpSliderDict.Add(index, joinCharObj.transform.Find("HpSlider").GetComponent<UISlider>());
            charItemDict.Add(index, joinCharObj);

            // Sets the same state on every pass. With an empty roster the loop does not run and
            // haveDie keeps its previous state.
            if (BaseData.dict_UnionActivityReport[_activityId].isWin == 1)
            {
                haveDie.SetActive(true);
            }
            else
            { 
				haveDie.SetActive(false);
            }
        } 
        // Monster config and expedition config are both looked up by the report's monsterId; a
        // missing id throws KeyNotFoundException.
        petCard = BaseData.dict_MonsterInfoConfig[BaseData.dict_UnionActivityReport[_activityId].monsterId];
        activityMonsterConf = BaseData.dict_UnionExpeditionMonsterConfig[BaseData.dict_UnionActivityReport[_activityId].monsterId];

        #endregion

        #region ...处理点击按钮相关
        joinButton.gameObject.SetActive(false);

        noJoinLabel.gameObject.SetActive(false);
        battlePlayBackButton.gameObject.SetActive(true);
        
        battlePlayBackButton.isEnabled = true;
        closeButton.isEnabled = true;
        getRewardButton.isEnabled = true;

        // ShowBattle parses this name back into the activity id.
        battlePlayBackButton.name = _activityId.ToString();//用于战报按钮传值
        getRewardButton.gameObject.SetActive(true);

        currentReportData = BaseData.dict_UnionActivityReport[_activityId];

        // Recomputed here because charItemHpDict holds remaining HP, not the starting share.
        maxHp = (int)((float)currentReportData.unionTactical / (float)currentReportData.unionCharList.Count);

        bossMaxHp = BaseData.dict_MonsterInfoConfig[currentReportData.monsterId].tactical;
        bossHp = BaseData.dict_MonsterInfoConfig[currentReportData.monsterId].tactical;
        #endregion

        #region ...处理怪物信息 奖励等相关

        UnionActivityStartTimeConf activityTimeConf = BaseData.dict_UnionActivityTimeConfig[_activityId];

        monsterNameLabel.text = petCard.name;
        activityDescribeLabel.text = petCard.describe;

		for (int i = 0;i<getItemList.Count;i++)
		{
            getItemList[i].gameObject.SetActive(false);
		}
		
		int itemIndex = 0;

		// A loss (isWin 0) shows defeat_drop, and any other value shows win_drop. Only the first
		// entry of dropList is shown, and getItemList needs at least as many slots as that drop
		// has items.
		if (BaseData.dict_UnionActivityReport[_activityId].isWin == 0)
		{
			getGoldLabel.text = BaseData.dict_UnionDropConfig[activityMonsterConf.defeat_drop].gold.ToString();
			getCouponLabel.text = BaseData.dict_UnionDropConfig[activityMonsterConf.defeat_drop].donate.ToString();

			foreach (KeyValuePair<int, int> item in BaseData.dict_DropConfig[BaseData.dict_UnionDropConfig[activityMonsterConf.defeat_drop].dropList[0]].drop_item)
			{
                getItemList[itemIndex].gameObject.SetActive(true);
                getItemList[itemIndex].InitItem(item.Key, item.Value);
				itemIndex++;
			}
		}
		else
		{
			getGoldLabel.text = BaseData.dict_UnionDropConfig[activityMonsterConf.win_drop].gold.ToString();
			getCouponLabel.text = BaseData.dict_UnionDropConfig[activityMonsterConf.win_drop].donate.ToString();
			
			foreach (KeyValuePair<int, int> item in BaseData.dict_DropConfig[BaseData.dict_UnionDropConfig[activityMonsterConf.win_drop].dropList[0]].drop_item)
			{
                getItemList[itemIndex].gameObject.SetActive(true);
                getItemList[itemIndex].InitItem(item.Key, item.Value);
				itemIndex++;
			}
        }

        monsterPetCard.InitPetCard(petCard.name, petCard.quality, petCard.property, petCard.petModel, petCard.grade, petCard.levle);
        // Passes equal current and maximum values, so the card starts each view at the same ratio
        // whatever bossHp was.
        monsterPetCard.HpChange(1, 1);

		#endregion
	}

    /// <summary>
    /// Starts a new ChangeMagicQueue every frame. Each one returns at once until the boss effect
    /// exists, then applies the render queues after a 0.1-second wait.
    /// </summary>
    void LateUpdate()
    {
        StartCoroutine("ChangeMagicQueue"); 
    }

    /// <summary>
    /// Raises the effect materials above the boss panel's starting render queue: clouds and shadow
    /// at +5, the t03 and t04 renderers at +2. Higher queues draw later, so the effect renders over
    /// the card widgets.
    /// </summary>
    IEnumerator ChangeMagicQueue()
    {
        if (t001 != null)
        {
            yield return new WaitForSeconds(0.1f);//修改特效渲染队列
            t001.GetComponent<ParticleSystem>().renderer.materials[0].renderQueue = monsterPetCard.GetComponent<UIPanel>().startingRenderQueue + 5;
            t002.GetComponent<ParticleSystem>().renderer.materials[0].renderQueue = monsterPetCard.GetComponent<UIPanel>().startingRenderQueue + 5;
            t03.renderer.materials[0].renderQueue = monsterPetCard.GetComponent<UIPanel>().startingRenderQueue + 2;
            t04.renderer.materials[0].renderQueue = monsterPetCard.GetComponent<UIPanel>().startingRenderQueue + 2;
            t05.GetComponent<ParticleSystem>().renderer.materials[0].renderQueue = monsterPetCard.GetComponent<UIPanel>().startingRenderQueue + 5;
        }
    }

	/// <summary>
	/// Builds the sign-up view from MainPlayer: the current monster, the members already joined,
	/// and the win reward as the possible reward. It also sets the join button's label and name
	/// from whether the local character is in the join list.
	/// </summary>
	private void InitOpenSucceed()//打开窗口
	{
        #region ...  初始化参数
        bool isInitMagicObj = false;
        if (Globe.allSceneMagicObject.ContainsKey("T220054"))
        {
            if (bossMagic == null)
                isInitMagicObj = true;
        }
        if(isInitMagicObj)
        {
            bossMagic = (GameObject)Instantiate(Globe.allSceneMagicObject["T220054"], monsterPetCard.transform.position, monsterPetCard.transform.rotation);
            bossMagic.transform.localEulerAngles = new Vector3(0, 0, 0); 
            bossMagic.transform.parent = monsterPetCard.transform;
            bossMagic.transform.localPosition = new Vector3(-1.92f, 0.24f, 0f);
            bossMagic.transform.localScale = new Vector3(390, 360, 360);

            t001 = bossMagic.transform.Find("t01/t001").gameObject;//祥云
            t002 = bossMagic.transform.Find("t01/t002").gameObject;//祥云
            t03 = bossMagic.transform.Find("t03").gameObject;
            t04 = bossMagic.transform.Find("t04").gameObject;
            t05 = bossMagic.transform.Find("t05").gameObject;//地面阴影
        }

		charItemPanel.transform.localPosition = new Vector3(-232f, 71f, 0f);
		charItemPanel.GetComponent<UIPanel>().clipOffset = new Vector2(0f, 0f);
		
		canGetOrMustGetLabel.text = "可能获得 :";
        #endregion

        #region ...  开启界面相关按钮及状态设置
        // Join is disabled from minute 50 of the hour that equals unionActivityCurrentId. With id
        // 20, it is disabled at 20:55 but enabled at 20:49 and at 21:55.
        if (System.DateTime.Now.Hour == MainPlayer.mainPlayer.unionActivityCurrentId)
        {
            if (System.DateTime.Now.Minute >= 50)
            {
                joinButton.isEnabled = false;
            }
            else
            { 
                joinButton.isEnabled = true;
            }
        }
        else
        {
            joinButton.isEnabled = true;
        }
        joinButton.gameObject.SetActive(true);
        battlePlayBackButton.gameObject.SetActive(false);
        getRewardButton.gameObject.SetActive(false);
        haveDie.SetActive(false);
        #endregion

        #region ...  重新变更角色图片
        // Only charItemDict is cleared here; this view does not use the HP dictionaries.
        foreach (var obj in charItemDict)
        {
            Destroy(obj.Value.gameObject);
        }
       
		charItemDict.Clear();   
        #endregion

        #region ... 判断显示出征未参加人员
        // The join button's name is the state that JoinOrChanelActivity reads: "noJoin" sends a
        // join request and "haveJoin" sends a cancel.
        if (MainPlayer.mainPlayer.joinActivityUnionCharId.Count == 0)
		{
			noJoinLabel.gameObject.SetActive(true);
			joinButton.transform.Find("Label").GetComponent<UILabel>().text = "参 战";
			joinButton.name = "noJoin";
		}
		else
		{
			noJoinLabel.gameObject.SetActive(false);
            if (MainPlayer.mainPlayer.joinActivityUnionCharId.IndexOf(MainPlayer.mainPlayer.charID) == -1)
            {
				joinButton.transform.Find("Label").GetComponent<UILabel>().text = "参 战";
				joinButton.name = "noJoin";
			}
			else
			{
				joinButton.transform.Find("Label").GetComponent<UILabel>().text = "取消参战";
				joinButton.name = "haveJoin";
			}
			
			for (int index = 0;index < MainPlayer.mainPlayer.joinActivityUnionCharId.Count;index++)
			{
				GameObject joinCharObj = (GameObject)Instantiate(instanceObj);
				joinCharObj.transform.parent = charItemPanel;
				joinCharObj.transform.localScale = new Vector3(1, 1, 1);
				joinCharObj.transform.localPosition = ReturnPosition(index + 1);
				joinCharObj.transform.localEulerAngles = new Vector3(0, 0, 0);
				
				joinCharObj.GetComponent<InitHeadImageView>().InitHeadImage(MainPlayer.mainPlayer.myUnionMemberList[MainPlayer.mainPlayer.joinActivityUnionCharId[index]].charJob,MainPlayer.mainPlayer.myUnionMemberList[MainPlayer.mainPlayer.joinActivityUnionCharId[index]].charSex, 0, MainPlayer.mainPlayer.myUnionMemberList[MainPlayer.mainPlayer.joinActivityUnionCharId[index]].charName, 0);
				joinCharObj.name = index.ToString();
				// Keyed by character id, which lets ChanelExpeditionSucceed find and remove the
				// local player's head later. A repeated id in the join list makes Add throw.
				charItemDict.Add(MainPlayer.mainPlayer.joinActivityUnionCharId[index], joinCharObj);
			}
        } 
        #endregion

        #region ...设置怪物信息及奖励信息
        // Monster and expedition config are looked up by the guild's current expedition monster,
        // and the reward always comes from win_drop.
        PetCard petCard = BaseData.dict_MonsterInfoConfig[MainPlayer.mainPlayer.myUnionData.unionExpeditionMonsterId];
		UnionActivityStartTimeConf activityTimeConf = BaseData.dict_UnionActivityTimeConfig[MainPlayer.mainPlayer.unionActivityCurrentId];
		UnionActivityMonsterConf activityMonsterConf = BaseData.dict_UnionExpeditionMonsterConfig[MainPlayer.mainPlayer.myUnionData.unionExpeditionMonsterId];
		
        monsterNameLabel.text = petCard.name;
        activityDescribeLabel.text = petCard.describe;
		
		getGoldLabel.text = BaseData.dict_UnionDropConfig[activityMonsterConf.win_drop].gold.ToString();
		getCouponLabel.text = BaseData.dict_UnionDropConfig[activityMonsterConf.win_drop].donate.ToString();

		for (int i = 0;i<getItemList.Count;i++)
		{
            getItemList[i].gameObject.SetActive(false);
		}
		
		int itemIndex = 0;
		
		foreach (KeyValuePair<int, int> item in BaseData.dict_DropConfig[BaseData.dict_UnionDropConfig[activityMonsterConf.win_drop].dropList[0]].drop_item)
		{
            getItemList[itemIndex].gameObject.SetActive(true);
            getItemList[itemIndex].InitItem(item.Key, item.Value);
			itemIndex++;
		}  
		
        monsterPetCard.InitPetCard(petCard.name, petCard.quality, petCard.property, petCard.petModel, petCard.grade, petCard.levle);
        monsterPetCard.HpChange(1,1); 
        #endregion
	}
    /// <summary>
    /// Shows the loading panel and asks gameCore, through SendMessage, to run the named controller.
    /// The matching success method below hides it again. A button name other than the two states
    /// does nothing.
    /// </summary>
    private void JoinOrChanelActivity(GameObject sender)//参战或者取消参战建立网络请求
    {
        if (sender.name == "noJoin")
        {
            Globe.SetLoadingPanelAtive();
            Globe.gameCore.SendMessage("JoinExpeditionController");
        }
        else if (sender.name == "haveJoin")
        {
            Globe.SetLoadingPanelAtive();
            Globe.gameCore.SendMessage("ChanelExpeditionController");
        }
    }

    /// <summary>
    /// Adds the local player's head once the join succeeds and flips the button to the cancel
    /// state.
    /// </summary>
    private void JoinExpeditionSucceed()
    {
        Globe.SetLoadingPanelInAtive();
        noJoinLabel.gameObject.SetActive(false);
        joinButton.transform.Find("Label").GetComponent<UILabel>().text = "取消参战";
        joinButton.name = "haveJoin";

        GameObject joinCharObj = (GameObject)Instantiate(instanceObj);
        joinCharObj.transform.parent = charItemPanel;
        joinCharObj.transform.localScale = new Vector3(1, 1, 1);
        joinCharObj.transform.localEulerAngles = new Vector3(0, 0, 0);

        joinCharObj.GetComponent<InitHeadImageView>().InitHeadImage(MainPlayer.mainPlayer.charJob, MainPlayer.mainPlayer.charSex, 0, MainPlayer.mainPlayer.charName, 0);
        // Added before placing, so Count is the new head's slot: three heads already shown puts it
        // at ReturnPosition(4). Add throws if this character id is already present.
        charItemDict.Add(MainPlayer.mainPlayer.charID, joinCharObj);
        joinCharObj.transform.localPosition = ReturnPosition(charItemDict.Count);
    }

    /// <summary>
    /// Removes the local player's head once the cancel succeeds, then packs the remaining heads
    /// into slots from 1 in dictionary enumeration order. The indexer throws if the id is absent.
    /// </summary>
    private void ChanelExpeditionSucceed()
    {
        Globe.SetLoadingPanelInAtive();
        joinButton.transform.Find("Label").GetComponent<UILabel>().text = "参 战";
        joinButton.name = "noJoin";
        Destroy(charItemDict[MainPlayer.mainPlayer.charID]);
        charItemDict.Remove(MainPlayer.mainPlayer.charID);

        int showIndex = 0;
        foreach (KeyValuePair<int, GameObject> obj in charItemDict)
        {
            obj.Value.transform.localPosition = ReturnPosition(showIndex + 1);
            showIndex++;
        }
    }
    /// <summary>
    /// 飞到随机方向出战效果
    /// </summary>
    IEnumerator PlayFlyOutOfBattle(GameObject _obj)
    { 
        // The angle lies between π/2 and 3π/2, so the cosine is never positive and the head always
        // drifts left. At π, the target is 1000 units straight left in local space.
        float direction = Random.Range(Mathf.PI / 2, Mathf.PI * 3 / 2);
        float x = _obj.transform.localPosition.x + Mathf.Cos(direction) * 1000;
        float y = _obj.transform.localPosition.y + Mathf.Sin(direction) * 1000; 
        iTween.MoveTo(_obj, iTween.Hash("position", new Vector3(x, y, 0), "time", 0.5f, "easeType", iTween.EaseType.linear, "islocal", true));
        yield return new WaitForSeconds(0.5f);
        Destroy(_obj);
    }

    /// <summary>
    /// Places objects on a world-space grid that grows down and then left. Key 0 always goes to the
    /// start point, and the others go to start minus width times column and height times row.
    /// </summary>
    public static void SortGameObjectPosition(Dictionary<int, GameObject> _objDict, float _startX, float _startY, float _width, float _height)
    {
        int _xIndex = 0;
        int _yIndex = 0;

        foreach (KeyValuePair<int, GameObject> obj in _objDict)
        {
            if (obj.Key == 0)
            {
                obj.Value.transform.position = new Vector3(_startX, _startY, 0);
            }
            else
            {
                obj.Value.transform.position = new Vector3(_startX - _width * _xIndex, _startY - _height * _yIndex, 0); 
            }

            // The row is checked after placing and increments after the check. The first column
            // therefore takes rows 0 to 8, and each later column takes rows 1 to 8; the tenth
            // entry lands at column 1, row 1.
            if (_yIndex > 7)
            {
                _xIndex += 1;
                _yIndex = 0;
            }
            _yIndex++;
        }
    }

    /// <summary>
    /// Maps a 1-based slot to a local position in columns of seven slots: x steps by -262 per
    /// column and y by -59.3 per row.
    /// </summary>
    private Vector3 ReturnPosition(int index)
    {
        int tempIndex;
        int multiplyingFactor = 0;
        tempIndex = index;
        // Slot 7 stays at row 7 of column 0, giving (175, -180.1). Slot 8 becomes row 1 of column
        // 1, giving (-87, 175.7).
        while (tempIndex > 7)
        {
            tempIndex -= 7;
            multiplyingFactor += 1;
        }
        return new Vector3(175 - 262f * multiplyingFactor, 235f - 59.3f * tempIndex, 0);
    }
}
