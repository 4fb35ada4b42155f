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
			MainPlayer.mainPlayer.allPetCard.Clear();
			for(int i = 0; i < json["pets"].Count; i++) {
				SetPetCard(json["pets"][i]);
			}
			MainPlayer.mainPlayer.petInEmBattle.Clear();
			for(int i = 0; i < json["formation"].Count; i++) {
				MainPlayer.mainPlayer.petInEmBattle.Add(int.Parse(json["formation"][i]["id"].ToString()),int.Parse(json["formation"][i]["pos"].ToString()));
			}
		}

		gameObject.SendMessage("EmBattlePanelOpenCompleteController",json[0].ToString());
	}
	#endregion

	#region BattleResult
	/// <summary>
	/// 战斗结算 (胜负、悬赏对手、出战宠物)
	/// </summary>
	private void BattleResultModel() {

		serverUrl = Globe.serverIP + "index.php/home/index/battle";
		form = new WWWForm();

		string pets = string.Empty;
		foreach(int petId in MainPlayer.mainPlayer.petInEmBattle.Keys) {
			pets += petId + ",";
		}
		form.AddField("char_id",MainPlayer.mainPlayer.charID);
		form.AddField("battle_type",(int)MainPlayer.mainPlayer.currentBattleType);
		form.AddField("win",MainPlayer.mainPlayer.isBattleWinOrFail);
		form.AddField("scene_id",MainPlayer.mainPlayer.rewardBattleHeId);
		form.AddField("pos",MainPlayer.mainPlayer.rewardBattlePos);
		form.AddField("pets",pets);
		form.AddField("sku_number",MainPlayer.mainPlayer.loginMark);

		Connect(serverUrl,form,BattleResultComplete);
	}

	private void BattleResultComplete(WWW www,object _obj) {

		JsonData json = JsonMapper.ToObject(www.text);

		if(json[0].ToString() == "f899139df5e1059396431415e770c6dd") {
			MainPlayer.mainPlayer.accountInfo = new AccountInfo();
			MainPlayer.mainPlayer.accountInfo.goldAdd = int.Parse(json["account"]["gold"].ToString());
			MainPlayer.mainPlayer.accountInfo.charAddExp = int.Parse(json["account"]["exp"].ToString());
			for(int i = 0; i < json["account"]["items"].Count; i++) {
				int itemId = int.Parse(json["account"]["items"][i]["id"].ToString());
				int count = int.Parse(json["account"]["items"][i]["count"].ToString());
				MainPlayer.mainPlayer.accountInfo.itemAndCount.Add(itemId,count);
				if(MainPlayer.mainPlayer.allEquipID.ContainsKey(itemId)) {
					MainPlayer.mainPlayer.allEquipID[itemId] += count;
				}
				else {
					MainPlayer.mainPlayer.allEquipID.Add(itemId,count);
				}
			}
			int level = int.Parse(json["char"]["lv"].ToString());
			MainPlayer.mainPlayer.isLevelUp = level > MainPlayer.mainPlayer.charLevle;
			MainPlayer.mainPlayer.charLevle = level;
			MainPlayer.mainPlayer.charExp = int.Parse(json["char"]["exp"].ToString());
			SetMoneyData(json["char"]);
			for(int i = 0; i < json["pets"].Count; i++) {
				PetCard pet = SetPetCard(json["pets"][i]);
				pet.beforeLevel = int.Parse(json["pets"][i]["before_lv"].ToString());
				pet.addExp = int.Parse(json["pets"][i]["add_exp"].ToString());
			}
		}

		gameObject.SendMessage("BattleResultCompleteController",json[0].ToString());
	}
	#endregion

	/// <summary>
	/// 宠物数据 属性取自宠物配置，每升一级增加10%
	/// </summary>
	private PetCard SetPetCard(JsonData petJson) {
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
		pet.skillList = new System.Collections.Generic.List<int>(conf.skillList);
		float grow = 1 + (pet.levle - 1) * 0.1f;
		pet.maxHP = (int)(conf.maxHP * grow);
		pet.HP = pet.maxHP;
		pet.initialMaxHp = pet.maxHP;
		pet.physicalAttack = conf.physicalAttack * grow;
		pet.physicalDef = conf.physicalDef * grow;
		pet.magicAttack = conf.magicAttack * grow;
		pet.magicDef = conf.magicDef * grow;
		pet.hit = conf.hit;
		pet.miss = conf.miss;
		pet.crit = conf.crit;
		pet.toughness = conf.toughness;
		pet.attackSpeed = conf.attackSpeed;
		pet.tactical = (int)(conf.tactical * grow);
		MainPlayer.mainPlayer.allPetCard[pet.id] = pet;
		return pet;
	}

	/// <summary>
	/// 点券、金币、体力 (通知主界面)
	/// </summary>
	private void SetMoneyData(JsonData charJson) {
		MainPlayer.mainPlayer.charGoldCoinCount = int.Parse(charJson["gold"].ToString());
		MainPlayer.mainPlayer.charPowerCount = int.Parse(charJson["power"].ToString());
		PublicStaticFunction.SyncCharCoupon(charJson);
		if(PublicStaticFunction._updateCharGold != null) {
			PublicStaticFunction._updateCharGold(moneyType.GoldCoin);
			PublicStaticFunction._updateCharGold(moneyType.Power);
		}
	}
}
