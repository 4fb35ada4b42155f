/*
 * Simulates a whole pet-card battle in one synchronous pass, writing every action as a BattleInfo
 * record into MainPlayer.mainPlayer.allBattleInfo and then notifying this GameObject through
 * SendMessage. WaitForBattleResult resets the player's battle state and copies both 2×3 grids, and
 * GetPetCardInit sorts the living cards by attack speed and runs rounds, calling SelectAttack once
 * per turn slot. SelectAttack picks a skill, gathers targets with SelectSelf or SelectDefender,
 * applies heals, effects and damage, and records the outcome. Effects live in each card's
 * addEffect map from effect id to remaining count; ReduceEffectRoundCount ticks them down each
 * round, and AddAttribute and RemoveAttribute change stats when they are applied or expire.
 */
using System.Collections.Generic;
using System;
using _BaseConfig;
using _BaseData;
using UnityEngine;

/// <summary>
/// The end-of-battle notice goes out with SendMessage("WaitForBattleResultCompleteController"),
/// which Unity delivers to components on this same GameObject, so the receiver must sit beside this
/// component. Adventure and SectionTest battles run up to three enemy groups in a row against the
/// same left cards, and those cards keep their HP, shields and effects from one group to the next.
/// </summary>
public class GetBattleResult : MonoBehaviour
{

    /// <summary>
    /// Each grid is indexed [row, column] with 2 rows and 3 columns; WaitForBattleResult replaces
    /// these initial arrays with copies, and a card's slot is set to null when it dies. Row 0 is
    /// the row that single, fan and arrow attacks look at first.
    /// </summary>
    PetCard[,] petCardLeft = new PetCard[2, 3];
    PetCard[,] petCardRight = new PetCard[2, 3];
    /// <summary>
    /// Living card counts per side, static and so shared by every instance. PetCardSort recounts
    /// them at the start of each wave, every death decrements one of them, and zero on either side
    /// ends the wave or the battle.
    /// </summary>
    static int leftCount = 0;
    static int rightCount = 0;
    /// <summary>
    /// Turn order for the current wave: every card alive when PetCardSort ran, fastest first. Dead
    /// cards stay in this list and keep their turn slot, but their SelectAttack call finds nothing
    /// because their grid slot is already null.
    /// </summary>
    List<PetCard> allPetCard = new List<PetCard>();

    /// <summary>
    /// Targets of the action in progress, in the order the selection methods add them. The
    /// per-target lists of each BattleInfo (hurt_HP, isHit, isCrit, dead, currentHP, defender_Pos)
    /// are filled in this same order.
    /// </summary>
    List<PetCard> defender = new List<PetCard>();
    /// <summary>
    /// Turn slot now acting; SelectAttack looks for the card whose attackNum equals it.
    /// </summary>
    static int _attackNum;

    /// <summary>
    /// Round number within the current wave, starting at 1; it is written into every record as
    /// roundCount and restarts at 1 when a new enemy group is loaded.
    /// </summary>
    static int allRound;

    /// <summary>
    /// Skill chosen for the action in progress. It is static and never cleared between turns, so if
    /// SelectSkill assigns nothing the previous attacker's skill is used again.
    /// </summary>
    static MwSkillTemplate skillData;
    static MwEffectHeal mwEffect;
    MwEffect_ContinuedEffect_Debuff deBuff;
    MwEffect_ContinuedEffect_Damege damageBuff;
    MwEffect_ContinuedEffect_Symptom sympotBuff;
    MwEffect_Cloak cloakBuff;
    MwEffectHeal_Continue heal_ContinueBuff;
    MwEffect_ContinuedShield shieldBuff;
    /// <summary>
    /// Scratch references to the template being applied. AddAttribute's buff branch reads
    /// effect_Buff rather than its own parameter, so effect_Buff must hold the buff being applied
    /// before that call.
    /// </summary>
    MwEffect_ContinuedEffect_Buff effect_Buff;

    /// <summary>
    /// Wave number within one battle. WaitForBattleResult zeroes it and each GetPetCardInit call
    /// adds one, so the first wave is 1 and Adventure or SectionTest stops after wave 3. The
    /// initializer of 1 only matters if GetPetCardInit runs without WaitForBattleResult first, in
    /// which case the first wave counts as 2.
    /// </summary>
    int battleCount = 1;

    /// <summary>
    /// Key for the next record in allBattleInfo. Only WaitForBattleResult resets it, so keys keep
    /// counting up across all waves of a battle while roundCount restarts per wave.
    /// </summary>
    static int allAttackRound = 0;

    void Start()
    {
    }

    /// <summary>
    /// Starts a battle: clears the outcome, the death count and the record store, zeroes both
    /// counters, copies the player's grid and the first enemy group, then runs the fight.
    /// Array.Clone is a shallow copy, so nulling a dead card's slot leaves the player's arrays
    /// untouched, while HP, shield, stat and effect changes land on the same PetCard objects those
    /// arrays hold.
    /// </summary>
    void WaitForBattleResult()
    {
        // 0 is the default outcome; only the paths in SelectAttack that kill the last right-side
        // card set it to 1, so a loss or a timeout leaves it at 0.
        MainPlayer.mainPlayer.isBattleWinOrFail = 0;
        MainPlayer.mainPlayer.deadCount = 0;
        MainPlayer.mainPlayer.allBattleInfo.Clear();
        allAttackRound = 0;
        battleCount = 0;
        petCardLeft = MainPlayer.mainPlayer.myBattlePetCard.Clone() as PetCard[,];
        petCardRight = MainPlayer.mainPlayer.heBattlePetCard_Group1.Clone() as PetCard[,];
        GetPetCardInit();
    }

