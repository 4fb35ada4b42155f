/*
 * Carries one attack in a battle record: the attacker slot and skill, lists of ints about the
 * defenders, and int fields for the round and outcome.
 */
using System.Collections.Generic;

/// <summary>
/// 一次出手的战斗记录 (战斗回放按序号播放)
/// </summary>
public class BattleInfo
{
	public int attack_Pos;
	public List<int> defender_Pos = new List<int>();
	public int skill_ID;
	public List<int> hurt_HP = new List<int>();
	public List<int> dead = new List<int>();
	public List<int> isHit = new List<int>();
	public List<int> isCrit = new List<int>();
	public List<int> currentHP = new List<int>();
	public int attackCurrentHp;
	public int isOver;
	public int nodeIsOver;
	public int win;
	public int roundCount;
	public int buff_hp;
	/// <summary>
	/// This is fully qualified because the file imports no _BaseData namespace.
	/// </summary>
	public List<_BaseData.EffectList> defenderEffect = new List<_BaseData.EffectList>();
	public List<int> effect_pos = new List<int>();
}
