/*
 * Shows a pet's card before and after a quality upgrade. It reads a stored earlier card
 * (petBagcurrentpetOri) and the currently selected card from the shared MainPlayer object, fills
 * two item icons and two force labels, places the labels side by side, and shows or hides a
 * new-skill panel. The close handler clears the stored card and hides the view, so
 * InitPetpinjieUpView only shows data after a new earlier card has been stored.
 */
using UnityEngine;
using _BaseData;
using _BaseConfig;

public class PetpinzhiUpView : MonoBehaviour {

    public InitPetItemView PetIconOne;
    public InitPetItemView PetIconTwo;
    public UILabel pet_fightforce_ori_label;
    public UILabel pet_fightforce_now_label;
    public Transform sprite;
    public UISprite pet_newskillicon_sprite;
    public UILabel pet_newskillname_label;
    public UILabel pet_newskilldes_label;
    public GameObject skillDataObj;
    public UIButton closebutton;



	// Use this for initialization

    void Awake()
    {
        
    }

	void Start () {
        // Start runs once per component, so the close handler is added a single time even if the
        // view is shown and hidden repeatedly.
        UIEventListener.Get(closebutton.gameObject).onClick += closebuttonclick;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void InitPetpinjieUpView()
    {
        // With no stored earlier card the method leaves every widget as it was.
        if (MainPlayer.mainPlayer.petBagcurrentpetOri != null)
        {
            PetCard ori = MainPlayer.mainPlayer.petBagcurrentpetOri;
            // The earlier card is a separate object on the player, while the current one is looked
            // up in allPetCard by the selected index.
            PetCard now = MainPlayer.mainPlayer.allPetCard[MainPlayer.mainPlayer.petBagCurrentSelectPet];
            PetIconOne.InitPetItem(ori.id,ori.name,ori.petIcon,ori.quality,ori.grade,true,false,ori.levle,ori.exp);
            PetIconTwo.InitPetItem(now.id,now.name,now.petIcon,now.quality,now.grade,true,false, now.levle, now.exp);
            
            pet_fightforce_ori_label.text = MainPlayer.mainPlayer.petBagcurrentpetOri.tactical.ToString();
            pet_fightforce_now_label.text = MainPlayer.mainPlayer.allPetCard[MainPlayer.mainPlayer.petBagCurrentSelectPet].tactical.ToString();

            // The label's width changes with its text, so the separator sprite goes 15 units past
            // the earlier label's right edge. Example: x 100 and width 40 put the sprite at 155,
            // and the current label then goes to 215.
            sprite.transform.localPosition = new Vector3(pet_fightforce_ori_label.transform.localPosition.x + pet_fightforce_ori_label.width + 15
                ,sprite.transform.localPosition.y,0);
            pet_fightforce_now_label.transform.localPosition = new Vector3(sprite.transform.localPosition.x + 60
                , pet_fightforce_now_label.transform.localPosition.y, 0);
            // If quality exceeds the skill count by exactly 1, or does not exceed it at all, the
            // panel shows the last skill. If it exceeds it by 2 or more, the panel is hidden.
            // Example: quality 4 with 3 skills shows the panel, and quality 5 with 3 skills hides
            // it.
            if (MainPlayer.mainPlayer.allPetCard[MainPlayer.mainPlayer.petBagCurrentSelectPet].quality >
                MainPlayer.mainPlayer.allPetCard[MainPlayer.mainPlayer.petBagCurrentSelectPet].skillList.Count)
            {
                if ((MainPlayer.mainPlayer.allPetCard[MainPlayer.mainPlayer.petBagCurrentSelectPet].quality -
                    MainPlayer.mainPlayer.allPetCard[MainPlayer.mainPlayer.petBagCurrentSelectPet].skillList.Count) == 1)
                {
                    skillDataObj.SetActive(true);
                    // Uses the last entry of skillList as the key into DictSkillTemplate, which
                    // assumes the list has at least one skill.
                    pet_newskillicon_sprite.spriteName = GameData.DictSkillTemplate[MainPlayer.mainPlayer.allPetCard[MainPlayer.mainPlayer.petBagCurrentSelectPet].skillList[MainPlayer.mainPlayer.allPetCard[MainPlayer.mainPlayer.petBagCurrentSelectPet].skillList.Count - 1]].Icon1.ToString();
                    pet_newskillname_label.text = "新技能 : " + GameData.DictSkillTemplate[MainPlayer.mainPlayer.allPetCard[MainPlayer.mainPlayer.petBagCurrentSelectPet].skillList[MainPlayer.mainPlayer.allPetCard[MainPlayer.mainPlayer.petBagCurrentSelectPet].skillList.Count - 1]].SkillName;
                    pet_newskilldes_label.text = GameData.DictSkillTemplate[MainPlayer.mainPlayer.allPetCard[MainPlayer.mainPlayer.petBagCurrentSelectPet].skillList[MainPlayer.mainPlayer.allPetCard[MainPlayer.mainPlayer.petBagCurrentSelectPet].skillList.Count - 1]].SkillDescription;
                }
                else
                {
                    skillDataObj.SetActive(false);
                }
            }
            else
            {
                skillDataObj.SetActive(true);
                pet_newskillicon_sprite.spriteName = GameData.DictSkillTemplate[MainPlayer.mainPlayer.allPetCard[MainPlayer.mainPlayer.petBagCurrentSelectPet].skillList[MainPlayer.mainPlayer.allPetCard[MainPlayer.mainPlayer.petBagCurrentSelectPet].skillList.Count - 1]].Icon1.ToString();
                pet_newskillname_label.text = "新技能 : " + GameData.DictSkillTemplate[MainPlayer.mainPlayer.allPetCard[MainPlayer.mainPlayer.petBagCurrentSelectPet].skillList[MainPlayer.mainPlayer.allPetCard[MainPlayer.mainPlayer.petBagCurrentSelectPet].skillList.Count - 1]].SkillName;
                pet_newskilldes_label.text = GameData.DictSkillTemplate[MainPlayer.mainPlayer.allPetCard[MainPlayer.mainPlayer.petBagCurrentSelectPet].skillList[MainPlayer.mainPlayer.allPetCard[MainPlayer.mainPlayer.petBagCurrentSelectPet].skillList.Count - 1]].SkillDescription;
            }
        }
        else
        {

        }
    }


    public void closebuttonclick(GameObject _obj)
    {
        // Clearing the earlier card makes later InitPetpinjieUpView calls do nothing until a new
        // one is stored.
        MainPlayer.mainPlayer.petBagcurrentpetOri = null;
        this.gameObject.SetActive(false);
    }

}
