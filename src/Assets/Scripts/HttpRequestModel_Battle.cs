using UnityEngine;
using LitJson;
using _BaseData;

public partial class HttpRequestModel : MonoBehaviour {

	#region EmBattle
	/// <summary>
	/// 编队 (所有宠物和编队的站位)
	/// </summary>
	private void EmBattlePanelOpenModel() {

		serverUrl = Globe.serverIP + "index.php/home/index/embattle";
		form = new WWWForm();

		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);

		Connect(serverUrl,form,EmBattlePanelOpenComplete);
	}

	private void EmBattlePanelOpenComplete(WWW www,object _obj) {

		JsonData json = JsonMapper.ToObject(www.text);

		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			SetPetsAndFormation(json);
		}

		gameObject.SendMessage("EmBattlePanelOpenCompleteController",json[0].ToString());
	}

	/// <summary>
	/// 所有宠物和编队
	/// </summary>
	private void SetPetsAndFormation(JsonData json) {
		// The pet dictionary is rebuilt from the reply, and petCount is set to the number of pets
		// returned.
		MainPlayer.mainPlayer.allPetCard.Clear();
		for(int i = 0; i < json["pets"].Count; i++) {
			SetPetCard(json["pets"][i]);
		}
		MainPlayer.mainPlayer.petCount = json["pets"].Count;
		MainPlayer.mainPlayer.petInEmBattle.Clear();
		MainPlayer.mainPlayer.sectiontestPetInEmBattle.Clear();
		// The same id-to-position pairs go into both the normal formation and the section-test
		// formation. A repeated pet id would make Add throw.
		for(int i = 0; i < json["formation"].Count; i++) {
			MainPlayer.mainPlayer.petInEmBattle.Add(int.Parse(json["formation"][i]["id"].ToString()),int.Parse(json["formation"][i]["pos"].ToString()));
			MainPlayer.mainPlayer.sectiontestPetInEmBattle.Add(int.Parse(json["formation"][i]["id"].ToString()),int.Parse(json["formation"][i]["pos"].ToString()));
		}
	}
	#endregion

	#region BattleResult
	/// <summary>
	/// 战斗结算 (胜负、场景、出战宠物和剩余生命)
	/// </summary>
	private void BattleResultModel() {

		serverUrl = Globe.serverIP + "index.php/home/index/battle";
		form = new WWWForm();

		// pets and hps are comma-terminated lists in the same order, and empty battle slots are
		// skipped. For example, cards 5 (HP 120) and 9 (HP 0) give "5,9," and "120,0,".
		string pets = string.Empty;
		string hps = string.Empty;
		foreach(PetCard card in MainPlayer.mainPlayer.myBattlePetCard) {
			if(card != null) {
				pets += card.id + ",";
				hps += card.HP + ",";
			}
		}
		// By default scene_id is rewardBattleHeId. A plunder sends the target's char_id, an
		// adventure sends the selected scene, and a section test sends sectionTestMark.
		int sceneId = MainPlayer.mainPlayer.rewardBattleHeId;
		if(MainPlayer.mainPlayer.currentBattleType == battleType.BlunderAttack) {
			sceneId = MainPlayer.mainPlayer.plunderData.char_id;
		}
		else if(MainPlayer.mainPlayer.currentBattleType == battleType.Adventure) {
			sceneId = MainPlayer.mainPlayer.currentSelectSceneId;
		}
		else if(MainPlayer.mainPlayer.currentBattleType == battleType.SectionTest) {
			sceneId = MainPlayer.mainPlayer.sectionTestMark;
		}
		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		form.AddField("battle_type",(int)MainPlayer.mainPlayer.currentBattleType);
		form.AddField("win",MainPlayer.mainPlayer.isBattleWinOrFail);
		form.AddField("scene_id",sceneId);
		form.AddField("pos",MainPlayer.mainPlayer.rewardBattlePos);
		form.AddField("pets",pets);
		form.AddField("hps",hps);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);

		Connect(serverUrl,form,BattleResultComplete);
	}

	private void BattleResultComplete(WWW www,object _obj) {

		JsonData json = JsonMapper.ToObject(www.text);

		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			// A fresh AccountInfo replaces the last battle's result, so its item dictionary starts
			// empty before AddItems fills it.
			MainPlayer.mainPlayer.accountInfo = new AccountInfo();
			MainPlayer.mainPlayer.accountInfo.goldAdd = int.Parse(json["account"]["gold"].ToString());
			MainPlayer.mainPlayer.accountInfo.charAddExp = int.Parse(json["account"]["exp"].ToString());
			AddItems(json["account"]["items"],MainPlayer.mainPlayer.accountInfo.itemAndCount);
			SetCharLevel(json["char"]);
			for(int i = 0; i < json["pets"].Count; i++) {
				// SetPetCard replaces each returned pet in allPetCard. before_lv and add_exp are
				// then set on that new card, so the result view can compare old and new levels.
				PetCard pet = SetPetCard(json["pets"][i]);
				pet.beforeLevel = int.Parse(json["pets"][i]["before_lv"].ToString());
				pet.addExp = int.Parse(json["pets"][i]["add_exp"].ToString());
			}
			SetTaskData(json["tasks"]);
			MainPlayer.mainPlayer.attackOtherDiggingsCount = int.Parse(json["diggings_count"].ToString());
			// After a successful plunder the target and its gold are reset to 0.
			if(MainPlayer.mainPlayer.currentBattleType == battleType.BlunderAttack) {
				MainPlayer.mainPlayer.plunderData.char_id = 0;
				MainPlayer.mainPlayer.plunderData.canGetGold = 0;
			}
		}

		gameObject.SendMessage("BattleResultCompleteController",json[0].ToString());
	}
	#endregion

	/// <summary>
	/// 宠物数据 属性取自宠物配置，每升一级、每高一品质增加10%，品质几级就有前几个技能；生命为闯天关剩余的生命 (-1为满)
	/// </summary>
	private PetCard SetPetCard(JsonData petJson) {
		// The parsed card replaces any card with the same id rather than updating it in place.
		PetCard pet = PetFromJson(petJson);
		MainPlayer.mainPlayer.allPetCard[pet.id] = pet;
		return pet;
	}

	private PetCard PetFromJson(JsonData petJson) {
		// The reply's pet type must be a key of dict_PetConfig. Name, icon, model and property are
		// copied from the config entry, and level, quality, grade and exp come from the reply.
		PetCard conf = BaseData.dict_PetConfig[int.Parse(petJson["type"].ToString())];
		PetCard pet = new PetCard();
		pet.id = int.Parse(petJson["id"].ToString());
		pet.type = conf.type;
		pet.name = conf.name;
		pet.petIcon = conf.petIcon;
		pet.petModel = conf.petModel;
		pet.property = conf.property;
		pet.quality = int.Parse(petJson["quality"].ToString());
		pet.grade = int.Parse(petJson["grade"].ToString());
		pet.levle = int.Parse(petJson["lv"].ToString());
		pet.exp = int.Parse(petJson["exp"].ToString());
		// The pet gets the first min(quality, config skill count) skills. For example, quality 2
		// with 4 configured skills gives the first 2.
		for(int i = 0; i < conf.skillList.Count && i < pet.quality; i++) {
			pet.skillList.Add(conf.skillList[i]);
		}
		// Growth is 10% per level above 1 times 10% per quality step above the config quality. For
		// example, level 3 and quality 2 against config quality 1 give 1.2 × 1.1 = 1.32, so a
		// config maxHP of 1000 becomes 1320 after truncation. A quality below the config quality
		// gives a factor under 1.
		float grow = (1 + (pet.levle - 1) * 0.1f) * (1 + (pet.quality - conf.quality) * 0.1f);
		pet.maxHP = (int)(conf.maxHP * grow);
		// A negative st_hp means full health, so HP takes the scaled maxHP.
		pet.HP = int.Parse(petJson["st_hp"].ToString()) < 0 ? pet.maxHP : int.Parse(petJson["st_hp"].ToString());
		pet.initialMaxHp = pet.maxHP;
		pet.physicalAttack = conf.physicalAttack * grow;
		pet.physicalDef = conf.physicalDef * grow;
		pet.magicAttack = conf.magicAttack * grow;
		pet.magicDef = conf.magicDef * grow;
		// Hit, miss, crit, toughness and attack speed are copied without scaling.
		pet.hit = conf.hit;
		pet.miss = conf.miss;
		pet.crit = conf.crit;
		pet.toughness = conf.toughness;
		pet.attackSpeed = conf.attackSpeed;
		pet.tactical = (int)(conf.tactical * grow);
		return pet;
	}

	/// <summary>
	/// 获得的道具 (同时加入背包)
	/// </summary>
	private void AddItems(JsonData itemsJson,System.Collections.Generic.Dictionary<int,int> items) {
		for(int i = 0; i < itemsJson.Count; i++) {
			int itemId = int.Parse(itemsJson[i]["id"].ToString());
			int count = int.Parse(itemsJson[i]["count"].ToString());
			// Each id may appear only once per reply, because Add throws on a duplicate. The bag
			// entry is increased by count, or created if the item is new.
			items.Add(itemId,count);
			if(MainPlayer.mainPlayer.allEquipID.ContainsKey(itemId)) {
				MainPlayer.mainPlayer.allEquipID[itemId] += count;
			}
			else {
				MainPlayer.mainPlayer.allEquipID.Add(itemId,count);
			}
		}
	}

	/// <summary>
	/// 角色等级、经验和货币 (是否升级)
	/// </summary>
	private void SetCharLevel(JsonData charJson) {
		int level = int.Parse(charJson["lv"].ToString());
		// The new level is compared with the stored one before that value is overwritten, so the
		// two lines must stay in this order.
		MainPlayer.mainPlayer.isLevelUp = level > MainPlayer.mainPlayer.charLevle;
		MainPlayer.mainPlayer.charLevle = level;
		MainPlayer.mainPlayer.charExp = int.Parse(charJson["exp"].ToString());
		SetMoneyData(charJson);
	}

	/// <summary>
	/// 任务进度和可领取的任务 (任务界面需要刷新)
	/// </summary>
	private void SetTaskData(JsonData tasks) {
		MainPlayer.mainPlayer.battleWinCount = int.Parse(tasks["win"].ToString());
		MainPlayer.mainPlayer.ventureTaskCount = int.Parse(tasks["venture"].ToString());
		MainPlayer.mainPlayer.arenaTaskCount = int.Parse(tasks["arena"].ToString());
		MainPlayer.mainPlayer.rewardTaskCount = int.Parse(tasks["reward"].ToString());
		MainPlayer.mainPlayer.openBoxTaskCount = int.Parse(tasks["box"].ToString());
		MainPlayer.mainPlayer.plunderTaskCount = int.Parse(tasks["plunder"].ToString());
		MainPlayer.mainPlayer.petCount = int.Parse(tasks["pets"].ToString());
		MainPlayer.mainPlayer.currentTaskNode.Clear();
		for(int i = 0; i < tasks["open"].Count; i++) {
			MainPlayer.mainPlayer.currentTaskNode.Add(int.Parse(tasks["open"][i].ToString()));
		}
		MainPlayer.mainPlayer.ifTaskViewNeedRefresh = true;
	}

	/// <summary>
	/// 点券、金币、体力 (通知主界面)
	/// </summary>
	private void SetMoneyData(JsonData charJson) {
		MainPlayer.mainPlayer.charGoldCoinCount = int.Parse(charJson["gold"].ToString());
		MainPlayer.mainPlayer.charPowerCount = int.Parse(charJson["power"].ToString());
		PublicStaticFunction.SyncCharCoupon(charJson);
		// Gold and power are written first. The UI is notified only if a listener is registered,
		// once per currency.
		if(PublicStaticFunction._updateCharGold != null) {
			PublicStaticFunction._updateCharGold(moneyType.GoldCoin);
			PublicStaticFunction._updateCharGold(moneyType.Power);
		}
	}
}
