/*
 * Checks the start of a run: choosing a hero and a tier, the village's starting state and its
 * one-time talks, and leaving the village for the first map. ToVillage reaches the village with
 * hero 1 at the default tier. Deck and Owned summarise what the hero holds, so the effect of a
 * step shows up as a changed string or count.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Choose a hero and a tier, the starting village, leaving it for the first map.</summary>
public class NewRunTests
{
    private static string Deck()
    {
        // Card IDs are joined in ascending order, so the string does not depend on deck order. The
        // expected strings place 205 after 9, which matches numeric ordering.
        return string.Join(",", Scene.Get<CardManager>().GetAllCard().Select(c => c.CardID).OrderBy(id => id));
    }

    /// <summary>Cards, relics and items the hero holds.</summary>
    private static int Owned()
    {
        // Props are counted as the non-empty pieces of the '_'-separated list; for example, "_a_b"
        // splits into "", "a" and "b" and counts 2, so a leading or doubled separator adds
        // nothing.
        return Scene.Get<CardManager>().GetAllCard().Count + Scene.Get<HeadPanelManager>().GetSceneBuffList().Count
            + Scene.Get<PropPanelManager>().GetPropList().Split('_').Count(p => p != "");
    }

    private static void ToVillage()
    {
        Scene.Build();
        Scene.Run("MenuManager.GameStart", "ChooseHeroPanel.SureBtn");
    }

    [Fact]
    public void ChooseHeroShowsHeroOneAndOnlyHeroOneStarts()
    {
        Scene.Build();
        Scene.Run("MenuManager.GameStart");
        ChooseHeroPanel choose = Scene.Get<ChooseHeroPanel>();
        Assert.True(choose.ChoosePanel.activeSelf);
        Assert.Equal("生命：70/70", choose.shengming.text);
        Assert.Equal("金币：99", choose.jinbi.text);

        Scene.Run("ChooseHeroPanel.ChooseHero3");
        Assert.Equal("该人物尚未完善，敬请期待！", Scene.Get<PanelManager>().text.text);
        Scene.Run("ChooseHeroPanel.SureBtn");
        // Confirming while hero 3 is chosen only extends the message, keeps the panel open and
        // leaves GetHeroId at 0.
        Assert.Equal("该人物尚未完善，敬请期待！请选择1号人物", Scene.Get<PanelManager>().text.text);
        Assert.True(choose.ChoosePanel.activeSelf);
        Assert.Equal(0, Scene.Get<MainSceneManager>().GetHeroId());

        // With no tier unlocked, JinJieBtn shows a message and the difficulty stays 0.
        Scene.Run("ChooseHeroPanel.ChooseHero1", "ChooseHeroPanel.JinJieBtn");
        Assert.Equal("普通模式通关一次开启进阶模式。", Scene.Get<PanelManager>().text.text);
        Assert.Equal(0, choose.GetDifficulty());
        Scene.Run("ChooseHeroPanel.ReturnBtn");
        Assert.False(choose.ChoosePanel.activeSelf);
        Assert.True(Scene.Get<MenuManager>().MenuPanel.activeSelf);
    }

    [Fact]
    public void UnlockedTierIsChosenAndCutsStartingHp()
    {
        Scene.Build();
        // The unlock is stored before GameStart. JinJieBtn then selects tier 5, and after
        // confirming, the starting HP is 53 instead of the 70 seen at tier 0.
        PlayerPrefs.SetInt("MaxDifficulty_Hero1", 5);
        Scene.Run("MenuManager.GameStart", "ChooseHeroPanel.JinJieBtn");
        ChooseHeroPanel choose = Scene.Get<ChooseHeroPanel>();
        Assert.Equal(5, choose.GetDifficulty());
        Assert.StartsWith("进阶5,", choose.jinjielabel.text);

        Scene.Run("ChooseHeroPanel.SureBtn");
        Assert.True(choose.IsActive(5) && !choose.IsActive(6));
        Assert.Equal("53/53", Scene.Get<HeadPanelManager>().label.text);
    }

    [Fact]
    public void VillageStartsTheRunOutsideCityAndEncounter()
    {
        ToVillage();
        HeadPanelManager head = Scene.Get<HeadPanelManager>();
        MainEventPanel main = Scene.Get<MainEventPanel>();
        Assert.True(Scene.Get<XinShouPanel>().XinShou_Panel.activeSelf);
        Assert.Equal("70/70", head.label.text);
        Assert.Equal(99, head.GetMoney());
        Assert.Equal("1,1,1,1,2,2,2,2,3,9", Deck());
        Assert.Equal("_0", head.GetSceneBuffSaveList());
        Assert.False(main.IsInCity());
        Assert.False(main.CityPanel.activeSelf);
        Assert.False(main.JiYuanPanel.activeSelf);
        Assert.True(Scene.Get<MoveManager>().IsCanMove());
    }

    [Fact]
    public void TalksShowLinesAndTheThirdMysteryTalkGivesCard205Once()
    {
        ToVillage();
        XinShouPanel village = Scene.Get<XinShouPanel>();
        Scene.Run("XinShouPanel.Talk_Baishitong");
        Assert.Equal("百事通", village.modelname.text);
        Assert.True(village.jixubtn.activeSelf);
        Scene.Run("XinShouPanel.GoBtn");
        Assert.StartsWith("世间有一石名唤时空石", village.modeltalk.text);
        Assert.False(village.jixubtn.activeSelf);

        // HideTalk followed by two talks keeps yincang hidden. The third talk is followed by the
        // XinShouYincang command and a fourth talk, after which yincang is still hidden and the
        // deck holds card 205 exactly once.
        Scene.Run("XinShouPanel.HideTalk", "XinShouPanel.Talk_Shenmiren", "XinShouPanel.Talk_Shenmiren");
        Assert.False(village.yincang.gameObject.activeSelf);
        Scene.Run("XinShouPanel.Talk_Shenmiren", "JiYuan_JiangShangItem.XinShouYincang", "XinShouPanel.Talk_Shenmiren");
        Assert.False(village.yincang.gameObject.activeSelf);
        Assert.Equal("1,1,1,1,2,2,2,2,3,9,205", Deck());
    }

    [Fact]
    public void PriestGivesOneTimeStoneThenOnlyFarewell()
    {
        ToVillage();
        XinShouPanel village = Scene.Get<XinShouPanel>();
        Scene.Run("XinShouPanel.Talk_Litiejiang");
        Assert.Equal("3.普通时空石", village.shikongshi.text);
        Assert.True(village.shengji.gameObject.activeSelf);

        int owned = Owned();
        // The seed is reset just before the stone is handed out. YesBtn accepts it, and Owned
        // rising by exactly one shows that a single thing was gained.
        Scene.Run("RandomManager.InitSeet 7", "XinShouPanel.shikongshi_Btn", "GetPropPanel.YesBtn");
        Assert.Equal(owned + 1, Owned());
        Assert.False(village.shikongshi.gameObject.activeSelf);
        Assert.Equal("江湖险恶，万分小心。", village.modeltalk.text);

        Scene.Run("XinShouPanel.Talk_Litiejiang");
        Assert.False(village.shengji.gameObject.activeSelf || village.yiwang.gameObject.activeSelf);
    }

    [Fact]
    public void PriestUpgradesOrForgetsOneCardForFree()
    {
        ToVillage();
        // Upgrading the card at index 3 through the priest leaves one card at NowLimit 1, costs no
        // money and hides the forget option.
        Scene.Run("XinShouPanel.Talk_Litiejiang", "XinShouPanel.shengji_Btn", "CardEventItem#3.Choose", "CardEventPanel.ShengjiBtn");
        Assert.Equal(1, Scene.Get<CardManager>().GetAllCard().Count(c => c.NowLimit == 1));
        Assert.Equal(99, Scene.Get<HeadPanelManager>().GetMoney());
        Assert.False(Scene.Get<XinShouPanel>().yiwang.gameObject.activeSelf);

        // ToVillage rebuilds the scene, so the forget path starts from a fresh deck, and
        // forgetting item 3 removes one card with ID 1.
        ToVillage();
        Scene.Run("XinShouPanel.Talk_Litiejiang", "XinShouPanel.yiwang_Btn", "CardEventItem#3.Choose", "CardEventPanel.YiwangBtn");
        Assert.Equal("1,1,1,2,2,2,2,3,9", Deck());
        Assert.Equal(99, Scene.Get<HeadPanelManager>().GetMoney());
    }

    [Fact]
    public void LeavingBuildsSavesAndReloadsTheFirstMap()
    {
        string data = Scene.Build();
        Scene.Run("MenuManager.GameStart", "ChooseHeroPanel.SureBtn", "RandomManager.InitSeet 7", "XinShouPanel.Chuangdangjianghu");
        MoveManager move = Scene.Get<MoveManager>();
        Item[] tiles = Enumerable.Range(0, 16 * 8).Select(i => move.GetObjs(i / 8, i % 8)).ToArray();
        // x % 15 == 0 picks x = 0 or 15, and y % 7 == 0 picks y = 0 or 7, so the whole border of
        // the 16 by 8 grid is expected to be wall.
        Assert.All(tiles.Where(t => t.Informtion.x % 15 == 0 || t.Informtion.y % 7 == 0), t => Assert.Equal(ItemType.Wall, t.Informtion.ItemType));
        Assert.Single(tiles, t => t.Informtion.ItemType == ItemType.BOSS);
        Assert.Single(tiles, t => t.Informtion.ItemType == ItemType.Building);
        Assert.Contains(tiles, t => t.Informtion.ItemType == ItemType.Monster);
        Assert.Contains(tiles, t => t.Informtion.ItemType == ItemType.Elite);
        Assert.Contains(tiles, t => t.Informtion.ItemType == ItemType.Trap);
        Assert.Equal(8, Scene.Get<CityEventPanel>().GetShopCardALLItem().ShopCardItemList.Count);

        // Leaving the village writes FileName.txt into the data directory returned by Build.
        Assert.True(File.Exists(System.IO.Path.Combine(data, "FileName.txt")));
        Assert.False(Scene.Get<XinShouPanel>().XinShou_Panel.activeSelf);
        Assert.Equal((1, 1), (move.Gethero_X(), move.Gethero_Y()));
        // The hero object stands at the position of tile (1,1), and the deck, HP and money still
        // match the village values.
        Assert.Equal(move.GetObjs(1, 1).transform.position, Scene.Get<BattelManager>().GetHero().transform.position);
        Assert.True(move.IsCanMove());
        Assert.Equal("1,1,1,1,2,2,2,2,3,9", Deck());
        Assert.Equal("70/70", Scene.Get<HeadPanelManager>().label.text);
        Assert.Equal(99, Scene.Get<HeadPanelManager>().GetMoney());
    }
}
