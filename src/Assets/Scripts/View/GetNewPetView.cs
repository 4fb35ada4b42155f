using UnityEngine;

/// <summary>
/// 获得新宠物界面
/// </summary>
public class GetNewPetView : MonoBehaviour {

	public void InitView(int petType,Vector3 pos,string from) {
	}
}
