/*
 * Shows the character level-up popup and moves the new-player guide along around it.
 * InitCharLevelUp fills the before and after labels and, on certain guide steps, points the guide
 * at the close button and raises the shared guideStepCount. Closebuttonclick, wired to the close
 * button in Start, reads that raised step to point the guide at the next panel, then hides the
 * popup.
 */
using UnityEngine;

//这个控件负责人物升级成功后的逻辑处理
public class CharLevelUpView : MonoBehaviour {

	// Use this for initialization

	void Awake()
	{
		// Reparenting under the UI camera makes the following local position, scale and rotation
		// relative to it, placing the popup 55 units below its centre.
		this.gameObject.transform.parent = Globe.UICamera.transform;
		this.gameObject.transform.localPosition = new Vector3(0,-55,0);
		this.gameObject.transform.localScale = new Vector3(1f,1f,1f);
		this.gameObject.transform.localEulerAngles = new Vector3(0f,0f,0f);
	}
	//初始化人物升级信息
	public UILabel char_level_label;
	public UILabel char_tili_label;
	public UILabel pet_maxlavel_label;
	public GameObject closebutton;
	public void InitCharLevelUp()
	{
		// Raising the step here hands off to Closebuttonclick: 18, 62, 78 and 97 become 19, 63, 79
		// and 98 and match its first branch, while 33, 57, 73 and 92 become 34, 58, 74 and 93 and
		// match its second.
		if(MainPlayer.mainPlayer.guideStepCount==18
		   ||MainPlayer.mainPlayer.guideStepCount==33
		   ||MainPlayer.mainPlayer.guideStepCount==57
		   ||MainPlayer.mainPlayer.guideStepCount==62
		   ||MainPlayer.mainPlayer.guideStepCount==73
		   ||MainPlayer.mainPlayer.guideStepCount==78
		   ||MainPlayer.mainPlayer.guideStepCount==92
		   ||MainPlayer.mainPlayer.guideStepCount==97)
		{
			Globe.guide_View.CloseGuidePanel();
			Globe.guide_View.NewPlayerGuide(closebutton.transform,closebutton.transform.parent,MainPlayer.mainPlayer.guideStepCount);
			MainPlayer.mainPlayer.guideStepCount+=1;
		}
		
		// The earlier level is current minus one, so level 5 shows "4       5"; the pet max-level
		// label repeats the same pair.
		char_level_label.text = (MainPlayer.mainPlayer.charLevle-1)+"       "+MainPlayer.mainPlayer.charLevle;
		pet_maxlavel_label.text = (MainPlayer.mainPlayer.charLevle-1)+"       "+MainPlayer.mainPlayer.charLevle;
		// The earlier value is the current power minus 30, so 80 shows "50       80".
		char_tili_label.text = (MainPlayer.mainPlayer.charPowerCount - 30)+"       "+MainPlayer.mainPlayer.charPowerCount;
	}
	//点击确定按钮
	public void Closebuttonclick(GameObject _obj)
	{
		// The two step sets share no value, so once one branch raises the step the other cannot
		// also fire on the same click.
		if(MainPlayer.mainPlayer.guideStepCount==19
		   ||MainPlayer.mainPlayer.guideStepCount==63
		   ||MainPlayer.mainPlayer.guideStepCount==79
		   ||MainPlayer.mainPlayer.guideStepCount==98)
		{
			Globe.guide_View.CloseGuidePanel();
			Globe.guide_View.NewPlayerGuide(Globe.MainPanel.transform.Find("MoneyPanel/RightFunction/RightCheckbox"),Globe.MainPanel.transform.Find("MoneyPanel/RightFunction/RightCheckbox").parent,MainPlayer.mainPlayer.guideStepCount);
			MainPlayer.mainPlayer.guideStepCount+=1;
		}
		
		if(MainPlayer.mainPlayer.guideStepCount==34
		   ||MainPlayer.mainPlayer.guideStepCount==58
		   ||MainPlayer.mainPlayer.guideStepCount==74
		   ||MainPlayer.mainPlayer.guideStepCount==93)
		{
			Globe.guide_View.CloseGuidePanel();
			Globe.guide_View.NewPlayerGuide(Globe.AccountPanel.transform.Find("returnButton"),Globe.AccountPanel.transform.Find("returnButton").parent,MainPlayer.mainPlayer.guideStepCount);
			MainPlayer.mainPlayer.guideStepCount+=1;
		}
		this.gameObject.SetActive(false);
	}
	void Start () {
		UIEventListener.Get(closebutton).onClick+=Closebuttonclick;
	}
	// Update is called once per frame
	void Update () {
	
	}
}