    /// <summary>
    /// 战斗唯一入口。
    /// </summary>
    public void GetPetCardInit()
    {

        // Each call runs one wave. When an Adventure or SectionTest wave is cleared or times out
        // before wave 3, this method loads the next enemy group into petCardRight and calls
        // itself, then returns. The recursion therefore goes at most three calls deep, and the
        // left grid is never reloaded between waves.
        allRound = 1;
        battleCount += 1;
        // This must run after petCardRight holds the new group, because it recounts both sides and
        // reassigns every attackNum for the new turn order.
        PetCardSort();
        // 40 is only an outer bound. For the five battle types handled below, the round-31 check
        // ends any fight that still has both sides alive, so at most 30 full rounds are played. If
        // both grids are empty, allPetCard is empty and neither check fires, so the loop runs out
        // without sending the completion message.
        while (allRound <= 40)
        {
            // Counts tick down before anyone acts in the round. Example: an effect applied during
            // round 5 with a count of 2 drops to 1 at the start of round 6, stays active through
            // round 6, and is removed at the start of round 7.
            ReduceEffectRoundCount(petCardLeft);
            ReduceEffectRoundCount(petCardRight);

            // Reaching the start of round 31 with both sides still alive is the timeout: no win is
            // recorded.
            if (allRound == 31 && leftCount != 0 && rightCount != 0)
            {
                // Trial, Reward and BlunderAttack are fought against heBattlePetCard_Group1 only;
                // Adventure and SectionTest chain Group1, Group2 and Group3.
                if (MainPlayer.mainPlayer.currentBattleType == _BaseData.battleType.Trial || MainPlayer.mainPlayer.currentBattleType == _BaseData.battleType.Reward || MainPlayer.mainPlayer.currentBattleType == _BaseData.battleType.BlunderAttack)
                {
                    MainPlayer.mainPlayer.isBattleWinOrFail = 0;
                    gameObject.SendMessage("WaitForBattleResultCompleteController");
                    return;
                }
                else if (MainPlayer.mainPlayer.currentBattleType == _BaseData.battleType.Adventure || MainPlayer.mainPlayer.currentBattleType == _BaseData.battleType.SectionTest)
                {
                    // Flags the most recent record as the end of this wave, which needs at least
                    // one action to have been recorded already.
                    MainPlayer.mainPlayer.allBattleInfo[allAttackRound - 1].nodeIsOver = 1;
                    // In the chained types a timeout does not lose the wave: waves 1 and 2 move on
                    // to the next enemy group, and only wave 3 finishes the battle with the
                    // outcome left at 0.
                    if (battleCount == 1)
                    {
                        // The clone can be nulled slot by slot without touching
                        // heBattlePetCard_Group2. The surviving left cards carry their HP, shields
                        // and effects into the next group.
                        petCardRight = MainPlayer.mainPlayer.heBattlePetCard_Group2.Clone() as PetCard[,];
                        GetPetCardInit();
                        return;
                    }
                    else if (battleCount == 2)
                    {
                        petCardRight = MainPlayer.mainPlayer.heBattlePetCard_Group3.Clone() as PetCard[,];
                        GetPetCardInit();
                        return;
                    }
                    else if (battleCount == 3)
                    {
                        MainPlayer.mainPlayer.isBattleWinOrFail = 0;
                        gameObject.SendMessage("WaitForBattleResultCompleteController");
                        return;
                    }
                }
            }

            // One pass over the turn order per round. allPetCard.Count is fixed for the wave, so a
            // dead card still takes a slot here and its SelectAttack call simply finds no
            // attacker.
            for (int i = 0; i < allPetCard.Count; i++)
            {
                // Checked before every turn rather than once per round, so the wave ends right
                // after the action that emptied a side and no later card acts.
                if (leftCount == 0 || rightCount == 0)
                {
                    if (MainPlayer.mainPlayer.currentBattleType == _BaseData.battleType.Trial || MainPlayer.mainPlayer.currentBattleType == _BaseData.battleType.Reward || MainPlayer.mainPlayer.currentBattleType == _BaseData.battleType.BlunderAttack)
                    {
                        // Single-fight types end here either way; whether it was a win is already
                        // in isBattleWinOrFail, set by the blow that killed the last right-side
                        // card.
                        gameObject.SendMessage("WaitForBattleResultCompleteController");
                        return;
                    }
                    else if (MainPlayer.mainPlayer.currentBattleType == _BaseData.battleType.Adventure || MainPlayer.mainPlayer.currentBattleType == _BaseData.battleType.SectionTest)
                    {
                        // An empty left side ends the whole battle as a loss. Otherwise the right
                        // side is the empty one, and waves 1 and 2 load the next enemy group while
                        // wave 3 finishes with the win already recorded.
                        if (leftCount == 0)
                        {
                            gameObject.SendMessage("WaitForBattleResultCompleteController");
                            return;
                        }
                        else if (battleCount == 1)
                        {
                            petCardRight = MainPlayer.mainPlayer.heBattlePetCard_Group2.Clone() as PetCard[,];
                            GetPetCardInit();
                            return;
                        }
                        else if (battleCount == 2)
                        {
                            petCardRight = MainPlayer.mainPlayer.heBattlePetCard_Group3.Clone() as PetCard[,];
                            GetPetCardInit();
                            return;
                        }
                        else if (battleCount == 3)
                        {
                            gameObject.SendMessage("WaitForBattleResultCompleteController");
                            return;
                        }
                    }
                }
                // _attackNum has to be set before the call, because SelectAttack reads it to find
                // whose turn it is.
                _attackNum = i;
                SelectAttack();
            }
            allRound += 1;
        }
    }
    //Select when attacking.
    PetCard SelectAttack()
    {
        // Resolves one turn and builds its record. The attacker is searched for first in the left
        // grid and then in the right; whichever side it is on, Self and Friends skills target its
        // own grid while attack skills target the other one. A card that loses its turn returns
        // before anything is recorded.
        BattleInfo attckInfo = new BattleInfo();

        PetCard attacker = null;
        // SelectSelf and SelectDefender only append, so the previous turn's targets have to be
        // cleared first.
        if (defender.Count != 0)
        {
            defender.Clear();
        }
        for (int i = 0; i < petCardLeft.GetLength(0); i++)
        {
            for (int k = 0; k < petCardLeft.GetLength(1); k++)
            {
                // attackNum values are unique within a wave, so at most one card across both grids
                // matches; the scan keeps going after it acts but finds no other match.
                if (petCardLeft[i, k] != null && petCardLeft[i, k].attackNum == _attackNum)
                {
                    attacker = petCardLeft[i, k];
                    // IfCannAttack returns false when an active symptom blocks normal attacks; the
                    // card then loses its turn and no record is written.
                    if (!IfCannAttack(attacker))
                    {
                        return attacker;
                    }
                    else if (!IfCannSkill(attacker))
                    {
                        // When an active symptom blocks skills, the card is held to skillList[0];
                        // otherwise SelectSkill chooses, and it also returns skillList[0] about
                        // 70% of the time.
                        skillData = _BaseConfig.GameData.DictSkillTemplate[attacker.skillList[0]];
                    }
                    else
                    {
                        SelectSkill(attacker.skillList);
                    }

                    attckInfo.skill_ID = (int)skillData.SkillId;

                    // Self and friend effect ids are merged into one list and applied identically
                    // to every target of a Self or Friends skill; attack skills ignore this list
                    // and use AddtivedEffect instead.
                    List<int> effectIdList = new List<int>();
                    for (int q = 0; q < skillData.SelfEffectList.Count; q++)
                    {
                        effectIdList.Add(skillData.SelfEffectList[q]);
                    }
                    for (int m = 0; m < skillData.FriendsEffect.Count; m++)
                    {
                        effectIdList.Add(skillData.FriendsEffect[m]);
                    }

                    #region attack_Pos attack_HP
                    attckInfo.attack_Pos = attacker.standPos;
                    //相当于给自己上buff
                    if (skillData.UsageType == eUsageType.Self || skillData.UsageType == eUsageType.Friends)
                    {
                        // i and k are the attacker's row and column in its own grid; SelectSelf
                        // uses the row for arrow skills and the column for fan skills.
                        SelectSelf(i, k, petCardLeft);
                        // For each target the grid is scanned for its slot, so the code can write
                        // through the grid and null the slot on death.
                        for (int f = 0; f < defender.Count; f++)
                        {
                            for (int a = 0; a < petCardLeft.GetLength(0); a++)
                            {
                                for (int c = 0; c < petCardLeft.GetLength(1); c++)
                                {
                                    if (petCardLeft[a, c] == defender[f])
                                    {

                                        // Gives this target one zero slot in hurt_HP before its
                                        // effects run, so heal effects can accumulate into
                                        // hurt_HP[f]; this keeps hurt_HP the same length as the
                                        // other per-target lists.
                                        if (attckInfo.hurt_HP.Count == f)
                                        {
                                            attckInfo.hurt_HP.Add(0);
                                        }
                                        // Effects apply in list order. For each effect the first
                                        // matching type in the chain below wins, so if one
                                        // template type ever derives from another one tested here,
                                        // the earlier test takes it.
                                        for (int m = 0; m < effectIdList.Count; m++)
                                        {
                                            MwEffectTemplate mwEffect = _BaseConfig.GameData.DictEffectTemplate[effectIdList[m]];
                                            //上治疗buff
                                            if (mwEffect is MwEffectHeal_Continue)
                                            {
                                                // Re-applying an effect the target already carries
                                                // only resets its remaining count. For a continuous
                                                // heal that count comes from SingleCycle rather than
                                                // Duration.
                                                heal_ContinueBuff = mwEffect as MwEffectHeal_Continue;
                                                if (petCardLeft[a, c].addEffect.ContainsKey(effectIdList[m]))
                                                {
                                                    petCardLeft[a, c].addEffect[effectIdList[m]] = heal_ContinueBuff.SingleCycle;
                                                }
                                                else
                                                {
                                                    petCardLeft[a, c].addEffect.Add(effectIdList[m], heal_ContinueBuff.SingleCycle);
                                                }
                                            }
                                            else if (mwEffect is MwEffect_ContinuedShield)
                                            {
                                                // A shield sets shieldHp to the full m_ShieldValue
                                                // whether it is new or refreshed; it replaces
                                                // whatever shield remains instead of adding to it.
                                                // Example: 40 left and a value of 200 gives 200.
                                                shieldBuff = mwEffect as MwEffect_ContinuedShield;
                                                if (petCardLeft[a, c].addEffect.ContainsKey(effectIdList[m]))
                                                {
                                                    petCardLeft[a, c].addEffect[effectIdList[m]] = shieldBuff.Duration;
                                                    petCardLeft[a, c].shieldHp = (int)shieldBuff.m_ShieldValue;
                                                }
                                                else
                                                {
                                                    petCardLeft[a, c].addEffect.Add(effectIdList[m], shieldBuff.Duration);
                                                    petCardLeft[a, c].shieldHp = (int)shieldBuff.m_ShieldValue;
                                                }
                                            }
                                            else if (mwEffect is MwEffect_ContinuedEffect_Buff)
                                            {
                                                // Stats change only on first application, so
                                                // refreshing a running buff renews its count without
                                                // stacking the bonus. effect_Buff is set here
                                                // because AddAttribute's buff branch reads that
                                                // field.
                                                effect_Buff = mwEffect as MwEffect_ContinuedEffect_Buff;
                                                if (petCardLeft[a, c].addEffect.ContainsKey(effectIdList[m]))
                                                {
                                                    petCardLeft[a, c].addEffect[effectIdList[m]] = effect_Buff.Duration;
                                                }
                                                else
                                                {
                                                    petCardLeft[a, c].addEffect.Add(effectIdList[m], effect_Buff.Duration);
                                                    AddAttribute(petCardLeft[a, c], mwEffect);
                                                }
                                            }
                                            else if (mwEffect is MwEffect_Cloak)
                                            {
                                                // Iterates over a copy because removing entries from
                                                // a Dictionary inside its own foreach throws
                                                // InvalidOperationException. Each dispellable debuff
                                                // is removed and AddAttribute gives back the stats
                                                // it took, since applying a debuff subtracted them
                                                // through RemoveAttribute.
                                                foreach (KeyValuePair<int, float> keyValue in new List<KeyValuePair<int, float>>(petCardLeft[a, c].addEffect))
                                                {
                                                    if (GameData.DictEffectTemplate[keyValue.Key] is MwEffect_ContinuedEffect_Debuff)
                                                    {
                                                        MwEffect_ContinuedEffect_Debuff continuedEffectDebuff = GameData.DictEffectTemplate[keyValue.Key] as MwEffect_ContinuedEffect_Debuff;
                                                        if (continuedEffectDebuff.CanDispel)
                                                        {
                                                            petCardLeft[a, c].addEffect.Remove(keyValue.Key);
                                                            AddAttribute(petCardLeft[a, c], continuedEffectDebuff);
                                                        }
                                                    }
                                                }
                                            }
                                            else if (mwEffect is MwEffect_ContinuedEffect_Symptom)
                                            {
                                                // Removes only the entry whose id equals this
                                                // effect's own id, so it clears that one symptom and
                                                // nothing else; Remove does nothing when the target
                                                // does not carry it.
                                                petCardLeft[a, c].addEffect.Remove(mwEffect.EffectId);
                                            }
                                            else if (mwEffect is MwEffectHeal)
                                            {
                                                GetBattleResult.mwEffect = mwEffect as MwEffectHeal;
                                                // m_AtrtId 4 makes m_BaseHeal a fraction of the
                                                // target's initialMaxHp; any other id makes it a
                                                // flat amount. The magic term uses the target's
                                                // magicAttack, not the caster's. Example: m_BaseHeal
                                                // 0.1, initialMaxHp 2000, m_MagicAttackRevise 0.5
                                                // and magicAttack 100 give 200 + 50 = 250.
                                                if (((MwEffectHeal)mwEffect).HealParam.m_AtrtId == 4)
                                                {
                                                    attckInfo.hurt_HP[f] += (int)(((MwEffectHeal)mwEffect).HealParam.m_BaseHeal * petCardLeft[a, c].initialMaxHp + ((MwEffectHeal)mwEffect).HealParam.m_MagicAttackRevise * petCardLeft[a, c].magicAttack);
                                                    petCardLeft[a, c].HP += (int)(((MwEffectHeal)mwEffect).HealParam.m_BaseHeal * petCardLeft[a, c].initialMaxHp + ((MwEffectHeal)mwEffect).HealParam.m_MagicAttackRevise * petCardLeft[a, c].magicAttack);
                                                }
                                                else
                                                {
                                                    // Flat case: m_BaseHeal 100 with the same 0.5 × 100
                                                    // magic term gives 150.
                                                    attckInfo.hurt_HP[f] += (int)(((MwEffectHeal)mwEffect).HealParam.m_BaseHeal + ((MwEffectHeal)mwEffect).HealParam.m_MagicAttackRevise * petCardLeft[a, c].magicAttack);
                                                    petCardLeft[a, c].HP += (int)(((MwEffectHeal)mwEffect).HealParam.m_BaseHeal + ((MwEffectHeal)mwEffect).HealParam.m_MagicAttackRevise * petCardLeft[a, c].magicAttack);
                                                }
                                            }
                                        }

                                        attckInfo.defender_Pos.Add(defender[f].standPos);

                                        attckInfo.isHit.Add(1);
                                        attckInfo.isCrit.Add(0);
                                        // The clamp comes after all effects, so hurt_HP[f] keeps
                                        // the full unclamped heal while currentHP shows the capped
                                        // value. Example: HP 1900 of 2000 healed by 250 records
                                        // 250 healed and 2000 current.
                                        if (petCardLeft[a, c].HP > petCardLeft[a, c].maxHP)
                                        {
                                            petCardLeft[a, c].HP = petCardLeft[a, c].maxHP;
                                        }
                                        attckInfo.currentHP.Add(petCardLeft[a, c].HP);

                                        // Same death bookkeeping as an attack;
                                        // MainPlayer.mainPlayer.deadCount counts left-side deaths
                                        // only.
                                        if (petCardLeft[a, c].HP <= 0)
                                        {
                                            petCardLeft[a, c] = null;
                                            leftCount--;
                                            MainPlayer.mainPlayer.deadCount++;
                                            if (leftCount == 0)
                                            {
                                                attckInfo.isOver = 1;
                                            }
                                            else
                                            {
                                                attckInfo.isOver = 0;
                                            }
                                            attckInfo.dead.Add(1);
                                        }
                                        else
                                        {
                                            attckInfo.dead.Add(0);
                                        }
                                    }
                                }
                            }
                        }
                        // After the targets are handled, every continuous heal active on the
                        // caster fires once for this turn. If several are active, HP receives all
                        // of them but buff_hp keeps only the last amount.
                        foreach (KeyValuePair<int, float> keyValue in attacker.addEffect)
                        {
                            if (GameData.DictEffectTemplate[keyValue.Key] is MwEffectHeal_Continue)
                            {
                                heal_ContinueBuff = GameData.DictEffectTemplate[keyValue.Key] as MwEffectHeal_Continue;
                                if (heal_ContinueBuff.HealParam.m_AtrtId == 4)
                                {
                                    attacker.HP += (int)(heal_ContinueBuff.HealParam.m_BaseHeal * attacker.initialMaxHp + heal_ContinueBuff.HealParam.m_MagicAttackRevise * attacker.magicAttack);
                                    if (attacker.HP > attacker.maxHP)
                                    {
                                        attacker.HP = attacker.maxHP;
                                    }
                                    attckInfo.buff_hp = (int)(heal_ContinueBuff.HealParam.m_BaseHeal * attacker.initialMaxHp + heal_ContinueBuff.HealParam.m_MagicAttackRevise * attacker.magicAttack);
                                }
                                else
                                {
                                    attacker.HP += (int)(heal_ContinueBuff.HealParam.m_BaseHeal + heal_ContinueBuff.HealParam.m_MagicAttackRevise * attacker.magicAttack);
                                    if (attacker.HP > attacker.maxHP)
                                    {
                                        attacker.HP = attacker.maxHP;
                                    }
                                    attckInfo.buff_hp = (int)(heal_ContinueBuff.HealParam.m_BaseHeal + heal_ContinueBuff.HealParam.m_MagicAttackRevise * attacker.magicAttack);
                                }
                            }
                        }
                        // Read after the caster's own continuous heals and after any heal the
                        // skill gave the caster as one of its targets.
                        attckInfo.attackCurrentHp = attacker.HP;
                    }
                    //攻击
                    else
                    {
                        // The attacker's column k picks the mirrored column in the enemy grid.
                        SelectDefender(i, k, petCardRight);
                        // In an attack the caster's continuous heals fire before any damage is
                        // dealt, whereas in the Self and Friends path they fire after the targets.
                        foreach (KeyValuePair<int, float> keyValue in attacker.addEffect)
                        {
                            if (GameData.DictEffectTemplate[keyValue.Key] is MwEffectHeal_Continue)
                            {
                                heal_ContinueBuff = GameData.DictEffectTemplate[keyValue.Key] as MwEffectHeal_Continue;
                                if (heal_ContinueBuff.HealParam.m_AtrtId == 4)
                                {
                                    attacker.HP += (int)(heal_ContinueBuff.HealParam.m_BaseHeal * attacker.initialMaxHp + heal_ContinueBuff.HealParam.m_MagicAttackRevise * attacker.magicAttack);
                                    if (attacker.HP > attacker.maxHP)
                                    {
                                        attacker.HP = attacker.maxHP;
                                    }
                                    attckInfo.buff_hp = (int)(heal_ContinueBuff.HealParam.m_BaseHeal * attacker.initialMaxHp + heal_ContinueBuff.HealParam.m_MagicAttackRevise * attacker.magicAttack);
                                }
                                else
                                {
                                    attacker.HP += (int)(heal_ContinueBuff.HealParam.m_BaseHeal + heal_ContinueBuff.HealParam.m_MagicAttackRevise * attacker.magicAttack);
                                    if (attacker.HP > attacker.maxHP)
                                    {
                                        attacker.HP = attacker.maxHP;
                                    }
                                    attckInfo.buff_hp = (int)(heal_ContinueBuff.HealParam.m_BaseHeal + heal_ContinueBuff.HealParam.m_MagicAttackRevise * attacker.magicAttack);
                                }
                            }
                        }
                        attckInfo.attackCurrentHp = attacker.HP;
                        for (int f = 0; f < defender.Count; f++)
                        {
                            for (int a = 0; a < petCardRight.GetLength(0); a++)
                            {
                                for (int c = 0; c < petCardRight.GetLength(1); c++)
                                {
                                    if (petCardRight[a, c] == defender[f])
                                    {
                                        float attackRate = 0;
                                        // Hit chance is hit / (hit + miss) plus the skill's
                                        // HitRevise, compared against Random.value, which lies
                                        // between 0 and 1 inclusive. Example: hit 80, miss 20 and
                                        // HitRevise 0.1 give 0.9, and a chance of 1 or more always
                                        // hits. Crit chance is crit / (crit + toughness): crit 30
                                        // against toughness 70 gives 0.3.
                                        attackRate = (attacker.hit / (attacker.hit + defender[f].miss)) + (float)skillData.HitRevise;
                                        float critRate = 0;
                                        critRate = (attacker.crit / (attacker.crit + defender[f].toughness));
                                        float attackHarm = 0;
                                        float attackPhysicalHarm = 0;
                                        float attackMagicalHarm = 0;
                                        float enemyPhysicalDef = 0;
                                        float effectPhysicalAttack = 0;
                                        float enemyMagicalDef = 0;
                                        float effectMagicalttack = 0;
                                        // Each damage part is attack × 1 / (1 + def × 0.0001) × (1
                                        // − (def − atk) / (def + atk)) × the skill's revise, and
                                        // the middle factor equals 2·atk / (def + atk). Example:
                                        // physicalAttack 100, physicalDef 100 and
                                        // m_PhysicalAttackRevise 1.2 give 100 × 0.990 × 1 × 1.2 ≈
                                        // 118.8. With attack and defence both 0 the ratio is 0 / 0
                                        // and the part becomes NaN.
                                        enemyPhysicalDef = 1 / (1 + defender[f].physicalDef * 0.0001f);
                                        effectPhysicalAttack = 1 - ((defender[f].physicalDef - attacker.physicalAttack) / (defender[f].physicalDef + attacker.physicalAttack));
                                        attackPhysicalHarm = attacker.physicalAttack * enemyPhysicalDef * effectPhysicalAttack * (float)(skillData.DirectDamageParam.m_PhysicalAttackRevise);
                                        enemyMagicalDef = 1 / (1 + defender[f].magicDef * 0.0001f);
                                        effectMagicalttack = 1 - ((defender[f].magicDef - attacker.magicAttack) / (defender[f].magicDef + attacker.magicAttack));
                                        attackMagicalHarm = attacker.magicAttack * enemyMagicalDef * effectMagicalttack * (float)(skillData.DirectDamageParam.m_MagicAttackRevise);
                                        // The skill's flat m_AddtiveHarm is added once after both
                                        // parts, before crit and shield.
                                        attackHarm = attackPhysicalHarm + attackMagicalHarm + (float)skillData.DirectDamageParam.m_AddtiveHarm;
                                        // A miss skips the skill's effects, crit, shield and
                                        // damage, so AddtivedEffect only lands on a hit.
                                        if (UnityEngine.Random.value <= attackRate)
                                        {
                                            #region 技能加成效果状态
                                            //上的给定防御者的buff。可以理解为被添加的加成状态叠加到防御者上
                                            for (int n = 0; n < skillData.AddtivedEffect.Count; n++)
                                            {

                                                // Damage-over-time, symptom and debuff effects from
                                                // the skill land on this defender. A refresh resets
                                                // the count, and a debuff's stat cut is applied only
                                                // the first time.
                                                MwEffectTemplate effectTemplate = _BaseConfig.GameData.DictEffectTemplate[skillData.AddtivedEffect[n]];
                                                if (effectTemplate is MwEffect_ContinuedEffect_Damege)
                                                {
                                                    damageBuff = effectTemplate as MwEffect_ContinuedEffect_Damege;
                                                    if (petCardRight[a, c].addEffect.ContainsKey(skillData.AddtivedEffect[n]))
                                                    {
                                                        petCardRight[a, c].addEffect[skillData.AddtivedEffect[n]] = damageBuff.SingleCycle;
                                                    }
                                                    else
                                                    {
                                                        petCardRight[a, c].addEffect.Add(skillData.AddtivedEffect[n], damageBuff.SingleCycle);
                                                    }
                                                }
                                                else if (effectTemplate is MwEffect_ContinuedEffect_Symptom)
                                                {
                                                    sympotBuff = effectTemplate as MwEffect_ContinuedEffect_Symptom;
                                                    if (petCardRight[a, c].addEffect.ContainsKey(skillData.AddtivedEffect[n]))
                                                    {
                                                        petCardRight[a, c].addEffect[skillData.AddtivedEffect[n]] = sympotBuff.Duration;
                                                    }
                                                    else
                                                    {
                                                        petCardRight[a, c].addEffect.Add(skillData.AddtivedEffect[n], sympotBuff.Duration);
                                                    }
                                                }
                                                else if (effectTemplate is MwEffect_ContinuedEffect_Debuff)
                                                {
                                                    deBuff = effectTemplate as MwEffect_ContinuedEffect_Debuff;
                                                    if (petCardRight[a, c].addEffect.ContainsKey(skillData.AddtivedEffect[n]))
                                                    {
                                                        petCardRight[a, c].addEffect[skillData.AddtivedEffect[n]] = deBuff.Duration;
                                                    }
                                                    else
                                                    {
                                                        petCardRight[a, c].addEffect.Add(skillData.AddtivedEffect[n], deBuff.Duration);
                                                        // RemoveAttribute subtracts the debuff's values, so
                                                        // a positive AtrrValue lowers the stat;
                                                        // ReduceEffectRoundCount gives the same amount back
                                                        // through AddAttribute when the debuff expires.
                                                        RemoveAttribute(petCardRight[a, c], effectTemplate);
                                                    }
                                                }
                                                else if (effectTemplate is MwEffect_Cloak)
                                                {
                                                    // An enemy cloak strips the defender's dispellable
                                                    // buffs and takes their stat gains back with
                                                    // RemoveAttribute, iterating over a copy for the
                                                    // same reason as the friendly cloak.
                                                    foreach (KeyValuePair<int, float> keyValue in new List<KeyValuePair<int, float>>(petCardRight[a, c].addEffect))
                                                    {
                                                        if (GameData.DictEffectTemplate[keyValue.Key] is MwEffect_ContinuedEffect_Buff)
                                                        {
                                                            MwEffect_ContinuedEffect_Buff continuedEffectBuff = GameData.DictEffectTemplate[keyValue.Key] as MwEffect_ContinuedEffect_Buff;
                                                            if (continuedEffectBuff.CanDispel)
                                                            {
                                                                petCardRight[a, c].addEffect.Remove(keyValue.Key);
                                                                RemoveAttribute(petCardRight[a, c], continuedEffectBuff);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            #endregion
                                            attckInfo.isHit.Add(1);
                                            // A crit multiplies the whole direct damage by 1.5
                                            // before the shield. Example: 118.8 becomes 178.2.
                                            if (UnityEngine.Random.value <= critRate)
                                            {
                                                attckInfo.isCrit.Add(1);
                                                attackHarm = attackHarm * 1.5f;
                                            }
                                            else
                                            {
                                                attckInfo.isCrit.Add(0);
                                            }

                                            #region 护盾
                                            // The shield absorbs direct damage first. Example:
                                            // 178.2 against a shield of 100 leaves 78.2 damage and
                                            // shield 0; 80 against 100 leaves shield 20 and no
                                            // damage. shieldHp is an int, so the absorbed amount
                                            // is truncated.
                                            if (petCardRight[a, c].shieldHp > 0)
                                            {
                                                if (attackHarm > petCardRight[a, c].shieldHp)
                                                {
                                                    attackHarm -= petCardRight[a, c].shieldHp;
                                                    petCardRight[a, c].shieldHp = 0;
                                                }
                                                else
                                                {
                                                    petCardRight[a, c].shieldHp -= (int)attackHarm;
                                                    attackHarm = 0;
                                                }
                                            }
                                            #endregion

                                            #region 减攻击
                                            // Every damage-over-time effect on the defender,
                                            // including one applied by this same hit, adds its
                                            // m_AddtiveHarm after the shield step. That extra
                                            // damage therefore bypasses the shield and is dealt
                                            // only when the carrier is hit.
                                            foreach (KeyValuePair<int, float> keyValue in petCardRight[a, c].addEffect)
                                            {
                                                if (GameData.DictEffectTemplate[keyValue.Key] is MwEffect_ContinuedEffect_Damege)
                                                {
                                                    MwEffect_ContinuedEffect_Damege continuedEffectDamege = GameData.DictEffectTemplate[keyValue.Key] as MwEffect_ContinuedEffect_Damege;
                                                    attackHarm += (int)continuedEffectDamege.m_Damage.m_AddtiveHarm;
                                                }
                                            }
                                            #endregion

                                            #region 持续伤害
                                            // hurt_HP stores damage as a negative number and heals
                                            // as a positive one; the int casts truncate towards
                                            // zero, so 78.2 damage records -78 and takes 78 HP.
                                            attckInfo.hurt_HP.Add((int)(-attackHarm));
                                            petCardRight[a, c].HP -= (int)attackHarm;
                                            attckInfo.currentHP.Add(petCardRight[a, c].HP);

                                            // Nulling the slot also removes the card from later
                                            // targeting and from later turns in this wave.
                                            if (petCardRight[a, c].HP <= 0)
                                            {
                                                petCardRight[a, c] = null;
                                                rightCount--;
                                                // The last right-side death is recorded by battle
                                                // type. Single-fight types win at once. Adventure
                                                // and SectionTest win only on wave 3; earlier waves
                                                // just mark the record with nodeIsOver, and
                                                // GetPetCardInit loads the next group when it sees
                                                // rightCount at zero before the next turn.
                                                if (rightCount == 0)
                                                {
                                                    if (MainPlayer.mainPlayer.currentBattleType == _BaseData.battleType.Trial || MainPlayer.mainPlayer.currentBattleType == _BaseData.battleType.Reward || MainPlayer.mainPlayer.currentBattleType == _BaseData.battleType.BlunderAttack)
                                                    {

                                                        attckInfo.win = 1;
                                                        MainPlayer.mainPlayer.isBattleWinOrFail = 1;
                                                        attckInfo.isOver = 1;
                                                    }
                                                    else if (MainPlayer.mainPlayer.currentBattleType == _BaseData.battleType.Adventure || MainPlayer.mainPlayer.currentBattleType == _BaseData.battleType.SectionTest)
                                                    {
                                                        if (battleCount == 3)
                                                        {
                                                            attckInfo.win = 1;
                                                            MainPlayer.mainPlayer.isBattleWinOrFail = 1;
                                                            attckInfo.isOver = 1;
                                                        }
                                                        else
                                                        {
                                                            attckInfo.nodeIsOver = 1;
                                                        }

                                                    }
                                                }
                                                else
                                                {
                                                    attckInfo.isOver = 0;
                                                }
                                                attckInfo.dead.Add(1);
                                            }
                                            else
                                            {
                                                attckInfo.dead.Add(0);
                                            }
                                            #endregion
                                        }
                                        else
                                        {
                                            // A miss still adds one entry to every per-target
                                            // list, with the defender's HP unchanged, so the
                                            // indices stay aligned with defender_Pos.
                                            attckInfo.isHit.Add(0);
                                            attckInfo.isCrit.Add(0);
                                            attckInfo.dead.Add(0);
                                            attckInfo.isOver = 0;
                                            attckInfo.hurt_HP.Add(0);
                                            attckInfo.currentHP.Add(petCardRight[a, c].HP);
                                        }
                                        attckInfo.defender_Pos.Add(defender[f].standPos);
                                    }
                                }
                            }
                        }
                    }
                    #endregion
                    // Every acting turn finishes the same way: the round number, then a snapshot
                    // of every living card's effects taken after this action, then storage under
                    // the running key, which is advanced for the next record.
                    attckInfo.roundCount = allRound;
                    UpdateBuff(attckInfo);
                    MainPlayer.mainPlayer.allBattleInfo.Add(allAttackRound, attckInfo);
                    allAttackRound++;
                }
            }
        }

        // Right-grid attackers follow the same rules: Self and Friends skills act on petCardRight
        // and attack skills target petCardLeft.
        for (int i = 0; i < petCardRight.GetLength(0); i++)
        {
            for (int k = 0; k < petCardRight.GetLength(1); k++)
            {
                if (petCardRight[i, k] != null && petCardRight[i, k].attackNum == _attackNum)
                {
                    attacker = petCardRight[i, k];
                    // The same turn-loss and skill-lock checks apply to right-side cards.
                    if (!IfCannAttack(attacker))
                    {
                        return attacker;
                    }
                    else if (!IfCannSkill(attacker))
                    {
                        skillData = _BaseConfig.GameData.DictSkillTemplate[attacker.skillList[0]];
                    }
                    else
                    {
                        SelectSkill(attacker.skillList);
                    }

                    attckInfo.skill_ID = (int)skillData.SkillId;

                    List<int> effectIdList = new List<int>();
                    for (int q = 0; q < skillData.SelfEffectList.Count; q++)
                    {
                        effectIdList.Add(skillData.SelfEffectList[q]);
                    }
                    for (int m = 0; m < skillData.FriendsEffect.Count; m++)
                    {
                        effectIdList.Add(skillData.FriendsEffect[m]);
                    }

                    #region attack_Pos attack_HP
                    attckInfo.attack_Pos = attacker.standPos;
                    //相当于给自己上buff
                    if (skillData.UsageType == eUsageType.Self || skillData.UsageType == eUsageType.Friends)
                    {
                        // i and k are the right-side caster's own row and column here.
                        SelectSelf(i, k, petCardRight);
                        for (int f = 0; f < defender.Count; f++)
                        {
                            for (int a = 0; a < petCardRight.GetLength(0); a++)
                            {
                                for (int c = 0; c < petCardRight.GetLength(1); c++)
                                {
                                    if (petCardRight[a, c] == defender[f])
                                    {

                                        if (attckInfo.hurt_HP.Count == f)
                                        {
                                            attckInfo.hurt_HP.Add(0);
                                        }
                                        for (int m = 0; m < effectIdList.Count; m++)
                                        {
                                            MwEffectTemplate mwEffect = _BaseConfig.GameData.DictEffectTemplate[effectIdList[m]];

                                            //上治疗buff
                                            if (mwEffect is MwEffectHeal_Continue)
                                            {
                                                heal_ContinueBuff = mwEffect as MwEffectHeal_Continue;
                                                if (petCardRight[a, c].addEffect.ContainsKey(effectIdList[m]))
                                                {
                                                    petCardRight[a, c].addEffect[effectIdList[m]] = heal_ContinueBuff.SingleCycle;
                                                }
                                                else
                                                {
                                                    petCardRight[a, c].addEffect.Add(effectIdList[m], heal_ContinueBuff.SingleCycle);
                                                }
                                            }
                                            else if (mwEffect is MwEffect_ContinuedShield)
                                            {
                                                shieldBuff = mwEffect as MwEffect_ContinuedShield;
                                                if (petCardRight[a, c].addEffect.ContainsKey(effectIdList[m]))
                                                {
                                                    petCardRight[a, c].addEffect[effectIdList[m]] = shieldBuff.Duration;
                                                    petCardRight[a, c].shieldHp = (int)shieldBuff.m_ShieldValue;
                                                }
                                                else
                                                {
                                                    petCardRight[a, c].addEffect.Add(effectIdList[m], shieldBuff.Duration);
                                                    petCardRight[a, c].shieldHp = (int)shieldBuff.m_ShieldValue;
                                                }
                                            }
                                            else if (mwEffect is MwEffect_ContinuedEffect_Buff)
                                            {
                                                effect_Buff = mwEffect as MwEffect_ContinuedEffect_Buff;
                                                if (petCardRight[a, c].addEffect.ContainsKey(effectIdList[m]))
                                                {
                                                    petCardRight[a, c].addEffect[effectIdList[m]] = effect_Buff.Duration;
                                                }
                                                else
                                                {
                                                    petCardRight[a, c].addEffect.Add(effectIdList[m], effect_Buff.Duration);
                                                    AddAttribute(petCardRight[a, c], mwEffect);
                                                }
                                            }
                                            else if (mwEffect is MwEffect_Cloak)
                                            {
                                                foreach (KeyValuePair<int, float> keyValue in new List<KeyValuePair<int, float>>(petCardRight[a, c].addEffect))
                                                {
                                                    if (GameData.DictEffectTemplate[keyValue.Key] is MwEffect_ContinuedEffect_Debuff)
                                                    {
                                                        MwEffect_ContinuedEffect_Debuff continuedEffectDebuff = GameData.DictEffectTemplate[keyValue.Key] as MwEffect_ContinuedEffect_Debuff;
                                                        if (continuedEffectDebuff.CanDispel)
                                                        {
                                                            petCardRight[a, c].addEffect.Remove(keyValue.Key);
                                                            AddAttribute(petCardRight[a, c], continuedEffectDebuff);
                                                        }
                                                    }
                                                }
                                            }
                                            else if (mwEffect is MwEffect_ContinuedEffect_Symptom)
                                            {
                                                petCardRight[a, c].addEffect.Remove(mwEffect.EffectId);
                                            }
                                            else if (mwEffect is MwEffectHeal)
                                            {
                                                GetBattleResult.mwEffect = mwEffect as MwEffectHeal;
                                                if (((MwEffectHeal)mwEffect).HealParam.m_AtrtId == 4)
                                                {
                                                    attckInfo.hurt_HP[f] += (int)(((MwEffectHeal)mwEffect).HealParam.m_BaseHeal * petCardRight[a, c].initialMaxHp + ((MwEffectHeal)mwEffect).HealParam.m_MagicAttackRevise * petCardRight[a, c].magicAttack);
                                                    petCardRight[a, c].HP += (int)(((MwEffectHeal)mwEffect).HealParam.m_BaseHeal * petCardRight[a, c].initialMaxHp + ((MwEffectHeal)mwEffect).HealParam.m_MagicAttackRevise * petCardRight[a, c].magicAttack);
                                                }
                                                else
                                                {
                                                    attckInfo.hurt_HP[f] += (int)(((MwEffectHeal)mwEffect).HealParam.m_BaseHeal + ((MwEffectHeal)mwEffect).HealParam.m_MagicAttackRevise * petCardRight[a, c].magicAttack);
                                                    petCardRight[a, c].HP += (int)(((MwEffectHeal)mwEffect).HealParam.m_BaseHeal + ((MwEffectHeal)mwEffect).HealParam.m_MagicAttackRevise * petCardRight[a, c].magicAttack);
                                                }
                                            }
                                        }

                                        attckInfo.defender_Pos.Add(defender[f].standPos);

                                        attckInfo.isHit.Add(1);
                                        attckInfo.isCrit.Add(0);
                                        if (petCardRight[a, c].HP > petCardRight[a, c].maxHP)
                                        {
                                            petCardRight[a, c].HP = petCardRight[a, c].maxHP;
                                        }
                                        attckInfo.currentHP.Add(petCardRight[a, c].HP);

                                        if (petCardRight[a, c].HP <= 0)
                                        {
                                            petCardRight[a, c] = null;
                                            rightCount--;
                                            attckInfo.dead.Add(1);
                                            if (rightCount == 0)
                                            {
                                                attckInfo.win = 1;
                                                MainPlayer.mainPlayer.isBattleWinOrFail = 1;
                                                attckInfo.isOver = 1;
                                            }
                                            else
                                            {
                                                attckInfo.isOver = 0;
                                            }
                                        }
                                        else
                                        {
                                            attckInfo.dead.Add(0);
                                        }
                                    }
                                }
                            }
                        }
                        // As on the left, the caster's continuous heals fire after its Self or
                        // Friends targets have been handled.
                        foreach (KeyValuePair<int, float> keyValue in attacker.addEffect)
                        {
                            if (GameData.DictEffectTemplate[keyValue.Key] is MwEffectHeal_Continue)
                            {
                                heal_ContinueBuff = GameData.DictEffectTemplate[keyValue.Key] as MwEffectHeal_Continue;
                                if (heal_ContinueBuff.HealParam.m_AtrtId == 4)
                                {
                                    attacker.HP += (int)(heal_ContinueBuff.HealParam.m_BaseHeal * attacker.initialMaxHp + heal_ContinueBuff.HealParam.m_MagicAttackRevise * attacker.magicAttack);
                                    if (attacker.HP > attacker.maxHP)
                                    {
                                        attacker.HP = attacker.maxHP;
                                    }
                                    attckInfo.buff_hp = (int)(heal_ContinueBuff.HealParam.m_BaseHeal * attacker.initialMaxHp + heal_ContinueBuff.HealParam.m_MagicAttackRevise * attacker.magicAttack);
                                }
                                else
                                {
                                    attacker.HP += (int)(heal_ContinueBuff.HealParam.m_BaseHeal + heal_ContinueBuff.HealParam.m_MagicAttackRevise * attacker.magicAttack);
                                    if (attacker.HP > attacker.maxHP)
                                    {
                                        attacker.HP = attacker.maxHP;
                                    }
                                    attckInfo.buff_hp = (int)(heal_ContinueBuff.HealParam.m_BaseHeal + heal_ContinueBuff.HealParam.m_MagicAttackRevise * attacker.magicAttack);
                                }
                            }
                        }
                        attckInfo.attackCurrentHp = attacker.HP;
                    }
                    //攻击
                    else
                    {
                        // A right-side attack hits the left grid. A left death here increments
                        // deadCount, and the last one sets isOver but never win, leaving
                        // isBattleWinOrFail at 0.
                        SelectDefender(i, k, petCardLeft);
                        foreach (KeyValuePair<int, float> keyValue in attacker.addEffect)
                        {
                            if (GameData.DictEffectTemplate[keyValue.Key] is MwEffectHeal_Continue)
                            {
                                heal_ContinueBuff = GameData.DictEffectTemplate[keyValue.Key] as MwEffectHeal_Continue;
                                if (heal_ContinueBuff.HealParam.m_AtrtId == 4)
                                {
                                    attacker.HP += (int)(heal_ContinueBuff.HealParam.m_BaseHeal * attacker.initialMaxHp + heal_ContinueBuff.HealParam.m_MagicAttackRevise * attacker.magicAttack);
                                    if (attacker.HP > attacker.maxHP)
                                    {
                                        attacker.HP = attacker.maxHP;
                                    }
                                    attckInfo.buff_hp = (int)(heal_ContinueBuff.HealParam.m_BaseHeal * attacker.initialMaxHp + heal_ContinueBuff.HealParam.m_MagicAttackRevise * attacker.magicAttack);
                                }
                                else
                                {
                                    attacker.HP += (int)(heal_ContinueBuff.HealParam.m_BaseHeal + heal_ContinueBuff.HealParam.m_MagicAttackRevise * attacker.magicAttack);
                                    if (attacker.HP > attacker.maxHP)
                                    {
                                        attacker.HP = attacker.maxHP;
                                    }
                                    attckInfo.buff_hp = (int)(heal_ContinueBuff.HealParam.m_BaseHeal + heal_ContinueBuff.HealParam.m_MagicAttackRevise * attacker.magicAttack);
                                }
                            }
                        }
                        attckInfo.attackCurrentHp = attacker.HP;
                        for (int f = 0; f < defender.Count; f++)
                        {
                            for (int a = 0; a < petCardLeft.GetLength(0); a++)
                            {
                                for (int c = 0; c < petCardLeft.GetLength(1); c++)
                                {
                                    if (petCardLeft[a, c] == defender[f])
                                    {
                                        float attackRate = 0;
                                        // Same hit and crit chances as a left-side attack.
                                        // Example: hit 60 against miss 40 with HitRevise 0 gives
                                        // 0.6, and crit 20 against toughness 80 gives 0.2.
                                        attackRate = (attacker.hit / (attacker.hit + defender[f].miss)) + skillData.HitRevise;
                                        float critRate = 0;
                                        critRate = (attacker.crit / (attacker.crit + defender[f].toughness));
                                        float attackHarm = 0;
                                        float attackPhysicalHarm = 0;
                                        float attackMagicalHarm = 0;
                                        float enemyPhysicalDef = 0;
                                        float effectPhysicalAttack = 0;
                                        float enemyMagicalDef = 0;
                                        float effectMagicalttack = 0;
                                        enemyPhysicalDef = 1 / (1 + defender[f].physicalDef * 0.0001f);
                                        effectPhysicalAttack = 1 - ((defender[f].physicalDef - attacker.physicalAttack) / (defender[f].physicalDef + attacker.physicalAttack));
                                        attackPhysicalHarm = attacker.physicalAttack * enemyPhysicalDef * effectPhysicalAttack * skillData.DirectDamageParam.m_PhysicalAttackRevise;
                                        enemyMagicalDef = 1 / (1 + defender[f].magicDef * 0.0001f);
                                        effectMagicalttack = 1 - ((defender[f].magicDef - attacker.magicAttack) / (defender[f].magicDef + attacker.magicAttack));
                                        attackMagicalHarm = attacker.magicAttack * enemyMagicalDef * effectMagicalttack * skillData.DirectDamageParam.m_MagicAttackRevise;
                                        attackHarm = attackPhysicalHarm + attackMagicalHarm + skillData.DirectDamageParam.m_AddtiveHarm;
                                        // Only a hit applies the skill's effects, which here land
                                        // on the left card.
                                        if (UnityEngine.Random.value <= attackRate)
                                        {
                                            #region 技能加成效果状态
                                            //上的给定防御者的buff。可以理解为被添加的加成状态叠加到防御者上
                                            for (int n = 0; n < skillData.AddtivedEffect.Count; n++)
                                            {

                                                MwEffectTemplate effectTemplate = _BaseConfig.GameData.DictEffectTemplate[skillData.AddtivedEffect[n]];
                                                if (effectTemplate is MwEffect_ContinuedEffect_Damege)
                                                {
                                                    damageBuff = effectTemplate as MwEffect_ContinuedEffect_Damege;
                                                    if (petCardLeft[a, c].addEffect.ContainsKey(skillData.AddtivedEffect[n]))
                                                    {
                                                        petCardLeft[a, c].addEffect[skillData.AddtivedEffect[n]] = damageBuff.SingleCycle;
                                                    }
                                                    else
                                                    {
                                                        petCardLeft[a, c].addEffect.Add(skillData.AddtivedEffect[n], damageBuff.SingleCycle);
                                                    }
                                                }
                                                else if (effectTemplate is MwEffect_ContinuedEffect_Symptom)
                                                {
                                                    sympotBuff = effectTemplate as MwEffect_ContinuedEffect_Symptom;
                                                    if (petCardLeft[a, c].addEffect.ContainsKey(skillData.AddtivedEffect[n]))
                                                    {
                                                        petCardLeft[a, c].addEffect[skillData.AddtivedEffect[n]] = sympotBuff.Duration;
                                                    }
                                                    else
                                                    {
                                                        petCardLeft[a, c].addEffect.Add(skillData.AddtivedEffect[n], sympotBuff.Duration);
                                                    }
                                                }
                                                else if (effectTemplate is MwEffect_ContinuedEffect_Debuff)
                                                {
                                                    deBuff = effectTemplate as MwEffect_ContinuedEffect_Debuff;
                                                    if (petCardLeft[a, c].addEffect.ContainsKey(skillData.AddtivedEffect[n]))
                                                    {
                                                        petCardLeft[a, c].addEffect[skillData.AddtivedEffect[n]] = deBuff.Duration;
                                                    }
                                                    else
                                                    {
                                                        petCardLeft[a, c].addEffect.Add(skillData.AddtivedEffect[n], deBuff.Duration);
                                                        RemoveAttribute(petCardLeft[a, c], effectTemplate);
                                                    }
                                                }
                                                else if (effectTemplate is MwEffect_Cloak)
                                                {
                                                    foreach (KeyValuePair<int, float> keyValue in new List<KeyValuePair<int, float>>(petCardLeft[a, c].addEffect))
                                                    {
                                                        if (GameData.DictEffectTemplate[keyValue.Key] is MwEffect_ContinuedEffect_Buff)
                                                        {
                                                            MwEffect_ContinuedEffect_Buff continuedEffectBuff = GameData.DictEffectTemplate[keyValue.Key] as MwEffect_ContinuedEffect_Buff;
                                                            if (continuedEffectBuff.CanDispel)
                                                            {
                                                                petCardLeft[a, c].addEffect.Remove(keyValue.Key);
                                                                RemoveAttribute(petCardLeft[a, c], continuedEffectBuff);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            #endregion
                                            attckInfo.isHit.Add(1);
                                            if (UnityEngine.Random.value <= critRate)
                                            {
                                                attckInfo.isCrit.Add(1);
                                                attackHarm = attackHarm * 1.5f;
                                            }
                                            else
                                            {
                                                attckInfo.isCrit.Add(0);
                                            }

                                            #region 护盾
                                            // Shield example with other numbers: 250 damage
                                            // against a shield of 300 leaves shield 50 and deals
                                            // nothing directly, though damage-over-time effects
                                            // are still added in the next step.
                                            if (petCardLeft[a, c].shieldHp > 0)
                                            {
                                                if (attackHarm > petCardLeft[a, c].shieldHp)
                                                {
                                                    attackHarm -= petCardLeft[a, c].shieldHp;
                                                    petCardLeft[a, c].shieldHp = 0;
                                                }
                                                else
                                                {
                                                    petCardLeft[a, c].shieldHp -= (int)attackHarm;
                                                    attackHarm = 0;
                                                }
                                            }
                                            #endregion

                                            #region 减攻击
                                            foreach (KeyValuePair<int, float> keyValue in petCardLeft[a, c].addEffect)
                                            {
                                                if (GameData.DictEffectTemplate[keyValue.Key] is MwEffect_ContinuedEffect_Damege)
                                                {
                                                    MwEffect_ContinuedEffect_Damege continuedEffectDamege = GameData.DictEffectTemplate[keyValue.Key] as MwEffect_ContinuedEffect_Damege;
                                                    attackHarm += (int)continuedEffectDamege.m_Damage.m_AddtiveHarm;
                                                }
                                            }
                                            #endregion

                                            #region 持续伤害
                                            // Example: a left card with 300 HP taking 78.2 records
                                            // -78 and drops to 222.
                                            attckInfo.hurt_HP.Add((int)(-attackHarm));
                                            petCardLeft[a, c].HP -= (int)attackHarm;
                                            attckInfo.currentHP.Add(petCardLeft[a, c].HP);

                                            // This is the only place, besides the Self and Friends
                                            // path above, where left-side deaths raise deadCount.
                                            if (petCardLeft[a, c].HP <= 0)
                                            {
                                                petCardLeft[a, c] = null;
                                                leftCount--;
                                                MainPlayer.mainPlayer.deadCount++;
                                                attckInfo.dead.Add(1);
                                                if (leftCount == 0)
                                                {
                                                    attckInfo.isOver = 1;
                                                }
                                                else
                                                {
                                                    attckInfo.isOver = 0;
                                                }
                                            }
                                            else
                                            {
                                                attckInfo.dead.Add(0);
                                            }
                                            #endregion
                                        }
                                        else
                                        {
                                            // Miss entries mirror the left-side miss: zeros for
                                            // hit, crit, death and damage, plus the card's current
                                            // HP.
                                            attckInfo.isHit.Add(0);
                                            attckInfo.isCrit.Add(0);

                                            attckInfo.dead.Add(0);
                                            attckInfo.isOver = 0;
                                            attckInfo.hurt_HP.Add(0);
                                            attckInfo.currentHP.Add(petCardLeft[a, c].HP);
                                        }
                                        attckInfo.defender_Pos.Add(defender[f].standPos);
                                    }
                                }
                            }
                        }
                    }
                    #endregion
                    attckInfo.roundCount = allRound;
                    UpdateBuff(attckInfo);
                    MainPlayer.mainPlayer.allBattleInfo.Add(allAttackRound, attckInfo);

                    allAttackRound++;
                }
            }
        }
        return attacker;
    }


    //Select defender.
    void SelectSelf(int x, int y, PetCard[,] defPetCard)
    {
        // Fills defender from the caster's own grid; x and y are the caster's row and column. Self
        // picks only the caster, and Friends picks by the skill's TargetParam. A Friends skill
        // with a target type not listed here leaves defender empty, so the turn is recorded with
        // no targets.
        if (skillData.UsageType == eUsageType.Self)
        {
            defender.Add(defPetCard[x, y]);
            return;
        }
        if (skillData.UsageType == eUsageType.Friends)
        {
            if (skillData.TargetParam is MwEffectTargetArrow)
            {
                // Arrow takes every living card in the caster's row x across its three columns.
                for (int i = 0; i < 3; i++)
                {
                    if (defPetCard[x, i] != null)
                    {
                        defender.Add(defPetCard[x, i]);
                    }
                }
            }
            else if (skillData.TargetParam is MwEffectTargetFan)
            {
                // Fan takes the caster and then the card in the other row of the same column.
                // Example: a caster at [1,2] adds itself and then [0,2] if that card is alive.
                defender.Add(defPetCard[x, y]);
                if (x == 0)
                {
                    if (defPetCard[1, y] != null)
                    {
                        defender.Add(defPetCard[1, y]);
                    }
                }
                else
                {
                    if (defPetCard[0, y] != null)
                    {
                        defender.Add(defPetCard[0, y]);
                    }
                }
            }
            else if (skillData.TargetParam is MwEffectTargetCircle)
            {
                // Circle takes every living ally, the caster included, in row-major order.
                foreach (PetCard petCard in defPetCard)
                {
                    if (petCard != null)
                    {
                        defender.Add(petCard);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fills defender from the enemy grid by the skill's TargetParam, using the attacker's column y
    /// to pick the mirrored enemy column. Single, fan and arrow targets prefer row 0, and a target
    /// type not listed here leaves defender empty.
    /// </summary>
    void SelectDefender(int x, int y, PetCard[,] defPetCard)
    {
        if (skillData.TargetParam is MwEffectSingleTarget)
        {
            // Single target: the row-0 enemy in the same column, if alive. Otherwise attackers in
            // columns 0 and 2 take the first living card in row-major order ([0,0], [0,1], [0,2],
            // [1,0] and on), while a column-1 attacker first tries [0,2]. Example: an attacker in
            // column 1 with [0,1] dead and [0,2] alive hits [0,2]; with both dead and [0,0] alive
            // it hits [0,0].
            if (defPetCard[0, y] != null)
            {
                defender.Add(defPetCard[0, y]);
                return;
            }

            if (y == 0)
            {
                for (int i = 0; i < defPetCard.GetLength(0); i++)
                {
                    for (int j = 0; j < defPetCard.GetLength(1); j++)
                    {
                        if (defPetCard[i, j] != null)
                        {
                            defender.Add(defPetCard[i, j]);
                            return;
                        }
                    }
                }
            }
            else if (y == 1)
            {
                // For a column-1 attacker [0,2] is checked before the general scan, so it is
                // preferred over [0,0].
                if (defPetCard[0, 2] != null)
                {
                    defender.Add(defPetCard[0, 2]);
                }
                else
                {
                    for (int i = 0; i < defPetCard.GetLength(0); i++)
                    {
                        for (int j = 0; j < defPetCard.GetLength(1); j++)
                        {
                            if (defPetCard[i, j] != null)
                            {
                                defender.Add(defPetCard[i, j]);
                                return;
                            }
                        }
                    }
                }
            }
            else if (y == 2)
            {
                for (int i = 0; i < defPetCard.GetLength(0); i++)
                {
                    for (int j = 0; j < defPetCard.GetLength(1); j++)
                    {
                        if (defPetCard[i, j] != null)
                        {
                            defender.Add(defPetCard[i, j]);
                            return;
                        }
                    }
                }
            }
        }
        else if (skillData.TargetParam is MwEffectTargetArrow)
        {
            // Arrow: every living card in row 0, or, if row 0 is empty, every living card in row
            // 1. Example: with only [0,2] and [1,0] alive, just [0,2] is hit.
            if (defPetCard[0, 0] != null || defPetCard[0, 1] != null || defPetCard[0, 2] != null)
            {
                for (int i = 0; i < defPetCard.GetLength(1); i++)
                {
                    if (defPetCard[0, i] != null)
                    {
                        defender.Add(defPetCard[0, i]);
                    }
                }

            }
            else
            {
                for (int i = 0; i < defPetCard.GetLength(1); i++)
                {
                    if (defPetCard[1, i] != null)
                    {
                        defender.Add(defPetCard[1, i]);
                    }
                }
            }
        }
        else if (skillData.TargetParam is MwEffectTargetFan)
        {
            // Fan: the row-0 card in the attacker's column plus the card behind it in row 1. The
            // fallbacks choose the first card exactly as a single target would and add the one
            // behind it.
            if (defPetCard[0, y] != null)
            {
                defender.Add(defPetCard[0, y]);
                //额外的扇形攻击
                if (defPetCard[1, y] != null)
                {
                    defender.Add(defPetCard[1, y]);
                }
                return;
            }
            if (y == 0)
            {
                for (int i = 0; i < defPetCard.GetLength(0); i++)
                {
                    for (int j = 0; j < defPetCard.GetLength(1); j++)
                    {
                        if (defPetCard[i, j] != null)
                        {
                            defender.Add(defPetCard[i, j]);
                            // The i == 0 test matters: a first card found in row 1 has nothing
                            // behind it, and [i + 1, j] would be outside the two-row grid.
                            if (i == 0 && defPetCard[i + 1, j] != null)
                            {
                                defender.Add(defPetCard[i + 1, j]);
                            }
                            return;
                        }
                    }
                }
            }
            else if (y == 1)
            {
                if (defPetCard[0, 2] != null)
                {
                    defender.Add(defPetCard[0, 2]);
                    //额外的扇形攻击
                    if (defPetCard[1, 2] != null)
                    {
                        defender.Add(defPetCard[1, 2]);
                    }
                }
                else
                {
                    for (int i = 0; i < defPetCard.GetLength(0); i++)
                    {
                        for (int j = 0; j < defPetCard.GetLength(1); j++)
                        {
                            if (defPetCard[i, j] != null)
                            {
                                defender.Add(defPetCard[i, j]);
                                if (i == 0 && defPetCard[i + 1, j] != null)
                                {
                                    defender.Add(defPetCard[i + 1, j]);
                                }
                                return;
                            }
                        }
                    }
                }
            }
            else if (y == 2)
            {
                for (int i = 0; i < defPetCard.GetLength(0); i++)
                {
                    for (int j = 0; j < defPetCard.GetLength(1); j++)
                    {
                        if (defPetCard[i, j] != null)
                        {
                            defender.Add(defPetCard[i, j]);
                            if (i == 0 && defPetCard[i + 1, j] != null)
                            {
                                defender.Add(defPetCard[i + 1, j]);
                            }
                            return;
                        }
                    }
                }
            }
        }
        else if (skillData.TargetParam is MwEffectTargetCircle)
        {
            // Circle: every living enemy, in row-major order.
            foreach (PetCard petCard in defPetCard)
            {
                if (petCard != null)
                {
                    defender.Add(petCard);
                }
            }
        }
    }

    //SortAttack
    void PetCardSort()
    {
        // Builds the turn order for a wave: collects every living card from both grids, recounts
        // leftCount and rightCount, sorts fastest first and stores each card's place in that order
        // as attackNum.
        if (allPetCard.Count != 0)
        {
            allPetCard.Clear();
        }
        leftCount = 0;
        rightCount = 0;
        foreach (PetCard petCard in petCardLeft)
        {
            if (petCard != null)
            {
                allPetCard.Add(petCard);
                leftCount += 1;
            }
        }
        foreach (PetCard petCard in petCardRight)
        {
            if (petCard != null)
            {
                allPetCard.Add(petCard);
                rightCount += 1;
            }
        }
        // Comparing b to a gives descending speed. Example: left speeds 120 and 90 and a right
        // speed of 100 give attackNum 0, 1 and 2 in that order. List.Sort is not stable, so cards
        // with equal attackSpeed may act in either order.
        allPetCard.Sort(
            delegate (PetCard a, PetCard b)
            {
                return b.attackSpeed.CompareTo(a.attackSpeed);
            }
        );

        // attackNum is what SelectAttack matches against _attackNum, so it must be reassigned
        // whenever the card set changes.
        for (int i = 0; i < allPetCard.Count; i++)
        {
            allPetCard[i].attackNum = i;
        }
    }



    /// <summary>
    /// Ticks every effect on every living card in the grid down by one and undoes what an expired
    /// effect changed. Counts are floats and are removed only when they land exactly on 0, so a
    /// count must start as a whole number of at least 1 to ever expire.
    /// </summary>
    void ReduceEffectRoundCount(PetCard[,] _petCardTemp)
    {
        foreach (PetCard petCard in _petCardTemp)
        {
            if (petCard != null)
            {
                // Keys are copied first because entries are changed and removed while they are
                // being walked.
                List<int> effectIdList = new List<int>(petCard.addEffect.Keys);
                for (int j = 0; j < effectIdList.Count; j++)
                {
                    // The decrement comes before the zero test, so an effect with a count of 1
                    // expires at the start of the next round.
                    petCard.addEffect[effectIdList[j]]--;
                    if (petCard.addEffect[effectIdList[j]] == 0)
                    {
                        petCard.addEffect.Remove(effectIdList[j]);
                        // An expired shield clears shieldHp, an expired debuff gets its stats back
                        // through AddAttribute, and an expired buff loses its gain through
                        // RemoveAttribute. Continuous heals, damage-over-time and symptoms need no
                        // undo and just disappear.
                        if (_BaseConfig.GameData.DictEffectTemplate[effectIdList[j]] is MwEffect_ContinuedShield)
                        {
                            petCard.shieldHp = 0;
                        }
                        else if (_BaseConfig.GameData.DictEffectTemplate[effectIdList[j]] is MwEffect_ContinuedEffect_Debuff)
                        {
                            AddAttribute(petCard, _BaseConfig.GameData.DictEffectTemplate[effectIdList[j]]);
                        }
                        else if (_BaseConfig.GameData.DictEffectTemplate[effectIdList[j]] is MwEffect_ContinuedEffect_Buff)
                        {
                            RemoveAttribute(petCard, _BaseConfig.GameData.DictEffectTemplate[effectIdList[j]]);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Adds a buff's or debuff's AttrChangeList to the card's stats. For the listed ids, odd ids
    /// are flat amounts and even ids scale the card's initial value: id 16 with 0.2 on an
    /// initialPhyAtt of 500 adds 100 physicalAttack. Ids not listed are ignored.
    /// </summary>
    void AddAttribute(PetCard _petTemp, MwEffectTemplate _effectTemp)
    {
        if (_effectTemp is MwEffect_ContinuedEffect_Buff)
        {
            MwEffect_ContinuedEffect_Buff tempBuff = _effectTemp as MwEffect_ContinuedEffect_Buff;
            // This branch reads AttrChangeList from the effect_Buff field rather than tempBuff, so
            // the caller must set effect_Buff to the same buff first; every call here that passes
            // a buff does so just before calling.
            for (int i = 0; i < effect_Buff.AttrChangeList.Count; i++)
            {
                AttrKeyValue attrKeyValue = effect_Buff.AttrChangeList[i];
                switch (attrKeyValue.AtrrId)
                {
                    // Ids 3 and 4 raise both maxHP and HP, so the new headroom is filled at once.
                    // Example: id 4 with 0.1 on an initialMaxHp of 2000 raises both by 200.
                    case 3:
                        _petTemp.maxHP += (int)attrKeyValue.AtrrValue;
                        _petTemp.HP += (int)attrKeyValue.AtrrValue;
                        break;
                    case 4:
                        _petTemp.maxHP += (int)(_petTemp.initialMaxHp * attrKeyValue.AtrrValue);
                        _petTemp.HP += (int)(_petTemp.initialMaxHp * attrKeyValue.AtrrValue);
                        break;
                    // Stat fields take the float value directly, without the int cast that HP
                    // needs.
                    case 15:
                        _petTemp.physicalAttack += attrKeyValue.AtrrValue;
                        break;
                    case 16:
                        _petTemp.physicalAttack += _petTemp.initialPhyAtt * attrKeyValue.AtrrValue;
                        break;
                    case 17:
                        _petTemp.physicalDef += attrKeyValue.AtrrValue;
                        break;
                    case 18:
                        _petTemp.physicalDef += attrKeyValue.AtrrValue * _petTemp.initialPhyDef;
                        break;
                    case 19:
                        _petTemp.magicAttack += attrKeyValue.AtrrValue;
                        break;
                    case 20:
                        _petTemp.magicAttack += attrKeyValue.AtrrValue * _petTemp.initialMagAtt;
                        break;
                    case 21:
                        _petTemp.magicDef += attrKeyValue.AtrrValue;
                        break;
                    case 22:
                        _petTemp.magicDef += attrKeyValue.AtrrValue * _petTemp.initialMagDef;
                        break;
                    case 23:
                        _petTemp.hit += attrKeyValue.AtrrValue;
                        break;
                    case 24:
                        _petTemp.hit += attrKeyValue.AtrrValue * _petTemp.initialHit;
                        break;
                    case 27:
                        _petTemp.crit += attrKeyValue.AtrrValue;
                        break;
                    case 28:
                        _petTemp.crit += attrKeyValue.AtrrValue * _petTemp.initialCrit;
                        break;
                }
            }
        }
        else if (_effectTemp is MwEffect_ContinuedEffect_Debuff)
        {
            MwEffect_ContinuedEffect_Debuff tempDeBuff = _effectTemp as MwEffect_ContinuedEffect_Debuff;
            // The debuff branch reads its own parameter; it runs when a debuff expires or is
            // dispelled, returning what RemoveAttribute took.
            for (int i = 0; i < tempDeBuff.AttrChangeList.Count; i++)
            {
                AttrKeyValue attrKeyValue = tempDeBuff.AttrChangeList[i];
                switch (attrKeyValue.AtrrId)
                {
                    case 3:
                        _petTemp.maxHP += (int)attrKeyValue.AtrrValue;
                        _petTemp.HP += (int)attrKeyValue.AtrrValue;
                        break;
                    case 4:
                        _petTemp.maxHP += (int)(_petTemp.initialMaxHp * attrKeyValue.AtrrValue);
                        _petTemp.HP += (int)(_petTemp.initialMaxHp * attrKeyValue.AtrrValue);
                        break;
                    case 15:
                        _petTemp.physicalAttack += attrKeyValue.AtrrValue;
                        break;
                    case 16:
                        _petTemp.physicalAttack += _petTemp.initialPhyAtt * attrKeyValue.AtrrValue;
                        break;
                    case 17:
                        _petTemp.physicalDef += attrKeyValue.AtrrValue;
                        break;
                    case 18:
                        _petTemp.physicalDef += attrKeyValue.AtrrValue * _petTemp.initialPhyDef;
                        break;
                    case 19:
                        _petTemp.magicAttack += attrKeyValue.AtrrValue;
                        break;
                    case 20:
                        _petTemp.magicAttack += attrKeyValue.AtrrValue * _petTemp.initialMagAtt;
                        break;
                    case 21:
                        _petTemp.magicDef += attrKeyValue.AtrrValue;
                        break;
                    case 22:
                        _petTemp.magicDef += attrKeyValue.AtrrValue * _petTemp.initialMagDef;
                        break;
                    case 23:
                        _petTemp.hit += attrKeyValue.AtrrValue;
                        break;
                    case 24:
                        _petTemp.hit += attrKeyValue.AtrrValue * _petTemp.initialHit;
                        break;
                    case 27:
                        _petTemp.crit += attrKeyValue.AtrrValue;
                        break;
                    case 28:
                        _petTemp.crit += attrKeyValue.AtrrValue * _petTemp.initialCrit;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Subtracts an effect's AttrChangeList from the card's stats. It is called when a debuff is
    /// first applied and when a buff expires or is dispelled, and it mirrors AddAttribute id for
    /// id.
    /// </summary>
    void RemoveAttribute(PetCard _petTemp, MwEffectTemplate _effectTemp)
    {
        if (_effectTemp is MwEffect_ContinuedEffect_Buff)
        {
            MwEffect_ContinuedEffect_Buff tempBuff = _effectTemp as MwEffect_ContinuedEffect_Buff;
            for (int i = 0; i < tempBuff.AttrChangeList.Count; i++)
            {
                AttrKeyValue attrKeyValue = tempBuff.AttrChangeList[i];
                switch (attrKeyValue.AtrrId)
                {
                    case 3:
                        // Only maxHP drops for ids 3 and 4; HP is neither lowered nor clamped
                        // here, so it can stay above maxHP until a heal clamps it.
                        _petTemp.maxHP -= (int)attrKeyValue.AtrrValue;
                        break;
                    case 4:
                        _petTemp.maxHP -= (int)(_petTemp.initialMaxHp * attrKeyValue.AtrrValue);
                        break;
                    case 15:
                        _petTemp.physicalAttack -= attrKeyValue.AtrrValue;
                        break;
                    case 16:
                        _petTemp.physicalAttack -= _petTemp.initialPhyAtt * attrKeyValue.AtrrValue;
                        break;
                    case 17:
                        _petTemp.physicalDef -= attrKeyValue.AtrrValue;
                        break;
                    case 18:
                        _petTemp.physicalDef -= attrKeyValue.AtrrValue * _petTemp.initialPhyDef;
                        break;
                    case 19:
                        _petTemp.magicAttack -= attrKeyValue.AtrrValue;
                        break;
                    case 20:
                        _petTemp.magicAttack -= attrKeyValue.AtrrValue * _petTemp.initialMagAtt;
                        break;
                    case 21:
                        _petTemp.magicDef -= attrKeyValue.AtrrValue;
                        break;
                    case 22:
                        _petTemp.magicDef -= attrKeyValue.AtrrValue * _petTemp.initialMagDef;
                        break;
                    case 23:
                        _petTemp.hit -= attrKeyValue.AtrrValue;
                        break;
                    case 24:
                        _petTemp.hit -= attrKeyValue.AtrrValue * _petTemp.initialHit;
                        break;
                    case 27:
                        _petTemp.crit -= attrKeyValue.AtrrValue;
                        break;
                    case 28:
                        _petTemp.crit -= attrKeyValue.AtrrValue * _petTemp.initialCrit;
                        break;
                }
            }
        }
        else if (_effectTemp is MwEffect_ContinuedEffect_Debuff)
        {
            MwEffect_ContinuedEffect_Debuff tempdeBuff = _effectTemp as MwEffect_ContinuedEffect_Debuff;

            for (int i = 0; i < tempdeBuff.AttrChangeList.Count; i++)
            {
                AttrKeyValue attrKeyValue = tempdeBuff.AttrChangeList[i];
                switch (attrKeyValue.AtrrId)
                {
                    case 3:
                        _petTemp.maxHP -= (int)attrKeyValue.AtrrValue;
                        break;
                    case 4:
                        _petTemp.maxHP -= (int)(_petTemp.initialMaxHp * attrKeyValue.AtrrValue);
                        break;
                    case 15:
                        _petTemp.physicalAttack -= attrKeyValue.AtrrValue;
                        break;
                    case 16:
                        _petTemp.physicalAttack -= _petTemp.initialPhyAtt * attrKeyValue.AtrrValue;
                        break;
                    case 17:
                        _petTemp.physicalDef -= attrKeyValue.AtrrValue;
                        break;
                    case 18:
                        _petTemp.physicalDef -= attrKeyValue.AtrrValue * _petTemp.initialPhyDef;
                        break;
                    case 19:
                        _petTemp.magicAttack -= attrKeyValue.AtrrValue;
                        break;
                    case 20:
                        _petTemp.magicAttack -= attrKeyValue.AtrrValue * _petTemp.initialMagAtt;
                        break;
                    case 21:
                        _petTemp.magicDef -= attrKeyValue.AtrrValue;
                        break;
                    case 22:
                        _petTemp.magicDef -= attrKeyValue.AtrrValue * _petTemp.initialMagDef;
                        break;
                    case 23:
                        _petTemp.hit -= attrKeyValue.AtrrValue;
                        break;
                    case 24:
                        _petTemp.hit -= attrKeyValue.AtrrValue * _petTemp.initialHit;
                        break;
                    case 27:
                        _petTemp.crit -= attrKeyValue.AtrrValue;
                        break;
                    case 28:
                        _petTemp.crit -= attrKeyValue.AtrrValue * _petTemp.initialCrit;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Returns false as soon as any active symptom has m_NormalAttact set and true otherwise;
    /// SelectAttack treats false as a lost turn.
    /// </summary>
    bool IfCannAttack(PetCard _petTemp)
    {
        foreach (KeyValuePair<int, float> keyValue in _petTemp.addEffect)
        {
            if (_BaseConfig.GameData.DictEffectTemplate[keyValue.Key] is MwEffect_ContinuedEffect_Symptom)
            {
                MwEffect_ContinuedEffect_Symptom continuedEffectSymptom = _BaseConfig.GameData.DictEffectTemplate[keyValue.Key] as MwEffect_ContinuedEffect_Symptom;
                if (continuedEffectSymptom.m_NormalAttact)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Same scan for m_UseSkill; false limits the card to skillList[0] for this turn.
    /// </summary>
    bool IfCannSkill(PetCard _petTemp)
    {
        foreach (KeyValuePair<int, float> keyValue in _petTemp.addEffect)
        {
            if (_BaseConfig.GameData.DictEffectTemplate[keyValue.Key] is MwEffect_ContinuedEffect_Symptom)
            {
                MwEffect_ContinuedEffect_Symptom continuedEffectSymptom = _BaseConfig.GameData.DictEffectTemplate[keyValue.Key] as MwEffect_ContinuedEffect_Symptom;
                if (continuedEffectSymptom.m_UseSkill)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// For every living card, left grid first, appends its standPos to effect_pos and a copy of its
    /// current effect ids to defenderEffect, so the two lists are parallel. Dead cards are left out
    /// of the snapshot.
    /// </summary>
    void UpdateBuff(BattleInfo _battleInfo)
    {
        foreach (PetCard petCard in petCardLeft)
        {
            if (petCard != null)
            {
                _battleInfo.effect_pos.Add(petCard.standPos);
                EffectList effectlist = new EffectList();
                // A new list is built from the keys so later changes to addEffect do not alter
                // this stored snapshot.
                effectlist._list = new List<int>(petCard.addEffect.Keys);
                _battleInfo.defenderEffect.Add(effectlist);
            }
        }
        foreach (PetCard petCard in petCardRight)
        {
            if (petCard != null)
            {
                _battleInfo.effect_pos.Add(petCard.standPos);
                EffectList effectlist = new EffectList();
                effectlist._list = new List<int>(petCard.addEffect.Keys);
                _battleInfo.defenderEffect.Add(effectlist);
            }
        }
    }

    /// <summary>
    /// Two independent Random.value draws decide the skill: skillRate chooses between the first
    /// skill and a special one, and skillRandom chooses which special one.
    /// </summary>
    void SelectSkill(List<int> _skillList)
    {
        float skillRandom = UnityEngine.Random.value;
        float skillRate = UnityEngine.Random.value;
        // About 30% of turns use a skill from slot 1 onward, split evenly among those slots.
        // Example: with 4 skills, skillRandom 0.5 picks index 2, 0.7 picks 3 and 0.2 picks 1. A
        // single-skill list uses index 0 either way. Lists longer than 5 assign nothing in this
        // branch, so skillData keeps the previous value.
        if (skillRate <= 0.3f)
        {
            if (_skillList.Count == 5)
            {
                if (skillRandom > 0.75f)
                {
                    skillData = _BaseConfig.GameData.DictSkillTemplate[_skillList[4]];
                }
                else if (skillRandom <= 0.75f && skillRandom > 0.5f)
                {
                    skillData = _BaseConfig.GameData.DictSkillTemplate[_skillList[3]];
                }
                else if (skillRandom <= 0.5f && skillRandom > 0.25f)
                {
                    skillData = _BaseConfig.GameData.DictSkillTemplate[_skillList[2]];
                }
                else
                {
                    skillData = _BaseConfig.GameData.DictSkillTemplate[_skillList[1]];
                }
            }
            else if (_skillList.Count == 4)
            {
                if (skillRandom > 0.66f)
                {
                    skillData = _BaseConfig.GameData.DictSkillTemplate[_skillList[3]];
                }
                else if (skillRandom <= 0.66f && skillRandom > 0.33f)
                {
                    skillData = _BaseConfig.GameData.DictSkillTemplate[_skillList[2]];
                }
                else
                {
                    skillData = _BaseConfig.GameData.DictSkillTemplate[_skillList[1]];
                }
            }
            else if (_skillList.Count == 3)
            {
                if (skillRandom > 0.5f)
                {
                    skillData = _BaseConfig.GameData.DictSkillTemplate[_skillList[2]];
                }
                else
                {
                    skillData = _BaseConfig.GameData.DictSkillTemplate[_skillList[1]];
                }
            }
            else if (_skillList.Count == 2)
            {
                skillData = _BaseConfig.GameData.DictSkillTemplate[_skillList[1]];
            }
            else if (_skillList.Count == 1)
            {
                skillData = _BaseConfig.GameData.DictSkillTemplate[_skillList[0]];
            }
        }
        else
        {
            // The remaining 70% or so use skillList[0]; an empty list makes this index-0 lookup
            // throw ArgumentOutOfRangeException.
            skillData = _BaseConfig.GameData.DictSkillTemplate[_skillList[0]];
        }
    }
}
