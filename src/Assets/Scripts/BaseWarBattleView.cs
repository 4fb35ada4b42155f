/*
 * Drives a union base-war panel with three states: a pre-battle view with a join or cancel button,
 * a results view with rewards, and a timed replay of the recorded battle reports in
 * BaseData.dict_UnionActivityReport. InitOpenSucceed builds the pre-battle view from the player's
 * own union data. ShowResultOpenSucceed builds the results view from the first report, and also
 * loads the first report's playback state (current report, per-character HP, boss HP). The
 * playback button may first load an effect bundle. It then runs ShowBattle once per second,
 * applying one recorded attack per tick, while ResetBattle moves to the next report and finally
 * returns to the results view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;
using _BaseData;

public class BaseWarBattleView : MonoBehaviour
{
	public UIButton closeButton;
	public UILabel canGetOrMustGetLabel;
	public GameObject charItemInstance;
	public GameObject unionItemInstance;
	/// <summary>
	/// Reward slots, filled in order from a drop config's drop_item pairs after all of them are
	/// hidden. The list must hold at least as many slots as there are drop items, or the indexer
	/// throws.
	/// </summary>
	public List<InitEquipItemView> getItemList = new List<InitEquipItemView>();
	public UIGrid charItemPanelGrid;
	public UIGrid unionItemPanelGrid;
	public UILabel unionCountLabel;
	
	public UILabel unionNameLabel;
	public UILabel monsterNameLabel;
	public UILabel baseNameLabel;
	public UILabel baseDescribeLabel;
	public InitPetCardView monsterPetCard;
	public InitPetCardView unionPetCard;
	/// <summary>
	/// Shown in the results view only when the base has an owner. Hidden at the start of playback
	/// and in the pre-battle view.
	/// </summary>
	public GameObject haveDie;
	public UILabel getGoldLabel;
	public UILabel getCouponLabel;
	public UILabel noJoinLabel;
	public UIButton joinButton;
	public UIButton battlePlayBackButton;
	public UIButton getRewardButton;
	
	/// <summary>
	/// HP share of one character in the current report: unionTactical divided by the number of
	/// characters, truncated. For example, 1000 over 3 characters gives 333. ShowBattle uses it as
	/// the denominator of each HP slider.
	/// </summary>
	private int maxHp;
	/// <summary>
	/// Maximum and current HP of the opponent card. They start from the monster's tactical value.
	/// After a report with isWin == 1, ResetBattle loads them from that report's unionTactical and
	/// lastBlood instead.
	/// </summary>
	private int bossMaxHp;
	private int bossHp;
	/// <summary>
	/// Index into the current report's firstAttack and loseBlood lists. It is the attack that the
	/// next ShowBattle tick will replay.
	/// </summary>
	private int battleCount;
	/// <summary>
	/// Key of the character slot that absorbs the next boss damage. It moves to the next key each
	/// time a slot is emptied.
	/// </summary>
	private int bossAttackIndex;
	private UnionActivityReport currentReportData;
	/// <summary>
	/// Position in reportKeysBuffer. currentReportData is always the report stored under
	/// reportKeysBuffer[currentReportIndex].
	/// </summary>
	private int currentReportIndex;
	
	/// <summary>
	/// In the playback and results views this is keyed by slot index 0..n-1, which matches the two
	/// HP dictionaries. In the pre-battle view it is keyed by character ID, which the join and
	/// cancel callbacks rely on.
	/// </summary>
	private Dictionary <int , GameObject > charItemDict = new Dictionary<int, GameObject> ();
	/// <summary>
	/// Keyed by union_Id in the results view, so ResetBattle can remove a defeated union by its ID.
	/// In the pre-battle view it is keyed by list index.
	/// </summary>
	private Dictionary <int , GameObject > unionItemDict = new Dictionary<int, GameObject> ();
	
	/// <summary>
	/// Per-slot slider and remaining HP, filled only by ResetBattle and ShowResultOpenSucceed. A
	/// slot is removed from both as soon as its HP reaches zero.
	/// </summary>
	private Dictionary <int , UISlider > charItemHpSliderDict = new Dictionary<int, UISlider> ();
	private Dictionary <int , int > charItemHpDict = new Dictionary<int, int> ();
	
	/// <summary>
	/// Snapshot of the report keys, taken when the component is created and kept in the
	/// dictionary's enumeration order at that moment. Reports added later are not replayed.
	/// </summary>
	private List<int> reportKeysBuffer = new List<int>(BaseData.dict_UnionActivityReport.Keys);
	/// <summary>
	/// Boss effect instance and its child parts. They are created once, when the effect prefab is
	/// present, and read every frame by ChangeMagicQueue.
	/// </summary>
	private GameObject bossMagic;
	private GameObject t001;
	private GameObject t002;
	private GameObject t03;
	private GameObject t04;
	private GameObject t05;
	
	
	//设置父子关系
	void Awake()
	{
		// Parents the panel under the UI camera and resets its local transform. This places the
		// panel at the camera origin at unit scale, whatever transform the prefab carries.
		gameObject.transform.parent = Globe.UICamera.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = new Vector3(1,1,1);
		gameObject.transform.localEulerAngles = new Vector3(0,0,0);
	}
	
	void Start () 
	{
		// The join handler branches on the button's name. InitOpenSucceed and the two expedition
		// success methods set that name to "noJoin" or "haveJoin".
		UIEventListener.Get(joinButton.gameObject).onClick += JoinOrChanelActivity;
		UIEventListener.Get(getRewardButton.gameObject).onClick += GetRewardButtonClick;
		UIEventListener.Get(battlePlayBackButton.gameObject).onClick += BattlePlayBackButtonButtonClick;
	}
	
	void GetRewardButtonClick(GameObject sender)
	{
		// Opens the mail view through MainView.EmailOpen with no argument.
		Globe.MainPanel.GetComponent<MainView>().EmailOpen(null);
	}
	
	void BattlePlayBackButtonButtonClick(GameObject sender)
	{
		// ShowBattle indexes allMagicObject for its effect prefab, so an empty cache triggers a
		// bundle download first. LoadSkillMagicComplete then runs the same reset and starts
		// playback.
		if(Globe.allMagicObject.Count == 0)
		{
			Globe.gameCore.GetComponent<MyResourceManager>().AddDownRequest(Globe.filePath + Globe.StringEncryption("AllSkillMagic") + ".unity3d" ,LoadSkillMagicComplete, null);
			return;
		}
		
		// Disables the buttons so the panel cannot be closed or replayed mid-run;
		// ShowResultOpenSucceed re-enables them. Playback reuses the currentReportData and HP
		// dictionaries that ShowResultOpenSucceed loaded for report 0, so that method must have
		// run first. ShowBattle first fires after 1 second, then every second.
		closeButton.isEnabled = false;
		getRewardButton.isEnabled = false;
		battlePlayBackButton.isEnabled = false;
		haveDie.SetActive(false);
		battleCount = 0;
		bossAttackIndex = 0;
		currentReportIndex = 0;
		InvokeRepeating("ShowBattle",1,1);
	}
	
	/// <summary>
	/// Fills the shared effect cache from the downloaded bundle, frees the bundle, then starts
	/// playback exactly as the button handler does.
	/// </summary>
	void LoadSkillMagicComplete(WWW www , object _obj)
	{
		try{
			// Dictionary.Add throws on a key that is already present. The catch only logs the
			// message, so every Add after the failing one is skipped.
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
		}catch(Exception e)
		{
			Debug.Log(e.Message);
		}
		// Unload(false) releases the bundle but keeps the objects already loaded from it, so the
		// cached prefabs stay usable.
		www.assetBundle.Unload(false);
		closeButton.isEnabled = false;
		getRewardButton.isEnabled = false;
		battlePlayBackButton.isEnabled = false;
		haveDie.SetActive(false);
		battleCount = 0;
		bossAttackIndex = 0;
		currentReportIndex = 0;
		InvokeRepeating("ShowBattle",1,1);
	}
	
	/// <summary>
	/// Replays one recorded attack per call. A firstAttack value of "1" means the opponent hits the
	/// character slots. Any other value means the characters hit the opponent card, which reduces
	/// bossHp.
	/// </summary>
	void ShowBattle()
	{
		if(currentReportData.firstAttack[battleCount] == "1")
		{
			// loseBlood holds the damage as text. int.Parse throws if an entry is not a number.
			int sumHarm = int.Parse(currentReportData.loseBlood[battleCount]);
			
			// Only one opponent card is visible at a time: the monster card at first, the union
			// card after a report the union won. The visible card plays the attack tilt.
			if(monsterPetCard.gameObject.activeSelf)
			{
				iTween.RotateFrom(monsterPetCard.gameObject,iTween.Hash("z",20,"easeType","easeInOutBack","time",0.1f,"loopType","none","delay",0.1));
			}
			else
			{
				iTween.RotateFrom(unionPetCard.gameObject,iTween.Hash("z",20,"easeType","easeInOutBack","time",0.1f,"loopType","none","delay",0.1));
			}
			
			//播放技能光效
			GameObject t_name = (GameObject)Instantiate(Globe.allMagicObject["T230091"],charItemPanelGrid.transform.position, charItemPanelGrid.transform.rotation);
	        t_name.transform.localEulerAngles = new Vector3(0,0,0); 
	 		t_name.AddComponent<setTime>();
			t_name.GetComponent<setTime>().life = 1f;
			
			// Spills the damage across the slots in key order, starting at bossAttackIndex. For
			// example, with maxHp 333 and 500 damage: slot 0 is emptied and removed, 167 damage
			// remains, and slot 1 drops to 166 with its slider at 166/333, about 0.5.
			while(sumHarm > 0)
			{
				// No slots are left while damage remains, so this union is wiped out. ResetBattle
				// starts the next report, and the method returns before battleCount advances.
				if(charItemHpDict.Count == 0)
				{
					ResetBattle();
					return;
				}
				
				// The comparison uses >=, so damage exactly equal to a slot's HP also empties that
				// slot.
				if(sumHarm >= charItemHpDict[bossAttackIndex])
				{
					charItemHpSliderDict[bossAttackIndex].value = 0;
					
					sumHarm -= charItemHpDict[bossAttackIndex];
					charItemHpDict.Remove(bossAttackIndex);
					charItemHpSliderDict.Remove(bossAttackIndex);
					
					// The slot is removed from charItemDict right after its fly-out starts. The
					// layout loop below therefore closes the gap without it, while the coroutine
					// destroys the object.
					StartCoroutine(PlayFlyOutOfBattle(charItemDict[bossAttackIndex]));
					charItemDict.Remove(bossAttackIndex);
					
					// Lays out the remaining slots again from layout index 1, so they stay packed
					// in six-per-column order.
					int i = 0;
					foreach(KeyValuePair<int, GameObject> kvp in charItemDict)
					{
						kvp.Value.transform.localPosition = ReturnPosition(i+1 , 0 , 59.3f , 262 , 59.3f);
						i++;
					}
					
					bossAttackIndex ++;
				}
				else
				{
					charItemHpDict[bossAttackIndex] -= sumHarm;
					sumHarm = 0;
					// Float division keeps a fractional slider value. Integer division would show
					// 0 for any partly damaged slot.
					charItemHpSliderDict[bossAttackIndex].value = (float)charItemHpDict[bossAttackIndex] / (float)maxHp;
				}
			}
		}
		else
		{
			if(monsterPetCard.gameObject.activeSelf)
			{
				//播放技能光效
				GameObject t_name = (GameObject)Instantiate(Globe.allMagicObject["T230091"],monsterPetCard.transform.position, monsterPetCard.transform.rotation);
		        t_name.transform.localEulerAngles = new Vector3(0,0,0); 
		 		t_name.AddComponent<setTime>();
				t_name.GetComponent<setTime>().life = 1f;
				
				iTween.MoveFrom(monsterPetCard.gameObject,new Vector3(monsterPetCard.gameObject.transform.position.x + 0.2f,monsterPetCard.gameObject.transform.position.y,monsterPetCard.gameObject.transform.position.z),0.5f);
			}
			else
			{
				//播放技能光效
				GameObject t_name = (GameObject)Instantiate(Globe.allMagicObject["T230091"],unionPetCard.transform.position, unionPetCard.transform.rotation);
		        t_name.transform.localEulerAngles = new Vector3(0,0,0); 
		 		t_name.AddComponent<setTime>();
				t_name.GetComponent<setTime>().life = 1f;
				
				iTween.MoveFrom(unionPetCard.gameObject,new Vector3(unionPetCard.gameObject.transform.position.x + 0.2f,unionPetCard.gameObject.transform.position.y,unionPetCard.gameObject.transform.position.z),0.5f);
			}
			
			
			bossHp -= int.Parse(currentReportData.loseBlood[battleCount]);
			if(monsterPetCard.gameObject.activeSelf)
			{
				monsterPetCard.HpChange(bossHp , bossMaxHp);
			}
			else
			{
				unionPetCard.HpChange(bossHp , bossMaxHp);
			}
		}
		
		// Moves to the next recorded attack. After the last entry of the report, ResetBattle takes
		// over.
		if(battleCount < currentReportData.firstAttack.Count - 1)
		{
			battleCount ++;
		}
		else
		{
			//下一场公会的战斗
			ResetBattle();
		}
	}
	
	/// <summary>
	/// Ends playback after the last report. Otherwise it loads the next report and rebuilds the
	/// character slots. For example, with three report keys the index goes 0, 1, 2, and at 2 the
	/// results are shown.
	/// </summary>
	void ResetBattle()
	{
		if(currentReportIndex >= reportKeysBuffer.Count - 1)
		{
			//显示战利品
			CancelInvoke("ShowBattle");
			ShowResultOpenSucceed();
		}
		else
		{
			//显示下一个公会的战报
			
			CancelInvoke("ShowBattle");
			battleCount = 0;
			bossAttackIndex = 0;
			currentReportIndex ++;
			currentReportData = BaseData.dict_UnionActivityReport[reportKeysBuffer[currentReportIndex]];
			// Recomputes the per-character HP share for the new report's union.
			maxHp = (int)((float)currentReportData.unionTactical / (float)currentReportData.unionCharList.Count);
			
			//判断击杀boss还是公会 isWin
			if(BaseData.dict_UnionActivityReport[reportKeysBuffer[currentReportIndex - 1]].isWin == 1)
			{
				//击杀的是公会
				foreach(UnionConf t_UnionConf in MainPlayer.mainPlayer.joinActivityUnionData)
				{
					// Finds the union's display data by union_Id. If nothing matches, the card
					// keeps its previous contents.
					if(t_UnionConf.union_Id == BaseData.dict_UnionActivityReport[reportKeysBuffer[currentReportIndex - 1]].union_Id)
					{
						unionPetCard.InitUnionCard(t_UnionConf.union_Name,t_UnionConf.union_Icon,t_UnionConf.union_Lv);
						break;
					}
				}
				unionPetCard.gameObject.SetActive(true);
				monsterPetCard.gameObject.SetActive(false);
				// The next union fights a card whose maximum is the winner's unionTactical and
				// whose current HP is its recorded lastBlood.
				bossMaxHp = BaseData.dict_UnionActivityReport[reportKeysBuffer[currentReportIndex - 1]].unionTactical;
				bossHp = BaseData.dict_UnionActivityReport[reportKeysBuffer[currentReportIndex - 1]].lastBlood;
				unionPetCard.HpChange(bossHp , bossMaxHp);
			}
			else
			{
				//击杀的是boss
				
				//是否有打掉的公会，有的话就删除
				if(unionItemDict.ContainsKey(BaseData.dict_UnionActivityReport[reportKeysBuffer[currentReportIndex - 1]].union_Id))
				{
					// Possible only because ShowResultOpenSucceed keys unionItemDict by union_Id.
					GameObject.Destroy(unionItemDict[BaseData.dict_UnionActivityReport[reportKeysBuffer[currentReportIndex - 1]].union_Id]);
					unionItemDict.Remove(BaseData.dict_UnionActivityReport[reportKeysBuffer[currentReportIndex - 1]].union_Id);
				}
				
				//为调整外面公会的位置
				int i = 0;
				foreach(KeyValuePair<int, GameObject> kvp in unionItemDict)
				{
					// Reflows the remaining union cards two per column, starting at layout index
					// 1.
					kvp.Value.transform.localPosition = ReturnUnionPosition(i + 1 , 0 , 190 , 160 , 190);
					i++;
				}
				
				//刷新公会数量
				unionCountLabel.text = "[fbff96]剩余公会总数 :[-] " + unionItemDict.Count + "/50";
			}
			
			// Destroys the previous report's character items and clears all three slot
			// dictionaries before the new slots are built.
			foreach(KeyValuePair<int, GameObject> kvp in charItemDict)
			{
				GameObject.Destroy(kvp.Value.gameObject);
			}
			charItemDict.Clear();
			charItemHpSliderDict.Clear();
			charItemHpDict.Clear();
			
			// Builds slot keys 0..n-1, each with an equal HP share, so bossAttackIndex starting at
			// 0 hits the first slot.
			for(int i = 0;i < BaseData.dict_UnionActivityReport[reportKeysBuffer[currentReportIndex]].unionCharList.Count; i ++)
			{
				GameObject t_item = (GameObject)Instantiate(charItemInstance);
				t_item.transform.parent = charItemPanelGrid.transform;
				t_item.transform.localScale = new Vector3(1,1,1);
				t_item.transform.localPosition = ReturnPosition(i+1 , 0 , 59.3f , 262 , 59.3f);
				t_item.transform.localEulerAngles = new Vector3(0,0,0);
				
				t_item.GetComponent<InitHeadImageView>().InitHeadImage(BaseData.dict_UnionActivityReport[reportKeysBuffer[currentReportIndex]].unionCharList[i].charJob,
																		BaseData.dict_UnionActivityReport[reportKeysBuffer[currentReportIndex]].unionCharList[i].charSex,
																		0,
																		BaseData.dict_UnionActivityReport[reportKeysBuffer[currentReportIndex]].unionCharList[i].charName,
																		0);
				
				t_item.name = i.ToString();
				charItemDict.Add(i,t_item);
				
				charItemHpDict.Add(i,(int)((float)BaseData.dict_UnionActivityReport[reportKeysBuffer[currentReportIndex]].unionTactical / (float)BaseData.dict_UnionActivityReport[reportKeysBuffer[currentReportIndex]].unionCharList.Count));
				// The character prefab must contain a child named "HpSlider". Otherwise Find
				// returns null and the GetComponent call throws.
				charItemHpSliderDict.Add(i,t_item.transform.Find("HpSlider").GetComponent<UISlider>());
			}
			InvokeRepeating("ShowBattle",1,1);
		}
	}
	
	/// <summary>
	/// Builds the results view from report 0 and leaves the playback state set to the start of
	/// report 0. It runs at the end of playback and is the state the playback button starts from.
	/// </summary>
	void ShowResultOpenSucceed()
	{
		// The bossMagic null check keeps repeated calls from creating a second boss effect.
		if(Globe.allSceneMagicObject.ContainsKey("T220054") && bossMagic == null)
		{
			bossMagic = (GameObject)Instantiate(Globe.allSceneMagicObject["T220054"],monsterPetCard.transform.position, monsterPetCard.transform.rotation);
			bossMagic.transform.localEulerAngles = new Vector3(0,0,0);
			bossMagic.transform.parent = monsterPetCard.transform;
			bossMagic.transform.localPosition = new Vector3(-1.92f,0.24f,0);
			bossMagic.transform.localScale = new Vector3(390,360,360);
			// The effect prefab must contain these child paths, or .gameObject throws on the null
			// that Find returns.
			t001 = bossMagic.transform.Find("t01/t001").gameObject;
			t002 = bossMagic.transform.Find("t01/t002").gameObject;
			t03 = bossMagic.transform.Find("t03").gameObject;
			t04 = bossMagic.transform.Find("t04").gameObject;
			t05 = bossMagic.transform.Find("t05").gameObject;
		}
		
		closeButton.isEnabled = true;
		getRewardButton.isEnabled = true;
		
		canGetOrMustGetLabel.text = "获得奖励 :";
		joinButton.gameObject.SetActive(false);
		battlePlayBackButton.gameObject.SetActive(true);
		getRewardButton.gameObject.SetActive(true);
		noJoinLabel.gameObject.SetActive(false);
		
		battlePlayBackButton.isEnabled = true;
	
		
		unionPetCard.gameObject.SetActive(false);
		monsterPetCard.gameObject.SetActive(true);
		
		// Returns both cards to a fixed upright pose. Playback may end while an iTween rotate or
		// move is still running on them.
		monsterPetCard.gameObject.transform.localEulerAngles = new Vector3(0,0,0);
		monsterPetCard.gameObject.transform.localPosition = new Vector3(-17.52418f,90.76147f,0);
		unionPetCard.gameObject.transform.localEulerAngles = new Vector3(0,0,0);
		unionPetCard.gameObject.transform.localPosition = new Vector3(-17.52418f,90.76147f,0);
		foreach(KeyValuePair<int, GameObject> kvp in charItemDict)
		{
			GameObject.Destroy(kvp.Value.gameObject);
		}
		charItemDict.Clear();
		charItemHpSliderDict.Clear();
		charItemHpDict.Clear();
		
		
		// Same slot construction as ResetBattle, for report 0. This gives the next playback a full
		// set of slots.
		for(int i = 0;i < BaseData.dict_UnionActivityReport[reportKeysBuffer[0]].unionCharList.Count; i ++)
		{
			GameObject t_item = (GameObject)Instantiate(charItemInstance);
			t_item.transform.parent = charItemPanelGrid.transform;
			t_item.transform.localScale = new Vector3(1,1,1);
			t_item.transform.localPosition = ReturnPosition(i+1 , 0 , 59.3f , 262 , 59.3f);
			t_item.transform.localEulerAngles = new Vector3(0,0,0);
			
			t_item.GetComponent<InitHeadImageView>().InitHeadImage(BaseData.dict_UnionActivityReport[reportKeysBuffer[0]].unionCharList[i].charJob,
																	BaseData.dict_UnionActivityReport[reportKeysBuffer[0]].unionCharList[i].charSex,
																	0,
																	BaseData.dict_UnionActivityReport[reportKeysBuffer[0]].unionCharList[i].charName,
																	0);
			
			t_item.name = i.ToString();
			charItemDict.Add(i,t_item);
			charItemHpDict.Add(i,(int)((float)BaseData.dict_UnionActivityReport[reportKeysBuffer[0]].unionTactical / (float)BaseData.dict_UnionActivityReport[reportKeysBuffer[0]].unionCharList.Count));
			charItemHpSliderDict.Add(i,t_item.transform.Find("HpSlider").GetComponent<UISlider>());
		}
		
		foreach(KeyValuePair<int, GameObject> kvp in unionItemDict)
		{
			GameObject.Destroy(kvp.Value.gameObject);
		}
		unionItemDict.Clear();
		// Lists every participating union except the player's own, keyed by union_Id.
		for(int i = 0;i < MainPlayer.mainPlayer.joinActivityUnionData.Count; i ++)
		{
			if(MainPlayer.mainPlayer.joinActivityUnionData[i].union_Id == MainPlayer.mainPlayer.unionId)
			{
				continue;
			}
			
			GameObject t_item = (GameObject)Instantiate(unionItemInstance);
			t_item.transform.parent = unionItemPanelGrid.transform;
			t_item.transform.localScale = new Vector3(1,1,1);
			t_item.transform.localPosition = ReturnUnionPosition(i+1 , 0 , 190 , 160 , 190);
			t_item.transform.localEulerAngles = new Vector3(0,0,0);
			
			t_item.GetComponent<InitPetCardView>().InitUnionCard(MainPlayer.mainPlayer.joinActivityUnionData[i].union_Name,
																	MainPlayer.mainPlayer.joinActivityUnionData[i].union_Icon,
																	MainPlayer.mainPlayer.joinActivityUnionData[i].union_Lv);
			
			t_item.name = i.ToString();
			unionItemDict.Add(MainPlayer.mainPlayer.joinActivityUnionData[i].union_Id , t_item);
		}
		
		
		// Follows the config chain: report pointId to base config, its monsterId to the monster
		// card, and the card id to the strongpoint monster config. Any missing key throws
		// KeyNotFoundException.
		UnionBaseWarConf t_UnionBaseWarConf = BaseData.dict_UnionBaseWarConfig[BaseData.dict_UnionActivityReport[reportKeysBuffer[0]].pointId];
		PetCard t_PetCard = BaseData.dict_MonsterInfoConfig[t_UnionBaseWarConf.monsterId];
		UnionActivityMonsterConf t_UnionActivityMonsterConf = BaseData.dict_UnionStrongPointMonsterConfig[t_PetCard.id];
		
		monsterNameLabel.text = t_PetCard.name;
		baseNameLabel.text = t_UnionBaseWarConf.baseWarName;
		baseDescribeLabel.text = t_UnionBaseWarConf.baseWarDescribe;
		
		for(int i = 0;i < getItemList.Count; i ++)
		{
			getItemList[i].gameObject.SetActive(false);
		}
		
		int getItemListIndex = 0;
		// If the base's owner name equals the player's union name, the view shows win_drop;
		// otherwise defeat_drop. In both cases only the first entry of dropList is shown as items.
		if(t_UnionBaseWarConf.ownUnionName == MainPlayer.mainPlayer.myUnionData.union_Name)
		{
			getGoldLabel.text = BaseData.dict_UnionDropConfig[t_UnionActivityMonsterConf.win_drop].gold.ToString();
			getCouponLabel.text = BaseData.dict_UnionDropConfig[t_UnionActivityMonsterConf.win_drop].donate.ToString();
			foreach(KeyValuePair<int, int> kvp in BaseData.dict_DropConfig[BaseData.dict_UnionDropConfig[t_UnionActivityMonsterConf.win_drop].dropList[0]].drop_item)
			{
				getItemList[getItemListIndex].gameObject.SetActive(true);
				getItemList[getItemListIndex].InitItem(kvp.Key,kvp.Value);
				getItemListIndex ++;
			}
		}
		else
		{
			getGoldLabel.text = BaseData.dict_UnionDropConfig[t_UnionActivityMonsterConf.defeat_drop].gold.ToString();
			getCouponLabel.text = BaseData.dict_UnionDropConfig[t_UnionActivityMonsterConf.defeat_drop].donate.ToString();
			foreach(KeyValuePair<int, int> kvp in BaseData.dict_DropConfig[BaseData.dict_UnionDropConfig[t_UnionActivityMonsterConf.defeat_drop].dropList[0]].drop_item)
			{
				getItemList[getItemListIndex].gameObject.SetActive(true);
				getItemList[getItemListIndex].InitItem(kvp.Key,kvp.Value);
				getItemListIndex ++;
			}
		}
		
		monsterPetCard.InitPetCard(t_PetCard.name,
			                             t_PetCard.quality,
			                             t_PetCard.property,
			                             t_PetCard.petModel,
			                             t_PetCard.grade,
			                             t_PetCard.levle);
		
		// Passing 1 of 1 shows the monster card at full HP.
		monsterPetCard.HpChange(1 , 1);
		
		// An owner name of "0" marks a base with no owner. It selects the unowned label and keeps
		// haveDie hidden.
		if(t_UnionBaseWarConf.ownUnionName == "0")
		{
			unionNameLabel.text = "未被占领";
			haveDie.SetActive(false);
		}
		else
		{
			unionNameLabel.text = t_UnionBaseWarConf.ownUnionName;
			haveDie.SetActive(true);
		}
		
		// This count includes the player's own union, unlike the card list built above.
		unionCountLabel.text = "[fbff96]剩余公会总数 :[-] " + MainPlayer.mainPlayer.joinActivityUnionData.Count + "/50";
		// Loads the playback state for report 0. The boss starts at the monster config's tactical
		// value.
		currentReportData = BaseData.dict_UnionActivityReport[reportKeysBuffer[0]];
		maxHp = (int)((float)currentReportData.unionTactical / (float)currentReportData.unionCharList.Count);
		bossMaxHp = BaseData.dict_MonsterInfoConfig[currentReportData.monsterId].tactical;
		bossHp = BaseData.dict_MonsterInfoConfig[currentReportData.monsterId].tactical;
	}
	
	/// <summary>
	/// Starts a new ChangeMagicQueue coroutine every frame. Each one waits 0.1 seconds before it
	/// writes the render queues.
	/// </summary>
	void LateUpdate()
	{
		StartCoroutine("ChangeMagicQueue");
	}
	
	/// <summary>
	/// Does nothing until ShowResultOpenSucceed or InitOpenSucceed has created the boss effect and
	/// set t001.
	/// </summary>
	IEnumerator ChangeMagicQueue()
	{
		if(t001 != null)
		{
			yield return new WaitForSeconds(0.1f);
			// Keeps the effect's materials ordered against the card panel's NGUI render queue: the
			// particle parts at +5, t03 and t04 at +2. For example, a startingRenderQueue of 3000
			// gives 3005 and 3002. monsterPetCard must carry a UIPanel.
			t001.GetComponent<ParticleSystem>().renderer.materials[0].renderQueue = monsterPetCard.GetComponent<UIPanel>().startingRenderQueue + 5;
			t002.GetComponent<ParticleSystem>().renderer.materials[0].renderQueue = monsterPetCard.GetComponent<UIPanel>().startingRenderQueue + 5;
			t03.renderer.materials[0].renderQueue = monsterPetCard.GetComponent<UIPanel>().startingRenderQueue+2;
			t04.renderer.materials[0].renderQueue = monsterPetCard.GetComponent<UIPanel>().startingRenderQueue+2;
			t05.GetComponent<ParticleSystem>().renderer.materials[0].renderQueue = monsterPetCard.GetComponent<UIPanel>().startingRenderQueue + 5;
		}
	}
	
	/// <summary>
	/// Builds the pre-battle view from the player's own union base: possible rewards (always
	/// win_drop), the join or cancel button, current participants and the other unions. It does not
	/// fill the HP dictionaries, so only ShowResultOpenSucceed prepares playback.
	/// </summary>
	void InitOpenSucceed()
	{
		if(Globe.allSceneMagicObject.ContainsKey("T220054") && bossMagic == null)
		{
			bossMagic = (GameObject)Instantiate(Globe.allSceneMagicObject["T220054"],monsterPetCard.transform.position, monsterPetCard.transform.rotation);
			bossMagic.transform.localEulerAngles = new Vector3(0,0,0);
			bossMagic.transform.parent = monsterPetCard.transform;
			bossMagic.transform.localPosition = new Vector3(-1.92f,0.24f,0);
			bossMagic.transform.localScale = new Vector3(390,360,360);
			t001 = bossMagic.transform.Find("t01/t001").gameObject;
			t002 = bossMagic.transform.Find("t01/t002").gameObject;
			t03 = bossMagic.transform.Find("t03").gameObject;
			t04 = bossMagic.transform.Find("t04").gameObject;
			t05 = bossMagic.transform.Find("t05").gameObject;
		}
		
		canGetOrMustGetLabel.text = "可能获得 :";
		joinButton.gameObject.SetActive(true);
		battlePlayBackButton.gameObject.SetActive(false);
		getRewardButton.gameObject.SetActive(false);
		
		haveDie.SetActive(false);
	
		unionPetCard.gameObject.SetActive(false);
		monsterPetCard.gameObject.SetActive(true);
		
		monsterPetCard.gameObject.transform.localEulerAngles = new Vector3(0,0,0);
		monsterPetCard.gameObject.transform.localPosition = new Vector3(-17.52418f,90.76147f,0);
		unionPetCard.gameObject.transform.localEulerAngles = new Vector3(0,0,0);
		unionPetCard.gameObject.transform.localPosition = new Vector3(-17.52418f,90.76147f,0);
		
		monsterPetCard.HpChange(1 , 1);
		
		foreach(KeyValuePair<int, GameObject> kvp in charItemDict)
		{
			GameObject.Destroy(kvp.Value.gameObject);
		}
		charItemDict.Clear();
		
		// With no participants, the join state is shown and the participant list stays empty.
		if(MainPlayer.mainPlayer.joinActivityUnionCharId.Count == 0)
		{
			noJoinLabel.gameObject.SetActive(true);
			joinButton.transform.Find("Label").GetComponent<UILabel>().text = "参 战";
			joinButton.name = "noJoin";
		}
		else
		{
			noJoinLabel.gameObject.SetActive(false);
			// IndexOf returns -1 when the player's charID is not among the participants, so the
			// button offers joining. Otherwise it offers cancelling.
			if(MainPlayer.mainPlayer.joinActivityUnionCharId.IndexOf(MainPlayer.mainPlayer.charID) == -1)
			{
				joinButton.transform.Find("Label").GetComponent<UILabel>().text = "参 战";
				joinButton.name = "noJoin";
			}
			else
			{
				joinButton.transform.Find("Label").GetComponent<UILabel>().text = "取消参战";
				joinButton.name = "haveJoin";
			}
			
			for(int i = 0;i < MainPlayer.mainPlayer.joinActivityUnionCharId.Count; i ++)
			{
				GameObject t_item = (GameObject)Instantiate(charItemInstance);
				t_item.transform.parent = charItemPanelGrid.transform;
				t_item.transform.localScale = new Vector3(1,1,1);
				t_item.transform.localPosition = ReturnPosition(i+1 , 0 , 59.3f , 262 , 59.3f);
				t_item.transform.localEulerAngles = new Vector3(0,0,0);
				
				// Each participant's job, sex and name are read from myUnionMemberList by
				// character ID.
				t_item.GetComponent<InitHeadImageView>().InitHeadImage(MainPlayer.mainPlayer.myUnionMemberList[MainPlayer.mainPlayer.joinActivityUnionCharId[i]].charJob,
																		MainPlayer.mainPlayer.myUnionMemberList[MainPlayer.mainPlayer.joinActivityUnionCharId[i]].charSex,
																		0,
																		MainPlayer.mainPlayer.myUnionMemberList[MainPlayer.mainPlayer.joinActivityUnionCharId[i]].charName,
																		0);
				
				t_item.name = i.ToString();
				// Keyed by character ID, so ChanelExpeditionSucceed can remove the player's own
				// item by charID.
				charItemDict.Add(MainPlayer.mainPlayer.joinActivityUnionCharId[i],t_item);
			}
		}
		
		
		foreach(KeyValuePair<int, GameObject> kvp in unionItemDict)
		{
			GameObject.Destroy(kvp.Value.gameObject);
		}
		unionItemDict.Clear();
		for(int i = 0;i < MainPlayer.mainPlayer.joinActivityUnionData.Count; i ++)
		{
			if(MainPlayer.mainPlayer.joinActivityUnionData[i].union_Id == MainPlayer.mainPlayer.unionId)
			{
				continue;
			}
			
			GameObject t_item = (GameObject)Instantiate(unionItemInstance);
			t_item.transform.parent = unionItemPanelGrid.transform;
			t_item.transform.localScale = new Vector3(1,1,1);
			t_item.transform.localPosition = ReturnUnionPosition(i+1 , 0 , 190 , 160 , 190);
			t_item.transform.localEulerAngles = new Vector3(0,0,0);
			
			t_item.GetComponent<InitPetCardView>().InitUnionCard(MainPlayer.mainPlayer.joinActivityUnionData[i].union_Name,
																	MainPlayer.mainPlayer.joinActivityUnionData[i].union_Icon,
																	MainPlayer.mainPlayer.joinActivityUnionData[i].union_Lv);
			
			t_item.name = i.ToString();
			unionItemDict.Add(i,t_item);
		}
		
		
		UnionBaseWarConf t_UnionBaseWarConf = BaseData.dict_UnionBaseWarConfig[MainPlayer.mainPlayer.myUnionData.unionBaseWarBaseId];
		PetCard t_PetCard = BaseData.dict_MonsterInfoConfig[t_UnionBaseWarConf.monsterId];
		UnionActivityMonsterConf t_UnionActivityMonsterConf = BaseData.dict_UnionStrongPointMonsterConfig[t_UnionBaseWarConf.monsterId];
		
		monsterNameLabel.text = t_PetCard.name;
		baseNameLabel.text = t_UnionBaseWarConf.baseWarName;
		baseDescribeLabel.text = t_UnionBaseWarConf.baseWarDescribe;
		
		// The pre-battle view always previews the win rewards and shows only the first dropList
		// entry's items.
		getGoldLabel.text = BaseData.dict_UnionDropConfig[t_UnionActivityMonsterConf.win_drop].gold.ToString();
		getCouponLabel.text = BaseData.dict_UnionDropConfig[t_UnionActivityMonsterConf.win_drop].donate.ToString();
		for(int i = 0;i < getItemList.Count; i ++)
		{
			getItemList[i].gameObject.SetActive(false);
		}
		int j = 0;
		foreach(KeyValuePair<int, int> kvp in BaseData.dict_DropConfig[BaseData.dict_UnionDropConfig[t_UnionActivityMonsterConf.win_drop].dropList[0]].drop_item)
		{
			getItemList[j].gameObject.SetActive(true);
			getItemList[j].InitItem(kvp.Key,kvp.Value);
			j ++;
		}
		monsterPetCard.InitPetCard(t_PetCard.name,
			                             t_PetCard.quality,
			                             t_PetCard.property,
			                             t_PetCard.petModel,
			                             t_PetCard.grade,
			                             t_PetCard.levle);
		
		if(t_UnionBaseWarConf.ownUnionName == "0")
		{
			unionNameLabel.text = "未被占领";
		}
		else
		{
			unionNameLabel.text = t_UnionBaseWarConf.ownUnionName;
		}
		
		unionCountLabel.text = "[fbff96]剩余公会总数 :[-] " + MainPlayer.mainPlayer.joinActivityUnionData.Count + "/50";
	}
	
	/// <summary>
	/// Dispatches on the button name. It shows the loading panel and sends the request method name
	/// to gameCore. The matching success method hides the loading panel again. Any other name does
	/// nothing.
	/// </summary>
	void JoinOrChanelActivity(GameObject sender)
	{
		if(sender.name == "noJoin")
		{
			Globe.SetLoadingPanelAtive();
			Globe.gameCore.SendMessage("JoinExpeditionController");
		}
		else if(sender.name == "haveJoin")
		{
			Globe.SetLoadingPanelAtive();
			Globe.gameCore.SendMessage("ChanelExpeditionController");
		}
	}
	
	/// <summary>
	/// Shows the player as joined and adds the player's item to the participant list.
	/// </summary>
	void JoinExpeditionSucceed()
	{
		Globe.SetLoadingPanelInAtive();
		
		noJoinLabel.gameObject.SetActive(false);
		
		joinButton.transform.Find("Label").GetComponent<UILabel>().text = "取消参战";
		joinButton.name = "haveJoin";
		
		GameObject t_item = (GameObject)Instantiate(charItemInstance);
		t_item.transform.parent = charItemPanelGrid.transform;
		t_item.transform.localScale = new Vector3(1,1,1);
		t_item.transform.localEulerAngles = new Vector3(0,0,0);
		
		t_item.GetComponent<InitHeadImageView>().InitHeadImage(MainPlayer.mainPlayer.charJob,
																		    MainPlayer.mainPlayer.charSex,
																		    0,
																		    MainPlayer.mainPlayer.charName,
																		    0);
		
		// Add throws if the player's charID is already a key.
		charItemDict.Add(MainPlayer.mainPlayer.charID , t_item);
		
		// The position uses the count after the Add, so the new item lands at the end. For
		// example, with two existing items, index 3 gives a y of 59.3 - 59.3*3 = -118.6.
		t_item.transform.localPosition = ReturnPosition(charItemDict.Count , 0 , 59.3f , 262 , 59.3f);
	}
	
	/// <summary>
	/// Shows the player as not joined, removes the player's item, and reflows the rest. The indexer
	/// throws if the player's charID is not in the dictionary.
	/// </summary>
	void ChanelExpeditionSucceed()
	{
		Globe.SetLoadingPanelInAtive();
		
		joinButton.transform.Find("Label").GetComponent<UILabel>().text = "参 战";
		joinButton.name = "noJoin";
		
		GameObject.Destroy(charItemDict[MainPlayer.mainPlayer.charID]);
		charItemDict.Remove(MainPlayer.mainPlayer.charID);
		
		// The no-participants label returns only when the list becomes empty.
		if(charItemDict.Count == 0)
		{
			noJoinLabel.gameObject.SetActive(true);
		}
		
		int i = 0;
		foreach(KeyValuePair<int, GameObject> kvp in charItemDict)
		{
			kvp.Value.transform.localPosition = ReturnPosition(i+1 , 0 , 59.3f , 262 , 59.3f);
			i++;
		}
	}
	
	/// <summary>
	/// Flies a defeated slot out of the grid, then destroys it. The destroy waits the same 0.5
	/// seconds as the tween, so the object is not removed mid-flight.
	/// </summary>
	IEnumerator PlayFlyOutOfBattle(GameObject _obj)
	{
		// An angle between π/2 and 3π/2 gives a cosine of 0 or less. The item therefore moves 1000
		// local units toward the left half, up or down by a random amount.
		float direction = (float)UnityEngine.Random.Range(Mathf.PI / 2f,Mathf.PI / 2 * 3f);
		float x = _obj.transform.localPosition.x + Mathf.Cos(direction) * 1000;
		float y = _obj.transform.localPosition.y + Mathf.Sin(direction) * 1000;
		iTween.MoveTo(_obj,iTween.Hash("position",new Vector3(x,y,0) , "time",0.5f,"easeType",iTween.EaseType.linear,"islocal",true));
		yield return new WaitForSeconds(0.5f);
		GameObject.Destroy(_obj);
	}
	
	/// <summary>
	/// Maps a 1-based index to a grid of six rows per column, with columns moving left by width.
	/// For example, with (0, 59.3, 262, 59.3), index 8 gives x=2 and y=1, which yields (-262,
	/// -59.3). Index 6 stays in the first column because the loop runs only while x is greater than
	/// 6.
	/// </summary>
	Vector3 ReturnPosition(int index , float start_x , float start_y , float width , float height)
	{
		int x = index;
		int y = 0;
		while(x > 6)
		{
			x = x - 6;
			y += 1;
		}
		
		return new Vector3(start_x - width * y , start_y - height * x , 0);
	}
	
	/// <summary>
	/// Maps a 1-based index to two rows per column, with columns moving right by width. For
	/// example, with (0, 190, 160, 190), index 2 gives (0, -190) and index 3 wraps to (160, 0).
	/// </summary>
	Vector3 ReturnUnionPosition(int index , float start_x , float start_y , float width , float height)
	{
		int x = index;
		int y = 0;
		while(x > 2)
		{
			x = x - 2;
			y += 1;
		}
		
		return new Vector3(start_x + width * y , start_y - height * x , 0);
	}
}
