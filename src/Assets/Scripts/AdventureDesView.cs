/*
 * Shows the selected adventure scene: its name, description and power cost from
 * dict_SceneInfo_AdventureConfig, the monsters of its third monster group, and the items of its
 * drop1 table. The go button checks charPowerCount against the scene's power cost, then opens the
 * lineup panel by reusing Globe.EmBattlePanel or asking gameCore's controller. The sweep buttons
 * only call controllers. SweepingBattleOpenSucceed lays out one or ten result rows plus bonus
 * rewards, and in the ten-run case Update advances a slider until it reaches 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdventureDesView : MonoBehaviour {
	//data
	public UIButton closeButton;
	public UILabel sceneName;
	public UILabel sceneDes;
	public UILabel powerUseCount;
	public UILabel canUseCount;
	public GameObject canUseCountLabelObj;
	public UIButton goButton;
	public List<GameObject> petItem=new List<GameObject>();
	public List<InitEquipItemView> equipItemList=new List<InitEquipItemView>();
	//sweepingbattle
	public UIButton sweepingBattleButton;
	public UIButton sweepingBattleTenCountButton;
	public UIButton closeSweepingbattlebutton;
	public UILabel sweepingCouponCountLabel;
	public GameObject SweepingbattleAccountPanel; 
	public List<GameObject> SweepingList=new List<GameObject>();
	public GameObject sweepComplete;
	public List<GameObject> sweepCompleteItem=new List<GameObject>();

	public Transform scrollPanel;
	private UIPanel scrollUiPanel;
	public GameObject instanceObj;
	public UISlider slider;
	/// <summary>
	/// changeSliderValue and time drive the slider animation in Update; time holds the Time.time of
	/// the last step.
	/// </summary>
	private bool changeSliderValue;
	private float time;
	// Use this for initialization
	void Awake ()
	{
		gameObject.transform.parent = Globe.UICamera.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = new Vector3 (1, 1, 1);
		gameObject.transform.localEulerAngles=new Vector3(0,0,0);
	}
	
	void Start ()
	{
		UIEventListener.Get(goButton.gameObject).onClick += OPenEmBattlePanel;
		UIEventListener.Get(sweepingBattleButton.gameObject).onClick+=OpenSweepingBattlePanel;
		UIEventListener.Get(sweepingBattleTenCountButton.gameObject).onClick+=OpenSweepingBattleTenCountPanel;
		UIEventListener.Get(closeSweepingbattlebutton.gameObject).onClick+=SweepingBattleCountClose;
		UIEventListener.Get(closeButton.gameObject).onClick+=CloseAdventureDesView;
		scrollUiPanel=scrollPanel.GetComponent<UIPanel>();
	}

	/// <summary>
	/// Closing returns to the pet bag when petBagNeedAutoOpen is set and the bag exists.
	/// </summary>
	private void CloseAdventureDesView(GameObject sender)
	{
		gameObject.SetActive(false);
		if(MainPlayer.mainPlayer.petBagNeedAutoOpen==true&&Globe.PetBagPanel!=null)//pet
		{
			Globe.PetBagPanel.SetActive(true);
		}
	}

	private void OPenEmBattlePanel(GameObject sender)
	{
		//to close new player guide
		if(MainPlayer.mainPlayer.guideStepCount==27||MainPlayer.mainPlayer.guideStepCount==69||MainPlayer.mainPlayer.guideStepCount==55||MainPlayer.mainPlayer.guideStepCount==90)
		{
			Globe.guide_View.CloseGuidePanel();
		}
		// The check uses >=, so exactly enough power passes. With a cached lineup panel, an empty
		// petInEmBattle still goes through the controller with the loading panel shown; otherwise
		// the cached panel is reactivated and told EmBattleOpenSucceed.
		if(MainPlayer.mainPlayer.charPowerCount>=_BaseData.BaseData.dict_SceneInfo_AdventureConfig[MainPlayer.mainPlayer.currentSelectSceneId].scene_power)
		{
			if(Globe.EmBattlePanel==null)
			{
				Globe.SetLoadingPanelAtive();
				Globe.gameCore.SendMessage("EmBattlePanelOpenController");
			}
			else
			{
				if(MainPlayer.mainPlayer.petInEmBattle.Count==0)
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
		else
		{
			// With too little power, an error message goes to gameCore and nothing opens.
			Globe.gameCore.SendMessage("ErrorOpereteController","体力不足");
		}

	}

	private void OpenSweepingBattlePanel(GameObject sender)
	{
		Globe.SetLoadingPanelAtive();
		Globe.gameCore.SendMessage("SweepingBattleController");
	}

	private void OpenSweepingBattleTenCountPanel(GameObject sender)
	{
		Globe.SetLoadingPanelAtive();
		Globe.gameCore.SendMessage("SweepingBattleTenCountController");
	}

	/// <summary>
	/// Stops the slider animation and resets it to 0 before hiding the results.
	/// </summary>
	private void SweepingBattleCountClose(GameObject sender)
	{
		changeSliderValue=false;
		slider.value=0;
		SweepingbattleAccountPanel.SetActive(false);
	}
	/// <summary>
	/// Hides the loading panel and all bonus slots, then lays out rows only when there is exactly
	/// one result or exactly ten; any other count just refreshes the coupon label and shows the
	/// panel.
	/// </summary>
	private void SweepingBattleOpenSucceed()
	{
		Globe.SetLoadingPanelInAtive();
		for(int n=0;n<sweepCompleteItem.Count;n++)
		{
			sweepCompleteItem[n].SetActive(false);
		}
		if(MainPlayer.mainPlayer.sweepingAcountInfo.Count==1)
		{
			_BaseData.AccountInfo singleSweeping=MainPlayer.mainPlayer.sweepingAcountInfo[0];
			for(int l=1;l<SweepingList.Count;l++)
			{
				SweepingList[l].SetActive(false);
			}
			// The first row is aligned to the scroll panel's clip offset, so it lines up with the
			// current scroll position; the bonus block is placed at the same y.
			SweepingList[0].transform.localPosition=new Vector3(0,scrollUiPanel.clipOffset.y,0);
			sweepComplete.transform.localPosition=new Vector3(0,SweepingList[0].transform.localPosition.y,0);
			int sweepingItemCount=0;
			foreach(KeyValuePair<int,int> item in MainPlayer.mainPlayer.sweepingBonusReward)
			{
				sweepCompleteItem[sweepingItemCount].SetActive(true);
				sweepCompleteItem[sweepingItemCount].GetComponent<InitEquipItemView>().InitItem(item.Key,item.Value);
				sweepingItemCount++;
			}
			SweepingList[0].GetComponent<InitSweepingItemView>().InitItem(1,singleSweeping.goldAdd,singleSweeping.charAddExp,singleSweeping.itemAndCount);
		}
		else if(MainPlayer.mainPlayer.sweepingAcountInfo.Count==10)
		{
			for(int i=0;i<10;i++)
			{
				SweepingList[i].SetActive(true);
				if(i==0)
				{
					SweepingList[i].transform.localPosition=new Vector3(0,scrollUiPanel.clipOffset.y,0);
				}
				else
				{
					// Each row sits 243 units below the one before. With clip offset y 0, the rows
					// land at 0, -243, ... down to -2187 for the tenth.
					SweepingList[i].transform.localPosition=new Vector3(0,SweepingList[i-1].transform.localPosition.y-243,0);
				}
				_BaseData.AccountInfo sweepingObj=MainPlayer.mainPlayer.sweepingAcountInfo[i];
				SweepingList[i].GetComponent<InitSweepingItemView>().InitItem(i+1,sweepingObj.goldAdd,sweepingObj.charAddExp,sweepingObj.itemAndCount);
			}
			sweepComplete.transform.localPosition=new Vector3(0,SweepingList[9].transform.localPosition.y,0);
			int sweepingItemCount=0;
			foreach(KeyValuePair<int,int> item in MainPlayer.mainPlayer.sweepingBonusReward)
			{
				sweepCompleteItem[sweepingItemCount].SetActive(true);
				sweepCompleteItem[sweepingItemCount].GetComponent<InitEquipItemView>().InitItem(item.Key,item.Value);
				sweepingItemCount++;
			}
			// Ten-run only: starts the slider animation from 0.
			changeSliderValue=true;
			slider.value=0;
		}
		// The coupon label shows the count stored under id 231001, or 0 when that id is absent;
		// UpdateCanSweeping and AdventureDesPanelOpen use the same lookup.
		if(MainPlayer.mainPlayer.allEquipID.ContainsKey(231001))
		{
			sweepingCouponCountLabel.text=MainPlayer.mainPlayer.allEquipID[231001].ToString();
		}
		else
		{
			sweepingCouponCountLabel.text="0";
		}
		SweepingbattleAccountPanel.SetActive(true);
	}

	private void UpdateCanSweeping()
	{
		if(MainPlayer.mainPlayer.allEquipID.ContainsKey(231001))
		{
			sweepingCouponCountLabel.text=MainPlayer.mainPlayer.allEquipID[231001].ToString();
		}
		else
		{
			sweepingCouponCountLabel.text="0";
		}
	}

	private void AdventureDesPanelOpen()
	{
		foreach(GameObject item in petItem)
		{
			item.SetActive(false);
		}
		foreach(InitEquipItemView item in equipItemList)
		{
			item.gameObject.SetActive(false);
		}
		if(MainPlayer.mainPlayer.currentBattleType==_BaseData.battleType.Adventure)
		{
			// For Adventure battles the count widgets are hidden; other battle types leave them as
			// they were.
			canUseCount.gameObject.SetActive(false);
			canUseCountLabelObj.SetActive(false);
		}
		sceneName.text="[c3f2ff]"+_BaseData.BaseData.dict_SceneInfo_AdventureConfig[MainPlayer.mainPlayer.currentSelectSceneId].scnen_name+"[-]";
		sceneDes.text="[67350b]"+_BaseData.BaseData.dict_SceneInfo_AdventureConfig[MainPlayer.mainPlayer.currentSelectSceneId].scene_introduce+"[-]";
		powerUseCount.text=_BaseData.BaseData.dict_SceneInfo_AdventureConfig[MainPlayer.mainPlayer.currentSelectSceneId].scene_power.ToString();
		// Monsters come from index 2 of the scene's monster_groups. There is one petItem slot per
		// monster id, so the list needs at least that many slots. Each slot gets id 1, an empty
		// name, both flags false, and exp 0.
		for(int i=0;i<_BaseData.BaseData.dict_MonsterGroupConfig[_BaseData.BaseData.dict_SceneInfo_AdventureConfig[MainPlayer.mainPlayer.currentSelectSceneId].monster_groups[2]].monsterids.Count;i++)
		{		
			petItem[i].SetActive(true);
			petItem[i].GetComponent<InitPetItemView>().InitPetItem(1,string.Empty,_BaseData.BaseData.dict_MonsterInfoConfig[_BaseData.BaseData.dict_MonsterGroupConfig[_BaseData.BaseData.dict_SceneInfo_AdventureConfig[MainPlayer.mainPlayer.currentSelectSceneId].monster_groups[2]].monsterids[i]].petIcon.ToString(),_BaseData.BaseData.dict_MonsterInfoConfig[_BaseData.BaseData.dict_MonsterGroupConfig[_BaseData.BaseData.dict_SceneInfo_AdventureConfig[MainPlayer.mainPlayer.currentSelectSceneId].monster_groups[2]].monsterids[i]].quality,_BaseData.BaseData.dict_MonsterInfoConfig[_BaseData.BaseData.dict_MonsterGroupConfig[_BaseData.BaseData.dict_SceneInfo_AdventureConfig[MainPlayer.mainPlayer.currentSelectSceneId].monster_groups[2]].monsterids[i]].grade,false,false,_BaseData.BaseData.dict_MonsterInfoConfig[_BaseData.BaseData.dict_MonsterGroupConfig[_BaseData.BaseData.dict_SceneInfo_AdventureConfig[MainPlayer.mainPlayer.currentSelectSceneId].monster_groups[2]].monsterids[i]].levle,0);
		}
		int cloCount=0;
		// Each drop1 entry fills one equipment slot with its item key and count, so equipItemList
		// needs a slot per entry.
		foreach(KeyValuePair<int,int> item in _BaseData.BaseData.dict_DropConfig[_BaseData.BaseData.dict_SceneInfo_AdventureConfig[MainPlayer.mainPlayer.currentSelectSceneId].drop1].drop_item)
		{
			equipItemList[cloCount].gameObject.SetActive(true);
			equipItemList[cloCount].InitItem(item.Key,item.Value);
			cloCount++;
		}
		if(MainPlayer.mainPlayer.allEquipID.ContainsKey(231001))
		{
			sweepingCouponCountLabel.text=MainPlayer.mainPlayer.allEquipID[231001].ToString();
		}
		else
		{
			sweepingCouponCountLabel.text="0";
		}
		// For these guide steps, the guide is pointed at goButton and the step count advances by
		// one.
		if(MainPlayer.mainPlayer.guideStepCount==27||MainPlayer.mainPlayer.guideStepCount==69||MainPlayer.mainPlayer.guideStepCount==55||MainPlayer.mainPlayer.guideStepCount==90)
		{
			Globe.guide_View.CloseGuidePanel();
			Globe.guide_View.NewPlayerGuide(goButton.transform,goButton.transform.parent,MainPlayer.mainPlayer.guideStepCount);
			MainPlayer.mainPlayer.guideStepCount++;
		}
		
	}

	void Update()
	{
		// Every 0.5 s of game time the slider grows by 0.1, so it fills in about 5 s and then the
		// animation stops.
		if(changeSliderValue==true&&Time.time - time >=0.5f)
		{
			slider.value+=0.1f;
			if(slider.value>=1)
			{
				changeSliderValue=false;
			}
			time=Time.time;
		}
		
	}


}
