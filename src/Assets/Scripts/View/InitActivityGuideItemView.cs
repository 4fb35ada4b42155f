/*
 * Fills one activity-guide row from an ActivityGuideConf and returns the go button without a
 * handler, so whatever builds the list attaches its own click action.
 */
using UnityEngine;

/// <summary>
/// 活动指引列表项 活动名、介绍、奖励和已完成次数，返回前往按钮
/// </summary>
public class InitActivityGuideItemView : MonoBehaviour {

	public UILabel titleLabel;
	public UILabel introduceLabel;
	public UILabel rewardLabel;
	public UILabel countLabel;
	public UIButton goButton;

	public UIButton InitActivityItem(_BaseData.ActivityGuideConf conf) {
		titleLabel.text = conf.activity_title;
		introduceLabel.text = conf.introduce;
		rewardLabel.text = conf.rewardIntroduce;
		countLabel.text = "已完成" + conf.count + "次";
		return goButton;
	}
}
