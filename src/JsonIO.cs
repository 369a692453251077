/*
 * Turns JSON configuration text into the game's lookup tables. Each loader parses the whole text
 * with SimpleJson, treats it as one object whose entries are objects themselves, and builds one
 * record per entry. It usually takes the entry name as the record's code or name and reads every
 * field through the Get*KeyValue helpers. Those helpers log a warning and fall back to false, 0 or
 * an empty string when a field is missing or null, so a sparse table still loads. Records are
 * stored with Dictionary.Add, so a repeated key throws and stops the load, and BattelBuffDic also
 * fills a name-to-code map owned by the caller.
 */
using SimpleJson;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 读取配置表类
/// </summary>
public class JsonIO
{
    /// <summary>
    /// Adds one card per entry into the dictionary the caller passes in and returns that same
    /// instance rather than a new one, so the caller's dictionary must exist and any CardID already
    /// in it makes Add throw. Card type, keyword, grade limit and current limit are fixed here
    /// instead of being read from the entry.
    /// </summary>
    public static Dictionary<int, BattelCard> QuanFadDic(string configData, Dictionary<int, BattelCard> BattelCardDic)
    {
        // The cast throws InvalidCastException unless the top level of the text is a JSON object;
        // the cast of each entry value below likewise requires every entry to be an object.
        JsonObject parsedObj = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(configData);
        foreach (KeyValuePair<string, object> kv in parsedObj)
        {
            JsonObject j_obj = (JsonObject)kv.Value;
            BattelCard card = new BattelCard();
            card.CardCode = kv.Key;

            card.CardName = GetStringKeyValue(j_obj, "CardName");
            card.ImageStr = GetStringKeyValue(j_obj, "ImageStr");
            card.Energy = GetIntKeyValue(j_obj, "Energy");
            card.Pinzhi = GetStringKeyValue(j_obj, "Pinzhi");
            card.CardID = GetIntKeyValue(j_obj, "CardID");
            card.UpgradeEnergy = GetIntKeyValue(j_obj, "UpgradeEnergy");
            card.OrdinaryValue = GetIntKeyValue(j_obj, "OrdinaryValue");
            card.UpgradeValue = GetIntKeyValue(j_obj, "UpgradeValue");
            card.OrdinaryBuff = GetStringKeyValue(j_obj, "OrdinaryBuff");
            card.UpgradeBuff = GetStringKeyValue(j_obj, "UpgradeBuff");
            card.CardMoney = GetIntKeyValue(j_obj, "CardMoney");

            // The QuanFa fields go into their own object, which is attached to the card and also
            // handed to GetQuanFa.Change.
            QuanFa quanfa = new QuanFa();
            quanfa.Zhuti = GetStringKeyValue(j_obj, "Zhuti");
            quanfa.QuanFaType = GetStringKeyValue(j_obj, "QuanFaType");
            quanfa.QuanFaOrdinaryValue = GetIntKeyValue(j_obj, "QuanFaOrdinaryValue");
            quanfa.QuanFaUpgradeValue = GetIntKeyValue(j_obj, "QuanFaUpgradeValue");
            quanfa.QuanFaOrdinaryBuff = GetStringKeyValue(j_obj, "QuanFaOrdinaryBuff");
            quanfa.QuanFaUpgradeBuff = GetStringKeyValue(j_obj, "QuanFaUpgradeBuff");
            card.CardType = "攻击牌";
            card.GradeLimit = 1;
            card.NowLimit = 0;
            card.Keyword = "秘籍";
            card.QuanFa = quanfa;
            // Runs only after every field above is set, so Change sees the finished card; its
            // return value replaces the local card, and that returned card is the one stored.
            card = GetQuanFa.Change(card, quanfa);
            // Keyed by the stored card's CardID; two entries that both lack CardID fall back to 0
            // and the second Add throws ArgumentException.
            BattelCardDic.Add(card.CardID, card);
        }

        return BattelCardDic;
    }


