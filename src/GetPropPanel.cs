/*
 * Shows one reward drawn from a YuanShi and lets the player accept or decline it. ShowPanel looks
 * the reward up by GoodsType and Goods code, keeps it in one of three information fields, fills
 * the sprite, labels and name colour, then plays the scale tween forward. YesBtn hands the stored
 * reward to the matching manager, and YesBtn or NoBtn reverses the tween and fires tickEvent.
 * Other code reaches the panel through the static instance set in Awake, so getInstance returns
 * null until Awake has run.
 */
using System;
using UnityEngine;
public class GetPropPanel : MonoBehaviour
{
    public delegate void GetPropPanelEvent();
    public GetPropPanelEvent tickEvent;
    private static GetPropPanel instance;
    public UISprite image;
    public UISprite buff_kuang;
    public UISprite prop_kuang;
    public TweenScale scale;
    public UILabel introduce;
    public UILabel yeslabel;
    public UILabel name;
    public GameObject energy_go;
    public UILabel energy_label;
    /// <summary>
    /// After ShowPanel at most one of these three is non-null, and YesBtn acts on whichever one is
    /// set.
    /// </summary>
    private PropItemData information_PropItemData;
    private SceneBuff information_SceneBuff;
    private BattelCard information_BattelCard;
    public void Trig()
    {
        if (this.tickEvent != null)
        {
            this.tickEvent();
        }
    }
    private void Awake()
    {
        GetPropPanel.instance = this;
    }
    public static GetPropPanel getInstance()
    {
        return GetPropPanel.instance;
    }
    /// <summary>
    /// Item and buff rewards close the panel and fire tickEvent only when their manager's Add call
    /// returns true, so on false the panel stays open; a card adds one copy to the hand with its
    /// NowLimit and always closes.
    /// </summary>
    public void YesBtn()
    {
        if (this.information_PropItemData != null && PropPanelManager.getInstance().AddPropItem(this.information_PropItemData) == true)
        {
            Debug.Log("获取物品" + this.information_PropItemData.Name);
            this.HidePanel();
            this.Trig();
        }
        if (this.information_SceneBuff != null && HeadPanelManager.getInstance().AddSceneBuff(this.information_SceneBuff) == true)
        {
            Debug.Log("获取buff" + this.information_SceneBuff.BuffName);
            this.HidePanel();
            this.Trig();
        }
        if (this.information_BattelCard != null)
        {
            CardManager.getInstance().AddShouPai(this.information_BattelCard.CardID, 1, this.information_BattelCard.NowLimit);
            Debug.Log("时空石，开出卡牌：" + this.information_BattelCard.CardName);
            this.HidePanel();
            this.Trig();
        }
    }
    /// <summary>
    /// Declining fires tickEvent before starting the close tween; the stored reward stays in its
    /// field until the next ShowPanel clears it.
    /// </summary>
    public void NoBtn()
    {
        this.Trig();
        Debug.Log("放弃物品");
        this.HidePanel();
    }
    public void AddEvent1()
    {
        XinShouPanel.getInstance().OverBtn();
    }
    public void ShowPanel(YuanShi yuanShi, int fromtype = 0)
    {
        // Clearing tickEvent before the optional += keeps only this showing's handler; with
        // fromtype 0 nothing runs on close.
        this.tickEvent = null;
        if (fromtype == 1)
        {
            this.tickEvent += this.AddEvent1;
        }
        this.information_PropItemData = null;
        this.information_SceneBuff = null;
        this.information_BattelCard = null;
        this.energy_go.SetActive(false);
        // The three GoodsType checks compare against distinct strings, so at most one branch fills
        // the panel; an unmatched type leaves the previous sprite and labels.
        if (yuanShi.GoodsType == "卡牌")
        {
            try
            {
                BattelCard card = GlobalDic.getInstance().GetBattelCardByCode(yuanShi.Goods);
                if (card != null)
                {
                    this.information_BattelCard = card;
                    this.image.atlas = HeadPanelManager.getInstance().PropBuff;
                    this.image.spriteName = card.ImageStr;
                    // A '*' marks where OrdinaryValue goes: "Deal * damage" with OrdinaryValue 6
                    // becomes "Deal 6 damage".
                    if (card.Introduce.IndexOf("*") > -1)
                    {
                        string[] parts = card.Introduce.Split('*');
                        this.introduce.text = parts[0] + card.OrdinaryValue.ToString() + parts[1];
                    }
                    else
                    {
                        this.introduce.text = card.Introduce;
                    }
                    this.energy_go.SetActive(true);
                    // An Energy of exactly 250 is shown as X; any other value is printed as its
                    // number.
                    if (card.Energy != 250)
                    {
                        this.energy_label.text = card.Energy.ToString();
                    }
                    else
                    {
                        this.energy_label.text = "X";
                    }
                    this.name.text = card.CardName;
                    HeadPanelManager.getInstance().ChangeColor(card.Pinzhi, this.name, this.buff_kuang);
                }
            }
            catch (Exception)
            {
                Debug.Log("购买源石开出卡牌，添加失败，编号为：" + yuanShi.Goods);
            }
        }
        if (yuanShi.GoodsType == "宝物")
        {
            try
            {
                SceneBuff buff = GlobalDic.getInstance().GetSceneBuffDicByCode(yuanShi.Goods);
                if (buff != null)
                {
                    this.information_SceneBuff = buff;
                    this.image.atlas = HeadPanelManager.getInstance().PropBuff;
                    this.image.spriteName = buff.ImageStr;
                    this.introduce.text = buff.Introduce;
                    this.name.text = buff.BuffName;
                    HeadPanelManager.getInstance().ChangeColor(buff.BuffGrade, this.name, this.buff_kuang);
                }
            }
            catch (Exception)
            {
                Debug.Log("购买源石开出宝物，添加失败，编号为：" + yuanShi.Goods);
            }
        }
        if (yuanShi.GoodsType == "道具")
        {
            try
            {
                PropItemData prop = GlobalDic.getInstance().PropItemDataDicByCode(yuanShi.Goods);
                if (prop != null)
                {
                    this.information_PropItemData = prop;
                    // Items draw from the PropDaoju atlas, while cards and buffs use PropBuff.
                    this.image.atlas = HeadPanelManager.getInstance().PropDaoju;
                    this.image.spriteName = prop.ImageStr;
                    this.introduce.text = prop.Introduce;
                    this.name.text = prop.Name;
                    HeadPanelManager.getInstance().ChangeColor(prop.Quality, this.name, this.buff_kuang);
                }
            }
            catch (Exception)
            {
                Debug.Log("购买源石开出道具，添加失败，编号为：" + yuanShi.Goods);
            }
        }
        // Sprite names containing an underscore are drawn at 90 by 90 and all others at 100 by
        // 100; this reads whatever spriteName is current.
        if (this.image.spriteName.Contains("_"))
        {
            this.image.width = 90;
            this.image.height = 90;
        }
        else
        {
            this.image.width = 100;
            this.image.height = 100;
        }
        this.scale.PlayForward();
    }
    public void HidePanel()
    {
        this.scale.PlayReverse();
    }
}
