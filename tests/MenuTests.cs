/*
 * Exercises the menu screens through scripted commands: the codex of cards, relics and items,
 * keyword tooltips, sound settings, the system panel, achievements and the monster browser.
 * Components are addressed by their position among the active components of one type, which Index
 * finds by predicate. MenuManager is looked up again on every use through Menu. The sound test
 * calls Scene.Build again with the string the first Build returned, to check that settings carry
 * over to a rebuilt scene.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    private static int Index<T>(Func<T, bool> match) where T : Component
    {
        // Returns the position of the first active component of type T that matches, or -1 if none
        // does. The codex test uses that position both in a "Type#n.Method" command and in
        // Scene.Get<T>(n), so both rely on the same ordering.
        return Engine.ActiveComponents(typeof(T)).Cast<T>().ToList().FindIndex(c => match(c));
    }

    private static MenuManager Menu
    {
        // A property rather than a cached field, so each access fetches the MenuManager of the
        // current scene, including after a rebuild.
        get { return Scene.Get<MenuManager>(); }
    }

    [Fact]
    public void CodexShowsCardsRelicsAndItems()
    {
        Scene.Build();
        int card = Index<MenuCardShow>(c => c.GetInformation().CardCode == "juexianyin");
        // Opens the card codex, applies the Di filter and selects the card found above. The two
        // preview cards are then compared by energy text and xing sprite.
        Scene.Run("MenuManager.ShowCardPanel_Show", "MenuManager.CardDiBtn", "MenuCardShow#" + card + ".ChooseCard");
        Assert.True(Menu.Card_Di.activeSelf);
        Assert.False(Menu.Card_Huang.activeSelf);
        Assert.Equal(new[] { "1", "xing-di", "0", "xing" }, new[] { Menu.showcard_0.energy.text, Menu.showcard_0.xing.spriteName, Menu.showcard_1.energy.text, Menu.showcard_1.xing.spriteName });
        Assert.Equal(0, Scene.Get<MenuCardShow>(card).GetInformation().NowLimit);
        CardKeyPanel keys = Scene.Get<CardKeyPanel>();
        // Only active tooltip entries count, in display order, and this card is expected to show
        // exactly three keywords.
        Assert.Equal(new[] { "空灵", "消耗", "天妒" }, keys.Items.Where(i => i.gameObject.activeSelf).Select(i => i.head.text));
        Assert.Equal("同名卡牌只能拥有一张", keys.Items[2].content.text);
        Scene.Run("MenuManager.HideIntroduceCardPanel");
        Assert.False(Menu.IntroduceCardPanel.activeSelf);
        // Closing the introduce panel also hides the keyword grid.
        Assert.False(keys.Grid.activeSelf);

        int relic = Index<MenuSceneBuffShow>(s => s.name.text == "名震江湖");
        Scene.Run("MenuManager.ShowSceneBuffPanel_Show", "MenuManager.ScenebuffDiBtn", "MenuSceneBuffShow#" + relic + ".ShowItem");
        Assert.True(Menu.SceneBuff_Di.activeSelf);
        Assert.Equal(new[] { "名震江湖", "mingzhenjianghu", "daoju-zi-83" }, new[] { Menu.head.text, Menu.image_scene.spriteName, Menu.kuang.spriteName });
        // Relics and items share the head, kuang and BuffIntroducePanel widgets. A relic uses
        // image_scene and hides image_prop, and an item below does the reverse.
        Assert.False(Menu.image_prop.gameObject.activeSelf);
        Scene.Run("MenuManager.HideBuffIntroducePanel");
        Assert.False(Menu.BuffIntroducePanel.activeSelf);

        int prop = Index<MenuPropItemShow>(p => p.name.text == "聚灵丹");
        Scene.Run("MenuManager.ShowPropShowPanel", "MenuPropItemShow#" + prop + ".ShowItem");
        Assert.Equal(new[] { "聚灵丹", "julingdan", "daoju-jin-84" }, new[] { Menu.head.text, Menu.image_prop.spriteName, Menu.kuang.spriteName });
        Assert.True(Menu.image_prop.gameObject.activeSelf);
        Assert.False(Menu.image_scene.gameObject.activeSelf);
        Assert.True(Menu.BuffIntroducePanel.activeSelf);
    }

    [Fact]
    public void KeywordTooltipTakesBuffNamesAndNothingWithoutKeywords()
    {
        Scene.Build();
        CardKeyPanel keys = Scene.Get<CardKeyPanel>();
        Scene.Run("MenuCardShow#" + Index<MenuCardShow>(c => c.GetInformation().CardCode == "HeavyBlow") + ".ChooseCard");
        Assert.Equal("破绽", keys.Items[0].head.text);
        Assert.Equal("受到的伤害增加50%", keys.Items[0].content.text);
        Assert.False(keys.Items[1].gameObject.activeSelf);
        Scene.Run("MenuManager.HideIntroduceCardPanel", "MenuCardShow#" + Index<MenuCardShow>(c => c.GetInformation().CardCode == "Attack") + ".ChooseCard");
        Assert.False(keys.Grid.activeSelf);
        Assert.True(Menu.IntroduceCardPanel.activeSelf);
    }

    [Fact]
    public void SoundSettingsToggleAndSurviveARestart()
    {
        // Scene.Build returns a data directory that the later Build(data) calls reuse, so settings
        // stored in this scene can be read by the rebuilt ones.
        string data = Scene.Build();
        Scene.Run("PanelManager.ShowSystemPanel_Menu", "PanelManager.BeiJingBtn", "PanelManager.YinXiaoBtn");
        PanelManager panel = Scene.Get<PanelManager>();
        // tomenubtn stays hidden when the system panel is opened from the menu, unlike inside a
        // run.
        Assert.False(panel.tomenubtn.activeSelf);
        Assert.Equal(new[] { "beijingyinyue-guan", "texiaoyinyue-guan" }, new[] { panel.beijingbtn.spriteName, panel.yinxiaobtn.spriteName });
        Assert.False(Scene.Get<AudioManager>()._BgSource.isPlaying);
        Scene.Run("PanelManager.SystemPanelHide");
        Assert.False(panel.SystemPanel.activeSelf);

        // Rebuilding from the same data keeps both switches off. Toggling them again turns both
        // back on and starts the background music.
        Scene.Build(data);
        panel = Scene.Get<PanelManager>();
        Assert.Equal(new[] { "beijingyinyue-guan", "texiaoyinyue-guan" }, new[] { panel.beijingbtn.spriteName, panel.yinxiaobtn.spriteName });
        Assert.False(Scene.Get<AudioManager>().IsPlayTX());
        Scene.Run("PanelManager.BeiJingBtn", "PanelManager.YinXiaoBtn");
        Assert.Equal(new[] { "beiijngyinyue-kai", "texiaoyinyue-kai" }, new[] { panel.beijingbtn.spriteName, panel.yinxiaobtn.spriteName });
        Assert.True(Scene.Get<AudioManager>()._BgSource.isPlaying);

        // A third build from the same data checks that the sound-effect setting, saved as on,
        // survives.
        Scene.Build(data);
        Assert.True(Scene.Get<AudioManager>().IsPlayTX());
        Assert.Equal("", Scene.Get<PanelManager>().beijingbtn.spriteName);
    }

    [Fact]
    public void SystemPanelInARunBlocksMovesAndGoesBackToTheMenu()
    {
        Scene.Build();
        Scene.Run("MenuManager.GameStart", "ChooseHeroPanel.SureBtn", "XinShouPanel.Chuangdangjianghu", "PanelManager.ShowSystemPanel_Main");
        PanelManager panel = Scene.Get<PanelManager>();
        // Opening the system panel during a run locks map movement, and hiding it unlocks movement
        // again.
        Assert.False(MoveManager.getInstance().IsCanMove());
        Assert.True(panel.tomenubtn.activeSelf);
        Scene.Run("PanelManager.SystemPanelHide");
        Assert.True(MoveManager.getInstance().IsCanMove());

        // During a monster round the to-menu button is hidden. MainMenu is only run after the
        // round is set back to NotBattel.
        Scene.Run("BattelManager.SetRound guaiwu", "PanelManager.ShowSystemPanel_Main");
        Assert.False(panel.tomenubtn.activeSelf);
        Scene.Run("BattelManager.SetRound NotBattel", "PanelManager.ShowSystemPanel_Main", "PanelManager.MainMenu");
        Assert.False(panel.SystemPanel.activeSelf);
        Assert.True(Menu.MenuPanel.activeSelf);
        Assert.Equal("继续游戏", Menu.StartLabel.text);
    }

    [Fact]
    public void MenuPanelsOpenAndClose()
    {
        Scene.Build();
        Scene.Run("MenuManager.ChuangDangJiangHu");
        Assert.True(Menu.chuangdangjianghupanel.activeSelf);
        Assert.False(Menu.startmenupanel.activeSelf);
        Scene.Run("MenuManager.InitMenuPanel", "MenuManager.HideZhengZhanYaoTingPanel", "MenuManager.HideMenuPanel");
        // After InitMenuPanel and the two hide commands, only startmenupanel is active among the
        // four panels checked.
        Assert.Equal(new[] { false, true, false, false }, new[] { Menu.chuangdangjianghupanel.activeSelf, Menu.startmenupanel.activeSelf, Menu.zhengzhanpanel.activeSelf, Menu.MenuPanel.activeSelf });
        Scene.Run("MenuManager.ZhengZhanYaoTing", "MenuManager.ShowMenuPanel");
        Assert.True(Menu.zhengzhanpanel.activeSelf);
        Assert.True(Menu.MenuPanel.activeSelf);
    }

    [Fact]
    public void AchievementsListTheTasksAndWhichArePassed()
    {
        // A new directory under the temp path, unique to each run, is assigned as
        // persistentDataPath and passed to Build. This scene therefore starts from a directory no
        // other test has used.
        string data = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "wuxia-test-" + Guid.NewGuid().ToString("N"));
        Application.persistentDataPath = data;
        // The flag is set before Build. With Achievement_3 set, the task item at index 2 shows as
        // done, so item n reads Achievement_{n+1}; the next test relies on the same mapping with
        // Achievement_1 and item 0.
        PlayerPrefs.SetInt("Achievement_3", 1);
        Scene.Build(data);
        Scene.Run("TaskManager.ShowTaskPanel");
        Assert.True(Scene.Get<TaskManager>().TaskPanel.activeSelf);
        Assert.Equal(11, Engine.ActiveComponents(typeof(TaskItem)).Count());
        Assert.Equal("[00ff5f]威震一方[-][00ff5f](完成)[-]", Scene.Get<TaskItem>(2).head.text);
        Assert.Equal("[00ff5f]初出茅庐[-][ff4d40](待完成)[-]", Scene.Get<TaskItem>(0).head.text);
        Assert.Equal("通关一次江湖", Scene.Get<TaskItem>(0).text.text);
        Scene.Run("TaskManager.HideTaskPanel");
        Assert.False(Scene.Get<TaskManager>().TaskPanel.activeSelf);
    }

    [Fact]
    public void TaskPanelRereadsFlagsSetAfterTheListWasBuilt()
    {
        Scene.Build();
        Assert.EndsWith("(待完成)[-]", Scene.Get<TaskItem>(0).head.text);
        // The flag is set after Build, so ShowTaskPanel has to read the flags again rather than
        // reuse the labels built with the scene.
        PlayerPrefs.SetInt("Achievement_1", 1);
        Scene.Run("TaskManager.ShowTaskPanel");
        Assert.EndsWith("(完成)[-]", Scene.Get<TaskItem>(0).head.text);
    }

    [Fact]
    public void MonsterBrowserCyclesModelsAndShowsRules()
    {
        Scene.Build();
        CreatMonster creat = Scene.Get<CreatMonster>();
        Scene.Run("CreatMonster.ShowCreatMonsterPanel");
        Assert.Equal("积分：1000", creat.jifen_label.text);
        Assert.Equal("monster_langyao", Scene.Get<Monster>().name);
        // NextMonster swaps the displayed model; only one Monster stays active, and its animation
        // is playing.
        Scene.Run("CreatMonster.NextMonster");
        Assert.Equal("monster_shanzei", Scene.Get<Monster>().name);
        Assert.Single(Engine.ActiveComponents(typeof(Monster)));
        Assert.True(Scene.Get<Monster>().GetComponent<Animation>().isPlaying);
        Scene.Run("CreatMonster.ChangeBtn_Skill_4");
        Assert.Equal("种类：重击", creat.typelebel.text);
        Assert.Equal("规则：造成普攻数倍的伤害", creat.rulebel.text);
        Scene.Run("CreatMonster.HideValuePanel", "CreatMonster.ShowTishiPanel");
        Assert.False(creat.ValuePanel.activeSelf);
        Assert.True(creat.TishiPanel.activeSelf);
        Scene.Run("CreatMonster.HideTishiPanel", "CreatMonster.HideCreatMonsterPanel");
        Assert.False(creat.TishiPanel.activeSelf);
        Assert.False(creat.CreatMonsterPanel.activeSelf);
        // Closing the browser leaves no active Monster.
        Assert.Empty(Engine.ActiveComponents(typeof(Monster)));
    }

    [Fact]
    public void MonsterBrowserWrapsAroundAndReopensAtTheFirst()
    {
        Scene.Build();
        CreatMonster creat = Scene.Get<CreatMonster>();
        Scene.Run("CreatMonster.ShowCreatMonsterPanel");
        // Count - 1 steps from the first model reach the last; for example, with 5 models, four
        // steps land on index 4 and the next step wraps to index 0.
        for (int i = 1; i < creat.ChooseMonster.Count; i++)
        {
            Scene.Run("CreatMonster.NextMonster");
        }
        Assert.True(creat.ChooseMonster.Last().gameObject.activeSelf);
        Scene.Run("CreatMonster.NextMonster");
        Assert.Equal(creat.ChooseMonster[0], Scene.Get<Monster>());
        // Moving off the first model and then closing and reopening the panel shows index 0 again,
        // so reopening resets the choice.
        Scene.Run("CreatMonster.NextMonster", "CreatMonster.HideCreatMonsterPanel", "CreatMonster.ShowCreatMonsterPanel");
        Assert.Equal(creat.ChooseMonster[0], Scene.Get<Monster>());
        Assert.Single(Engine.ActiveComponents(typeof(Monster)));
    }
}
