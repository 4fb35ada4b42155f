/*
 * Fills one pet card's NGUI widgets from values the caller passes in. InitPetCard sets the quality
 * frame, the coloured name, icon, level, element sprite and grade pips. InitUnionCard reuses the
 * same name, icon and level widgets for a union instead. HpChange and ChangeBuffIcon update the
 * health slider and the buff row afterwards, and can be called again at any time. The methods
 * share only the widget references assigned in the Inspector and keep no other state, so each call
 * overwrites what it touches and leaves every other widget as the last call set it.
 */
using UnityEngine;
using System.Collections.Generic;

public class InitPetCardView : MonoBehaviour {

	public UISprite quality;
	public UISprite property;
	public UISprite petIcon;
	public UILabel petCardName;
	public UISlider hpSlider;
	public UILabel level;
	public UIProgressBar expProgressBar;

	
	/// <summary>
	/// Background sprite behind the pips; its name is chosen by the grade's tier of three.
	/// </summary>
	public UISprite gradeBg;	
	/// <summary>
	/// Grade pip objects; grades showing two or three pips read indices 1 and 2, so those grades
	/// need at least three entries here.
	/// </summary>
	public List<GameObject> gradeList = new List<GameObject> ();
	/// <summary>
	/// Buff icon slots; buff names beyond the number of slots are not shown.
	/// </summary>
	public List<UISprite> buffIcon = new List<UISprite>();
	public void InitUnionCard(string _unionName, string _unionIcon, int _unionLv){
		// Names longer than four characters become their first three plus "...", e.g. "Dragons"
		// becomes "Dra...", while "Wolf" stays whole.
		if (_unionName.Length > 4) {
			petCardName.text = _unionName.Substring (0, 3) + "...";
		} else {
			petCardName.text = _unionName;
		}
		
		petIcon.spriteName = _unionIcon;
		level.text = _unionLv.ToString ();

	}
	
