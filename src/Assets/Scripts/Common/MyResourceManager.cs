/*
 * Downloads queued URLs one at a time in arrival order. Each finished WWW goes to its caller's
 * callback along with that caller's own parameter. AddDownRequest enqueues and starts the
 * StartDown coroutine only when none is running. StartDown drains the queue and then clears
 * isDownloading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 资源下载管理 依次下载，完成后回调
/// </summary>
public class MyResourceManager : MonoBehaviour {

	/// <summary>
	/// 回调委托
	/// </summary>
	public delegate void DownFinishDelegate(WWW www,object customParam);

	private class DownRequest {
		public string url;
		public DownFinishDelegate onFinish;
		public object customParam;
	}

	private Queue<DownRequest> requestQueue = new Queue<DownRequest>();
	private bool isDownloading;

	/// <summary>
	/// 添加下载请求
	/// </summary>
	/// <param name="url">Url</param>
	/// <param name="onFinish">完成后回调</param>
	/// <param name="customParam">自定义参数</param>
	public void AddDownRequest(string url,DownFinishDelegate onFinish,object customParam) {
		DownRequest request = new DownRequest();
		request.url = url;
		request.onFinish = onFinish;
		request.customParam = customParam;
		requestQueue.Enqueue(request);
		if(!isDownloading) {
			// StartCoroutine runs StartDown up to its first yield before returning, so
			// isDownloading is already true when the next request is added.
			StartCoroutine(StartDown());
		}
	}

	private IEnumerator StartDown() {
		isDownloading = true;
		while(requestQueue.Count > 0) {
			DownRequest request = requestQueue.Dequeue();
			WWW www = new WWW(request.url);
			yield return www;

			// On failure the callback is skipped and the loop moves on.
			if(www.error != null) {
				Debug.Log(www.error);
				MainPlayer.mainPlayer.httpConnectType = _BaseData.HttpConnectType.disConnection;
				gameObject.SendMessage("ErrorOpereteController","资源加载失败，请重新登录");
			}
			else {
				request.onFinish(www,request.customParam);
			}
		}
		isDownloading = false;
	}
}
