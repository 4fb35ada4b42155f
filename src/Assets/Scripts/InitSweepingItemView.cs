/*
 * Fills one sweep result row: the battle label 第N战, the experience and gold labels, and one item
 * slot per dictionary entry, each passed on to InitEquipItemView.InitItem with the key and value.
 */
using UnityEngine;
using System.Collections.Generic;

public class InitSweepingItemView : MonoBehaviour {
	public UILabel battleCountLabel;
	public UILabel getExpLabel;
	public UILabel getGoldLabel;
	public List<GameObject> itemListObj = new List<GameObject> ();
	public void InitItem (int _battleCount, int _getGold, int _getExp,Dictionary<int,int> _item) {
		battleCountLabel.text = "第" + _battleCount + "战";
		getExpLabel.text = _getExp.ToString ();
		getGoldLabel.text = _getGold.ToString ();

		for (int i = 0; i < itemListObj.Count; i++) {
			itemListObj[i].SetActive(false);
		}
		
		// Entries fill slots in the dictionary's enumeration order, so itemListObj needs at least
		// as many slots as there are entries.
		int count = 0;
		foreach(KeyValuePair<int, int> kvp in _item) {
			itemListObj[count].SetActive(true);
			itemListObj[count].GetComponent<InitEquipItemView>().InitItem(kvp.Key, kvp.Value);
			count += 1;

		}
		
		
	}
}