    /// <summary>
    /// Keyed by the entry name, which also becomes the item's Name; Value and Rule fall back to 0
    /// and an empty string when absent.
    /// </summary>
    public static Dictionary<string, MonsterItem> MonsterItemDic(string configData)
    {
        Dictionary<string, MonsterItem> dic = new Dictionary<string, MonsterItem>();

        JsonObject parsedObj = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(configData);
        foreach (KeyValuePair<string, object> kv in parsedObj)
        {
            JsonObject j_obj = (JsonObject)kv.Value;
            MonsterItem item = new MonsterItem();
            item.Name = kv.Key;
            item.Value = GetIntKeyValue(j_obj, "Value");
            item.Rule = GetStringKeyValue(j_obj, "Rule");
            dic.Add(item.Name, item);
        }

        return dic;
    }

    /// <summary>
    ///  人物类型，TXT的文件
    /// </summary>
    public static Dictionary<int, Attribute> AttributeDic(string configData)
    {
        Dictionary<int, Attribute> dic = new Dictionary<int, Attribute>();

        JsonObject parsedObj = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(configData);
        foreach (KeyValuePair<string, object> kv in parsedObj)
        {
            JsonObject j_obj = (JsonObject)kv.Value;
            Attribute attr = new Attribute();
            // The entry name goes to Code, but the table is keyed by the numeric ID field below,
            // so two entries without ID both map to 0 and the second Add throws.
            attr.Code = kv.Key;
            attr.ID = GetIntKeyValue(j_obj, "ID");
            attr.Name = GetStringKeyValue(j_obj, "Name");
            attr.Max_hp = GetIntKeyValue(j_obj, "Max_hp");
            attr.Image = GetStringKeyValue(j_obj, "Image");
            attr.InitMoney = GetIntKeyValue(j_obj, "InitMoney");
            attr.shengpin = GetStringKeyValue(j_obj, "shengpin");
            attr.jineng = GetStringKeyValue(j_obj, "jineng");

            dic.Add(attr.ID, attr);
        }

        return dic;
    }

    /// <summary>
    ///  战斗卡牌：CardBattle.TXT
    /// </summary>
    public static Dictionary<int, BattelCard> BattelCardDic(string configData)
    {
        Dictionary<int, BattelCard> dic = new Dictionary<int, BattelCard>();

        JsonObject parsedObj = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(configData);
        foreach (KeyValuePair<string, object> kv in parsedObj)
        {
            JsonObject j_obj = (JsonObject)kv.Value;
            BattelCard card = new BattelCard();
            card.CardCode = kv.Key;
            // Parsed as a bool, so only a JSON true or the text true in any letter case gives
            // true; other text such as 1 gives false.
            card.IsAttack = GetBoolKeyValue(j_obj, "IsAttack");
            card.CardID = GetIntKeyValue(j_obj, "CardID");
            card.CardName = GetStringKeyValue(j_obj, "CardName");
            card.Introduce = GetStringKeyValue(j_obj, "Introduce");
            card.UpgradeIntroduce = GetStringKeyValue(j_obj, "UpgradeIntroduce");
            card.ImageStr = GetStringKeyValue(j_obj, "ImageStr");
            card.GradeLimit = 1;
            card.Energy = GetIntKeyValue(j_obj, "Energy");
            card.NowLimit = 0;
            card.Hero = GetStringKeyValue(j_obj, "Hero");
            try
            {
                // Enum.Parse throws ArgumentException on the empty string a missing field yields,
                // and on an unknown or differently cased name. The catch turns both into
                // CardTarget.Not instead of failing the load. A numeric string is accepted as the
                // underlying value.
                card.CardTarget = (CardTarget)Enum.Parse(typeof(CardTarget), GetStringKeyValue(j_obj, "CardTarget"));
            }
            catch (Exception)
            {
                card.CardTarget = CardTarget.Not;
            }
            card.CardType = GetStringKeyValue(j_obj, "CardType");
            card.OrdinaryValue = GetIntKeyValue(j_obj, "OrdinaryValue");
            card.UpgradeValue = GetIntKeyValue(j_obj, "UpgradeValue");
            card.OrdinaryBuff = GetStringKeyValue(j_obj, "OrdinaryBuff");
            card.UpgradeBuff = GetStringKeyValue(j_obj, "UpgradeBuff");
            card.UpgradeEnergy = GetIntKeyValue(j_obj, "UpgradeEnergy");
            card.CardMoney = GetIntKeyValue(j_obj, "CardMoney");
            card.Keyword = GetStringKeyValue(j_obj, "Keyword");
            card.Pinzhi = GetStringKeyValue(j_obj, "Pinzhi");
            // Cards from this table carry no QuanFa object, unlike the ones QuanFadDic builds.
            card.QuanFa = null;
            dic.Add(card.CardID, card);
        }

        return dic;
    }

