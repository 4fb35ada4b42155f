/*
 * Holds the client-side player state as one shared object of public fields, grouped by game
 * feature in regions, which other code reads and writes directly with no methods guarding them.
 * The object is reached through the static field mainPlayer, filled by Instance() during type
 * initialization, and the private constructor keeps other classes from creating more. Init()
 * points mainPlayer at a brand-new object, so every instance field goes back to its initializer or
 * default, while the three static DateTime fields keep their values. AudioManager reads the battle
 * type and scene ids here to choose battle music.
 */
using UnityEngine;

/// <summary>
/// 基础数据类
/// </summary>
public class MainPlayer {
		
	/// <summary>
	/// 统计时间
	/// </summary>
	public static System.DateTime startTime;
	/// <summary>
	/// Static, like startTime, so these live on the type rather than on mainPlayer and Init leaves
	/// them untouched. Unassigned, they read as DateTime.MinValue.
	/// </summary>
	public static System.DateTime netWorkEndTime;
	public static System.DateTime viewEndTime;

	
	/// <summary>
	/// 游戏分辨率
	/// </summary>
	public int screenWidth;
	/// <summary>
	/// Like screenWidth, it is 0 until a resolution is assigned, and Init resets both to 0.
	/// </summary>
	public int screenHeight;

	/// <summary>
	/// 战斗总场数
	/// </summary>
	public int allBattleCount;
	/// <summary>
	/// 战斗胜利场数
	/// </summary>
	public int battleWinCount;
	
	
	
	/// <summary>
	/// http操作方式
	/// </summary>
	public _BaseData.HttpConnectType httpConnectType;
	
	/// <summary>
	/// 接收返回值判断
	/// </summary>
	public string httpResult = string.Empty;
	
	/// <summary>
	/// 角色性别 0女1男
	/// </summary>
	public int charSexTemp;
	
	/// <summary>
	/// 接口调用次数
	/// </summary>
	public int requestAddCount;
	
	/// <summary>
	/// 加币类型
	/// </summary>
	public _BaseData.AddGoldOrPowerType addType;
	
	/// <summary>
	/// 登陆标记，安全验证
	/// </summary>
	public string loginMark = string.Empty;
	
	/// <summary>
	/// 登录公告
	/// </summary>
	public string noticeText = string.Empty;
	
	#region 角色基础
	/// <summary>
	/// 用户ID
	/// </summary>
	public string user_ID = "0";
	
	/// <summary>
	/// 角色名
	/// </summary>
	public string charName = string.Empty;
	
	/// <summary>
	/// 角色ID
	/// </summary>
	public int charID;
	
	/// <summary>
	/// VIP等级
	/// </summary>
	public int vip_level;
	
	/// <summary>
	/// 购买金币次数
	/// </summary>
	public int addGoldCount;
	
	/// <summary>
	/// 购买体力次数
	/// </summary>
	public int addPowerCount;
	
	/// <summary>
	/// 已花费元宝
	/// </summary>
	public int cost_rmb;
	
	/// <summary>
	/// 是否为首次充值
	/// </summary>
	public bool firstPayTask;
	
	/// <summary>
	/// 角色性别
	/// </summary>
	public int charSex;
	
	/// <summary>
	/// 新角色选择职业
	/// </summary>
	public int charJobTemp = 1;
	
	/// <summary>
	/// 新角色给默认名
	/// </summary>
    public string charNameTemp = "剑士";
	
	/// <summary>
	/// 玩家职业
	/// </summary>
	public int charJob;
	
	/// <summary>
	/// 玩家职业是否改变
	/// </summary>
	public bool isLevelUp;
	
	/// <summary>
	/// 职业改变等级
	/// </summary>
	public int tipsLevel;
	
	/// <summary>
	/// 玩家现有经验
	/// </summary>
	public int charExp;
	
	/// <summary>
	/// 玩家点卷
	/// </summary>
	public int charCouponCount;
	
	/// <summary>
	/// 玩家金币
	/// </summary>
	public int charGoldCoinCount;
	
	/// <summary>
	/// 玩家钻石
	/// </summary>
	public int charPowerCount;
	
	/// <summary>
	/// 玩家侠义值
	/// </summary>
	public int charSparCount;
	
