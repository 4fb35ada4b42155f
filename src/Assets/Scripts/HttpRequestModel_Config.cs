/*
 * Loads the game's static tables and UI prefabs from two asset bundles at login, then sends
 * LoginCompleteController once both are in. LoadConfigAndUIModel queues three downloads on
 * MyResourceManager, which runs them strictly in order: the config bundle for the tables, the same
 * bundle again for random names, then the UI bundle. LoadConfigAndUIComplete parses each named
 * asset of the config bundle into BaseData, GameData and MainPlayer collections, reusing the
 * shared xmlDoc and nodeList fields, or fills Globe.allUiObject from the UI bundle. loadFileCount
 * counts only the config and UI callbacks, so completion is signalled after the second of them.
 */
using System.Collections.Generic;
using System.Xml;
using _BaseData;
using _BaseConfig;
using System;
using System.IO;
using UnityEngine;
using System.Text;
using System.Globalization;

using System.Xml.Serialization;

using System.Timers;

public partial class HttpRequestModel : MonoBehaviour
{

    #region LoadConfigAndUIModel
    /// <summary>
    /// 下载配置和UI资源包，完成后进入游戏 (重新登录时已加载过，直接完成)
    /// </summary>
    private void LoadConfigAndUIModel() {

        // A non-empty UI cache means an earlier login already ran both callbacks. The downloads
        // are skipped and login completes at once, instead of re-adding the same keys through Add
        // into Globe.allUiObject and the config collections.
        if(Globe.allUiObject.Count != 0) {
            // The same argument is sent here and at the end of LoadConfigAndUIComplete, so the
            // receiver sees the cached path and the fresh path alike.
            gameObject.SendMessage("LoginCompleteController","f899139df5e1059396431415e770c6dd");
            return;
        }

        // MyResourceManager must sit on this same GameObject, because GetComponent looks only
        // there.
        MyResourceManager resourceManager = GetComponent<MyResourceManager>();
        // Requests run one by one in this order, so the tables are parsed before the random names
        // and the UI bundle. The "config" and "UI" strings passed as customParam select the branch
        // in LoadConfigAndUIComplete.
        resourceManager.AddDownRequest(Globe.filePath + Globe.StringEncryption("config") + ".unity3d",LoadConfigAndUIComplete,"config");
        // The config bundle is fetched again with a fresh WWW because the first callback unloads
        // its bundle. The null parameter goes unread, since LoadRandomNameComplete ignores it and
        // never touches loadFileCount.
        resourceManager.AddDownRequest(Globe.filePath + Globe.StringEncryption("config") + ".unity3d",LoadRandomNameComplete,null);
        // This is the last request queued, so its callback is the one that brings loadFileCount to
        // 2 when the config callback has also finished.
        resourceManager.AddDownRequest(Globe.filePath + Globe.StringEncryption("UI") + ".unity3d",LoadConfigAndUIComplete,"UI");
    }

    /// <summary>
    /// 随机角色名 (姓和名)
    /// </summary>
    private void LoadRandomNameComplete(WWW www,object _obj) {

        // LoadXml replaces whatever the shared xmlDoc held before. By this point the config
        // callback has already set XmlResolver to null on it.
        xmlDoc.LoadXml(www.assetBundle.Load("gxs_randomname_conf").ToString());
        // Every table in these bundles has a RECORDS root whose child elements are the rows, with
        // each value held in an attribute.
        nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;

        foreach(XmlElement xl in nodeList) {
            // Only type "1" rows go to the family-name list. Every other value, including a
            // missing attribute (GetAttribute then returns an empty string), goes to the last-name
            // list, and repeated names are kept.
            if(xl.GetAttribute("type") == "1") {
                BaseData.dict_familyname.Add(xl.GetAttribute("name"));
            }
            else {
                BaseData.dict_lastname.Add(xl.GetAttribute("name"));
            }
        }
    }
    #endregion

    #region 获取数据
    