    /// <summary>
    /// 关键字配置TXT数据：BattelKeyWord.TXT
    /// </summary>
    public static Dictionary<string, WordKey> WordKeyDic(string configData)
    {
        Dictionary<string, WordKey> dic = new Dictionary<string, WordKey>();

        JsonObject parsedObj = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(configData);
        foreach (KeyValuePair<string, object> kv in parsedObj)
        {
            JsonObject j_obj = (JsonObject)kv.Value;
            WordKey word = new WordKey();
            // The entry name is not used; the table is keyed by the KeyName field, so two entries
            // that both lack KeyName get the same fallback key and the second Add throws.
            word.Introduce = GetStringKeyValue(j_obj, "Introduce");
            word.KeyName = GetStringKeyValue(j_obj, "KeyName");
            dic.Add(word.KeyName, word);
        }

        return dic;
    }

    /// <summary>
    /// 章节通关条件
    /// </summary>
    public static List<TaskItemInformation> TaskItemInformationList(string configData)
    {
        List<TaskItemInformation> tasks = new List<TaskItemInformation>();

        JsonObject parsedObj = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(configData);

        foreach (KeyValuePair<string, object> kv in parsedObj)
        {
            JsonObject j_obj = (JsonObject)kv.Value;
            TaskItemInformation task = new TaskItemInformation();
            // The entry name must be an integer: int.Parse throws FormatException on text like a1
            // and OverflowException beyond int range, which aborts the whole list.
            task.ID = int.Parse(kv.Key);
            task.Head = GetStringKeyValue(j_obj, "Head");
            task.Text = GetStringKeyValue(j_obj, "Text");
            // Every task starts unfinished; IsPass is never read from the table.
            task.IsPass = false;
            tasks.Add(task);
        }

        return tasks;
    }

