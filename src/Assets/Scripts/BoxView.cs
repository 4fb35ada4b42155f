/*
 * Runs the card-draw stand UI. Awake places the panel under the UI camera, Start wires the
 * buttons, and the free-draw label shows either the count out of 5 or a cooldown. Each draw button
 * stores the once-or-ten mode on the shared MainPlayer, shows the loading panel and sends
 * "DoOpenBoxController" to the game core. BoxResultOpen then reads the parallel result lists on
 * MainPlayer (boxItemType, boxItemId, boxItemCount, boxPetTypeList) into the single slot or the
 * ten-slot lists, and opens the new-pet panel when a pet came up. The new-player guide moves
 * guideStepCount from 3 to 4 on open, 4 to 5 on result, on to 7 at OK, and hands back to the main
 * panel on close.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 抽卡台挂载控件 
public class BoxView : MonoBehaviour {
	//抽卡结果界面
	public GameObject resultPanel;
	//免费次数
	public UILabel freeCountLabel;
	//价格
	public UILabel oncePrice;
	//包打开按钮
	public UIButton openOnceButton;
	public UIButton openTenTimesButton;
	//再抽一次按钮
	public UIButton oneAgainButton;
	//结果展示的确定按钮
	public UIButton okButton;
	//关闭按钮
	public UIButton closeButton;

	//道具panel
	public GameObject itemPanel;
	//道具
	//道具品质
	public UISprite quality;
	//道具图片
	public UISprite icon;
	/// <summary>
	/// Marker that is shown only when the item's type string starts with "2".
	/// </summary>
	public GameObject type;
	/// <summary>
	/// Stack count of the single result, left blank when the count is 1.
	/// </summary>
	public UILabel count;
	//多次道具
	public List<UISprite> qualityList=new List<UISprite>();
	public List<UISprite> iconList=new List<UISprite>();
	public List<GameObject> typeList=new List<GameObject>();
	public List<UILabel> countList=new List<UILabel>();

	//灯泡
	public GameObject boxClose;
	//结果界面
	public UILabel againCouponLabel;
	// Use this for initialization
	void Awake()
	{
		// Reparents under the UI camera and resets position, scale and rotation, so the panel sits
		// at the camera origin with nothing carried over from its old parent.
		this.gameObject.transform.parent = Globe.UICamera.transform;
		this.gameObject.transform.localPosition = Vector3.zero;
		this.gameObject.transform.localScale = new Vector3(1f,1f,1f);
		this.gameObject.transform.localEulerAngles = new Vector3(0f,0f,0f);
	}
	void Start () {
		// Handlers are added in Start, which Unity runs once per component, so hiding and showing
		// the panel again does not subscribe them twice.
		UIEventListener.Get(openOnceButton.gameObject).onClick+=OpenBoxOnce;
		UIEventListener.Get(openTenTimesButton.gameObject).onClick+=OpenBoxTenTimes;
		UIEventListener.Get(oneAgainButton.gameObject).onClick+=OneAgainButtonClicl;
		UIEventListener.Get(okButton.gameObject).onClick+=OkButtonClick;
		UIEventListener.Get(closeButton.gameObject).onClick+=CloseButtonClick;
		//免费刷新
		PublicStaticFunction._functionRefresh+=FunctionRefresh;
	}
	//免费次数和时间刷新
	void FunctionRefresh()
	{
		// Labels are rewritten only once the cooldown is over; while it runs, freeCountLabel is
		// left to the TimeCount started in BoxOpenInit.
		if (MainPlayer.mainPlayer.boxFreeTimeLimit<=0) {
			freeCountLabel.text="免费次数："+MainPlayer.mainPlayer.boxFreeCount+"/5";
			if (MainPlayer.mainPlayer.boxFreeCount>0) {
				oncePrice.text="免费";
			}
		}
	}
	//角色打开抽卡台
	void BoxOpenInit()
	{
		// This branch is taken when there is no cooldown or no free draws left. For example, a
		// count of 0 with a limit of 120 still lands here and shows "免费次数：0/5" with price 200.
		if (MainPlayer.mainPlayer.boxFreeTimeLimit==0||MainPlayer.mainPlayer.boxFreeCount==0) {
			freeCountLabel.text="免费次数："+MainPlayer.mainPlayer.boxFreeCount+"/5";
			if (MainPlayer.mainPlayer.boxFreeCount>0) {
				oncePrice.text="免费";
			}else
				oncePrice.text="200";
		}else{
			// Counts down boxFreeTimeLimit on the label with the cooldown prefix and calls
			// TimeCountOver when it ends.
			freeCountLabel.GetComponent<TimeCount>().TimeCountStart(MainPlayer.mainPlayer.boxFreeTimeLimit,"免费冷却时间：",TimeCountOver);
			oncePrice.text="200";
		}
		// Guide step 3 points at the single-draw button and moves the step to 4, which
		// BoxResultOpen checks for.
		if (MainPlayer.mainPlayer.guideStepCount==3) 
		{
			Globe.guide_View.NewPlayerGuide(openOnceButton.transform,openOnceButton.transform.parent,3);
			MainPlayer.mainPlayer.guideStepCount+=1;
		}
		// Stamps the shared static viewEndTime with the time the stand was opened.
		MainPlayer.viewEndTime=System.DateTime.Now;
	}
	//免费冷却CD时间到了后执行该方法
	void TimeCountOver(object obj=null)
	{
		// The optional object parameter lets this method serve as the TimeCount callback. It puts
		// back the free price and the count text.
		if (MainPlayer.mainPlayer.boxFreeCount>0) {
			oncePrice.text="免费";
		}
		freeCountLabel.text="免费次数："+MainPlayer.mainPlayer.boxFreeCount+"/5";
	}
	//点击抽一次包
	void OpenBoxOnce(GameObject sender)
	{
		// The loading panel stays up until BoxResultOpen hides it.
		Globe.LoadingPanel.SetActive(true);
		// The mode is kept on MainPlayer so the game core and BoxResultOpen read the same value.
		MainPlayer.mainPlayer.boxOpenOnceOrNo=_BaseData.BoxIsOnce.Once;
		Globe.gameCore.SendMessage("DoOpenBoxController");
	}
	//抽十次包
	void OpenBoxTenTimes(GameObject sender)
	{
		Globe.LoadingPanel.SetActive(true);
		MainPlayer.mainPlayer.boxOpenOnceOrNo=_BaseData.BoxIsOnce.Ten;
		Globe.gameCore.SendMessage("DoOpenBoxController");
	}
	//再抽一次
	void OneAgainButtonClicl(GameObject sender)
	{
		Globe.LoadingPanel.SetActive(true);
		resultPanel.SetActive(false);
		// Mode is not set here, so "again" repeats whichever draw, once or ten, was done last.
		Globe.gameCore.SendMessage("DoOpenBoxController");
	}
	//抽卡成功后打开结果界面
	IEnumerator BoxResultOpen()
	{
		// Hides the loading panel, then fills the result view according to the stored mode.
		Globe.LoadingPanel.SetActive(false);
		//单次抽取
		if (MainPlayer.mainPlayer.boxOpenOnceOrNo==_BaseData.BoxIsOnce.Once) {
			// Button text and price label match the single mode.
			oneAgainButton.transform.Find("Label").GetComponent<UILabel>().text="再抽一次";
			againCouponLabel.text="200";
			itemPanel.SetActive(false);
			// Shows the single slot (the parent of quality) and hides the ten-slot panel.
			quality.transform.parent.gameObject.SetActive(true);
			//获得道具
			if (MainPlayer.mainPlayer.boxItemType[0]==_BaseData.BagItemType.道具) {
				quality.spriteName=_BaseData.BaseData.dict_ItemData[MainPlayer.mainPlayer.boxItemId[0]].itemQuality.ToString();
				icon.spriteName=_BaseData.BaseData.dict_ItemData[MainPlayer.mainPlayer.boxItemId[0]].itemIcon;
				count.gameObject.SetActive(true);
				// A count of 1 shows an empty label, so only stacks show a number.
				if (MainPlayer.mainPlayer.boxItemCount[0]==1) {
					count.text=string.Empty;
				}else{
					count.text=MainPlayer.mainPlayer.boxItemCount[0].ToString();
				}
				// Marker is on when the first character of the item's itemType string is "2".
				if (_BaseData.BaseData.dict_ItemData[MainPlayer.mainPlayer.boxItemId[0]].itemType.ToString().Substring(0,1)=="2") {
					type.SetActive(true);
				}else
					type.SetActive(false);
			}else{//获得宠物
				// The new-pet panel is created from the prefab on first use and reused after that;
				// both paths call InitView with the first pet type and send "AutoClick".
				if (Globe.GetNewPetPanel==null) {
					Globe.GetNewPetPanel=(GameObject)Instantiate(Globe.allUiObject["GetNewPetPanel"]);
					Globe.GetNewPetPanel.transform.parent=Globe.UICamera.transform;
					Globe.GetNewPetPanel.transform.localPosition=Vector3.zero;
					Globe.GetNewPetPanel.transform.localScale=new Vector3(1f,1f,1f);
					Globe.GetNewPetPanel.transform.localEulerAngles=new Vector3(0f,0f,0f);
					Globe.GetNewPetPanel.GetComponent<GetNewPetView>().InitView(MainPlayer.mainPlayer.boxPetTypeList[0],new Vector3(567f,225f,0f),"box");
					Globe.GetNewPetPanel.SendMessage("AutoClick");
				}else{
					Globe.GetNewPetPanel.SetActive(true);
					Globe.GetNewPetPanel.GetComponent<GetNewPetView>().InitView(MainPlayer.mainPlayer.boxPetTypeList[0],new Vector3(567f,225f,0f),"box");
					Globe.GetNewPetPanel.SendMessage("AutoClick");
				}
				// Pet quality and icon come from dict_PetConfig, using the same boxItemId entry.
				quality.spriteName=_BaseData.BaseData.dict_PetConfig[MainPlayer.mainPlayer.boxItemId[0]].quality.ToString();
				icon.spriteName=_BaseData.BaseData.dict_PetConfig[MainPlayer.mainPlayer.boxItemId[0]].petIcon;
				type.SetActive(false);
				count.gameObject.SetActive(false);
			}
		}else if (MainPlayer.mainPlayer.boxOpenOnceOrNo==_BaseData.BoxIsOnce.Ten) {//10次抽取
			oneAgainButton.transform.Find("Label").GetComponent<UILabel>().text="再抽十次";
			againCouponLabel.text="1800";
			itemPanel.SetActive(true);
			quality.transform.parent.gameObject.SetActive(false);
			// Loops over boxItemId.Count only; slots past that count keep whatever they showed
			// before.
			for (int i=0; i < MainPlayer.mainPlayer.boxItemId.Count; i++) {
				if (MainPlayer.mainPlayer.boxItemType[i]==_BaseData.BagItemType.道具) {
					qualityList[i].spriteName=_BaseData.BaseData.dict_ItemData[MainPlayer.mainPlayer.boxItemId[i]].itemQuality.ToString();
					iconList[i].spriteName=_BaseData.BaseData.dict_ItemData[MainPlayer.mainPlayer.boxItemId[i]].itemIcon;
					countList[i].gameObject.SetActive(true);
					if (MainPlayer.mainPlayer.boxItemCount[i]==1) {
						countList[i].text=string.Empty;
					}else{
						countList[i].text=MainPlayer.mainPlayer.boxItemCount[i].ToString();
					}
					if (_BaseData.BaseData.dict_ItemData[MainPlayer.mainPlayer.boxItemId[i]].itemType.ToString().Substring(0,1)=="2") {
						typeList[i].SetActive(true);
					}else
						typeList[i].SetActive(false);
				}else{
					qualityList[i].spriteName=_BaseData.BaseData.dict_PetConfig[MainPlayer.mainPlayer.boxItemId[i]].quality.ToString();
					iconList[i].spriteName=_BaseData.BaseData.dict_PetConfig[MainPlayer.mainPlayer.boxItemId[i]].petIcon;
					countList[i].gameObject.SetActive(false);
					typeList[i].SetActive(false);
				}
			}
			// Only the first entry of boxPetTypeList is shown, even if the draw gave several pets.
			if (MainPlayer.mainPlayer.boxPetTypeList.Count!=0) {
				if (Globe.GetNewPetPanel==null) {
					Globe.GetNewPetPanel=(GameObject)Instantiate(Globe.allUiObject["GetNewPetPanel"]);
					Globe.GetNewPetPanel.transform.parent=Globe.UICamera.transform;
					Globe.GetNewPetPanel.transform.localPosition=Vector3.zero;
					Globe.GetNewPetPanel.transform.localScale=new Vector3(1f,1f,1f);
					Globe.GetNewPetPanel.transform.localEulerAngles=new Vector3(0f,0f,0f);
					Globe.GetNewPetPanel.GetComponent<GetNewPetView>().InitView(MainPlayer.mainPlayer.boxPetTypeList[0],new Vector3(567f,225f,0f),"box");
					Globe.GetNewPetPanel.SendMessage("AutoClick");
				}else{
					Globe.GetNewPetPanel.SetActive(true);
					Globe.GetNewPetPanel.GetComponent<GetNewPetView>().InitView(MainPlayer.mainPlayer.boxPetTypeList[0],new Vector3(567f,225f,0f),"box");
					Globe.GetNewPetPanel.SendMessage("AutoClick");
				}
			}
		}
		// Waits for the end of the frame before hiding boxClose's parent and showing the result
		// panel.
		yield return new WaitForEndOfFrame();
		boxClose.transform.parent.gameObject.SetActive(false);
		resultPanel.SetActive(true);
		// Guide step 4 moves the pointer from the draw button to the OK button.
		if (MainPlayer.mainPlayer.guideStepCount==4)
		{
			Globe.guide_View.CloseGuidePanel();
			Globe.guide_View.NewPlayerGuide(okButton.transform,okButton.transform.parent,4);
			MainPlayer.mainPlayer.guideStepCount+=1;
		}
	}
	//结果面板的确定按钮
	void OkButtonClick(GameObject sender)
	{
		// The two checks run in order in one click. At step 5 the first block raises the step to
		// 6, so the second block also runs and leaves it at 7.
		if (MainPlayer.mainPlayer.guideStepCount==5) 
		{
			Globe.guide_View.CloseGuidePanel();
			Globe.guide_View.NewPlayerGuide(null,null,5);
			MainPlayer.mainPlayer.guideStepCount+=1;
		}
		if (MainPlayer.mainPlayer.guideStepCount==6) 
		{
			Globe.guide_View.CloseGuidePanel();
			Globe.guide_View.NewPlayerGuide(closeButton.transform,closeButton.transform.parent,6);
			MainPlayer.mainPlayer.guideStepCount+=1;
		}
		resultPanel.SetActive(false);
	}
	//关闭抽卡台
	void CloseButtonClick(GameObject sender)
	{
		// At step 7 the guide closes and the main panel is told to continue its own guide.
		if (MainPlayer.mainPlayer.guideStepCount==7)
		{
			Globe.guide_View.CloseGuidePanel();
			Globe.MainPanel.SendMessage("NewPlayerGuideFunction");
		}
		// Deactivating the object triggers OnDisable.
		this.gameObject.SetActive(false);
	}
	//控件失效函数
	void OnDisable()
	{
		// DontRequireReceiver avoids an error when nothing on the main panel handles
		// "RightFunctionOpen".
		Globe.MainPanel.SendMessage("RightFunctionOpen",SendMessageOptions.DontRequireReceiver);
	}
}
