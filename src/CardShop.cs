/*
 * Shows the card shop: InitShow takes a ShopCardALLItem and fills the ShopCard slots plus the
 * upgrade and forget prices. Clicking a card opens an introduce panel with keyword tooltips, and
 * ChooseBtn buys that card. The upgrade and forget buttons open CardEventPanel, which calls
 * AddShengjiMoney or AddYiwangMoney back after each use.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardShop : MonoBehaviour
{
    private static CardShop instance;

    public GameObject Panel;
    public List<ShopCard> list;

    public UILabel shengjilabel;
    public UILabel yiwanglabel;

    /// <summary>
    /// CityEventPanel.Event3Btn passes its own stock object, so sold flags and price rises made
    /// here stay in that stock.
    /// </summary>
    private ShopCardALLItem informa;

    public static CardShop getInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;

    }

    /// <summary>
    /// Opens the picker with the cards from GetAllNoCard only when IsHaveMoney_Card accepts the
    /// current upgrade price.
    /// </summary>
    public void ShengjiBtn()
    {
        if (HeadPanelManager.getInstance().IsHaveMoney_Card(informa.Shengji))
        {
            CardEventPanel.getInstance().ShowCardEventPanel(1, CardManager.getInstance().GetAllNoCard(), informa.Shengji, 0);
        }
    }

    public void YiwangBtn()
    {
        if (HeadPanelManager.getInstance().IsHaveMoney_Card(informa.Yiwang))
        {
            CardEventPanel.getInstance().ShowCardEventPanel(2, CardManager.getInstance().GetAllCard(), informa.Yiwang, 0);
        }
    }

    /// <summary>
    /// The price starts at 0, so the first upgrade is free. After that it goes 60, 80, 100, rising
    /// 20 per use.
    /// </summary>
    public void AddShengjiMoney()
    {
        if (informa.Shengji == 0)
            informa.Shengji += 60;
        else
            informa.Shengji += 20;

        this.CheckIsEnough_Card();
        shengjilabel.text = informa.Shengji.ToString();
    }

    public void AddYiwangMoney()
    {
        if (informa.Yiwang == 0)
            informa.Yiwang += 60;
        else
            informa.Yiwang += 20;

        this.CheckIsEnough_Card();
        yiwanglabel.text = informa.Yiwang.ToString();
    }

    public void HidePanel()
    {
        this.Panel.SetActive(false);
    }

    public void InitShow(ShopCardALLItem lis)
    {
        this.informa = lis;
        // Needs ShopCardItemList to hold at least list.Count entries; InitWuGuan builds eight.
        for (int i = 0; i < list.Count; i++)
        {
            list[i].Init(lis.ShopCardItemList[i]);
        }

        shengjilabel.text = informa.Shengji.ToString();

        yiwanglabel.text = informa.Yiwang.ToString();
        ToolClass.getInstance().IsShowLabelRed(shengjilabel);
        ToolClass.getInstance().IsShowLabelRed(yiwanglabel);
        this.Panel.SetActive(true);
    }

    public void CheckIsEnough_Card()
    {
        for (int i = 0; i < list.Count; i++)
        {
            list[i].CheckIsEnough();
        }

        ToolClass.getInstance().IsShowLabelRed(shengjilabel);
        ToolClass.getInstance().IsShowLabelRed(yiwanglabel);
    }

    public GameObject introducepanel;

    public UILabel moneylabel;

    public ShowCardItem showcard;

    ShopCard information;

    public void ShowBuyCardIntroducePanel(ShopCard card)
    {
        // Sold cards do not open the panel. The clicked slot is kept in information for ChooseBtn
        // and ShowTiShi.
        if (!card.GetInformation().issold)
        {
            information = card;
            // The price is copied from the slot's own label, and ChooseBtn parses this text to
            // charge.
            moneylabel.text = information.money.text;
            showcard.Init(information.GetInformation().card);
            introducepanel.SetActive(true);
            ShowTiShi();
            ToolClass.getInstance().IsShowLabelRed(moneylabel);
        }


    }

    public void ReturnBtn()
    {
        CardKeyPanel.getInstance().HidePanel();
        introducepanel.SetActive(false);
    }

    public void ChooseBtn()
    {
        // Buys only an unsold card that the player can pay for. The card is marked sold before it
        // is added, and the slot changes to its sold look.
        if (!information.GetInformation().issold && HeadPanelManager.getInstance().IsCanBuy(int.Parse(moneylabel.text)))
        {
            this.ReturnBtn();
            Debug.Log("购买卡牌：" + information.GetInformation().card.CardName);
            information.GetInformation().issold = true;
            // Adds one copy with the stock card's NowLimit, so a card stocked upgraded arrives
            // upgraded.
            CardManager.getInstance().AddShouPai(information.GetInformation().card.CardID, 1, information.GetInformation().card.NowLimit);
            information.ChangeToOut();
            this.CheckIsEnough_Card();

        }
    }

    string[] Head;
    string[] Text;

    /// <summary>
    /// Builds tooltip keywords from the comma-separated Keyword. A word can match both a battle
    /// buff and a word key, which adds two entries. When nothing matches, Head and Text are null
    /// and no tooltip shows.
    /// </summary>
    public void ShowTiShi()
    {
        string[] s = information.GetInformation().card.Keyword.Split(',');

        List<string> lisk = new List<string>();
        List<string> lisv = new List<string>();
        for (int i = 0; i < s.Length; i++)
        {
            if (s[i] != string.Empty)
            {
                BattelBuff battelBuff = GlobalDic.getInstance().GetBattelBuffByName(s[i]);
                if (battelBuff != null)
                {
                    lisk.Add(s[i]);
                    // A buff at level 0 shows its base text; any other level shows the upgrade
                    // text.
                    if (battelBuff.NowLevel == 0)
                        lisv.Add(battelBuff.Introduce);
                    else
                        lisv.Add(battelBuff.UpgradeIntroduce);
                }
                WordKey key = GlobalDic.getInstance().GetWordKeyDicByName(s[i]);
                if (key != null)
                {
                    lisk.Add(s[i]);
                    lisv.Add(key.Introduce);
                }

            }
        }

        if (lisk.Count > 0)
        {
            Head = lisk.ToArray();
            Text = lisv.ToArray();
        }
        else
        {
            Head = null;
            Text = null;
        }
        // Head and Text go to CardKeyPanel, placed at a fixed offset from this panel.
        CardKeyPanel.getInstance().ShowPanel(Head, Text, transform.localPosition + new Vector3(312.9f, 250f, 0));
    }


}
