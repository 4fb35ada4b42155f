/*
 * Shows one sign-in reward slot from a SignInfo record, looking up the item's icon, quality and
 * type in dict_ItemData by item_id and comparing the slot's mon_id with
 * MainPlayer.mainPlayer.SignCount.
 */
using UnityEngine;

public class InitSignItemView : MonoBehaviour {
	public GameObject Sprite_Mark;
	public GameObject NotAvailable;
	public UISprite Sprite_Icon;
	public UISprite Sprite_Quality;
	public UILabel Label_Count;
	public GameObject Sprite_Stone;
	public GameObject vip_Mark;
	public UILabel vipLevelLabel;
	public void SignView(_BaseData.SignInfo _signInfo){
		Sprite_Icon.spriteName = _BaseData.BaseData.dict_ItemData [_signInfo.item_id].itemIcon;
		Sprite_Quality.spriteName = _BaseData.BaseData.dict_ItemData [_signInfo.item_id].itemQuality.ToString ();
		// Slots at or below the count get both overlays, e.g. with a SignCount of 5, slots 1 to 5
		// are marked and slot 6 is not.
		if(_signInfo.mon_id <= MainPlayer.mainPlayer.SignCount){
			Sprite_Mark.SetActive(true);
			NotAvailable.SetActive(true);
		}else{
			Sprite_Mark.SetActive(false);
			NotAvailable.SetActive(false);
		}
		// A count of one shows no number.
		if(_signInfo.item_num == 1){
			Label_Count.text = string.Empty;
		}else{
			Label_Count.text = _signInfo.item_num.ToString();
		}
		
		// Only the first character of itemType's text is compared, e.g. a type of 201 shows the
		// stone overlay.
		if(_BaseData.BaseData.dict_ItemData[_signInfo.item_id].itemType.ToString().Substring(0, 1) == "2"){
			Sprite_Stone.SetActive(true);
		}else{
			Sprite_Stone.SetActive(false);
		}
		// Zero hides the VIP mark; any other value is shown after a "V", e.g. 3 gives "V3".
		if(_signInfo.is_vip == 0){
			vip_Mark.SetActive(false);
		}else{
			vip_Mark.SetActive(true);
			vipLevelLabel.text = "V" + _signInfo.is_vip;
		}
	}
}
