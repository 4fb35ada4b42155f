/*
 * Loads the shipped config bundle through the game's own load message and spot-checks the tables
 * it fills. Fresh.Statics empties the tables first, the core gets the HTTP and resource
 * components, and five frames are run for the load to finish.
 */
using _BaseConfig;
using _BaseData;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ConfigTests
    {
        [Fact]
        public void ConfigBundleFillsTheTables()
        {
            Fresh.Statics();
            GameObject core = new GameObject("GameCore");
            core.AddComponent<HttpRequestModel>();
            core.AddComponent<MyResourceManager>();
            Globe.gameCore = core;

            // German culture writes decimals with a comma, so loading under it checks that values
            // such as 0.05 parse the same in any culture. The culture is reset once the load is
            // done.
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            core.SendMessage("LoadConfigAndUIModel");
            Fresh.Frames(5);
            System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;

            Assert.Equal(10, BaseData.dict_vipPrivilegeConfig.Count);
            Assert.Equal("火狐", BaseData.dict_PetConfig[1001].name);
            Assert.Equal(2, BaseData.dict_PetConfig[1001].skillList.Count);
            Assert.Equal(0.05f, BaseData.dict_AddPetAttributeConfig[1].add_physicalAttack);
            Assert.Equal(60, BaseData.dict_charUpLevelExp.Count);
            Assert.True(BaseData.dict_TaskConfig.ContainsKey(3121));
            Assert.Equal(3, BaseData.dict_ConsumablesConf[101002].attribute7);
            Assert.Equal(0, BaseData.dict_ConsumablesConf[101002].attribute6);
            Assert.Contains("笨蛋", BaseData.dict_badword);
            Assert.NotEmpty(BaseData.dict_familyname);
            Assert.IsType<MwEffectTargetArrow>(GameData.DictSkillTemplate[10010201].TargetParam);
            Assert.IsType<MwEffectHeal>(GameData.DictEffectTemplate[30002]);
            Assert.IsType<MagicEffect_Linearity>(GameData.Dict_MagicID[2].DoomAnimator.Effects[0]);
            // The bundle also fills MainPlayer's battle log, here with five entries.
            Assert.Equal(5, MainPlayer.mainPlayer.allBattleInfo.Count);
            Assert.Equal(new[] { 6, 7, 8 }, MainPlayer.mainPlayer.allBattleInfo[2].defender_Pos);
        }
    }
}
