/*
 * Shows a message in red or green, fits the background to the label, then destroys itself after
 * two seconds.
 */
using UnityEngine;

public class OpereteTipsView : MonoBehaviour {

 
    public UILabel txtLabel;
    public UISprite bgSprite;
    // Use this for initialization
    void Start()
    {

    }
    public void OpereteStart(System.Collections.Generic.List<string> _list)
    {
        // Element 0 is the text and element 1 a flag: "0" means red, anything else green.
        if (_list[1] == "0")
            txtLabel.text = "[ff1e00]" + _list[0] + "[-]";
        else
            txtLabel.text = "[2aff00]" + _list[0] + "[-]";

        bgSprite.width = txtLabel.width;
        Destroy(gameObject, 2f);
     
    }
	// Update is called once per frame
	void Update () {
	
	}
}
