/*
 * Floats its object upward at 60 local units per second and destroys it one second after Start.
 */
using UnityEngine;

/// <summary>
/// 战斗飘血 向上飘动后销毁
/// </summary>
public class ChangeHpPos : MonoBehaviour {

	void Start() {
		Destroy(gameObject,1f);
	}

	void Update() {
		transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y + 60f * Time.deltaTime,transform.localPosition.z);
	}
}
