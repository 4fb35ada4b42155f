/*
 * Copies an email's title, sender name and send time straight into three labels, with no
 * formatting.
 */
using UnityEngine;

public class InitEmailItemView : MonoBehaviour {

	/// <summary>
	/// 邮件名称
	/// </summary>
	public UILabel emailName;

	/// <summary>
	/// 发送者名字
	/// </summary>
	public UILabel emailSendName;

	/// <summary>
	/// 发送时间
	/// </summary>
	public UILabel emailSendTime;
	
	
	void Start()
	{
	
	}

	public void InitEmailItem (string _emailName, string _emailSendName, string _emailSendTime)
	{
		emailName.text = _emailName;
		emailSendName.text = _emailSendName;
		emailSendTime.text = _emailSendTime;
	}
}