    /// <summary>
    /// 怪物信息
    /// </summary>
    public static Dictionary<int, MonsterInformation> MonsterInformationDic(string configData)
    {
        Dictionary<int, MonsterInformation> dic = new Dictionary<int, MonsterInformation>();

        JsonObject parsedObj = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(configData);
        foreach (KeyValuePair<string, object> kv in parsedObj)
        {
            JsonObject j_obj = (JsonObject)kv.Value;
            MonsterInformation monster = new MonsterInformation();
            monster.ID = GetIntKeyValue(j_obj, "ID");
            monster.MaxHP = GetIntKeyValue(j_obj, "MaxHP");
            monster.MonsterCode = kv.Key;
            try
            {
                // A missing or unknown ItemType name throws inside Enum.Parse and falls back to
                // ItemType.Monster.
                monster.Type = (ItemType)Enum.Parse(typeof(ItemType), GetStringKeyValue(j_obj, "ItemType"));
            }
            catch (Exception)
            {
                monster.Type = ItemType.Monster;
            }

            monster.AttackType_1 = GetStringKeyValue(j_obj, "AttackType_1");
            monster.AttackIntroduce_1 = GetStringKeyValue(j_obj, "AttackIntroduce_1");
            // The AttackValue_n fields are read as text, so whatever format the table uses reaches
            // MonsterInformation unparsed.
            monster.AttackValue_1 = GetStringKeyValue(j_obj, "AttackValue_1");

            monster.AttackType_2 = GetStringKeyValue(j_obj, "AttackType_2");
            monster.AttackIntroduce_2 = GetStringKeyValue(j_obj, "AttackIntroduce_2");
            monster.AttackValue_2 = GetStringKeyValue(j_obj, "AttackValue_2");

            monster.AttackType_3 = GetStringKeyValue(j_obj, "AttackType_3");
            monster.AttackIntroduce_3 = GetStringKeyValue(j_obj, "AttackIntroduce_3");
            monster.AttackValue_3 = GetStringKeyValue(j_obj, "AttackValue_3");

            monster.AttackType_4 = GetStringKeyValue(j_obj, "AttackType_4");
            monster.AttackIntroduce_4 = GetStringKeyValue(j_obj, "AttackIntroduce_4");
            monster.AttackValue_4 = GetStringKeyValue(j_obj, "AttackValue_4");

            monster.AttackName_1 = GetStringKeyValue(j_obj, "AttackName_1");
            monster.AttackName_2 = GetStringKeyValue(j_obj, "AttackName_2");
            monster.AttackName_3 = GetStringKeyValue(j_obj, "AttackName_3");
            monster.AttackName_4 = GetStringKeyValue(j_obj, "AttackName_4");
            monster.StartBuff = GetStringKeyValue(j_obj, "StartBuff");
            // Unlike the attack values, the difficulty fields go through integer parsing, so text
            // that is not a whole number becomes 0 with a warning.
            monster.Difficulty_HP = GetIntKeyValue(j_obj, "Difficulty_HP"); 
            monster.Difficulty_Attack = GetIntKeyValue(j_obj, "Difficulty_Attack"); 
            monster.Round = GetStringKeyValue(j_obj, "Round");
            monster.Difficulty_Buff = GetStringKeyValue(j_obj, "Difficulty_Buff");
            // Keyed by the ID field, not by the entry name stored in MonsterCode.
            dic.Add(monster.ID, monster);
        }

        return dic;
    }

    /// <summary>
    /// 元石道具类型配置表
    /// </summary>
    public static Dictionary<int, YuanShiProp> YuanShiPropDic(string configData)
    {
        Dictionary<int, YuanShiProp> dic = new Dictionary<int, YuanShiProp>();

        JsonObject parsedObj = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(configData);
        foreach (KeyValuePair<string, object> kv in parsedObj)
        {
            JsonObject j_obj = (JsonObject)kv.Value;
            YuanShiProp prop = new YuanShiProp();
            // The entry name is the prop name, while the table below is keyed by the numeric
            // PropCode.
            prop.PropName = kv.Key;
            prop.PropCode = GetIntKeyValue(j_obj, "PropCode");
            dic.Add(prop.PropCode, prop);
        }

        return dic;
    }

    /// <summary>
    /// 元石配置表
    /// </summary>
    public static Dictionary<string, YuanShi> YuanShiDic(string configData)
    {
        Dictionary<string, YuanShi> dic = new Dictionary<string, YuanShi>();

        JsonObject parsedObj = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(configData);
        foreach (KeyValuePair<string, object> kv in parsedObj)
        {
            JsonObject j_obj = (JsonObject)kv.Value;
            YuanShi yuanshi = new YuanShi();
            // The entry name is both Name and the dictionary key for this table.
            yuanshi.Name = kv.Key;
            yuanshi.YuanShiCode = GetIntKeyValue(j_obj, "YuanShiCode");
            yuanshi.Quality = GetStringKeyValue(j_obj, "Quality");
            yuanshi.Money = GetIntKeyValue(j_obj, "Money");
            yuanshi.BaseIntroduce = GetStringKeyValue(j_obj, "BaseIntroduce");
            yuanshi.image = GetStringKeyValue(j_obj, "image");
            // Every stone starts unsold.
            yuanshi.IsSellOut = false;
            dic.Add(yuanshi.Name, yuanshi);
        }

        return dic;
    }