    /// <summary>
    /// 加载配置和UI加载完成
    /// </summary>
    /// <param name="www">Www.</param>
    /// <param name="_obj">Object.</param>
    private void LoadConfigAndUIComplete(WWW www, object _obj)
    {
        // Counted before the branch. Only the "config" and "UI" requests use this callback, and
        // the check at the end waits for both.
        loadFileCount++;

        // _obj is the customParam given to AddDownRequest, so the queued tag strings pick the
        // branch here.
        if (_obj.ToString() == "config")
        {
            // BadWordsSort is read as text, one word or phrase per line. The loaded object's
            // ToString is taken as its content, as for every XML table below.
            StringReader sr = new StringReader(www.assetBundle.Load("BadWordsSort").ToString());
            string nl;
            while ((nl = sr.ReadLine()) != null)
            {
                // IndexOf scans the whole list, so a line that repeats in the file is stored once
                // and the first occurrence keeps its position.
                if (BaseData.dict_badword.IndexOf(nl) == -1)
                {
                    BaseData.dict_badword.Add(nl);
                }
            }

            // With no resolver, external references inside the documents are not fetched. The
            // setting stays on xmlDoc for every later LoadXml, here and in LoadRandomNameComplete.
            xmlDoc.XmlResolver = null;
            // Every numeric attribute in these tables goes through int.Parse or float.Parse. A
            // missing or non-numeric value throws, which ends this callback early, leaves the
            // later tables unread and keeps loadFileCount short of 2.
            xmlDoc.LoadXml(www.assetBundle.Load("gxs_item_conf").ToString());

            nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;

            foreach (XmlElement xl in nodeList)
            {
                ItemDataConfig info = new ItemDataConfig();
                // item_id is the dictionary key at the end of the row, so every other lookup of
                // item data goes through it.
                info.itemID = int.Parse(xl.GetAttribute("item_id"));
                info.itemName = xl.GetAttribute("item_name");
                info.itemType = int.Parse(xl.GetAttribute("item_type"));
                info.itemLv = int.Parse(xl.GetAttribute("item_lv"));
                info.itemQuality = int.Parse(xl.GetAttribute("item_quality"));
                info.ietmSale = int.Parse(xl.GetAttribute("item_sale"));
                info.itemPrice = int.Parse(xl.GetAttribute("item_price"));
                info.itemIcon = xl.GetAttribute("item_icon");
                info.itemDes = xl.GetAttribute("item_intro");
                info.itemMaxCount = int.Parse(xl.GetAttribute("item_max"));
                info.add_hpmax = int.Parse(xl.GetAttribute("add_hpmax"));
                info.add_physicalAttack = int.Parse(xl.GetAttribute("add_physicalattack"));
                info.add_magicAttack = int.Parse(xl.GetAttribute("add_magicattack"));
                info.add_physicalDef = int.Parse(xl.GetAttribute("add_physicaldef"));
                info.add_magicDef = int.Parse(xl.GetAttribute("add_magicdef"));
                info.add_hit = int.Parse(xl.GetAttribute("add_hit"));
                info.add_dodge = int.Parse(xl.GetAttribute("add_dodge"));
                info.add_crit = int.Parse(xl.GetAttribute("add_crit"));
                info.add_toughness = int.Parse(xl.GetAttribute("add_toughness"));
                info.add_attackspeed = int.Parse(xl.GetAttribute("add_attackspeed"));
                // get_adv1 to get_adv3 are optional, and "0" means an empty slot. get_adv
                // therefore holds zero to three ids in column order: the values 0, 205, 0 give
                // [205].
                for (int i = 1; i <= 3; i++)
                {
                    if (xl.GetAttribute("get_adv" + i.ToString()) != "0")
                    {
                        info.get_adv.Add(int.Parse(xl.GetAttribute("get_adv" + i.ToString())));
                    }
                }
                info.is_refining = int.Parse(xl.GetAttribute("is_refining"));
                // Rows are added without a ContainsKey check, unlike the exp and skill tables, so
                // each item_id must appear only once in the table.
                BaseData.dict_ItemData.Add(info.itemID, info);
            }
    
            // The nodeList from the previous table is replaced before each new loop, so every loop
            // sees only its own rows.
            xmlDoc.LoadXml(www.assetBundle.Load("gxs_consumables_conf").ToString());
            
            nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;
            
            foreach (XmlElement xl in nodeList)
            {
                ConsumablesConf info = new ConsumablesConf();
                // Consumables reuse the item id as their key. All seven attribute columns are
                // copied as they stand, zeros included.
                info.itemId = int.Parse(xl.GetAttribute("item_id"));
                info.attribute1 = int.Parse(xl.GetAttribute("attribute1"));
                info.attribute2 = int.Parse(xl.GetAttribute("attribute2"));
                info.attribute3 = int.Parse(xl.GetAttribute("attribute3"));
                info.attribute4 = int.Parse(xl.GetAttribute("attribute4"));
                info.attribute5 = int.Parse(xl.GetAttribute("attribute5"));
                info.attribute6 = int.Parse(xl.GetAttribute("attribute6"));
                info.attribute7 = int.Parse(xl.GetAttribute("attribute7"));
                BaseData.dict_ConsumablesConf.Add(info.itemId, info);
            }

            
            // Pet templates are keyed by pet_type rather than by a per-pet id, one entry per type.
            xmlDoc.LoadXml(www.assetBundle.Load("gxs_pet_conf").ToString());
            
            nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;
            
            foreach (XmlElement xl in nodeList)
            {
                PetCard info = new PetCard();
                info.type = int.Parse(xl.GetAttribute("pet_type"));
                info.name = xl.GetAttribute("pet_name");
                info.levle = int.Parse(xl.GetAttribute("pet_lv"));
                info.petIcon = xl.GetAttribute("pet_icon");
                info.petModel = xl.GetAttribute("pet_model");
                info.quality = int.Parse(xl.GetAttribute("pet_quality"));
                info.grade = int.Parse(xl.GetAttribute("pet_grade"));
                info.petStoneId = int.Parse(xl.GetAttribute("pet_stoneid"));
                info.petStoneNeedCount = int.Parse(xl.GetAttribute("pet_stoneneed"));
                // Skill columns holding "0" are skipped, so skillList keeps only the real skills
                // in column order and may have fewer than four entries.
                if (xl.GetAttribute("pet_skill1") != "0")
                {
                    info.skillList.Add(int.Parse(xl.GetAttribute("pet_skill1")));
                }
                if (xl.GetAttribute("pet_skill2") != "0")
                {
                    info.skillList.Add(int.Parse(xl.GetAttribute("pet_skill2")));
                }
                if (xl.GetAttribute("pet_skill3") != "0")
                {
                    info.skillList.Add(int.Parse(xl.GetAttribute("pet_skill3")));
                }
                if (xl.GetAttribute("pet_skill4") != "0")
                {
                    info.skillList.Add(int.Parse(xl.GetAttribute("pet_skill4")));
                }
                info.property = int.Parse(xl.GetAttribute("pet_property"));
                info.maxHP = int.Parse(xl.GetAttribute("pet_hpmax"));
                // Combat stats are floats parsed with InvariantCulture, so a '.' decimal point
                // reads the same on any device locale. The integer columns use plain int.Parse.
                info.physicalAttack = float.Parse(xl.GetAttribute("pet_physicalattack"), CultureInfo.InvariantCulture);
                info.physicalDef = float.Parse(xl.GetAttribute("pet_physicaldef"), CultureInfo.InvariantCulture);
                info.magicAttack = float.Parse(xl.GetAttribute("pet_magicattack"), CultureInfo.InvariantCulture);
                info.magicDef = float.Parse(xl.GetAttribute("pet_magicdef"), CultureInfo.InvariantCulture);
                info.hit = float.Parse(xl.GetAttribute("pet_hit"), CultureInfo.InvariantCulture);
                info.miss = float.Parse(xl.GetAttribute("pet_dodge"), CultureInfo.InvariantCulture);
                info.crit = float.Parse(xl.GetAttribute("pet_crit"), CultureInfo.InvariantCulture);
                info.toughness = float.Parse(xl.GetAttribute("pet_toughness"), CultureInfo.InvariantCulture);
                info.attackSpeed = int.Parse(xl.GetAttribute("pet_attackspeed"));
                info.tactical = int.Parse(xl.GetAttribute("pet_tactical"));
                // Unlike skills, all four add_attribute columns are stored, zeros included, so
                // addAttributeArray always has four entries and index 0 is add_attribute1.
                info.addAttributeArray.Add(int.Parse(xl.GetAttribute("add_attribute1")));
                info.addAttributeArray.Add(int.Parse(xl.GetAttribute("add_attribute2")));
                info.addAttributeArray.Add(int.Parse(xl.GetAttribute("add_attribute3")));
                info.addAttributeArray.Add(int.Parse(xl.GetAttribute("add_attribute4")));
                BaseData.dict_PetConfig.Add(info.type, info);
            }
            
            // Experience curves: only the row whose pet_id is "1" is used, and its columns no1 to
            // no60 become levels 1 to 60. For example, no7 becomes key 7.
            xmlDoc.LoadXml(www.assetBundle.Load("gxs_petexp_conf").ToString());
            
            nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;
            
            foreach (XmlElement xl in nodeList)
            {
                if (xl.GetAttribute("pet_id") == "1")
                {
                    
                    for (int i = 1; i <= 60; i++)
                    {
                        // ContainsKey keeps the first value found for each level, so a second
                        // matching row is ignored instead of failing on a repeated key.
                        if (!BaseData.dict_petUpLevelExp.ContainsKey(i))
                        {
                            BaseData.dict_petUpLevelExp.Add(i, int.Parse(xl.GetAttribute("no" + i.ToString())));
                        }
                    }
                }
            }
            
            // Character experience uses the same layout: the char_id "1" row fills levels 1 to 60,
            // and the first value for each level is kept.
            xmlDoc.LoadXml(www.assetBundle.Load("gxs_charexp_conf").ToString());
            
            nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;
            
            foreach (XmlElement xl in nodeList)
            {
                if (xl.GetAttribute("char_id") == "1")
                {
                    
                    for (int i = 1; i <= 60; i++)
                    {
                        if (!BaseData.dict_charUpLevelExp.ContainsKey(i))
                        {
                            BaseData.dict_charUpLevelExp.Add(i, int.Parse(xl.GetAttribute("no" + i.ToString())));
                        }
                    }
                }
            }
            
            xmlDoc.LoadXml(www.assetBundle.Load("gxs_gradedemand").ToString());
            
            nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;
            // The grade key is the row position counting from 1, not a column. The third row's
            // stoneneed becomes key 3, so row order in the table defines the grade.
            int i_1 = 1;
            foreach (XmlElement xl in nodeList)
            {
                BaseData.dict_UpGradeStoneCount.Add(i_1, int.Parse(xl.GetAttribute("stoneneed")));
                i_1++;
            }
           
            // Skill templates are whole-document XmlSerializer data rather than attribute rows.
            // The text is re-encoded as UTF-8 bytes so that XmlReader can read it from a
            // MemoryStream.
            MemoryStream memStream_0 = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(www.assetBundle.Load("ArrayOfMwSkillTemplate").ToString()));
            memStream_0.Seek(0, SeekOrigin.Begin);
            XmlReader xmlReader_0 = XmlReader.Create(memStream_0);
            XmlSerializer xmlSerializer_0 = new XmlSerializer(typeof(ArrayOfMwSkillTemplate));
            ArrayOfMwSkillTemplate arrayOfMwSkillT = null;
            arrayOfMwSkillT = xmlSerializer_0.Deserialize(xmlReader_0) as ArrayOfMwSkillTemplate;
            for (int i = 0; i < arrayOfMwSkillT.MwSkillTemplateArray.Count; i++)
            {
                // When SkillIds repeat, the first template is kept and later ones are dropped, so
                // a repeated id never throws.
                if (!GameData.DictSkillTemplate.ContainsKey(arrayOfMwSkillT.MwSkillTemplateArray[i].SkillId))
                {
                    GameData.DictSkillTemplate.Add(arrayOfMwSkillT.MwSkillTemplateArray[i].SkillId, arrayOfMwSkillT.MwSkillTemplateArray[i]);
                }
            }
            memStream_0.Close();
            
            // Magic data follows the same serializer pattern, keyed by MagicID, and the first
            // entry for each id wins.
            MemoryStream memStream_1 = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(www.assetBundle.Load("ArrayOfMagicData").ToString()));
            memStream_1.Seek(0, SeekOrigin.Begin);
            XmlReader xmlReader_1 = XmlReader.Create(memStream_1);
            XmlSerializer xmlSerializer_1 = new XmlSerializer(typeof(ArrayOfMagicData));
            ArrayOfMagicData arrayOfMwMagic = null;
            arrayOfMwMagic = xmlSerializer_1.Deserialize(xmlReader_1) as ArrayOfMagicData;
            for (int i = 0; i < arrayOfMwMagic.MagicDataArray.Count; i++)
            {
                if (!GameData.Dict_MagicID.ContainsKey(arrayOfMwMagic.MagicDataArray[i].MagicID))
                {
                    GameData.Dict_MagicID.Add(arrayOfMwMagic.MagicDataArray[i].MagicID, arrayOfMwMagic.MagicDataArray[i]);
                }
            }
            memStream_1.Close();
            
