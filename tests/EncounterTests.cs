/*
 * Drives the random encounters that trap tiles open. It covers the free big encounter, priced
 * offers with no gold, the small encounters' two buttons and their outcomes (card, relic, item,
 * reply or fight), and a saved seed replaying the same encounter. NewRun starts a run from the
 * data given to Scene.Build and returns that data, so a test can rebuild from it. Trap scans the
 * 16 by 8 map for a trap tile, and Open reseeds and redraws until the wanted speaker appears.
 * Together they let each test reach its encounter without walking the map.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EncounterTests
{
    /// <summary>
    /// With null, Build creates fresh data; returning it lets SavedSeedReplaysTheEncounter rebuild
    /// the same save.
    /// </summary>
    private static string NewRun(string data = null)
    {
        data = Scene.Build(data);
        Scene.Run("MenuManager.GameStart", "ChooseHeroPanel.SureBtn", "XinShouPanel.Chuangdangjianghu");
        return data;
    }

    /// <summary>"x y" of a trap tile on the random map.</summary>
    private static string Trap()
    {
        // Scans each column's rows and returns the first trap as "x y", the form
        // MoveManager.SetPosition takes; throws if the map has no trap.
        for (int x = 0; x < 16; x++)
        {
            for (int y = 0; y < 8; y++)
            {
                if (MoveManager.getInstance().GetObjs(x, y).Informtion.ItemType == ItemType.Trap)
                {
                    return x + " " + y;
                }
            }
        }
        throw new System.Exception("no trap tile");
    }

    /// <summary>Opens the encounter of that speaker, drawn by the first seed that gives it.</summary>
    private static MainEventPanel Open(string modelname)
    {
        MainEventPanel panel = Scene.Get<MainEventPanel>();
        // Tries seeds 1 to 199 in order, drawing with ShowJiYuan(null) and comparing the shown
        // name, so the first matching seed wins; a speaker that never appears throws.
        for (int seed = 1; seed < 200; seed++)
        {
            RandomManager.getInstance().InitSeet(seed);
            panel.ShowJiYuan(null);
            if (panel.jiyuanname.text == modelname)
            {
                return panel;
            }
        }
        throw new System.Exception("no seed gives " + modelname);
    }

    private static int Props()
    {
        PropPanelManager props = Scene.Get<PropPanelManager>();
        // Counts how many of the three item slots are filled.
        return new[] { props.daoju1, props.daoju2, props.daoju3 }.Count(p => p.GetData() != null);
    }

    [Fact]
    public void TrapTileOpensEncounterOfferTakenThenLeave()
    {
        NewRun();
        int cards = CardManager.getInstance().GetAllCard().Count;
        // Seed 1 draws the free big encounter (隐世高人).
        Scene.Run("RandomManager.InitSeet 1", "MoveManager.SetPosition " + Trap(), "MoveManager.CheckMove");
        MainEventPanel panel = Scene.Get<MainEventPanel>();
        Assert.True(panel.JiYuanPanel.activeSelf);
        Assert.Equal("隐世高人", panel.jiyuanname.text);
        Assert.Equal("获取", Scene.Get<JiYuan_JiangShangItem>(0).btnlabel.text);
        // Movement stays blocked while the encounter panel is open.
        Assert.False(MoveManager.getInstance().IsCanMove());

        Scene.Run("JiYuan_JiangShangItem#0.BtnActive");
        Assert.Equal(cards + 1, CardManager.getInstance().GetAllCard().Count);
        Assert.Equal("好生用它，江湖路远，后会有期。", panel.jiyuantalk.text);
        // After the offer is taken, every reward row is hidden.
        Assert.DoesNotContain(panel.jiangshanglist, row => row.gameObject.activeInHierarchy);

        Scene.Run("MainEventPanel.ToMain");
        Assert.False(panel.JiYuanPanel.activeSelf);
        Assert.True(MoveManager.getInstance().IsCanMove());
    }

    [Fact]
    public void XiaoTiShiPressShowsHintReleaseHidesIt()
    {
        Scene.Build();
        MainEventPanel panel = Scene.Get<MainEventPanel>();
        // OnPress false runs first to show that a release leaves the hint hidden before a press
        // shows it.
        Scene.Run("XiaoTiShi.OnPress false");
        Assert.False(panel.XiaoTiShiPanel.activeSelf);
        Scene.Run("XiaoTiShi.OnPress true");
        Assert.True(panel.XiaoTiShiPanel.activeSelf);
    }

    [Fact]
    public void PricedOfferWithoutGoldGivesNothingAndStaysOpen()
    {
        NewRun();
        HeadPanelManager head = HeadPanelManager.getInstance();
        MainEventPanel panel = Open("云游商人");
        // Gold is zeroed after the encounter opens, so the priced offer in row 1 must give no
        // relic, repeat its line and keep the row.
        head.InitMoney(0);
        int relics = head.GetSceneBuffList().Count;
        Scene.Run("JiYuan_JiangShangItem#1.BtnActive");
        Assert.Equal(relics, head.GetSceneBuffList().Count);
        Assert.Equal("走过路过不要错过，都是好东西，少侠看上哪件？", panel.jiyuantalk.text);
        Assert.True(panel.jiangshanglist[1].gameObject.activeSelf);

        // The small one (a time stone for 50): refused without gold, sold with it.
        Open("石匠");
        // With gold still at zero, the button stays and the offer line repeats; with 60 gold, the
        // stone's price of 50 leaves 10 and opens the reveal panel.
        Scene.Run("MainEventPanel.Btn1_Small");
        Assert.True(panel.jiyuanbtn.activeSelf);
        Assert.Equal("我这有一块普通时空石，五十两卖给少侠，要不要？", panel.jiyuantalk.text);
        head.InitMoney(60);
        Scene.Run("MainEventPanel.Btn1_Small");
        Assert.Equal(10, head.GetMoney());
        Assert.Equal("少侠好眼力，快打开看看。", panel.jiyuantalk.text);
        Assert.NotEqual("", Scene.Get<GetPropPanel>().name.text);
    }

    [Fact]
    public void SavedSeedReplaysTheEncounter()
    {
        // The data is saved before the hero moves; after rebuilding from it and resuming, the same
        // trap must print an identical MainEventPanel, so the saved seed decides the draw.
        string data = NewRun();
        Scene.Run("MoveManager.SetPosition " + Trap(), "MoveManager.CheckMove");
        string first = Scene.Run("show MainEventPanel");

        Scene.Build(data);
        Scene.Run("MenuManager.GameStart");
        Scene.Run("MoveManager.SetPosition " + Trap(), "MoveManager.CheckMove");
        Assert.Equal(first, Scene.Run("show MainEventPanel"));
        Assert.True(Scene.Get<MainEventPanel>().JiYuanPanel.activeSelf);
    }

    [Fact]
    public void SmallEncounterButtonsGiveEachOutcome()
    {
        NewRun();
        HeadPanelManager head = HeadPanelManager.getInstance();
        int relics = head.GetSceneBuffList().Count;
        MainEventPanel panel = Open("落难侠女");
        // Btn1 on three speakers gives a relic, a card and an item in turn, each count rising by
        // one; the relic encounter also hides its button.
        Scene.Run("MainEventPanel.Btn1_Small");
        Assert.Equal(relics + 1, head.GetSceneBuffList().Count);
        Assert.Equal("宝物赠英雄，后会有期。", panel.jiyuantalk.text);
        Assert.False(panel.jiyuanbtn.activeSelf);

        int cards = CardManager.getInstance().GetAllCard().Count;
        Open("醉酒刀客");
        Scene.Run("MainEventPanel.Btn1_Small");
        Assert.Equal(cards + 1, CardManager.getInstance().GetAllCard().Count);

        int props = Props();
        Open("药童");
        Scene.Run("MainEventPanel.Btn1_Small");
        Assert.Equal(props + 1, Props());

        // btn2, returntype 1: the reply only; returntype 2: the reply, then a fight.
        Open("药童");
        Scene.Run("MainEventPanel.Btn2_Small");
        Assert.Equal("那我再去寻别的有缘人。", panel.jiyuantalk.text);
        Assert.True(panel.JiYuanPanel.activeSelf);
        Assert.True(SceenChangeManager.getInstance().IsInMainScene());

        Open("醉酒刀客");
        // "wait 2" gives the fight time to start before the checks that the panel has closed and
        // the main scene has been left.
        Scene.Run("MainEventPanel.Btn2_Small", "wait 2");
        Assert.Equal("不给面子？看刀！", panel.jiyuantalk.text);
        Assert.False(panel.JiYuanPanel.activeSelf);
        Assert.False(SceenChangeManager.getInstance().IsInMainScene());
    }
}
