/*
 * Lists activity guide entries by category. Each category button rebuilds the list from
 * dict_ActivityGuideConfig, keeping entries whose activity_type contains the button's GameObject
 * name. Each row's button is named after its activity_id. Clicking a row maps that id to a
 * MainView entry point, then closes this panel when the player's level meets the entry's openLv.
 * allActivityItemDict holds the current rows by id so the next rebuild can destroy them.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActivityGuideView : MonoBehaviour {
	public List<UIButton> allActivityGuideButton;
	public GameObject instanceObj;
	public Transform contentPanel;
	private Dictionary<int,GameObject> allActivityItemDict =new Dictionary<int, GameObject>();
	public UIGrid grid;

	// Use this for initialization
	void Awake ()
	{
		gameObject.transform.parent = Globe.UICamera.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = new Vector3 (1, 1, 1);
		gameObject.transform.localEulerAngles=new Vector3(0,0,0);
	}
	
	void Start ()
	{
		for(int i=0;i<allActivityGuideButton.Count;i++)
		{
			UIEventListener.Get(allActivityGuideButton[i].gameObject).onClick+=ActivityGuideButtonClick;
		}
	}
	
	private void ActivityGuideButtonClick(GameObject sender)
	{
		// Keys are copied to a list before the rows are destroyed, and the dictionary is then
		// cleared in one step.
		List<int> keys = new List<int>(allActivityItemDict.Keys);
		for( int i=0;i<keys.Count;i++)
		{
			Destroy(allActivityItemDict[keys[i]]);
		}
		allActivityItemDict.Clear();

		foreach(KeyValuePair<int, _BaseData.ActivityGuideConf> item in _BaseData.BaseData.dict_ActivityGuideConfig)
		{
			// Substring match: IndexOf returns -1 only when the button name does not occur in
			// activity_type, so one entry can appear under several categories.
			if(item.Value.activity_type.IndexOf(sender.name)!=-1)
			{
				GameObject o=(GameObject)Instantiate(instanceObj);
				o.transform.parent =contentPanel;
				o.transform.localScale=new Vector3(1,1,1);
				// New rows start at y 2048; setting grid.repositionNow makes the UIGrid lay them
				// out.
				o.transform.localPosition=new Vector3(0,2048,0);
				o.transform.localEulerAngles=new Vector3(0,0,0);
				o.name=item.Value.activity_id.ToString();

				UIButton btn=o.GetComponent<InitActivityGuideItemView>().InitActivityItem(item.Value);

				btn.name=item.Value.activity_id.ToString();

				UIEventListener.Get(btn.gameObject).onClick+=GoActivity;
				// Dictionary.Add throws if two configs share an activity_id.
				allActivityItemDict.Add(item.Value.activity_id,o);

				//init Grid
				grid.repositionNow=true;
			}
		}
	}

	private void GoActivity(GameObject sender)
	{
		// Some ids share a target: 2001 and 2002 open the diggings, and 4001 to 4003 open the
		// union. Unknown ids open nothing.
		switch(sender.name)
		{
		case "1001":
			Globe.MainPanel.GetComponent<MainView>().AdventureTriggerButtonClick(null);
			break;
		case "1002":
			Globe.MainPanel.GetComponent<MainView>().RewardTriggerButtonClick(null);
			break;
		case "1003":
			Globe.MainPanel.GetComponent<MainView>().BlastQuestRelatedOpen(null);
			break;
		case "2001":
			Globe.MainPanel.GetComponent<MainView>().DiggingsOpen(null);
			break;
		case "2002":
			Globe.MainPanel.GetComponent<MainView>().DiggingsOpen(null);
			break;
		case "2003":
			Globe.MainPanel.GetComponent<MainView>().ArenaTriggerButtonClick(null);
			break;
		case "3001":
			Globe.MainPanel.GetComponent<MainView>().BoxTriggerButtonClick(null);
			break;
		case "3002":
			Globe.MainPanel.GetComponent<MainView>().ShopTriggerButtonClick(null);
			break;
		case "3003":
			Globe.MainPanel.GetComponent<MainView>().MallOpen(null);
			break;
		case "4001":
			Globe.MainPanel.GetComponent<MainView>().UnionOpen(null);
			break;
		case "4002":
			Globe.MainPanel.GetComponent<MainView>().UnionOpen(null);
			break;
		case "4003":
			Globe.MainPanel.GetComponent<MainView>().UnionOpen(null);
			break;
			
		default:
			break;
		}
		// The row name is parsed back to its id to find openLv; below that level the panel stays
		// open.
		if(MainPlayer.mainPlayer.charLevle>=_BaseData.BaseData.dict_ActivityGuideConfig[int.Parse(sender.name)].openLv)
		{
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Selects the first category toggle and builds its list, so the panel opens on that category.
	/// </summary>
	private void ActivityGuideOpen()
	{
		allActivityGuideButton[0].GetComponent<UIToggle>().value=true;
		ActivityGuideButtonClick(allActivityGuideButton[0].gameObject);
	}

	void Update()
	{
		
	}
}
