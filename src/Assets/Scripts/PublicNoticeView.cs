/*
 * Shows a notice text inside a scroll view and hides itself when the close button is clicked.
 */
using UnityEngine;

public class PublicNoticeView : MonoBehaviour
{
    public GameObject noticetext;
    public GameObject noticescrollview;
    public UIButton closebutton;
	
    public void InitPublicNoticeView(string textstring)
    {
        noticetext.GetComponent<UILabel>().text = textstring;
        noticetext.transform.parent = noticescrollview.transform;
        // Moves the label down by half its own height, so a 400-high text gets y = 180 - 200 =
        // -20.
        noticetext.transform.localPosition = new Vector3(5, 180 - noticetext.GetComponent<UILabel>().localSize.y / 2, 0);
        noticetext.transform.localScale = Vector3.one;
    }

    public void closebuttonClick(GameObject _obj)
    {
        gameObject.SetActive(false);
    }

    void Start()
    {
        UIEventListener.Get(closebutton.gameObject).onClick += closebuttonClick;

    }
}
