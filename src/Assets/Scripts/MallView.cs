/*
 * Drives a mall screen that shows the player's VIP progress, builds a grid of mall items from
 * configuration, and reports in-app purchase events to the AnySDK analytics plugin. MallOpen fills
 * the VIP labels and animates the slider through iTween, which feeds UpdateValueDisplay, and it
 * creates the item rows only on the first open. Payment results arrive as a message string in
 * IAPExternalCall, which forwards them to OnChargeSuccess or OnChargeFail; both read the shared
 * order_id field. buyMallItem is set in payForProduct and read by OnChargeRequest, so it must be
 * set first.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using anysdk;
using _BaseData;

public class MallView : MonoBehaviour 
{

    public UIButton privilegeButton;
    public Transform mallItemPanel;
    public UIGrid grid;
    public UILabel currentVipLvLabel;
    public UILabel nextVipLvLabel;
    public UISlider slider;
    public UILabel needRMBLabel;    
    public GameObject instanceObj;
    private float sliderValueTemp;
    private string order_id;
    private MallConf buyMallItem;
    /// <summary>
    /// Reparents the panel under the UI camera and resets its local transform, so it sits at the
    /// camera origin at unit scale whatever the prefab stored.
    /// </summary>
    void Awake()
    {
        gameObject.transform.parent = Globe.UICamera.transform;
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        gameObject.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
    }
    void Start()
    {
        // Payment results are delivered by method name, so this string must match IAPExternalCall
        // exactly.
        AnySDKIAP.getInstance().setListener(this, "IAPExternalCall");
        UIEventListener.Get(privilegeButton.gameObject).onClick += PrivilegeButtonClick;
    }
	//支付回调
    void IAPExternalCall(string msg)
    {
        // A missing "code" or "msg" key throws from the dictionary indexer, and a non-numeric code
        // throws from Convert.ToInt32.
        Dictionary<string, string> retDic = AnySDKUtil.stringToDictionary(msg);
        int retCode = System.Convert.ToInt32(retDic["code"]);
        string msgStr = retDic["msg"];
        switch (retCode)
        {
            case 0:
                OnChargeSuccess();
                Globe.MainPanel.SendMessage("ErrorOperete", "恭喜你！充值成功，请稍后在游戏中查询，谢谢!");
                // Only the success path reopens the mall, which refreshes the VIP labels and
                // slider from the player's values.
                MallOpen();
                break;
            case 1:
                OnChargeFail("支付失败");
                Globe.MainPanel.SendMessage("ErrorOperete", "支付失败！");                
                break;
            case 2:
                OnChargeFail("取消支付");                
                break;
            case 3:
                OnChargeFail("支付超时");
                break;
            case 4:
                OnChargeFail("支付信息不完整");
                break;
            // Code 7 and any unlisted code send no analytics event and show nothing.
            case 7:
                break;
            default:
                break;
        }
    }

    void OnChargeRequest()
    {
        // buyMallItem must already be set, or the field reads below throw NullReferenceException.
        Dictionary<string, string> dicOnChargeRequest = new Dictionary<string, string>();
        dicOnChargeRequest["Order_Id"] = order_id;
        dicOnChargeRequest["Product_Name"] = buyMallItem.mall_name;
        dicOnChargeRequest["Currency_Amount"] = buyMallItem.need_rmb.ToString();
        dicOnChargeRequest["Currency_Type"] = "CNY";
        dicOnChargeRequest["Payment_Type"] = AnySDK.getInstance().getChannelId();
        // The virtual amount is gift plus coupon; for example 60 gift and 6 coupon gives "66".
        dicOnChargeRequest["Virtual_Currency_Amount"] = (buyMallItem.gift + buyMallItem.coupon).ToString();
        AnySDKParam param = new AnySDKParam(dicOnChargeRequest);
        AnySDKAnalytics.getInstance().callFuncWithParam("onChargeRequest", param);
    }

    void OnChargeSuccess()
    {
        AnySDKParam param = new AnySDKParam(order_id);
        AnySDKAnalytics.getInstance().callFuncWithParam("onChargeSuccess", param);
    }
    void OnChargeFail(string _result)
    {
        Dictionary<string, string> dicOnChargeFail
          = new Dictionary<string, string>();
        dicOnChargeFail["Order_Id"] = order_id;
        dicOnChargeFail["Fail_Reason"] = _result;
        AnySDKParam param = new AnySDKParam(dicOnChargeFail);
        AnySDKAnalytics.getInstance().callFuncWithParam("onChargeFail", param);
    }

    void MallOpen()
    {
        Globe.SetLoadingPanelInAtive();
        // Level 9 is handled as the top level: there is no next-level text and the slider animates
        // to full (1).
        if (MainPlayer.mainPlayer.vip_level == 9)
        {
            currentVipLvLabel.text = "VIP " + MainPlayer.mainPlayer.vip_level.ToString();
            nextVipLvLabel.text = string.Empty;
            needRMBLabel.text = string.Empty;
            iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 1, "onUpdate", "UpdateValueDisplay"));
        }
        else
        {
            currentVipLvLabel.text = "VIP "+MainPlayer.mainPlayer.vip_level.ToString();
            // The remaining amount is the next level's need_rmb minus cost_rmb; for example need
            // 100 and spent 30 shows 70. The next level must exist in dict_vipPrivilegeConfig, or
            // the indexer throws.
            needRMBLabel.text = "再充值  [8dffff]" + (BaseData.dict_vipPrivilegeConfig[MainPlayer.mainPlayer.vip_level + 1].need_rmb - MainPlayer.mainPlayer.cost_rmb) + "元[-]  即可成为";
            nextVipLvLabel.text = "VIP " + (MainPlayer.mainPlayer.vip_level + 1).ToString();
            // The next-level label is moved to needRMBLabel's x plus its width plus 13, so it
            // follows text whose width changes with the amount.
            nextVipLvLabel.transform.localPosition = new Vector3(needRMBLabel.transform.localPosition.x + needRMBLabel.width + 13, nextVipLvLabel.transform.localPosition.y, 0);
            // The casts to float avoid integer division; 30/100 animates the slider from 0 to 0.3.
            iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", (float)MainPlayer.mainPlayer.cost_rmb / (float)BaseData.dict_vipPrivilegeConfig[MainPlayer.mainPlayer.vip_level + 1].need_rmb, "time", 1, "onUpdate", "UpdateValueDisplay"));
        }
        // Rows are built only while the panel has no children, so reopening after a charge does
        // not duplicate them.
        if (mallItemPanel.childCount == 0)
        {
            foreach (KeyValuePair<int, MallConf> item in BaseData.dict_MallConfig)
            {
                GameObject instanceTempObj = (GameObject) Instantiate(instanceObj);
                instanceTempObj.transform.parent = mallItemPanel;
                instanceTempObj.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                instanceTempObj.transform.localPosition = new Vector3(0f, 0f, 0f);
                instanceTempObj.transform.localScale = new Vector3(1f, 1f, 1f);
                instanceTempObj.GetComponent<InitMallItemView>().InitView(item.Value);
                if (item.Value.isrecommend == 1)
                {
                    // The name is (1 - isrecommend) followed by the key, so recommended items get
                    // prefix "0" and others "1". For example, recommended key 5 becomes "05" and
                    // plain key 3 becomes "13", which places recommended items first when sorted
                    // by name.
                    instanceTempObj.name = (1-item.Value.isrecommend).ToString() + item.Key.ToString();//如果是推荐的，利用推荐的标识符重新排列list中的顺序
                }
                else
                    instanceTempObj.name = (1 - item.Value.isrecommend).ToString() + item.Key.ToString();
                UIEventListener.Get(instanceTempObj).onClick += BuyMallGoods; 
                // Flags NGUI's UIGrid to lay out its children again now that a new row was added.
                grid.repositionNow = true;
            }
        }
    }
    void BuyMallGoods(GameObject sender)
	{
		// Any item click shows this tip with type "0" instead of starting a payment.
		List<string> arrList = new List<string>();
        arrList.Add("充值功能暂未开放");
        arrList.Add("0");//tips提示类型为正常tips
        Globe.MainPanel.SendMessage("OpereteTips", arrList);
    }

    void payForProduct(int _productId)
    {
        // An unknown product id throws KeyNotFoundException. The chosen item is stored for the
        // later analytics calls, and the SDK reports the result back through IAPExternalCall.
        buyMallItem = BaseData.dict_MallConfig[_productId];
        Dictionary<string, string> info = new Dictionary<string, string>();
        info["Product_Price"] = buyMallItem.need_rmb.ToString();
        info["Product_Id"] = buyMallItem.mall_id.ToString();
        info["Product_Name"] = buyMallItem.mall_name.ToString();
        // Empty when no server number was saved.
        info["Server_Id"] = PlayerPrefs.GetString("servernum", string.Empty);
        info["Product_Count"] = "1";
        info["Role_Id"] = MainPlayer.mainPlayer.charID.ToString();
        info["Role_Name"] = MainPlayer.mainPlayer.charName;
        info["Role_Grade"] = MainPlayer.mainPlayer.charLevle.ToString();
        info["Role_Balance"] = MainPlayer.mainPlayer.charCouponCount.ToString();
		AnySDKIAP.getInstance().payForProduct(info, string.Empty);
    }

    void UpdateValueDisplay(float newScore)
    {
        // The iTween onUpdate callback that receives each animated value.
        slider.value = newScore;
    }
    void PrivilegeButtonClick(GameObject sender)
    {
        gameObject.SendMessage("VipDesPanelOpenSucceed");
    }

    //VipDesPanel动画
    IEnumerator VipDesPanelOpenSucceed()
    {
        if (Globe.VipDesPanel == null)//赋值
        {
            // The panel is created once from the allUiObject prefab and cached in Globe; later
            // opens only reactivate it. Yielding a plain object waits one frame before
            // VipDesPanelOpen is sent.
            yield return Globe.VipDesPanel = (GameObject)Instantiate(Globe.allUiObject["VipDesPanel"]);
        }
        else
        {
            Globe.VipDesPanel.SetActive(true);
        }
        Globe.VipDesPanel.SendMessage("VipDesPanelOpen");
    }

    void OnDisable()
    {
        // DontRequireReceiver avoids an error if nothing on MainPanel handles RightFunctionOpen.
        Globe.MainPanel.SendMessage("RightFunctionOpen", SendMessageOptions.DontRequireReceiver);
    }
}
