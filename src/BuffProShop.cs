/*
 * Runs the shop that sells four scene buffs, four props and a paid heal for the whole party.
 * InitInformation rolls a fresh stock into information, and SaveInitInformation loads a saved one
 * instead. The stock has bufflist, proplist and one shared moneylist whose entries 0–3 price the
 * buffs and 4–7 price the props. ShowBuffProShop pushes that stock into the eight ShopPropItem
 * slots in list. Clicking a slot calls ShowIntroduce, which records the index that BuyBtn later
 * buys. A bought entry's price becomes -50, which every later display treats as sold out.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

public class BuffProShop : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so getInstance returns null before this component has woken.
    /// </summary>
    private static BuffProShop instance;

    public static BuffProShop getInstance()
    {
        return instance;
    }

    private void Awake()
    {
        instance = this;
    }

    private BuffProShopALLItem information;

    /// <summary>
    /// Returns information.Clone() rather than the field itself, and throws while information is
    /// still null, before InitInformation or SaveInitInformation has run.
    /// </summary>
    public BuffProShopALLItem GetBuffProShopALLItemList()
    {
        return this.information.Clone();
    }

    /// <summary>
    /// Eight slots: 0–3 show buffs and 4–7 show props, the same split InitList and BuyBtn use.
    /// </summary>
    public List<ShopPropItem> list;

    private void Start()
    {
    }

    /// <summary>
    /// The saved stock replaces information as is, and the slots are refreshed at once.
    /// </summary>
    public void SaveInitInformation(SaveType SaveType)
    {
        this.information = SaveType.BuffProShopALLItem;
        this.InitList();
    }

    public void InitInformation()
    {
        if (this.information != null)
        {
            this.information.bufflist = null;

            this.information.proplist = null;

            this.information.moneylist = null;

            this.information = null;

            this.information = new BuffProShopALLItem();
        }
        else
        {
           
            this.information = new BuffProShopALLItem();
        }

        this.information.bufflist = new List<SceneBuff>();

        this.information.proplist = new List<PropItemData>();

        this.information.moneylist = new List<int>();

        this.information.XiLi = 0;

        // Read once and used for both halves of the stock: buff prices rise by 1.3 and prop prices
        // by 1.25.
        bool raisePrices = false;
        raisePrices = ChooseHeroPanel.getInstance().IsActive(1);
        // Must run before the prop loop, because InitScenebuff clears moneylist and fills entries
        // 0–3. Only then do the prop prices land at 4–7.
        this.InitScenebuff(raisePrices);

        for (int i = 0; i < 4; i++)
        {
            // Props may repeat, since nothing checks for duplicates here, unlike the buffs. With
            // raisePrices, a PropMoney of 100 is stored as GetInt(125f).
            PropItemData data = GlobalDic.getInstance().PropItemDataDicByCode(RandomManager.getInstance().GetProp(0, 2));

            this.information.proplist.Add(data);
            if (raisePrices)
                this.information.moneylist.Add(ToolClass.getInstance().GetInt(data.PropMoney * 1.25f));
            else
                this.information.moneylist.Add(data.PropMoney);
        }
    }

    private void InitScenebuff(bool isaddmoney)
    {
        this.information.bufflist.Clear();
        this.information.moneylist.Clear();
        for (int i = 0; i < 4; i++)
        {
            // DiGui_SceneBuff returns a buff whose BuffCode is not yet in bufflist, so the four
            // buffs are all different.
            SceneBuff data = this.DiGui_SceneBuff();

            this.information.bufflist.Add(data);

            if (isaddmoney)
                this.information.moneylist.Add(ToolClass.getInstance().GetInt(data.Money * 1.3f));
            else
                this.information.moneylist.Add(data.Money);
        }

        if (this.information.bufflist.Count > 4)
        {
            for (int b = 0; b < this.information.bufflist.Count - 4; b++)
            {
                this.information.bufflist.RemoveAt(this.information.bufflist.Count - 1);
                this.information.moneylist.RemoveAt(this.information.bufflist.Count - 1);
            }
        }
    }

    /// <summary>
    /// Draws a random scene buff and recurses whenever its BuffCode matches one already in
    /// bufflist. The call ends only when the draw yields a code not yet listed.
    /// </summary>
    private SceneBuff DiGui_SceneBuff()
    {
        SceneBuff sceneBuff = GlobalDic.getInstance().GetSceneBuffDicByCode(RandomManager.getInstance().GetScenebuff(0, 2));
        for (int i = 0; i < this.information.bufflist.Count; i++)
        {
            if (this.information.bufflist[i].BuffCode == sceneBuff.BuffCode)
            {
                return this.DiGui_SceneBuff();
            }
        }
        return sceneBuff;
    }

    public GameObject BuffProShopPanel;

    public UILabel XiLiMoneyLabel;

    public UILabel label_introduce;

    /// <summary>
    /// Set from hero option 7 each time the shop opens. XiLiBtn then reads it to choose the reduced
    /// heal over the full one, matching the label text set below.
    /// </summary>
    bool isreduce;
    public void ShowBuffProShop()
    {
        this.InitList();
        this.InitIntroduce();
        XiLiMoneyLabel.text = information.XiLi.ToString();
        ToolClass.getInstance().IsShowLabelRed(XiLiMoneyLabel);
        BuffProShopPanel.SetActive(true);

        isreduce = ChooseHeroPanel.getInstance().IsActive(7);
        if(isreduce)
            this.label_introduce.text = "（恢复70%生命）";
        else
            this.label_introduce.text = "（恢复100%生命）";
    }


    public void HideBuffProShop()
    {
        BuffProShopPanel.SetActive(false);
    }

    public void XiLiBtn()
    {
        // The heal price starts at 0, so the first heal passes IsCanBuy(0). After it the price
        // becomes 80, then 120, 160 and so on, 40 more per heal.
        if (HeadPanelManager.getInstance().IsCanBuy(information.XiLi))
        {
            if (information.XiLi == 0)
                information.XiLi += 80;
            else
                information.XiLi += 40;
            XiLiMoneyLabel.text = information.XiLi.ToString();

            // RecoveryAllHP(false) is the reduced heal, used when option 7 is active; otherwise
            // true gives the full heal.
            if (isreduce)
                HeadPanelManager.getInstance().RecoveryAllHP(false);
            else
                HeadPanelManager.getInstance().RecoveryAllHP(true);

            // Refreshes each slot's and the heal label's affordability after the purchase.
            this.CheckIsEnough_Buff();
        }
    }

    public void CheckIsEnough_Buff()
    {
        for (int i = 0; i < list.Count; i++)
        {
            list[i].CheckIsEnough();
        }
        ToolClass.getInstance().IsShowLabelRed(XiLiMoneyLabel);
    }

    /// <summary>
    /// Slot i gets bufflist[i] and moneylist[i]; slot i+4 gets proplist[i] and moneylist[i+4]. Each
    /// slot has its own try, so an exception for one slot leaves it as it was while the rest still
    /// load.
    /// </summary>
    public void InitList()
    {
        try
        {
            for (int i = 0; i < 4; i++)
            {
                try
                {
                    list[i].Init(null, information.bufflist[i], information.moneylist[i], i);
                }
                catch (Exception)
                {
                }


            }

            for (int i = 0; i < 4; i++)
            {
                try
                {
                    list[i + 4].Init(information.proplist[i], null, information.moneylist[i + 4], i + 4);
                }
                catch (Exception)
                {
                }


            }
        }
        catch (Exception)
        {



        }



    }

    /// <summary>
    /// Called with either a buff or a prop, plus its stored price and slot index. The index is kept
    /// for BuyBtn. During the discount the shown price is 70%, so 100 shows as 70, and BuyBtn
    /// charges that shown figure.
    /// </summary>
    public void ShowIntroduce(SceneBuff buffite, PropItemData propite, int money, int inde)
    {
        index = inde;
        if (buffite != null)
        {
            itemintroduce.text = buffite.Introduce;
            itemname.transform.gameObject.SetActive(true);
            HeadPanelManager.getInstance().ChangeColorName(buffite.BuffGrade, buffite.BuffName, this.itemname, true, this.kuang);
            itemmoney.transform.gameObject.SetActive(true);
            if (CityEventPanel.getInstance().IsDiscount())
                itemmoney.text = ToolClass.getInstance().GetInt(money * .7f).ToString();
            else
                itemmoney.text = money.ToString();
            buybtn.transform.gameObject.SetActive(true);
            propitem.transform.gameObject.SetActive(false);
            scenebuffitem.transform.gameObject.SetActive(true);
            scenebuffitem.spriteName = buffite.ImageStr;
            // Sprite names without an underscore are drawn at 80×80; those with one are drawn at
            // 90×90.
            if (!scenebuffitem.spriteName.Contains("_"))
            {
                scenebuffitem.width = 80;
                scenebuffitem.height = 80;
            }
            else
            {
                scenebuffitem.width = 90;
                scenebuffitem.height = 90;
            }
        }

        if (propite != null)
        {
            itemintroduce.text = propite.Introduce;
            itemname.transform.gameObject.SetActive(true);
            HeadPanelManager.getInstance().ChangeColorName(propite.Quality, propite.Name, this.itemname, false, null);
            itemmoney.transform.gameObject.SetActive(true);
            if (CityEventPanel.getInstance().IsDiscount())
                itemmoney.text = ToolClass.getInstance().GetInt(money * .7f).ToString();
            else
                itemmoney.text = money.ToString();
            buybtn.transform.gameObject.SetActive(true);
            scenebuffitem.transform.gameObject.SetActive(false);
            propitem.transform.gameObject.SetActive(true);
            propitem.spriteName = propite.ImageStr;
        }

        // Any negative price, such as the -50 BuyBtn writes, hides the buy button and price and
        // shows the sold-out marker.
        if (money < 0)
        {
            buybtn.transform.gameObject.SetActive(false);
            itemmoney.transform.gameObject.SetActive(false);
            soldout.SetActive(true);
        }
        else { soldout.SetActive(false); }
        ToolClass.getInstance().IsShowLabelRed(itemmoney);
    }

    /// <summary>
    /// Resets the detail area to its prompt with no item, price or buy button shown.
    /// </summary>
    public void InitIntroduce()
    {
        itemintroduce.text = "点击物品查看具体信息";
        itemname.transform.gameObject.SetActive(false);
        itemmoney.transform.gameObject.SetActive(false);
        propitem.transform.gameObject.SetActive(false);
        scenebuffitem.transform.gameObject.SetActive(false);
        buybtn.transform.gameObject.SetActive(false);
        soldout.SetActive(false);
    }

    public UILabel itemname;

    public UILabel itemintroduce;

    public UILabel itemmoney;

    public GameObject buybtn;

    public UISprite propitem;

    public UISprite scenebuffitem;

     public UISprite kuang;

    public GameObject soldout;

    

    private int index;

    /// <summary>
    /// Charges the price parsed from itemmoney.text, so a discounted price is what gets paid.
    /// Indices 0–3 buy a buff. Indices 4–7 buy a prop, and only when PropPanelManager.IsKong()
    /// allows it.
    /// </summary>
    public void BuyBtn()
    {
        if (index >= 0)
        {
            if (index < 4 && HeadPanelManager.getInstance().IsCanBuy(int.Parse(this.itemmoney.text)))
            {
                HeadPanelManager.getInstance().AddSceneBuff(information.bufflist[index]);
                // The -50 marks the entry sold for both the slot and later ShowIntroduce calls.
                information.moneylist[index] = -50;
                this.InitIntroduce();
                this.list[index].ToSoldOut();

                // After buying the buff with this code, every slot is reloaded from information.
                if (information.bufflist[index].BuffCode == "mingzhenjianghu")
                {
                    this.InitList();
                }

                this.CheckIsEnough_Buff();
            }
            else if (index > 3 && PropPanelManager.getInstance().IsKong() && HeadPanelManager.getInstance().IsCanBuy(int.Parse(this.itemmoney.text)))
            {
                // Prop slots are offset by four, so slot 5 buys proplist[1].
                PropPanelManager.getInstance().AddPropItem(information.proplist[index - 4]);
                information.moneylist[index] = -50;
                this.InitIntroduce();
                this.list[index].ToSoldOut();
                this.CheckIsEnough_Buff();
            }
        }
    }
}
