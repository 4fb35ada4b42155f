/*
 * Runs the player's info panel. RoleBaseInfoOpen fills the head image, experience, id and guild
 * labels from MainPlayer.mainPlayer, and the buttons wired in Start handle account switching, two
 * features that are not open yet, and a code exchange. The exchange sends the typed value through
 * gameCore, and ExChangeSucceed closes the panel when the reply arrives by message.
 */
using UnityEngine;
using System.Collections.Generic;
using _BaseData;
using anysdk;

public class RoleBaseInfoView : MonoBehaviour
{
    public InitHeadImageView headImageInfo;
    public UILabel expLabel;
    public UILabel maxPetLv;
    public UILabel idLabel;
    public UILabel unionNameLabel;
    public UILabel unionIdLabel;

    public UIButton exChangeButton;
    public GameObject exChangePanel;
    public UIInput exChangeNumberInput;
    public UIButton exChangeChanelButton;
    public UIButton exChangeOkButton;
    public UIButton changeCharNameButton;
    public UIButton settingButton;
    public UIButton quitGameButton;//退出游戏


    void Awake()
    {

        gameObject.transform.parent = Globe.UICamera.transform;
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.transform.localScale = new Vector3(1, 1, 1);
        gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);

    }

    // Use this for initialization
    void Start() {
        UIEventListener.Get(exChangeButton.gameObject).onClick += OpenExChangePanel;
        UIEventListener.Get(exChangeOkButton.gameObject).onClick += ExChangeOkButtonClick;
        UIEventListener.Get(changeCharNameButton.gameObject).onClick += ChangeCharNameButtonClick;
        UIEventListener.Get(settingButton.gameObject).onClick += SettingButtonClick;
        UIEventListener.Get(quitGameButton.gameObject).onClick += QuitGameButtonButtonClick;
    }
    /// <summary>
    /// 退出游戏
    /// </summary>
    /// <param name="go"></param>
    void QuitGameButtonButtonClick(GameObject go)
    {
        // Account switching goes through AnySDK only when the current platform reports support;
        // otherwise a tip tells the player to switch at login.
        if (AnySDKUser.getInstance().isFunctionSupported("accountSwitch"))
        {
            
            AnySDKUser.getInstance().callFuncWithParam("accountSwitch", (List<AnySDKParam>)null);
        }
        else
        {
            // Uses the same two-item list shape as the other tips in this class: the message
            // first, then "0".
            List<string> texts = new List<string>();
            texts.Add("此平台不支持切换帐号，请在登录时进行切换帐号");
            texts.Add("0");
            Globe.MainPanel.SendMessage("OpereteTips", texts);
        }
    }

    /// <summary>
    /// 设置
    /// </summary>
    /// <param name="go"></param>
    void SettingButtonClick(GameObject go)
    {
        List<string> temp = new List<string>();
        temp.Add("暂未开放，敬请期待");
        temp.Add("0");
        Globe.MainPanel.SendMessage("OpereteTips", temp);
    }
    void ChangeCharNameButtonClick(GameObject go)
    {
        List<string> temp = new List<string>();
        temp.Add("暂未开放，敬请期待");
        temp.Add("0");
        Globe.MainPanel.SendMessage("OpereteTips", temp);
    }
    private void OpenExChangePanel(GameObject sender)
    {
        exChangePanel.SetActive(true);
    }

    private void ExChangeOkButtonClick(GameObject sender)
    {
        // Stored on the shared player before the message, since ExChangeController is given no
        // argument.
        MainPlayer.mainPlayer.exChangeNumber = exChangeNumberInput.value;
        Globe.LoadingPanel.SetActive(true);
        Globe.gameCore.SendMessage("ExChangeController");
    }

    private void ExChangeSucceed()
    {
        Globe.LoadingPanel.SetActive(false);
        // Resets the input to its placeholder text, so the next opening shows no old code.
        exChangeNumberInput.value = exChangeNumberInput.defaultText;
        exChangePanel.SetActive(false);
    }


    private void RoleBaseInfoOpen()
    {
        headImageInfo.InitHeadImage(MainPlayer.mainPlayer.charJob, MainPlayer.mainPlayer.charSex, MainPlayer.mainPlayer.charLevle, MainPlayer.mainPlayer.charName, MainPlayer.mainPlayer.vip_level);
        // Shows current experience against the requirement for the current level from
        // dict_charUpLevelExp, e.g. "350/1000".
        expLabel.text = MainPlayer.mainPlayer.charExp + "/" + BaseData.dict_charUpLevelExp[MainPlayer.mainPlayer.charLevle];
        // The max pet level label shows the character level itself.
        maxPetLv.text = MainPlayer.mainPlayer.charLevle.ToString();
        idLabel.text = MainPlayer.mainPlayer.charID.ToString();

        // A guild id of 0 means no guild. Both labels then show the same "no guild yet" text, and
        // myUnionData is not read.
        if (MainPlayer.mainPlayer.unionId == 0)
        {
            unionIdLabel.text = "暂时没有公会";
            unionNameLabel.text = "暂时没有公会";
        }
        else
        {
            unionIdLabel.text = MainPlayer.mainPlayer.unionId.ToString();
            unionNameLabel.text = MainPlayer.mainPlayer.myUnionData.union_Name;
        }

    }

}
