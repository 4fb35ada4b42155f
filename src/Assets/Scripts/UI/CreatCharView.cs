/*
 * Runs the character creation screen. Job and sex buttons write charJobTemp and charSexTemp on the
 * shared MainPlayer and swap the portrait sprite and description to match. A random-name button
 * joins a family name and a given name. The OK button copies the typed name, blocks repeat clicks,
 * shows the loading panel and sends "CreatCharController" to the game core. ErrorOperete shows the
 * tip text and unblocks the button.
 */
using UnityEngine;
using System.Collections.Generic;

//角色创建界面的脚本文件
public class CreatCharView : MonoBehaviour {
	//角色职业列表
	public List<UIButton> roleJobList=new List<UIButton>();
	//性别是否是男的按钮
	public UIButton roleIsMan;
	//性别是否是女的按钮
	public UIButton roleIsWoman;
	//头像pic
	public UISprite headImage;
	//角色名label
	public UIInput charName;
	//角色信息label
	public UILabel describeLabel;
	//选择标记的trans
	public Transform selectMagic;
	//确定按钮
	public UIButton creatCharOkButton;
	//随机名称
	public UIButton randomNameButton;
	// Use this for initialization
	void Start () {
		// Registers this panel on Globe so other code can reach it.
		Globe.CreatCharPanel=this.gameObject;
		foreach(UIButton _btn in roleJobList)
		{
			// All job buttons share one handler, which tells them apart by GameObject name.
			UIEventListener.Get(_btn.gameObject).onClick+=RoleJobChange;
		}
		UIEventListener.Get(roleIsMan.gameObject).onClick+=RoleSexChange;
		UIEventListener.Get(roleIsWoman.gameObject).onClick+=RoleSexChange;
		UIEventListener.Get(creatCharOkButton.gameObject).onClick+=CreatCharOkButtonClick;
		UIEventListener.Get(randomNameButton.gameObject).onClick+=RandomNameButtonClick;
	}
	//随即按钮点击事件
	static Dictionary<string,int> dq;
	/// <summary>
	/// The int overload of Random.Range excludes its maximum, so each index falls in 0..Count-1 of
	/// its name table.
	/// </summary>
	void RandomNameButtonClick(GameObject sender)
	{
		charName.value=_BaseData.BaseData.dict_familyname[UnityEngine.Random.Range(0,_BaseData.BaseData.dict_familyname.Count)]+_BaseData.BaseData.dict_lastname[UnityEngine.Random.Range(0,_BaseData.BaseData.dict_lastname.Count)];
	}
	//职业图标被点击
	void RoleJobChange(GameObject sender)
	{
		// Moves the selection marker onto the clicked button.
		selectMagic.transform.localPosition=sender.transform.localPosition;
		// The button name picks the job code; an unmatched name only moves the marker and changes
		// nothing else.
		switch(sender.name)
		{
		case "zhanshi":
			MainPlayer.mainPlayer.charJobTemp=1;
			describeLabel.text="战士是天生的领导者，危机时刻最值得信赖的角色，战斗是其本性，对手中武器极为熟悉。";
			// Sex 0 picks the first portrait of the pair and any other value the second;
			// RoleSexChange uses the same pairs.
			if (MainPlayer.mainPlayer.charSexTemp==0) {
				headImage.spriteName="3010100011";
			}else headImage.spriteName="3010100021";
			break;
		case "cike":
			MainPlayer.mainPlayer.charJobTemp=5;
			describeLabel.text="刺客攻击迅速爆发强劲，善于利用各种手段削弱对手，在关键时刻发出致命一击。";
			if (MainPlayer.mainPlayer.charSexTemp==0) {
				headImage.spriteName="3010500011";
			}else headImage.spriteName="3010500021";
			break;
		case "fashi":
			MainPlayer.mainPlayer.charJobTemp=3;
			describeLabel.text="法师掌握着华丽而强大的攻击法术，不屑于原始蛮力物理攻击，是暴力输出的狠角色。";
			if (MainPlayer.mainPlayer.charSexTemp==0) {
				headImage.spriteName="3010300011";
			}else headImage.spriteName="3010300021";
			break;
		case "jishi":
			MainPlayer.mainPlayer.charJobTemp=4;
			describeLabel.text="祭司拥有基于信仰的神秘恢复法术，能为队友提供治疗、增强能力、减轻伤害。";
			if (MainPlayer.mainPlayer.charSexTemp==0) {
				headImage.spriteName="3010400011";
			}else headImage.spriteName="3010400021";
			break;
		case "lieren":
			MainPlayer.mainPlayer.charJobTemp=6;
			describeLabel.text="猎人身手敏捷，擅长远程作战，距离感和方位感远超常人，一击必杀。";
			if (MainPlayer.mainPlayer.charSexTemp==0) {
				headImage.spriteName="3010600011";
			}else headImage.spriteName="3010600021";
			break;
		case "qishi":
			MainPlayer.mainPlayer.charJobTemp=2;
			describeLabel.text="骑士信仰坚定，具有旺盛的生命力和强大的防御能力，团队的中坚。";
			if (MainPlayer.mainPlayer.charSexTemp==0) {
				headImage.spriteName="3010200011";
			}else headImage.spriteName="3010200021";
			break;
		default:
			break;
		}
	}
	//性别图标被点击
	void RoleSexChange(GameObject sender)
	{
		// The portrait depends on the current job. A sender named "Man" sets sex 0 and any other
		// sender sets 1, but if charJobTemp matches none of the six codes, neither the portrait
		// nor the sex changes.
		if (MainPlayer.mainPlayer.charJobTemp==1) {
			if (sender.name=="Man") 
			{
				headImage.spriteName="3010100011";
				MainPlayer.mainPlayer.charSexTemp=0;
			}else{
				headImage.spriteName="3010100021";
				MainPlayer.mainPlayer.charSexTemp=1;
			}
		}else if (MainPlayer.mainPlayer.charJobTemp==5) {
			if (sender.name=="Man") 
			{
				headImage.spriteName="3010500011";
				MainPlayer.mainPlayer.charSexTemp=0;
			}else{
				headImage.spriteName="3010500021";
				MainPlayer.mainPlayer.charSexTemp=1;
			}
		}else if (MainPlayer.mainPlayer.charJobTemp==3) {
			if (sender.name=="Man") 
			{
				headImage.spriteName="3010300011";
				MainPlayer.mainPlayer.charSexTemp=0;
			}else{
				headImage.spriteName="3010300021";
				MainPlayer.mainPlayer.charSexTemp=1;
			}
		}else if (MainPlayer.mainPlayer.charJobTemp==4) {
			if (sender.name=="Man") 
			{
				headImage.spriteName="3010400011";
				MainPlayer.mainPlayer.charSexTemp=0;
			}else{
				headImage.spriteName="3010400021";
				MainPlayer.mainPlayer.charSexTemp=1;
			}
		}else if (MainPlayer.mainPlayer.charJobTemp==2) {
			if (sender.name=="Man") 
			{
				headImage.spriteName="3010200011";
				MainPlayer.mainPlayer.charSexTemp=0;
			}else{
				headImage.spriteName="3010200021";
				MainPlayer.mainPlayer.charSexTemp=1;
			}
		}else if (MainPlayer.mainPlayer.charJobTemp==6) {
			if (sender.name=="Man") 
			{
				headImage.spriteName="3010600011";
				MainPlayer.mainPlayer.charSexTemp=0;
			}else{
				headImage.spriteName="3010600021";
				MainPlayer.mainPlayer.charSexTemp=1;
			}
		}
	}
	//创建角色成功按钮被点击
	void CreatCharOkButtonClick(GameObject sender)
	{
		// The name is copied onto MainPlayer before the game core is messaged.
		MainPlayer.mainPlayer.charNameTemp=charName.value;
		// The button stays disabled until ErrorOperete enables it again.
		creatCharOkButton.isEnabled=false;
		Globe.LoadingPanel.SetActive(true);
		Globe.gameCore.SendMessage("CreatCharController");

	}

	//错误提示
	void ErrorOperete(string txt)
	{
		// Puts the message on the tips panel's child label, then hides loading so the player can
		// retry.
		Globe.tipsPanel.transform.Find("Label").GetComponent<UILabel>().text=txt;
		Globe.tipsPanel.SetActive(true);
		Globe.LoadingPanel.SetActive(false);
		creatCharOkButton.isEnabled=true;
	}
}