    /// <summary>
    /// 道具信息库ALllProp.TXT
    /// </summary>
    public static Dictionary<int, PropItemData> PropItemDataDic(string configData)
    {
        Dictionary<int, PropItemData> dic = new Dictionary<int, PropItemData>();

        JsonObject parsedObj = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(configData);
        foreach (KeyValuePair<string, object> kv in parsedObj)
        {
            JsonObject j_obj = (JsonObject)kv.Value;
            PropItemData prop = new PropItemData();
            // Code comes from the entry name, but the record is keyed by PropID, read last.
            prop.Code = kv.Key;
         
            prop.Introduce = GetStringKeyValue(j_obj, "Introduce");

 
            prop.Name = GetStringKeyValue(j_obj, "Name");
            prop.TypeValue = GetStringKeyValue(j_obj, "TypeValue");
   
            prop.PropMoney = GetIntKeyValue(j_obj, "PropMoney");
  
            prop.ImageStr = GetStringKeyValue(j_obj, "ImageStr");
           
            prop.UserByBattel = GetStringKeyValue(j_obj, "UserByBattel");
 
            prop.UserByMain = GetStringKeyValue(j_obj, "UserByMain");

            prop.Quality = GetStringKeyValue(j_obj, "Quality");
  
            prop.PropID = GetIntKeyValue(j_obj, "PropID");
            dic.Add(prop.PropID, prop);
        }

        return dic;
    }

    /// <summary>
    /// 场景BUFF配置文件：ALLBuffconfig.TXT
    /// </summary>
    public static Dictionary<int, SceneBuff> SceneBuffDic(string configData)
    {
        Dictionary<int, SceneBuff> dic = new Dictionary<int, SceneBuff>();

        JsonObject parsedObj = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(configData);

        foreach (KeyValuePair<string, object> kv in parsedObj)
        {
            JsonObject j_obj = (JsonObject)kv.Value;
            SceneBuff buff = new SceneBuff();
            buff.BuffCode = kv.Key;

            buff.BuffNumber = GetIntKeyValue(j_obj, "BuffNumber");

            buff.Money = GetIntKeyValue(j_obj, "Money");

            buff.BuffName = GetStringKeyValue(j_obj, "BuffName");

            buff.UpgradeBuffName = GetStringKeyValue(j_obj, "UpgradeBuffName");

            buff.Introduce = GetStringKeyValue(j_obj, "Introduce");

            buff.OrdinaryBuff = GetStringKeyValue(j_obj, "OrdinaryBuff");

            buff.UpgradeIntroduce = GetStringKeyValue(j_obj, "UpgradeIntroduce");

            buff.ImageStr = GetStringKeyValue(j_obj, "ImageStr");

            buff.BuffGrade = GetStringKeyValue(j_obj, "BuffGrade");

            buff.Type = GetStringKeyValue(j_obj, "Type");

            buff.BattelEvent = GetStringKeyValue(j_obj, "BattelEvent");
            // Value is a runtime counter and always starts at 0 rather than coming from the table.
            buff.Value = 0;
            buff.CombatTrigger = GetStringKeyValue(j_obj, "CombatTrigger");
            // Keyed by BuffNumber, the same number RandomManager.GetScenebuff draws and compares
            // against the shop's SceneBuff list.
            dic.Add(buff.BuffNumber, buff);
        }

        return dic;
    }

