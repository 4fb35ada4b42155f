using UnityEngine;

/// <summary>
/// 特效生存时间 到时销毁
/// </summary>
public class setTime : MonoBehaviour {

	/// <summary>
	/// 生存时间(秒) 0为不销毁
	/// </summary>
	public float life;

	void Start() {
		if(life > 0) {
			Destroy(gameObject,life);
		}
	}

	/// <summary>
	/// 延时销毁特效
	/// </summary>
	public void DestoryMagic(float t) {
		Destroy(gameObject,t);
	}
}
