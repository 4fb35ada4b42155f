using System;
using LitJson;

/// <summary>
/// 公共事件和方法
/// </summary>
public class PublicStaticFunction
{
	public delegate void VoidDelegate();
	public delegate void MoneyChangeDelegate(_BaseData.moneyType type);

	/// <summary>
	/// 每日功能刷新
	/// </summary>
	public static VoidDelegate _functionRefresh;
	/// <summary>
	/// 总战力改变
	/// </summary>
	public static VoidDelegate _allTacticalChange;
	/// <summary>
	/// 公会活动开始
	/// </summary>
	public static VoidDelegate _unionActivityStart;
	/// <summary>
	/// 点券、金币、体力改变
	/// </summary>
	public static MoneyChangeDelegate _updateCharGold;

	/// <summary>
	/// 每日功能是否需要刷新 (上次刷新不是今天)
	/// </summary>
	public static bool IsActionNeedRefresh(DateTime lastRefresh)
	{
		return lastRefresh.Date < DateTime.Now.Date;
	}

	/// <summary>
	/// 商店是否需要刷新 (每天0点、6点、12点、18点刷新)
	/// </summary>
	public static bool IfShopNeedUpdate(DateTime lastRefresh)
	{
		DateTime refreshPoint = DateTime.Now.Date.AddHours(DateTime.Now.Hour / 6 * 6);
		return lastRefresh < refreshPoint;
	}

	/// <summary>
	/// 同步点券
	/// </summary>
	public static void SyncCharCoupon(JsonData charJson)
	{
		MainPlayer.mainPlayer.charCouponCount = int.Parse(charJson["coupon"].ToString());
		if (_updateCharGold != null)
		{
			_updateCharGold(_BaseData.moneyType.Coupon);
		}
	}
}
