/*
 * Loads the game's JSON config files from Resources once in Awake into lookup tables, and serves
 * entries from them by code, name or id. The object survives scene loads and its instance is set
 * in Awake, so lookups through getInstance need that Awake to have run. Most getters return Clone
 * of the stored entry and null on a missing key, while GetCardDic, GetPropItemDataDic and
 * GetSceneBuffDic return the dictionaries themselves.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobalDic : MonoBehaviour
{
    private static GlobalDic instance = null;

    private Dictionary<string, MonsterItem> MonsterItemDic = new Dictionary<string, MonsterItem>();
    private Dictionary<string, YuanShi> YuanShiDic = new Dictionary<string, YuanShi>();
    private List<TaskItemInformation> TaskItemInformationList = new List<TaskItemInformation>();

    private Dictionary<int, Attribute> HeroAttributeDic = new Dictionary<int, Attribute>();

    private Dictionary<int, MonsterInformation> MonsterInformationDic = new Dictionary<int, MonsterInformation>();

    private Dictionary<int, BattelCard> BattelCardDic = new Dictionary<int, BattelCard>();
    private Dictionary<int, PropItemData> PropItemDataDic = new Dictionary<int, PropItemData>();
    private Dictionary<int, SceneBuff> SceneBuffDic = new Dictionary<int, SceneBuff>();
    private Dictionary<string, BattelBuff> BattelBuffDic = new Dictionary<string, BattelBuff>();
    /// <summary>
    /// Maps a buff name to its code in BattelBuffDic; it is passed to JsonIO.BattelBuffDic in Awake
    /// and is otherwise only read.
    /// </summary>
    private Dictionary<string, string> NameToDic = new Dictionary<string, string>();
    private Dictionary<string, WordKey> WordKeyDic = new Dictionary<string, WordKey>();
    public Dictionary<int, BattelCard> GetCardDic()
    {
        return BattelCardDic;
    }
    public Dictionary<int, PropItemData> GetPropItemDataDic()
    {
        return PropItemDataDic;
    }

    public Dictionary<int, SceneBuff> GetSceneBuffDic()
    {
        return SceneBuffDic;
    }


    /// <summary>
    /// Changes the stored entry itself rather than a Clone result, so it affects the entry that
    /// later lookups clone; an unknown code does nothing.
    /// </summary>
    public void AddBuffLevel(string code)
    {
        if (BattelBuffDic.ContainsKey(code))
        {
            BattelBuffDic[code].NowLevel = 1;
        }
    }

    /// <summary>
    /// 能不用这个尽量不用
    /// </summary>
    public BattelBuff GetBattelBuffByName(string name)
    {
        // Two lookups: name to code through NameToDic, then code to buff; a miss in either gives
        // null.
        if (NameToDic.ContainsKey(name))
        {
            if (BattelBuffDic.ContainsKey(NameToDic[name]))
            {
                return BattelBuffDic[NameToDic[name]].Clone();
            }
        }

        return null;

    }

    public WordKey GetWordKeyDicByName(string name)
    {
        if (WordKeyDic.ContainsKey(name))
        {
            return WordKeyDic[name].Clone();
        }
        return null;
    }

    /// <summary>
    /// Each block loads one TextAsset, reads request.asset right away and parses its text with the
    /// matching JsonIO method; a missing asset leaves txt null, so txt.text throws and the rest of
    /// Awake does not run.
    /// </summary>
    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this.gameObject);

        string str = string.Empty;

        ResourceRequest request = Resources.LoadAsync<TextAsset>("Config/HeroAttribute");
        TextAsset txt = request.asset as TextAsset;
        str = txt.text;
        HeroAttributeDic = JsonIO.AttributeDic(str);

        request = Resources.LoadAsync<TextAsset>("Config/BattelCardConfig");
        txt = request.asset as TextAsset;
        str = txt.text;
        BattelCardDic = JsonIO.BattelCardDic(str);

        request = Resources.LoadAsync<TextAsset>("Config/MonsterItemtConfig");
        txt = request.asset as TextAsset;
        str = txt.text;
        MonsterItemDic = JsonIO.MonsterItemDic(str);

        request = Resources.LoadAsync<TextAsset>("Config/QuanFaConfig");
        txt = request.asset as TextAsset;
        str = txt.text;
        // Must come after BattelCardConfig: the card table built there is passed in and the result
        // replaces it.
        BattelCardDic = JsonIO.QuanFadDic(str, BattelCardDic);

        request = Resources.LoadAsync<TextAsset>("Config/MonsterAIConfig");
        txt = request.asset as TextAsset;
        str = txt.text;
        MonsterInformationDic = JsonIO.MonsterInformationDic(str);

        request = Resources.LoadAsync<TextAsset>("Config/BattelBuffConfig");
        txt = request.asset as TextAsset;
        str = txt.text;
        // NameToDic is handed in alongside, and GetBattelBuffByName relies on both tables
        // together.
        BattelBuffDic = JsonIO.BattelBuffDic(str, NameToDic);

        request = Resources.LoadAsync<TextAsset>("Config/TaskItemInformationConfig");
        txt = request.asset as TextAsset;
        str = txt.text;
        TaskItemInformationList = JsonIO.TaskItemInformationList(str);

        request = Resources.LoadAsync<TextAsset>("Config/WordKeyConfig");
        txt = request.asset as TextAsset;
        str = txt.text;
        WordKeyDic = JsonIO.WordKeyDic(str);

        request = Resources.LoadAsync<TextAsset>("Config/SceneBuffConfig");
        txt = request.asset as TextAsset;
        str = txt.text;
        SceneBuffDic = JsonIO.SceneBuffDic(str);

        request = Resources.LoadAsync<TextAsset>("Config/PropItemDataConfig");
        txt = request.asset as TextAsset;
        str = txt.text;
        PropItemDataDic = JsonIO.PropItemDataDic(str);

        request = Resources.LoadAsync<TextAsset>("Config/YuanShiConfig");
        txt = request.asset as TextAsset;
        str = txt.text;
        YuanShiDic = JsonIO.YuanShiDic(str);
    }

    public static GlobalDic getInstance()
    {
        return instance;
    }

    /// <summary>
    /// Marks each task whose PlayerPrefs key "Achievement_" plus its ID holds 1 as passed, e.g. ID
    /// 7 reads "Achievement_7"; GetInt gives 0 for a missing key. Flags are only ever set to true
    /// here, and the stored list itself is returned, so callers see and can change the shared
    /// items.
    /// </summary>
    public List<TaskItemInformation> GetTaskItemInformationList()
    {
        for (int i = 0; i < TaskItemInformationList.Count; i++)
        {
            if (PlayerPrefs.GetInt("Achievement_" + TaskItemInformationList[i].ID) == 1)
            {
                TaskItemInformationList[i].IsPass = true;
            }
        }
        return TaskItemInformationList;
    }
    public MonsterItem MonsterItemDicByName(string name)
    {
        if (MonsterItemDic.ContainsKey(name))
        {
            return MonsterItemDic[name].Clone();
        }
        return null;
    }

    public YuanShi YuanShiDicByName(string code)
    {
        if (YuanShiDic.ContainsKey(code))
        {
            return YuanShiDic[code].Clone();
        }
        return null;
    }
    public PropItemData PropItemDataDicByCode(int code)
    {
        if (PropItemDataDic.ContainsKey(code))
        {
            return PropItemDataDic[code].Clone();
        }
        return null;
    }

    public MonsterInformation MonsterInformationByCode(int id)
    {
        if (MonsterInformationDic.ContainsKey(id))
        {
            return MonsterInformationDic[id].Clone();
        }
        return null;
    }
    public Attribute GetHeroAttributeByID(int id)
    {
        if (HeroAttributeDic.ContainsKey(id))
        {
            return HeroAttributeDic[id].Clone();
        }
        return null;
    }


    public BattelCard GetBattelCardByCode(int code)
    {
        if (BattelCardDic.ContainsKey(code))
        {
            return BattelCardDic[code].Clone();
        }
        else
        {
            // Unknown card codes are logged and give null, while the other getters return null
            // without logging.
            Debug.Log("不知别的卡片ID:" + code);
            return null;
        }
    }

    /// <summary>
    /// With LevelDontToZero false the Clone result gets NowLevel 0 before it is returned; the
    /// stored entry keeps its level.
    /// </summary>
    public BattelBuff GetBattelBuffByCode(string code, bool LevelDontToZero = true)
    {
        if (BattelBuffDic.ContainsKey(code))
        {
            if (LevelDontToZero)
            {
                return BattelBuffDic[code].Clone();
            }
            else
            {
                BattelBuff buff = BattelBuffDic[code].Clone();
                buff.NowLevel = 0;
                return buff;
            }
        }
        return null;
    }

    public SceneBuff GetSceneBuffDicByCode(int code)
    {
        if (SceneBuffDic.ContainsKey(code))
        {
            return SceneBuffDic[code].Clone();
        }
        return null;
    }
}
