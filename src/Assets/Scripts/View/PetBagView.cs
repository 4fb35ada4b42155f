/*
 * Lists every pet in MainPlayer.allPetCard as a clickable row, flagging those also keyed in
 * petInEmBattle. The selected pet id lives in MainPlayer.petBagCurrentSelectPet, not in this view,
 * so the selection survives each rebuild done on enable. Clicking a row stores its id and
 * refreshes the summary label. The quality-up button shows the loading panel and sends
 * PetQualityUpController to Globe.gameCore; PetQualityUpSucceed then rebuilds the list and opens
 * the quality-up popup.
 */
using UnityEngine;
using System.Collections.Generic;
using _BaseData;

/// <summary>
/// 宠物背包 列出所有宠物 (编队中的打上标记)，选中宠物后可以升品
/// </summary>
public class PetBagView : MonoBehaviour {

	public Transform contentPanel;
	public GameObject instanceObj;
	public UILabel selectPetLabel;
	public UIButton qualityUpButton;
	public PetpinzhiUpView pinzhiUpView;

	void Awake() {
		// Parents the panel under the UI camera and resets its local transform, so the prefab
		// appears centred at unit scale wherever it was instantiated.
		gameObject.transform.parent = Globe.UICamera.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = new Vector3(1,1,1);
		gameObject.transform.localEulerAngles = new Vector3(0,0,0);
	}

	void Start() {
		UIEventListener.Get(qualityUpButton.gameObject).onClick += QualityUpButtonClick;
	}

	/// <summary>
	/// 每次显示时重新列出
	/// </summary>
	void OnEnable() {
		PetBagListOpen();
	}

	void PetBagListOpen() {
		foreach(Transform item in contentPanel) {
			Destroy(item.gameObject);
		}
		foreach(KeyValuePair<int,PetCard> pet in MainPlayer.mainPlayer.allPetCard) {
			GameObject o = (GameObject)Instantiate(instanceObj);
			o.transform.parent = contentPanel;
			o.transform.localScale = new Vector3(1,1,1);
			// The row's name carries the pet key; PetItemClick reads it back with int.Parse.
			o.name = pet.Key.ToString();
			o.GetComponent<InitPetItemView>().InitPetItem(pet.Key,pet.Value.name,pet.Value.petIcon,pet.Value.quality,pet.Value.grade,true,MainPlayer.mainPlayer.petInEmBattle.ContainsKey(pet.Key),pet.Value.levle,pet.Value.exp);
			UIEventListener.Get(o).onClick += PetItemClick;
		}
		// If the remembered pet is not in allPetCard, the first key in enumeration order is taken
		// and the loop stops at once. With no pets the old id stays, and ShowSelectPet leaves the
		// label unchanged.
		if(!MainPlayer.mainPlayer.allPetCard.ContainsKey(MainPlayer.mainPlayer.petBagCurrentSelectPet)) {
			foreach(int petId in MainPlayer.mainPlayer.allPetCard.Keys) {
				MainPlayer.mainPlayer.petBagCurrentSelectPet = petId;
				break;
			}
		}
		ShowSelectPet();
	}

	void PetItemClick(GameObject sender) {
		MainPlayer.mainPlayer.petBagCurrentSelectPet = int.Parse(sender.name);
		ShowSelectPet();
	}

	void ShowSelectPet() {
		if(MainPlayer.mainPlayer.allPetCard.ContainsKey(MainPlayer.mainPlayer.petBagCurrentSelectPet)) {
			PetCard pet = MainPlayer.mainPlayer.allPetCard[MainPlayer.mainPlayer.petBagCurrentSelectPet];
			selectPetLabel.text = pet.name + " 品质" + pet.quality + " 战斗力" + pet.tactical;
		}
	}

	void QualityUpButtonClick(GameObject sender) {
		Globe.SetLoadingPanelAtive();
		Globe.gameCore.SendMessage("PetQualityUpController");
	}

	/// <summary>
	/// 升品成功 显示升品前后的宠物
	/// </summary>
	void PetQualityUpSucceed() {
		// The list is rebuilt first, so the rows show the new quality before the popup opens.
		PetBagListOpen();
		pinzhiUpView.gameObject.SetActive(true);
		pinzhiUpView.InitPetpinjieUpView();
	}
}
