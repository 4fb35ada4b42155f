/*
 * Shows one row of a donation ranking with the name and donation amount as text. Ranks 1 to 3 are
 * drawn as medal sprites and any other rank as a plain number.
 */
using UnityEngine;

public class InitDonateRankView : MonoBehaviour {

	public UISprite rankSprite;
	public UILabel rankLabel;
	public UILabel rankName;
	public UILabel rankDonate;

	void Start()
	{
	}

	public void Init(int _rank, string _name, int _donate)
	{
		rankName.text = _name;
		rankDonate.text = _donate.ToString ();

		// Each branch sets both rankSprite and rankLabel, so only one is ever active and a reused
		// row switches cleanly. Ranks of 0 or below fall to the numeric branch, just as rank 4
		// shows "4".
		if(_rank == 1)
		{
			rankSprite.gameObject.SetActive(true);
			rankSprite.spriteName = "champion";
			rankLabel.gameObject.SetActive(false);
		}else if(_rank == 2)
		{
			rankSprite.gameObject.SetActive(true);
			rankSprite.spriteName = "silver_winner";
			rankLabel.gameObject.SetActive(false);
		}else if(_rank == 3)
		{
			rankSprite.gameObject.SetActive(true);
			rankSprite.spriteName = "thied_winner";
			rankLabel.gameObject.SetActive(false);
		}else
		{
			rankSprite.gameObject.SetActive(false);
			rankLabel.gameObject.SetActive(true);
			rankLabel.text = _rank.ToString();
		}
	}

	void Update () {
	
	}
}