	/// <summary>
	/// 玩家正义值
	/// </summary>
	public int charJusticeValue;
	
	/// <summary>
	/// 捐献工会建设度
	/// </summary>
	public int charUnionDonate;
	
	/// <summary>
	/// 玩家总战力
	/// </summary>
	public int allTactical;
	
	/// <summary>
	/// 角色等级
	/// </summary>
	public int charLevle = 1;
	
	/// <summary>
	/// 角色一次登陆获得的全部装备
	/// </summary>
	public System.Collections.Generic.Dictionary<int,int> allEquipID = new System.Collections.Generic.Dictionary<int,int>();
	
	
	/// <summary>
	/// 角色基础数据
	/// </summary>
	public _BaseData.CharBaseData playerData = new _BaseData.CharBaseData();
	
	/// <summary>
	/// 角色善变化 -1扣善，1加善，0不变化
	/// </summary>
	public _BaseData.GoodOrBad _goodOrBad;
		
	#endregion
	
	#region 功能界面属性
	/// <summary>
	/// 功能界面刷新时间，表示功能界面与服务器数据是否一致
	/// </summary>
	public System.DateTime functionLastRefreshTime;
	
	/// <summary>
	/// 工会建筑表示工会装备可用次数
	/// </summary>
	public int myUnionBuild;
	#endregion
	
	#region 道具界面属性
	
	/// <summary>
	/// 出售道具
	/// </summary>
	public int currentSelectItemId;
	/// <summary>
	/// Has no initializer, so it is 0 after construction and after every Init, as is
	/// currentSelectItemId.
	/// </summary>
	public int itemSaleCount;
	
	/// <summary>
	/// 使用道具
	/// </summary>
	public int itemUseCount;
	
	/// <summary>
	/// 道具使用出现的结果
	/// </summary>
	public System.Collections.Generic.Dictionary<int,int> itemUseGet = new System.Collections.Generic.Dictionary<int,int>();
	
	/// <summary>
	/// 道具使用结果宠物id
	/// </summary>
	public int itemUsePetId;
	
	/// <summary>
	/// 道具使用结果宠物是否升级
	/// </summary>
	public string itemUsePetIsLvUp;
	
	#endregion

	#region 商店属性
	/// <summary>
	/// An enum field without an initializer starts at the member whose underlying value is 0, or at
	/// a bare 0 if no member has that value.
	/// </summary>
	public _BaseData.SaleType _saleType;
	public _BaseData.ShopType shop_Type;
	/// <summary>
	/// NPC商店
	/// </summary>
	public System.DateTime lastRefreshTime;
	/// <summary>
	/// Has no initializer, so it is null rather than string.Empty. == comparisons still work, but
	/// calling a method on it throws NullReferenceException until it is set.
	/// </summary>
	public string isBuy;
	public int buyItemID;
	public int buyItemPos;
	/// <summary>
	/// Created empty with each instance, so callers can read or add without a null check.
	/// Dictionary.Add throws on a key already present, so a refill needs Clear or the indexer.
	/// </summary>
	public System.Collections.Generic.Dictionary<int,_BaseData.ShopConf> shopItemInfo = new System.Collections.Generic.Dictionary<int,_BaseData.ShopConf>();
	
	/// <summary>
	/// 工会商店
	/// </summary>
	public System.DateTime unionShopLastRefreshTime;
	/// <summary>
	/// The guild shop repeats the NPC shop fields one for one: a DateTime at MinValue, a null buy
	/// string, two int fields at 0 and an empty dictionary.
	/// </summary>
	public string unionShopIsBuy;
	public int unionShopBuyItemID;
	public int unionShopBuyItemPos;
	public System.Collections.Generic.Dictionary<int,_BaseData.ShopConf> unionShopItemInfo = new System.Collections.Generic.Dictionary<int,_BaseData.ShopConf>();
	
	/// <summary>
	/// 侠客商店
	/// </summary>
	public string sparIsAppear = "0";
	/// <summary>
	/// Both flags are strings that start as "0", so they are compared as text, and a writer that
	/// stores another spelling of the same value will not match.
	/// </summary>
	public string sparCanAppear = "0";
	public System.DateTime sparShopLastRefreshTime;
	public string sparShopIsBuy;
	public int sparShopBuyItemID;
	public int sparShopBuyItemPos;
	/// <summary>
	/// The third shop block, with the same shape and the same starting values as the two above.
	/// </summary>
	public System.Collections.Generic.Dictionary<int,_BaseData.ShopConf> sparShopItemInfo = new System.Collections.Generic.Dictionary<int,_BaseData.ShopConf>();

