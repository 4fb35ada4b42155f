/*
 * Shows a newly obtained pet's name, icon and quality from its entry in dict_PetConfig; the
 * quality sprite is named by the quality number. AutoClick, when started as a coroutine, hides the
 * panel after two seconds.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 获得新宠物界面 显示宠物的名字、头像和品质，片刻后自动关闭
/// </summary>
public class GetNewPetView : MonoBehaviour {

	public UILabel petName;
	public UISprite petIcon;
	public UISprite quality;

	public void InitView(int petType,Vector3 pos,string from) {
		_BaseData.PetCard conf = _BaseData.BaseData.dict_PetConfig[petType];
		petName.text = conf.name;
		petIcon.spriteName = conf.petIcon;
		quality.spriteName = conf.quality.ToString();
	}

	/// <summary>
	/// 展示片刻后关闭，回到抽卡结果
	/// </summary>
	IEnumerator AutoClick() {
		yield return new WaitForSeconds(2f);
		gameObject.SetActive(false);
	}
}
