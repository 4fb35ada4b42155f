/*
 * Counts down on the UILabel of its own GameObject, one tick per second. When the count ends it
 * clears the label and calls the finish callback with null.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 倒计时 每秒刷新所在的文本，结束后回调
/// </summary>
public class TimeCount : MonoBehaviour {

	public delegate void TimeCountFinishDelegate(object obj);

	private UILabel timeLabel;
	private int surplusTime;
	private string prefixText;
	private TimeCountFinishDelegate finishFun;

	/// <summary>
	/// 开始倒计时
	/// </summary>
	/// <param name="time">秒数</param>
	/// <param name="prefix">前缀文字</param>
	/// <param name="onFinish">结束后回调</param>
	public void TimeCountStart(int time,string prefix,TimeCountFinishDelegate onFinish) {
		timeLabel = GetComponent<UILabel>();
		surplusTime = time;
		prefixText = prefix;
		finishFun = onFinish;
		// Stopping by name cancels any countdown started by an earlier call, so a restart never
		// runs two loops on the same counter.
		StopCoroutine("CountDown");
		StartCoroutine("CountDown");
	}

	private IEnumerator CountDown() {
		while(surplusTime > 0) {
			// Shows hours, minutes and seconds padded to two digits, so 3725 displays prefix +
			// "01:02:05". A start time of 0 or less skips the loop and finishes at once.
			timeLabel.text = prefixText + string.Format("{0:D2}:{1:D2}:{2:D2}",surplusTime / 3600,surplusTime % 3600 / 60,surplusTime % 60);
			yield return new WaitForSeconds(1);
			surplusTime--;
		}
		timeLabel.text = string.Empty;
		finishFun(null);
	}
}