    /// <summary>
    /// 战斗BUFF 配置表:ALLBattelBuffconfig.TXT
    /// </summary>
    public static Dictionary<string, BattelBuff> BattelBuffDic(string configData, Dictionary<string, string> dic)
    {
        // Builds two views at once: the returned table keyed by BuffCode, and the caller's dic,
        // which gets BuffName mapped to BuffCode. The caller's map must not already hold any of
        // these names, and two buffs with the same name throw on the second insert into dic after
        // that buff has already entered result.
        Dictionary<string, BattelBuff> result = new Dictionary<string, BattelBuff>();

        JsonObject parsedObj = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(configData);
        foreach (KeyValuePair<string, object> kv in parsedObj)
        {
            JsonObject j_obj = (JsonObject)kv.Value;
            BattelBuff buff = new BattelBuff();
            buff.BuffCode = kv.Key;
            buff.BuffName = GetStringKeyValue(j_obj, "BuffName");
            buff.UpgradeBuffName = GetStringKeyValue(j_obj, "UpgradeBuffName");
            buff.Introduce = GetStringKeyValue(j_obj, "Introduce");
            buff.UpgradeIntroduce = GetStringKeyValue(j_obj, "UpgradeIntroduce");
            // The two values are read as floats, unlike the integer card values elsewhere in this
            // class.
            buff.OrdinaryValue = GetFloatKeyValue(j_obj, "OrdinaryValue");
            buff.UpgradeValue = GetFloatKeyValue(j_obj, "UpgradeValue");
            buff.TongJi = GetStringKeyValue(j_obj, "TongJi");
            buff.ImageStr = GetStringKeyValue(j_obj, "ImageStr");
            buff.AllBatell = GetBoolKeyValue(j_obj, "AllBatell");
            buff.RoundUnit = GetStringKeyValue(j_obj, "RoundUnit");
            // time, value and NowLevel are runtime state and always start at 0.
            buff.time = 0;
            buff.value = 0;
            buff.NowLevel = 0;
            result.Add(buff.BuffCode, buff);
            dic.Add(buff.BuffName, buff.BuffCode);
        }

        return result;
    }

    /// <summary>
    /// bool.TryParse ignores case, so a JSON true, which ToString turns into True, and the text
    /// true both give true. Any other text gives false with no warning, because only a missing or
    /// null field is logged.
    /// </summary>
    public static bool GetBoolKeyValue(JsonObject obj, string key)
    {
        if (obj.ContainsKey(key) && obj[key] != null)
        {
            bool result;
            bool.TryParse(obj[key].ToString(), out result);
            return result;
        }
        else
        {
            Debug.LogWarning("JsonObject中" + key + "不存在或等于null，json:" + obj);

        }


        return false;
    }

    /// <summary>
    /// Same pattern as the bool reader: text that float.TryParse rejects leaves result at 0 with no
    /// warning.
    /// </summary>
    public static float GetFloatKeyValue(JsonObject obj, string key)
    {
        if (obj.ContainsKey(key) && obj[key] != null)
        {
            float result;
            float.TryParse(obj[key].ToString(), out result);
            return result;
        }
        else
        {
            Debug.LogWarning("JsonObject中" + key + "不存在或等于null，json:" + obj);

        }


        return 0;
    }
    /// <summary>
    /// A present value goes to ParseToInt, so a fractional number such as 1.5 is rejected there
    /// with its own warning and becomes 0; a missing or null field gets the warning here instead.
    /// </summary>
    public static int GetIntKeyValue(JsonObject obj, string key)
    {
        if (obj.ContainsKey(key) && obj[key] != null)
        {
            return ParseToInt(obj[key].ToString());
        }
        else
        {
            Debug.LogWarning("JsonObject中" + key + "不存在或等于null，json:" + obj);

        }


        return 0;
    }

    /// <summary>
    /// Any present value is turned into text with ToString, so a numeric field comes back as its
    /// digits. The empty-string fallback is what the Enum.Parse callers pass into their catch.
    /// </summary>
    public static string GetStringKeyValue(JsonObject obj, string key)
    {
        if (obj.ContainsKey(key) && obj[key] != null)
        {
            return obj[key].ToString();
        }
        else
        {
            Debug.LogWarning("JsonObject中" + key + "不存在或等于null，json:" + obj);
        }



        return string.Empty;
    }

    /// <summary>
    /// Blank or whitespace-only text returns 0 with no warning. Other text goes to int.TryParse,
    /// which allows surrounding spaces and a sign, so " -12 " gives -12. Text like abc or 1.5, or a
    /// number past int range such as 3000000000, logs a warning and returns 0. A null str throws on
    /// Trim.
    /// </summary>
    public static int ParseToInt(string str)
    {
        int result = 0;
        if (str.Trim().Length < 1)
        {
            return result;
        }
        if (int.TryParse(str, out result))
        {
            return result;
        }

        Debug.LogWarning("string数据" + str + "转换int失败，返回默认值0");

        return 0;
    }

}
