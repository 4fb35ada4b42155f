/*
 * Shows one selectable union icon and turns its toggle on when the icon matches the player's
 * current union icon; a non-matching icon leaves the toggle as it was.
 */
using UnityEngine;

public class InitUnionIconItemView : MonoBehaviour {

    public UIToggle toggle;
    public UISprite icon;

    public void InitItem(string _icon)
    {
        icon.spriteName = _icon;
        if (MainPlayer.mainPlayer.myUnionData.union_Icon == _icon)
        {
            toggle.value = true;
        }
    }
}
