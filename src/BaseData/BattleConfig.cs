/*
 * Defines the shapes XmlSerializer reads for the skill, effect and magic tables. Each table's root
 * is an ArrayOf* class, so the root element name defaults to the class name. The templates loaded
 * from them live in GameData's static dictionaries, keyed by int. Abstract-looking fields such as
 * MwSkillTemplate.TargetParam, MwEffectTemplate and MagicEffect are declared as base types, and
 * the concrete subtype comes from xsi:type. That works only for subtypes listed in the base
 * class's XmlInclude attribute. Every member is a public field, and each class keeps the implicit
 * public parameterless constructor that XmlSerializer requires.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace _BaseConfig
{
	/// <summary>
	/// 技能、效果和魔法配置 (ArrayOf* 三张表)
	/// </summary>
	public class GameData
	{
		/// <summary>
		/// Keyed by int; the skill, effect and magic dictionaries are separate, so one int can name
		/// a different entry in each.
		/// </summary>
		public static Dictionary<int, MwSkillTemplate> DictSkillTemplate = new Dictionary<int, MwSkillTemplate>();
		public static Dictionary<int, MwEffectTemplate> DictEffectTemplate = new Dictionary<int, MwEffectTemplate>();
		public static Dictionary<int, MagicData> Dict_MagicID = new Dictionary<int, MagicData>();
	}

	#region 技能
	public class ArrayOfMwSkillTemplate
	{
		/// <summary>
		/// With XmlElement the items sit directly under the root as repeated MwSkillTemplate
		/// elements. Without it, XmlSerializer expects them wrapped in an extra
		/// MwSkillTemplateArray element.
		/// </summary>
		[XmlElement("MwSkillTemplate")]
		public List<MwSkillTemplate> MwSkillTemplateArray = new List<MwSkillTemplate>();
	}

	/// <summary>
	/// 技能使用对象 Enemy为攻击技能
	/// </summary>
	public enum eUsageType { Enemy, Self, Friends, Cure, Attach }

	public class MwSkillTemplate
	{
		public int SkillId;
		public string SkillName;
		public string SkillDescription;
		/// <summary>
		/// This has the same name and type as MagicData.MagicID, the id field of the magic table.
		/// </summary>
		public int MagicID;
		public int Icon1;
		/// <summary>
		/// XmlSerializer reads this enum as the member name text, so the XML must spell one of the
		/// five names exactly.
		/// </summary>
		public eUsageType UsageType;
		public float HitRevise;
		/// <summary>
		/// The concrete target class is chosen by xsi:type in the XML; a name outside the four
		/// listed in XmlInclude makes deserialization throw InvalidOperationException.
		/// </summary>
		public MwEffectTarget TargetParam;
		public DirectDamageParam DirectDamageParam;
		/// <summary>
		/// 命中后附加效果
		/// </summary>
		public List<int> AddtivedEffect = new List<int>();
		/// <summary>
		/// These effect lists are plain int lists; with no XmlElement each is read from its own
		/// wrapper element.
		/// </summary>
		public List<int> FriendsEffect = new List<int>();
		public List<int> SelfEffectList = new List<int>();
	}

	public class DirectDamageParam
	{
		public float m_PhysicalAttackRevise;
		public float m_MagicAttackRevise;
		public float m_AddtiveHarm;
	}

	public class HealParam
	{
		public int m_AtrtId;
		public float m_BaseHeal;
		public float m_MagicAttackRevise;
	}

	public class AttrKeyValue
	{
		public int AtrrId;
		public float AtrrValue;
	}

	/// <summary>
	/// 技能目标范围: 单体、一排、一列、全体
	/// </summary>
	[XmlInclude(typeof(MwEffectSingleTarget)), XmlInclude(typeof(MwEffectTargetArrow)),
	 XmlInclude(typeof(MwEffectTargetFan)), XmlInclude(typeof(MwEffectTargetCircle))]
	public class MwEffectTarget { }
	public class MwEffectSingleTarget : MwEffectTarget { }
	public class MwEffectTargetArrow : MwEffectTarget { }
	public class MwEffectTargetFan : MwEffectTarget { }
	public class MwEffectTargetCircle : MwEffectTarget { }
	#endregion

	#region 效果
	public class ArrayOfMwEffectTemplate
	{
		[XmlElement("MwEffectTemplate")]
		public List<MwEffectTemplate> MwEffectTemplateArray = new List<MwEffectTemplate>();
	}

	/// <summary>
	/// This must list every subclass, including MwEffectHeal_Continue, which derives from
	/// MwEffectHeal rather than directly from this class. A subtype left out cannot be named by
	/// xsi:type.
	/// </summary>
	[XmlInclude(typeof(MwEffectHeal)), XmlInclude(typeof(MwEffectHeal_Continue)),
	 XmlInclude(typeof(MwEffect_ContinuedShield)),
	 XmlInclude(typeof(MwEffect_ContinuedEffect_Buff)), XmlInclude(typeof(MwEffect_ContinuedEffect_Debuff)),
	 XmlInclude(typeof(MwEffect_ContinuedEffect_Symptom)), XmlInclude(typeof(MwEffect_ContinuedEffect_Damege)),
	 XmlInclude(typeof(MwEffect_Cloak))]
	public class MwEffectTemplate
	{
		public int EffectId;
		public int EffectIcon;
	}

	/// <summary>
	/// 治疗
	/// </summary>
	public class MwEffectHeal : MwEffectTemplate
	{
		public HealParam HealParam;
	}

	/// <summary>
	/// 持续治疗
	/// </summary>
	public class MwEffectHeal_Continue : MwEffectHeal
	{
		/// <summary>
		/// This inherits HealParam from MwEffectHeal and adds only the cycle length.
		/// </summary>
		public float SingleCycle;
	}

	/// <summary>
	/// 护盾
	/// </summary>
	public class MwEffect_ContinuedShield : MwEffectTemplate
	{
		public float Duration;
		public float m_ShieldValue;
	}

	/// <summary>
	/// 增益
	/// </summary>
	public class MwEffect_ContinuedEffect_Buff : MwEffectTemplate
	{
		/// <summary>
		/// The buff and debuff classes have identical fields; they are separate types so xsi:type
		/// alone tells them apart.
		/// </summary>
		public float Duration;
		public bool CanDispel;
		public List<AttrKeyValue> AttrChangeList = new List<AttrKeyValue>();
	}

	/// <summary>
	/// 减益
	/// </summary>
	public class MwEffect_ContinuedEffect_Debuff : MwEffectTemplate
	{
		public float Duration;
		public bool CanDispel;
		public List<AttrKeyValue> AttrChangeList = new List<AttrKeyValue>();
	}

	/// <summary>
	/// 持续伤害
	/// </summary>
	public class MwEffect_ContinuedEffect_Damege : MwEffectTemplate
	{
		public float SingleCycle;
		/// <summary>
		/// This reuses the skill's DirectDamageParam shape for each tick.
		/// </summary>
		public DirectDamageParam m_Damage;
	}

	/// <summary>
	/// 控制 (不能普攻/不能放技能)
	/// </summary>
	public class MwEffect_ContinuedEffect_Symptom : MwEffectTemplate
	{
		public float Duration;
		public bool m_NormalAttact;
		public bool m_UseSkill;
	}

	/// <summary>
	/// 驱散
	/// </summary>
	public class MwEffect_Cloak : MwEffectTemplate
	{
	}
	#endregion

	#region 魔法
	public class ArrayOfMagicData
	{
		[XmlElement("MagicData")]
		public List<MagicData> MagicDataArray = new List<MagicData>();
	}

	public class MagicData
	{
		/// <summary>
		/// This is the key that GameData.Dict_MagicID uses.
		/// </summary>
		public int MagicID;
		/// <summary>
		/// 施法
		/// </summary>
		public MagicAnimator ConjureAnimator;
		/// <summary>
		/// 飞行
		/// </summary>
		public MagicAnimator DoomAnimator;
		/// <summary>
		/// 受击
		/// </summary>
		public MagicAnimator DamageAnimator;
	}

	public class MagicAnimator
	{
		/// <summary>
		/// With no XmlElement the list is read from an Effects wrapper element, and each child's
		/// concrete class comes from xsi:type on a MagicEffect element.
		/// </summary>
		public List<MagicEffect> Effects = new List<MagicEffect>();
	}

	/// <summary>
	/// The three subclasses add no fields, so only their type, carried by xsi:type, distinguishes
	/// them.
	/// </summary>
	[XmlInclude(typeof(MagicEffect_Target)), XmlInclude(typeof(MagicEffect_Linearity)), XmlInclude(typeof(MagicEffect_Attach))]
	public class MagicEffect
	{
		public string FileName;
		public float DelayTime;
		public float LifeTime;
	}
	public class MagicEffect_Target : MagicEffect { }
	public class MagicEffect_Linearity : MagicEffect { }
	public class MagicEffect_Attach : MagicEffect { }
	#endregion
}