            // Effect templates follow the same pattern, keyed by EffectId, and the first entry
            // wins.
            MemoryStream memStream_2 = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(www.assetBundle.Load("ArrayOfMwEffectTemplate").ToString()));
            memStream_2.Seek(0, SeekOrigin.Begin);
            XmlReader xmlReader_2 = XmlReader.Create(memStream_2);
            XmlSerializer xmlSerializer_2 = new XmlSerializer(typeof(ArrayOfMwEffectTemplate));
            ArrayOfMwEffectTemplate arrayOfMwEffectTemp = null;
            arrayOfMwEffectTemp = xmlSerializer_2.Deserialize(xmlReader_2) as ArrayOfMwEffectTemplate;
            for (int i = 0; i < arrayOfMwEffectTemp.MwEffectTemplateArray.Count; i++)
            {
                if (!GameData.DictEffectTemplate.ContainsKey(arrayOfMwEffectTemp.MwEffectTemplateArray[i].EffectId))
                {
                    GameData.DictEffectTemplate.Add(arrayOfMwEffectTemp.MwEffectTemplateArray[i].EffectId, arrayOfMwEffectTemp.MwEffectTemplateArray[i]);
                }
            }
            memStream_2.Close();

            
            // Adventure scenes store their three monster groups twice: once as the monster_group1
            // to monster_group3 fields and once as the monster_groups list in the same order,
            // zeros included.
            xmlDoc.LoadXml(www.assetBundle.Load("gxs_sceneinfo_adv").ToString());
            
            nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;
            
            foreach (XmlElement xl in nodeList)
            {
                SceneInfoConfig info = new SceneInfoConfig();
                info.scene_id = int.Parse(xl.GetAttribute("scene_id"));
                info.scnen_name = xl.GetAttribute("scene_name");
                info.scene_introduce = xl.GetAttribute("scene_introduce");
                info.scene_type = int.Parse(xl.GetAttribute("scene_type"));
                info.map_id = int.Parse(xl.GetAttribute("map_id"));
                info.scene_code = int.Parse(xl.GetAttribute("scene_code"));
                info.scene_counter = int.Parse(xl.GetAttribute("scene_counter"));
                // scene_power is filled from the scene_act column.
                info.scene_power = int.Parse(xl.GetAttribute("scene_act"));
                info.scene_key = int.Parse(xl.GetAttribute("scene_key"));
                info.scene_model1 = int.Parse(xl.GetAttribute("scene_model1"));
                info.scene_model2 = int.Parse(xl.GetAttribute("scene_model2"));
                info.scene_model3 = int.Parse(xl.GetAttribute("scene_model3"));
                info.monster_group1 = int.Parse(xl.GetAttribute("monster_group1"));
                info.monster_group2 = int.Parse(xl.GetAttribute("monster_group2"));
                info.monster_group3 = int.Parse(xl.GetAttribute("monster_group3"));
                info.monster_groups.Add(int.Parse(xl.GetAttribute("monster_group1")));
                info.monster_groups.Add(int.Parse(xl.GetAttribute("monster_group2")));
                info.monster_groups.Add(int.Parse(xl.GetAttribute("monster_group3")));
                info.golden = int.Parse(xl.GetAttribute("golden"));
                info.scene_audio = xl.GetAttribute("scene_sound");
                info.drop1 = int.Parse(xl.GetAttribute("drop1"));
                info.item_number = int.Parse(xl.GetAttribute("item_number"));
                BaseData.dict_SceneInfo_AdventureConfig.Add(info.scene_id, info);
            }
            
            // Maps work like scenes: pot1 to pot5 feed both point1 to point5 and the points list,
            // which always has five entries.
            xmlDoc.LoadXml(www.assetBundle.Load("gxs_mapinfo").ToString());
            
            nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;
            
            foreach (XmlElement xl in nodeList)
            {
                MapInfoConfig info = new MapInfoConfig();
                info.map_id = int.Parse(xl.GetAttribute("map_id"));
                info.map_name = xl.GetAttribute("map_name");
                info.map_lv = int.Parse(xl.GetAttribute("map_lv"));
                info.map_introduce = xl.GetAttribute("map_introduce");
                info.map_bg = xl.GetAttribute("map_bg");
                info.point1 = int.Parse(xl.GetAttribute("pot1"));
                info.point2 = int.Parse(xl.GetAttribute("pot2"));
                info.point3 = int.Parse(xl.GetAttribute("pot3"));
                info.point4 = int.Parse(xl.GetAttribute("pot4"));
                info.point5 = int.Parse(xl.GetAttribute("pot5"));
                info.points.Add(int.Parse(xl.GetAttribute("pot1")));
                info.points.Add(int.Parse(xl.GetAttribute("pot2")));
                info.points.Add(int.Parse(xl.GetAttribute("pot3")));
                info.points.Add(int.Parse(xl.GetAttribute("pot4")));
                info.points.Add(int.Parse(xl.GetAttribute("pot5")));
                BaseData.dict_MapInfoConfig.Add(info.map_id, info);
            }

            // Each monster group collects up to six monster id columns, skipping "0" slots.
            xmlDoc.LoadXml(www.assetBundle.Load("gxs_monstergroup").ToString());
            
            nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;
            
            foreach (XmlElement xl in nodeList)
            {
                MonsterGroupConfig info = new MonsterGroupConfig();
                info.monsterGroup_id = int.Parse(xl.GetAttribute("monstergroup_id"));
                if (xl.GetAttribute("monsterid1") != "0")
                {
                    info.monsterids.Add(int.Parse(xl.GetAttribute("monsterid1")));
                }
                if (xl.GetAttribute("monsterid2") != "0")
                {
                    info.monsterids.Add(int.Parse(xl.GetAttribute("monsterid2")));
                }
                if (xl.GetAttribute("monsterid3") != "0")
                {
                    info.monsterids.Add(int.Parse(xl.GetAttribute("monsterid3")));
                }
                if (xl.GetAttribute("monsterid4") != "0")
                {
                    info.monsterids.Add(int.Parse(xl.GetAttribute("monsterid4")));
                }
                if (xl.GetAttribute("monsterid5") != "0")
                {
                    info.monsterids.Add(int.Parse(xl.GetAttribute("monsterid5")));
                }
                // The sixth id is taken only while fewer than five are stored, so a group never
                // exceeds five monsters. Ids 11, 0, 13, 0, 0, 16 give [11, 13, 16], while five
                // non-zero ids in slots 1 to 5 leave slot 6 out.
                if (xl.GetAttribute("monsterid6") != "0" && info.monsterids.Count < 5)
                {
                    info.monsterids.Add(int.Parse(xl.GetAttribute("monsterid6")));
                }
                BaseData.dict_MonsterGroupConfig.Add(info.monsterGroup_id, info);
            }

            
            // Monsters reuse PetCard but are keyed by pet_id into their own dictionary. pet_type,
            // the stone columns and the float combat stats are not read here.
            xmlDoc.LoadXml(www.assetBundle.Load("gxs_monsterinfo").ToString());
            
            nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;
            
            foreach (XmlElement xl in nodeList)
            {
                PetCard info = new PetCard();
                info.id = int.Parse(xl.GetAttribute("pet_id"));
                info.name = xl.GetAttribute("pet_name");
                info.levle = int.Parse(xl.GetAttribute("pet_lv"));
                info.petIcon = xl.GetAttribute("pet_icon");
                info.petModel = xl.GetAttribute("pet_model");
                info.quality = int.Parse(xl.GetAttribute("pet_quality"));
                info.grade = int.Parse(xl.GetAttribute("pet_grade"));
                info.property = int.Parse(xl.GetAttribute("pet_property"));
                info.tactical = int.Parse(xl.GetAttribute("pet_tactical"));
                info.describe = xl.GetAttribute("pet_introduce");
                // pet_hpmax seeds HP, maxHP and initialMaxHp alike, so each monster template
                // starts at full health.
                info.HP = int.Parse(xl.GetAttribute("pet_hpmax"));
                info.maxHP = int.Parse(xl.GetAttribute("pet_hpmax"));
                info.initialMaxHp = int.Parse(xl.GetAttribute("pet_hpmax"));
                // These columns are skill1 to skill4, without the pet_ prefix of the pet table.
                // "0" entries are skipped as before.
                if (xl.GetAttribute("skill1") != "0")
                {
                    info.skillList.Add(int.Parse(xl.GetAttribute("skill1")));
                }
                if (xl.GetAttribute("skill2") != "0")
                {
                    info.skillList.Add(int.Parse(xl.GetAttribute("skill2")));
                }
                if (xl.GetAttribute("skill3") != "0")
                {
                    info.skillList.Add(int.Parse(xl.GetAttribute("skill3")));
                }
                if (xl.GetAttribute("skill4") != "0")
                {
                    info.skillList.Add(int.Parse(xl.GetAttribute("skill4")));
                }
                BaseData.dict_MonsterInfoConfig.Add(info.id, info);
            }
            
            
            // Reward scenes reuse SceneInfoConfig with a different column set. The introduction
            // comes from monster_introduce, the monster icon, level, quality and tactical fields
            // are filled, and map_id and scene_code are not set here.
            xmlDoc.LoadXml(www.assetBundle.Load("gxs_sceneinfo_reward").ToString());
            
            nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;
            
            foreach (XmlElement xl in nodeList)
            {
                SceneInfoConfig info = new SceneInfoConfig();
                info.scene_id = int.Parse(xl.GetAttribute("scene_id"));
                info.scnen_name = xl.GetAttribute("scene_name");
                info.scene_introduce = xl.GetAttribute("monster_introduce");
                info.scene_type = int.Parse(xl.GetAttribute("scene_type"));
                info.scene_power = int.Parse(xl.GetAttribute("scene_act"));
                info.scene_key = int.Parse(xl.GetAttribute("scene_key"));
                info.scene_model1 = int.Parse(xl.GetAttribute("scene_model1"));
                info.scene_model2 = int.Parse(xl.GetAttribute("scene_model2"));
                info.scene_model3 = int.Parse(xl.GetAttribute("scene_model3"));
                info.monster_group1 = int.Parse(xl.GetAttribute("monster_group1"));
                info.monster_group2 = int.Parse(xl.GetAttribute("monster_group2"));
                info.monster_group3 = int.Parse(xl.GetAttribute("monster_group3"));
                info.monster_groups.Add(int.Parse(xl.GetAttribute("monster_group1")));
                info.monster_groups.Add(int.Parse(xl.GetAttribute("monster_group2")));
                info.monster_groups.Add(int.Parse(xl.GetAttribute("monster_group3")));
                info.drop1 = int.Parse(xl.GetAttribute("drop1"));
                info.monster_icon = xl.GetAttribute("monster_icon");
                info.monster_lv = int.Parse(xl.GetAttribute("monster_lv"));
                info.monster_quality = int.Parse(xl.GetAttribute("monster_quality"));
                info.tactical = int.Parse(xl.GetAttribute("monster_tactical"));
                info.golden = int.Parse(xl.GetAttribute("golden"));
                info.scene_audio = xl.GetAttribute("scene_sound");
                info.item_number = int.Parse(xl.GetAttribute("item_number"));
                BaseData.dict_SceneInfo_RewardConfig.Add(info.scene_id, info);
            }
            
            // Tasks link to one forward task and to one or two following tasks.
            xmlDoc.LoadXml(www.assetBundle.Load("gxs_task").ToString());
            
            nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;
            
            foreach (XmlElement xl in nodeList)
            {
                TaskConfig info = new TaskConfig();
                info.taskId = int.Parse(xl.GetAttribute("task_id"));
                info.taskType = int.Parse(xl.GetAttribute("task_type"));
                info.forwardTaskId = int.Parse(xl.GetAttribute("forwardtask_id"));
                // towardstask_id packs up to two four-digit ids. A value longer than four
                // characters holds two side by side, so "10021003" gives 1002 and 1003. Such a
                // value needs at least eight characters for Substring(4, 4).
                if (xl.GetAttribute("towardstask_id").Length > 4)
                {
                    info.towardTaskId.Add(int.Parse(xl.GetAttribute("towardstask_id").Substring(0, 4)));
                    info.towardTaskId.Add(int.Parse(xl.GetAttribute("towardstask_id").Substring(4, 4)));
                }
                else
                {
                    // A value of four characters or fewer is a single id, so towardTaskId always
                    // ends up with one or two entries.
                    info.towardTaskId.Add(int.Parse(xl.GetAttribute("towardstask_id")));
                }
                info.taskNeedLv = int.Parse(xl.GetAttribute("needlv"));
                info.taskDes = xl.GetAttribute("introduce");
                info.taskCharExp = int.Parse(xl.GetAttribute("charexp"));
                info.taskCoupon = int.Parse(xl.GetAttribute("coupon"));
                info.taskGold = int.Parse(xl.GetAttribute("gold"));
                info.taskPower = int.Parse(xl.GetAttribute("physical"));
                info.condition_type = int.Parse(xl.GetAttribute("condition_type"));
                info.condition_need = int.Parse(xl.GetAttribute("condition_need"));
                info.condition_count = int.Parse(xl.GetAttribute("condition_count"));
                info.taskName = xl.GetAttribute("task_name");
                // Slots item1 to item3 (i < 4) pair with itemcount1 to itemcount3, and a "0" item
                // is skipped. Item ids are the keys of equipReward, so they must differ within a
                // row.
                for (int i = 1; i < 4; i++)
                {
                    if (xl.GetAttribute("item" + i.ToString()) != "0")
                    {
                        info.equipReward.Add(int.Parse(xl.GetAttribute("item" + i.ToString())), int.Parse(xl.GetAttribute("itemcount" + i.ToString())));
                    }
                }
                
                BaseData.dict_TaskConfig.Add(info.taskId, info);
            }
            
            // Equipment recipes: item1 to item4 pair with item_number1 to item_number4 as material
            // id and count, "0" slots are skipped, and the material ids must differ within a row.
            xmlDoc.LoadXml(www.assetBundle.Load("gxs_equipitem_conf").ToString());
            
            nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;
            
            foreach (XmlElement xl in nodeList)
            {
                EquipItemConfig info = new EquipItemConfig();
                info.equipItemId = int.Parse(xl.GetAttribute("equipitem_id"));
                for (int i = 1; i < 5; i++)
                {
                    if (xl.GetAttribute("item" + i.ToString()) != "0")
                    {
                        info.equipItemNeed.Add(int.Parse(xl.GetAttribute("item" + i.ToString())), int.Parse(xl.GetAttribute("item_number" + i.ToString())));
                    }
                }   
                info.price = int.Parse(xl.GetAttribute("price"));
                BaseData.dict_EquipItemConfig.Add(info.equipItemId, info);
            }

            
            // Quality demands form five lists of four values. The attribute name joins the list
            // number, a zero and the column, so list 2 column 3 reads "qu203". Every value is
            // kept, zeros included.
            xmlDoc.LoadXml(www.assetBundle.Load("gxs_qualitydemand").ToString());
            
            nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;
            
            foreach (XmlElement xl in nodeList)
            {
                QualityDemand info = new QualityDemand();
                info.petType = int.Parse(xl.GetAttribute("pet_type"));
                info.petName = xl.GetAttribute("pet_name");
                for (int i = 1; i < 5; i++)
                {
                    info.qualityList1.Add(int.Parse(xl.GetAttribute("qu10" + i.ToString())));
                }
                for (int i = 1; i < 5; i++)
                {
                    info.qualityList2.Add(int.Parse(xl.GetAttribute("qu20" + i.ToString())));
                }
                for (int i = 1; i < 5; i++)
                {
                    info.qualityList3.Add(int.Parse(xl.GetAttribute("qu30" + i.ToString())));
                }
                for (int i = 1; i < 5; i++)
                {
                    info.qualityList4.Add(int.Parse(xl.GetAttribute("qu40" + i.ToString())));
                }
                for (int i = 1; i < 5; i++)
                {
                    info.qualityList5.Add(int.Parse(xl.GetAttribute("qu50" + i.ToString())));
                }
                BaseData.dict_QualityDemandConfig.Add(info.petType, info);
            }

            
            // Drops have up to ten slots, item1_id with item1_number through item10_id with
            // item10_number. A "0" id skips its slot, so drop_item holds only real drops keyed by
            // item id.
            xmlDoc.LoadXml(www.assetBundle.Load("gxs_drop").ToString());
            
            nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;
            
            foreach (XmlElement xl in nodeList)
            {
                DropConfig info = new DropConfig();
                info.drop_id = int.Parse(xl.GetAttribute("drop_id"));
                for (int i = 1; i <= 10; i++)
                {
                    if (xl.GetAttribute("item" + i.ToString() + "_id") != "0")
                    {
                        info.drop_item.Add(int.Parse(xl.GetAttribute("item" + i.ToString() + "_id")), int.Parse(xl.GetAttribute("item" + i.ToString() + "_number")));
                    }
                }
                info.number = int.Parse(xl.GetAttribute("number"));
                BaseData.dict_DropConfig.Add(info.drop_id, info);
            }

            
            xmlDoc.LoadXml(www.assetBundle.Load("gxs_addpetattribute_conf").ToString());
            
            nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;
            
            foreach (XmlElement xl in nodeList)
            {
                AddPetAttributeConf info = new AddPetAttributeConf();
                info.add_id = int.Parse(xl.GetAttribute("add_id"));
                info.add_name = xl.GetAttribute("add_name");
                info.add_quality = int.Parse(xl.GetAttribute("add_quality"));
                info.add_describe = xl.GetAttribute("add_describe");
                // Columns are read one step over from the field names: pet1_type fills
                // main_pettype, pet2_type fills pet1_type, and pet3_type fills pet2_type.
                info.main_pettype = int.Parse(xl.GetAttribute("pet1_type"));
                info.pet1_type = int.Parse(xl.GetAttribute("pet2_type"));
                info.pet2_type = int.Parse(xl.GetAttribute("pet3_type"));
                info.add_type = int.Parse(xl.GetAttribute("add_type"));
                // Every bonus here is a float parsed with InvariantCulture, as with the pet stats.
                info.add_maxHp = float.Parse(xl.GetAttribute("add_hpmax"), CultureInfo.InvariantCulture);
                info.add_physicalAttack = float.Parse(xl.GetAttribute("add_physicalattack"), CultureInfo.InvariantCulture);
                info.add_magicAttack = float.Parse(xl.GetAttribute("add_magicattack"), CultureInfo.InvariantCulture);
                info.add_physicalDef = float.Parse(xl.GetAttribute("add_phsicaldef"), CultureInfo.InvariantCulture);
                info.add_magicDef = float.Parse(xl.GetAttribute("add_magicdef"), CultureInfo.InvariantCulture);
                info.add_maxMp = float.Parse(xl.GetAttribute("add_mpmax"), CultureInfo.InvariantCulture);
                info.add_hit = float.Parse(xl.GetAttribute("add_hit"), CultureInfo.InvariantCulture);
                info.add_dodge = float.Parse(xl.GetAttribute("add_dodge"), CultureInfo.InvariantCulture);
                info.add_crit = float.Parse(xl.GetAttribute("add_crit"), CultureInfo.InvariantCulture);
                info.add_toughness = float.Parse(xl.GetAttribute("add_toughness"), CultureInfo.InvariantCulture);
                info.add_attackSpeed = float.Parse(xl.GetAttribute("add_attackspeed"), CultureInfo.InvariantCulture);
                BaseData.dict_AddPetAttributeConfig.Add(info.add_id, info);
            }
             
     
            // point1 to point5 and box1 to box5 are read in the same loop, so points and boxs are
            // parallel lists of five, with index 0 holding slot 1.
            xmlDoc.LoadXml(www.assetBundle.Load("gxs_sectiontest_mapinfo").ToString());
            
            nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;
            
            foreach (XmlElement xl in nodeList)
            {
                SectionTest_MapInfoConf info = new SectionTest_MapInfoConf();
                info.map_id = int.Parse(xl.GetAttribute("id"));
                info.need_lv = int.Parse(xl.GetAttribute("need_lv"));
                info.name = xl.GetAttribute("name");
                info.describe = xl.GetAttribute("describe");
                info.background = xl.GetAttribute("background");
                for (int i = 1; i <= 5; i++)
                {
                    info.points.Add(int.Parse(xl.GetAttribute("point" + i.ToString())));
                    info.boxs.Add(int.Parse(xl.GetAttribute("box" + i.ToString())));
                }
                BaseData.dict_SectionTest_MapInfoConfig.Add(info.map_id, info);
            }
            
            // In section-test scenes, monster groups and scene models come in matched triples from
            // monster_group1 to 3 and scene_model1 to 3. There are no per-slot fields as in
            // adventure scenes.
            xmlDoc.LoadXml(www.assetBundle.Load("gxs_sceneinfo_sectiontest").ToString());
            
            nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;
            
            foreach (XmlElement xl in nodeList)
            {
                Sceneinfo_SectionTestConf info = new Sceneinfo_SectionTestConf();
                info.scene_id = int.Parse(xl.GetAttribute("scene_id"));
                info.scene_name = xl.GetAttribute("scene_name");
                info.scene_introduce = xl.GetAttribute("scene_introduce");
                info.scene_type = int.Parse(xl.GetAttribute("scene_type"));
                info.map_id = int.Parse(xl.GetAttribute("map_id"));
                for (int i = 1; i <= 3; i++)
                {
                    info.monster_groups.Add(int.Parse(xl.GetAttribute("monster_group" + i.ToString())));
                    info.scene_models.Add(int.Parse(xl.GetAttribute("scene_model" + i.ToString())));
                }
                // Unlike the other scene tables, these rows carry their own character and pet
                // experience rewards.
                info.char_exp = int.Parse(xl.GetAttribute("charexp"));
                info.pet_exp = int.Parse(xl.GetAttribute("petexp"));
                info.golden = int.Parse(xl.GetAttribute("golden"));
                info.scene_code = int.Parse(xl.GetAttribute("scene_code"));
                info.scene_counter = int.Parse(xl.GetAttribute("scene_counter"));
                info.scene_act = int.Parse(xl.GetAttribute("scene_act"));
                info.scene_key = int.Parse(xl.GetAttribute("scene_key"));
                info.scene_audio = xl.GetAttribute("scene_sound");
                info.item_number = int.Parse(xl.GetAttribute("item_number"));
                BaseData.dict_Sceneinfo_SectionTestConfig.Add(info.scene_id, info);
            }
            

            
            // Diggings are keyed by diggings_id, with char_lv as the character level they need.
            xmlDoc.LoadXml(www.assetBundle.Load("gxs_diggings_conf").ToString());
            
            nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;
            
            foreach (XmlElement xl in nodeList)
            {
                DiggingsConf info = new DiggingsConf();
                info.diggings_id = int.Parse(xl.GetAttribute("diggings_id"));
                info.diggings_size = int.Parse(xl.GetAttribute("diggings_size"));
                info.diggings_type = int.Parse(xl.GetAttribute("diggings_type"));
                info.diggings_charlv = int.Parse(xl.GetAttribute("char_lv"));
                info.max_resource = int.Parse(xl.GetAttribute("max_resource"));
                info.resource_output = int.Parse(xl.GetAttribute("resource_output"));
                BaseData.dict_DiggingsConfig.Add(info.diggings_id, info);
            }
            
            // These rows are keyed by attack_num (plunder_count), not by attack_id, so lookups go
            // by the attack_num value and each one must be unique.
            xmlDoc.LoadXml(www.assetBundle.Load("gxs_diggingsattack_conf").ToString());
            
            nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;
            
            foreach (XmlElement xl in nodeList)
            {
                DiggingsScerchGoldConf info = new DiggingsScerchGoldConf();
                info.scerch_id = int.Parse(xl.GetAttribute("attack_id"));
                info.plunder_count = int.Parse(xl.GetAttribute("attack_num"));
                info.scerch_cost = int.Parse(xl.GetAttribute("consume_num"));
                BaseData.dict_diggingsScerchGoldConfig.Add(info.plunder_count, info);
            }
            
            // Strengthening grades are keyed by strong_grade. The three rates are floats parsed
            // with InvariantCulture.
            xmlDoc.LoadXml(www.assetBundle.Load("gxs_item_strong_conf").ToString());
            
            nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;
            
            foreach (XmlElement xl in nodeList)
            {
                ItemStrongConf info = new ItemStrongConf();
                info.strong_grade = int.Parse(xl.GetAttribute("strong_grade"));
                info.strong_prob = float.Parse(xl.GetAttribute("strong_prob"), CultureInfo.InvariantCulture);
                info.cost_rate = float.Parse(xl.GetAttribute("cost_rate"), CultureInfo.InvariantCulture);
                info.add_rate = float.Parse(xl.GetAttribute("add_rate"), CultureInfo.InvariantCulture);
                BaseData.dict_ietmStrongConfig.Add(info.strong_grade, info);
            }
            
            
            // VIP privileges are keyed by vip_lv, one row per level.
            xmlDoc.LoadXml(www.assetBundle.Load("gxs_vip_conf").ToString());
            
            nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;
            
            foreach (XmlElement xl in nodeList)
            {
                VipPrivilegeConf info = new VipPrivilegeConf();
                info.vip_lv = int.Parse(xl.GetAttribute("vip_lv"));
                info.powerCount = int.Parse(xl.GetAttribute("powernum"));
                info.need_rmb = int.Parse(xl.GetAttribute("need_rmb"));
                info.goldCount = int.Parse(xl.GetAttribute("goldnum"));
                info.freeGoldCount = int.Parse(xl.GetAttribute("goldfreenum"));
                info.freePowerCount = int.Parse(xl.GetAttribute("powerfreenum"));
                info.item_bag = int.Parse(xl.GetAttribute("item_bag"));
                info.add_arenaCount = int.Parse(xl.GetAttribute("add_arenanum"));
                info.add_diggingsCount = int.Parse(xl.GetAttribute("add_diggingsnum"));
                info.add_rewardCount = int.Parse(xl.GetAttribute("add_rewardnum"));
                info.insurance = int.Parse(xl.GetAttribute("insurance"));
                BaseData.dict_vipPrivilegeConfig.Add(info.vip_lv, info);
            }
            
            // VIP item bags: itemId1 to itemId3 pair with num1 to num3, and "0" ids are skipped.
            // itemAndCount is keyed by item id, so the ids must differ within a row.
            xmlDoc.LoadXml(www.assetBundle.Load("gxs_vipitembag_conf").ToString());
            
            nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;
            
            foreach (XmlElement xl in nodeList)
            {
                VipItemBagConf info = new VipItemBagConf();
                info.item_id = int.Parse(xl.GetAttribute("item_id"));
                info.accessory1 = int.Parse(xl.GetAttribute("accessory1"));
                info.accessory2 = int.Parse(xl.GetAttribute("accessory2"));
                for (int i = 1; i <= 3; i++)
                {
                    if (xl.GetAttribute("itemId" + i.ToString()) != "0")
                    {
                        info.itemAndCount.Add(int.Parse(xl.GetAttribute("itemId" + i.ToString())), int.Parse(xl.GetAttribute("num" + i.ToString())));
                    }
                }
                BaseData.dict_vipItemBagConfig.Add(info.item_id, info);
            }
            
            // Sign-in rewards are keyed by mon_id, which must be unique across the table.
            xmlDoc.LoadXml(www.assetBundle.Load("gxs_item_sign_conf").ToString());
            
            nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;
            
            foreach (XmlElement xl in nodeList)
            {
                SignInfo info = new SignInfo();
                info.mon_id = int.Parse(xl.GetAttribute("mon_id"));
                info.item_id = int.Parse(xl.GetAttribute("item_id"));
                info.item_num = int.Parse(xl.GetAttribute("item_num"));
                info.is_vip = int.Parse(xl.GetAttribute("is_vip"));
                info.cost = int.Parse(xl.GetAttribute("cost"));
                BaseData.dict_SignConfig.Add(info.mon_id, info);
            }
            
            // Mall entries are keyed by mall_id.
            xmlDoc.LoadXml(www.assetBundle.Load("gxs_mall_conf").ToString());

            nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;

            foreach (XmlElement xl in nodeList)
            {
                MallConf info = new MallConf();
                info.mall_id = int.Parse(xl.GetAttribute("mall_id"));
                info.mall_name = xl.GetAttribute("name");
                info.icon = xl.GetAttribute("icon");
                info.isrecommend = int.Parse(xl.GetAttribute("isrecommend"));
                info.need_rmb = int.Parse(xl.GetAttribute("need_rmb"));
                info.describe = xl.GetAttribute("describe");
                info.gift = int.Parse(xl.GetAttribute("gift"));
                info.coupon = int.Parse(xl.GetAttribute("coupon"));
                BaseData.dict_MallConfig.Add(info.mall_id, info);
            }

            
            // Gold and power purchases are keyed by coupon_num, so each purchase count maps to its
            // coupon cost and gain.
            xmlDoc.LoadXml(www.assetBundle.Load("gxs_coupon_conf").ToString());
            
            nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;
            
            foreach (XmlElement xl in nodeList)
            {
                AddGoldPowerConf info = new AddGoldPowerConf();
                info.addCount = int.Parse(xl.GetAttribute("coupon_num"));
                info.addGoldNeedCoupon = int.Parse(xl.GetAttribute("goldcoupon"));
                info.addPowerNeedCoupon = int.Parse(xl.GetAttribute("powercoupon"));
                info.getGold = int.Parse(xl.GetAttribute("addgold"));
                info.getPower = int.Parse(xl.GetAttribute("addpower"));
                BaseData.dict_AddGoldPowerConfig.Add(info.addCount, info);
            }
            
            // Guide steps map the id column to their description text.
            xmlDoc.LoadXml(www.assetBundle.Load("gxs_guide_conf").ToString());
            
            nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;
            
            foreach (XmlElement xl in nodeList)
            {
                GuideConf info = new GuideConf();
                info.guideNum = int.Parse(xl.GetAttribute("id"));
                info.guideDescribe = xl.GetAttribute("describe");
                BaseData.dict_GuideConfig.Add(info.guideNum, info);
            }
            
            // Shop goods are keyed by the uid column, so one item_id can appear under several
            // goods.
            xmlDoc.LoadXml(www.assetBundle.Load("gxs_shop_conf").ToString());
            
            nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;
            
            foreach (XmlElement xl in nodeList)
            {
                ShopConf info = new ShopConf();
                info.good_id = int.Parse(xl.GetAttribute("uid"));
                info.item_id = int.Parse(xl.GetAttribute("item_id"));
                info.number = int.Parse(xl.GetAttribute("number"));
                info.price = int.Parse(xl.GetAttribute("one_price"));
                info.price_type = int.Parse(xl.GetAttribute("buy_type"));
                BaseData.dict_ShopConfig.Add(info.good_id, info);
            }
            
            // Union activity monsters are split into two dictionaries by mon_type.
            xmlDoc.LoadXml(www.assetBundle.Load("gxs_activity_monster_conf").ToString());

            nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;

            foreach (XmlElement xl in nodeList)
            {
                UnionActivityMonsterConf info = new UnionActivityMonsterConf();
                info.monsterId = int.Parse(xl.GetAttribute("mon_id"));
                info.monsterType = int.Parse(xl.GetAttribute("mon_type"));
                info.needUnionLv = int.Parse(xl.GetAttribute("union_lv"));
                info.win_drop = int.Parse(xl.GetAttribute("win_drop"));
                info.defeat_drop = int.Parse(xl.GetAttribute("defeat_drop"));
                // Only types 1000 and 2000 are stored. A row of any other type is parsed and then
                // dropped.
                if (info.monsterType == 1000)
                {
                    BaseData.dict_UnionExpeditionMonsterConfig.Add(info.monsterId, info);
                }
                else if (info.monsterType == 2000)
                {
                    BaseData.dict_UnionStrongPointMonsterConfig.Add(info.monsterId, info);
                }
            }

            // Union activities are keyed by uid. act_time is stored as an integer without further
            // conversion.
            xmlDoc.LoadXml(www.assetBundle.Load("gxs_activity_conf").ToString());

            nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;

            foreach (XmlElement xl in nodeList)
            {
                UnionActivityStartTimeConf info = new UnionActivityStartTimeConf();
                info.activityId = int.Parse(xl.GetAttribute("uid"));
                info.activityTime = int.Parse(xl.GetAttribute("act_time"));
                info.activityType = int.Parse(xl.GetAttribute("act_type"));
                info.activityName = xl.GetAttribute("act_name");
                info.activityDescribe = xl.GetAttribute("act_introduce");
                BaseData.dict_UnionActivityTimeConfig.Add(info.activityId, info);
            }

            // Only the icon names are kept, as a list in row order.
            xmlDoc.LoadXml(www.assetBundle.Load("gxs_unionicon_conf").ToString());

            nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;

            foreach (XmlElement xl in nodeList)
            {
                BaseData.dict_UnionIconConf.Add(xl.GetAttribute("icon"));
            }

            // Base-war entries are keyed by uid and point to a monster through mon_id.
            xmlDoc.LoadXml(www.assetBundle.Load("gxs_activity_point_conf").ToString());

            nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;

            foreach (XmlElement xl in nodeList)
            {
                UnionBaseWarConf info = new UnionBaseWarConf();
                info.uid = int.Parse(xl.GetAttribute("uid"));
                info.baseWarName = xl.GetAttribute("name");
                info.baseWarDescribe = xl.GetAttribute("introduce");
                info.icon = xl.GetAttribute("icon");
                info.monsterId = int.Parse(xl.GetAttribute("mon_id"));
                BaseData.dict_UnionBaseWarConfig.Add(info.uid, info);
            }

            xmlDoc.LoadXml(www.assetBundle.Load("gxs_rule_conf").ToString());

            nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;

            foreach (XmlElement xl in nodeList)
            {
                // Rule text goes into one list per type. Types 1004 and 1005 and any unknown type
                // are read but not stored.
                switch (xl.GetAttribute("rule_type"))
                {
                    case "1001":
                        BaseData.dict_ArenaRuleConfig.Add(xl.GetAttribute("rule_content"));
                        break;
                    case "1002":
                        BaseData.dict_RewardRuleConfig.Add(xl.GetAttribute("rule_content"));
                        break;
                    case "1003":
                        BaseData.dict_SectiontestRuleConfig.Add(xl.GetAttribute("rule_content"));
                        break;
                    case "1004":
                        
                        break;
                    case "1005":
                        
                        break;
                    case "1006":
                        BaseData.dict_DiggingRuleConfig.Add(xl.GetAttribute("rule_content"));
                        break;
                    default:
                        break;
                }
            }

            // Union buildings are sorted by the first digit of their type id.
            xmlDoc.LoadXml(www.assetBundle.Load("gxs_union_build_conf").ToString());

            nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;

            foreach (XmlElement xl in nodeList)
            {
                UnionBuildingConf info = new UnionBuildingConf();
                info.buildType_id = int.Parse(xl.GetAttribute("type_id"));
                info.buildName = xl.GetAttribute("name");
                info.buildIcon = xl.GetAttribute("icon");
                info.buildDescribe = xl.GetAttribute("introduce");
                info.needLv = int.Parse(xl.GetAttribute("open_lv"));
                // The first character of type_id picks the dictionary: "1" for skills, "4" for
                // pets, "3" for buildings. For example, "3002" goes to dict_UnionBuildConfig, and
                // any other leading digit, such as 2, is not stored.
                switch (xl.GetAttribute("type_id").Substring(0, 1))
                {
                    case "1":
                        BaseData.dict_UnionSkillConfig.Add(info.buildType_id, info);
                        break;
                    case "4":
                        BaseData.dict_UnionPetConfig.Add(info.buildType_id, info);
                        break;
                    case "3":
                        BaseData.dict_UnionBuildConfig.Add(info.buildType_id, info);
                        break;
                    default:
                        break;
                }

            }

            // Per-level rows are keyed by uid, and each names its building by type_id. need_item1
            // to 4 and itemexp1 to 4 fill two parallel lists of four.
            xmlDoc.LoadXml(www.assetBundle.Load("gxs_union_build_detail_conf").ToString());

            nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;

            foreach (XmlElement xl in nodeList)
            {
                UnionBuildingLvConf info = new UnionBuildingLvConf();
                info.buildUid = int.Parse(xl.GetAttribute("uid"));
                info.buildType_id = int.Parse(xl.GetAttribute("type_id"));
                info.buildLv = int.Parse(xl.GetAttribute("lv"));
                info.buildNeedExp = int.Parse(xl.GetAttribute("need_build"));
                info.buildEncourage = int.Parse(xl.GetAttribute("is_add"));
                info.outPutGold = int.Parse(xl.GetAttribute("gold"));
                info.outPutCoupon = int.Parse(xl.GetAttribute("coupon"));
                info.tactical = int.Parse(xl.GetAttribute("battle"));
                for (int i = 1; i <= 4; i++)
                {
                    info.buildNeedItemList.Add(int.Parse(xl.GetAttribute("need_item" + i.ToString())));
                    info.buildNeedItemExpList.Add(int.Parse(xl.GetAttribute("itemexp" + i.ToString())));
                }
                BaseData.dict_UnionBuildLvConfig.Add(info.buildUid, info);
            }

            // Union skill stats are written into entries created by the detail table, so this
            // block must run after it, and every uid here must already exist in
            // dict_UnionBuildLvConfig.
            xmlDoc.LoadXml(www.assetBundle.Load("gxs_union_skill_conf").ToString());

            nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;

            foreach (XmlElement xl in nodeList)
            {
                // The uid is parsed again for each assignment. All ten stats land on the same
                // entry.
                BaseData.dict_UnionBuildLvConfig[int.Parse(xl.GetAttribute("uid"))].hpMax = int.Parse(xl.GetAttribute("hpmax"));
                BaseData.dict_UnionBuildLvConfig[int.Parse(xl.GetAttribute("uid"))].physicalAttack = int.Parse(xl.GetAttribute("physicalattack"));
                BaseData.dict_UnionBuildLvConfig[int.Parse(xl.GetAttribute("uid"))].magicAttack = int.Parse(xl.GetAttribute("magicattack"));
                BaseData.dict_UnionBuildLvConfig[int.Parse(xl.GetAttribute("uid"))].physicalDef = int.Parse(xl.GetAttribute("physicaldef"));
                BaseData.dict_UnionBuildLvConfig[int.Parse(xl.GetAttribute("uid"))].magicDef = int.Parse(xl.GetAttribute("magicdef"));
                BaseData.dict_UnionBuildLvConfig[int.Parse(xl.GetAttribute("uid"))].hit = int.Parse(xl.GetAttribute("hit"));
                BaseData.dict_UnionBuildLvConfig[int.Parse(xl.GetAttribute("uid"))].toughness = int.Parse(xl.GetAttribute("toughness"));
                BaseData.dict_UnionBuildLvConfig[int.Parse(xl.GetAttribute("uid"))].miss = int.Parse(xl.GetAttribute("dodge"));
                BaseData.dict_UnionBuildLvConfig[int.Parse(xl.GetAttribute("uid"))].crit = int.Parse(xl.GetAttribute("crit"));
                BaseData.dict_UnionBuildLvConfig[int.Parse(xl.GetAttribute("uid"))].attackSpeed = int.Parse(xl.GetAttribute("attackspeed"));
            }

            // Arms rows update the same entries. For a uid also in the skill table, hit,
            // toughness, miss and crit are overwritten, and tactical replaces the value taken from
            // the detail table's battle column.
            xmlDoc.LoadXml(www.assetBundle.Load("gxs_union_arms_conf").ToString());

            nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;

            foreach (XmlElement xl in nodeList)
            {
                BaseData.dict_UnionBuildLvConfig[int.Parse(xl.GetAttribute("uid"))].hit = int.Parse(xl.GetAttribute("hit"));
                BaseData.dict_UnionBuildLvConfig[int.Parse(xl.GetAttribute("uid"))].toughness = int.Parse(xl.GetAttribute("toughness"));
                BaseData.dict_UnionBuildLvConfig[int.Parse(xl.GetAttribute("uid"))].miss = int.Parse(xl.GetAttribute("dodge"));
                BaseData.dict_UnionBuildLvConfig[int.Parse(xl.GetAttribute("uid"))].crit = int.Parse(xl.GetAttribute("crit"));
                BaseData.dict_UnionBuildLvConfig[int.Parse(xl.GetAttribute("uid"))].tactical = int.Parse(xl.GetAttribute("battle"));
            }

            // Union drops are keyed by scene_id.
            xmlDoc.LoadXml(www.assetBundle.Load("gxs_union_drop_conf").ToString());

            nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;

            foreach (XmlElement xl in nodeList)
            {
                UnionDropConf info = new UnionDropConf();
                info.scene_id = int.Parse(xl.GetAttribute("scene_id"));
                // drop1 to drop7 (i < 8) are all stored, zeros included, so dropList always has
                // seven entries.
                for (int i = 1; i < 8; i++)
                {
                    info.dropList.Add(int.Parse(xl.GetAttribute("drop" + i.ToString())));
                }
                info.gold = int.Parse(xl.GetAttribute("gold"));
                info.coupon = int.Parse(xl.GetAttribute("coupon"));
                info.donate = int.Parse(xl.GetAttribute("donate"));
                BaseData.dict_UnionDropConfig.Add(info.scene_id, info);
            }

            // Each level maps directly to its tip text, and a level must appear only once.
            xmlDoc.LoadXml(www.assetBundle.Load("gxs_leveltips_conf").ToString());

            nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;

            foreach (XmlElement xl in nodeList)
            {
                BaseData.dict_LevelTipsConfig.Add(int.Parse(xl.GetAttribute("level")), xl.GetAttribute("content"));
            }


            xmlDoc.LoadXml(www.assetBundle.Load("gxs_activity_guide_conf").ToString());

            nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;

            foreach (XmlElement xl in nodeList)
            {
                ActivityGuideConf info = new ActivityGuideConf();
                info.activity_id = int.Parse(xl.GetAttribute("activity_id"));
                info.activity_title = xl.GetAttribute("activity_title");
                // Globe.GetXmlList turns one attribute into a list of strings, the same helper
                // used for the battle columns below.
                info.activity_type = Globe.GetXmlList(xl.GetAttribute("activity_type"));
                info.introduce = xl.GetAttribute("introduce");
                info.rewardIntroduce = xl.GetAttribute("rewardintroduce");
                info.openLv = int.Parse(xl.GetAttribute("open_lv"));
                BaseData.dict_ActivityGuideConfig.Add(info.activity_id, info);
            }

            // Each row of this table is one battle action, keyed by id into
            // MainPlayer.mainPlayer.allBattleInfo.
            xmlDoc.LoadXml(www.assetBundle.Load("gxs_show_fight_conf").ToString());
            nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;
            // The dictionary is cleared first so it holds only this table's rows.
            MainPlayer.mainPlayer.allBattleInfo.Clear();
            int offset = 0;
            List<string> listAttr;
            foreach (XmlElement xl in nodeList)
            {
                BattleInfo info = new BattleInfo();
                // Positions in the table start at 1 and are stored from 0: attack_pos 3 becomes 2,
                // and each defender position is shifted the same way.
                info.attack_Pos = int.Parse(xl.GetAttribute("attack_pos")) - 1;
                listAttr = Globe.GetXmlList(xl.GetAttribute("defender_pos"));
                offset = listAttr.Count;
                for (int i = 0; i < offset; i++)
                {
                    info.defender_Pos.Add(int.Parse(listAttr[i]) - 1);
                    // One empty EffectList is added per defender, so defenderEffect matches
                    // defender_Pos in count and order.
                    EffectList value = new EffectList();
                    value._list = new List<int>();
                    info.defenderEffect.Add(value);
                }
                info.skill_ID = int.Parse(xl.GetAttribute("skill_id"));
                // hurp_hp values are stored negated, so a listed 120 becomes -120 in hurt_HP.
                listAttr = Globe.GetXmlList(xl.GetAttribute("hurp_hp"));
                offset = listAttr.Count;
                for (int i = 0; i < offset; i++)
                {
                    info.hurt_HP.Add(-int.Parse(listAttr[i]));
                }
                // is_dead, is_hit, is_crit and current_hp are copied as integers in table order.
                // Their counts come from each column, not from the defender count.
                listAttr = Globe.GetXmlList(xl.GetAttribute("is_dead"));
                offset = listAttr.Count;
                for (int i = 0; i < offset; i++)
                {
                    info.dead.Add(int.Parse(listAttr[i]));
                }
                info.isOver = int.Parse(xl.GetAttribute("isover"));
                listAttr = Globe.GetXmlList(xl.GetAttribute("is_hit"));
                offset = listAttr.Count;
                for (int i = 0; i < offset; i++)
                {
                    info.isHit.Add(int.Parse(listAttr[i]));
                }
                listAttr = Globe.GetXmlList(xl.GetAttribute("is_crit"));
                offset = listAttr.Count;
                for (int i = 0; i < offset; i++)
                {
                    info.isCrit.Add(int.Parse(listAttr[i]));
                }
                info.win = int.Parse(xl.GetAttribute("is_win"));
                listAttr = Globe.GetXmlList(xl.GetAttribute("current_hp"));
                offset = listAttr.Count;
                for (int i = 0; i < offset; i++)
                {
                    info.currentHP.Add(int.Parse(listAttr[i]));
                }
                info.attackCurrentHp = int.Parse(xl.GetAttribute("attack_hp"));
                info.roundCount = int.Parse(xl.GetAttribute("round_count"));
                // offset only holds the length of the list currently being copied. The row's id
                // column is the key.
                MainPlayer.mainPlayer.allBattleInfo.Add(int.Parse(xl.GetAttribute("id")), info);

            }



            // Unload(false) releases the bundle while keeping objects already loaded from it. The
            // parsed tables live in the collections above in any case.
            www.assetBundle.Unload(false);
        }
            //加载UI
        else if (_obj.ToString() == "UI")
        {
            // Each prefab is stored under its asset name. The as cast gives null for an asset that
            // is missing or not a GameObject, and that null is stored.
            Globe.allUiObject.Add("MainPanel", www.assetBundle.Load("MainPanel") as GameObject);
            Globe.allUiObject.Add("BagPanel", www.assetBundle.Load("BagPanel") as GameObject);
            Globe.allUiObject.Add("ShopPanel", www.assetBundle.Load("ShopPanel") as GameObject);
            Globe.allUiObject.Add("PetBagPanel", www.assetBundle.Load("PetBagPanel") as GameObject);
            Globe.allUiObject.Add("ArenaPanel", www.assetBundle.Load("ArenaPanel") as GameObject);
            Globe.allUiObject.Add("EmBattlePanel", www.assetBundle.Load("EmBattlePanel") as GameObject);
            Globe.allUiObject.Add("HpLabel", www.assetBundle.Load("HpLabel") as GameObject);
            Globe.allUiObject.Add("FightPanel", www.assetBundle.Load("FightPanel") as GameObject);
            Globe.allUiObject.Add("PetCard", www.assetBundle.Load("PetCard") as GameObject);
            Globe.allUiObject.Add("AccountPanel", www.assetBundle.Load("AccountPanel") as GameObject);
            Globe.allUiObject.Add("AdventurePanel", www.assetBundle.Load("AdventurePanel") as GameObject);
            Globe.allUiObject.Add("AdventureDesPanel", www.assetBundle.Load("AdventureDesPanel") as GameObject);
            Globe.allUiObject.Add("RewardPanel", www.assetBundle.Load("RewardPanel") as GameObject);
            Globe.allUiObject.Add("BoxPanel", www.assetBundle.Load("BoxPanel") as GameObject);
            Globe.allUiObject.Add("TaskPanel", www.assetBundle.Load("TaskPanel") as GameObject);
            Globe.allUiObject.Add("AcitvePanel", www.assetBundle.Load("AcitvePanel") as GameObject);
            Globe.allUiObject.Add("JoinUnionPanel", www.assetBundle.Load("JoinUnionPanel") as GameObject);
            Globe.allUiObject.Add("MyUnionPanel", www.assetBundle.Load("MyUnionPanel") as GameObject);
            Globe.allUiObject.Add("EmailPanel", www.assetBundle.Load("EmailPanel") as GameObject);
            Globe.allUiObject.Add("SectionTestPanel", www.assetBundle.Load("SectionTestPanel") as GameObject);
            Globe.allUiObject.Add("DiggingsPanel", www.assetBundle.Load("DiggingsPanel") as GameObject);
            Globe.allUiObject.Add("MallPanel", www.assetBundle.Load("MallPanel") as GameObject);
            Globe.allUiObject.Add("RoleBaseInfoPanel", www.assetBundle.Load("RoleBaseInfoPanel") as GameObject);
            Globe.allUiObject.Add("VipDesPanel", www.assetBundle.Load("VipDesPanel") as GameObject);
            Globe.allUiObject.Add("SignPanel", www.assetBundle.Load("SignPanel") as GameObject);
            Globe.allUiObject.Add("GuidePanel", www.assetBundle.Load("GuidePanel") as GameObject);
            Globe.allUiObject.Add("ExpeditionPanel", www.assetBundle.Load("ExpeditionPanel") as GameObject);
            Globe.allUiObject.Add("ExpeditionSelectBossPanel", www.assetBundle.Load("ExpeditionSelectBossPanel") as GameObject);

            Globe.allUiObject.Add("UnionBuildPanel", www.assetBundle.Load("UnionBuildPanel") as GameObject);
            Globe.allUiObject.Add("BaseWarSelectPanel", www.assetBundle.Load("BaseWarSelectPanel") as GameObject);
            Globe.allUiObject.Add("BaseWarBattlePanel", www.assetBundle.Load("BaseWarBattlePanel") as GameObject);

            Globe.allUiObject.Add("SmeltingPanel", www.assetBundle.Load("SmeltingPanel") as GameObject);
            Globe.allUiObject.Add("FestivalActivityPanel", www.assetBundle.Load("FestivalActivityPanel") as GameObject);
            Globe.allUiObject.Add("OpereteTipsPanel", www.assetBundle.Load("OpereteTipsPanel") as GameObject);
            Globe.allUiObject.Add("GetNewPetPanel", www.assetBundle.Load("GetNewPetPanel") as GameObject);
            Globe.allUiObject.Add("SkillNamePanel", www.assetBundle.Load("SkillNamePanel") as GameObject);
            Globe.allUiObject.Add("BigSkillNamePanel", www.assetBundle.Load("BigSkillNamePanel") as GameObject);
            Globe.allUiObject.Add("CharLevelUp", www.assetBundle.Load("CharLevelUp") as GameObject);
            Globe.allUiObject.Add("ActivityGuidePanel", www.assetBundle.Load("ActivityGuidePanel") as GameObject);
            Globe.allUiObject.Add("PlundSuccess", www.assetBundle.Load("PlundSuccess") as GameObject);
            // Unload(false) keeps these prefabs usable after the bundle is released, which the
            // cached entries in Globe.allUiObject depend on.
            www.assetBundle.Unload(false);

        }
        // Reached after each counted callback. Because requests run in order, this is true after
        // the UI bundle, the third download. If the config callback stopped early, the count stays
        // at 1 and the message is not sent from here.
        if (loadFileCount == 2)
        {
            gameObject.SendMessage("LoginCompleteController", "f899139df5e1059396431415e770c6dd");
        }
        
    }
    
    #endregion
    
}
