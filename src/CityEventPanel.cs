/*
 * Builds and opens the city's shops. InitCityEventPanel rolls fresh stock for the card shop
 * (InitWuGuan), the stone list (InitTianYuanGuan) and BuffProShop; InitSaveCityEventPanel loads
 * all three from a save instead. The event buttons hand the stored stock to CardShop,
 * YuanShiPanelManager and BuffProShop. Each stone's contents come from GetYuanShiRandom: the stone
 * kind picks one of four grade tables built in Awake, InitProp rolls a grade and InitProp_1 rolls
 * the kind of goods. Discount, set by GoToDiscount, is read by BuffProShop to show 70% prices.
 */
using System.Collections.Generic;
using UnityEngine;

public class CityEventPanel : MonoBehaviour
{

    private static CityEventPanel instance;

    /// <summary>
    /// The stones offered by Event2Btn. GetYuanShiList hands out clones of each entry, not the list
    /// itself.
    /// </summary>
    private List<YuanShi> list;

    private ShopCardALLItem ShopCardALLItem;

    /// <summary>
    /// Four grade tables in stone-kind order, filled in Awake. GetYuanShiRandom needs them there
    /// first.
    /// </summary>
    private List<YuanShiRandom> YuanShiRandomList = new List<YuanShiRandom>();

    public static CityEventPanel getInstance()
    {
        return instance;
    }

    public ShopCardALLItem GetShopCardALLItem()
    {
        return this.ShopCardALLItem.Clone();
    }

    public List<YuanShi> GetYuanShiList()
    {
        List<YuanShi> li = new List<YuanShi>();

        for (int i = 0; i < list.Count; i++)
        {
            li.Add(list[i].Clone());
        }

        return li;
    }

    public GameObject event1;

    public GameObject event2;

    public GameObject event3;

    public GameObject event4;

    public GameObject event5;

    public GameObject event6;
    //事件名称显示的Label
    public UILabel event1_label;

    public UILabel event2_label;

    public UILabel event3_label;

    public UILabel event4_label;

    public UILabel event5_label;

    public UILabel event6_label;

    public UILabel introduce;

    private bool Discount = false;

    /// <summary>
    /// Percent chance that a card-shop card comes upgraded; InitWuGuan resets it each time.
    /// </summary>
    int shengji = 30;

    public bool IsDiscount()
    {
        return this.Discount;
    }

    //进入四区
    public void GoToDiscount()
    {
        this.Discount = true;

    }

    //完成初始化天源阁
    public void InitTianYuanGuan()
    {
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                list[i] = null;
            }
            list = null;

