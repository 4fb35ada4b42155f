/*
 * Sets up one pet entry in a list: icon, quality frame, level text, in-battle badge, grade pips,
 * experience bar and a defeated mark. It reads the pet's HP and the current battle type from
 * MainPlayer.mainPlayer and the experience table from _BaseData.BaseData, so those must be filled
 * before InitPetItem runs. haveDieMark, isInBattle and slider are null-checked and may stay
 * unassigned; the other widgets are used without checks.
 */
using UnityEngine;
using System.Collections.Generic;

public class InitPetItemView : MonoBehaviour {

	public UISprite iconSprite;
	public UISprite qualitySprite;
	public UISprite isInBattle;
	public UILabel level;
	public UISlider slider;
	public GameObject haveDieMark;
	/// <summary>
	/// Grade pips; grades that show three pips read indices 0 to 2, so the list needs three entries
	/// for them.
	/// </summary>
	public List<UISprite> gradeSpriteList = new List<UISprite>();

	void Start () {
		
	}
	
	public void InitPetItem(int _petID , string _petName, string _petIcon,int _quality,int _grade, bool _isHave, bool _isInBattle ,int _level, int _exp){
		if (haveDieMark != null) {
			// The mark shows only when this pet's HP is zero or below and the current battle type
			// is SectionTest; _petID must index an existing entry in allPetCard.
			if(MainPlayer.mainPlayer.allPetCard[_petID].HP <= 0 && MainPlayer.mainPlayer.currentBattleType == _BaseData.battleType.SectionTest){
				haveDieMark.SetActive(true);
			}else{
				haveDieMark.SetActive(false);
			}
		}
		// Both sprites are reset to opaque white on every call, undoing any tint left on a reused
		// item.
		iconSprite.color = new Color (255f/255f,255f/255f,255f/255f,255f/255f);
		qualitySprite.color = new Color (255f/255f, 255f/255f,255f/255f,255f/255f);
		iconSprite.spriteName = _petIcon;
		// The quality number itself is the sprite name, e.g. quality 4 uses sprite "4".
		qualitySprite.spriteName = _quality.ToString ();
		
		// All pips are hidden first so a lower grade does not keep pips left by a previous call.
		for(int i = 0; i < gradeSpriteList.Count; i++){
			gradeSpriteList[i].gameObject.SetActive(false);
		}
		
		level.gameObject.SetActive (true);
		level.text = "[ffffff]" + _level + "[-]";

		if (isInBattle != null) {
			if (_isInBattle) {
				isInBattle.gameObject.SetActive (true);
			} else {
				isInBattle.gameObject.SetActive (false);
			}
		}
		
		// Same tier mapping as the pet card: (grade-1)%3+1 pips tinted by tier, e.g. grade 11
		// shows two pips tinted (230,122,255); here there is no empty-list check, and grades
		// outside 1 to 15 show no pips.
		switch (_grade) {
		case 1:
			for(int i = 0; i < 1; i ++){
				gradeSpriteList[i].gameObject.SetActive(true);
				gradeSpriteList[i].GetComponent<UISprite>().color = new Color(255f/255f,255f/255f,255f/255f,255f/255f);
			}
			break;
			
		case 2:
			for(int i = 0; i < 2; i ++){
				gradeSpriteList[i].gameObject.SetActive(true);
				gradeSpriteList[i].GetComponent<UISprite>().color = new Color(255f/255f,255f/255f,255f/255f,255f/255f);
			}
			break;
			
		case 3:
			for(int i = 0; i < 3; i ++){
				gradeSpriteList[i].gameObject.SetActive(true);
				gradeSpriteList[i].GetComponent<UISprite>().color = new Color(255f/255f,255f/255f,255f/255f,255f/255f);
			}
			break;
			
		case 4:
			for(int i = 0; i < 1; i ++){
				gradeSpriteList[i].gameObject.SetActive(true);
				gradeSpriteList[i].GetComponent<UISprite>().color = new Color(156f/255f,255f/255f,164f/255f,255f/255f);
			}
			break;
			
		case 5:
			for(int i = 0; i < 2; i ++){
				gradeSpriteList[i].gameObject.SetActive(true);
				gradeSpriteList[i].GetComponent<UISprite>().color = new Color(156f/255f,255f/255f,164f/255f,255f/255f);
			}
			break;
			
		case 6:
			for(int i = 0; i < 3; i ++){
				gradeSpriteList[i].gameObject.SetActive(true);
				gradeSpriteList[i].GetComponent<UISprite>().color = new Color(156f/255f,255f/255f,164f/255f,255f/255f);
			}
			break;
			
		case 7:
			for(int i = 0; i < 1; i ++){
				gradeSpriteList[i].gameObject.SetActive(true);
				gradeSpriteList[i].GetComponent<UISprite>().color = new Color(121f/255f,255f/255f,246f/255f,255f/255f);
			}
			break;
			
		case 8:
			for(int i = 0; i < 2; i ++){
				gradeSpriteList[i].gameObject.SetActive(true);
				gradeSpriteList[i].GetComponent<UISprite>().color = new Color(121f/255f,255f/255f,246f/255f,255f/255f);
			}
			break;
			
		case 9:
			for(int i = 0; i < 3; i ++){
				gradeSpriteList[i].gameObject.SetActive(true);
				gradeSpriteList[i].GetComponent<UISprite>().color = new Color(121f/255f,255f/255f,246f/255f,255f/255f);
			}
			break;
			
		case 10:
			for(int i = 0; i < 1; i ++){
				gradeSpriteList[i].gameObject.SetActive(true);
				gradeSpriteList[i].GetComponent<UISprite>().color = new Color(230f/255f,122f/255f,255f/255f,255f/255f);
			}
			break;
			
		case 11:
			for(int i = 0; i < 2; i ++){
				gradeSpriteList[i].gameObject.SetActive(true);
				gradeSpriteList[i].GetComponent<UISprite>().color = new Color(230f/255f,122f/255f,255f/255f,255f/255f);
			}
			break;
			
		case 12:
			for(int i = 0; i < 3; i ++){
				gradeSpriteList[i].gameObject.SetActive(true);
				gradeSpriteList[i].GetComponent<UISprite>().color = new Color(230f/255f,122f/255f,255f/255f,255f/255f);
			}
			break;
			
		case 13:
			for(int i = 0; i < 1; i ++){
				gradeSpriteList[i].gameObject.SetActive(true);
				gradeSpriteList[i].GetComponent<UISprite>().color = new Color(255f/255f,215f/255f,128f/255f,255f/255f);
			}
			break;
			
		case 14:
			for(int i = 0; i < 2; i ++){
				gradeSpriteList[i].gameObject.SetActive(true);
				gradeSpriteList[i].GetComponent<UISprite>().color = new Color(255f/255f,215f/255f,128f/255f,255f/255f);
			}
			break;
			
		case 15:
			for(int i = 0; i < 3; i ++){
				gradeSpriteList[i].gameObject.SetActive(true);
				gradeSpriteList[i].GetComponent<UISprite>().color = new Color(255f/255f,215f/255f,128f/255f,255f/255f);
			}
			break;
		default:
			break;
		}
		if (slider != null) {
			// The bar shows experience as a fraction of the amount this level needs, e.g. 150 of
			// 600 gives 0.25; a level missing from the table shows an empty bar.
			if(_BaseData.BaseData.dict_petUpLevelExp.ContainsKey (_level)){
				slider.value = (float)_exp / (float)_BaseData.BaseData.dict_petUpLevelExp [_level];	
			}else{
				slider.value = 0;
			}
		}
		
	}
}
