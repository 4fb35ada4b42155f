using UnityEngine;

/// <summary>
/// 活动指引列表项
/// </summary>
public class InitActivityGuideItemView : MonoBehaviour {

	public UIButton InitActivityItem(_BaseData.ActivityGuideConf conf) {
		return null;
	}
}
