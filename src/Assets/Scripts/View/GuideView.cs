/*
 * Shows one new-player guide step. With a target, the hand is moved onto it; without one, the
 * full-screen Sprite child is shown instead. The description is taken from dict_GuideConfig for
 * the step, or left empty if the step is missing. Step 1 also asks gameCore to show the scripted
 * fight.
 */
using UnityEngine;

/// <summary>
/// 新手引导界面 剧情点击或手指指向目标按钮，显示引导说明
/// </summary>
public class GuideView : MonoBehaviour {

	public GameObject guideHand;
	public UILabel describeLabel;

	void Awake() {
		gameObject.transform.parent = Globe.UICamera.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = new Vector3(1,1,1);
		gameObject.transform.localEulerAngles = new Vector3(0,0,0);
	}

	/// <summary>
	/// 引导到目标按钮 (没有目标时显示剧情，点击继续)；第一步先播放剧情战斗
	/// </summary>
	public void NewPlayerGuide(Transform target,Transform parent,int step) {
		gameObject.SetActive(true);
		// Exactly one of the Sprite child and guideHand is active at a time.
		transform.Find("Sprite").gameObject.SetActive(target == null);
		guideHand.SetActive(target != null);
		if(target != null) {
			// The world position is copied, so the hand lands on the target whatever its parent
			// is.
			guideHand.transform.position = target.position;
		}
		if(_BaseData.BaseData.dict_GuideConfig.ContainsKey(step)) {
			describeLabel.text = _BaseData.BaseData.dict_GuideConfig[step].guideDescribe;
		}
		else {
			describeLabel.text = string.Empty;
		}
		if(step == 1) {
			Globe.gameCore.SendMessage("ShowFightController");
		}
	}

	/// <summary>
	/// 关闭引导
	/// </summary>
	public void CloseGuidePanel() {
		gameObject.SetActive(false);
	}
}