            list = new List<YuanShi>();
        }
        else
        {
            list = new List<YuanShi>();
        }
        // The counts of the first two kinds are random, while the last two kinds always give two
        // and one stones.
        int putongCount = RandomManager.getInstance().RandomRange(4, 6);
        int wucaiCount = RandomManager.getInstance().RandomRange(3, 5);
        int zhenguanCount = 2;
        int bumieCount = 1;

        for (int i = 0; i < putongCount; i++)
        {
            YuanShi yuan = GlobalDic.getInstance().YuanShiDicByName("普通时空石");
            // Writes the rolled goods into this stone before it joins the list.
            this.GetYuanShiRandom(yuan, "putong");


            list.Add(yuan);
        }

        for (int i = 0; i < wucaiCount; i++)
        {
            YuanShi yuan = GlobalDic.getInstance().YuanShiDicByName("五彩时空石");
            this.GetYuanShiRandom(yuan, "wucai");
            list.Add(yuan);
        }
        for (int i = 0; i < zhenguanCount; i++)
        {
            YuanShi yuan = GlobalDic.getInstance().YuanShiDicByName("镇馆时空石");
            this.GetYuanShiRandom(yuan, "zhenguan");

            list.Add(yuan);
        }
        for (int i = 0; i < bumieCount; i++)
        {
            YuanShi yuan = GlobalDic.getInstance().YuanShiDicByName("不灭时空石");
            this.GetYuanShiRandom(yuan, "bumie");
            list.Add(yuan);
        }

        // Raises every stone price by 1.25, so 100 becomes GetInt(125f).
        if (ChooseHeroPanel.getInstance().IsActive(1))
        {
            for (int i = 0; i < list.Count; i++)
            {
                list[i].Money = ToolClass.getInstance().GetInt(list[i].Money * 1.25f);
            }
        }
    }

    //完成初始化武馆
    public void InitWuGuan()
    {
        // With hero option 3 active, shengji is 0, which blocks upgrades for any roll of 1 or
        // more.
        shengji = 30;
        if (ChooseHeroPanel.getInstance().IsActive(3))
        {
            shengji = 0;
        }
        if (this.ShopCardALLItem != null)
        {
            for (int i = 0; i < this.ShopCardALLItem.ShopCardItemList.Count; i++)
            {
                this.ShopCardALLItem.ShopCardItemList[i] = null;
            }
            this.ShopCardALLItem = null;

            this.ShopCardALLItem = new ShopCardALLItem();
        }
        else
        {
            this.ShopCardALLItem = new ShopCardALLItem();
        }

        // Rolls eight cards. A roll at most shengji gives an upgraded card costing 20 more, so a
        // base 80 becomes 100, and 125 under option 1.
        for (int i = 0; i < 8; i++)
        {
            ShopCardItem item = new ShopCardItem();
            int roll = RandomManager.getInstance().RandomRange(1, 101);
            if (roll <= shengji)
            {
                item.card = GlobalDic.getInstance().GetBattelCardByCode(RandomManager.getInstance().GetBattelCard(0, 2)).AddNowLevel();
                item.card.CardMoney += 20;
            }
            else
            {
                item.card = GlobalDic.getInstance().GetBattelCardByCode(RandomManager.getInstance().GetBattelCard(0, 2));
            }

            item.issold = false;
            if (ChooseHeroPanel.getInstance().IsActive(1))
            {
                item.mony = ToolClass.getInstance().GetInt(item.card.CardMoney * 1.25f);
            }
            else
            {
                item.mony = item.card.CardMoney;
            }

            this.ShopCardALLItem.ShopCardItemList.Add(item);

            // Resets both service prices to 0 on every pass, so the first upgrade and first forget
            // in a new shop cost nothing.
            this.ShopCardALLItem.Shengji = 0;

            this.ShopCardALLItem.Yiwang = 0;
        }
    }

    public void Event1Btn()
    {
        this.Chengshufu.SetActive(true);
    }

    public void Event2Btn()
    {

        YuanShiPanelManager.getInstance().ShowYuanShiPanel(list, "欢迎来到天源阁");

    }

    public void Event3Btn()
    {
        // Passes the live stock, not a clone, so CardShop's changes stay in it.
        CardShop.getInstance().InitShow(this.ShopCardALLItem);
    }

    public void Event4Btn()
    {
        BuffProShop.getInstance().ShowBuffProShop();
    }

    public void Event5Btn()
    {
        Debug.Log("事件：" + event5_label.text);
    }

    public void Event6Btn()
    {
        Debug.Log("事件：" + event6_label.text);
    }

    //初始化动态商店
    public void InitCityEventPanel()
    {
        InitWuGuan();
        InitTianYuanGuan();

        BuffProShop.getInstance().InitInformation();
    }

    /// <summary>
    /// The saved stone list and card stock replace the current ones as they are.
    /// </summary>
    public void InitSaveCityEventPanel(SaveType save)
    {
           MainEventPanel.getInstance().ToMain();
            this.list = save.YuanShiLis;
            this.ShopCardALLItem = save.ShopCardALLItem;

            BuffProShop.getInstance().SaveInitInformation(save);
    }

    public GameObject Chengshufu;

    private void Awake()
    {
        instance = this;


        // Each row's four weights add up to 100: 60/40, 20/50/30, 70/30 and 100 in the last grade.
        YuanShiRandom r1 = new YuanShiRandom();
        r1.putong = 60;
        r1.youxiu = 40;
        r1.shishi = 0;
        r1.chuanshuo = 0;

        YuanShiRandom r2 = new YuanShiRandom();
        r2.putong = 20;
        r2.youxiu = 50;
        r2.shishi = 30;
        r2.chuanshuo = 0;

        YuanShiRandom r3 = new YuanShiRandom();
        r3.putong = 0;
        r3.youxiu = 0;
        r3.shishi = 70;
        r3.chuanshuo = 30;

        YuanShiRandom r4 = new YuanShiRandom();
        r4.putong = 0;
        r4.youxiu = 0;
        r4.shishi = 0;
        r4.chuanshuo = 100;


        this.YuanShiRandomList.Add(r1);
        this.YuanShiRandomList.Add(r2);
        this.YuanShiRandomList.Add(r3);
        this.YuanShiRandomList.Add(r4);
    }

    public void Chengshufu_Hide()
    {
        Chengshufu.SetActive(false);
    }

    /// <summary>
    /// Compares one roll against running totals of the weights. With the second table (20, 50, 30,
    /// 0), a roll of 15 gives grade 1, 45 gives grade 2 and 85 gives grade 3. A roll past the first
    /// three weights gives grade 4, which makes the last table always give grade 4.
    /// </summary>
    private void InitProp(YuanShiRandom rande, YuanShi item)
    {
        int roll = RandomManager.getInstance().RandomRange(1, 101);//获取一个1到100之间的数

        if (roll <= rande.putong)
        {
            InitProp_1(item, 1);
        }

        if (roll <= (rande.putong + rande.youxiu) && roll > rande.putong)
        {
            InitProp_1(item, 2);
        }
        if (roll <= (rande.putong + rande.youxiu + rande.shishi) && roll > (rande.putong + rande.youxiu))
        {
            InitProp_1(item, 3);
        }

        if (roll > (rande.putong + rande.youxiu + rande.shishi))
        {
            InitProp_1(item, 4);
        }

    }

    private void InitProp_1(YuanShi item, int type)
    {
        // Rolls at most 15 give a scene buff, rolls above 25 give a card, and the rest give a
        // prop, each drawn at the rolled grade.
        int roll = RandomManager.getInstance().RandomRange(1, 41);

        if (roll <= 15)
        {
            item.GoodsType = "宝物";
            item.Goods = RandomManager.getInstance().GetScenebuff(type, 1);
        }
        else if (roll > 25)
        {
            item.GoodsType = "卡牌";
            item.Goods = RandomManager.getInstance().GetBattelCard(type, 1);
        }
        else
        {
            item.GoodsType = "道具";
            item.Goods = RandomManager.getInstance().GetProp(type, 1);
        }
    }

    //获取时空石道具
    public void GetYuanShiRandom(YuanShi item, string type)
    {
        if (type == "putong")
        {
            this.InitProp(this.YuanShiRandomList[0], item);
        }
        if (type == "wucai")
        {
            this.InitProp(this.YuanShiRandomList[1], item);
        }
        if (type == "zhenguan")
        {
            this.InitProp(this.YuanShiRandomList[2], item);
        }
        if (type == "bumie")
        {
            this.InitProp(this.YuanShiRandomList[3], item);
        }
    }

}

/// <summary>
/// Percent weights for the four grades a stone's goods can have.
/// </summary>
public class YuanShiRandom
{
    public int putong { get; set; }
    public int youxiu { get; set; }
    public int shishi { get; set; }
    public int chuanshuo { get; set; }
}