	#endregion
	
	#region 宠物属性
	/// <summary>
	/// 所有宠物卡牌
	/// </summary>
	public System.Collections.Generic.Dictionary<int,_BaseData.PetCard> allPetCard = new System.Collections.Generic.Dictionary<int,_BaseData.PetCard>();
	/// <summary>
	/// 宠物界面操作对象
	/// </summary>
	public _BaseData.PetCard petBagcurrentpetOri;
	
	/// <summary>
	/// 返回宠物界面时是否需要直接开打意外伙伴界面（从编队界面打开）
	/// </summary>	
	public bool petBagNeedAutoOpen;

	/// <summary>
	/// 宠物界面当前选中的loadPos
	/// </summary>
	public int petBagCurrentSelectPet;
	
	/// <summary>
	/// 佣伙伴界面初次打开状态
	/// </summary>
	public _BaseData.CallOrAddGradeState callOrGradeState;

	#endregion
	
	
	#region 竞技场属性
	/// <summary>
	/// Starts at 5, and Init restores 5 because the new object runs this initializer again.
	/// </summary>
	public int arenaCurrentCount = 5;

	/// <summary>
	/// An empty list on each new instance; entries from one fill stay unless it is cleared.
	/// </summary>
	public System.Collections.Generic.List<string> arenaRankName = new System.Collections.Generic.List<string>();

	public _BaseData.ArenaIsOpenOrRefresh arenaOpenState;
	
	public int arenaColdTime;
	
	public int arenaHeId;
	
	public int myArenaRank;
	
	public System.Collections.Generic.List<_BaseData.CharBaseData> arenaMatchEnemyInfo = new System.Collections.Generic.List<_BaseData.CharBaseData>();

	#endregion
	
	#region 战斗编队及战斗信息属性
	/// <summary>
	/// 战斗编队重要信息
	/// </summary>
	public string EmBattleCheckTemp;
	
	/// <summary>
	/// 需要保存编队信息
	/// </summary>
	public bool emBattleNeedSave;
	
	/// <summary>
	/// 编队的宠物
	/// </summary>
	public System.Collections.Generic.Dictionary<int,int> petInEmBattle = new System.Collections.Generic.Dictionary<int,int>();
	
	/// <summary>
	/// 编队的宠物 -- 侠客岛
	/// </summary>
	public System.Collections.Generic.Dictionary<int,int> sectiontestPetInEmBattle = new System.Collections.Generic.Dictionary<int,int>();
	
	/// <summary>
	/// 战斗时数据
	/// </summary>
	public _BaseData.PetCard[,] myBattlePetCard = new _BaseData.PetCard[2,3];
	
	/// <summary>
	/// 战斗中对手数据
	/// </summary>
	public _BaseData.PetCard[,] heBattlePetCard_Group1 = new _BaseData.PetCard[2,3];
	/// <summary>
	/// Each enemy group has the [2,3] shape of myBattlePetCard: six slots indexed [0..1, 0..2], all
	/// null until filled. An index outside those ranges throws IndexOutOfRangeException.
	/// </summary>
	public _BaseData.PetCard[,] heBattlePetCard_Group2 = new _BaseData.PetCard[2,3];
	public _BaseData.PetCard[,] heBattlePetCard_Group3 = new _BaseData.PetCard[2,3];
	
	/// <summary>
	/// 储存战斗的数据 key 1 准备信息 2 随机数 3-5一行战斗数据 6战斗胜负 9普通战斗PK 10 固定怪 18 战斗类型
	/// value 准备信息 4随机数 0,1,2一行战斗数据
	/// </summary>
	public System.Collections.Generic.Dictionary<int,BattleInfo> allBattleInfo = new System.Collections.Generic.Dictionary<int,BattleInfo>();
	
	/// <summary>
	/// 战斗胜负
	/// </summary>
	public int isBattleWinOrFail = 1;
	
