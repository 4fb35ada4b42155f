/*
 * Fills one union research row from a building config and its level config, reads the current
 * level from MainPlayer.unionSkillAndLv by building type, and returns the upgrade button.
 */
using UnityEngine;

/// <summary>
/// 公会研究中心 技能和宠物列表项 名字、等级和升级所需捐献，返回升级按钮
/// </summary>
public class InitUnionSkillPetView : MonoBehaviour {

	public UISprite icon;
	public UILabel nameLabel;
	public UILabel levelLabel;
	public UILabel needLabel;
	public UIButton levelUpButton;

	public UIButton InitSkillPet(_BaseData.UnionBuildingLvConf lvConf,_BaseData.UnionBuildingConf conf) {
		icon.spriteName = conf.buildIcon;
		nameLabel.text = conf.buildName;
		levelLabel.text = "Lv." + MainPlayer.mainPlayer.unionSkillAndLv[conf.buildType_id];
		needLabel.text = lvConf.buildNeedExp.ToString();
		// The button is renamed to the building type id so a click handler can recover which
		// building to upgrade from sender.name.
		levelUpButton.name = conf.buildType_id.ToString();
		return levelUpButton;
	}
}
