using UnityEngine;

public class InitMallItemView : MonoBehaviour {

	/// <summary>
	/// 推荐购买标识
	/// </summary>
	public GameObject recommendeBuy;
	/// <summary>
	/// 图标
	/// </summary>
	public UISprite icon;
	/// <summary>
	/// 名字
	/// </summary>
	public UILabel name;
	/// <summary>
	/// 描述
	/// </summary>
	public UILabel describe;
	/// <summary>
	/// 需要金钱
	/// </summary>
	public UILabel needRMB;
	/// <summary>
	/// 特效
	/// </summary>
	public GameObject magicTex;

	void Start()
	{
	}

	/// <summary>
	/// 初始化
	/// </summary>
	/// <param name="mallData">Mall data.</param>
	public void InitView (_BaseData.MallConf mallData)
	{
		// isrecommend 1 shows both the tag and the effect. Any other value hides only the tag, and
		// the effect keeps its current state.
		if (mallData.isrecommend == 1) 
		{
			recommendeBuy.SetActive (true);
			magicTex.SetActive(true);
		}else
		{
			recommendeBuy.SetActive(false);
		}

		icon.spriteName = mallData.icon;
		name.text = mallData.mall_name;
		describe.text = mallData.describe;
		// The price gets a yuan suffix, so need_rmb 6 shows "6元".
		needRMB.text = mallData.need_rmb + "元";
	}
}
