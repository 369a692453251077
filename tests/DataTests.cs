/*
 * Checks the game data tables through GlobalDic and JsonIO. It confirms that every card, relic,
 * item, monster, hero, task, time stone, monster word and battle buff the game looks up by ID or
 * name resolves, and that each card keyword has a tooltip. Two further tests pin rules of the card
 * JSON readers: a duplicate CardID across the two card tables, and how the CardTarget text is
 * matched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class DataTests
{
    /// <summary>
    /// The range is inclusive: Span(3, 14) gives the 12 IDs from 3 through 14.
    /// </summary>
    static IEnumerable<int> Span(int from, int to) => Enumerable.Range(from, to - from + 1);

    [Fact]
    public void EveryIdThePoolsAndLookupsUseResolves()
    {
        Scene.Build();
        GlobalDic dic = GlobalDic.getInstance();
        int[] cards = new[] { 1, 2, 3, 9 }.Concat(Span(3, 14)).Concat(Span(101, 106)).Concat(Span(111, 116))
            .Concat(Span(121, 126)).Concat(Span(201, 205)).Concat(Span(301, 309)).ToArray();
        Assert.All(cards, id => Assert.NotNull(dic.GetBattelCardByCode(id)));
        Assert.All(new[] { 0 }.Concat(Span(1, 9)).Concat(Span(100, 110)).Concat(Span(200, 210)).Concat(Span(300, 307)),
            id => Assert.NotNull(dic.GetSceneBuffDicByCode(id)));
        Assert.All(Span(1, 6).Concat(Span(101, 105)).Concat(Span(201, 204)).Concat(Span(301, 304)),
            id => Assert.NotNull(dic.PropItemDataDicByCode(id)));
        Assert.All(Span(101, 108).Concat(Span(201, 208)).Concat(Span(301, 306)), id =>
        {
            MonsterInformation m = dic.MonsterInformationByCode(id);
            // Each listed monster's MonsterCode must contain an underscore.
            Assert.Contains("_", m.MonsterCode);
        });
        Assert.All(Span(1, 3), id => Assert.True(dic.GetHeroAttributeByID(id).Max_hp > 0));
        // Task IDs must be exactly 1 to 11, in list order.
        Assert.Equal(Span(1, 11), dic.GetTaskItemInformationList().Select(t => t.ID));
        Assert.All(new[] { "普通时空石", "五彩时空石", "镇馆时空石", "不灭时空石" }, n => Assert.NotNull(dic.YuanShiDicByName(n)));
        Assert.All(new[] { "普攻", "强化", "法术", "重击", "天赋", "生命值", "攻击顺序" }, n => Assert.NotNull(dic.MonsterItemDicByName(n)));
        Assert.All(new[] { "HuiFu", "HuoLi", "eyunzuzhou", "zulongxuemai", "JiZhi", "ZheFu", "wudaotongshen" },
            code => Assert.NotNull(dic.GetBattelBuffByCode(code)));
        // Every keyword a card names has its tooltip: a battle buff's name or a word key.
        foreach (BattelCard card in dic.GetCardDic().Values)
        {
            Assert.NotNull(card.Introduce);
            // An empty Keyword splits into a single empty entry; that entry is filtered out here,
            // so cards without keywords pass.
            foreach (string key in card.Keyword.Split(',').Where(k => k != ""))
            {
                Assert.True(dic.GetBattelBuffByName(key) != null || dic.GetWordKeyDicByName(key) != null, card.CardCode + ": " + key);
            }
        }
    }

    [Fact]
    public void ACardIdInBothCardTablesThrows()
    {
        // CardID 1 is already in the first table, so QuanFadDic, given that table, must throw
        // ArgumentException.
        Dictionary<int, BattelCard> cards = JsonIO.BattelCardDic("{\"Attack\":{\"CardID\":1,\"CardTarget\":\"Need\"}}");
        Assert.Throws<ArgumentException>(() => JsonIO.QuanFadDic("{\"abc1\":{\"CardID\":1,\"Zhuti\":\"DanShang\"}}", cards));
    }

    [Fact]
    public void CardTargetOtherThanNeedOrNotBecomesNot()
    {
        // The match is case-sensitive: "need" falls back to Not, while "Need" stays Need.
        Dictionary<int, BattelCard> cards = JsonIO.BattelCardDic("{\"A\":{\"CardID\":1,\"CardTarget\":\"need\"},\"B\":{\"CardID\":2,\"CardTarget\":\"Need\"}}");
        Assert.Equal(CardTarget.Not, cards[1].CardTarget);
        Assert.Equal(CardTarget.Need, cards[2].CardTarget);
    }
}