	/// <summary>
	/// 关闭战斗显示结果使用
	/// </summary>
	public _BaseData.AccountInfo accountInfo = new _BaseData.AccountInfo();
	
	/// <summary>
	/// 副本类型
	/// </summary>
	public _BaseData.battleType currentBattleType;
	
	/// <summary>
	/// 冒险当前进入的副本节点
	/// </summary>
	public int currentSceneNodeId;
	public int currentMapId;


	/// <summary>
	/// 选择进入的副本
	/// </summary>
	public int currentSelectSceneId;
	/// <summary>
	/// currentSelectSceneId, just above, is the key AudioManager.AudioToBattle uses into the
	/// adventure scene config during an Adventure battle. It must name an existing entry before
	/// that runs, or the lookup throws.
	/// </summary>
	public int currentSelectMapId;

	public int deadCount;
	
	#endregion
	
	#region 活动副本属性
	
	/// <summary>
	/// 活动副本冷却时间
	/// </summary>
	public int rewardColdTime;
	/// <summary>
	/// In a Reward battle, AudioManager.AudioToBattle uses this id as the key into the reward scene
	/// config to pick the music.
	/// </summary>
	public int rewardBattleHeId;
	public int rewardBattlePos;
	
	public int rewardCurrentCount;
	
	public System.Collections.Generic.List<int> rewardMatchId = new System.Collections.Generic.List<int>();
	
	public System.Collections.Generic.List<string> rewardMatchIcon = new System.Collections.Generic.List<string>();
	
	/// <summary>
	/// An empty string, not null, so callers can compare it or call string methods on it from the
	/// start.
	/// </summary>
	public string rewardCanBattle = string.Empty;
	
	#endregion
	
	#region 宝箱属性
	/// <summary>
	/// Starts at 5, like arenaCurrentCount, while the other box fields start at 0 or empty.
	/// </summary>
	public int boxFreeCount = 5;
	public int boxFreeTimeLimit;
	/// <summary>
	/// Four int lists, each created empty and separately, so filling one leaves the others
	/// unchanged.
	/// </summary>
	public System.Collections.Generic.List<int> boxItemId = new System.Collections.Generic.List<int>();
	public System.Collections.Generic.List<int> boxPetTypeList = new System.Collections.Generic.List<int>();
	public System.Collections.Generic.List<int> boxItemCount = new System.Collections.Generic.List<int>();
	public System.Collections.Generic.List<int> boxItemType = new System.Collections.Generic.List<int>();
	public _BaseData.BoxIsOnce boxOpenOnceOrNo;
	#endregion
	
	#region 任务活动属性
	/// <summary>
	/// A bool with no initializer, so false on a new instance.
	/// </summary>
	public bool ifTaskViewNeedRefresh;
	
	public int completeTaskId;

	/// <summary>
	/// Task counters that start at 0 and return to 0 on Init.
	/// </summary>
	public int arenaTaskCount;
	public int ventureTaskCount;
	public int rewardTaskCount;
	public int openBoxTaskCount;
	public int sectionTestTaskCount;
	public int arenaMaxRank;
	public int petCount;
	public int taskAddPowerCount;
	public int diggingsTaskCount;
	public int plunderTaskCount;

	public System.Collections.Generic.List<int> allTaskNode = new System.Collections.Generic.List<int>();
	public System.Collections.Generic.List<int> currentTaskNode = new System.Collections.Generic.List<int>();
	#endregion

	#region 炼造
	
	/// <summary>
	/// The three pet maxima start at 1, not 0.
	/// </summary>
	public int petMaxLv = 1;
	public int petMaxGrade = 1;
	public int petMaxQuality = 1;
	
	/// <summary>
	/// Created empty, with the same Add and Clear rules as the other dictionaries.
	/// </summary>
	public System.Collections.Generic.Dictionary<int,int> equipMakeRecipe = new System.Collections.Generic.Dictionary<int,int>();
	public int makeEquipId;
	/// <summary>
	/// Starts at 1, while makeEquipId and makeEquipPrice start at 0.
	/// </summary>
	public int makeEquipPos = 1;
	public int makeEquipPrice;
	#endregion
	
