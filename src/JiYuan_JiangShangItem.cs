/*
 * One offered entry in an encounter list. It holds a card, a scene buff or a prop, shows the
 * entry's name with its position number, and decides whether the entry is free or costs money.
 * Pressing the button grants every item set through the card, head panel and prop managers, then
 * closes the event panel. Holding the pointer on the entry shows a prompt box until release. A
 * separate tutorial path grants the same items without any cost and reports to the tutorial panel.
 */
using UnityEngine;

public class JiYuan_JiangShangItem : MonoBehaviour {

    private SceneBuff BuffData = null;
    private BattelCard CardData = null;
    private PropItemData PropData = null;
    public UILabel wupin;          
    public UILabel money;
    public GameObject moneyimage;
    public UILabel btnlabel;
    /// <summary>
    /// Set by Init from mon. BtnActive reads it to decide whether the price has to be checked
    /// first.
    /// </summary>
    private bool isneedmoney;
    public void Init(BattelCard card,SceneBuff buff,PropItemData prop,int mon,int index) {
        BuffData = buff;
        CardData = card;
        PropData = prop;
        // Card, buff and prop are checked in that order, and each one overwrites the label, so if
        // more than one is passed the prop's name is shown. A card whose NowLimit is 1 gets a +
        // after its name.
        if (card != null) {
            if (card.NowLimit == 1)
            {
                wupin.text = index.ToString() + ".[u]" + card.CardName + "+[/u]";
            }
            else {
                wupin.text = index.ToString() + ".[u]" + card.CardName + "[/u]";
            }

        }
        if (buff != null) {
            wupin.text = index.ToString() + ".[u]" + buff.BuffName +"[/u]";
        }
        if (prop != null) {
            wupin.text = index.ToString() + ".[u]" + prop.Name + "[/u]";
        }
        // A price of zero moves the entry left, labels the button 获取 (get) and hides the price.
        // Any other value moves it right, labels the button 购买 (buy) and shows the amount.
        if (mon == 0)
        {
            transform.localPosition = new Vector3(-55.08f,transform.localPosition.y,transform.localPosition.z);
            isneedmoney = false;
            btnlabel.text = "获取";
            money.gameObject.SetActive(false);
            moneyimage.SetActive(false);
        }
        else {
            transform.localPosition = new Vector3(46.42f, transform.localPosition.y, transform.localPosition.z);
            isneedmoney = true;
            btnlabel.text = "购买";
            money.gameObject.SetActive(true);
            moneyimage.SetActive(true);
            money.text = mon.ToString();
        }
        
    
    }
    public void BtnActive() {
        if (isneedmoney)
        {
            // The price is read back from the label text that Init wrote. Items are granted only
            // when IsCanBuy returns true; otherwise nothing is granted and the panel stays open.
            if (HeadPanelManager.getInstance().IsCanBuy(int.Parse(money.text)))
            {
                if (BuffData != null)
                {
                    HeadPanelManager.getInstance().AddSceneBuff(BuffData);
                }
                if (CardData != null)
                {
                    CardManager.getInstance().AddShouPai(CardData.CardID, 1, CardData.NowLimit);
                }
                if (PropData != null)
                {
                    PropPanelManager.getInstance().AddPropItem(PropData);
                }
                MainEventPanel.getInstance().FinishBack_Big();
            }
        }
        else {
            if (BuffData != null)
            {
                HeadPanelManager.getInstance().AddSceneBuff(BuffData);
            }
            if (CardData != null)
            {
                CardManager.getInstance().AddShouPai(CardData.CardID, 1, CardData.NowLimit);
            }
            if (PropData != null)
            {
                PropPanelManager.getInstance().AddPropItem(PropData);
            }
            MainEventPanel.getInstance().FinishBack_Big();
        }
    
    }
    /// <summary>
    /// Grants the items with no price check and calls the tutorial panel instead of closing the
    /// event panel.
    /// </summary>
    public void XinShouYincang() {
        if (BuffData != null)
        {
            HeadPanelManager.getInstance().AddSceneBuff(BuffData);
        }
        if (CardData != null)
        {
            CardManager.getInstance().AddShouPai(CardData.CardID, 1, CardData.NowLimit);
        }
        if (PropData != null)
        {
            PropPanelManager.getInstance().AddPropItem(PropData);
        }
        XinShouPanel.getInstance().GetIt();
    }
    /// <summary>
    /// Shows the matching prompt box on press and hides it on release. The checks follow the same
    /// order as Init, so if several items are set, each prompt is opened.
    /// </summary>
    private void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            if (BuffData != null)
            {
                PanelManager.getInstance().ShowOperationPanel(BuffData);
            }
            if (CardData != null)
            {
                PanelManager.getInstance().ShowCardPromptBox(CardData);
            }
            if (PropData != null)
            {
                PanelManager.getInstance().ShowPropPromptBox(PropData);
            }
        }
        else
        {
            if (BuffData != null)
            {

                PanelManager.getInstance().HideOperationPanel();
            }
            if (CardData != null)
            {

                PanelManager.getInstance().HideCardPromptBox();
            }
            if (PropData != null)
            {
                PanelManager.getInstance().HidePropPromptBox();
            }
        }

    }

}
