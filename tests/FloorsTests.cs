/*
 * Plays floor changes and saved runs on a seeded new run. Beating the floor-1 boss leads to floor
 * 2 with new monsters, new shop stock and a save. Beating the floor-3 boss raises the stored tier
 * and returns to the menu, and a saved run resumes unchanged. Tiles and Map read the 16 by 8 grid.
 * Win ends a fight by dealing the monster's whole HP in one hit. Shops and Run turn shop stock and
 * the whole run state into strings, so a resumed run can be compared by equality.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A boss leads to the next floor, the floor-3 boss ends the run, a saved run continues.</summary>
public class FloorsTests
{
    private static string NewRun(int tier = 0)
    {
        string data = Scene.Build();
        // The tier is stored before GameStart; JinJieBtn is pressed only above tier 0, and the
        // seed is fixed at 7 before the run begins.
        PlayerPrefs.SetInt("MaxDifficulty_Hero1", tier);
        Scene.Run("MenuManager.GameStart");
        if (tier > 0)
        {
            Scene.Run("ChooseHeroPanel.JinJieBtn");
        }
        Scene.Run("ChooseHeroPanel.SureBtn", "RandomManager.InitSeet 7", "XinShouPanel.Chuangdangjianghu");
        return data;
    }

    private static Item[] Tiles(ItemType type)
    {
        MoveManager move = Scene.Get<MoveManager>();
        // Index i maps to x = i / 8 and y = i % 8, so tiles are listed column by column; for
        // example, i = 9 is (1, 1).
        return Enumerable.Range(0, 16 * 8).Select(i => move.GetObjs(i / 8, i % 8)).Where(t => t.Informtion.ItemType == type).ToArray();
    }

    /// <summary>Arrives on the first tile of that type and wins the fight the way a killing blow does.</summary>
    private static void Win(ItemType type)
    {
        Item tile = Tiles(type)[0];
        Scene.Run("MoveManager.SetPosition " + tile.Informtion.x + " " + tile.Informtion.y, "MoveManager.CheckMove");
        BattelManager battle = Scene.Get<BattelManager>();
        Monster monster = battle.GetLastMonster();
        // Ends the fight through the coroutine a killing blow uses, dealing damage equal to the
        // last monster's HP; "wait 5" lets the coroutine finish.
        battle.StartCoroutine(battle.ReduceBlood_One(monster, monster.GetHP()));
        Scene.Run("wait 5");
    }

    private static string Shops()
    {
        // Lists CardID/NowLimit/price for each card, then relic numbers, item IDs, and each time
        // stone's name, price and sold-out flag; entries are joined with "," within a shop and ";"
        // between shops.
        return string.Join(",", CityEventPanel.getInstance().GetShopCardALLItem().ShopCardItemList.Select(s => s.card.CardID + "/" + s.card.NowLimit + "/" + s.mony))
            + ";" + string.Join(",", BuffProShop.getInstance().GetBuffProShopALLItemList().bufflist.Select(b => b.BuffNumber))
            + ";" + string.Join(",", BuffProShop.getInstance().GetBuffProShopALLItemList().proplist.Select(p => p.PropID))
            + ";" + string.Join(",", CityEventPanel.getInstance().GetYuanShiList().Select(y => y.Name + y.Money + y.IsSellOut));
    }

    private static string Map()
    {
        MoveManager move = Scene.Get<MoveManager>();
        // Route and wall tiles are left out, so the string holds only tiles with content, each
        // written as "x,y" followed by its type and model ID.
        return string.Join(" ", Enumerable.Range(0, 16 * 8).Select(i => move.GetObjs(i / 8, i % 8).Informtion).Where(t => t.ItemType != ItemType.Route && t.ItemType != ItemType.Wall)
            .Select(t => t.x + "," + t.y + t.ItemType + t.BattelModelID));
    }

    [Fact]
    public void BossOfFloorOneLeadsToFloorTwoAndSaves()
    {
        NewRun();
        HeadPanelManager head = Scene.Get<HeadPanelManager>();
        string shops = Shops();
        // HP is set to 20 before the boss; after the win it is back at 70.
        Scene.Run("HeadPanelManager.ChangeNowHP 20");
        Win(ItemType.BOSS);
        Assert.Equal(2, Scene.Get<MainSceneManager>().GetCengshu());
        Assert.Equal(70, head.GetNowHP());
        Assert.Equal(1, PlayerPrefs.GetInt("PassBoss"));
        // The boss reward includes a relic row.
        Assert.Equal("点击获取宝物", Scene.Get<RewardPanel>().RewardItemList[2].label.text);

        Scene.Run("RewardPanel.HideRewardPanel");
        Assert.Equal("第二篇", Scene.Get<PanelManager>().cengshu.text);
        Assert.False(Scene.Get<PanelManager>().CengshuPanel.activeSelf);
        Assert.True(Scene.Get<SceenChangeManager>().IsInMainScene() && Scene.Get<MoveManager>().IsCanMove());
        // Floor 2 must draw monsters 103 to 105, elites 203 to 205, a boss of 303 or 304, exactly
        // one town and different shop stock.
        Assert.All(Tiles(ItemType.Monster), t => Assert.InRange(t.Informtion.BattelModelID, 103, 105));
        Assert.All(Tiles(ItemType.Elite), t => Assert.InRange(t.Informtion.BattelModelID, 203, 205));
        Assert.InRange(Tiles(ItemType.BOSS).Single().Informtion.BattelModelID, 303, 304);
        Assert.Single(Tiles(ItemType.Building));
        Assert.NotEqual(shops, Shops());
        // The hero model stands on tile (1, 1), and the save records floor 2 at (1, 1).
        Assert.Equal(Scene.Get<MoveManager>().GetObjs(1, 1).transform.position, Scene.Get<BattelManager>().GetHero().transform.position);
        SaveType save = Scene.Get<SaveManager>().GetSaveDate();
        Assert.Equal((2, 1, 1), (save.Progress.CengShu, save.hero_x, save.hero_y));
        Assert.Equal((1, 1), (Scene.Get<MoveManager>().Gethero_X(), Scene.Get<MoveManager>().Gethero_Y()));
    }

    [Fact]
    public void BossOfFloorThreeEndsTheRunBackToTheMenu()
    {
        NewRun();
        // Two AddCengshu calls reach floor 3 without playing the first two floors.
        Scene.Run("MainSceneManager.AddCengshu", "MainSceneManager.AddCengshu");
        Win(ItemType.BOSS);
        // Winning at tier 0 stores a max tier of 1 and sets Achievement_1 but not Achievement_2;
        // it also clears the saved progress and returns to the start menu.
        Assert.Equal(1, PlayerPrefs.GetInt("MaxDifficulty_Hero1"));
        Assert.Equal(1, PlayerPrefs.GetInt("Achievement_1"));
        Assert.Equal(0, PlayerPrefs.GetInt("Achievement_2"));
        Assert.Null(Scene.Get<SaveManager>().GetSaveDate().Progress);
        Assert.Equal("", Scene.Get<RewardPanel>().RewardItemList[0].label.text);
        MenuManager menu = Scene.Get<MenuManager>();
        Assert.True(menu.MenuPanel.activeSelf);
        Assert.Equal("开始游戏", menu.StartLabel.text);
        Assert.False(Scene.Get<PanelManager>().CengshuPanel.activeSelf);

        // With no saved progress, GameStart opens hero choice instead of resuming.
        Scene.Run("MenuManager.GameStart");
        Assert.True(Scene.Get<ChooseHeroPanel>().ChoosePanel.activeSelf);
    }

    private static string Run()
    {
        HeadPanelManager head = Scene.Get<HeadPanelManager>();
        SkillManager skills = Scene.Get<SkillManager>();
        // Builds a fingerprint of the run: HP, gold, floor, tier and ChooseHeroPanel.IsActive for
        // 2 and 3. It also holds the deck, sorted so that card order doesn't matter, then relics,
        // items, skill cooldown fills, seed, hero tile and shops.
        return head.GetNowHP() + "/" + head.GetMaxHP() + " " + head.GetMoney() + " floor " + Scene.Get<MainSceneManager>().GetCengshu()
            + " tier " + Scene.Get<MainSceneManager>().GetNandu() + Scene.Get<ChooseHeroPanel>().IsActive(2) + Scene.Get<ChooseHeroPanel>().IsActive(3)
            + " deck " + string.Join(",", Scene.Get<CardManager>().GetAllCard().Select(c => c.CardID + "/" + c.NowLimit + "/" + c.UpgradeValue + c.Introduce).OrderBy(c => c))
            + " relics " + head.GetSceneBuffSaveList() + " items " + Scene.Get<PropPanelManager>().GetPropList()
            + " cd " + skills.btn1.mask.fillAmount + "," + skills.btn2.mask.fillAmount + " seed " + RandomManager.getInstance().GetSeet() + " hero " + Scene.Get<MoveManager>().Gethero_X() + "," + Scene.Get<MoveManager>().Gethero_Y() + " shops " + Shops();
    }

    [Fact]
    public void SavedRunContinuesFromTheMenuAndAfterPlayRestarts()
    {
        // Plays tier 2 with an added item and relic 3, uses qilingdan through its menu choices,
        // adds a card, uses a skill, then wins an elite and takes a reward, so the fingerprint
        // covers each part that gets saved.
        string data = NewRun(2);
        PropPanelManager.getInstance().AddPropItem(GlobalDic.getInstance().PropItemDataDicByCode(2));
        HeadPanelManager.getInstance().AddSceneBuff(GlobalDic.getInstance().GetSceneBuffDicByCode(3));
        PropItemData qiling = GlobalDic.getInstance().GetPropItemDataDic().Values.First(p => p.Code.Contains("qilingdan"));
        PropPanelManager.getInstance().AddPropItem(qiling);
        Scene.Run("PropItem#1.Click", "PropPanelManager.Use", "MiJiItem#0.ChooseType", "MiJiValueItem#1.ChooseValue", "MiJiItem#3.ChooseType",
            "MiJiValueItem#0.ChooseValue", "MiJiItem#5.ChooseType", "MiJiValueItem#0.ChooseValue", "MiJiValueItem.ChooseValue");
        Scene.Run("CardManager.AddShouPai 101 1 1", "SkillManager.Test");
        Win(ItemType.Elite);
        Scene.Run("RewardItem#0.ChooseItem", "RewardPanel.HideRewardPanel");
        string run = Run();
        Assert.Contains("1001/0/", run);
        Assert.Contains("101/1/", run);

        // Resuming in the same session and resuming after a rebuild from the saved data must both
        // reproduce the fingerprint exactly.
        Scene.Run("PanelManager.MainMenu");
        Assert.Equal("继续游戏", Scene.Get<MenuManager>().StartLabel.text);
        Scene.Run("MenuManager.GameStart");
        Assert.Equal(run, Run());
        Assert.True(Scene.Get<MoveManager>().IsCanMove());

        Scene.Build(data);
        Assert.Equal("继续游戏", Scene.Get<MenuManager>().StartLabel.text);
        Scene.Run("MenuManager.GameStart");
        Assert.Equal(run, Run());
    }

    [Fact]
    public void RemainingMonstersTownTrapsAndHeroTileComeBackWithTheirModels()
    {
        string data = NewRun();
        // The first monster tile is kept before the fight, so the map can be checked for its
        // removal and for the hero standing there after the resume.
        Item beaten = Tiles(ItemType.Monster)[0];
        Win(ItemType.Monster);
        Scene.Run("RewardPanel.HideRewardPanel");
        string map = Map();
        Assert.Contains("Trap", map);
        Assert.DoesNotContain(beaten.Informtion.x + "," + beaten.Informtion.y + "Monster", map);

        Scene.Build(data);
        Scene.Run("MenuManager.GameStart");
        MoveManager move = Scene.Get<MoveManager>();
        Assert.Equal(map, Map());
        Assert.Equal((beaten.Informtion.x, beaten.Informtion.y), (move.Gethero_X(), move.Gethero_Y()));
        Assert.Equal(move.GetHeroPosition().position, Scene.Get<BattelManager>().GetHero().transform.position);
        // After the resume, each remaining monster and elite tile has exactly one active Monster.
        Assert.Equal(Tiles(ItemType.Monster).Length + Tiles(ItemType.Elite).Length, Engine.ActiveComponents(typeof(Monster)).Count());
    }

    [Fact]
    public void TierFourHealsSeventyPercentAfterABoss()
    {
        NewRun(4);
        Scene.Run("HeadPanelManager.ChangeNowHP 10");
        Win(ItemType.BOSS);
        // Tier 4 heals 70% after a boss: with a max of 70, HP goes from 10 to 10 + 49.
        Assert.Equal(10 + 49, Scene.Get<HeadPanelManager>().GetNowHP());
    }

    [Fact]
    public void StoredTierMaximumNeverGoesDownAfterAResumedRun()
    {
        string data = NewRun();
        PlayerPrefs.SetInt("MaxDifficulty_Hero1", 5);
        Scene.Build(data);
        // AddMaxDifficulty, called with the resumed run's tier below the stored 5, leaves 5; once
        // Difficulty is 5, the call raises the max to 6.
        Scene.Run("MenuManager.GameStart", "ChooseHeroPanel.AddMaxDifficulty");
        Assert.Equal(5, PlayerPrefs.GetInt("MaxDifficulty_Hero1"));
        PlayerPrefs.SetInt("Difficulty", 5);
        Scene.Run("ChooseHeroPanel.AddMaxDifficulty");
        Assert.Equal(6, PlayerPrefs.GetInt("MaxDifficulty_Hero1"));
    }

    [Fact]
    public void SaveWithoutShopsDoesNotCountAsResumable()
    {
        NewRun();
        SaveType save = Scene.Get<SaveManager>().GetSaveDate();
        // Clearing only the relic and item shop from the save makes the menu treat it as not
        // resumable: the start label shows, the continue collider is disabled, and GameStart opens
        // hero choice.
        save.BuffProShopALLItem = null;
        DateManager.getInstance().SaveData(save);
        Scene.Run("PanelManager.MainMenu");
        MenuManager menu = Scene.Get<MenuManager>();
        Assert.Equal("开始游戏", menu.StartLabel.text);
        Assert.False(menu.GoOnBtn.GetComponent<BoxCollider>().enabled);
        Scene.Run("MenuManager.GameStart");
        Assert.True(Scene.Get<ChooseHeroPanel>().ChoosePanel.activeSelf);
    }
}
