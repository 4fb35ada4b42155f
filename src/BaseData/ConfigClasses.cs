/*
 * Declares the plain records that fill BaseData's tables, one class per configuration table named
 * in its summary. Each has public fields only, and every collection field is created at
 * construction, so a record read with some columns absent still has empty lists and dictionaries
 * rather than null. The views read a few of these directly: ShopConf in ShopView,
 * TaskConfig.taskType in TaskView, SignInfo.mon_id in SignView, ItemDataConfig.is_refining in
 * SmeltingView, VipPrivilegeConf in VipDesView, ActivityGuideConf in the guide row, and the two
 * union building records in the research row.
 */
using System.Collections.Generic;

namespace _BaseData
{
	#region 道具
	/// <summary>
	/// 道具配置 gxs_item_conf
	/// </summary>
	public class ItemDataConfig
	{
		/// <summary>
		/// This is the key of BaseData.dict_ItemData.
		/// </summary>
		public int itemID;
		public string itemName;
		public int itemType;
		public int itemLv;
		public int itemQuality;
		public int ietmSale;
		public int itemPrice;
		public string itemIcon;
		public string itemDes;
		public int itemMaxCount;
		/// <summary>
		/// These item bonuses are ints, while the matching AddPetAttributeConf fields are floats.
		/// </summary>
		public int add_hpmax;
		public int add_physicalAttack;
		public int add_magicAttack;
		public int add_physicalDef;
		public int add_magicDef;
		public int add_hit;
		public int add_dodge;
		public int add_crit;
		public int add_toughness;
		public int add_attackspeed;
		/// <summary>
		/// 获取途径
		/// </summary>
		public List<int> get_adv = new List<int>();
		/// <summary>
		/// SmeltingView lists an item only when this equals 1; any other value, including 0, hides
		/// it.
		/// </summary>
		public int is_refining;
	}

	/// <summary>
	/// 消耗品配置 gxs_consumables_conf
	/// </summary>
	public class ConsumablesConf
	{
		public int itemId;
		/// <summary>
		/// There are seven fixed attribute columns, not a list, so adding one means adding a field.
		/// </summary>
		public int attribute1;
		public int attribute2;
		public int attribute3;
		public int attribute4;
		public int attribute5;
		public int attribute6;
		public int attribute7;
	}

	/// <summary>
	/// 装备合成配置 gxs_equipitem_conf
	/// </summary>
	public class EquipItemConfig
	{
		public int equipItemId;
		/// <summary>
		/// A dictionary of int to int; it is created empty, so an entry with no requirements reads
		/// as zero pairs.
		/// </summary>
		public Dictionary<int, int> equipItemNeed = new Dictionary<int, int>();
		public int price;
	}

	/// <summary>
	/// 强化配置 gxs_item_strong_conf
	/// </summary>
	public class ItemStrongConf
	{
		public int strong_grade;
		/// <summary>
		/// The three rates are floats, unlike the int grade they belong to.
		/// </summary>
		public float strong_prob;
		public float cost_rate;
		public float add_rate;
	}

	/// <summary>
	/// 掉落配置 gxs_drop
	/// </summary>
	public class DropConfig
	{
		public int drop_id;
		/// <summary>
		/// This is created empty, so a drop entry with no items enumerates nothing.
		/// </summary>
		public Dictionary<int, int> drop_item = new Dictionary<int, int>();
		public int number;
	}
	#endregion

	#region 宠物
	/// <summary>
	/// 升品需求 gxs_qualitydemand
	/// </summary>
	public class QualityDemand
	{
		public int petType;
		public string petName;
		/// <summary>
		/// There are five separate lists rather than one nested list, so each is addressed by its
		/// field name.
		/// </summary>
		public List<int> qualityList1 = new List<int>();
		public List<int> qualityList2 = new List<int>();
		public List<int> qualityList3 = new List<int>();
		public List<int> qualityList4 = new List<int>();
		public List<int> qualityList5 = new List<int>();
	}

	/// <summary>
	/// 宠物组合加成 gxs_addpetattribute_conf
	/// </summary>
	public class AddPetAttributeConf
	{
		public int add_id;
		public string add_name;
		public string add_describe;
		public int add_type;
		public int add_quality;
		public int main_pettype;
		public int pet1_type;
		public int pet2_type;
		/// <summary>
		/// These bonuses are floats, where ItemDataConfig's use ints.
		/// </summary>
		public float add_maxHp;
		public float add_maxMp;
		public float add_physicalAttack;
		public float add_magicAttack;
		public float add_physicalDef;
		public float add_magicDef;
		public float add_hit;
		public float add_dodge;
		public float add_crit;
		public float add_toughness;
		public float add_attackSpeed;
	}
	#endregion

