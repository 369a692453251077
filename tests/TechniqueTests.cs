/*
 * Crafts techniques through the command layer and checks the card each craft adds at the end of
 * the deck. NewRun builds the scene and clicks through the opening panels, so it must come before
 * Make, which uses a qilingdan item and clicks the rows of all seven steps. The tests cover the
 * card's fields, energy by grade, and the cap of six crafted cards along with their save and
 * achievements.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TechniqueTests
{
    private static List<BattelCard> Deck()
    {
        return CardManager.getInstance().GetAllCard();
    }

    private static void NewRun()
    {
        Scene.Build();
        Scene.Run("MenuManager.GameStart", "ChooseHeroPanel.SureBtn", "XinShouPanel.Chuangdangjianghu");
    }

    /// <summary>
    /// Gives and uses the qilingdan item of this grade, then clicks the rows numbered in picks
    /// (kind, value for steps 1-2, 3-4, 5-6) and step 7's row.
    /// </summary>
    private static void Make(string quality, params int[] picks)
    {
        // First() throws if no qilingdan item of that quality is in the dictionary, which fails
        // the test.
        PropItemData item = GlobalDic.getInstance().GetPropItemDataDic().Values.First(p => p.Code.Contains("qilingdan") && p.Quality == quality);
        Assert.True(PropPanelManager.getInstance().AddPropItem(item));
        Scene.Run("PropItem.Click", "PropPanelManager.Use");
        // i takes 0, 2 and 4, so picks 0,1,3,0,5,0 give kind/value pairs 0/1, 3/0 and 5/0.
        for (int i = 0; i < 6; i += 2)
        {
            Scene.Run("MiJiItem#" + picks[i] + ".ChooseType", "MiJiValueItem#" + picks[i + 1] + ".ChooseValue");
        }
        Scene.Run("MiJiValueItem.ChooseValue");
    }

    [Fact]
    public void QilingdanBuildsSelfMadeTechniqueIntoDeck()
    {
        NewRun();
        int count = Deck().Count;
        Make("youxiu", 0, 1, 3, 0, 5, 0);
        BattelCard card = Deck().Last();
        Assert.Equal(count + 1, Deck().Count);
        // The first crafted card on a new run gets suffix 1 and ID 1000 + 1.
        Assert.Equal("zichuang1", card.CardCode);
        Assert.Equal(1001, card.CardID);
        Assert.Equal("youxiu", card.Pinzhi);
        Assert.Equal("JiaShang", card.QuanFa.QuanFaType);
        Assert.Equal(5, card.QuanFa.QuanFaUpgradeValue);
        Assert.Equal("DanShang", card.QuanFa.Zhuti);
        Assert.Equal(7, card.UpgradeValue);
        Assert.Equal("Liliang,2", card.UpgradeBuff);
        Assert.Equal("[ff0000]秘籍:+3伤害[-],造成*点伤害,增加1点[ff0000]真气[-]", card.Introduce);
        Assert.Equal("秘籍,真气", card.Keyword);
        Assert.Empty(Engine.ActiveComponents(typeof(MiJiValueItem)));
    }

    [Fact]
    public void EnergyFromCostsLessGradeReductionAndStepSevenDiscount()
    {
        NewRun();
        // 伤害 3-5 (0.4), 伤害 8-11 (1), 失去生命 3-2 (-0.5, never reduced), step 7 (1.1).
        Make("putong", 0, 1, 3, 1, 6, 1);
        // The listed costs sum to 0.4 + 1 - 0.5 + 1.1 = 2, the Energy expected at putong.
        Assert.Equal(2, Deck().Last().Energy);
        Assert.Equal(1, Deck().Last().UpgradeEnergy);
        // The same picks at chuanshuo expect Energy one lower, while UpgradeEnergy stays 1.
        Make("chuanshuo", 0, 1, 3, 1, 6, 1);
        Assert.Equal(1, Deck().Last().Energy);
        Assert.Equal(1, Deck().Last().UpgradeEnergy);
        // A 全部能量 theme spends all energy: X, with no upgrade discount.
        Make("putong", 0, 1, 5, 1, 6, 1);
        Assert.Equal(250, Deck().Last().Energy);
        Assert.Equal(0, Deck().Last().UpgradeEnergy);
    }

    [Fact]
    public void SixSelfMadeCardsAtMostSavedWholeAndCountForAchievement()
    {
        NewRun();
        // Each pass expects the next suffix and ID, 1001 through 1006.
        for (int n = 1; n <= 6; n++)
        {
            Make("shishi", 1, 0, 0, 0, 4, 0);
            Assert.Equal("zichuang" + n, Deck().Last().CardCode);
            Assert.Equal(1000 + n, Deck().Last().CardID);
        }
        int count = Deck().Count;
        // A seventh craft adds no card and leaves gongfapanel inactive.
        Make("shishi", 1, 0, 0, 0, 4, 0);
        Assert.Equal(count, Deck().Count);
        Assert.False(Scene.Get<MainEventPanel>().gongfapanel.activeSelf);

        SaveManager.getInstance().SaveData(true);
        // The save holds all six crafted cards in ZiChuangList.
        Assert.Equal(6, SaveManager.getInstance().GetSaveDate().Progress.ZiChuangList.Count);
        TaskManager.GetInstance().CheckAchievement();
        Assert.Equal(1, PlayerPrefs.GetInt("Achievement_9"));
        Assert.Equal(1, PlayerPrefs.GetInt("Achievement_10"));
    }
}
