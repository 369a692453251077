/*
 * The tests play whole battles by feeding Scene.Run command strings, such as "Class.Method args",
 * "Class#n.Method", "drag …" and "wait seconds", through the game's own handlers, and then check
 * manager state and UI label text. ToBattle builds the scene, starts a run on seed 7, optionally
 * swaps in a fixed deck, and then clicks the nearest reachable monster tile, so it must come first
 * in every test. The helper properties fetch singletons on each use, so they always read the
 * managers of the current battle. Expected numbers assume a hero with 70 HP, 4 energy and a hand
 * of 5.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
    /// <summary>A new run on a seeded map, with the given deck ("id" + "x" + copies), then a walk to
    /// the first monster tile beside a route reachable from the start.</summary>
    private static Monster ToBattle(string deck = null)
    {
        Scene.Build();
        Scene.Run("MenuManager.GameStart", "ChooseHeroPanel.SureBtn", "RandomManager.InitSeet 7", "XinShouPanel.Chuangdangjianghu");
        if (deck != null)
        {
            Scene.Run("CardManager.InitHaveALLCard");
            // Each deck entry becomes a command with its x replaced by a space, so "1x3 2x1" runs
            // "CardManager.AddShouPai 1 3" and then "CardManager.AddShouPai 2 1".
            Scene.Run(deck.Split(' ').Select(c => "CardManager.AddShouPai " + c.Replace('x', ' ')).ToArray());
        }
        MoveManager move = MoveManager.getInstance();
        // This is a breadth-first search from tile (1,1) that expands only Route and Building
        // tiles, and the seen set keeps each tile from being queued twice. It has no exit other
        // than finding a monster, so a map with none reachable empties the queue, and Dequeue then
        // throws InvalidOperationException.
        Queue<Item> open = new Queue<Item>(new[] { move.GetObjs(1, 1) });
        HashSet<Item> seen = new HashSet<Item>(open);
        while (true)
        {
            Item at = open.Dequeue();
            for (int d = 0; d < 4; d++)
            {
                // C# remainder keeps the sign of the dividend, so d = 0, 1, 2, 3 give the offsets
                // (-1,0), (0,-1), (1,0) and (0,1), which are the four neighbours.
                Item next = move.GetObjs(at.Informtion.x + (d - 1) % 2, at.Informtion.y + (d - 2) % 2);
                if (next.Informtion.ItemType == ItemType.Monster)
                {
                    // Scene addresses a component by its index among the active Item components,
                    // so the monster tile is clicked through that index.
                    Scene.Run("Item#" + Engine.ActiveComponents(typeof(Item)).ToList().IndexOf(next) + ".OnMouseDown");
                    return Scene.Get<Monster>();
                }
                if ((next.Informtion.ItemType == ItemType.Route || next.Informtion.ItemType == ItemType.Building) && seen.Add(next))
                {
                    open.Enqueue(next);
                }
            }
        }
    }

    private static List<CardItem> Hand()
    {
        return Engine.ActiveComponents(typeof(CardItem)).Cast<CardItem>().ToList();
    }

    private static string Play(string name)
    {
        // The card is the first in the hand whose label matches. If none matches, FindIndex gives
        // -1 and the command names "CardItem#-1".
        return "drag CardItem#" + Hand().FindIndex(c => c.name.text == name) + " 0 200";
    }

    private static Hero Hero => BattelManager.getInstance().GetHero();
    private static CardManager Cards => CardManager.getInstance();
    private static PanelManager Panel => PanelManager.getInstance();
    private static SkillManager Skills => SkillManager.getInstance();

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
        Assert.Equal(monster.GetAttackValue(), Panel.MonsterIntention.nub.text);
    }

    [Fact]
    public void PlayedCardsCostEnergyHitDefendAndDebuff()
    {
        // The hand holds three Attack cards, one Defend and one Heavy Strike. Energy goes from 4
        // to 3 after the Attack, to 2 after the Defend, and to 0 after the Heavy Strike. The later
        // refused Attack leaves the 2 cards not yet played.
        Monster monster = ToBattle("1x3 2x1 3x1");
        int hp = monster.GetHP();
        Scene.Run(Play("攻击"));
        Assert.Equal(hp - 7, monster.GetHP());
        Assert.Equal("-7", BattelManager.getInstance().reduceblood[0].label.text);
        Assert.Equal("3/4", Cards.EnegyLab.text);
        Scene.Run(Play("防御"));
        Assert.Equal(5, Hero.GetArmor());
        Scene.Run(Play("重击"));
        // The Heavy Strike adds 11 damage to the earlier 7, and it also leaves the monster's only
        // buff.
        Assert.Equal(hp - 18, monster.GetHP());
        Assert.Equal("AddHarm_Defender", monster.GetBuffList().Single().GetItem().BuffCode);
        Assert.Equal(0, Cards.GetNowEnergy());
        Scene.Run(Play("攻击"));
        Assert.Equal("能量不足", Panel.text.text);
        Assert.Equal(2, Hand().Count);
    }

    [Fact]
    public void EndedTurnLetsTheMonsterActThenDrawsANewHand()
    {
        Monster monster = ToBattle();
        // The monster's damage is read from its intent label before its turn, so the hero's
        // expected HP is 70 less that value.
        int damage = int.Parse(monster.GetAttackValue());
        Scene.Run("BattelManager.GoTolRound_guaiwu");
        Assert.Equal(70 - damage, Hero.GetHP());
        Assert.Equal(70 - damage, HeadPanelManager.getInstance().GetNowHP());
        Assert.Equal(BattelRound.chupai, BattelManager.getInstance().GetRound());
        Assert.Equal("4/4", Cards.EnegyLab.text);
        Assert.Equal(5, Hand().Count);
        // The monster's next action is a debuff, so its second turn adds AddHarm_Defender to the
        // hero instead of dealing damage.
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
        // The monster is first brought down to 1 HP, so the single Attack is certain to finish it.
        Scene.Run("Monster.ReduceHP_zhenshi " + (monster.GetHP() - 1), Play("攻击"));
        Assert.Equal("胜利", Panel.ocertext.text);
        Assert.True(RewardPanel.getInstance().RewardItemList[0].gameObject.activeInHierarchy);
    }

    [Fact]
    public void HeroAtZeroShowsDefeatAndTheMenu()
    {
        ToBattle();
        // The hero's HP is set to zero before the monster acts, so defeat is handled when the
        // monster's turn runs.
        Scene.Run("Hero.ReduceHP_zhenshi " + Hero.GetHP(), "BattelManager.GoTolRound_guaiwu");
        Assert.Equal("游戏失败", Panel.ocertext.text);
        Assert.True(SceenChangeManager.getInstance().IsInMainScene());
        Assert.True(MenuManager.GetInstance().MenuPanel.activeInHierarchy);
    }

    [Fact]
    public void HeroKilledByTheMonstersAttackDiesOnce()
    {
        ToBattle();
        Scene.Run("Hero.ReduceHP_zhenshi " + (Hero.GetHP() - 1));
        // The hero is left with 1 HP for the monster's attack to kill. Printed captures the output
        // of that turn, and exactly one "游戏结束" line shows that the death was handled only once.
        Assert.Single(Scene.Printed("BattelManager.GoTolRound_guaiwu").Split('\n'), line => line.Trim() == "游戏结束");
        Assert.Equal("游戏失败", Panel.ocertext.text);
    }

    [Fact]
    public void CutMaximumHpShowsOnTheHeadPanel()
    {
        ToBattle();
        Scene.Run("Hero.Dafanzhou");
        Assert.Equal(49, Hero.GetHP());
        Assert.Equal(49, HeadPanelManager.getInstance().GetNowHP());
    }

    [Fact]
    public void ViewsShowDeckPileCardBuffsKeywordsAndIntent()
    {
        // Ten cards minus a drawn hand of 5 leaves the 5 that the pile label reports.
        Monster monster = ToBattle("3x5 9x5");
        Scene.Run("CardManager.Show_AllCardPanel");
        Assert.Equal(10, Cards.AllCardPanel_Grid.transform.childCount);
        Scene.Run("CardManager.Hide_AllCardPanel", "CardManager.Show_BattelCardPanel");
        Assert.Equal(" 牌库剩余卡牌：5", Cards.BattelCardPanel_Label.text);
        Scene.Run("SmallCardItem#0.IntroduceCard");
        Assert.Equal(Scene.Get<SmallCardItem>(0).name.text, Cards.ShowCardItem.name.text);
        Scene.Run("CardManager.HideIntroduceCardPanel", "CardManager.Hide_BattelCardPanel", "Hero.OnMouseDown");
        Assert.Equal("真气", Panel.KeyWordsItemlist[0].head.text);
        Scene.Run("Hero.OnMouseUp");
        Assert.False(Panel.buffgrid.activeSelf);
        // The wait advances the simulated clock while the press is held, before the keyword panel
        // is read.
        Scene.Run("CardItem#0.OnPress true", "wait 0.6");
        Assert.Equal(Hand()[0].GetInformation().Keyword, CardKeyPanel.getInstance().Items[0].head.text);
        Scene.Run("MonsterIntention.OnPress true");
        Assert.Equal("敌人将造成" + monster.GetAttackValue() + "点伤害", Panel.MonsterIntentionPanel.content.text);
    }

    [Fact]
    public void SkillsOpenCombosAndFreeACardThenCoolDown()
    {
        Monster monster = ToBattle("101x1 3x1 1x3");
        Scene.Run("SkillBtn.Skill_Btn1");
        Assert.Equal("触发", Skills.attack.text);
        // With the attack skill armed, this opening card gives 3 armor.
        Scene.Run("SkillManager.AttackSkill", Play("厚土拳·起手"));
        Assert.Equal(3, Hero.GetArmor());
        Scene.Run("SkillBtn#1.Skill_Btn2", "SkillManager.AttackSkill");
        // The second skill makes every card in hand cost 0. After the free Heavy Strike, energy is
        // still 3, which is 4 less the earlier opening card, and costs return to 1.
        Assert.All(Hand(), c => Assert.Equal("0", c.energy.text));
        Scene.Run(Play("重击"));
        Assert.Equal(3, Cards.GetNowEnergy());
        Assert.All(Hand(), c => Assert.Equal("1", c.energy.text));
        Scene.Run("SkillBtn#1.Skill_Btn2");
        Assert.Equal("冷却", Skills.attack.text);
        // Winning the battle starts both cooldowns, and the test expects fill amounts of 0.75 and
        // 0.5 and a saved Skill_1_CD of 2.
        Scene.Run("Monster.ReduceHP_zhenshi " + (monster.GetHP() - 1), Play("攻击"));
        Assert.Equal(0.75f, Skills.btn1.mask.fillAmount);
        Assert.Equal(0.5f, Skills.btn2.mask.fillAmount);
        Assert.Equal(2, Skills.GetCD(new GameProgress()).Skill_1_CD);
    }

    [Fact]
    public void TechniqueAreaCardsHitAndXCostHitsOncePerEnergy()
    {
        Monster monster = ToBattle("105x1 308x1 1x3");
        int hp = monster.GetHP();
        Scene.Run(Play("厚土拳·地裂"));
        Assert.Equal(hp - 7, monster.GetHP());
        Scene.Run(Play("天雷掌·雷霆"));
        // The X-cost card's expected result is two hits of 6 on top of the 7 already dealt, with 1
        // energy left.
        Assert.Equal(hp - 7 - 2 * 6, monster.GetHP());
        Assert.Equal(1, Cards.GetNowEnergy());
    }

    [Fact]
    public void TechniqueComboAddsItsBonusUntilAnotherCardBreaksIt()
    {
        Monster monster = ToBattle("101x2 102x1 1x2");
        int hp = monster.GetHP();
        Scene.Run(Play("厚土拳·起手"));
        Assert.Equal(0, Hero.GetArmor());
        Assert.Equal(hp - 6, monster.GetHP());
        Scene.Run(Play("厚土拳·固本"));
        // The combo follow-up gives its own 6 armor plus a bonus of 2 × 3. The Attack played next
        // breaks the combo, so the second opener adds nothing and armor stays at 12.
        Assert.Equal(6 + 2 * 3, Hero.GetArmor());
        Scene.Run(Play("攻击"), Play("厚土拳·起手"));
        Assert.Equal(12, Hero.GetArmor());
    }

    [Fact]
    public void DamageFollowsBuffsAndArmourTakesHitsFirst()
    {
        Monster monster = ToBattle();
        BattelManager battel = BattelManager.getInstance();
        CombatLogic logic = CombatLogic.getInstance();
        // A base of 10 comes out as 11 with the hero's starting buff, then 17 once
        // AddHarm_Defender is on the monster.
        Assert.Equal(11, battel.ComputationalHarmValue(Hero, monster, 10, true, false));
        logic.AddBuff_1(new[] { "AddHarm_Defender", "1" }, monster);
        Assert.Equal(17, battel.ComputationalHarmValue(Hero, monster, 10, true, false));
        logic.AddBuff_1(new[] { "ReduceHarm_Attacker", "1" }, Hero);
        logic.AddBuff_1(new[] { "ShenSheng", "1" }, Hero);
        // This call uses the default arguments, gives 24 with the hero's two new buffs, and
        // removes ShenSheng from the hero.
        Assert.Equal(24, battel.ComputationalHarmValue(Hero, monster, 10));
        Assert.Null(Hero.GetBuff("ShenSheng"));
        logic.AddBuff_1(new[] { "QiangJian", "2" }, Hero);
        // The wait lets the attack play out on the simulated clock. The expected result is that
        // the armor is used up and HP falls by 6 × 2 − 5.
        Scene.Run("Hero.AddArmor 3", "Monster.ChangeAttack 2", "Monster.MonsterAttack", "wait 2");
        Assert.Equal(0, Hero.GetArmor());
        Assert.Equal(70 - (6 * 2 - 5), Hero.GetHP());
    }

    [Fact]
    public void XiaoHaoCardLeavesTheBattleDeck()
    {
        ToBattle("306x1 1x4");
        Scene.Run(Play("踏仙图录"));
        Assert.NotNull(Hero.GetBuff("TaXu"));
        Scene.Run("BattelManager.GoTolRound_guaiwu");
        // The TaXu buff leaves the hero at 70 after the monster's turn. The new hand is only the
        // four Attack cards, which shows the played card never came back into the deck.
        Assert.Equal(70, Hero.GetHP());
        Assert.Equal(4, Hand().Count);
        Assert.All(Hand(), c => Assert.Equal("攻击", c.name.text));
    }

    [Fact]
    public void DrawingStopsAtTenCards()
    {
        ToBattle();
        // Drawing 8 onto a hand of 5 stops at 10 and shows the limit message, and one more draw
        // leaves the hand at 10.
        Scene.Run("CardManager.DrawCard true 8");
        Assert.Equal(10, Hand().Count);
        Assert.Equal("手牌最多为10张", Panel.text.text);
        Scene.Run("CardManager.DrawCard true 1");
        Assert.Equal(10, Hand().Count);
    }

    [Fact]
    public void SkillCooldownEndsAfterItsBattlesAndComesBackFromASave()
    {
        ToBattle();
        Scene.Run("SkillBtn.Skill_Btn1", "SkillManager.AttackSkill");
        // Three battle-end steps leave the fill at 0.25, and the fourth step frees the skill
        // again.
        Scene.Run(Enumerable.Repeat("SkillManager.InitSkillNumber true", 3).ToArray());
        Assert.Equal(0.25f, Skills.btn1.mask.fillAmount);
        Scene.Run("SkillManager.InitSkillNumber true", "SkillBtn.Skill_Btn1");
        Assert.Equal(0f, Skills.btn1.mask.fillAmount);
        Assert.Equal("触发", Skills.attack.text);
        // Loading a save with Skill_1_CD = 3 puts the button back into cooldown at a fill of 0.5.
        Skills.InitSkill(new GameProgress { Skill_1_CD = 3 });
        Scene.Run("SkillBtn.Skill_Btn1");
        Assert.Equal(0.5f, Skills.btn1.mask.fillAmount);
        Assert.Equal("冷却", Skills.attack.text);
    }
}
