/*
 * Runs GetBattleResult directly on hand-built cards and skills, with no server. Skills resets the
 * statics, registers a small skill and effect set, clears all four grids and seeds Unity's random
 * generator with 7. Card builds a card and places it on a grid. Fight sets the battle type, puts
 * GetBattleResult and Completion on a new GameCore and sends WaitForBattleResult. The asserts read
 * MainPlayer's battle log, win flag and dead count, and the card objects the battle changed.
 */
using System.Collections.Generic;
using _BaseConfig;
using _BaseData;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>GetBattleResult on a fixed seed, as the formation view starts it: WaitForBattleResult on the game core.</summary>
    public class BattleRulesTests
    {
        /// <summary>Counts the completion message that GetBattleResult sends to its own object.</summary>
        class Completion : MonoBehaviour
        {
            /// <summary>
            /// Each asserted fight expects 1, so the completion message is sent exactly once per
            /// fight.
            /// </summary>
            public int count;
            void WaitForBattleResultCompleteController() { count++; }
        }

        /// <summary>
        /// These are the skill ids that Skills registers; the next line holds the effect ids for
        /// DictEffectTemplate.
        /// </summary>
        const int Attack = 1, NoHarm = 2, PurgeAttack = 3, CleanseFriends = 4;
        const int Debuff = 11, Buff = 12, Cloak = 13;

        static MainPlayer Player { get { return MainPlayer.mainPlayer; } }

        /// <summary>
        /// Runs at the start of every test and between fights in one test, so each fight begins
        /// with empty grids and the same seed.
        /// </summary>
        static void Skills()
        {
            Fresh.Statics();
            Skill(Attack, eUsageType.Enemy, new MwEffectSingleTarget(), 1, 0);
            Skill(NoHarm, eUsageType.Enemy, new MwEffectSingleTarget(), 0, 0);
            // PurgeAttack does no direct damage and adds the cloak to its target; CleanseFriends
            // casts the cloak on friends in a circle.
            Skill(PurgeAttack, eUsageType.Enemy, new MwEffectSingleTarget(), 0, 0).AddtivedEffect.Add(Cloak);
            Skill(CleanseFriends, eUsageType.Friends, new MwEffectTargetCircle(), 0, 0).FriendsEffect.Add(Cloak);
            // Debuff and Buff both change attribute 15 by 20, last 100 and can be dispelled.
            GameData.DictEffectTemplate[Debuff] = new MwEffect_ContinuedEffect_Debuff { EffectId = Debuff, Duration = 100, CanDispel = true, AttrChangeList = { new AttrKeyValue { AtrrId = 15, AtrrValue = 20 } } };
            GameData.DictEffectTemplate[Buff] = new MwEffect_ContinuedEffect_Buff { EffectId = Buff, Duration = 100, CanDispel = true, AttrChangeList = { new AttrKeyValue { AtrrId = 15, AtrrValue = 20 } } };
            GameData.DictEffectTemplate[Cloak] = new MwEffect_Cloak { EffectId = Cloak };
            foreach (PetCard[,] grid in new[] { Player.myBattlePetCard, Player.heBattlePetCard_Group1, Player.heBattlePetCard_Group2, Player.heBattlePetCard_Group3 })
                EmBattleView.ClearGrid(grid);
            // The fixed seed makes hits, order and outcomes repeat on every run.
            Random.seed = 7;
        }

        /// <summary>
        /// Assigning by id replaces any earlier skill, which lets a test override Attack after
        /// Skills.
        /// </summary>
        static MwSkillTemplate Skill(int id, eUsageType usage, MwEffectTarget target, float physical, float additive)
        {
            MwSkillTemplate skill = new MwSkillTemplate { SkillId = id, UsageType = usage, TargetParam = target, DirectDamageParam = new DirectDamageParam { m_PhysicalAttackRevise = physical, m_AddtiveHarm = additive } };
            GameData.DictSkillTemplate[id] = skill;
            return skill;
        }

        /// <summary>A card that always hits and never crits.</summary>
        static PetCard Card(PetCard[,] grid, int standPos, int hp, float attack, int speed, params int[] skills)
        {
            // hit 1, miss 0 and crit 0 make every hit land without crits.
            PetCard card = new PetCard { name = "c" + standPos, maxHP = hp, physicalAttack = attack, physicalDef = 10, magicAttack = 1, magicDef = 1, hit = 1, miss = 0, crit = 0, toughness = 1, attackSpeed = speed };
            card.skillList.AddRange(skills);
            // The card returned by BattleCard is the one placed and returned, so later edits must
            // go through the returned value.
            card = EmBattleView.BattleCard(card, standPos);
            EmBattleView.PlaceCard(grid, card);
            return card;
        }

        static Completion Fight(battleType type)
        {
            Player.currentBattleType = type;
            // A new core for each fight, so each Completion counts only its own fight.
            GameObject core = new GameObject("GameCore");
            core.AddComponent<GetBattleResult>();
            Completion done = core.AddComponent<Completion>();
            // The asserts read results right after with no frames run, so the battle is settled
            // within this call.
            core.SendMessage("WaitForBattleResult");
            return done;
        }

        [Fact]
        public void TheStrongerSideWinsAndTheWeakerLoses()
        {
            Skills();
            // 5000 hp, 500 attack and speed 100 against 800 hp, 20 attack and speed 90. The result
            // is one completion, win flag 1, and a last entry that is over and won.
            Card(Player.myBattlePetCard, 4, 5000, 500, 100, Attack);
            Card(Player.heBattlePetCard_Group1, 6, 800, 20, 90, Attack);
            Completion done = Fight(battleType.Reward);
            Assert.Equal(1, done.count);
            Assert.Equal(1, Player.isBattleWinOrFail);
            BattleInfo last = Player.allBattleInfo[Player.allBattleInfo.Count - 1];
            Assert.Equal(new[] { 1, 1 }, new[] { last.isOver, last.win });

            // With the sides swapped, the loss sets the win flag to 0 and counts one dead card.
            Skills();
            Card(Player.myBattlePetCard, 4, 800, 20, 90, Attack);
            Card(Player.heBattlePetCard_Group1, 6, 5000, 500, 100, Attack);
            Fight(battleType.Reward);
            Assert.Equal(0, Player.isBattleWinOrFail);
            Assert.Equal(1, Player.deadCount);
        }

        [Fact]
        public void ACloakGivesBackACleansedDebuffAndTakesBackAPurgedBuff()
        {
            Skills();
            PetCard mine = Card(Player.myBattlePetCard, 4, 1000, 100, 100, PurgeAttack, CleanseFriends);
            // My card starts 20 below 100 with the debuff on; his starts 20 above with the buff
            // on. Afterwards both effects are gone and both attacks are back at 100.
            mine.physicalAttack = 80;
            mine.addEffect[Debuff] = 100;
            PetCard his = Card(Player.heBattlePetCard_Group1, 6, 1000, 100, 90, NoHarm);
            his.physicalAttack = 120;
            his.addEffect[Buff] = 100;
            Fight(battleType.Reward);
            Assert.Empty(mine.addEffect);
            Assert.Empty(his.addEffect);
            Assert.Equal(100f, mine.physicalAttack);
            Assert.Equal(100f, his.physicalAttack);
        }

        [Fact]
        public void AKillOnTheLastActionOfRoundThirtyIsAWin()
        {
            Skills();
            // Attack now deals a flat 10 and no physical part. 300 hp then takes 30 hits, and at
            // speed 50 against 90 my card acts last, so the kill lands on round 30's last action.
            Skill(Attack, eUsageType.Enemy, new MwEffectSingleTarget(), 0, 10);
            Card(Player.myBattlePetCard, 4, 1000, 1, 50, Attack);
            Card(Player.heBattlePetCard_Group1, 6, 300, 1, 90, NoHarm);
            Completion done = Fight(battleType.Reward);
            Assert.Equal(30, Player.allBattleInfo[Player.allBattleInfo.Count - 1].roundCount);
            Assert.Equal(1, Player.isBattleWinOrFail);
            Assert.Equal(1, done.count);
        }

        [Fact]
        public void ATimeOutEndsAWaveForThePlaybackAndAPlunder()
        {
            Skills();
            // No side can deal damage, so every wave times out. Thirty rounds of two actions fill
            // log entries 0 to 59, and entry 60 opens the next wave at round 1.
            Card(Player.myBattlePetCard, 4, 1000, 100, 100, NoHarm);
            Card(Player.heBattlePetCard_Group1, 6, 1000, 100, 90, NoHarm);
            Card(Player.heBattlePetCard_Group2, 6, 1000, 100, 90, NoHarm);
            Card(Player.heBattlePetCard_Group3, 6, 1000, 100, 90, NoHarm);
            Completion done = Fight(battleType.Adventure);
            Assert.Equal(1, Player.allBattleInfo[59].nodeIsOver);
            Assert.Equal(1, Player.allBattleInfo[60].roundCount);
            Assert.Equal(1, done.count);

            Skills();
            Card(Player.myBattlePetCard, 4, 1000, 100, 100, NoHarm);
            Card(Player.heBattlePetCard_Group1, 6, 1000, 100, 90, NoHarm);
            // A plunder with one wave that times out is a loss and logs exactly those 60 actions.
            done = Fight(battleType.BlunderAttack);
            Assert.Equal(1, done.count);
            Assert.Equal(0, Player.isBattleWinOrFail);
            Assert.Equal(60, Player.allBattleInfo.Count);
        }
    }
}