	#region 工会
	/// <summary>
	/// 工会界面的跳转记录（工会活动，工会管理二级）
	/// </summary>
	public _BaseData.TaskOrAcitve taskOrAcitve;
	/// <summary>
	/// 工会属性 key为工会id
	/// </summary>
	public System.Collections.Generic.Dictionary<int,_BaseData.UnionConf> allUnion = new System.Collections.Generic.Dictionary<int,_BaseData.UnionConf>();

	/// <summary>
	/// 工会属性
	/// </summary>
	public string creatUnionName = string.Empty;
	/// <summary>
	/// Empty strings rather than null, like creatUnionName.
	/// </summary>
	public string creatUnionIcon = string.Empty;
	public string creatUnionNotice = string.Empty;
	
	/// <summary>
	/// 自己的公会信息
	/// </summary>
	public int unionId;
	public int unionJob;
	public int applyUnionStat;
	public int joinUnionId;
	/// <summary>
	/// A string with no initializer, so null, unlike the int ids around it.
	/// </summary>
	public string findUnionId;
	/// <summary>
	/// A UnionConf object exists from construction, so its members can be reached without first
	/// null-checking myUnionData.
	/// </summary>
	public _BaseData.UnionConf myUnionData = new _BaseData.UnionConf();
	
	/// <summary>
	/// 工会成员信息
	/// </summary>
	public System.Collections.Generic.Dictionary<int,_BaseData.CharBaseData> myUnionMemberList = new System.Collections.Generic.Dictionary<int,_BaseData.CharBaseData>();
	
	/// <summary>
	/// 搜索工会成员信息
	/// </summary>
	public _BaseData.UnionConf findUnionResult = new _BaseData.UnionConf();
	
	/// <summary>
	/// 开打工会活动工会成员的战力信息
	/// </summary>
	public System.Collections.Generic.List<int> joinActivityUnionCharId = new System.Collections.Generic.List<int>();
	
	public System.Collections.Generic.List<_BaseData.UnionConf> joinActivityUnionData = new System.Collections.Generic.List<_BaseData.UnionConf>();
	
	//开始工会活动
	public bool isUnionActivityStart;
	public int unionActivityCurrentId;
	public int expeditionNeedSaveMonsterId;
	
	/// <summary>
	/// 工会基地保卫数据
	/// </summary>
	public System.Collections.Generic.List<_BaseData.DefendLogInfo> unionDiggingDefenderLog = new System.Collections.Generic.List<_BaseData.DefendLogInfo>();
	
	/// <summary>
	/// Two separate UnionBuildingLvConf objects, so writing to one does not change the other.
	/// </summary>
	public _BaseData.UnionBuildingLvConf currentRequestUnionBuildingData = new _BaseData.UnionBuildingLvConf();
	public _BaseData.UnionBuildingLvConf currentRequestUnionSkillPetData = new _BaseData.UnionBuildingLvConf();
	
	/// <summary>
	/// 工会buff信息
	/// </summary>
	public System.Collections.Generic.Dictionary<int,int> unionPetAndLv = new System.Collections.Generic.Dictionary<int,int>();
	
	/// <summary>
	/// 工会skillbuff信息
	/// </summary>
	public System.Collections.Generic.Dictionary<int,int> unionSkillAndLv = new System.Collections.Generic.Dictionary<int,int>();
	
	/// <summary>
	/// 工会争霸战信息
	/// </summary>
	public int baseWarSelectBase;
	
	/// <summary>
	/// Six salary int fields, all starting at 0.
	/// </summary>
	public int salaryBuildOutPutGold;
	public int salaryAttackOutPutGold;
	public int salaryLoseGold;
	public int salaryMyGetGoldGold;
	public int salaryPointOutPutGold;
	public int salaryUnionGoldGold;
		
	public int unionAllTactical;
		
	public int unionBattleAttackWinCount;
	public int unionBattleAttackFailCount;
	public int unionBattleAttackGetGold;
		
	public int unionBattleDefenderWinCount;
	public int unionBattleDefenderFailCount;
	public int unionBattleDefenderLoseGold;
		
	/// <summary>
	/// Separate record lists for attack and defense, each empty at the start.
	/// </summary>
	public System.Collections.Generic.List<_BaseData.UnionBattleRecordConf> unionBattleAttackRecord = new System.Collections.Generic.List<_BaseData.UnionBattleRecordConf>();
	public System.Collections.Generic.List<_BaseData.UnionBattleRecordConf> unionBattleDefenderRecord = new System.Collections.Generic.List<_BaseData.UnionBattleRecordConf>();

