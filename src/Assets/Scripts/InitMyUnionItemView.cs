/*
 * One component backs several union list layouts, each with its own group of widget fields. A
 * caller uses the Init method that matches its prefab, and fields for the other layouts can stay
 * unassigned. Member and manager rows map a union job number to a title. Check rows return approve
 * and reject buttons named with the applicant id. Activity, result and mine-raid rows fill the
 * shared log widgets from config tables and MainPlayer union data and return logButton.
 * InitCountDownLabel starts a once-a-second countdown that destroys the row when the target hour
 * is reached.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 初始化玩家工会物品
/// </summary>
public class InitMyUnionItemView : MonoBehaviour 
{
	//基本信息
	/// <summary>
	/// 头像
	/// </summary>
	public UISprite charIcon;
	/// <summary>
	/// 等级
	/// </summary>
	public UILabel level;
	/// <summary>
	/// 名字
	/// </summary>
	public UILabel name;
	/// <summary>
	/// 公会职位
	/// </summary>
	public UILabel unionJob;
	/// <summary>
	/// VIP等级
	/// </summary>
	public UILabel vipLv;


	//会长等特殊等级信息

	/// <summary>
	/// 头像
	/// </summary>
	public UISprite managerCharIcon;
	/// <summary>
	/// 等级
	/// </summary>
	public UILabel managerLevel;
	/// <summary>
	/// 名字
	/// </summary>
	public UILabel managerName;
	/// <summary>
	/// 公会职位
	/// </summary>
	public UILabel managerUnionJob;
	/// <summary>
	/// 最后一次登录时间
	/// </summary>
	public UILabel mamagerLoginTime;
	/// <summary>
	/// 头像
	/// </summary>
	public UISprite checkCharIcon;
	/// <summary>
	/// 等级
	/// </summary>
	public UILabel checkCharLevel;
	/// <summary>
	/// 名字
	/// </summary>
	public UILabel checkName;

	public UIButton allowButton;
	public UIButton notAllowButton;

	public UIButton logButton;
	public UILabel logName;
	public UILabel logDescribe;
	public UILabel logUnionName;
	public UISprite logIcon;
	public UILabel CountDownLabel;
	/// <summary>
	/// Target time of day for CountDown, set by InitCountDownLabel with hours only.
	/// </summary>
	public System.TimeSpan StartTime;

	void Start()
	{
	}

	/// <summary>
	/// 活动倒计时
	/// </summary>
	/// <param name="startTime">Start time.</param>
	public void InitCountDownLabel(int startTime)
	{
		CountDownLabel.gameObject.SetActive(true);
		// startTime is read as an hour of the day, so 20 gives 20:00:00.
		StartTime = new System.TimeSpan (startTime, 0, 0);
		// Cancelling first stops repeated calls from stacking several repeating invokes on the
		// same row.
		CancelInvoke ("CountDown");
		// The first tick runs at once so the label is filled immediately, then every second after
		// that.
		InvokeRepeating ("CountDown", 0, 1);
	}

	/// <summary>
	/// 倒计时
	/// </summary>
	void CountDown()
	{
		// Only the local clock's time of day is used, so the date plays no part in the gap.
		System.TimeSpan nowTime = new System.TimeSpan (System.DateTime.Now.Hour, System.DateTime.Now.Minute, System.DateTime.Now.Second);
		// Duration makes the gap absolute. 19:59:50 against a 20:00 start shows 00:00:10, and once
		// the hour has passed the gap grows again, so 20:00:30 shows 00:00:30.
		System.TimeSpan resultTime = StartTime.Subtract (nowTime).Duration();
		// When the gap is one second or less, the row destroys its GameObject, which also ends the
		// repeating invoke.
		if (resultTime.TotalSeconds > 1) 
		{
			CountDownLabel.text = resultTime.ToString();
		}else
		{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// 初始化工会成员物品基本信息
	/// </summary>
	/// <param name="_sex">Sex.</param>
	/// <param name="_job">Job.</param>
	/// <param name="_lv">Lv.</param>
	/// <param name="_name">Name.</param>
	/// <param name="_unionJob">Union job.</param>
	/// <param name="_vipLv">Vip lv.</param>
	/// <param name="_unionDonate">Union donate.</param>
	public void InitMyUnionItem(int _sex, int _job, int _lv, string _name, int _unionJob, int _vipLv, int _unionDonate)
	{
		charIcon.spriteName = Globe.ReturnHeadImage (_job, _sex);
		if (vipLv != null) 
		{
			vipLv.text = _vipLv.ToString();
		}
		level.text = _lv.ToString ();
		name.text = _name;
		// The level label is placed just after the name by adding the name label's width to its x
		// position, so it follows however long the name is drawn.
		level.transform.localPosition = new Vector3 (name.transform.localPosition.x + name.width, level.transform.localPosition.y, 0);

		// Jobs 1 to 4 show a title plus the donation total, for example "职位 : 会长\n贡献 : 300" for
		// job 1 with 300. Job 5 and any other value clear the text.
		switch (_unionJob)
		{
		case 1:
			unionJob.text = "职位 : 会长\n贡献 : "+_unionDonate;
			break;
		case 2:
			unionJob.text = "职位 : 元老\n贡献 : "+_unionDonate;
			break;
		case 3:
			unionJob.text = "职位 : 精英\n贡献 : "+_unionDonate;
			break;
		case 4:
			unionJob.text = "职位 : 成员\n贡献 : "+_unionDonate;
			break;
		case 5:
			unionJob.text = string.Empty;
			break;
		default:
			unionJob.text = string.Empty;
			break;
		}
	}

	/// <summary>
	/// 公会管理员初始化
	/// </summary>
	/// <param name="_sex">Sex.</param>
	/// <param name="_job">Job.</param>
	/// <param name="_lv">Lv.</param>
	/// <param name="_name">Name.</param>
	/// <param name="_unionJob">Union job.</param>
	/// <param name="_time">Time.</param>
	public void InitUnionManagerItem(int _sex, int _job, int _lv, string _name, int _unionJob, string _time)
	{
		managerCharIcon.spriteName = Globe.ReturnHeadImage (_job, _sex);
		managerLevel.text = _lv.ToString();
		managerName.text = _name;
		// The login-time label is optional on manager prefabs; the other manager widgets must be
		// assigned.
		if (mamagerLoginTime != null) 
		{
			mamagerLoginTime.text = _time;
		}
		switch (_unionJob)
		{
		case 1:
			managerUnionJob.text = "会长";
			break;
		case 2:
			managerUnionJob.text = "元老";
			break;
		case 3:
			managerUnionJob.text = "精英";
			break;
		case 4:
			managerUnionJob.text = "成员";
			break;
		case 5:
			managerUnionJob.text = string.Empty;
			break;
		default:
			managerUnionJob.text = string.Empty;
			break;
		}
	}

	public UIButton[] InitCheckItem(int _id, int _sex, int _job, int _lv, string _name)
	{
		checkCharIcon.spriteName = Globe.ReturnHeadImage (_job, _sex);
		checkCharLevel.text = _lv.ToString ();
		checkName.text = _name;
		// Both buttons are named with the applicant id, so id 3021 names both "3021". Index 0 is
		// the allow button and index 1 the reject button, so the caller tells them apart by
		// position and reads the id from either name.
		UIButton[] _allowButtons = new UIButton[2];
		allowButton.name = _id.ToString ();
		notAllowButton.name = _id.ToString ();
		_allowButtons [0] = allowButton;
		_allowButtons [1] = notAllowButton;
		return _allowButtons;
	}

	public UIButton InitUnionActivityItem(int _activityId)
	{
		// _activityId must be a key of dict_UnionActivityTimeConfig, as in the other activity
		// methods.
		_BaseData.UnionActivityStartTimeConf unionActivity = _BaseData.BaseData.dict_UnionActivityTimeConfig[_activityId];
		logDescribe.text = "[fbe7c2]"+unionActivity.activityDescribe+"[-]";
		// Type 1000 appends the expedition monster's name, 2000 the base-war base name and 3000
		// the opposing union's name. Any other type leaves logName and logIcon as they were.
		switch(unionActivity.activityType)
		{
		case 1000:
			logName.text = "[74fd05]"+unionActivity.activityName+" : "+_BaseData.BaseData.dict_MonsterInfoConfig[MainPlayer.mainPlayer.myUnionData.unionExpeditionMonsterId].name+"[-]";
			logIcon.spriteName = "161021";
			break;
		case 2000:
			logName.text = "[74fd05]"+unionActivity.activityName+" : "+_BaseData.BaseData.dict_UnionBaseWarConfig[MainPlayer.mainPlayer.myUnionData.unionBaseWarBaseId].baseWarName+"[-]";
			logIcon.spriteName = "161017";
			break;
		case 3000:
			logName.text = "[74fd05]"+unionActivity.activityName+" : "+MainPlayer.mainPlayer.againstUnionName+"[-]";
			logIcon.spriteName = "161018";
			break;
		default:
			break;
		}
		logButton.transform.Find("Label").GetComponent<UILabel>().text = "参 加";
		return logButton;
	}

	public UIButton InitUnionActivityResultItem(int _activityId, int _isWin)
	{
		switch(_BaseData.BaseData.dict_UnionActivityTimeConfig[_activityId].activityType)
		{
		case 1000:
			logName.text = "[fffa7c]异域远征[-] ";
			break;
		case 2000:
			// The keys are copied to a list so the first report can be indexed. The base name
			// comes from that first report alone, and an empty report table makes _keys[0] throw
			// ArgumentOutOfRangeException.
			List<int> _keys = new List<int>(_BaseData.BaseData.dict_UnionActivityReport.Keys);
			logName.text = "[fffa7c]据点战 : [-][00ffff]" +_BaseData.BaseData.dict_UnionBaseWarConfig[_BaseData.BaseData.dict_UnionActivityReport[_keys[0]].pointId].baseWarName+"[-]";
			break;
		case 3000:
			logName.text = "[fffa7c]公会战 : [-][00ffff]"+MainPlayer.mainPlayer.unionBattleResultUnionName+"[-]";
			break;
		default:
			break;
		}

		// Only 0 counts as a loss; any other _isWin value shows the victory text.
		if (_isWin == 0) 
		{
			logDescribe.text = "[67350b]活动已结束，很遗憾，失败了！[-]";
		}else
		{
			logDescribe.text = "[67350b]活动已结束，恭喜公会取得胜利！[-]";
		}
		// The button is named with the activity id so its click handler can tell which activity to
		// open.
		logButton.name = _activityId.ToString ();
		logButton.transform.Find("Label").GetComponent<UILabel>().text = "查 看";
		return logButton;
	}

	public UIButton InitUnionDiggingDefenderItem(_BaseData.DefendLogInfo _defendData)
	{
		logName.text = "[fffa7c]"+_defendData.attack_name+"[-] ";
		// The test is against string.Empty, so an empty union name drops the parentheses. A null
		// name goes to the else branch and shows "()".
		if (_defendData.attack_union_name == string.Empty) 
		{
			logUnionName.text = string.Empty;
		}else
		{
			logUnionName.text = "("+_defendData.attack_union_name+")";
		}
		logDescribe.text = "[67350b]偷袭了[-][113241]"+_defendData.defend_name+"[-][67350b]的矿山,损失金币"+_defendData.attack_getGold+"![-]";
		// The button is named with the attacker's attack_char, the value a revenge click reads
		// back from the button name.
		logButton.name = _defendData.attack_char.ToString ();
		logButton.transform.Find("Label").GetComponent<UILabel>().text = "复 仇";
		return logButton;
	}


	public UIButton InitActivityManagerItem(int _activityId)
	{
		_BaseData.UnionActivityStartTimeConf unionActivity = _BaseData.BaseData.dict_UnionActivityTimeConfig[_activityId];
		logDescribe.text = "[67350b]"+unionActivity.activityDescribe+"[-]";
		switch(unionActivity.activityType)
		{
		case 1000:
			logName.text = "[fffa7c]"+unionActivity.activityName+" : [-][00ffff]"+_BaseData.BaseData.dict_MonsterInfoConfig[MainPlayer.mainPlayer.myUnionData.unionExpeditionMonsterId].name+"[-]";
			break;
		case 2000:
			// Base id 0 is handled before the lookup, so 0 does not need an entry in
			// dict_UnionBaseWarConfig.
			if (MainPlayer.mainPlayer.myUnionData.unionBaseWarBaseId == 0) 
			{
				logName.text = "[fffa7c]"+unionActivity.activityName+" : [-][00ffff]未设置据点！[-]";
			}else
			{
				logName.text = "[fffa7c]"+unionActivity.activityName+" : [-][00ffff]"+_BaseData.BaseData.dict_UnionBaseWarConfig[MainPlayer.mainPlayer.myUnionData.unionBaseWarBaseId].baseWarName+"[-]";
			}
			break;
		case 3000:
			logName.text = "[fffa7c]"+unionActivity.activityName+" : [-][00ffff]"+MainPlayer.mainPlayer.againstUnionName+"[-]";
			break;
		default:
			break;
		}
		// Unlike InitUnionActivityItem, this method leaves the button label, its name and logIcon
		// unchanged.
		return logButton;
	}

}
