/*
 * Fills one festival activity entry from dict_FestivalActivityConfig. condition_type 4000 turns
 * the entry into a purchase with a price. Any other type becomes a claim entry whose progress text
 * compares a MainPlayer counter with condition_count. The rewards are then laid into the
 * preassigned itemsAndCount slots, each of which opens an item tip on the festival panel when
 * clicked. The get button is named after the activity and returned.
 */
using System.Collections.Generic;
using UnityEngine;

public class InitFestivalActivityItemView : MonoBehaviour {

	public UIButton getButton;
	public UILabel nameLabel;
	public UILabel describeLabel;
	public UILabel conditionLabel;
	public GameObject coupon;

	/// <summary>
	/// Slots are filled in order from index 0 with no bounds check, so the list must hold at least
	/// as many views as the activity has rewards.
	/// </summary>
	public List<InitEquipItemView> itemsAndCount = new List<InitEquipItemView>();


	void Start()
	{
	}

	public UIButton InitItem(int _itemId)
	{
		_BaseData.FestivalActivityConf festivalData = _BaseData.BaseData.dict_FestivalActivityConfig [_itemId];
		nameLabel.text = festivalData.activity_title;
		describeLabel.text = festivalData.introduce;

		// 4000 is the only type treated as a purchase, and its condition_count is shown as the
		// price.
		if (festivalData.condition_type == 4000) 
		{
			getButton.transform.Find("Label").GetComponent<UILabel>().text = "购买";
			conditionLabel.text = "价格 : "+ festivalData.condition_count;
			coupon.SetActive(true);
		}else
		{
			getButton.transform.Find("Label").GetComponent<UILabel>().text = "领取";
			int _conditionType = _BaseData.BaseData.dict_FestivalActivityConfig[_itemId].condition_type;
			switch (_conditionType)
			{
			case 1000:
				// Each progress case caps the shown value at the target. With charLevle 12 and
				// condition_count 10 the label reads "进度 : 10/10"; with charLevle 7 it reads
				// "7/10".
				conditionLabel.text = "进度 : "+((MainPlayer.mainPlayer.charLevle < _BaseData.BaseData.dict_FestivalActivityConfig[_itemId].condition_count) ? (MainPlayer.mainPlayer.charLevle.ToString()) : _BaseData.BaseData.dict_FestivalActivityConfig[_itemId].condition_count.ToString())+"/"+_BaseData.BaseData.dict_FestivalActivityConfig[_itemId].condition_count;
				break;
			case 1001:
				// Types 1001 and 2004, and any unlisted type, hide the label instead of showing
				// progress. No branch here turns the label back on, so it stays hidden if this
				// view is filled again.
				conditionLabel.gameObject.SetActive(false);
				break;
			case 1005:
				conditionLabel.text = "进度 : "+((MainPlayer.mainPlayer.petCount < _BaseData.BaseData.dict_FestivalActivityConfig[_itemId].condition_count) ? (MainPlayer.mainPlayer.petCount.ToString()) : _BaseData.BaseData.dict_FestivalActivityConfig[_itemId].condition_count.ToString())+"/"+_BaseData.BaseData.dict_FestivalActivityConfig[_itemId].condition_count;
				break;
			case 1007:
				conditionLabel.text = "进度 : "+((MainPlayer.mainPlayer.battleWinCount < _BaseData.BaseData.dict_FestivalActivityConfig[_itemId].condition_count) ? (MainPlayer.mainPlayer.battleWinCount.ToString()) : _BaseData.BaseData.dict_FestivalActivityConfig[_itemId].condition_count.ToString())+"/"+_BaseData.BaseData.dict_FestivalActivityConfig[_itemId].condition_count;
				break;
			case 2000:
				conditionLabel.text = "进度 : "+((MainPlayer.mainPlayer.ventureTaskCount < _BaseData.BaseData.dict_FestivalActivityConfig[_itemId].condition_count) ? (MainPlayer.mainPlayer.ventureTaskCount.ToString()) : _BaseData.BaseData.dict_FestivalActivityConfig[_itemId].condition_count.ToString())+"/"+_BaseData.BaseData.dict_FestivalActivityConfig[_itemId].condition_count;
				break;
			case 2001:
				conditionLabel.text = "进度 : "+((MainPlayer.mainPlayer.arenaTaskCount < _BaseData.BaseData.dict_FestivalActivityConfig[_itemId].condition_count) ? (MainPlayer.mainPlayer.arenaTaskCount.ToString()) : _BaseData.BaseData.dict_FestivalActivityConfig[_itemId].condition_count.ToString())+"/"+_BaseData.BaseData.dict_FestivalActivityConfig[_itemId].condition_count;
				break;
			case 2002:
				conditionLabel.text = "进度 : "+((MainPlayer.mainPlayer.rewardTaskCount < _BaseData.BaseData.dict_FestivalActivityConfig[_itemId].condition_count) ? (MainPlayer.mainPlayer.rewardTaskCount.ToString()) : _BaseData.BaseData.dict_FestivalActivityConfig[_itemId].condition_count.ToString())+"/"+_BaseData.BaseData.dict_FestivalActivityConfig[_itemId].condition_count;
				break;
			case 2003:
				conditionLabel.text = "进度 : "+((MainPlayer.mainPlayer.openBoxTaskCount < _BaseData.BaseData.dict_FestivalActivityConfig[_itemId].condition_count) ? (MainPlayer.mainPlayer.openBoxTaskCount.ToString()) : _BaseData.BaseData.dict_FestivalActivityConfig[_itemId].condition_count.ToString())+"/"+_BaseData.BaseData.dict_FestivalActivityConfig[_itemId].condition_count;
				break;
			case 2004:
				conditionLabel.gameObject.SetActive(false);
				break;
			case 2005:
				// Unlike the other cases, this one writes its progress text only when the label is
				// already active.
				if (conditionLabel.gameObject.activeSelf) 
				{
					conditionLabel.text = "进度 : "+((MainPlayer.mainPlayer.addPowerCount < _BaseData.BaseData.dict_FestivalActivityConfig[_itemId].condition_count) ? (MainPlayer.mainPlayer.addPowerCount.ToString()) : _BaseData.BaseData.dict_FestivalActivityConfig[_itemId].condition_count.ToString())+"/"+_BaseData.BaseData.dict_FestivalActivityConfig[_itemId].condition_count;
				}
				break;
			case 3000:
				conditionLabel.text = "进度 : "+((MainPlayer.mainPlayer.cost_rmb < _BaseData.BaseData.dict_FestivalActivityConfig[_itemId].condition_count) ? (MainPlayer.mainPlayer.cost_rmb.ToString()) : _BaseData.BaseData.dict_FestivalActivityConfig[_itemId].condition_count.ToString())+"/"+_BaseData.BaseData.dict_FestivalActivityConfig[_itemId].condition_count;
				break;
			default:
				conditionLabel.gameObject.SetActive(false);
				break;
			}
			coupon.SetActive(false);
		}
		

		int _activityNum = 0;
		// Each pair is item id → count and goes to InitEquipItemView.InitItem. Slots beyond the
		// reward count are left as they were.
		foreach(KeyValuePair<int, int> pair in festivalData.activityItemAndCount)
		{
			itemsAndCount[_activityNum].InitItem(pair.Key, pair.Value);
			itemsAndCount[_activityNum].gameObject.SetActive(true);
			// The slot's GameObject is renamed to the item id so ItemsAndCountClick can read the
			// id back from the clicked object.
			itemsAndCount[_activityNum].name = pair.Key.ToString();
			// Handlers accumulate with +=, so each call to InitItem on the same view adds one more
			// handler to every filled slot.
			UIEventListener.Get(itemsAndCount[_activityNum].gameObject).onClick += ItemsAndCountClick;
			_activityNum++;
		}
		
		// The name is "1" followed by the activity id; for example, id 25 gives "125".
		getButton.name = "1"+_itemId.ToString();
		return getButton;
	}

	/// <summary>
	/// 物品展示窗
	/// </summary>
	/// <param name="go">Go.</param>
	void ItemsAndCountClick(GameObject go)
	{
		// SendMessage calls ShowItemTips on the festival panel's components. int.Parse needs the
		// slot name to be the numeric item id set in InitItem and throws FormatException
		// otherwise.
		Globe.FestivalActivityPanel.SendMessage("ShowItemTips",int.Parse(go.name));
	}

	void Update () {
	
	}

}