	//我的职位属性管理信息
	public int unionManagerCharID;
	public int changeLimitLevel;
	public int unionCheckCharId;
	public int allowOrNotJoin;
	public int currentoOperationEmailId;
	public System.Collections.Generic.Dictionary<int,_BaseData.UnionConf> allUnionDict = new System.Collections.Generic.Dictionary<int,_BaseData.UnionConf>();
	public int isCurrentDefender;
	public string againstUnionName = string.Empty;
	
	/// <summary>
	/// Has no initializer, so it is null, while againstUnionName above starts as string.Empty.
	/// </summary>
	public string unionBattleResultUnionName;
	public int unionBattleResultId;
	public int unionBattleResultCount;
	public System.Collections.Generic.List<string> unionBattleResultList = new System.Collections.Generic.List<string>();
	
	/// <summary>
	/// These isHave fields are ints starting at 0, except isHaveNewPlunderRecord, which is a bool
	/// starting false.
	/// </summary>
	public int isHaveUnionCheck;
	public int isHaveNewEmail;
	public int isHaveNewOrder;
	public int isHaveNewDiggingPlunder;
	public bool isHaveNewPlunderRecord;
	
	public System.Collections.Generic.Dictionary<int,_BaseData.CharBaseData> needCheckCharData = new System.Collections.Generic.Dictionary<int,_BaseData.CharBaseData>();
	
	public System.Collections.Generic.Dictionary<int,_BaseData.EmailConf> myAllEmail = new System.Collections.Generic.Dictionary<int,_BaseData.EmailConf>();

	public string unionNewIcon = string.Empty;
	public string unionNewName = string.Empty;
	public string unionNewNotice = string.Empty;
	#endregion
	
	#region 闯关属性
	
	/// <summary>
	/// In a SectionTest battle, AudioManager.AudioToBattle uses this as the key into the section
	/// test scene config to choose the music.
	/// </summary>
	public int sectionTestMark;
	public int sectionTestMapId;
	public int sectionTestBoxPos;
	/// <summary>
	/// An empty string at the start, unlike the int fields around it.
	/// </summary>
	public string sectionTestBoxMark = string.Empty;
	
	public System.Collections.Generic.Dictionary<int,int> sectionTestBoxResult = new System.Collections.Generic.Dictionary<int,int>();
	
	public System.Collections.Generic.Dictionary<int,_BaseData.CharBaseData> sectionTestCharDate = new System.Collections.Generic.Dictionary<int,_BaseData.CharBaseData>();
	#endregion
	
	#region 侠客矿穴

	public int myMineDiggingsId;
	/// <summary>
	/// Fixed at three entries, all 0 at the start; index 3 or above throws.
	/// </summary>
	public int[] myDefenderId = new int[3];
	public int diggingsSurplusTime;
	public int diggingsCanGetGold;
	public int diggingsMyMineGold;
	public int diggingsLoseGold;
	public int diggingsBoxCount;
	public int diggingsGetMark;
	public int diggings_size;
	public int diggings_type;
	public int requestDiggingsId;
	public int attackOtherDiggingsCount;

	#endregion
	
	

	
	#region 矿井攻略 劫矿属性
	//劫掠相关数据
	public _BaseData.PlunderCharInfo plunderData = new _BaseData.PlunderCharInfo();
	/// <summary>
	/// Starts as an empty list. plunderData above is a new PlunderCharInfo object, so it is not
	/// null on a fresh instance.
	/// </summary>
	public System.Collections.Generic.List<_BaseData.DefendLogInfo> defenderLogInfoList = new System.Collections.Generic.List<_BaseData.DefendLogInfo>();
	//劫掠对象的玩家数据
	public _BaseData.CharBaseData plunderCharBase = new _BaseData.CharBaseData();
	/// <summary>
	/// An empty list, beside plunderCharBase, which is a fresh CharBaseData object.
	/// </summary>
	public System.Collections.Generic.List<_BaseData.PetCard> plunderPetData = new System.Collections.Generic.List<_BaseData.PetCard>();
	