	#region 场景
	/// <summary>
	/// 冒险和悬赏场景配置 gxs_sceneinfo_adv / gxs_sceneinfo_reward
	/// </summary>
	public class SceneInfoConfig
	{
		public int scene_id;
		public string scnen_name;
		public string scene_introduce;
		public int scene_type;
		public int map_id;
		public int scene_code;
		public int scene_counter;
		public int scene_power;
		public int scene_key;
		public int scene_model1;
		public int scene_model2;
		public int scene_model3;
		/// <summary>
		/// The three numbered group fields and the monster_groups list sit side by side, and each
		/// is filled independently.
		/// </summary>
		public int monster_group1;
		public int monster_group2;
		public int monster_group3;
		public List<int> monster_groups = new List<int>();
		public string monster_icon;
		public int monster_lv;
		public int monster_quality;
		public int golden;
		public int drop1;
		public int item_number;
		public int tactical;
		public string scene_audio;
	}

	/// <summary>
	/// 闯关场景配置 gxs_sceneinfo_sectiontest
	/// </summary>
	public class Sceneinfo_SectionTestConf
	{
		public int scene_id;
		public string scene_name;
		public string scene_introduce;
		public int scene_type;
		public int map_id;
		public int scene_code;
		public int scene_counter;
		public int scene_act;
		public int scene_key;
		/// <summary>
		/// Scene models and monster groups are lists here, where SceneInfoConfig also has numbered
		/// fields.
		/// </summary>
		public List<int> scene_models = new List<int>();
		public List<int> monster_groups = new List<int>();
		public int golden;
		public int char_exp;
		public int pet_exp;
		public int item_number;
		public string scene_audio;
	}

	/// <summary>
	/// 闯关地图 gxs_sectiontest_mapinfo
	/// </summary>
	public class SectionTest_MapInfoConf
	{
		public int map_id;
		public string name;
		public string describe;
		public string background;
		public int need_lv;
		/// <summary>
		/// Both id lists start empty for a map with no points or boxes.
		/// </summary>
		public List<int> points = new List<int>();
		public List<int> boxs = new List<int>();
	}

	/// <summary>
	/// 冒险地图 gxs_mapinfo
	/// </summary>
	public class MapInfoConfig
	{
		public int map_id;
		public string map_name;
		public string map_introduce;
		public string map_bg;
		public int map_lv;
		/// <summary>
		/// The five numbered point fields sit beside the points list, as in SceneInfoConfig.
		/// </summary>
		public int point1;
		public int point2;
		public int point3;
		public int point4;
		public int point5;
		public List<int> points = new List<int>();
	}

	/// <summary>
	/// 怪物组 gxs_monstergroup
	/// </summary>
	public class MonsterGroupConfig
	{
		public int monsterGroup_id;
		/// <summary>
		/// This holds one list of ints per group and starts empty.
		/// </summary>
		public List<int> monsterids = new List<int>();
	}
	#endregion

	#region 任务
	/// <summary>
	/// 任务配置 gxs_task
	/// </summary>
	public class TaskConfig
	{
		public int taskId;
		public string taskName;
		public string taskDes;
		/// <summary>
		/// TaskView lists a task only when this equals the view's own taskType.
		/// </summary>
		public int taskType;
		public int taskNeedLv;
		public int forwardTaskId;
		/// <summary>
		/// forwardTaskId is a single id, while this is a list.
		/// </summary>
		public List<int> towardTaskId = new List<int>();
		public int condition_type;
		public int condition_count;
		public int condition_need;
		public int taskGold;
		public int taskCoupon;
		public int taskPower;
		public int taskCharExp;
		public Dictionary<int, int> equipReward = new Dictionary<int, int>();
	}

	/// <summary>
	/// 节日活动 (服务器下发)
	/// </summary>
	public class FestivalActivityConf
	{
		public string activity_title;
		public string introduce;
		public int condition_type;
		public int condition_count;
		/// <summary>
		/// This is created empty for an activity with no listed rewards.
		/// </summary>
		public Dictionary<int, int> activityItemAndCount = new Dictionary<int, int>();
	}

	/// <summary>
	/// 活动指引 gxs_activity_guide_conf
	/// </summary>
	public class ActivityGuideConf
	{
		public int activity_id;
		/// <summary>
		/// The guide row shows the title, introduce and rewardIntroduce fields as they are; nothing
		/// here reads activity_type or openLv.
		/// </summary>
		public string activity_title;
		public List<string> activity_type = new List<string>();
		public string introduce;
		public string rewardIntroduce;
		public int openLv;
		/// <summary>
		/// 已完成次数 (服务器下发)
		/// </summary>
		public int count;
	}

	/// <summary>
	/// 新手引导 gxs_guide_conf
	/// </summary>
	public class GuideConf
	{
		public int guideNum;
		public string guideDescribe;
	}
	#endregion

	#region 商城、签到、VIP
	/// <summary>
	/// 签到奖励 gxs_item_sign_conf
	/// </summary>
	public class SignInfo
	{
		/// <summary>
		/// SignView names each sign row with this value.
		/// </summary>
		public int mon_id;
		public int item_id;
		public int item_num;
		public int is_vip;
		public int cost;
	}

	/// <summary>
	/// 商店货物 gxs_shop_conf
	/// </summary>
	public class ShopConf
	{
		public int good_id;
		/// <summary>
		/// ShopView passes item_id and number to InitItem and records item_id when a slot is
		/// bought.
		/// </summary>
		public int item_id;
		public int number;
		public int price;
		/// <summary>
		/// ShopView reads 1 as gold and any other value as coupons.
		/// </summary>
		public int price_type;
	}

