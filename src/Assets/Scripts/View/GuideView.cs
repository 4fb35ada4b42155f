using UnityEngine;

/// <summary>
/// 新手引导界面
/// </summary>
public class GuideView : MonoBehaviour {

	/// <summary>
	/// 引导到目标按钮
	/// </summary>
	public void NewPlayerGuide(Transform target,Transform parent,int step) {
	}

	/// <summary>
	/// 关闭引导
	/// </summary>
	public void CloseGuidePanel() {
	}
}