	/// <summary>
	/// Daily plunder and defense counters, all 0 on each new instance.
	/// </summary>
	public int todayPlunderWinCount;
	public int todayPlunderFailCount;
	public int todayPlunderGetGold;
		
	public int todayDefenderWinCount;
	public int todayDefenderFailCount;
	public int todayDefenderLossGold;
	public int attackBackCharId;
	#endregion
	
	#region 兑换码
	/// <summary>
	/// Null until assigned.
	/// </summary>
	public string exChangeNumber;
	#endregion
	
	#region 功能界面状态
	/// <summary>
	/// A new FunctionState object per instance, so Init discards its state as well.
	/// </summary>
	public _BaseData.FunctionState functionState = new _BaseData.FunctionState();
	#endregion
	
	
	#region 新手引导
	public int guideStepCount;
	#endregion
	
	#region 世界喇叭功能
	/// <summary>
	/// hornLastTime reads as DateTime.MinValue and hornContext as null until they are set.
	/// </summary>
	public System.DateTime hornLastTime;
	public string hornContext;
	#endregion
	
	
	#region 扫荡功能
	/// <summary>
	/// Both are created empty.
	/// </summary>
	public System.Collections.Generic.List<_BaseData.AccountInfo> sweepingAcountInfo = new System.Collections.Generic.List<_BaseData.AccountInfo>();
	public System.Collections.Generic.Dictionary<int,int> sweepingBonusReward = new System.Collections.Generic.Dictionary<int,int>();
	#endregion

	#region 签到信息
	public int SignCount;
	/// <summary>
	/// The explicit false and null match the defaults these fields would get anyway.
	/// </summary>
	public bool HaveSigned = false;
	public _BaseData.SignInfo todaySignInfo = null;
	/// <summary>
	/// DateTime.MinValue until the first assignment.
	/// </summary>
	public System.DateTime lastSignDateTime;
	#endregion


	#region 节日活动
	public _BaseData.FestivalActivityType _festivalActivityType;
	/// <summary>
	/// Maps an int to a list of ints. The dictionary starts empty, and each inner list must be
	/// created before anything is added to it.
	/// </summary>
	public System.Collections.Generic.Dictionary<int,System.Collections.Generic.List<int>> festivalActivitys =
		new System.Collections.Generic.Dictionary<int,System.Collections.Generic.List<int>>();
	public int festivalActivitySubmit;
	#endregion


	#region 成就活动
	/// <summary>
	/// Same shape and starting state as festivalActivitys: empty, with inner lists created per key.
	/// </summary>
	public System.Collections.Generic.Dictionary<int,System.Collections.Generic.List<int>> achievementsctivitys =
		new System.Collections.Generic.Dictionary<int,System.Collections.Generic.List<int>>();
	#endregion
	

	/// <summary>
	/// Static initializers run in textual order, so m_Instance is set to null before the next line
	/// calls Instance(). If the two lines swapped, this line would reset m_Instance to null after
	/// Instance() had filled it.
	/// </summary>
	private static MainPlayer m_Instance = null;
	/// <summary>
	/// Built during type initialization, so the object exists before any code reads mainPlayer.
	/// </summary>
	public static MainPlayer mainPlayer = Instance();
	
	/// <summary>
	/// These instance fields are declared after the statics, but they are still initialized inside
	/// each constructor call, including the one Instance() makes.
	/// </summary>
	public System.Collections.Generic.List<string> scrollStrList = new System.Collections.Generic.List<string>();
	public System.Collections.Generic.Dictionary<string,int> needScrollStrDict = new System.Collections.Generic.Dictionary<string, int>();
	
	/// <summary>
	/// Private, so only Instance() and Init() in this class create objects.
	/// </summary>
	private MainPlayer()
	{
		
	}
	
	private void Start()
	{
	}
	
	/// <summary>
	/// Creates the object on the first call; later calls return the same one.
	/// </summary>
	private static MainPlayer Instance()
	{		
		if (m_Instance == null)
		{
			m_Instance = new MainPlayer();
		}
		
		return m_Instance;
	}


	/// <summary>
	/// Assigns a new object to mainPlayer but leaves m_Instance on the old one, so a later
	/// Instance() call returns the old object. References taken before Init also keep pointing at
	/// the old object.
	/// </summary>
	public void Init()
	{		
		mainPlayer = new MainPlayer();
	}

}