	/// <summary>
	/// 商城充值项 gxs_mall_conf
	/// </summary>
	public class MallConf
	{
		public int mall_id;
		public string mall_name;
		public string describe;
		public string icon;
		public int need_rmb;
		public int coupon;
		public int gift;
		public int isrecommend;
	}

	/// <summary>
	/// VIP特权 gxs_vip_conf
	/// </summary>
	public class VipPrivilegeConf
	{
		/// <summary>
		/// VipDesView prints the dictionary key as the level, not this field.
		/// </summary>
		public int vip_lv;
		/// <summary>
		/// VipDesView shows need_rmb and the four purchase counts in each label.
		/// </summary>
		public int need_rmb;
		public int item_bag;
		public int powerCount;
		public int goldCount;
		public int freePowerCount;
		public int freeGoldCount;
		public int add_arenaCount;
		public int add_rewardCount;
		public int add_diggingsCount;
		public int insurance;
	}

	/// <summary>
	/// VIP礼包 gxs_vipitembag_conf
	/// </summary>
	public class VipItemBagConf
	{
		public int item_id;
		public int accessory1;
		public int accessory2;
		/// <summary>
		/// This is created empty, alongside the two fixed accessory fields.
		/// </summary>
		public Dictionary<int, int> itemAndCount = new Dictionary<int, int>();
	}

	/// <summary>
	/// 购买金币体力 gxs_coupon_conf
	/// </summary>
	public class AddGoldPowerConf
	{
		/// <summary>
		/// These are all ints.
		/// </summary>
		public int addCount;
		public int addGoldNeedCoupon;
		public int addPowerNeedCoupon;
		public int getGold;
		public int getPower;
	}
	#endregion

	#region 矿穴
	/// <summary>
	/// 矿穴 gxs_diggings_conf
	/// </summary>
	public class DiggingsConf
	{
		public int diggings_id;
		public int diggings_type;
		public int diggings_size;
		public int diggings_charlv;
		public int max_resource;
		public int resource_output;
	}

	/// <summary>
	/// 搜索矿穴消耗 gxs_diggingsattack_conf
	/// </summary>
	public class DiggingsScerchGoldConf
	{
		public int scerch_id;
		public int plunder_count;
		public int scerch_cost;
	}
	#endregion

	#region 公会
	/// <summary>
	/// 公会活动怪物 gxs_activity_monster_conf
	/// </summary>
	public class UnionActivityMonsterConf
	{
		public int monsterId;
		public int monsterType;
		public int needUnionLv;
		public int win_drop;
		public int defeat_drop;
	}

	/// <summary>
	/// 公会活动时间 gxs_activity_conf
	/// </summary>
	public class UnionActivityStartTimeConf
	{
		public int activityId;
		public string activityName;
		public string activityDescribe;
		public int activityType;
		public int activityTime;
	}

	/// <summary>
	/// 公会据点 gxs_activity_point_conf
	/// </summary>
	public class UnionBaseWarConf
	{
		public int uid;
		public string baseWarName;
		public string baseWarDescribe;
		public string icon;
		public int monsterId;
		public string ownUnionName;
	}

	/// <summary>
	/// 公会建筑 gxs_union_build_conf
	/// </summary>
	public class UnionBuildingConf
	{
		/// <summary>
		/// InitUnionSkillPetView uses this as the key into MainPlayer.unionSkillAndLv and as the
		/// upgrade button's name.
		/// </summary>
		public int buildType_id;
		public string buildName;
		public string buildDescribe;
		/// <summary>
		/// This is assigned directly as the UISprite sprite name, so it must match a sprite in the
		/// atlas.
		/// </summary>
		public string buildIcon;
		public int needLv;
	}

	/// <summary>
	/// 公会建筑等级 gxs_union_build_detail_conf (技能和兵种属性另表)
	/// </summary>
	public class UnionBuildingLvConf
	{
		public int buildUid;
		public int buildType_id;
		public int buildLv;
		/// <summary>
		/// InitUnionSkillPetView shows this value as the upgrade cost text.
		/// </summary>
		public int buildNeedExp;
		/// <summary>
		/// The item list and the item-exp list are separate fields; nothing here ties them
		/// together.
		/// </summary>
		public List<int> buildNeedItemList = new List<int>();
		public List<int> buildNeedItemExpList = new List<int>();
		public int buildEncourage;
		public int outPutGold;
		public int outPutCoupon;
		public int tactical;
		public int unionBuildingDefenderTactical;
		public int hpMax;
		public int physicalAttack;
		public int magicAttack;
		public int physicalDef;
		public int magicDef;
		public int hit;
		public int toughness;
		public int miss;
		public int crit;
		public int attackSpeed;
	}

	/// <summary>
	/// 公会活动掉落 gxs_union_drop_conf
	/// </summary>
	public class UnionDropConf
	{
		public int scene_id;
		public int gold;
		public int coupon;
		public int donate;
		/// <summary>
		/// This is created empty for a scene with no drops.
		/// </summary>
		public List<int> dropList = new List<int>();
	}
	#endregion
}