	public void InitPetCard(string _petCardName, int _quality, int _property, string _petIcon, int _grade, int lv){
		// Quality 1 to 6 picks the frame sprite and wraps the name in an NGUI colour tag
		// [rrggbb]...[-]; any other value leaves both the frame and the name text as the previous
		// call left them.
		switch (_quality) {
		case 1:
			quality.spriteName = "QualityWhite01";
			petCardName.text = "[ffffff]" + _petCardName + "[-]";
			break;
			case 2:
			quality.spriteName = "QualityGreen02";
			petCardName.text = "[00f900]" + _petCardName + "[-]";
			break;
			case 3:
			quality.spriteName = "QualityBlue05";
			petCardName.text = "[2b84e2]" + _petCardName + "[-]";
			break;
			case 4:
			quality.spriteName = "QualityPurple03";
			petCardName.text = "[ed3aed]" + _petCardName + "[-]";
			break;
			case 5:
			quality.spriteName = "QualityYellow04";
			petCardName.text = "[fb6c03]" + _petCardName + "[-]";
			break;
			case 6:
			quality.spriteName = "QualityRed06";
			petCardName.text = "[ff250e]" + _petCardName + "[-]";
			break;
		default:
			break;
		}


		petIcon.spriteName = _petIcon;
		level.text = lv.ToString ();

		// Element 1 to 4 picks the element sprite; other values keep the previous sprite.
		switch (_property) {
		case 1:
			property.spriteName = "WaterSystem";
			break;
		case 2:
			property.spriteName = "FireSystem";
			break;
		case 3:
			property.spriteName = "SoilSystem";
			break;
		case 4:
			property.spriteName = "WindSystem";
			break;
		default:
			break;
		}

		// Every pip is hidden first so a lower grade does not leave pips from an earlier, higher
		// grade visible.
		for(int i = 0; i < gradeList.Count; i++){
			gradeList[i].gameObject.SetActive(false);
		}

		if (gradeList.Count != 0) {
			// Grades come in five tiers of three: the pip count is (grade-1)%3+1 and the tier sets
			// the tint and the pinjie background, e.g. grade 8 gives two pips tinted (121,255,246)
			// on "pinjie3"; grades outside 1 to 15 leave all pips hidden and the background
			// unchanged.
			switch (_grade) {
			case 1:
				for(int i = 0; i < 1; i ++){
					gradeList[i].SetActive(true);
					// Unity Color takes components from 0 to 1, hence each byte value is divided
					// by 255.
					gradeList[i].GetComponent<UISprite>().color = new Color(255f/255f,255f/255f,255f/255f,255f/255f);
				}
				gradeBg.spriteName = "pinjie1";
				break;
				
			case 2:
				for(int i = 0; i < 2; i ++){
					gradeList[i].SetActive(true);
					gradeList[i].GetComponent<UISprite>().color = new Color(255f/255f,255f/255f,255f/255f,255f/255f);
				}
				gradeBg.spriteName = "pinjie1";
				break;
				
			case 3:
				for(int i = 0; i < 3; i ++){
					gradeList[i].SetActive(true);
					gradeList[i].GetComponent<UISprite>().color = new Color(255f/255f,255f/255f,255f/255f,255f/255f);
				}
				gradeBg.spriteName = "pinjie1";
				break;
				
			case 4:
				for(int i = 0; i < 1; i ++){
					gradeList[i].SetActive(true);
					gradeList[i].GetComponent<UISprite>().color = new Color(156f/255f,255f/255f,164f/255f,255f/255f);
				}
				gradeBg.spriteName = "pinjie2";
				break;
				
			case 5:
				for(int i = 0; i < 2; i ++){
					gradeList[i].SetActive(true);
					gradeList[i].GetComponent<UISprite>().color = new Color(156f/255f,255f/255f,164f/255f,255f/255f);
				}
				gradeBg.spriteName = "pinjie2";
				break;
				
			case 6:
				for(int i = 0; i < 3; i ++){
					gradeList[i].SetActive(true);
					gradeList[i].GetComponent<UISprite>().color = new Color(156f/255f,255f/255f,164f/255f,255f/255f);
				}
				gradeBg.spriteName = "pinjie2";
				break;
				
			case 7:
				for(int i = 0; i < 1; i ++){
					gradeList[i].SetActive(true);
					gradeList[i].GetComponent<UISprite>().color = new Color(121f/255f,255f/255f,246f/255f,255f/255f);
				}
				gradeBg.spriteName = "pinjie3";
				break;
				
			case 8:
				for(int i = 0; i < 2; i ++){
					gradeList[i].SetActive(true);
					gradeList[i].GetComponent<UISprite>().color = new Color(121f/255f,255f/255f,246f/255f,255f/255f);
				}
				gradeBg.spriteName = "pinjie3";
				break;
				
			case 9:
				for(int i = 0; i < 3; i ++){
					gradeList[i].SetActive(true);
					gradeList[i].GetComponent<UISprite>().color = new Color(121f/255f,255f/255f,246f/255f,255f/255f);
				}
				gradeBg.spriteName = "pinjie3";
				break;
				
			case 10:
				for(int i = 0; i < 1; i ++){
					gradeList[i].SetActive(true);
					gradeList[i].GetComponent<UISprite>().color = new Color(230f/255f,122f/255f,255f/255f,255f/255f);
				}
				gradeBg.spriteName = "pinjie4";
				break;
				
			case 11:
				for(int i = 0; i < 2; i ++){
					gradeList[i].SetActive(true);
					gradeList[i].GetComponent<UISprite>().color = new Color(230f/255f,122f/255f,255f/255f,255f/255f);
				}
				gradeBg.spriteName = "pinjie4";
				break;
				
			case 12:
				for(int i = 0; i < 3; i ++){
					gradeList[i].SetActive(true);
					gradeList[i].GetComponent<UISprite>().color = new Color(230f/255f,122f/255f,255f/255f,255f/255f);
				}
				gradeBg.spriteName = "pinjie4";
				break;
				
			case 13:
				for(int i = 0; i < 1; i ++){
					gradeList[i].SetActive(true);
					gradeList[i].GetComponent<UISprite>().color = new Color(255f/255f,215f/255f,128f/255f,255f/255f);
				}
				gradeBg.spriteName = "pinjie5";
				break;
				
			case 14:
				for(int i = 0; i < 2; i ++){
					gradeList[i].SetActive(true);
					gradeList[i].GetComponent<UISprite>().color = new Color(255f/255f,215f/255f,128f/255f,255f/255f);
				}
				gradeBg.spriteName = "pinjie5";
				break;
				
			case 15:
				for(int i = 0; i < 3; i ++){
					gradeList[i].SetActive(true);
					gradeList[i].GetComponent<UISprite>().color = new Color(255f/255f,215f/255f,128f/255f,255f/255f);
				}
				gradeBg.spriteName = "pinjie5";
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// Sets the slider to the health fraction in float, e.g. 30 of 120 gives 0.25; a maxHp of 0
	/// gives infinity or NaN rather than an exception.
	/// </summary>
	public void HpChange (int hp ,int maxHp){
		float y = (float)hp;
		float t = (float)maxHp;
		hpSlider.value = y/t;
	}
	
	
	public void ChangeBuffIcon(List<string> _buffIconList){
		for(int i = 0; i < buffIcon.Count; i++){
			buffIcon[i].gameObject.SetActive(false);
		}

		for(int i = 0; i < _buffIconList.Count; i++){
			// Stops as soon as the slots run out, e.g. five buff names with three slots shows only
			// the first three.
			if(i > buffIcon.Count - 1){
				return;
			}
			
		
			buffIcon[i].spriteName = _buffIconList[i];
			buffIcon[i].gameObject.SetActive(true);
		}
	}
}
