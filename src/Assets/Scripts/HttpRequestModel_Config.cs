using UnityEngine;
using System.Xml;
using _BaseData;

public partial class HttpRequestModel : MonoBehaviour {

	#region LoadConfigAndUIModel
	/// <summary>
	/// 下载配置和UI资源包，完成后进入游戏 (重新登录时已加载过，直接完成)
	/// </summary>
	private void LoadConfigAndUIModel() {

		if(Globe.allUiObject.Count != 0) {
			gameObject.SendMessage("LoginCompleteController","f899139df5e1059396431415e770c6dd");
			return;
		}

		MyResourceManager resourceManager = GetComponent<MyResourceManager>();
		resourceManager.AddDownRequest(Globe.filePath + Globe.StringEncryption("config") + ".unity3d",LoadConfigAndUIComplete,"config");
		resourceManager.AddDownRequest(Globe.filePath + Globe.StringEncryption("config") + ".unity3d",LoadRandomNameComplete,null);
		resourceManager.AddDownRequest(Globe.filePath + Globe.StringEncryption("UI") + ".unity3d",LoadConfigAndUIComplete,"UI");
	}

	/// <summary>
	/// 随机角色名 (姓和名)
	/// </summary>
	private void LoadRandomNameComplete(WWW www,object _obj) {

		xmlDoc.LoadXml(www.assetBundle.Load("gxs_randomname_conf").ToString());
		nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;

		foreach(XmlElement xl in nodeList) {
			if(xl.GetAttribute("type") == "1") {
				BaseData.dict_familyname.Add(xl.GetAttribute("name"));
			}
			else {
				BaseData.dict_lastname.Add(xl.GetAttribute("name"));
			}
		}
	}
	#endregion
}
