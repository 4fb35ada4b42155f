namespace _BaseData
{
	#region 枚举
	/// <summary>
	/// 货币类型
	/// </summary>
	public enum moneyType { Coupon, GoldCoin, Power }

	/// <summary>
	/// 战斗类型
	/// </summary>
	public enum battleType { Adventure, Arena, ArenaBattle, BlunderAttack, Reward, SectionTest, SingleDungeon, Trial }

	/// <summary>
	/// 任务或活跃
	/// </summary>
	public enum TaskOrAcitve { task, acitve }

	/// <summary>
	/// 商店类型
	/// </summary>
	public enum ShopType { NormalShop, SparShop, UnionShop }

	/// <summary>
	/// 出售类型
	/// </summary>
	public enum SaleType { }

	/// <summary>
	/// http操作方式 (需要确认的操作先提示，确认后再请求)
	/// </summary>
	public enum HttpConnectType { None, Normal, changeUnionLimit, disConnection, dissolveUnion, quitApp, refreshArenaColdTime, refreshRewardColdTime, refreshShop }

	public enum GoodOrBad { }

	/// <summary>
	/// 节日活动或成就
	/// </summary>
	public enum FestivalActivityType { FestivalActivity, Achievements }

	public enum CallOrAddGradeState { }

	/// <summary>
	/// 宝箱单抽或十连抽
	/// </summary>
	public enum BoxIsOnce { Once, Ten }

	public enum ArenaIsOpenOrRefresh { Open }

	/// <summary>
	/// 加币类型
	/// </summary>
	public enum AddGoldOrPowerType { gold, power }

	/// <summary>
	/// 任务条件类型 (gxs_task 的 condition_type)
	/// </summary>
	public class taskType
	{
		public const int levelup = 1;
		public const int gocave = 2;
		public const int getpetcount = 3;
		public const int battlewin = 4;
		public const int ventureTask = 5;
		public const int ladderTask = 6;
		public const int rewardTask = 7;
		public const int openBox = 8;
		public const int rechargePower = 9;
		public const int buyPower = 10;
		public const int plunderTask = 11;
	}

	/// <summary>
	/// 背包物品类型 (宝箱抽取结果: 道具或宠物)
	/// </summary>
	public class BagItemType
	{
		public const int 道具 = 1;
	}
	#endregion
}
