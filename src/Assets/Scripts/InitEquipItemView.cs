/*
 * Draws an item slot from the global dict_ItemData table: the quality sprite, the icon sprite, and
 * a type marker shown when the item type's first digit is 2. InitItem also writes the count label,
 * while InitTaskItem leaves it untouched.
 */
using UnityEngine;

public class InitEquipItemView : MonoBehaviour {

	/// <summary>
	/// 品质
	/// </summary>
	public UISprite quality;
	/// <summary>
	/// 图标
	/// </summary>
	public UISprite icon;
	/// <summary>
	/// 数量
	/// </summary>
	public UILabel count;

	public GameObject type;

	void Start()
	{
	}

	/// <summary>
	/// 物品介绍界面
	/// </summary>
	/// <param name="_itemId">Item identifier.</param>
	public void InitTaskItem(int _itemId)
	{
		// _itemId must be a key of dict_ItemData; each of the three lookups uses the same key.
		quality.spriteName = _BaseData.BaseData.dict_ItemData [_itemId].itemQuality.ToString();
		icon.spriteName = _BaseData.BaseData.dict_ItemData [_itemId].itemIcon.ToString();

		// Only the leading character of itemType is checked. For example, 2105 and 2 both show the
		// marker, and 1205 does not.
		if (_BaseData.BaseData.dict_ItemData [_itemId].itemType.ToString ().Substring (0, 1) == "2") 
		{
			type.SetActive(true);
		}else
		{
			type.SetActive(false);
		}
	}

	public void InitItem(int _itemId, int _count)
	{
		quality.spriteName = _BaseData.BaseData.dict_ItemData [_itemId].itemQuality.ToString();
		icon.spriteName = _BaseData.BaseData.dict_ItemData [_itemId].itemIcon.ToString();

		if (_BaseData.BaseData.dict_ItemData [_itemId].itemType.ToString ().Substring (0, 1) == "2") 
		{
			type.SetActive(true);
		}else
		{
			type.SetActive(false);
		}

		// A zero count, or a prefab with no count label, leaves the label as it was. A count of 1
		// is shown blank and larger counts as digits, so 3 shows "3".
		if (_count != 0 && count != null) 
		{
			if(_count == 1)
			{
				count.text = string.Empty;
			}else
			{
				count.text = _count.ToString();
			}
		}
	}
}
