using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
    /// <summary>A new run on a seeded map; the commands run on the map (e.g. a deck), then the hero
    /// walks to the first monster tile beside a route reachable from the start.</summary>
    private static Monster ToBattle(params string[] onMap)
    {
        Scene.Build();
        Scene.Run("MenuManager.GameStart", "ChooseHeroPanel.SureBtn", "RandomManager.InitSeet 7", "XinShouPanel.Chuangdangjianghu");
        Scene.Run(onMap);
        MoveManager move = MoveManager.getInstance();
        Queue<Item> open = new Queue<Item>(new[] { move.GetObjs(1, 1) });
        HashSet<Item> seen = new HashSet<Item>(open);
        while (open.Count > 0)
        {
            Item at = open.Dequeue();
            foreach (int[] d in new[] { new[] { 1, 0 }, new[] { -1, 0 }, new[] { 0, 1 }, new[] { 0, -1 } })
            {
                Item next = move.GetObjs(at.Informtion.x + d[0], at.Informtion.y + d[1]);
                if (next.Informtion.ItemType == ItemType.Monster)
                {
                    List<Item> tiles = Engine.ActiveComponents(typeof(Item)).Cast<Item>().ToList();
                    Scene.Run("Item#" + tiles.IndexOf(next) + ".OnMouseDown");
                    return Scene.Get<Monster>();
                }
                if ((next.Informtion.ItemType == ItemType.Route || next.Informtion.ItemType == ItemType.Building) && seen.Add(next))
                {
                    open.Enqueue(next);
                }
            }
        }
        return null;
    }

    private static string Deck(string cards)
    {
        return "CardManager.InitHaveALLCard\n" + string.Join("\n", cards.Split(' ').Select(c => "CardManager.AddShouPai " + c.Replace('x', ' ')));
    }

    private static Monster ToBattleWith(string cards)
    {
        return ToBattle(Deck(cards).Split('\n'));
    }

    private static List<CardItem> Hand()
    {
        return Engine.ActiveComponents(typeof(CardItem)).Cast<CardItem>().ToList();
    }

    private static string Play(string name)
    {
        return "drag CardItem#" + Hand().FindIndex(c => c.name.text == name) + " 0 200";
    }

    private static Hero Hero => BattelManager.getInstance().GetHero();
    private static CardManager Cards => CardManager.getInstance();
    private static string Warning => PanelManager.getInstance().text.text;

    [Fact]
    public void BattleStartsWithMonsterHandEnergyAndIntent()
    {
        Monster monster = ToBattle();
        Assert.Equal(BattelRound.chupai, BattelManager.getInstance().GetRound());
        Assert.Equal(monster.Getinformation().MaxHP, monster.GetHP());
        Assert.Equal(monster.GetHP() + "/" + monster.Getinformation().MaxHP, Scene.Get<LifeBar>(0).hpvalue.text);
        Assert.Equal(HeadPanelManager.getInstance().GetNowHP(), Hero.GetHP());
        Assert.Equal("4/4", Cards.EnegyLab.text);
        Assert.Equal(5, Hand().Count);
        Assert.All(Hand(), c => Assert.Equal(c.GetInformation().CardName, c.name.text));
        Assert.Equal("Liliang", Hero.GetBuffList().Single().GetItem().BuffCode);
        Assert.Equal(monster.GetAttackValue(), PanelManager.getInstance().MonsterIntention.nub.text);
    }

    [Fact]
    public void PlayedCardsCostEnergyHitDefendAndDebuff()
    {
        Monster monster = ToBattleWith("1x3 2x1 3x1");
        int hp = monster.GetHP();
        Scene.Run(Play("攻击"));
        Assert.Equal(hp - 7, monster.GetHP());
        Assert.Equal("-7", BattelManager.getInstance().reduceblood[0].label.text);
        Assert.Equal("3/4", Cards.EnegyLab.text);
        Scene.Run(Play("防御"));
        Assert.Equal(5, Hero.GetArmor());
        Scene.Run(Play("重击"));
        Assert.Equal(hp - 18, monster.GetHP());
        Assert.Equal("AddHarm_Defender", monster.GetBuffList().Single().GetItem().BuffCode);
        Assert.Equal(0, Cards.GetNowEnergy());
        Scene.Run(Play("攻击"));
        Assert.Equal("能量不足", Warning);
        Assert.Equal(2, Hand().Count);
    }

    [Fact]
    public void EndedTurnLetsTheMonsterActThenDrawsANewHand()
    {
        Monster monster = ToBattle();
        int damage = int.Parse(monster.GetAttackValue());
        Scene.Run("BattelManager.GoTolRound_guaiwu");
        Assert.Equal(70 - damage, Hero.GetHP());
        Assert.Equal(70 - damage, HeadPanelManager.getInstance().GetNowHP());
        Assert.Equal(BattelRound.chupai, BattelManager.getInstance().GetRound());
        Assert.Equal("4/4", Cards.EnegyLab.text);
        Assert.Equal(5, Hand().Count);
        Assert.Equal("DeBuff", monster.GetAttackType());
        Scene.Run("BattelManager.GoTolRound_guaiwu");
        Assert.Equal("AddHarm_Defender", Hero.GetBuffList().Last().GetItem().BuffCode);
        Assert.Equal(5, Hand().Count);
        Assert.Equal(5, Cards.GetBattelPaiku());
    }

    [Fact]
    public void MonsterAtZeroShowsVictoryAndTheRewardPanel()
    {
        Monster monster = ToBattle();
        Scene.Run("Monster.ReduceHP_zhenshi " + (monster.GetHP() - 1), Play("攻击"));
        Assert.Equal("胜利", PanelManager.getInstance().ocertext.text);
        Assert.True(RewardPanel.getInstance().RewardItemList[0].gameObject.activeInHierarchy);
    }

    [Fact]
    public void HeroAtZeroShowsDefeatAndTheMenu()
    {
        ToBattle();
        Scene.Run("Hero.ReduceHP_zhenshi " + Hero.GetHP(), "BattelManager.GoTolRound_guaiwu");
        Assert.Equal("游戏失败", PanelManager.getInstance().ocertext.text);
        Assert.True(SceenChangeManager.getInstance().IsInMainScene());
        Assert.True(MenuManager.GetInstance().MenuPanel.activeInHierarchy);
    }

    [Fact]
    public void ViewsShowDeckPileCardBuffsKeywordsAndIntent()
    {
        Monster monster = ToBattleWith("3x5 9x5");
        Scene.Run("CardManager.Show_AllCardPanel");
        Assert.Equal(10, Cards.AllCardPanel_Grid.transform.childCount);
        Scene.Run("CardManager.Hide_AllCardPanel", "CardManager.Show_BattelCardPanel");
        Assert.Equal(" 牌库剩余卡牌：5", Cards.BattelCardPanel_Label.text);
        Scene.Run("SmallCardItem#0.IntroduceCard");
        Assert.Equal(Scene.Get<SmallCardItem>(0).name.text, Cards.ShowCardItem.name.text);
        Scene.Run("CardManager.HideIntroduceCardPanel", "CardManager.Hide_BattelCardPanel", "Hero.OnMouseDown");
        Assert.Equal("真气", PanelManager.getInstance().KeyWordsItemlist[0].head.text);
        Scene.Run("Hero.OnMouseUp");
        Assert.False(PanelManager.getInstance().buffgrid.activeSelf);
        Scene.Run("CardItem#0.OnPress true", "wait 0.6");
        Assert.Equal(Hand()[0].GetInformation().Keyword, CardKeyPanel.getInstance().Items[0].head.text);
        Scene.Run("MonsterIntention.OnPress true");
        Assert.Equal("敌人将造成" + monster.GetAttackValue() + "点伤害", PanelManager.getInstance().MonsterIntentionPanel.content.text);
    }

    [Fact]
    public void SkillsOpenCombosAndFreeACardThenCoolDown()
    {
        Monster monster = ToBattleWith("101x1 3x1 1x3");
        Scene.Run("SkillBtn.Skill_Btn1");
        Assert.Equal("触发", SkillManager.getInstance().attack.text);
        Scene.Run("SkillManager.AttackSkill", Play("厚土拳·起手"));
        Assert.Equal(3, Hero.GetArmor());
        Scene.Run("SkillBtn#1.Skill_Btn2", "SkillManager.AttackSkill");
        Assert.All(Hand(), c => Assert.Equal("0", c.energy.text));
        Scene.Run(Play("重击"));
        Assert.Equal(3, Cards.GetNowEnergy());
        Assert.All(Hand(), c => Assert.Equal("1", c.energy.text));
        Scene.Run("SkillBtn#1.Skill_Btn2");
        Assert.Equal("冷却", SkillManager.getInstance().attack.text);
        Scene.Run("Monster.ReduceHP_zhenshi " + (monster.GetHP() - 1), Play("攻击"));
        Assert.Equal(0.75f, SkillManager.getInstance().btn1.mask.fillAmount);
        Assert.Equal(0.5f, SkillManager.getInstance().btn2.mask.fillAmount);
        GameProgress saved = SkillManager.getInstance().GetCD(new GameProgress());
        Assert.Equal(2, saved.Skill_1_CD);
    }
}
