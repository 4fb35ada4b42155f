using UnityEngine;
using System.Collections;
using System.Xml;

public partial class HttpRequestModel : MonoBehaviour {

	/// <summary>
	/// 请求地址
	/// </summary>
	private string serverUrl;
	/// <summary>
	/// 请求参数
	/// </summary>
	private WWWForm form;
	/// <summary>
	/// 配置表解析
	/// </summary>
	private XmlDocument xmlDoc = new XmlDocument();
	private XmlNodeList nodeList;
	/// <summary>
	/// 已加载的资源包数 (配置和UI)
	/// </summary>
	private int loadFileCount;

	#region Connect
	/// <summary>
	/// 连接服务器
	/// </summary>
	/// <param name="url">Url</param>
	/// <param name="form">参数</param>
	/// <param name="cbFun">完成后回调</param>
	private void Connect(string url,WWWForm form,downFinishDelegate cbFun) {
		StartCoroutine(StartConnect(url,form,cbFun));
	}

	private IEnumerator StartConnect(string url,WWWForm form,downFinishDelegate callBackFun) {
		WWW www = new WWW(url,form);
		yield return www;

		// When the request fails the callback never runs, so no completion controller is notified;
		// the player is marked disconnected and ErrorOpereteController gets the message instead.
		if(www.error != null) {
			Debug.Log(www.error);
			MainPlayer.mainPlayer.httpConnectType = _BaseData.HttpConnectType.disConnection;
			gameObject.SendMessage("ErrorOpereteController","网络连接失败，请重新登录");
		}
		else {
			callBackFun(www,null);
		}
	}
	#endregion
}
