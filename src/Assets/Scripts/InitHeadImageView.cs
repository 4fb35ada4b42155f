/*
 * Fills a character portrait: the head sprite comes from Globe.ReturnHeadImage using job and sex,
 * plus the name, with optional level and VIP widgets.
 */
using UnityEngine;

public class InitHeadImageView : MonoBehaviour {

	public UISprite headImage;
	public UILabel charLv;
	public UILabel charName;
	public GameObject vipMark;
	public UILabel vipLvLabel;

	void Start()
	{
	}
	/// <summary>
	/// 初始化角色头像数据
	/// </summary>
	/// <param name="_charJob">Character job.</param>
	/// <param name="_charSex">Character sex.</param>
	/// <param name="_lv">Lv.</param>
	/// <param name="_name">Name.</param>
	/// <param name="_vipLv">Vip lv.</param>
	public void InitHeadImage(int _charJob, int _charSex, int _lv, string _name, int _vipLv)
	{
		headImage.spriteName = Globe.ReturnHeadImage (_charJob, _charSex);
		// charLv, vipMark and vipLvLabel may be unassigned on some prefabs, and each null check
		// skips that widget. headImage and charName are not checked, so they must be assigned.
		if (charLv != null) 
		{
			charLv.text = _lv.ToString();
		}
		
		charName.text = _name;
		
		if (vipMark != null) 
		{
			// VIP level 0 hides the mark. Any other value, including a negative one, shows it,
			// with the number written only if vipLvLabel exists.
			if (_vipLv == 0) 
			{
				vipMark.SetActive (false);
			}else
			{
				vipMark.SetActive(true);
				if (vipLvLabel != null) 
				{
					vipLvLabel.text =  _vipLv.ToString();
				}
			}
		}
	}
}
