using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The map's event panel: the city, the encounters (机缘) and the self-made technique builder.
/// </summary>
public class MainEventPanel : MonoBehaviour
{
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
        isincity = false;
        CityPanel.SetActive(false);
        JiYuanPanel.SetActive(false);
        MoveManager.getInstance().ToMove();
    }

    public void HideGuaiwu()
    {
    }

    public void ShowJiYuan(Item item)
    {
    }

    public void FinishBack_Big()
    {
    }

    public GameObject gongfapanel;
    public UIGrid gongfagrid;
    private float ItemReduce;
    private string gongfaquality;
    private float gongfaenergy;
    private BattelCard gongfacard;
    private QuanFa gongfaquanfa;

    // The kinds GetQuanFa knows: step 1 its QuanFaType values, step 3 its Zhuti values, step 5 its
    // OrdinaryBuff codes, each shown by the name its text gives.
    private string[] quanfatype_code = { "JiaShang", "JiaNeng", "ChouPai", "Liliang", "HuoLi", "JiZhi", "QiangJian", "HuJia" };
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
        if (step == 2)
        {
            if (code == "JiaShang" || code == "HuJia")
            {
                return new float[] { 2, 3, 0.2f, 3, 5, 0.4f };
            }
            return new float[] { 1, 2, 0.3f, 2, 3, 0.6f };
        }
        if (step == 4)
        {
            if (code == "JiaNeng" || code == "ChouPai")
            {
                return new float[] { 1, 2, 0.8f, 2, 3, 1.6f };
            }
            return new float[] { 5, 7, 0.5f, 8, 11, 1f };
        }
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

    private GameObject AddMiJiRow(string path)
    {
        GameObject row = GameObject.Instantiate((GameObject)Resources.Load(path, typeof(GameObject)));
        row.transform.parent = gongfagrid.transform;
        row.transform.localScale = new Vector3(1, 1, 1);
        return row;
    }

    /// <summary>
    /// Makes the card from what the steps gathered; none when all six self-made cards are held.
    /// </summary>
    private void MakeZiChuang()
    {
        int nub = CardManager.getInstance().GetZiChuangNub();
        if (nub != 0)
        {
            gongfacard.CardCode = "zichuang" + nub;
            gongfacard.CardID = 1000 + nub;
            gongfacard.CardName = "自创秘籍";
            gongfacard.ImageStr = "zichuang";
            gongfacard.Pinzhi = gongfaquality;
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
            CardManager.getInstance().AddZiChuang(GetQuanFa.Change(gongfacard, gongfaquanfa));
        }
        gongfapanel.SetActive(false);
    }

    /// <summary>
    /// Opens the builder; the item's grade lowers the cost of every row.
    /// </summary>
    public void gongfapanelShow(string quality)
    {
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
        for (int i = gongfagrid.transform.childCount - 1; i >= 0; i--)
        {
            GameObject.Destroy(gongfagrid.transform.GetChild(i).gameObject);
        }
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
            string code = codes[Array.IndexOf(names, name)];
            float[] values = GetMiJiValues(step, code);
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
            MakeZiChuang();
        }
        gongfagrid.repositionNow = true;
    }

    public void AddEnergy(float cost, bool isUpgrade)
    {
        gongfaenergy += cost;
        if (isUpgrade)
        {
            gongfacard.UpgradeEnergy = 1;
        }
    }

    public void SetCardQuFaType(string type, int a, int b)
    {
        gongfaquanfa.QuanFaType = type;
        gongfaquanfa.QuanFaOrdinaryValue = a;
        gongfaquanfa.QuanFaUpgradeValue = b;
    }

    public void SetZhuTi_1(string type, int a, int b)
    {
        gongfaquanfa.Zhuti = type;
        gongfacard.OrdinaryValue = a;
        gongfacard.UpgradeValue = b;
    }

    public void SetZhuTi_2(string type, int a, int b)
    {
        gongfacard.OrdinaryBuff = type + "," + a;
        gongfacard.UpgradeBuff = type + "," + b;
    }

    public void Show_XiaoTiShi()
    {
    }

    public void Hide_XiaoTiShi()
    {
    }
}
