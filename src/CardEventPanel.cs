/*
 * Lists cards as CardEventItem prefabs under a grid so the player can pick one to upgrade (type 1)
 * or forget (type 2). ShowCardEventPanel stores the type, price and source, and ChooseCard opens
 * the matching confirm panel. ShengjiBtn or YiwangBtn then applies the change, clears the list and
 * fires tickEvent. A source of 0 means the card shop, which has its next price raised; a source of
 * 1 hooks XinShouPanel.OverBtn onto tickEvent.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardEventPanel : MonoBehaviour
{
    public delegate void CardEventPanelEvent();
    /// <summary>
    /// Cleared at the start of every ShowCardEventPanel, so handlers from an earlier opening never
    /// fire again.
    /// </summary>
    public CardEventPanelEvent tickEvent;

    private static CardEventPanel instance;
    private GameObject carditem;
    public UILabel label;
    public UIGrid grid;
    public GameObject cardeventpanel;
    BattelCard chooosecard;
    int choosetype;
    int Money;


    int fromtype = 0;

    public void Trig()
    {
        if (tickEvent != null)
        {
            tickEvent();
        }
    }

    private void Awake()
    {
        instance = this;
        // Loaded once and cloned for each listed card.
        carditem = (GameObject)Resources.Load("Prefabs/UI/CardEventItem", typeof(GameObject));
    }

    public static CardEventPanel getInstance()
    {
        return instance;
    }

    public void HideCardEventPanel()
    {
        cardeventpanel.gameObject.SetActive(false);
        // Every grid child is destroyed, so the next opening starts from an empty list.
        for (int i = grid.transform.childCount - 1; i >= 0; i--)
        {
            GameObject.Destroy(grid.transform.GetChild(i).gameObject);
        }
    }

    public GameObject shengjipanel;
    public CardEventItem nocard;
    public CardEventItem upcard;
    public GameObject ShengjiMoney;
    public UILabel ShengjiMoney_label;

    private void ShowShengjiPanel()
    {

    }

    public void AddEvent1()
    {
        XinShouPanel.getInstance().OverBtn();
    }

    public void ShowCardEventPanel(int type, List<BattelCard> itemlist, int money = 0,int fromtyp = 0)
    {
        tickEvent = null;
        fromtype = fromtyp;
        if (fromtype == 1)
        {
            tickEvent += AddEvent1;
        }
        Money = money;
        choosetype = type;

        if (choosetype == 1)
        {
            label.text = "确定升级的卡牌";
        }
        if (choosetype == 2)
        {
            label.text = "确定遗忘的卡牌";
        }

        for (int i = 0; i < itemlist.Count; i++)
        {
            GameObject card = GameObject.Instantiate<GameObject>(carditem);

            card.transform.parent = grid.transform;

            // Each card starts at the grid's position; repositionNow below makes the grid lay them
            // out.
            card.transform.position = grid.transform.position; ;

            card.transform.localScale = new Vector3(.7f, .7f, .7f);

            card.GetComponent<CardEventItem>().Init(itemlist[i]);
        }


        grid.repositionNow = true;

        cardeventpanel.gameObject.SetActive(true);
    }

    public void ChooseCard(BattelCard card)
    {
        chooosecard = card;
        if (choosetype == 1)
        {
            this.Show_shengjipanel();
        }

        if (choosetype == 2)
        {
            this.Show_yiwangpanel();
        }

    }

    public void Hide_shengjipanel()
    {
        shengjipanel.SetActive(false);
    }

    /// <summary>
    /// nocard shows the card as it is. NowLimit is set to 1 only while upcard is initialized as the
    /// upgraded preview, then set back to 0. The real upgrade waits for ShengjiBtn.
    /// </summary>
    public void Show_shengjipanel()
    {
        if (choosetype == 1)
        {
            ShengjiMoney.SetActive(true);
            ShengjiMoney_label.text = Money.ToString();
        }
        
        nocard.Init(chooosecard);

        chooosecard.NowLimit = 1;
        upcard.Init(chooosecard);

        chooosecard.NowLimit = 0;

        shengjipanel.SetActive(true);
    }

    public void ShengjiBtn()
    {
        // The shop's price rises before the charge, and the charge uses Money, the price passed in
        // when the panel opened.
        if (fromtype == 0)
        {
            CardShop.getInstance().AddShengjiMoney();

        }

        HeadPanelManager.getInstance().IsCanBuy(Money);
        // Sets the upgrade on the chosen card and has CardManager apply it, then closes both
        // panels and runs tickEvent.
        chooosecard.NowLimit = 1;
        CardManager.getInstance().ToChange();
        Hide_shengjipanel();
        Debug.Log("升级" + chooosecard.CardName);
        HideCardEventPanel();
        Trig();
    }

    public GameObject yiwangpanel;
    public CardEventItem yiwangcard;
    public GameObject YiwangMoney;
    public UILabel YiwangMoney_label;

    public void Hide_yiwangpanel()
    {
        yiwangpanel.SetActive(false);
    }

    public void Show_yiwangpanel()
    {
        if (choosetype == 2)
        {
            YiwangMoney.SetActive(true);
            YiwangMoney_label.text = Money.ToString();
        }
        yiwangcard.Init(chooosecard);

        yiwangpanel.SetActive(true);
    }

    /// <summary>
    /// Same order as ShengjiBtn, except the chosen card is removed from CardManager instead of
    /// upgraded.
    /// </summary>
    public void YiwangBtn()
    {
        if (fromtype == 0)
        {
            CardShop.getInstance().AddYiwangMoney();

        }
        HeadPanelManager.getInstance().IsCanBuy(Money);
        CardManager.getInstance().RemoveCard(chooosecard);
        Debug.Log("遗忘" + chooosecard.CardName);

        Hide_yiwangpanel();
        HideCardEventPanel();
        Trig();
    }

    public GameObject tushuguanpanel;

    public void Hide_tushuguanpanel()
    {
        tushuguanpanel.SetActive(false);
    }

    public void Show_tushuguanpanel()
    {
        tushuguanpanel.SetActive(true);
    }
}
