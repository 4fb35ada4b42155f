using UnityEngine;

/// <summary>
/// 公会研究中心 技能和宠物列表项
/// </summary>
public class InitUnionSkillPetView : MonoBehaviour {

	public UIButton InitSkillPet(_BaseData.UnionBuildingLvConf lvConf,_BaseData.UnionBuildingConf conf) {
		return null;
	}
}
