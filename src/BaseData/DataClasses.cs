/*
 * Plain data containers with public fields and no methods, so everything that fills, reads or
 * changes them lives elsewhere. Collection fields start as empty lists or dictionaries, so a new
 * object can be added to at once without a null check. String, GameObject and number fields start
 * at null or zero until something sets them. UnionActivityReport is the only class here that nests
 * another class from this file, holding a list of CharBaseData.
 */
using System.Collections.Generic;
using UnityEngine;

namespace _BaseData
{
	#region 宠物
	/// <summary>
	/// 宠物卡牌 (玩家宠物、宠物配置和怪物共用)
	/// </summary>
	public class PetCard
	{
		public int id;
		public int type;
		public string name;
		public string describe;
		public string petIcon;
		public string petModel;
		public int quality;
		public int grade;
		public int property;
		public int levle;
		public int exp;
		public int addExp;
		public int beforeLevel;
		public int tactical;
		public int petStoneId;
		public int petStoneNeedCount;
		/// <summary>
		/// Both lists keep insertion order and can hold the same number more than once; nothing
		/// here limits their length.
		/// </summary>
		public List<int> skillList = new List<int>();
		public List<int> addAttributeArray = new List<int>();
		//战斗属性
		public int HP;
		public int maxHP;
		public int initialMaxHp;
		public float physicalAttack;
		public float magicAttack;
		public float physicalDef;
		public float magicDef;
		public float hit;
		public float miss;
		public float crit;
		public float toughness;
		public int attackSpeed;
		public float initialPhyAtt;
		public float initialMagAtt;
		public float initialPhyDef;
		public float initialMagDef;
		public float initialHit;
		public float initialCrit;
		public int shieldHp;
		/// <summary>
		/// 站位 0-11
		/// </summary>
		public int standPos;
		public int attackNum;
		/// <summary>
		/// 身上效果 效果ID-剩余回合
		/// </summary>
		public Dictionary<int, float> addEffect = new Dictionary<int, float>();
		public GameObject petCard;
	}
	#endregion

	#region 角色和公会
	/// <summary>
	/// 角色基础信息
	/// </summary>
	public class CharBaseData
	{
		public int charId;
		public string charName;
		public int charJob;
		public int charSex;
		public int charLevel;
		public int vip_level;
		public int tactical;
		public int justice_value;
		public string unionname;
		public int union_limit;
		public int union_donate;
		public int allUnionDonate;
	}

	/// <summary>
	/// 结算信息
	/// </summary>
	public class AccountInfo
	{
		public int goldAdd;
		public int charAddExp;
		/// <summary>
		/// Each key can appear only once. To raise the count for a key already present, change its
		/// value, since Dictionary.Add with a duplicate key throws ArgumentException.
		/// </summary>
		public Dictionary<int, int> itemAndCount = new Dictionary<int, int>();
	}

	/// <summary>
	/// 公会信息
	/// </summary>
	public class UnionConf
	{
		public int union_Id;
		public string union_Name;
		public string union_Icon;
		public int union_Lv;
		public int union_Build;
		public int union_CurreutMember;
		public int uniom_MaxMember;
		public string union_Notice;
		public int unionBaseWarBaseId;
		public string unionBattleUnionName;
		public int unionExpeditionMonsterId;
	}

	/// <summary>
	/// 矿穴防守记录
	/// </summary>
	public class DefendLogInfo
	{
		public int record_id;
		public int attack_char;
		public string attack_name;
		public string attack_union_name;
		public int defend_char;
		public string defend_name;
		public int attack_result;
		public int attack_getGold;
		public int attack_getSpar;
		public int attack_getDonate;
	}

	/// <summary>
	/// 掠夺对象
	/// </summary>
	public class PlunderCharInfo
	{
		public int char_id;
		public int againstChar;
		public int againstUnion;
		public int canGetGold;
		public List<int> defenders = new List<int>();
	}

	/// <summary>
	/// 公会活动战报
	/// </summary>
	public class UnionActivityReport
	{
		public int activityId;
		public int union_Id;
		public int pointId;
		public int monsterId;
		public int isWin;
		public int lastBlood;
		public int unionTactical;
		/// <summary>
		/// Entries are references to CharBaseData objects, so an object added here and also kept
		/// elsewhere is the same instance, and a change to it shows in both places.
		/// </summary>
		public List<CharBaseData> unionCharList = new List<CharBaseData>();
		public List<string> firstAttack = new List<string>();
		public List<string> loseBlood = new List<string>();
	}

	/// <summary>
	/// 公会战记录
	/// </summary>
	public class UnionBattleRecordConf
	{
		public int id;
		public string unionName;
		public int result;
		public int gold;
	}

	/// <summary>
	/// 功能界面红点状态
	/// </summary>
	public class FunctionState
	{
		public int bagState;
		public int petState;
		public int taskState;
		public int acticityState;
	}

	/// <summary>
	/// 邮件
	/// </summary>
	public class EmailConf
	{
		public string emailName;
		public string emailSendName;
		public string emailSendTime;
	}
	#endregion
}
