/*
 * Shows the post-battle result panel. A coroutine plays the win or lose effect and sound, fills
 * the level, experience and gold labels, then reveals each battle pet and each reward item before
 * showing the two buttons. The panel's own effect object is kept in magicObj, so either button
 * handler can destroy it on close. Both handlers hide the pet and item slots and deactivate
 * Globe.AccountPanel. They then pick the next screen from MainPlayer's battle type and win flag,
 * while OnDisable hides the buttons again until the next reveal finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AccountView : MonoBehaviour {
	public UISprite successOrFail;
	public UILabel levelLabel;
	public UILabel expLabel;
	public UILabel goldLabel;
	public List<InitPetItemView> petItemList=new List<InitPetItemView>();
	public List<InitEquipItemView> equipItemView =new List<InitEquipItemView>();
	public List<UILabel> petItemAddExp=new List<UILabel>();
	public UIButton returnButton;
	public UIButton replaceButton;

	//effect public property
	public AudioSource _audio;
	/// <summary>
	/// Result effect created for a win or a loss in AccountPanelOpen and destroyed by both button
	/// handlers; it is left unset when the matching prefab key is absent.
	/// </summary>
	private GameObject magicObj;

	// Use this for initialization
	void Awake ()
	{
		// Parents the panel under the UI camera and resets its local transform, so it appears
		// centred and unscaled wherever it was instantiated.
		gameObject.transform.parent = Globe.UICamera.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = new Vector3 (1, 1, 1);
		gameObject.transform.localEulerAngles=new Vector3(0,0,0);
	}
	
	void Start ()
	{
		UIEventListener.Get(returnButton.gameObject).onClick+=CloseAccountPanel;
		UIEventListener.Get(replaceButton.gameObject).onClick+=ReplaceButtonClick;
	}

	/// <summary>
	/// Second button handler; the button is enabled only for Adventure battles (see
	/// AccountPanelOpen). It reopens the adventure controller only on a win at the currently
	/// selected scene node, and unlike CloseAccountPanel it shows no loading panel and leaves guide
	/// steps alone.
	/// </summary>
	private void ReplaceButtonClick(GameObject sender)
	{
		Destroy(magicObj);

		for(int i=0;i<petItemList.Count;i++)
		{
			petItemList[i].gameObject.SetActive(false);
		}
		foreach(InitEquipItemView view in equipItemView)
		{
			view.gameObject.SetActive(false);
		}
		if(MainPlayer.mainPlayer.currentBattleType==_BaseData.battleType.Adventure&&MainPlayer.mainPlayer.isBattleWinOrFail==1&&MainPlayer.mainPlayer.currentSceneNodeId==MainPlayer.mainPlayer.currentSelectSceneId)
		{
			Globe.gameCore.SendMessage("AdventureOpenController");
		}
		
		Globe.AccountPanel.SetActive (false);
	}

	/// <summary>
	/// Return button handler: cleans up like ReplaceButtonClick, then routes by battle type. Arena,
	/// Reward and SectionTest reopen their controller only when isBattleWinOrFail is 1, after
	/// showing the loading panel. Adventure hides the description panel and prefers the pet bag
	/// when petBagNeedAutoOpen is set. BlunderAttack passes a fixed string argument to its
	/// controller on a win. A loss in any mode just closes the panel.
	/// </summary>
	private void CloseAccountPanel(GameObject sender)
	{
		Destroy(magicObj);
		for(int i=0;i<petItemList.Count;i++)
		{
			petItemList[i].gameObject.SetActive(false);
		}
		foreach(InitEquipItemView view in equipItemView)
		{
			view.gameObject.SetActive(false);
		}
		Globe.AccountPanel.SetActive (false);
		if(MainPlayer.mainPlayer.currentBattleType==_BaseData.battleType.ArenaBattle)
		{
			if(MainPlayer.mainPlayer.isBattleWinOrFail==1)
			{
				Globe.SetLoadingPanelAtive();
				MainPlayer.mainPlayer.arenaOpenState=_BaseData.ArenaIsOpenOrRefresh.Open;
				Globe.gameCore.SendMessage("ArenaOpenController");
			}
		}
		
		else if(MainPlayer.mainPlayer.currentBattleType==_BaseData.battleType.Adventure)
		{
			Globe.AdventureDesPanel.SetActive(false);
			if(MainPlayer.mainPlayer.petBagNeedAutoOpen==true)
			{
				Globe.PetBagPanel.SetActive(true);
			}
			else if(MainPlayer.mainPlayer.isBattleWinOrFail==1&&MainPlayer.mainPlayer.currentSceneNodeId==MainPlayer.mainPlayer.currentSelectSceneId)
			{
				Globe.SetLoadingPanelAtive();
				Globe.gameCore.SendMessage("AdventureOpenController");
			}
		}
		else if(MainPlayer.mainPlayer.currentBattleType==_BaseData.battleType.Reward)
		{
			if(MainPlayer.mainPlayer.isBattleWinOrFail==1)
			{
				Globe.SetLoadingPanelAtive();
				Globe.gameCore.SendMessage("RewardOpenController");
			}
		}
		else if(MainPlayer.mainPlayer.currentBattleType==_BaseData.battleType.SectionTest)
		{
			if(MainPlayer.mainPlayer.isBattleWinOrFail==1)
			{
				Globe.SetLoadingPanelAtive();
				Globe.gameCore.SendMessage("SectionTestOpenController");

			}
		}
		else if(MainPlayer.mainPlayer.currentBattleType==_BaseData.battleType.BlunderAttack)
		{
			if(MainPlayer.mainPlayer.isBattleWinOrFail==1)
			{
				Globe.gameCore.SendMessage("DiggingsOpenCompleteController","f899139df5e1059396431415e770c6dd");
			}
		}
		
		//newPlayerGuideOpen
		if(MainPlayer.mainPlayer.guideStepCount!=0)
		{
			Globe.MainPanel.SendMessage("NewPlayerGuideFunction");
		}
		if(MainPlayer.mainPlayer.guideStepCount==59||MainPlayer.mainPlayer.guideStepCount==75||MainPlayer.mainPlayer.guideStepCount==94)
		{
			Globe.guide_View.CloseGuidePanel();
			Globe.guide_View.NewPlayerGuide(Globe.MainPanel.transform.Find("MoneyPanel/RightFunction/RightCheckbox"),Globe.MainPanel.transform.Find("MoneyPanel/RightFunction/RightCheckbox").parent,MainPlayer.mainPlayer.guideStepCount);
			MainPlayer.mainPlayer.guideStepCount++;
		}
	}


	/// <summary>
	/// Reveal coroutine. Timing: an optional 0.1 s wait, 0.5 s after the labels, 0.2 s per pet
	/// (plus one frame when a level-up effect plays), a further 0.5 s, then all items at once.
	/// Example: three pets without level-ups take 0.5 + 0.6 + 0.5 = 1.6 s after the labels before
	/// the buttons appear.
	/// </summary>
	IEnumerator AccountPanelOpen()
	{
        // WaitForSeconds below uses scaled time, so a time scale left slowed or at zero by the
        // battle would stretch or stall the reveal.
        Time.timeScale = 1;
		//to avoid 2 account panel
		if(gameObject.activeSelf)
		{
			// When this panel is already active, the fight panel is hidden after a short delay.
			yield return new WaitForSeconds(0.1f);
			if(Globe.FightPanel!=null)
			{
				Globe.FightPanel.SetActive(false);
			}
		}
		//newPlayerGuideOpen
		if(MainPlayer.mainPlayer.guideStepCount==47)
		{
			replaceButton.gameObject.SetActive(true);
			returnButton.gameObject.SetActive(true);
			Globe.guide_View.NewPlayerGuide(returnButton.transform,returnButton.transform.parent,47);
			MainPlayer.mainPlayer.guideStepCount++;	
		}
		// Runs alongside this coroutine; its 2 s wait lets the pet reveal begin before any
		// level-up popup appears.
		StartCoroutine(PlayCharLevelUpMagic());
		if(MainPlayer.mainPlayer.currentBattleType==_BaseData.battleType.Adventure)
		{
			replaceButton.isEnabled=true;
		}
		else
		{
			replaceButton.isEnabled=false;
		}
		// Mute is stored as the string "true" or "false"; a missing key reads as not muted.
		if(PlayerPrefs.GetString("IsMute","false")=="true")
		{
			_audio.volume=0;
		}
		else
		{
			_audio.volume=1;
		}

		if(MainPlayer.mainPlayer.isBattleWinOrFail==1)
		{
			// The effect is optional: a missing prefab key skips it, but the sound still plays.
			// The effect sits 20 units right of and 20 units above successOrFail's local position.
			if(Globe.allMagicObject.ContainsKey("T230104"))
			{
				magicObj=(GameObject)Instantiate(Globe.allMagicObject["T230104"]);
				magicObj.transform.localEulerAngles=new Vector3(0,0,0);
				magicObj.transform.parent=gameObject.transform;
				magicObj.transform.localPosition=new Vector3(successOrFail.transform.localPosition.x+20,successOrFail.transform.localPosition.y+20,0);
			}
			_audio.clip=Globe.AllBattleAudio["succeed"];
			_audio.Play();
		}
		else
		{
			if(Globe.allMagicObject.ContainsKey("T230105"))
			{
				magicObj=(GameObject)Instantiate(Globe.allMagicObject["T230105"]);
				magicObj.transform.localEulerAngles=new Vector3(0,0,0);
				magicObj.transform.parent=gameObject.transform;
				magicObj.transform.localPosition=new Vector3(successOrFail.transform.localPosition.x+20,successOrFail.transform.localPosition.y+20,0);
			}
			_audio.clip=Globe.AllBattleAudio["fail"];
			_audio.Play();
		}
		//label set
		levelLabel.text="[ffffff]LV."+MainPlayer.mainPlayer.charLevle+"[-]";
		expLabel.text="[ffffff]+"+MainPlayer.mainPlayer.accountInfo.charAddExp+"[-]";
		goldLabel.text="[ffffff]+"+MainPlayer.mainPlayer.accountInfo.goldAdd+"[-]";


		yield return new WaitForSeconds(0.5f);
		//pet item show
		Dictionary<int,int> petInEmBattleTemp;
		// Section tests keep a separate lineup, so the source of the pet list depends on the
		// battle type.
		if(MainPlayer.mainPlayer.currentBattleType==_BaseData.battleType.SectionTest)
		{
			petInEmBattleTemp=MainPlayer.mainPlayer.sectiontestPetInEmBattle;
		}
		else
		{
			petInEmBattleTemp=MainPlayer.mainPlayer.petInEmBattle;
		}
		int itemCount=0;
		// Pets fill slots in dictionary order. itemCount indexes petItemList and petItemAddExp
		// together, so both lists need at least as many entries as the lineup has pets, or the
		// List indexer throws.
		foreach(KeyValuePair<int,int> em_petId in petInEmBattleTemp)
		{
			_BaseData.PetCard itemData=MainPlayer.mainPlayer.allPetCard[em_petId.Key];
			petItemList[itemCount].gameObject.SetActive(true);
			petItemList[itemCount].InitPetItem(itemData.id,itemData.name,itemData.petIcon,itemData.quality,itemData.grade,true,true,itemData.levle,itemData.exp);
			// Shown only when the pet's level rose this battle (beforeLevel below levle). The
			// effect is parented to the pet slot 60 units below its centre, rotated -90 on x, and
			// given a setTime component with life 3.
			if(itemData.beforeLevel<itemData.levle)
			{
				if(Globe.allMagicObject.ContainsKey("T230102"))
				{
					GameObject magicObj=(GameObject)Instantiate(Globe.allMagicObject["T230102"]);
					magicObj.transform.parent=petItemList[itemCount].transform;
					magicObj.transform.localPosition=new Vector3(0,-60f,0);
					magicObj.transform.localEulerAngles=new Vector3(-90f,0,0);
					magicObj.AddComponent<setTime>();
					magicObj.GetComponent<setTime>().life=3f;
					yield return new WaitForEndOfFrame();
				}
			}

			// A loss shows EXP +0 whatever addExp the pet holds.
			if(MainPlayer.mainPlayer.isBattleWinOrFail==1)
			{
				petItemAddExp[itemCount].text= "EXP +"+ itemData.addExp.ToString();
			}
			else
			{
				petItemAddExp[itemCount].text= "EXP +0";
			}

			itemCount++;
			yield return new WaitForSeconds(0.2f);
		}
		yield return new WaitForSeconds(0.5f);
		
		int equipItemNum=0;
		// Reward items appear with no delay between them; equipItemView needs one slot per entry
		// in itemAndCount.
		foreach(KeyValuePair<int,int> equipItem in MainPlayer.mainPlayer.accountInfo.itemAndCount)
		{
			equipItemView[equipItemNum].InitItem(equipItem.Key,equipItem.Value);
			equipItemView[equipItemNum].gameObject.SetActive(true);
			equipItemNum++;
		}
		replaceButton.gameObject.SetActive(true);
		returnButton.gameObject.SetActive(true);
		MainPlayer.viewEndTime=System.DateTime.Now;
	}


	IEnumerator PlayPetLevelUpMagic()
	{
		yield return new WaitForSeconds(1f);
	}
	/// <summary>
	/// After 2 s, shows the plunder success popup for a won BlunderAttack. When isLevelUp is set,
	/// it also shows a level-up effect at the UI camera and the character level-up panel. Both
	/// popups are created once from allUiObject and then reused. isLevelUp is cleared so the panel
	/// shows once per level-up.
	/// </summary>
	IEnumerator PlayCharLevelUpMagic()
	{
		yield return new WaitForSeconds(2f);
		if(MainPlayer.mainPlayer.currentBattleType==_BaseData.battleType.BlunderAttack&&MainPlayer.mainPlayer.isBattleWinOrFail==1)
		{
			if(Globe.PlundSuccess==null)
			{
				Globe.PlundSuccess=(GameObject)Instantiate(Globe.allUiObject["PlundSuccess"]);
			}
			Globe.PlundSuccess.SetActive(true);
			Globe.PlundSuccess.GetComponent<PlundSuccess>().InitPlunSuccessView();
		}
		if(MainPlayer.mainPlayer.isLevelUp==true)
		{
			if(Globe.allMagicObject.ContainsKey("T230103"))
			{
				GameObject magicObj=(GameObject)Instantiate(Globe.allMagicObject["T230103"],Globe.UICamera.transform.position,Globe.UICamera.transform.rotation);
				magicObj.transform.localEulerAngles=new Vector3(0,0,0);
				magicObj.transform.parent=Globe.UICamera.transform;
			}
			
			if(Globe.CharLevelUpPanel==null)
			{
				Globe.CharLevelUpPanel=(GameObject)Instantiate(Globe.allUiObject["CharLevelUp"]);
				Globe.CharLevelUpPanel.SetActive(true);
				Globe.CharLevelUpPanel.GetComponent<CharLevelUpView>().InitCharLevelUp();
			}
			else
			{
				Globe.CharLevelUpPanel.SetActive(true);
				Globe.CharLevelUpPanel.GetComponent<CharLevelUpView>().InitCharLevelUp();
			}
			MainPlayer.mainPlayer.isLevelUp=false;
		}
	}

	/// <summary>
	/// The buttons are hidden whenever the panel is disabled, so they reappear only at the end of
	/// the next reveal or at guide step 47. Background audio, if present, is told to switch back to
	/// normal.
	/// </summary>
	private void OnDisable()
	{
		replaceButton.gameObject.SetActive(false);
		returnButton.gameObject.SetActive(false);
		if(Globe.BackGroundAudio!=null)
		{
			Globe.BackGroundAudio.gameObject.SendMessage("AccountCloseChangeAudioToNormal");
		}
	}
}
