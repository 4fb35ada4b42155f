/*
 * Shows the formation pets. When fight is pressed, it fills the battle grids in MainPlayer and
 * then sends WaitForBattleResult to gameCore. Player cards are copies of the formation pets made
 * by BattleCard. Enemy cards come from the scene's monster groups or from the plunder target's
 * pets. PlaceCard puts every card into a 2x3 grid according to its stand position, and all the
 * static helpers share this layout. Section test battles use a separate formation and carry over
 * each pet's remaining HP.
 */
using UnityEngine;
using System.Collections.Generic;
using _BaseData;

/// <summary>
/// 布阵界面 显示编队的宠物，点击战斗后排好双方站位，开始战斗计算
/// </summary>
public class EmBattleView : MonoBehaviour {

	/// <summary>
	/// 6个站位 0-2后排 3-5前排
	/// </summary>
	public List<InitPetItemView> petItemList = new List<InitPetItemView>();
	public List<UILabel> petNameList = new List<UILabel>();
	public UIButton fightButton;

	void Awake() {
		gameObject.transform.parent = Globe.UICamera.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = new Vector3(1,1,1);
		gameObject.transform.localEulerAngles = new Vector3(0,0,0);
	}

	void Start() {
		UIEventListener.Get(fightButton.gameObject).onClick += FightButtonClick;
	}

	/// <summary>
	/// 显示编队
	/// </summary>
	void EmBattleOpenSucceed() {
		for(int i = 0; i < petItemList.Count; i++) {
			petItemList[i].gameObject.SetActive(false);
		}
		// EmBattlePets maps a pet ID to its stand position, and that position indexes both
		// petItemList and petNameList.
		foreach(KeyValuePair<int,int> em_pet in EmBattlePets()) {
			PetCard pet = MainPlayer.mainPlayer.allPetCard[em_pet.Key];
			petItemList[em_pet.Value].gameObject.SetActive(true);
			petItemList[em_pet.Value].InitPetItem(pet.id,pet.name,pet.petIcon,pet.quality,pet.grade,true,true,pet.levle,pet.exp);
			petNameList[em_pet.Value].text = pet.name;
		}
		Globe.SetLoadingPanelInAtive();
	}

	/// <summary>
	/// 开始战斗 我方为编队宠物的副本，敌方为场景的怪物组或掠夺对象的宠物
	/// </summary>
	void FightButtonClick(GameObject sender) {
		// All four grids are emptied first, so no card from a previous battle remains.
		ClearGrid(MainPlayer.mainPlayer.myBattlePetCard);
		ClearGrid(MainPlayer.mainPlayer.heBattlePetCard_Group1);
		ClearGrid(MainPlayer.mainPlayer.heBattlePetCard_Group2);
		ClearGrid(MainPlayer.mainPlayer.heBattlePetCard_Group3);
		foreach(KeyValuePair<int,int> em_pet in EmBattlePets()) {
			PetCard pet = MainPlayer.mainPlayer.allPetCard[em_pet.Key];
			// Outside section tests, every formation pet fights at full HP. In a section test,
			// pets with HP of 0 or less are left out, and the others keep their current HP.
			if(MainPlayer.mainPlayer.currentBattleType != battleType.SectionTest) {
				PlaceCard(MainPlayer.mainPlayer.myBattlePetCard,BattleCard(pet,em_pet.Value));
			}
			else if(pet.HP > 0) {
				PetCard card = BattleCard(pet,em_pet.Value);
				card.HP = pet.HP;
				PlaceCard(MainPlayer.mainPlayer.myBattlePetCard,card);
			}
		}
		if(MainPlayer.mainPlayer.currentBattleType == battleType.Reward) {
			SceneInfoConfig scene = BaseData.dict_SceneInfo_RewardConfig[MainPlayer.mainPlayer.rewardBattleHeId];
			// The reward scene uses only group 1. Its monster level is the scene offset plus the
			// character level, so monster_lv 3 at character level 20 gives level 23.
			SetMonsterGroup(MainPlayer.mainPlayer.heBattlePetCard_Group1,scene.monster_group1,scene.monster_lv + MainPlayer.mainPlayer.charLevle);
		}
		else if(MainPlayer.mainPlayer.currentBattleType == battleType.Adventure) {
			SetMonsterGroups(BaseData.dict_SceneInfo_AdventureConfig[MainPlayer.mainPlayer.currentSelectSceneId].monster_groups);
		}
		else if(MainPlayer.mainPlayer.currentBattleType == battleType.SectionTest) {
			SetMonsterGroups(BaseData.dict_Sceneinfo_SectionTestConfig[MainPlayer.mainPlayer.sectionTestMark].monster_groups);
		}
		else if(MainPlayer.mainPlayer.currentBattleType == battleType.BlunderAttack) {
			// Plunder enemies keep the stand positions already stored on their cards.
			foreach(PetCard pet in MainPlayer.mainPlayer.plunderPetData) {
				PlaceCard(MainPlayer.mainPlayer.heBattlePetCard_Group1,BattleCard(pet,pet.standPos));
			}
		}
		Globe.gameCore.SendMessage("WaitForBattleResult");
	}

