/*
 * Fills one union list row and returns its join button after deciding whether it can be pressed.
 * The button's GameObject is renamed to the union id and compared with
 * MainPlayer.mainPlayer.applyUnionStat, which this code treats as the id of the union applied to,
 * with 0 meaning none.
 */
using UnityEngine;

public class InitUnionItemView : MonoBehaviour {
	public UISprite unionIconSprite;
	public UILabel unionNameLabel;
    public UILabel unionLvLabel;
	public UILabel unionNoticeLabel;
	public UIButton joinUnionButton;

	public UIButton InitUnionItem (int _id,string _icon, string _name, int _memberCount, string _notice,int _lv,int _maxMember) {
			unionIconSprite.spriteName = _icon;
			// The id is stored in the button name so the comparison with applyUnionStat below can
			// match this row.
			joinUnionButton.name = _id.ToString();
			unionNameLabel.text = "[ffba36]" + _name + "[-]";
			unionLvLabel.text = "(Lv" + _lv + "  " + _memberCount + "/" + _maxMember + ")";
			// Puts the level label 10 units past the name label's x plus its width, e.g. a name at
			// x -100 with width 80 puts it at x -10.
			unionLvLabel.gameObject.transform.localPosition = new Vector3(unionNameLabel.gameObject.transform.localPosition.x + unionNameLabel.width + 10, unionLvLabel.gameObject.transform.localPosition.y , unionLvLabel.gameObject.transform.localPosition.z);
			unionNoticeLabel.text = _notice;
        // While an application is pending, only that union's button stays enabled and its caption
        // reads 撤销申请 (cancel application).
        if (MainPlayer.mainPlayer.applyUnionStat != 0)
        {
            if (joinUnionButton.name != MainPlayer.mainPlayer.applyUnionStat.ToString())
            {
                joinUnionButton.isEnabled = false;
            }
            else
            {
                joinUnionButton.isEnabled = true;
                joinUnionButton.transform.Find("Label").GetComponent<UILabel>().text = "撤销申请";
            }
        }
        else
        {
            // With no application pending, only an exactly full union disables the button.
            if (_memberCount == _maxMember)
            {
                joinUnionButton.isEnabled = false;
            }
            else
            {
                joinUnionButton.isEnabled = true;
            }
        }
        return joinUnionButton;
	}
}
