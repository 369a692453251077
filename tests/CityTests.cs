/*
 * Drives the town's panels through scripted button commands on a seeded new run and checks gold,
 * deck size and panel state after each step. The areas covered are entering and leaving town, the
 * card hall's buy, upgrade and forget, and the relic and item shop with its heal. The rest are
 * time stones, the discount, refused purchases and the advanced-tier price and heal rules. Each
 * test starts from InTown, which builds the scene, fixes the seed at 7 and puts the hero on the
 * town tile, so stock and prices repeat from run to run. Index finds a slot by its content, and
 * the tests pass that position both to "#n" commands and to Scene.Get<T>(n).
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class CityTests
{
    // A new run (tier 0 or the highest unlocked tier) on a fixed seed, then the town opened as
    // the arrival on its tile does (MoveManager.CheckMove).
    static void InTown(int gold, int tier = 0)
    {
        // The tier is written after Build and before GameStart, and JinJieBtn is pressed only for
        // a tier above zero, so tier 0 plays the base run.
        Scene.Build();
        PlayerPrefs.SetInt("MaxDifficulty_Hero1", tier);
        Scene.Run("MenuManager.GameStart");
        if (tier > 0) Scene.Run("ChooseHeroPanel.JinJieBtn");
        Scene.Run("ChooseHeroPanel.SureBtn", "RandomManager.InitSeet 7", "XinShouPanel.Chuangdangjianghu");
        // The town is the first active Item whose type is Building; First throws if the map has
        // none.
        Item town = Engine.ActiveComponents(typeof(Item)).Cast<Item>().First(i => i.Informtion.ItemType == ItemType.Building);
        Scene.Run("MoveManager.SetPosition " + town.Informtion.x + " " + town.Informtion.y, "MoveManager.CheckMove");
        // Gold is set after the town has opened, so each test starts from exactly the amount it
        // passes.
        Scene.Get<HeadPanelManager>().InitMoney(gold);
    }

    static void Pick(string open, string confirm)
    {
        Scene.Run(open);
        // The event item is found by its parent, the CardEventPanel grid, and its position among
        // all active CardEventItems becomes the "#n" index; choosing it and then running the
        // confirm command completes one upgrade or forget.
        Scene.Run("CardEventItem#" + Index<CardEventItem>(c => c.transform.parent == CardEventPanel.getInstance().grid.transform) + ".Choose", confirm);
    }

    static int Gold => Scene.Get<HeadPanelManager>().GetMoney();
    static int Deck => CardManager.getInstance().GetAllCard().Count;
    /// <summary>
    /// Gives the position of the first matching component in the order Engine.ActiveComponents
    /// returns them, or -1 when nothing matches.
    /// </summary>
    static int Index<T>(Func<T, bool> match) where T : Component => Engine.ActiveComponents(typeof(T)).Cast<T>().ToList().FindIndex(c => match(c));

    [Fact]
    public void EnterAndLeaveTown()
    {
        InTown(0);
        MainEventPanel main = Scene.Get<MainEventPanel>();
        // Arriving on the town tile opens the city panel and blocks map movement until ToMain is
        // run.
        Assert.True(main.IsInCity() && main.CityPanel.activeSelf);
        Assert.False(MoveManager.getInstance().IsCanMove());
        // Opening and hiding the system menu must leave its menu button hidden and movement still
        // blocked, because the hero is still in town.
        Scene.Run("PanelManager.ShowSystemPanel_Main", "PanelManager.SystemPanelHide");
        Assert.False(Scene.Get<PanelManager>().tomenubtn.activeSelf);
        Assert.False(MoveManager.getInstance().IsCanMove());
        Scene.Run("MainEventPanel.ToMain");
        Assert.False(main.IsInCity() || main.CityPanel.activeSelf);
        Assert.True(MoveManager.getInstance().IsCanMove());
    }

    [Fact]
    public void CardHallBuysACard()
    {
        InTown(1000);
        // Event3Btn opens the card hall and SoldOut on slot 2 fills the intro panel, whose price,
        // name and first keyword tooltip must all match that slot.
        Scene.Run("CityEventPanel.Event3Btn", "ShopCard#2.SoldOut");
        ShopCard slot = Scene.Get<ShopCard>(2);
        CardShop shop = Scene.Get<CardShop>();
        Assert.True(shop.Panel.activeSelf && shop.introducepanel.activeSelf);
        Assert.Equal(slot.money.text, shop.moneylabel.text);
        Assert.Equal(slot.GetInformation().card.CardName, shop.showcard.name.text);
        Assert.Equal(slot.GetInformation().card.Keyword.Split(',')[0], CardKeyPanel.getInstance().Items[0].head.text);
        Scene.Run("CardShop.ChooseBtn");
        // Gold falls by the slot's listed price, and the deck grows from 10 to 11.
        Assert.Equal(1000 - slot.GetInformation().mony, Gold);
        Assert.Equal(11, Deck);
        Assert.True(slot.soldout.activeSelf && !slot.btn.activeSelf && !shop.introducepanel.activeSelf);
    }

    // An upgraded card shows its upgraded text; a card without keywords shows no tooltip, not the
    // last card's.
    [Fact]
    public void CardHallShowsEachCardsOwnTextAndKeywords()
    {
        InTown(1000);
        Scene.Run("CityEventPanel.Event3Btn");
        // Takes the first stock card with NowLimit 1; its text must be UpgradeIntroduce with each
        // "*" replaced by UpgradeValue, so "deal * damage" with a value of 9 reads "deal 9
        // damage".
        ShopCard upgraded = Scene.Get<ShopCard>(Index<ShopCard>(c => c.GetInformation().card.NowLimit == 1));
        BattelCard card = upgraded.GetInformation().card;
        Assert.Equal(card.UpgradeIntroduce.Replace("*", card.UpgradeValue.ToString()), upgraded.introduce.text);
        int keyed = Index<ShopCard>(c => c.GetInformation().card.Keyword != "");
        int plain = Index<ShopCard>(c => c.GetInformation().card.Keyword == "");
        // A keyed card is shown, the panel is left, then a keyword-less card is shown; the tooltip
        // grid must be hidden rather than keep the first card's keywords.
        Scene.Run("ShopCard#" + keyed + ".SoldOut", "CardShop.ReturnBtn", "ShopCard#" + plain + ".SoldOut");
        Assert.False(CardKeyPanel.getInstance().Grid.activeSelf);
    }

    [Fact]
    public void CardHallUpgradesAndForgets()
    {
        InTown(1000);
        Scene.Run("CityEventPanel.Event3Btn");
        // The first upgrade and the first forget cost nothing: gold stays at 1000 and the deck
        // goes from 10 to 9.
        Pick("CardShop.ShengjiBtn", "CardEventPanel.ShengjiBtn");
        Assert.Equal(1, CardManager.getInstance().GetAllCard()[0].NowLimit);
        Pick("CardShop.YiwangBtn", "CardEventPanel.YiwangBtn");
        Assert.Equal(9, Deck);
        Assert.Equal(1000, Gold);
        // The second upgrade costs 60, so 1000 - 60 = 940; the labels then show the next prices,
        // 80 for an upgrade and 60 for a forget.
        Pick("CardShop.ShengjiBtn", "CardEventPanel.ShengjiBtn");
        Assert.Equal(940, Gold);
        Assert.Equal("80", Scene.Get<CardShop>().shengjilabel.text);
        Assert.Equal("60", Scene.Get<CardShop>().yiwanglabel.text);
    }

    [Fact]
    public void RelicShopBuysRelicAndItemAndHeals()
    {
        InTown(1000);
        BuffProShop shop = Scene.Get<BuffProShop>();
        // The first stock relic other than jinzhuan is bought, so the relic grid ends with two
        // children, the bought relic and the one already there.
        int relic = shop.GetBuffProShopALLItemList().bufflist.FindIndex(b => b.BuffCode != "jinzhuan");
        Scene.Run("CityEventPanel.Event4Btn", "ShopPropItem#" + relic + ".Choose");
        // Each price is read from itemmoney right after its Choose, so the sum is what the two
        // purchases should cost; in these tests slots 4 to 7 hold items.
        int price = int.Parse(shop.itemmoney.text);
        Scene.Run("BuffProShop.BuyBtn", "ShopPropItem#4.Choose");
        price += int.Parse(shop.itemmoney.text);
        Scene.Run("BuffProShop.BuyBtn");
        Assert.Equal(1000 - price, Gold);
        Assert.Equal(2, HeadPanelManager.getInstance().SceneBuffGrid.transform.childCount);
        Assert.NotNull(Scene.Get<PropPanelManager>().daoju1.GetData());
        Assert.False(Scene.Get<ShopPropItem>(4).MoneyGO.activeSelf);
        // HP is set to 10 so XiLiBtn has something to heal; afterwards the "now/max" label must
        // show equal halves.
        HeadPanelManager.getInstance().ChangeNowHP(10);
        Scene.Run("BuffProShop.XiLiBtn");
        string[] hp = HeadPanelManager.getInstance().label.text.Split('/');
        Assert.Equal(hp[1], hp[0]);
    }

    [Fact]
    public void TimeStoneBoughtAndOpened()
    {
        InTown(1000);
        // Takes the first time stone whose GoodsType is "卡牌", so opening it reveals a card; the
        // stone at card + 1 is then bought and declined with NoBtn, which keeps the deck at 11 and
        // marks that stone sold out.
        int card = CityEventPanel.getInstance().GetYuanShiList().FindIndex(y => y.GoodsType == "卡牌");
        Scene.Run("CityEventPanel.Event2Btn", "YuanShiItem#" + card + ".BuyBtn");
        YuanShiItem stone = Scene.Get<YuanShiItem>(card);
        Assert.Equal(1000 - int.Parse(stone.money.text), Gold);
        Assert.False(stone.bugbtn.activeSelf);
        // The reveal panel must name the card that the stone's Goods code looks up to.
        Assert.Equal(GlobalDic.getInstance().GetBattelCardByCode(CityEventPanel.getInstance().GetYuanShiList()[card].Goods).CardName, Scene.Get<GetPropPanel>().name.text);
        Scene.Run("GetPropPanel.YesBtn");
        Assert.Equal(11, Deck);
        Scene.Run("YuanShiItem#" + (card + 1) + ".BuyBtn", "GetPropPanel.NoBtn");
        Assert.Equal(11, Deck);
        Assert.True(CityEventPanel.getInstance().GetYuanShiList()[card + 1].IsSellOut);
    }

    [Fact]
    public void TownHallAndLabelledEvents()
    {
        InTown(0);
        CityEventPanel city = Scene.Get<CityEventPanel>();
        // Chengshufu is hidden first, so the later check shows that Event1Btn is what opens it.
        Scene.Run("CityEventPanel.Chengshufu_Hide");
        Assert.False(city.Chengshufu.activeSelf);
        Scene.Run("CityEventPanel.Event1Btn");
        Assert.True(city.Chengshufu.activeSelf);
        // Event5Btn prints "事件：" followed by its label's text, so setting the label is enough to
        // check the output.
        city.event5_label.text = "比武";
        Assert.Contains("事件：比武", Scene.Printed("CityEventPanel.Event5Btn"));
    }

    // 名震江湖 (mingzhenjianghu) turns the discount on; every shop charges the price it shows.
    [Fact]
    public void DiscountIsWhatEachShopCharges()
    {
        InTown(1000);
        // GoToDiscount is pressed before any shop opens; the bought card then costs GetInt(mony *
        // 0.7f), so a listed 100 charges 70.
        Scene.Run("CityEventPanel.GoToDiscount", "CityEventPanel.Event3Btn", "ShopCard#0.SoldOut", "CardShop.ChooseBtn");
        int full = Scene.Get<ShopCard>().GetInformation().mony;
        Assert.Equal(1000 - ToolClass.getInstance().GetInt(full * 0.7f), Gold);
        Scene.Run("CityEventPanel.Event4Btn", "ShopPropItem#4.Choose");
        // For items the test reads the price the slot shows and checks that exactly that amount is
        // charged.
        int shown = int.Parse(Scene.Get<ShopPropItem>(4).money.text);
        int gold = Gold;
        Scene.Run("BuffProShop.BuyBtn");
        Assert.Equal(gold - shown, Gold);
        Scene.Run("CityEventPanel.Event2Btn");
        // The time stone shows the discounted price of 普通时空石, computed from its base Money in the
        // same way.
        Assert.Equal(ToolClass.getInstance().GetInt(GlobalDic.getInstance().YuanShiDicByName("普通时空石").Money * 0.7f).ToString(), Scene.Get<YuanShiItem>().money.text);
    }

    [Fact]
    public void RefusesSecondBuyAndShortGold()
    {
        InTown(100);
        Scene.Run("CityEventPanel.Event3Btn");
        // With 100 gold, takes the first card costing at most 100 and the first costing more;
        // their price texts must be green and red.
        int cheap = Index<ShopCard>(c => c.GetInformation().mony <= 100);
        int dear = Index<ShopCard>(c => c.GetInformation().mony > 100);
        Assert.Equal(Color.red, Scene.Get<ShopCard>(dear).money.color);
        Assert.Equal(Color.green, Scene.Get<ShopCard>(cheap).money.color);
        // The dear card is refused and gold stays at 100.
        Scene.Run("ShopCard#" + dear + ".SoldOut", "CardShop.ChooseBtn");
        Assert.Equal(100, Gold);
        // The cheap card is bought and then a second purchase of it is refused, so gold falls only
        // once and the deck ends at 11.
        Scene.Run("ShopCard#" + cheap + ".SoldOut", "CardShop.ChooseBtn", "ShopCard#" + cheap + ".SoldOut", "CardShop.ChooseBtn");
        Assert.Equal(100 - Scene.Get<ShopCard>(cheap).GetInformation().mony, Gold);
        Assert.Equal(11, Deck);
        // At zero gold a time stone purchase is refused: gold stays at 0 and the reveal panel
        // shows no name.
        Scene.Get<HeadPanelManager>().InitMoney(0);
        Scene.Run("CityEventPanel.Event2Btn", "YuanShiItem#0.BuyBtn");
        Assert.Equal(0, Gold);
        Assert.Equal("", Scene.Get<GetPropPanel>().name.text);
    }

    [Fact]
    public void ItemsNeedAFreeSlotAndHealPriceGrows()
    {
        InTown(2000);
        Scene.Run("CityEventPanel.Event4Btn");
        // Buys items 4 to 7 in turn; with three item slots, only the first three are marked
        // bought, so index 6 is marked and index 7 is not.
        for (int i = 4; i < 8; i++) Scene.Run("ShopPropItem#" + i + ".Choose", "BuffProShop.BuyBtn");
        Assert.True(Scene.Get<ShopPropItem>(6).BuyGO.activeSelf && !Scene.Get<ShopPropItem>(7).BuyGO.activeSelf);
        BuffProShop shop = Scene.Get<BuffProShop>();
        Scene.Get<HeadPanelManager>().InitMoney(200);
        // With gold reset to 200, two heals leave 120 and show 120 as the price; two more heals
        // leave 0 and show 160. Any change to the heal price has to keep both pairs of numbers.
        Scene.Run("BuffProShop.XiLiBtn", "BuffProShop.XiLiBtn");
        Assert.Equal(120, Gold);
        Assert.Equal("120", shop.XiLiMoneyLabel.text);
        Scene.Run("BuffProShop.XiLiBtn", "BuffProShop.XiLiBtn");
        Assert.Equal(0, Gold);
        Assert.Equal("160", shop.XiLiMoneyLabel.text);
    }

    // Tier 3's ban on upgraded stock ends with its run: the next run in the same session has them.
    [Fact]
    public void UpgradedCardsComeBackInTheRunAfterAnAdvancedOne()
    {
        // Starts at tier 7, then returns to the menu and starts a new run on the same seed through
        // GameAgain.
        InTown(1000, 7);
        Scene.Run("PanelManager.MainMenu", "MenuManager.GameAgain", "ChooseHeroPanel.SureBtn", "RandomManager.InitSeet 7", "XinShouPanel.Chuangdangjianghu");
        Assert.Contains(CityEventPanel.getInstance().GetShopCardALLItem().ShopCardItemList, c => c.card.NowLimit == 1);
    }

    // Tiers 1-7: prices x1.25, no upgraded cards, heal 70%.
    [Fact]
    public void AdvancedTiersRaisePricesAndCutUpgradesAndHeal()
    {
        InTown(1000, 7);
        Scene.Run("CityEventPanel.Event3Btn");
        // None of the eight card slots is upgraded, and each is priced at GetInt(CardMoney *
        // 1.25f), so a card worth 80 costs 100.
        for (int i = 0; i < 8; i++)
        {
            ShopCardItem item = Scene.Get<ShopCard>(i).GetInformation();
            Assert.Equal(0, item.card.NowLimit);
            Assert.Equal(ToolClass.getInstance().GetInt(item.card.CardMoney * 1.25f), item.mony);
        }
        HeadPanelManager head = HeadPanelManager.getInstance();
        head.ChangeNowHP(1);
        Scene.Run("CityEventPanel.Event4Btn", "BuffProShop.XiLiBtn");
        int max = int.Parse(head.label.text.Split('/')[1]);
        // The label must read current HP plus GetInt(max * 0.7f), over max; from 1 HP with a max
        // of 70 that is 1 + 49, "50/70".
        Assert.Equal(1 + ToolClass.getInstance().GetInt(max * 0.7f) + "/" + max, head.label.text);
    }
}
