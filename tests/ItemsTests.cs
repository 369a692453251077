/*
 * Checks items, relics and the rewards of won battles on a run seeded at 7. Fight moves the hero
 * onto a tile to open its battle, and Play drags a card onto the field, adding it to the hand
 * first if needed. Win brings the last monster to 1 HP and kills it with a card. Gain adds a relic
 * as a shop or reward would and runs frames until idle. Props, Head and Battel are read after each
 * step, and Warning holds the message PanelManager shows when something is refused.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Items, relics, a won battle's rewards.</summary>
public class ItemsTests
{
    private static PropPanelManager Props => PropPanelManager.getInstance();
    private static HeadPanelManager Head => HeadPanelManager.getInstance();
    private static BattelManager Battel => BattelManager.getInstance();
    private static string Warning => Scene.Get<PanelManager>().text.text;

    private static string NewRun()
    {
        string data = Scene.Build();
        // The leaving save draws a clock seed, so the battles are seeded again after it.
        Scene.Run("MenuManager.GameStart", "ChooseHeroPanel.SureBtn", "RandomManager.InitSeet 7", "XinShouPanel.Chuangdangjianghu", "RandomManager.InitSeet 7");
        return data;
    }

    private static PropItemData Prop(string code) => GlobalDic.getInstance().GetPropItemDataDic().Values.First(p => p.Code == code);

    /// <summary>
    /// Tiles are listed column by column, with x = i / 8 and y = i % 8.
    /// </summary>
    private static IEnumerable<Item> Tiles(ItemType type) => Enumerable.Range(0, 16 * 8).Select(i => MoveManager.getInstance().GetObjs(i / 8, i % 8)).Where(t => t.Informtion.ItemType == type);

    /// <summary>The hero arrives on the first tile of that type: the battle opens.</summary>
    private static void Fight(ItemType type)
    {
        Item tile = Tiles(type).First();
        Scene.Run("MoveManager.SetPosition " + tile.Informtion.x + " " + tile.Informtion.y, "MoveManager.CheckMove");
    }

    private static List<CardItem> Hand() => Engine.ActiveComponents(typeof(CardItem)).Cast<CardItem>().ToList();

    /// <summary>Plays the card of that ID onto the field, drawn first if not in hand.</summary>
    private static void Play(int id)
    {
        if (!Hand().Any(c => c.GetInformation().CardID == id))
        {
            // A card that isn't in hand is dealt on its own by InitCardItem, so the lookup below
            // can find it.
            CardManager.getInstance().InitCardItem(new List<BattelCard> { GlobalDic.getInstance().GetBattelCardByCode(id) });
        }
        // Drags the card, found by its index among the active CardItems, by (0, 200) onto the
        // field.
        Scene.Run("drag CardItem#" + Hand().FindIndex(c => c.GetInformation().CardID == id) + " 0 200");
    }

    /// <summary>Leaves the monster 1 HP and plays the card (an attack) that kills it.</summary>
    private static void Win(int id = 1)
    {
        // Reduces the monster by its HP minus one, so a 30 HP monster drops to 1 and any attack
        // finishes it.
        Scene.Run("Monster.ReduceHP_zhenshi " + (Battel.GetLastMonster().GetHP() - 1));
        Play(id);
    }

    /// <summary>Gains the relic as a shop or reward does, then runs its frames.</summary>
    private static bool Gain(string code)
    {
        bool added = Head.AddSceneBuff(GlobalDic.getInstance().GetSceneBuffDic().Values.First(b => b.BuffCode == code));
        Engine.RunUntilIdle();
        return added;
    }

    /// <summary>The models standing on the map's tiles.</summary>
    private static List<GameObject> Models()
    {
        Transform parent = ItemManager.getInstance().parent.transform;
        // The tile models are the children of the item parent, leaving out the reference clones.
        return Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i).gameObject).Where(g => g.name != "reference(Clone)").ToList();
    }

    [Fact]
    public void ItemUsedOrDiscardedEmptiesItsSlotAndSaveKeepsTheRestById()
    {
        string data = NewRun();
        Props.AddPropItem(Prop("sanmangdan"));
        Props.AddPropItem(Prop("humaidan"));
        Props.AddPropItem(Prop("jiaolongdan"));
        // From 70, losing 20 and then healing 15 with the item gives 65.
        Head.AddNowHP(-20);
        Scene.Run("PropItem#0.Click");
        Assert.Equal("三莽丹(黄)", Props.name.text);
        Assert.Equal("恢复15点生命", Props.introduce.text);
        Assert.True(Props.UseBtn.GetComponent<BoxCollider>().enabled);
        Scene.Run("PropPanelManager.Use");
        Assert.Equal(65, Head.GetNowHP());
        Assert.False(Props.OperationPanel.activeSelf);
        // Slot 1 is discarded and slot 2 used, which raises max HP from 70 to 75; all three slots
        // are now empty, so fengyin goes into the first and the ID list reads "4".
        Scene.Run("PropItem#1.Click", "PropPanelManager.Discard", "PropItem#2.Click", "PropPanelManager.Use");
        Assert.Equal(75, Head.GetMaxHP());
        Props.AddPropItem(Prop("fengyin"));
        Assert.Equal("4", Props.GetPropList());

        // After an explicit save and a rebuild, the resumed run still holds fengyin, stored by its
        // ID.
        Scene.Run("SaveManager.SaveData true");
        Scene.Build(data);
        Scene.Run("MenuManager.GameStart");
        Assert.Equal("封印符", Props.daoju1.GetData().Name);
    }

    [Fact]
    public void FullSlotsRefuseAndUseFollowsUserByMainOrUserByBattel()
    {
        NewRun();
        Assert.True(Props.AddPropItem(Prop("humaidan")));
        Assert.True(Props.AddPropItem(Prop("jiaolongdan")));
        Assert.True(Props.AddPropItem(Prop("hunluanjingti")));
        Assert.False(Props.AddPropItem(Prop("sanmangdan")));
        Assert.Equal("道具栏已满，请清空位置", Warning);
        // GetPropList joins the slot item IDs with "_", and the refused fourth item leaves the
        // first three in place.
        Assert.Equal("2_5_104", Props.GetPropList());

        Scene.Run("PropItem#0.Click");
        // Item 0 can't be used on the map. In battle, item 1 still can't be used, while item 0 can
        // and gives Liliang 3; item 2 then takes 20 HP off the monster.
        Assert.False(Props.UseBtn.GetComponent<BoxCollider>().enabled);
        Scene.Run("PropPanelManager.HideOperationPanel");
        Fight(ItemType.Monster);
        Scene.Run("PropItem#1.Click");
        Assert.False(Props.UseBtn.GetComponent<BoxCollider>().enabled);
        Scene.Run("PropPanelManager.HideOperationPanel", "PropItem#0.Click");
        Assert.True(Props.UseBtn.GetComponent<BoxCollider>().enabled);
        Scene.Run("PropPanelManager.Use");
        Assert.Equal(3, Battel.GetHero().GetBuff("Liliang").GetItem().value);
        Monster monster = Battel.GetLastMonster();
        int hp = monster.GetHP();
        Scene.Run("PropItem#2.Click", "PropPanelManager.Use");
        Assert.Equal(hp - 20, monster.GetHP());

        // During the monster's round, the second slot reports that it can't be used.
        Battel.SetRound(BattelRound.guaiwu);
        Scene.Run("PropItem#1.Click");
        Assert.False(Props.daoju2.GetIsCanUse());
    }

    [Fact]
    public void RelicGainedJoinsTheGridShowsItsTextAndActs()
    {
        NewRun();
        int max = Head.GetMaxHP();
        Assert.True(Gain("qiyiguo"));
        Assert.Equal(max + 4, Head.GetMaxHP());
        Assert.Equal("_0_1", Head.GetSceneBuffSaveList());
        // SceneBuffItem#1 is the gained relic: pressing it shows the relic's name and text, and
        // releasing it hides the box.
        Scene.Run("SceneBuffItem#1.OnPress true");
        PanelManager panel = Scene.Get<PanelManager>();
        Assert.Equal("奇异果（黄）", panel.name.text);
        Assert.Equal("生命上限+4", panel.introduce.text);
        Scene.Run("SceneBuffItem#1.OnPress false");
        Assert.False(panel.SceneBuffPromptBox.activeSelf);

        // 仙人眷顾 hides the map's monsters: tiles turn to road, models go.
        int monsters = Tiles(ItemType.Monster).Count();
        int models = Models().Count;
        Gain("xianrenjuangu");
        Assert.Empty(Tiles(ItemType.Monster));
        // The model count drops by exactly the number of monster tiles that were cleared.
        Assert.Equal(models - monsters, Models().Count);
    }

    [Fact]
    public void UntypedRelicIsUniqueTypedOneReplacedByEqualOrHigherGrade()
    {
        NewRun();
        Assert.True(Gain("jinzhuan"));
        // A second jinzhuan is refused with the same-buff warning.
        Assert.False(Gain("jinzhuan"));
        Assert.Equal("具有相同的buff", Warning);

        // 体质: putong gives way to shishi, which refuses youxiu and yields to shishi.
        Gain("hundunzhanti");
        Assert.Equal("_208_2", Head.GetSceneBuffSaveList());
        Gain("shixuezhanti");
        Assert.Equal("体质与瞳术，只能被高阶或同阶替代", Warning);
        Assert.False(CombatLogic.getInstance().Get_shixuezhanti());
        Gain("baihuxuemai");
        Assert.Equal("_209_2", Head.GetSceneBuffSaveList());
        Assert.Equal(2, Engine.ActiveComponents(typeof(SceneBuffItem)).Count());
    }

    // A legendary roll skips owned relics as the other tiers do; a tier all owned still draws.
    [Fact]
    public void RelicDrawsSkipOwnedRelicsAndEndWhenTheTierIsAllOwned()
    {
        NewRun();
        // Every untyped relic numbered 300 or above is gained first; 50 draws must still include
        // some relic numbered 300 or more, but none of the owned ones.
        List<int> owned = GlobalDic.getInstance().GetSceneBuffDic().Values.Where(b => b.BuffNumber >= 300 && b.Type == "").Select(b => b.BuffNumber).ToList();
        foreach (int number in owned) Gain(GlobalDic.getInstance().GetSceneBuffDicByCode(number).BuffCode);
        List<int> draws = Enumerable.Range(0, 50).Select(i => RandomManager.getInstance().GetScenebuff(0, 3)).ToList();
        Assert.Contains(draws, n => n >= 300);
        Assert.DoesNotContain(draws, n => owned.Contains(n));
        // With relics 1 to 9 all owned, a draw for that tier still returns one of 1 to 9.
        for (int number = 1; number <= 9; number++) Gain(GlobalDic.getInstance().GetSceneBuffDicByCode(number).BuffCode);
        Assert.InRange(RandomManager.getInstance().GetScenebuff(1), 1, 9);
    }

    [Fact]
    public void RelicsActAtBattleStartPerCardAndWhenTheBattleIsWon()
    {
        NewRun();
        Gain("xinghuangjian");
        Gain("jingangchu");
        Gain("linglongta");
        Gain("tiandibaoshu");
        Head.AddNowHP(-42);
        Fight(ItemType.Monster);
        // With the four relics gained, the battle starts with six cards in hand, Liliang at 1 + 2
        // + 3 = 6 and 10 armor.
        Assert.Equal(6, Hand().Count);
        Assert.Equal(1 + 2 + 3, Battel.GetHero().GetBuff("Liliang").GetItem().value);
        Assert.Equal(10, Battel.GetHero().GetArmor());

        Play(1);
        // The third relic's counter reads 1 after one card is played and 0 after the win; HP goes
        // from 28 (70 - 42) to 39, a heal of 11 on the win.
        Assert.Equal("1", Scene.Get<SceneBuffItem>(3).time.text);
        Win();
        Assert.Equal(28 + 11, Head.GetNowHP());
        Assert.Equal("0", Scene.Get<SceneBuffItem>(3).time.text);
    }

    [Fact]
    public void WonBattleRewardsGoldAndCardThenBackToTheMapSaved()
    {
        NewRun();
        Fight(ItemType.Monster);
        Win();
        RewardPanel panel = Scene.Get<RewardPanel>();
        // A monster's reward shows gold and card rows but no relic row.
        Assert.Equal(new[] { true, true, false }, panel.RewardItemList.Select(r => r.gameObject.activeSelf));
        Assert.Equal("点击获取卡牌", panel.RewardItemList[1].label.text);
        int money = Head.GetMoney();
        Scene.Run("RewardItem#0.ChooseItem");
        Assert.Equal("点击获取" + (Head.GetMoney() - money) + "金币", panel.RewardItemList[0].label.text);
        Assert.False(panel.RewardItemList[0].gameObject.activeSelf);
        // With the gold row hidden, "#0" now names the card row, because the index counts active
        // items only.
        Scene.Run("RewardItem#0.ChooseItem");
        Assert.True(panel.GetCardPanel.activeSelf && !panel.center_BuffItem.gameObject.activeSelf);
        int deck = CardManager.getInstance().GetAllCard().Count;
        Scene.Run("RewardCard#1.Btn_Choose");
        // The chosen card is added at the end of the deck.
        Assert.Equal(panel.center_CardItem.GetInformation().CardID, CardManager.getInstance().GetAllCard()[deck].CardID);
        Assert.False(panel.GetCardPanel.activeSelf);

        Scene.Run("RewardPanel.HideRewardPanel");
        Assert.True(SceenChangeManager.getInstance().IsInMainScene());
        Assert.True(MoveManager.getInstance().IsCanMove());
        Assert.NotEmpty(Models());
        Assert.All(Models(), m => Assert.True(m.activeSelf));
        // Returning to the map saves the current gold.
        Assert.Equal(Head.GetMoney(), SaveManager.getInstance().GetSaveDate().Progress.Money);
    }

    [Fact]
    public void EliteAddsRelicRowOpenOnlyWhileNoPickIsShown()
    {
        NewRun();
        Fight(ItemType.Elite);
        Win();
        RewardPanel panel = Scene.Get<RewardPanel>();
        Assert.Equal("点击获取宝物", panel.RewardItemList[2].label.text);
        // Clicking the card row twice keeps the relic row open; after the card is picked, the next
        // "#1" is the relic row, which hides when chosen.
        Scene.Run("RewardItem#1.ChooseItem", "RewardItem#1.ChooseItem");
        Assert.True(panel.RewardItemList[2].gameObject.activeSelf);
        Scene.Run("RewardCard#0.Btn_Choose", "RewardItem#1.ChooseItem");
        Assert.False(panel.RewardItemList[2].gameObject.activeSelf);
        SceneBuff relic = panel.right_BuffItem.GetData();
        Scene.Run("RewardBuffItem#2.ChooseBuff");
        // The chosen relic is the same object as the one added last to the relic list.
        Assert.Same(relic, Head.GetSceneBuffList().Last().GetData());
    }

    [Fact]
    public void LastCardLianyaoshuZhuxianyinLuxianyinAddToTheWin()
    {
        NewRun();
        Fight(ItemType.Monster);
        // A kill with card 13 offers an item, taken with YesBtn, whose quality is putong.
        Win(13);
        Scene.Run("GetPropPanel.YesBtn");
        Assert.Equal("putong", Props.daoju1.GetData().Quality);
        Scene.Run("RewardPanel.HideRewardPanel");

        CardManager.getInstance().AddShouPai(201, 1);
        Fight(ItemType.Monster);
        // A kill with card 201 raises zhuxianyin's OrdinaryValue to 13, and a kill with card 202
        // adds 3 to max HP.
        Win(201);
        Assert.Equal(13, CardManager.getInstance().GetCard("zhuxianyin").OrdinaryValue);
        Scene.Run("RewardPanel.HideRewardPanel");

        int max = Head.GetMaxHP();
        CardManager.getInstance().AddShouPai(202, 1);
        Fight(ItemType.Monster);
        Win(202);
        Assert.Equal(max + 3, Head.GetMaxHP());
    }
}
