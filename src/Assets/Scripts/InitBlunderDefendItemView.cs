/*
 * Fills one battle-report row from a DefendLogInfo and picks one of two layouts. If the local
 * player's name equals attack_name, the row is shown as the player's own raid; otherwise it is
 * shown as a defence against that attacker. Within each layout, attack_result decides which gold,
 * spar and donate widgets are visible and which coloured result text appears. The row's button is
 * relabelled and returned, and the caller attaches the click handling.
 */
using UnityEngine;

/// <summary>
/// 初始化掠夺/防守 战报物品
/// </summary>
public class InitBlunderDefendItemView : MonoBehaviour {

	public UIButton attackBack;
	public UISprite resultMark;

	public UILabel attackName;

	public UILabel getOrLossLabel;
	public UILabel getGold;
	public UILabel getSpar;
	public UILabel getDonate;


	void Start()
	{
	}
	
	/// <summary>
	/// 初始化物品
	/// </summary>
	/// <param name="_defendInfo">Defend info.</param>
	public UIButton InitDefendItem(_BaseData.DefendLogInfo _defendInfo)
	{
		// The side is chosen by comparing names, not ids, so any log whose attacker name matches
		// the local player's name takes the raid layout.
		if (MainPlayer.mainPlayer.charName == _defendInfo.attack_name) 
		{
			resultMark.spriteName = "161018";

			// Only attack_result 1 counts as a won raid; every other value takes the failure
			// branch below.
			if (_defendInfo.attack_result == 1) 
			{
				getOrLossLabel.text = "收益 : ";
				getGold.text = _defendInfo.attack_getGold.ToString();
				getGold.transform.parent.gameObject.SetActive (true);

				// These four branches cover each zero/non-zero combination of spar and donate.
				// When only donate is non-zero, its value goes into the spar slot under the donate
				// sprite, so the first slot is filled first; for example, spar 0 and donate 5
				// shows a single icon reading 5.
				if (_defendInfo.attack_getSpar != 0 && _defendInfo.attack_getDonate != 0) 
				{
					getSpar.transform.parent.GetComponent<UISprite>().spriteName = "mojing";
					getDonate.transform.parent.GetComponent<UISprite>().spriteName = "huoyuedu";
					getSpar.transform.parent.gameObject.SetActive(true);
					getDonate.transform.parent.gameObject.SetActive(true);
					getSpar.text = _defendInfo.attack_getSpar.ToString();
					getDonate.text = _defendInfo.attack_getDonate.ToString();
				}else if(_defendInfo.attack_getSpar == 0 && _defendInfo.attack_getDonate ==0)
				{
					getSpar.transform.parent.gameObject.SetActive(false);
					getDonate.transform.parent.gameObject.SetActive(false);
				}else if(_defendInfo.attack_getSpar != 0)
				{
					getSpar.transform.parent.GetComponent<UISprite>().spriteName = "mojing";
					getSpar.transform.parent.gameObject.SetActive(true);
					getDonate.transform.parent.gameObject.SetActive(false);
					getSpar.text = _defendInfo.attack_getSpar.ToString();
				}else
				{
					getSpar.transform.parent.GetComponent<UISprite>().spriteName = "huoyuedu";
					getSpar.transform.parent.gameObject.SetActive(true);
					getDonate.transform.parent.gameObject.SetActive(false);
					getSpar.text = _defendInfo.attack_getDonate.ToString();
				}

				// The text uses NGUI colour tags: [rrggbb] starts a colour and [-] ends it.
				attackName.text = "[691001]掠夺  "+_defendInfo.defend_name+"   [-][009400]胜利[-]";
				
			}else
			{
				// A failed raid hides every reward slot, gold included.
				getOrLossLabel.text = "收益 : --";
				getSpar.transform.parent.gameObject.SetActive(false);
				getDonate.transform.parent.gameObject.SetActive(false);
				getGold.transform.parent.gameObject.SetActive(false);

				attackName.text = "[691001]掠夺  "+_defendInfo.defend_name+"   [-][ff0000]失败[-]";
			}

			// The button needs a direct child named Label, which Find looks up by name.
			attackBack.transform.Find("Label").GetComponent<UILabel>().text = "再 战";

		}else
		{
			attackBack.transform.Find("Label").GetComponent<UILabel>().text = "复 仇";
			resultMark.spriteName = "161017";

			// On the defending side, attack_result 1 means the attacker won, so the player's gold
			// is shown as lost. Spar and donate are never shown for a defence.
			if (_defendInfo.attack_result == 1) 
			{
				getOrLossLabel.text = "损失 : ";
				getGold.text = _defendInfo.attack_getGold.ToString();
				getGold.transform.parent.gameObject.SetActive (true);
				getSpar.transform.parent.gameObject.SetActive(false);
				getDonate.transform.parent.gameObject.SetActive(false);

				attackName.text = "[691001]防守  "+_defendInfo.attack_name+"   [-][ff0000]失败[-]";
				
			}else
			{
				getOrLossLabel.text = "损失 : --";
				getSpar.transform.parent.gameObject.SetActive(false);
				getDonate.transform.parent.gameObject.SetActive(false);
				getGold.transform.parent.gameObject.SetActive(false);

				attackName.text = "[691001]防守  "+_defendInfo.attack_name+"   [-][009400]胜利[-]";
			}
		}
		
		// No handler is attached here; the caller wires retry or revenge behaviour onto the
		// returned button.
		return attackBack;
	}
}