	/// <summary>
	/// 闯天关用自己的编队
	/// </summary>
	Dictionary<int,int> EmBattlePets() {
		if(MainPlayer.mainPlayer.currentBattleType == battleType.SectionTest) {
			return MainPlayer.mainPlayer.sectiontestPetInEmBattle;
		}
		return MainPlayer.mainPlayer.petInEmBattle;
	}

	/// <summary>
	/// 三波怪物 (怪物用自己的等级)
	/// </summary>
	void SetMonsterGroups(List<int> groups) {
		// groups must have at least three entries. A level of 0 tells SetMonsterGroup to use each
		// monster's configured level.
		SetMonsterGroup(MainPlayer.mainPlayer.heBattlePetCard_Group1,groups[0],0);
		SetMonsterGroup(MainPlayer.mainPlayer.heBattlePetCard_Group2,groups[1],0);
		SetMonsterGroup(MainPlayer.mainPlayer.heBattlePetCard_Group3,groups[2],0);
	}

	/// <summary>
	/// 怪物组 依次站在前排、后排 (6-11)
	/// </summary>
	void SetMonsterGroup(PetCard[,] grid,int groupId,int level) {
		List<int> monsterIds = BaseData.dict_MonsterGroupConfig[groupId].monsterids;
		for(int i = 0; i < monsterIds.Count; i++) {
			// Monsters take positions from 6 upward in list order, and positions 6 to 11 cover the
			// six grid cells.
			PlaceCard(grid,MonsterCard(monsterIds[i],level == 0 ? BaseData.dict_MonsterInfoConfig[monsterIds[i]].levle : level,6 + i));
		}
	}

	/// <summary>
	/// 清空站位
	/// </summary>
	public static void ClearGrid(PetCard[,] grid) {
		// Only the 2x3 cells are cleared, so the grid must be at least that size.
		for(int row = 0; row < 2; row++) {
			for(int col = 0; col < 3; col++) {
				grid[row,col] = null;
			}
		}
	}

	/// <summary>
	/// 按站位放入 (我方3-5、敌方6-8为前排)
	/// </summary>
	public static void PlaceCard(PetCard[,] grid,PetCard card) {
		// Positions 3 to 8 go to row 0, while positions 0 to 2 and 9 and above go to row 1; the
		// column is the position mod 3. For example, position 4 lands at [0,1] and position 10 at
		// [1,1].
		grid[card.standPos < 3 || card.standPos > 8 ? 1 : 0,card.standPos % 3] = card;
	}

	/// <summary>
	/// 出战用的卡牌副本 (战斗计算会修改卡牌)，满血、无效果
	/// </summary>
	public static PetCard BattleCard(PetCard source,int standPos) {
		PetCard card = new PetCard();
		card.id = source.id;
		card.type = source.type;
		card.name = source.name;
		card.petIcon = source.petIcon;
		card.petModel = source.petModel;
		card.quality = source.quality;
		card.grade = source.grade;
		card.property = source.property;
		card.levle = source.levle;
		card.tactical = source.tactical;
		// skillList is copied into a new list, so battle changes cannot alter the source card's
		// list.
		card.skillList = new List<int>(source.skillList);
		card.maxHP = source.maxHP;
		card.physicalAttack = source.physicalAttack;
		card.physicalDef = source.physicalDef;
		card.magicAttack = source.magicAttack;
		card.magicDef = source.magicDef;
		card.hit = source.hit;
		card.miss = source.miss;
		card.crit = source.crit;
		card.toughness = source.toughness;
		card.attackSpeed = source.attackSpeed;
		card.standPos = standPos;
		SetInitial(card);
		return card;
	}

	/// <summary>
	/// 怪物卡牌 怪物配置没有攻防属性，由战斗力推算
	/// </summary>
	public static PetCard MonsterCard(int monsterId,int level,int standPos) {
		PetCard card = BattleCard(BaseData.dict_MonsterInfoConfig[monsterId],standPos);
		card.levle = level;
		// Attack is a quarter of combat power and defense a tenth, so tactical 400 gives attack
		// 100 and defense 40. Fixed hit, miss, crit, toughness and speed values replace the ones
		// copied from the config.
		card.physicalAttack = card.tactical / 4f;
		card.magicAttack = card.tactical / 4f;
		card.physicalDef = card.tactical / 10f;
		card.magicDef = card.tactical / 10f;
		card.hit = 90;
		card.miss = 10;
		card.crit = 10;
		card.toughness = 10;
		card.attackSpeed = 100;
		// SetInitial runs again after the overrides, so the initial values match the derived stats
		// rather than the config values copied in BattleCard.
		SetInitial(card);
		return card;
	}

	/// <summary>
	/// 基础属性 (百分比加成以此为准)
	/// </summary>
	static void SetInitial(PetCard card) {
		// HP starts at maxHP; the section test path in FightButtonClick overwrites it afterwards.
		card.HP = card.maxHP;
		card.initialMaxHp = card.maxHP;
		card.initialPhyAtt = card.physicalAttack;
		card.initialPhyDef = card.physicalDef;
		card.initialMagAtt = card.magicAttack;
		card.initialMagDef = card.magicDef;
		card.initialHit = card.hit;
		card.initialCrit = card.crit;
	}
}
