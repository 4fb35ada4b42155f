/*
 * Drives the expedition stage picker. Each stage button and its label's parent are named with a
 * configuration key, and clicking either opens a detail panel built from the stage, monster and
 * drop tables. The detail panel's select button is renamed to the same key, so its own click
 * stores that key on the player and asks the game core to save the expedition monster setup.
 */
using UnityEngine;
using System.Collections.Generic;

//这个控件负责远征打开选择关卡界面的逻辑处理
public class BaseWarSelectBaseView : MonoBehaviour { 
	public List<UILabel> baseWarNameLabel;
	public List<UIButton> baseWarButton;
	//选择基地面板
	public GameObject selectBaseWarPanel;
	//选择基地名称label
	public UILabel selectBaseWarNameLabel;
	//选择基地的头pic
	public UISprite selectBaseWarIcon;
	//选择基地的文本
	public UILabel selectBaseWarDescribeLabel;
	//获得金币label
	public UILabel selectBaseWarGetGoldLabel;
	//获得勇士卷轴label
	public UILabel selectBaseWarGetCouponLabel;
	//选择基地的领地所属
	public UILabel selectBaseWarUnionNameLabel;
	//怪物卡牌
	public InitPetCardView selectBaseWarMonsterPetCard;
	//获得的道具
	public List<InitEquipItemView> selectBaseWarGetEquip = new List<InitEquipItemView>();
	//选择按钮
	public UIButton selectBaseWarSelectButton;
	//守关怪物特效
	GameObject bossMagic;
	
	void Awake()
	{
		this.gameObject.transform.parent = Globe.UICamera.transform;
		this.gameObject.transform.localPosition = Vector3.zero;
		this.gameObject.transform.localScale = new Vector3(1f,1f,1f);
		this.gameObject.transform.localEulerAngles = new Vector3(0f,0f,0f);
	}
	void Start () {
		// baseWarNameLabel is indexed by the button count, so it needs at least as many entries as
		// baseWarButton.
		for (int i=0; i < baseWarButton.Count; i++) 
		{
			UIEventListener.Get(baseWarButton[i].gameObject).onClick+=OpenSeletct;
			UIEventListener.Get(baseWarNameLabel[i].transform.parent.gameObject).onClick+=OpenSeletct;
		}
		UIEventListener.Get(selectBaseWarSelectButton.gameObject).onClick+=SelectBaseWarSelectButtonClick;
	}
	#region 打开选择关卡界面
	//打开成功后刷新界面选择
	void OpenSucceed()
	{
		int i=0;
		// Slots are filled in the dictionary's enumeration order, and each button and label parent
		// gets its key as text, which OpenSeletct later parses back to an int; both lists need at
		// least as many slots as there are configuration entries.
		foreach(KeyValuePair<int,_BaseData.UnionBaseWarConf> kv_pair in _BaseData.BaseData.dict_UnionBaseWarConfig)
		{
			baseWarNameLabel[i].text=kv_pair.Value.baseWarName;
			baseWarNameLabel[i].transform.parent.name=kv_pair.Key.ToString();
			baseWarButton[i].name=kv_pair.Key.ToString();
			i++;
		}
	}
	//点击选择某一关按钮
	void OpenSeletct(GameObject sender)
	{
		// The effect is created once and kept in bossMagic, so later clicks reuse it instead of
		// stacking copies under the card.
		if (Globe.allMagicObject.ContainsKey("T220054")&&bossMagic==null)
		{
			bossMagic=(GameObject)Instantiate(Globe.allMagicObject["T220054"],selectBaseWarMonsterPetCard.transform.position,selectBaseWarMonsterPetCard.transform.rotation);
			bossMagic.transform.localEulerAngles=new Vector3(0f,0f,0f);
			bossMagic.transform.parent=selectBaseWarMonsterPetCard.transform;
			bossMagic.transform.localPosition=new Vector3(-1.92f,0.24f,0f);
			bossMagic.transform.localScale=new Vector3(390f,360f,360f);
		}
		// Copying the stage key onto the select button is how SelectBaseWarSelectButtonClick
		// learns which stage was chosen.
		selectBaseWarSelectButton.name=sender.name;
		//基地数据
		_BaseData.UnionBaseWarConf _tmpStrongPointConf=_BaseData.BaseData.dict_UnionBaseWarConfig[int.Parse(sender.name)];
		//援军列表
		_BaseData.UnionActivityMonsterConf _tmpMonsterConf=_BaseData.BaseData.dict_UnionStrongPointMonsterConfig[_tmpStrongPointConf.monsterId];
		//守关卡牌
		_BaseData.PetCard _card=_BaseData.BaseData.dict_MonsterInfoConfig[_tmpStrongPointConf.monsterId];
		//关卡名字
		selectBaseWarNameLabel.text=_tmpStrongPointConf.baseWarName;
		//基地描述
		selectBaseWarDescribeLabel.text=_tmpStrongPointConf.baseWarDescribe;
		//获得物品
		selectBaseWarGetCouponLabel.text=_BaseData.BaseData.dict_UnionDropConfig[_tmpMonsterConf.win_drop].donate.ToString();
		selectBaseWarGetGoldLabel.text=_BaseData.BaseData.dict_UnionDropConfig[_tmpMonsterConf.win_drop].gold.ToString();
		selectBaseWarIcon.spriteName=_tmpStrongPointConf.icon;
		// Every reward slot is hidden first, so slots left over from a stage with more rewards do
		// not stay visible.
		for (int i=0; i < selectBaseWarGetEquip.Count; i++) 
		{
			selectBaseWarGetEquip[i].gameObject.SetActive(false);
		}
		int k=0;
		// Only the first entry of the win drop list is shown, one slot per item id and count pair;
		// selectBaseWarGetEquip needs as many slots as that drop has items.
		foreach(KeyValuePair<int,int> kv_pair in _BaseData.BaseData.dict_DropConfig[_BaseData.BaseData.dict_UnionDropConfig[_tmpMonsterConf.win_drop].dropList[0]].drop_item)
		{
			selectBaseWarGetEquip[k].gameObject.SetActive(true);
			selectBaseWarGetEquip[k].InitItem(kv_pair.Key,kv_pair.Value);
			k++;
		}
		//领地所属
		if (_tmpStrongPointConf.ownUnionName=="0") {
			selectBaseWarUnionNameLabel.text="未被占领";
		}else{
			selectBaseWarUnionNameLabel.text=_tmpStrongPointConf.ownUnionName;
		}
		//初始化怪物卡牌
		selectBaseWarMonsterPetCard.InitPetCard(_card.name,_card.quality,_card.property,_card.petModel,_card.grade,_card.levle);
		selectBaseWarPanel.SetActive(true);
	}
	//选择怪物按钮点击
	void SelectBaseWarSelectButtonClick(GameObject sender)
	{
		// The key parsed here is the stage key that OpenSeletct copied onto this button's name.
		MainPlayer.mainPlayer.baseWarSelectBase=int.Parse(sender.name);
		Globe.gameCore.SendMessage("SaveExpeditionMonsterController","baseWar");
	}
	//选择基地界面关闭
	void SelectSucceed()
	{
		selectBaseWarPanel.SetActive(false);
	}
	#endregion
}
