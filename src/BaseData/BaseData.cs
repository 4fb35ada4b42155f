/*
 * Holds each loaded configuration table as a public static collection, so any code reads them
 * without an instance; the views here read dict_ItemData, dict_TaskConfig, dict_SignConfig and
 * dict_vipPrivilegeConfig directly. Every dictionary is keyed by int and starts empty, so an
 * indexer lookup before loading throws KeyNotFoundException. The List<string> members hold plain
 * text rows rather than records.
 */
using System.Collections.Generic;

namespace _BaseData
{
	/// <summary>
	/// 配置表数据 (加载配置时填充)
	/// </summary>
	public class BaseData
	{
		/// <summary>
		/// A list of strings, not a dictionary, despite the dict_ prefix.
		/// </summary>
		public static List<string> dict_badword = new List<string>();
		/// <summary>
		/// Keyed by item id. SmeltingView indexes it with each owned item id, so every item the
		/// player can hold needs an entry.
		/// </summary>
		public static Dictionary<int, ItemDataConfig> dict_ItemData = new Dictionary<int, ItemDataConfig>();
		public static Dictionary<int, ConsumablesConf> dict_ConsumablesConf = new Dictionary<int, ConsumablesConf>();
		/// <summary>
		/// This shares PetCard with dict_MonsterInfoConfig, so pets and monsters are described by
		/// one type.
		/// </summary>
		public static Dictionary<int, PetCard> dict_PetConfig = new Dictionary<int, PetCard>();
		/// <summary>
		/// Both level-exp tables map an int to an int; nothing here reads them.
		/// </summary>
		public static Dictionary<int, int> dict_petUpLevelExp = new Dictionary<int, int>();
		public static Dictionary<int, int> dict_charUpLevelExp = new Dictionary<int, int>();
		public static Dictionary<int, int> dict_UpGradeStoneCount = new Dictionary<int, int>();
		/// <summary>
		/// The adventure and reward scene tables share SceneInfoConfig and differ only by which
		/// dictionary a scene id is looked up in.
		/// </summary>
		public static Dictionary<int, SceneInfoConfig> dict_SceneInfo_AdventureConfig = new Dictionary<int, SceneInfoConfig>();
		public static Dictionary<int, MapInfoConfig> dict_MapInfoConfig = new Dictionary<int, MapInfoConfig>();
		public static Dictionary<int, MonsterGroupConfig> dict_MonsterGroupConfig = new Dictionary<int, MonsterGroupConfig>();
		public static Dictionary<int, PetCard> dict_MonsterInfoConfig = new Dictionary<int, PetCard>();
		public static Dictionary<int, SceneInfoConfig> dict_SceneInfo_RewardConfig = new Dictionary<int, SceneInfoConfig>();
		/// <summary>
		/// TaskView indexes this with every id in MainPlayer.currentTaskNode and filters on
		/// taskType.
		/// </summary>
		public static Dictionary<int, TaskConfig> dict_TaskConfig = new Dictionary<int, TaskConfig>();
		public static Dictionary<int, EquipItemConfig> dict_EquipItemConfig = new Dictionary<int, EquipItemConfig>();
		public static Dictionary<int, QualityDemand> dict_QualityDemandConfig = new Dictionary<int, QualityDemand>();
		public static Dictionary<int, DropConfig> dict_DropConfig = new Dictionary<int, DropConfig>();
		public static Dictionary<int, AddPetAttributeConf> dict_AddPetAttributeConfig = new Dictionary<int, AddPetAttributeConf>();
		public static Dictionary<int, SectionTest_MapInfoConf> dict_SectionTest_MapInfoConfig = new Dictionary<int, SectionTest_MapInfoConf>();
		public static Dictionary<int, Sceneinfo_SectionTestConf> dict_Sceneinfo_SectionTestConfig = new Dictionary<int, Sceneinfo_SectionTestConf>();
		public static Dictionary<int, DiggingsConf> dict_DiggingsConfig = new Dictionary<int, DiggingsConf>();
		public static Dictionary<int, DiggingsScerchGoldConf> dict_diggingsScerchGoldConfig = new Dictionary<int, DiggingsScerchGoldConf>();
		public static Dictionary<int, ItemStrongConf> dict_ietmStrongConfig = new Dictionary<int, ItemStrongConf>();
		/// <summary>
		/// VipDesView walks this in enumeration order and prints the key as the VIP level.
		/// </summary>
		public static Dictionary<int, VipPrivilegeConf> dict_vipPrivilegeConfig = new Dictionary<int, VipPrivilegeConf>();
		public static Dictionary<int, VipItemBagConf> dict_vipItemBagConfig = new Dictionary<int, VipItemBagConf>();
		/// <summary>
		/// SignView makes one row per value, in enumeration order.
		/// </summary>
		public static Dictionary<int, SignInfo> dict_SignConfig = new Dictionary<int, SignInfo>();
		public static Dictionary<int, MallConf> dict_MallConfig = new Dictionary<int, MallConf>();
		public static Dictionary<int, AddGoldPowerConf> dict_AddGoldPowerConfig = new Dictionary<int, AddGoldPowerConf>();
		public static Dictionary<int, GuideConf> dict_GuideConfig = new Dictionary<int, GuideConf>();
		public static Dictionary<int, ShopConf> dict_ShopConfig = new Dictionary<int, ShopConf>();
		/// <summary>
		/// The expedition and strong-point monster tables share one record type,
		/// UnionActivityMonsterConf.
		/// </summary>
		public static Dictionary<int, UnionActivityMonsterConf> dict_UnionExpeditionMonsterConfig = new Dictionary<int, UnionActivityMonsterConf>();
		public static Dictionary<int, UnionActivityMonsterConf> dict_UnionStrongPointMonsterConfig = new Dictionary<int, UnionActivityMonsterConf>();
		public static Dictionary<int, UnionActivityStartTimeConf> dict_UnionActivityTimeConfig = new Dictionary<int, UnionActivityStartTimeConf>();
		public static List<string> dict_UnionIconConf = new List<string>();
		public static Dictionary<int, UnionBaseWarConf> dict_UnionBaseWarConfig = new Dictionary<int, UnionBaseWarConf>();
		/// <summary>
		/// The rule tables are lists of text lines, not keyed records.
		/// </summary>
		public static List<string> dict_ArenaRuleConfig = new List<string>();
		public static List<string> dict_RewardRuleConfig = new List<string>();
		public static List<string> dict_SectiontestRuleConfig = new List<string>();
		public static List<string> dict_DiggingRuleConfig = new List<string>();
		/// <summary>
		/// The skill, pet and building tables share UnionBuildingConf; InitUnionSkillPetView reads
		/// buildType_id, buildName and buildIcon from it.
		/// </summary>
		public static Dictionary<int, UnionBuildingConf> dict_UnionSkillConfig = new Dictionary<int, UnionBuildingConf>();
		public static Dictionary<int, UnionBuildingConf> dict_UnionPetConfig = new Dictionary<int, UnionBuildingConf>();
		public static Dictionary<int, UnionBuildingConf> dict_UnionBuildConfig = new Dictionary<int, UnionBuildingConf>();
		/// <summary>
		/// This holds the per-level rows; InitUnionSkillPetView shows buildNeedExp from the row it
		/// is given.
		/// </summary>
		public static Dictionary<int, UnionBuildingLvConf> dict_UnionBuildLvConfig = new Dictionary<int, UnionBuildingLvConf>();
		public static Dictionary<int, UnionDropConf> dict_UnionDropConfig = new Dictionary<int, UnionDropConf>();
		/// <summary>
		/// Keyed by int with a bare string value.
		/// </summary>
		public static Dictionary<int, string> dict_LevelTipsConfig = new Dictionary<int, string>();
		/// <summary>
		/// The count field of each entry is set at run time, unlike the other fields.
		/// </summary>
		public static Dictionary<int, ActivityGuideConf> dict_ActivityGuideConfig = new Dictionary<int, ActivityGuideConf>();
		public static Dictionary<int, FestivalActivityConf> dict_FestivalActivityConfig = new Dictionary<int, FestivalActivityConf>();
		public static Dictionary<int, UnionActivityReport> dict_UnionActivityReport = new Dictionary<int, UnionActivityReport>();
		/// <summary>
		/// This and dict_lastname are plain string lists.
		/// </summary>
		public static List<string> dict_familyname = new List<string>();
		public static List<string> dict_lastname = new List<string>();
	}
}
