/*
 * Fills a plunder-victory popup from the shared MainPlayer.mainPlayer data. Awake pins it under
 * the UI camera, and InitPlunSuccessView writes the defeated player's name, guild, combat power
 * and justice value into one label and the gold gained into another.
 */
using UnityEngine;
using _BaseData;

public class PlundSuccess : MonoBehaviour
{
    public UILabel contentlabel;
    public Transform incometrans;
    public UILabel getGold;

    private void Awake()
    {
        gameObject.transform.parent = Globe.UICamera.transform;
        gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
        gameObject.transform.localPosition = new Vector3(0, -38, 0);
        gameObject.transform.localScale = Vector3.one;
    }
    public void InitPlunSuccessView()
    {
        contentlabel.text = string.Empty;
        contentlabel.text +=  "[fff4eb]击败玩家：" + MainPlayer.mainPlayer.plunderCharBase.charName + "\n";
        // Only a null guild name prints the "none" text; an empty string still takes the else
        // branch and prints an empty name.
        if(MainPlayer.mainPlayer.plunderCharBase.unionname == null)
        {
            contentlabel.text += "[fff4eb]所属公会：无\n";
        }
        else
        {
            contentlabel.text +=  "[fff4eb]所属公会：" + MainPlayer.mainPlayer.plunderCharBase.unionname + "\n";
        }

        contentlabel.text += "[fff4eb]战斗力：" + MainPlayer.mainPlayer.plunderCharBase.tactical.ToString() + "\n";
        contentlabel.text += "[fff4eb]正义值：" + MainPlayer.mainPlayer.plunderCharBase.justice_value.ToString();

        getGold.text = MainPlayer.mainPlayer.accountInfo.goldAdd.ToString();
    }
}
