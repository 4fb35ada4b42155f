/*
 * Builds one task row from dict_TaskConfig[_taskId] and returns the submit button to the caller.
 * It gathers up to five rewards into the parallel lists rewardType and reward_Count, then shows
 * reward i in rewardSprite, rewardLabel or equipList slot i. Next it fills a progress label from
 * MainPlayer counters, and finally the name and description. The two lists survive between calls
 * and are cleared at the start of the next call, after the slots they used are hidden. So
 * rewardSprite, rewardLabel and equipList each need as many entries as the rewards collected.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class InitTaskItemView : MonoBehaviour {
	public List<UISprite> rewardSprite = new List<UISprite>();
	public List<GameObject> equipList = new List<GameObject>();
	public List<UILabel> rewardLabel = new List<UILabel> ();
	public UILabel taskName;
	public UILabel taskDes;
	public UILabel taskExp;
	public UILabel taskGold;
	public UILabel taskCoupon;
	public UILabel taskPower;
	public UIButton taskSubmitButton;
	public UILabel conditionCount;
	
	/// <summary>
	/// Index i in both lists describes slot i; for "item" entries reward_Count holds the item id,
	/// not an amount.
	/// </summary>
	public List<string> rewardType = new List<string>();
	public List<int> reward_Count = new List<int>();
	
	public UIButton InitTaskItem(int _taskId){
		// Only the slots the previous call used are hidden; on the first call nothing is hidden
		// and the slots keep their prefab state.
		if(rewardType.Count != 0){
			for (int i = 0; i < rewardType.Count; i++) {
				rewardSprite[i].gameObject.SetActive(false);
				rewardLabel[i].gameObject.SetActive(false);
				equipList[i].SetActive(false);
			}
			rewardType.Clear();
			reward_Count.Clear();
		}
		
		// Rewards are taken in a fixed order (exp, gold, coupon, power, then items), each only
		// when non-zero, up to five; e.g. gold and power plus four items give gold, power and
		// three items, and the fourth item is dropped.
		if(_BaseData.BaseData.dict_TaskConfig[_taskId].taskCharExp != 0 && rewardType.Count < 5){
			rewardType.Add("charexp");
			reward_Count.Add(_BaseData.BaseData.dict_TaskConfig[_taskId].taskCharExp);
		}
		if(_BaseData.BaseData.dict_TaskConfig[_taskId].taskGold != 0 && rewardType.Count < 5){
			rewardType.Add("gold");
			reward_Count.Add(_BaseData.BaseData.dict_TaskConfig[_taskId].taskGold);
		}
		if(_BaseData.BaseData.dict_TaskConfig[_taskId].taskCoupon != 0 && rewardType.Count < 5){
			rewardType.Add("coupon");
			reward_Count.Add(_BaseData.BaseData.dict_TaskConfig[_taskId].taskCoupon);
		}
		if(_BaseData.BaseData.dict_TaskConfig[_taskId].taskPower != 0 && rewardType.Count < 5){
			rewardType.Add("power");
			reward_Count.Add(_BaseData.BaseData.dict_TaskConfig[_taskId].taskPower);
		}
		// equipReward maps item id to amount; a zero id is skipped.
		foreach(KeyValuePair<int, int> item in _BaseData.BaseData.dict_TaskConfig[_taskId].equipReward)
		{
			if(item.Key != 0 && rewardType.Count < 5){
				rewardType.Add("item");
				reward_Count.Add(item.Key);	
			}
		}

		// Currency rewards show a sprite at a fixed pixel size plus the amount, while items
		// activate an equipment slot instead of the sprite.
		for (int i = 0; i < rewardType.Count; i++) {
			switch(rewardType[i]){
			case("charexp"):
				rewardSprite[i].gameObject.SetActive(true);
				rewardSprite[i].spriteName = "EXP";
                rewardSprite[i].SetDimensions(58, 30);
				rewardLabel[i].gameObject.SetActive(true);
				rewardLabel[i].text = reward_Count[i].ToString();
				break;
			case("gold"):
				rewardSprite[i].gameObject.SetActive(true);
				rewardSprite[i].spriteName = "GoldCoin";
                rewardSprite[i].SetDimensions(34, 34);
				rewardLabel[i].gameObject.SetActive(true);
				rewardLabel[i].text = reward_Count[i].ToString();
				break;
			case("coupon"):
				rewardSprite[i].gameObject.SetActive(true);
				rewardSprite[i].spriteName = "Coupon";
                rewardSprite[i].SetDimensions(32, 32);
				rewardLabel[i].gameObject.SetActive(true);
				rewardLabel[i].text = reward_Count[i].ToString();
				break;
			case("power"):
                rewardSprite[i].gameObject.SetActive(true);
				rewardSprite[i].spriteName = "tili";
                rewardSprite[i].SetDimensions(32, 32);
				rewardLabel[i].gameObject.SetActive(true);
				rewardLabel[i].text = reward_Count[i].ToString();
				break;

			case("item"):
				equipList[i].SetActive(true);
				equipList[i].GetComponent<InitEquipItemView>().InitTaskItem(reward_Count[i]);
				rewardLabel[i].gameObject.SetActive(true);
				// The amount is read back from equipReward using the id stored in reward_Count.
				rewardLabel[i].text = _BaseData.BaseData.dict_TaskConfig[_taskId].equipReward[reward_Count[i]].ToString();
				break;
			default:
				break;
			}
		}

		// The label is switched on every call so a hide from a previous call does not stick; the
		// cases below may hide it again.
		conditionCount.gameObject.SetActive(true);
		switch (_BaseData.BaseData.dict_TaskConfig [_taskId].condition_type) {
		case (_BaseData.taskType.levelup):
				// Progress is shown as min(current, target)/target, e.g. level 7 with a target of
				// 10 shows "7/10" and level 12 shows "10/10".
				conditionCount.text = ((MainPlayer.mainPlayer.charLevle < _BaseData.BaseData.dict_TaskConfig [_taskId].condition_count )? MainPlayer.mainPlayer.charLevle.ToString() : _BaseData.BaseData.dict_TaskConfig [_taskId].condition_count.ToString())  + "/" + _BaseData.BaseData.dict_TaskConfig [_taskId].condition_count;
				break;
		case (_BaseData.taskType.gocave):
				// This task type shows no progress count.
				conditionCount.gameObject.SetActive(false);
				break;
		case (_BaseData.taskType.getpetcount):
			conditionCount.text = ((MainPlayer.mainPlayer.petCount < _BaseData.BaseData.dict_TaskConfig [_taskId].condition_count )? MainPlayer.mainPlayer.petCount.ToString() : _BaseData.BaseData.dict_TaskConfig [_taskId].condition_count.ToString())  + "/" + _BaseData.BaseData.dict_TaskConfig [_taskId].condition_count;
			break;
		case (_BaseData.taskType.battlewin):
			conditionCount.text = ((MainPlayer.mainPlayer.battleWinCount < _BaseData.BaseData.dict_TaskConfig [_taskId].condition_count )? MainPlayer.mainPlayer.battleWinCount.ToString() : _BaseData.BaseData.dict_TaskConfig [_taskId].condition_count.ToString())  + "/" + _BaseData.BaseData.dict_TaskConfig [_taskId].condition_count;
			break;
		case (_BaseData.taskType.ventureTask):
			conditionCount.text = ((MainPlayer.mainPlayer.ventureTaskCount < _BaseData.BaseData.dict_TaskConfig [_taskId].condition_count )? MainPlayer.mainPlayer.ventureTaskCount.ToString() : _BaseData.BaseData.dict_TaskConfig [_taskId].condition_count.ToString())  + "/" + _BaseData.BaseData.dict_TaskConfig [_taskId].condition_count;
			break;
		case (_BaseData.taskType.ladderTask):
			conditionCount.text = ((MainPlayer.mainPlayer.arenaTaskCount < _BaseData.BaseData.dict_TaskConfig [_taskId].condition_count )? MainPlayer.mainPlayer.arenaTaskCount.ToString() : _BaseData.BaseData.dict_TaskConfig [_taskId].condition_count.ToString())  + "/" + _BaseData.BaseData.dict_TaskConfig [_taskId].condition_count;
			break;
		case (_BaseData.taskType.rewardTask):
			conditionCount.text = ((MainPlayer.mainPlayer.rewardTaskCount < _BaseData.BaseData.dict_TaskConfig [_taskId].condition_count )? MainPlayer.mainPlayer.rewardTaskCount.ToString() : _BaseData.BaseData.dict_TaskConfig [_taskId].condition_count.ToString())  + "/" + _BaseData.BaseData.dict_TaskConfig [_taskId].condition_count;
			break;
		case (_BaseData.taskType.openBox):
			conditionCount.text = ((MainPlayer.mainPlayer.openBoxTaskCount < _BaseData.BaseData.dict_TaskConfig [_taskId].condition_count )? MainPlayer.mainPlayer.openBoxTaskCount.ToString() : _BaseData.BaseData.dict_TaskConfig [_taskId].condition_count.ToString())  + "/" + _BaseData.BaseData.dict_TaskConfig [_taskId].condition_count;
			break;
		case (_BaseData.taskType.rechargePower):
			// This task type shows no progress count.
			conditionCount.gameObject.SetActive(false);
			break;
		case (_BaseData.taskType.buyPower):
				if(conditionCount.gameObject.activeSelf){
					conditionCount.text = ((MainPlayer.mainPlayer.addPowerCount < _BaseData.BaseData.dict_TaskConfig [_taskId].condition_count )? MainPlayer.mainPlayer.addPowerCount.ToString() : _BaseData.BaseData.dict_TaskConfig [_taskId].condition_count.ToString())  + "/" + _BaseData.BaseData.dict_TaskConfig [_taskId].condition_count;
				}
			break;
		case (_BaseData.taskType.plunderTask):
				if(conditionCount.gameObject.activeSelf){
			conditionCount.text = ((MainPlayer.mainPlayer.plunderTaskCount < _BaseData.BaseData.dict_TaskConfig [_taskId].condition_count )? MainPlayer.mainPlayer.plunderTaskCount.ToString() : _BaseData.BaseData.dict_TaskConfig [_taskId].condition_count.ToString())  + "/" + _BaseData.BaseData.dict_TaskConfig [_taskId].condition_count;
			}
			break;
		default:
				// Task types with no case here also hide the count.
				conditionCount.gameObject.SetActive(false);
			break;
		}

		taskName.text = _BaseData.BaseData.dict_TaskConfig [_taskId].taskName;
		taskDes.text = _BaseData.BaseData.dict_TaskConfig [_taskId].taskDes;
		
		return taskSubmitButton;
	}
}
