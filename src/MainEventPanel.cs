/*
 * Drives the map's event panel. ShowCityEventPanel and ToMain switch between the city and the map;
 * ToMain also closes the encounter panel and hands movement back to MoveManager. ShowJiYuan draws
 * a big or small encounter with RandomManager, stores a filled-in copy in nowbig or nowsmall, and
 * lays out the panel. FinishBack_Big, Btn1_Small and Btn2_Small then read that stored copy, so
 * ShowJiYuan has to run first. The technique builder is opened by gongfapanelShow, which resets
 * its fields; InitStep rebuilds the grid at each step, AddEnergy and the Set methods gather the
 * choices, and step 10 turns them into a card.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The map's event panel: the city, the encounters (机缘) and the self-made technique builder.
/// </summary>
public class MainEventPanel : MonoBehaviour
{
    /// <summary>
    /// Awake sets this, so getInstance gives null until this component has woken, and a later
    /// instance's Awake replaces it.
    /// </summary>
    private static MainEventPanel instance;

    public static MainEventPanel getInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    public GameObject CityPanel;     //城市面板
    public GameObject JiYuanPanel;   //机缘面板
    /// <summary>
    /// Only ShowCityEventPanel and ToMain change this flag; IsInCity reports it.
    /// </summary>
    private bool isincity = false;   //是否在城市中

    public bool IsInCity()
    {
        return isincity;
    }

    /// <summary>
    /// 进入城市
    /// </summary>
    public void ShowCityEventPanel()
    {
        isincity = true;
        CityPanel.SetActive(true);
    }

    /// <summary>
    /// 离开城市和机缘，回到大地图
    /// </summary>
    public void ToMain()
    {
        // ToMain hides both panels whichever one was open, then gives control back to map
        // movement.
        isincity = false;
        CityPanel.SetActive(false);
        JiYuanPanel.SetActive(false);
        MoveManager.getInstance().ToMove();
    }

    /// <summary>
    /// 隐去地图上的普通怪物（宝物仙人眷顾）：怪物格子如同走过一样，模型消失，变回道路
    /// </summary>
    public void HideGuaiwu()
    {
        List<ItemInformation> savedItems;
        try
        {
            savedItems = MoveManager.getInstance().GetSaveList();
        }
        catch (Exception)
        {
            // 读档时宝物先于地图载入，此时还没有地图
            return;
        }
        // Only Monster tiles are touched. Each tile's ItemGoToRount runs as its own coroutine on
        // this component, so all of them advance together.
        for (int i = 0; i < savedItems.Count; i++)
        {
            if (savedItems[i].ItemType == ItemType.Monster)
            {
                // GetObjs finds the map object at the saved tile's x, y coordinates.
                StartCoroutine(ItemManager.getInstance().ItemGoToRount(MoveManager.getInstance().GetObjs(savedItems[i].x, savedItems[i].y)));
            }
        }
    }

    public UISprite jiyuanimage;
    public UILabel jiyuanname;
    public UILabel jiyuantalk;
    //大机缘的奖励行
    public List<JiYuan_JiangShangItem> jiangshanglist;
    //小机缘的两个按钮
    public GameObject jiyuanbtn;
    public UILabel btn1label;
    public UILabel btn2label;

    /// <summary>
    /// Both stay null until ShowJiYuan sets them. They hold copies of the table entries, so filling
    /// in rewards never alters the tables below.
    /// </summary>
    private JiYuanItem_Big nowbig;   //当前的大机缘
    private JiYuanItem_Small nowsmall;   //当前的小机缘

    /// <summary>
    /// The big encounters: each offers one card, one relic and one item drawn from the floor's
    /// pools, free or at their shop price.
    /// </summary>
    private List<JiYuanItem_Big> JiYuanBigList = new List<JiYuanItem_Big>()
    {
        new JiYuanItem_Big() { image = "herohead_fengbaozhiling_84", modelname = "隐世高人", talk = "少侠与老夫有缘，这几件东西任选其一，拿去吧。", overtalk = "好生用它，江湖路远，后会有期。", propitem = new JiYuanProp() { isneedmoney = false } },
        new JiYuanItem_Big() { image = "herohead_aotiankuangzhan_84", modelname = "云游商人", talk = "走过路过不要错过，都是好东西，少侠看上哪件？", overtalk = "承蒙惠顾，少侠慢走。", propitem = new JiYuanProp() { isneedmoney = true } },
    };

    /// <summary>
    /// The small encounters. type is what btn1 gives (1 time stone, 2 relic, 3 card, 4 item) for
    /// needmoney gold; returntype is what btn2 gives: 1 the reply returntalk2_1 only, 2 the reply
    /// returntalk2_2 and a fight with the monster monstercode.
    /// </summary>
    private List<JiYuanItem_Small> JiYuanSmallList = new List<JiYuanItem_Small>()
    {
        new JiYuanItem_Small() { image = "herohead_leidianzhizhu_84", modelname = "石匠", activetalk = "我这有一块普通时空石，五十两卖给少侠，要不要？", btn1 = "购买", btn2 = "不要", returntalk1 = "少侠好眼力，快打开看看。", returntalk2_1 = "不识货，罢了罢了。", type = 1, needmoney = 50, returntype = 1 },
        new JiYuanItem_Small() { image = "mercenaryhead_bingshuangnvhuang_84", modelname = "落难侠女", activetalk = "多谢少侠出手相救，这件宝物就送给你吧。", btn1 = "收下", btn2 = "不必了", returntalk1 = "宝物赠英雄，后会有期。", returntalk2_1 = "少侠高义，后会有期。", type = 2, needmoney = 0, returntype = 1 },
        new JiYuanItem_Small() { image = "herohead_jinglingwang_84", modelname = "醉酒刀客", activetalk = "陪我喝一杯，这本秘籍就送你；不喝，就陪我练练刀！", btn1 = "喝一杯", btn2 = "不喝", returntalk1 = "痛快！秘籍拿去。", returntalk2_2 = "不给面子？看刀！", type = 3, needmoney = 0, returntype = 2 },
        new JiYuanItem_Small() { image = "npchead_xieeyoulong_84", modelname = "药童", activetalk = "师父让我把这颗丹药送给有缘人，少侠可愿收下？", btn1 = "收下", btn2 = "婉拒", returntalk1 = "少侠保重。", returntalk2_1 = "那我再去寻别的有缘人。", type = 4, needmoney = 0, returntype = 1 },
    };

    /// <summary>
    /// 触发机缘：由随机种子抽取大机缘或小机缘，奖励按当前层数抽取
    /// </summary>
    public void ShowJiYuan(Item item)
    {
        // randtype is the current floor number, passed to each RandomManager draw to pick which
        // pool the rewards come from.
        int randtype = MainSceneManager.getInstance().GetCengshu();
        JiYuanPanel.SetActive(true);
        // A draw of 0 gives a big encounter; any other result gives a small one.
        if (RandomManager.getInstance().RandomRange(0, 2) == 0)
        {
            // Clone is shallow, so the drawn offers go into a new JiYuanProp, not the list's own.
            nowbig = JiYuanBigList[RandomManager.getInstance().RandomRange(0, JiYuanBigList.Count)].Clone();
            JiYuanProp prop = new JiYuanProp();
            prop.isneedmoney = nowbig.propitem.isneedmoney;
            prop.card = new List<BattelCard>();
            // The card, relic and item are each drawn as a code from the floor's pool and then
            // resolved through GlobalDic.
            prop.card.Add(GlobalDic.getInstance().GetBattelCardByCode(RandomManager.getInstance().GetBattelCard(0, randtype)));
            prop.buff = new List<SceneBuff>();
            prop.buff.Add(GlobalDic.getInstance().GetSceneBuffDicByCode(RandomManager.getInstance().GetScenebuff(0, randtype)));
            prop.PropItem = new List<PropItemData>();
            prop.PropItem.Add(GlobalDic.getInstance().PropItemDataDicByCode(RandomManager.getInstance().GetProp(0, randtype)));
            nowbig.propitem = prop;

            jiyuanimage.spriteName = nowbig.image;
            jiyuanname.text = nowbig.modelname;
            jiyuantalk.text = nowbig.talk;
            // A big encounter shows the reward rows and hides the two-button block; the small
            // branch below does the reverse.
            jiyuanbtn.SetActive(false);
            // Rows 0 to 2 are filled below, so jiangshanglist needs at least three entries. Any
            // extra rows are shown without being initialised.
            for (int i = 0; i < jiangshanglist.Count; i++)
            {
                jiangshanglist[i].gameObject.SetActive(true);
            }
            //依次是卡牌、宝物、道具，收费时按商店的价格
            jiangshanglist[0].Init(prop.card[0], null, null, prop.isneedmoney ? prop.card[0].CardMoney : 0, 1);
            jiangshanglist[1].Init(null, prop.buff[0], null, prop.isneedmoney ? prop.buff[0].Money : 0, 2);
            jiangshanglist[2].Init(null, null, prop.PropItem[0], prop.isneedmoney ? prop.PropItem[0].PropMoney : 0, 3);
        }
        else
        {
            // Btn1_Small hands out every reward field that is not null. Here only the field
            // matching type is filled: 1 a time stone, 2 a relic, 3 a card, 4 an item.
            nowsmall = JiYuanSmallList[RandomManager.getInstance().RandomRange(0, JiYuanSmallList.Count)].Clone();
            if (nowsmall.type == 1)
            {
                // The time stone is found by its name and then passed with "putong" to
                // CityEventPanel.GetYuanShiRandom before being offered.
                nowsmall.yuanshi = GlobalDic.getInstance().YuanShiDicByName("普通时空石");
                CityEventPanel.getInstance().GetYuanShiRandom(nowsmall.yuanshi, "putong");
            }
            if (nowsmall.type == 2)
            {
                nowsmall.buff = GlobalDic.getInstance().GetSceneBuffDicByCode(RandomManager.getInstance().GetScenebuff(0, randtype));
            }
            if (nowsmall.type == 3)
            {
                nowsmall.card = GlobalDic.getInstance().GetBattelCardByCode(RandomManager.getInstance().GetBattelCard(0, randtype));
            }
            if (nowsmall.type == 4)
            {
                nowsmall.PropItem = GlobalDic.getInstance().PropItemDataDicByCode(RandomManager.getInstance().GetProp(0, randtype));
            }
            if (nowsmall.returntype == 2)
            {
                // The monster is drawn now and stored as text; JiYuanBattle parses it back with
                // int.Parse.
                nowsmall.monstercode = RandomManager.getInstance().GetMonsterIn(1).ID.ToString();
            }

            jiyuanimage.spriteName = nowsmall.image;
            jiyuanname.text = nowsmall.modelname;
            jiyuantalk.text = nowsmall.activetalk;
            for (int i = 0; i < jiangshanglist.Count; i++)
            {
                jiangshanglist[i].gameObject.SetActive(false);
            }
            jiyuanbtn.SetActive(true);
            btn1label.text = nowsmall.btn1;
            btn2label.text = nowsmall.btn2;
        }
    }

    /// <summary>
    /// 大机缘的奖励已领取：显示结束语，奖励行隐藏
    /// </summary>
    public void FinishBack_Big()
    {
        // Reads nowbig, so a big encounter must have been shown before this is called.
        jiyuantalk.text = nowbig.overtalk;
        for (int i = 0; i < jiangshanglist.Count; i++)
        {
            jiangshanglist[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 小机缘按钮1：付出needmoney金币，获得物品；金币不足时机缘不变
    /// </summary>
    public void Btn1_Small()
    {
        // When IsCanBuy refuses, nothing changes: the buttons and the offer stay, so the player
        // can still choose.
        if (!HeadPanelManager.getInstance().IsCanBuy(nowsmall.needmoney))
        {
            return;
        }
        // The buttons are hidden first, so one encounter's reward cannot be taken twice.
        jiyuanbtn.SetActive(false);
        jiyuantalk.text = nowsmall.returntalk1;
        if (nowsmall.yuanshi != null)
        {
            GetPropPanel.getInstance().ShowPanel(nowsmall.yuanshi);
        }
        if (nowsmall.buff != null)
        {
            HeadPanelManager.getInstance().AddSceneBuff(nowsmall.buff);
        }
        if (nowsmall.card != null)
        {
            // The card is added with a count of 1 and the card's own NowLimit.
            CardManager.getInstance().AddShouPai(nowsmall.card.CardID, 1, nowsmall.card.NowLimit);
        }
        if (nowsmall.PropItem != null)
        {
            PropPanelManager.getInstance().AddPropItem(nowsmall.PropItem);
        }
    }

    /// <summary>
    /// 小机缘按钮2：returntype 1 只回话，2 回话后与怪物战斗
    /// </summary>
    public void Btn2_Small()
    {
        // A returntype other than 1 or 2 only hides the buttons and leaves the opening line on
        // screen.
        jiyuanbtn.SetActive(false);
        if (nowsmall.returntype == 1)
        {
            jiyuantalk.text = nowsmall.returntalk2_1;
        }
        if (nowsmall.returntype == 2)
        {
            jiyuantalk.text = nowsmall.returntalk2_2;
            StartCoroutine(JiYuanBattle());
        }
    }

    private IEnumerator JiYuanBattle()
    {
        // The reply stays up a moment before the fight takes over the screen.
        yield return new WaitForSeconds(1f);
        JiYuanPanel.SetActive(false);
        // A record holding only the Monster type and the model ID stands in for a map tile, so the
        // battle scene change gets its monster without one.
        ItemInformation infr = new ItemInformation();
        infr.ItemType = ItemType.Monster;
        infr.BattelModelID = int.Parse(nowsmall.monstercode);
        StartCoroutine(SceenChangeManager.getInstance().ChangeScene_ToBattle(infr));
    }

    public GameObject gongfapanel;
    public UIGrid gongfagrid;
    /// <summary>
    /// The cost discount set by gongfapanelShow (0, 0.1, 0.2 or 0.3) and handed to every value row.
    /// </summary>
    private float ItemReduce;
    private string gongfaquality;
    /// <summary>
    /// The running total of row costs added through AddEnergy, rounded when the card is made.
    /// </summary>
    private float gongfaenergy;
    private BattelCard gongfacard;
    private QuanFa gongfaquanfa;

    // The kinds GetQuanFa knows: step 1 its QuanFaType values, step 3 its Zhuti values, step 5 its
    // OrdinaryBuff codes, each shown by the name its text gives.
    private string[] quanfatype_code = { "JiaShang", "JiaNeng", "ChouPai", "Liliang", "HuoLi", "JiZhi", "QiangJian", "HuJia" };
    /// <summary>
    /// Each name array runs parallel to the code array above it: index i of a name is the code at
    /// i. InitStep relies on this to turn the chosen name back into a code.
    /// </summary>
    private string[] quanfatype_name = { "伤害", "能量", "抽牌", "真气", "活力", "机智", "强健", "护甲" };
    private string[] zhuti_code = { "HuJia", "JiaNeng", "ChouPai", "DanShang", "QunShang", "DanShang_QuanNeng", "QunShang_QuanNeng" };
    private string[] zhuti_name = { "护甲", "能量", "抽牌", "伤害", "全体伤害", "全部能量伤害", "全部能量全体伤害" };
    private string[] buff_code = { "AddHarm_Attacker", "ReduceHarm_Defender", "AddHarm_Defender", "ReduceHarm_Attacker", "JingJi", "Liliang", "JianXue", "JiaXue", "JiaNeng", "HuoLi", "JiZhi", "QiangJian", "ChouPai", "TaXu" };
    private string[] buff_name = { "攻击强化", "防御强化", "破绽", "虚弱", "荆棘", "真气", "失去生命", "增加生命", "能量", "活力", "机智", "强健", "抽牌", "踏虚" };

    /// <summary>
    /// The rows a kind offers, three numbers a row: ordinary value, upgraded value, energy cost.
    /// </summary>
    private float[] GetMiJiValues(int step, string code)
    {
        // Step 2, the kind: damage and armour get 2/3 at cost 0.2 and 3/5 at cost 0.4; every other
        // kind gets 1/2 at 0.3 and 2/3 at 0.6.
        if (step == 2)
        {
            if (code == "JiaShang" || code == "HuJia")
            {
                return new float[] { 2, 3, 0.2f, 3, 5, 0.4f };
            }
            return new float[] { 1, 2, 0.3f, 2, 3, 0.6f };
        }
        // Step 4, the theme: energy and draw get small values at high cost (0.8 and 1.6); every
        // other theme gets 5/7 at 0.5 and 8/11 at 1.
        if (step == 4)
        {
            if (code == "JiaNeng" || code == "ChouPai")
            {
                return new float[] { 1, 2, 0.8f, 2, 3, 1.6f };
            }
            return new float[] { 5, 7, 0.5f, 8, 11, 1f };
        }
        // Any other step falls through to here; InitStep only calls this with step 6, the buff.
        // For JianXue the upgraded value is the smaller one (2 then 1, 3 then 2).
        if (code == "JianXue")
        {
            // Losing life gives energy back.
            return new float[] { 2, 1, -0.3f, 3, 2, -0.5f };
        }
        if (code == "JingJi" || code == "JiaXue")
        {
            return new float[] { 2, 3, 0.2f, 3, 5, 0.4f };
        }
        return new float[] { 1, 2, 0.3f, 2, 3, 0.6f };
    }

    /// <summary>
    /// Each row is a fresh copy of the prefab at path, placed under the builder's grid.
    /// </summary>
    private GameObject AddMiJiRow(string path)
    {
        GameObject row = GameObject.Instantiate((GameObject)Resources.Load(path, typeof(GameObject)));
        row.transform.parent = gongfagrid.transform;
        // Setting transform.parent keeps the world scale, so the local scale is set back to 1 to
        // show the row at the prefab's own size.
        row.transform.localScale = new Vector3(1, 1, 1);
        return row;
    }

    /// <summary>
    /// Makes the card from what the steps gathered; none when all six self-made cards are held.
    /// </summary>
    private void MakeZiChuang()
    {
        // A result of 0 means no card is made. Otherwise nub numbers the card: nub 3 gives code
        // "zichuang3" and ID 1003.
        int nub = CardManager.getInstance().GetZiChuangNub();
        if (nub != 0)
        {
            gongfacard.CardCode = "zichuang" + nub;
            gongfacard.CardID = 1000 + nub;
            gongfacard.CardName = "自创秘籍";
            gongfacard.ImageStr = "zichuang";
            gongfacard.Pinzhi = gongfaquality;
            // Math.Round rounds halves to even, so a total of 0.5 gives 0 and 1.5 gives 2, while
            // 1.4 gives 1.
            gongfacard.Energy = (int)Math.Round(gongfaenergy);
            // The 全部能量 themes spend all energy, as their text says: an X card.
            if (gongfaquanfa.Zhuti.Contains("QuanNeng"))
            {
                gongfacard.Energy = 250;
                gongfacard.UpgradeEnergy = 0;
            }
            gongfacard.CardType = "攻击牌";
            gongfacard.GradeLimit = 1;
            gongfacard.NowLimit = 0;
            gongfacard.Keyword = "秘籍";
            gongfacard.QuanFa = gongfaquanfa;
            // The card gets its final form from GetQuanFa.Change before CardManager stores it.
            CardManager.getInstance().AddZiChuang(GetQuanFa.Change(gongfacard, gongfaquanfa));
        }
        // The builder closes whether or not a card was made.
        gongfapanel.SetActive(false);
    }

    /// <summary>
    /// Opens the builder; the item's grade lowers the cost of every row.
    /// </summary>
    public void gongfapanelShow(string quality)
    {
        // The grade keys give the discount: "youxiu" 0.1, "shishi" 0.2, "chuanshuo" 0.3, anything
        // else 0.
        gongfaquality = quality;
        ItemReduce = 0f;
        if (quality == "youxiu")
        {
            ItemReduce = 0.1f;
        }
        if (quality == "shishi")
        {
            ItemReduce = 0.2f;
        }
        if (quality == "chuanshuo")
        {
            ItemReduce = 0.3f;
        }
        // Every opening starts from zero energy and a new card and QuanFa, so no choice from an
        // earlier build carries over.
        gongfaenergy = 0f;
        gongfacard = new BattelCard();
        gongfaquanfa = new QuanFa();
        gongfapanel.SetActive(true);
        InitStep(1, string.Empty);
    }

    /// <summary>
    /// Odd steps 1, 3, 5 list the kinds; even steps 2, 4, 6 the values of the kind named; step 7
    /// the upgrade discount; step 10 makes the card.
    /// </summary>
    public void InitStep(int step, string name)
    {
        // Clears the previous step's rows before this step's rows are built.
        for (int i = gongfagrid.transform.childCount - 1; i >= 0; i--)
        {
            GameObject.Destroy(gongfagrid.transform.GetChild(i).gameObject);
        }
        // names and codes stay null outside steps 1 to 6; steps 7 and 10 do not use them.
        string[] names = null;
        string[] codes = null;
        if (step == 1 || step == 2)
        {
            names = quanfatype_name;
            codes = quanfatype_code;
        }
        if (step == 3 || step == 4)
        {
            names = zhuti_name;
            codes = zhuti_code;
        }
        if (step == 5 || step == 6)
        {
            names = buff_name;
            codes = buff_code;
        }
        if (step == 1 || step == 3 || step == 5)
        {
            for (int i = 0; i < codes.Length; i++)
            {
                AddMiJiRow("Prefabs/UI/MiJiItem").GetComponent<MiJiItem>().InitLabel(i + 1, names[i], codes[i], step);
            }
        }
        if (step == 2 || step == 4 || step == 6)
        {
            // name is the display name picked at the step before. For example, step 2 with "护甲"
            // finds index 7, so the code is "HuJia", and GetMiJiValues returns {2, 3, 0.2, 3, 5,
            // 0.4}. A name not in the array gives index -1, and the lookup throws.
            string code = codes[Array.IndexOf(names, name)];
            float[] values = GetMiJiValues(step, code);
            // Three numbers make one row, so six values give rows 1 and 2: (2, 3, 0.2) and (3, 5,
            // 0.4) in the example above.
            for (int i = 0; i < values.Length / 3; i++)
            {
                AddMiJiRow("Prefabs/UI/MiJiValueItem").GetComponent<MiJiValueItem>().Iinit(i + 1, code, values[i * 3], values[i * 3 + 1], values[i * 3 + 2], ItemReduce, step);
            }
        }
        if (step == 7)
        {
            AddMiJiRow("Prefabs/UI/MiJiValueItem").GetComponent<MiJiValueItem>().InitSpecial(1, ItemReduce);
        }
        if (step == 10)
        {
            // Steps 8 and 9, and any step number not handled here, only clear the grid.
            MakeZiChuang();
        }
        // repositionNow asks NGUI's UIGrid to lay out its children again.
        gongfagrid.repositionNow = true;
    }

    public void AddEnergy(float cost, bool isUpgrade)
    {
        // Costs add up, and JianXue's negative costs lower the total. Once any upgrade is taken,
        // UpgradeEnergy stays 1 until the next opening, unless a QuanNeng theme zeroes it.
        gongfaenergy += cost;
        if (isUpgrade)
        {
            gongfacard.UpgradeEnergy = 1;
        }
    }

    public void SetCardQuFaType(string type, int ordinaryValue, int upgradeValue)
    {
        gongfaquanfa.QuanFaType = type;
        gongfaquanfa.QuanFaOrdinaryValue = ordinaryValue;
        gongfaquanfa.QuanFaUpgradeValue = upgradeValue;
    }

    public void SetZhuTi_1(string type, int ordinaryValue, int upgradeValue)
    {
        // The theme is kept on the QuanFa, while its two values go onto the card itself.
        gongfaquanfa.Zhuti = type;
        gongfacard.OrdinaryValue = ordinaryValue;
        gongfacard.UpgradeValue = upgradeValue;
    }

    public void SetZhuTi_2(string type, int ordinaryValue, int upgradeValue)
    {
        // Buffs are stored as "code,value" text, so JingJi at 2 and 3 gives "JingJi,2" and
        // "JingJi,3".
        gongfacard.OrdinaryBuff = type + "," + ordinaryValue;
        gongfacard.UpgradeBuff = type + "," + upgradeValue;
    }

    public GameObject XiaoTiShiPanel;   //小提示面板

    public void Show_XiaoTiShi()
    {
        XiaoTiShiPanel.SetActive(true);
    }

    public void Hide_XiaoTiShi()
    {
        XiaoTiShiPanel.SetActive(false);
    }
}
